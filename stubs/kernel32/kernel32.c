/*
 * Stand-in for the two kernel32 functions that Config's INI calls import, for machines without
 * Windows: GetPrivateProfileString and WritePrivateProfileString, built into libkernel32.so
 * beside MailSend.dll, where Mono finds it for [DllImport("kernel32")].
 *
 * An INI file is "[section]" lines and "key=value" lines. Section and key names match without
 * regard to case; names and values are trimmed. Strings arrive as UTF-8.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* The whole file, NUL-terminated, or NULL when it cannot be read. */
static char *read_file(const char *path, size_t *len)
{
    FILE *f = fopen(path, "rb");
    char *buf;
    long n;
    if (!f)
        return NULL;
    fseek(f, 0, SEEK_END);
    n = ftell(f);
    fseek(f, 0, SEEK_SET);
    buf = malloc(n + 1);
    *len = fread(buf, 1, n, f);
    buf[*len] = '\0';
    fclose(f);
    return buf;
}

/* Trims [*s, *e) of white space at both ends. */
static void trim(const char **s, const char **e)
{
    while (*s < *e && isspace((unsigned char)**s))
        (*s)++;
    while (*e > *s && isspace((unsigned char)(*e)[-1]))
        (*e)--;
}

static int same_name(const char *s, const char *e, const char *name)
{
    size_t n = strlen(name);
    return (size_t)(e - s) == n && strncasecmp(s, name, n) == 0;
}

/*
 * Walks the lines of buf. Sets *key_s and *key_e to the line (with its end of line) of the key
 * in the section, NULL when absent; *sect_end to the end of the section's last non-blank
 * line, NULL when the section is absent. Sets *val_s and *val_e to the key's trimmed value.
 */
static void find(const char *buf, const char *section, const char *key,
                 const char **key_s, const char **key_e, const char **sect_end,
                 const char **val_s, const char **val_e)
{
    const char *line = buf;
    int in_section = 0;
    *key_s = *key_e = *sect_end = NULL;
    while (*line) {
        const char *eol = strchr(line, '\n');
        const char *next = eol ? eol + 1 : line + strlen(line);
        const char *s = line, *e = eol ? eol : next, *close;
        trim(&s, &e);
        close = s < e && *s == '[' ? memchr(s, ']', e - s) : NULL;
        if (close) {
            const char *ns = s + 1, *ne = close;
            trim(&ns, &ne);
            in_section = same_name(ns, ne, section);
            if (in_section)
                *sect_end = next;
        } else if (in_section && s < e) {
            const char *eq = memchr(s, '=', e - s);
            *sect_end = next;
            if (eq && !*key_s) {
                const char *ks = s, *ke = eq;
                trim(&ks, &ke);
                if (same_name(ks, ke, key)) {
                    *key_s = line;
                    *key_e = next;
                    *val_s = eq + 1;
                    *val_e = e;
                    trim(val_s, val_e);
                }
            }
        }
        line = next;
    }
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *ret, int size, const char *path)
{
    size_t len = 0, n, i;
    int chars = 0;
    char *buf;
    const char *key_s = NULL, *key_e, *sect_end, *val_s, *val_e;
    if (size <= 0)
        return 0;
    buf = read_file(path, &len);
    if (buf)
        find(buf, section, key, &key_s, &key_e, &sect_end, &val_s, &val_e);
    if (!key_s) {
        val_s = def ? def : "";
        val_e = val_s + strlen(val_s);
    }
    n = val_e - val_s;
    if (n > (size_t)size - 1) {
        n = size - 1;
        while (n > 0 && ((unsigned char)val_s[n] & 0xC0) == 0x80)
            n--;                                /* not in the middle of a character */
    }
    memcpy(ret, val_s, n);
    ret[n] = '\0';
    for (i = 0; i < n; i++)
        chars += ((unsigned char)ret[i] & 0xC0) != 0x80;
    free(buf);
    return chars;
}

long long WritePrivateProfileString(const char *section, const char *key, const char *val,
                                    const char *path)
{
    size_t len = 0;
    char *buf = read_file(path, &len);
    const char *key_s, *key_e, *sect_end, *val_s, *val_e, *at, *rest;
    FILE *f;
    if (!buf)
        buf = calloc(1, 1);
    find(buf, section, key, &key_s, &key_e, &sect_end, &val_s, &val_e);
    if (key_s) {                                /* replace the key's line */
        at = key_s;
        rest = key_e;
    } else {                                    /* end of its section, or end of file */
        at = rest = sect_end ? sect_end : buf + len;
    }
    f = fopen(path, "wb");
    if (!f) {
        free(buf);
        return 0;
    }
    fwrite(buf, 1, at - buf, f);
    if (at > buf && at[-1] != '\n')
        fputc('\n', f);
    if (!sect_end)
        fprintf(f, "[%s]\n", section);
    fprintf(f, "%s=%s\n", key, val ? val : "");
    fwrite(rest, 1, buf + len - rest, f);
    free(buf);
    return fclose(f) == 0;
}
