using System;
using System.IO;
using MailSend.Other.Func;
using Xunit;

namespace MailSend.Tests
{
    public class ConfigTests
    {
        static string TempPath(string ext) { return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ext); }

        [Fact]
        public void IniValuesAreWrittenReadAndRewrittenInTheirSections()
        {
            string ini = TempPath(".ini");
            try
            {
                Config.WriteIniValue("Mail", "Server", "smtp.test", ini);
                Config.WriteIniValue("Spider", "Age", "18", ini);
                Config.WriteIniValue("Mail", "Port", "25", ini);
                Config.WriteIniValue("mail", "SERVER", " 邮件服务器 ", ini);

                Assert.Equal("邮件服务器", Config.ReadIniValue("Mail", "Server", ini));
                Assert.Equal("25", Config.ReadIniValue("MAIL", "port", ini));
                Assert.Equal("18", Config.ReadIniValue("Spider", "Age", ini));
                Assert.Equal("", Config.ReadIniValue("Spider", "Port", ini));
                Assert.Equal("", Config.ReadIniValue("Other", "Age", ini));
                Assert.Equal(new[] { "[Mail]", "SERVER= 邮件服务器 ", "Port=25", "[Spider]", "Age=18" }, File.ReadAllLines(ini));
            }
            finally { File.Delete(ini); }

            Assert.Equal("", Config.ReadIniValue("Mail", "Server", ini));
        }

        public class Model
        {
            public string Name { get; set; }
            public int Count { get; set; }
        }

        [Fact]
        public void XmlModelRoundTripsAndMissingOrBadFileGivesDefault()
        {
            string xml = TempPath(".xml");
            try
            {
                Assert.True(Config.XmlSerialize(xml, new Model { Name = "群发", Count = 3 }));
                Model back = Config.XmlDeserialize<Model>(xml);
                Assert.Equal("群发", back.Name);
                Assert.Equal(3, back.Count);

                File.WriteAllText(xml, "not xml");
                Assert.Null(Config.XmlDeserialize<Model>(xml));
            }
            finally { File.Delete(xml); }

            Assert.Null(Config.XmlDeserialize<Model>(xml));
        }

        [Fact]
        public void RegistryValueIsWrittenAndReadBack()
        {
            string value = "值" + Guid.NewGuid().ToString("N");
            Config.WriteReg("MailSendTest", value);

            Assert.Equal(value, Config.ReadReg("MailSendTest"));
            Assert.Equal("", Config.ReadReg("MailSendTestNeverWritten"));
        }
    }
}
