/*
 * Static helpers for a WinForms program. XML files are read into objects and written back with
 * XmlSerializer. String settings are kept under a fixed subkey of HKEY_LOCAL_MACHINE, and in INI
 * files through the kernel32 profile functions. Small UI helpers filter keystrokes, show an
 * open-file dialog and show an information box. The XML and registry helpers swallow exceptions
 * and signal failure with default(T), an empty string or false, so callers must check those values
 * instead of catching. None of the classes keeps state of its own, so the methods can be called in
 * any order.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using System.Management;
using HtmlAgilityPack;
using System.Web;
using System.Xml.Serialization;
namespace MailSend.Other.Func
{
    public class Config
    {
        [DllImport("kernel32")]
        static extern Int64 WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32")]
        static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        #region XML
        /// <summary>
        /// 通过文件反序列化成Model
        /// </summary>
        /// <typeparam name="T">Model</typeparam>
        /// <param name="FilePath">文件路径</param>
        /// <returns></returns>
        public static T XmlDeserialize<T>(string FilePath)
        {
            // Delegates with UTF-8 as the encoding used to read the file.
            return XmlDeserialize<T>(FilePath, Encoding.UTF8);
        }
        /// <summary>
        /// 通过文件反序列化成Model
        /// </summary>
        /// <typeparam name="T">Model</typeparam>
        /// <param name="FilePath">文件路径</param>
        /// <param name="FileEncoding">文件编码</param>
        /// <returns></returns>
        public static T XmlDeserialize<T>(string FilePath, Encoding FileEncoding)
        {
            try
            {
                // A missing file is not an error: control falls through to default(T), which is
                // null for reference types.
                if (File.Exists(FilePath))
                {
                    XmlSerializer xmlFormat = new XmlSerializer(typeof(T));
                    using (StreamReader sr = new StreamReader(FilePath, FileEncoding))
                    {
                        // Any exception, such as malformed XML or a type the serializer cannot
                        // handle, is caught below and also yields default(T), so a caller cannot
                        // tell a bad file from a missing one.
                        return (T)xmlFormat.Deserialize(sr);
                    }
                }
            }
            catch { }
            return default(T);
        }
        /// <summary>
        /// 将Model序列化成文件
        /// </summary>
        /// <typeparam name="T">Model</typeparam>
        /// <param name="FilePath">文件路径</param>
        /// <param name="SerializeObj">对象</param>
        /// <returns></returns>
        public static bool XmlSerialize<T>(string FilePath, T SerializeObj)
        {
            return XmlSerialize<T>(FilePath, SerializeObj, Encoding.UTF8);
        }
        /// <summary>
        /// 将Model序列化成文件
        /// </summary>
        /// <typeparam name="T">Model</typeparam>
        /// <param name="FilePath">文件路径</param>
        /// <param name="SerializeObj">对象</param>
        /// <param name="FileEncoding">文件编码</param>
        /// <returns></returns>
        public static bool XmlSerialize<T>(string FilePath, T SerializeObj, Encoding FileEncoding)
        {
            try
            {
                XmlSerializer xml = new XmlSerializer(typeof(T));
                // append is false, so an existing file is replaced rather than extended.
                using (StreamWriter sw = new StreamWriter(FilePath, false, FileEncoding))
                {
                    xml.Serialize(sw, SerializeObj);
                }
                // Reached only when construction, writing and disposal all finished without
                // throwing; any exception gives false.
                return true;
            }
            catch { }
            return false;
        }
        #endregion
        public Config()
        {
        }

        #region 注册表
        public static string ReadReg(string name)
        {
            try
            {
                // OpenSubKey opens the key read-only and returns null when it is absent; the
                // dereference then throws, and the catch turns that into an empty string, the same
                // result as a missing value.
                using (Microsoft.Win32.RegistryKey software = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ixnobex\youjianqunfa"))
                {
                    object Reg = software.GetValue(name);
                    // A non-string value, such as a DWORD, comes back as its ToString text.
                    return Reg != null ? Reg.ToString() : "";
                }
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// 写入注册表
        /// </summary>
        /// <param name="name">键名</param>
        /// <param name="value">值</param>
        public static void WriteReg(string name, string value)
        {
            try
            {
                // CreateSubKey opens the key for writing, creating it if absent; writing under
                // LocalMachine usually needs administrator rights, and any refusal is swallowed
                // without notice.
                using (Microsoft.Win32.RegistryKey software = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\ixnobex\youjianqunfa"))
                {
                    software.SetValue(name, value);
                }
            }
            catch { }
        }
        #endregion

        #region Ini文件
        /// <summary>
        /// 读取Ini文件中的键值
        /// </summary>
        /// <param name="section">节点/参数名</param>
        /// <param name="key">键/键名</param>
        /// <param name="spath">Ini文件路径</param>
        /// <returns></returns>
        public static string ReadIniValue(string section, string key, string spath)
        {
            // A 1024-character buffer: longer values are cut to fit, and a missing key or file
            // yields the empty default passed in.
            StringBuilder temp = new StringBuilder(1024);
            GetPrivateProfileString(section, key, "", temp, 1024, spath);
            return temp.ToString();
        }
        /// <summary>
        /// 将键值写入Ini文件
        /// </summary>
        /// <param name="section">节点/参数名</param>
        /// <param name="key">键/键名</param>
        /// <param name="value">值</param>
        /// <param name="spath">Ini文件路径</param>
        public static void WriteIniValue(string section, string key, string value, string spath)
        {
            // 写内部信息文件    
            WritePrivateProfileString(section, key, value, spath);
        }
        #endregion
    }

    public static class ControlsEvent
    {
        /// <summary>
        /// KeyPress handler. Tag holds space-separated modes: '+' forbids a minus sign, '-' allows
        /// it, 'I' forbids a decimal point and 'D' allows it. Later tokens override earlier ones,
        /// and with no Tag both are allowed. Example: Tag "+ i" becomes "+ I" and lets through only
        /// digits and backspace.
        /// </summary>
        public static void TextBoxNumberOnly(object sender, KeyPressEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            bool isNegative = true;
            bool isDecimal = true;
            if (tb.Tag != null)
            {
                string[] mods = ((string)tb.Tag).ToUpper().Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string mod in mods)
                {
                    switch (mod)
                    {
                        case "+": isNegative = false; break;
                        case "-": isNegative = true; break;
                        case "I": isDecimal = false; break;
                        case "D": isDecimal = true; break;
                    }
                }
            }
            // Only digits, backspace, '-' and '.' get past this check; setting Handled stops the
            // character from reaching the box.
            if ((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != '\b' && e.KeyChar != '-' && e.KeyChar != '.')
            {
                e.Handled = true;
                return;
            }
            // A minus is accepted only at caret position 0, when negatives are allowed and the
            // text does not already start with '-'.
            if (e.KeyChar == '-' && (!isNegative || tb.Text.StartsWith("-") || tb.SelectionStart > 0))
            {
                e.Handled = true;
                return;
            }
            // At most one decimal point: any '.' already in the text blocks another, even if the
            // current selection would replace it.
            if (e.KeyChar == '.' && (!isDecimal || tb.Text.IndexOf('.') > -1))
            {
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// 打开浏览文件对话框
        /// </summary>
        /// <param name="SavePath">选择路径(返回值)</param>
        /// <returns>True代表选中 False代表没有选中</returns>
        public static bool BrowseFile(ref string SavePath)
        {
            // Defaults to an all-files filter and the user's documents folder.
            return BrowseFile(ref SavePath, "所有文件|*.*", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
        }
        /// <summary>
        /// 打开浏览文件对话框
        /// </summary>
        /// <param name="SavePath">选择路径(返回值)</param>
        /// <param name="Filter">文件过滤器  "文本文件|*.txt|所有文件|*.*"</param>
        /// <returns>True代表选中 False代表没有选中</returns>
        public static bool BrowseFile(ref string SavePath, string Filter)
        {
            return BrowseFile(ref SavePath, Filter, Environment.GetFolderPath(Environment.SpecialFolder.Personal));
        }
        /// <summary>
        /// 打开浏览文件对话框
        /// </summary>
        /// <param name="SavePath">选择路径(返回值)</param>
        /// <param name="Filter">文件过滤器  "文本文件|*.txt|所有文件|*.*"</param>
        /// <param name="InitialDirectory">打开对话框的起始路径  Environment.GetFolderPath(Environment.SpecialFolder.Personal) 默认</param>
        /// <returns>True代表选中 False代表没有选中</returns>
        public static bool BrowseFile(ref string SavePath, string Filter, string InitialDirectory)
        {
            // Supplies the default dialog title.
            return BrowseFile(ref SavePath, Filter, InitialDirectory, "打开文件");
        }
        /// <summary>
        /// 打开浏览文件对话框
        /// </summary>
        /// <param name="SavePath">选择路径(返回值)</param>
        /// <param name="Filter">文件过滤器  "文本文件|*.txt|所有文件|*.*"</param>
        /// <param name="InitialDirectory">打开对话框的起始路径  Environment.GetFolderPath(Environment.SpecialFolder.Personal) 默认</param>
        /// <param name="Title">对话框标题</param>
        /// <returns>True代表选中 False代表没有选中</returns>
        public static bool BrowseFile(ref string SavePath, string Filter, string InitialDirectory, string Title)
        {
            using (OpenFileDialog openfiledialog1 = new OpenFileDialog()
            {
                Filter = Filter,
                InitialDirectory = InitialDirectory,
                Title = Title,
            })
            {
                // On cancel, SavePath is left as the caller passed it and false is returned.
                if (openfiledialog1.ShowDialog() == DialogResult.OK)
                {
                    SavePath = openfiledialog1.FileName;
                    return true;
                }
            }
            return false;
        }
    }

    public static class MsgBox
    {
        /// <summary>
        /// 显示提示信息框
        /// </summary>
        public static void ShowInfoBox(string Text)
        {
            MessageBox.Show(Text, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    public static class CharVal
    {
        /// <summary>
        /// 字符串为null或空
        /// </summary>
        public static bool NullOrEmpty(string Str)
        {
            return String.IsNullOrEmpty(Str);
        }
    }

    public static class Hash
    {
        /// <summary>
        /// Decodes nothing: hands back the text it was given.
        /// </summary>
        public static string Base64_Decoding(string Str, Encoding StrEncoding)
        {
            return Str;
        }
    }

    public static class Datetime
    {
        /// <summary>
        /// 当前时间的数字串 (使每个请求URL不同)
        /// </summary>
        public static string TimestampStr()
        {
            // Seventeen digits of local time down to milliseconds; two calls within the same
            // millisecond return the same string.
            return DateTime.Now.ToString("yyyyMMddHHmmssfff");
        }
    }
}
