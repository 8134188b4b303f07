using System;
using System.Net;
using System.Text;
using MailSend.Other.Func;
using Xunit;

namespace MailSend.Tests
{
    public class QuaravelTests : IClassFixture<ValidateServer>, IDisposable
    {
        // Quaravel's requests reach the stand-in as their proxy, as http_proxy does for a user.
        public QuaravelTests(ValidateServer server)
        {
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + server.Port);
        }

        public void Dispose() { WebRequest.DefaultWebProxy = null; }

        [Fact]
        public void SignInIsRefusedAndTimesOutWithoutTheServer()
        {
            Assert.Equal(Quaravel.LoginStatus.UserNameOrPasswordError, Quaravel.Login("user", "pass", "12345678").Status);
            Assert.False(Quaravel.LoginCheck("user", "pass", "12345678"));
            Assert.True(Quaravel.LoginOut("user", "pass", "12345678"));

            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + Loopback.FreePort());
            Assert.Equal(Quaravel.LoginStatus.TimeOut, Quaravel.Login("user", "pass", "12345678").Status);
        }

        [Fact]
        public void VersionCheckGivesTheServersVersion()
        {
            Assert.Equal(2.5, Quaravel.GetSoftVar("12345678"));
        }

        [Fact]
        public void ServerTimeAndCallersAddress()
        {
            Assert.InRange(Quaravel.GetServerTime(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            Assert.Equal("127.0.0.1", Quaravel.GetIPAddress());
        }

        [Fact]
        public void AnnouncementsAreParsedFromTheText()
        {
            TAnnouncement ann = null;
            Loopback.Serve(Encoding.UTF8.GetBytes("{a}1{b}2{c}"), "text/plain", url => ann = Quaravel.LoadAnnouncement(url));

            Assert.Equal(2, ann.Count);
            Assert.Equal("a", ann[0].Name);
            Assert.Equal("1", ann[0].Value);
            Assert.Equal("b", ann[1].Name);
            Assert.Equal("2", ann[1].Value);

            Assert.False(ann.RemoveAt(2));
            Assert.Null(ann[-1]);
            ann[2] = new TAnnouncementItme("x", "y");
            Assert.Equal(2, ann.Count);
            Assert.True(ann.RemoveAt(0));
            Assert.Equal("b", ann[0].Name);

            Assert.Equal(0, Quaravel.LoadAnnouncement("http://127.0.0.1:" + Loopback.FreePort() + "/").Count);
        }
    }
}
