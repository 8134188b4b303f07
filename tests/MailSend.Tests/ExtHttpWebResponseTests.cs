using System;
using System.Linq;
using System.Net;
using System.Text;
using MailSend.Other;
using Xunit;

namespace MailSend.Tests
{
    public class ExtHttpWebResponseTests
    {
        // Longer than the 2 KB read buffer, with characters of more than one byte.
        static readonly string Text = string.Concat(Enumerable.Range(0, 500).Select(i => "邮件" + i + ";"));

        static HttpWebResponse Get(string url) { return (HttpWebResponse)WebRequest.Create(url).GetResponse(); }

        [Fact]
        public void ResponseBodyAndTextGiveTheWholeBody()
        {
            byte[] utf8 = Encoding.UTF8.GetBytes(Text);
            Loopback.Serve(utf8, "text/plain; charset=utf-8", url =>
            {
                using (var r = Get(url)) Assert.Equal(utf8, r.ResponseBody());
                using (var r = Get(url)) Assert.Equal(Text, r.ResponseText());
            });

            Encoding gb = Encoding.GetEncoding("gb2312");
            Loopback.Serve(gb.GetBytes(Text), "text/plain; charset=gb2312", url =>
            {
                using (var r = Get(url)) Assert.Equal(Text, r.ResponseText(gb));
            });
        }

        [Fact]
        public void NullResponseThrows()
        {
            Assert.Throws<ArgumentNullException>(() => ((HttpWebResponse)null).ResponseBody());
            Assert.Throws<ArgumentNullException>(() => ((HttpWebResponse)null).ResponseText(Encoding.UTF8));
        }
    }
}
