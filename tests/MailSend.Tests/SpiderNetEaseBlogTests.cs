using System;
using System.Linq;
using System.Windows.Forms;
using MailSend.AppObject;
using MailSend.Spider.Core.SubForm;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MailSend.Tests
{
    public class SpiderNetEaseBlogTests
    {
        // Shows the dialog as the program does and runs the test's steps once it is on screen.
        static DialogResult Show(Action<Form> steps, out TNetEaseBlogSetting setting)
        {
            using (var dlg = new SpiderNetEaseBlog())
            {
                dlg.Shown += (s, e) => steps(dlg);
                return dlg.ShowDialog(out setting);
            }
        }

        static ComboBox Combo(Form dlg, string name) { return (ComboBox)dlg.Controls[name]; }

        static string[] Names(ComboBox cb) { return cb.Items.Cast<object>().Select(i => i.ToString()).ToArray(); }

        static void Click(Form dlg, string name) { ((Button)dlg.Controls[name]).PerformClick(); }

        [Fact]
        public void AgeEndListBeginsAtTheChosenStart()
        {
            string[] all = null, from18 = null;
            Show(dlg =>
            {
                all = Names(Combo(dlg, "cb_Age_E"));
                Combo(dlg, "cb_Age_S").SelectedItem = Combo(dlg, "cb_Age_S").Items.Cast<object>().First(i => i.ToString() == "18");
                from18 = Names(Combo(dlg, "cb_Age_E"));
                Click(dlg, "btn_Cancel");
            }, out _);

            Assert.Equal(101, all.Length);
            Assert.Equal(new[] { "不限", "1", "2" }, all.Take(3));
            Assert.Equal(84, from18.Length);
            Assert.Equal(new[] { "不限", "18", "19" }, from18.Take(3));
            Assert.Equal("100", from18.Last());
        }

        [Fact]
        public void ProvinceFillsItsCitiesFromTheDataFile()
        {
            string[] provinces = null, cities = null, none = null;
            Show(dlg =>
            {
                provinces = Names(Combo(dlg, "cb_Province"));
                Combo(dlg, "cb_Province").SelectedIndex = Array.IndexOf(provinces, "广东");
                cities = Names(Combo(dlg, "cb_City"));
                Combo(dlg, "cb_Province").SelectedIndex = 0;
                none = Names(Combo(dlg, "cb_City"));
                Click(dlg, "btn_Cancel");
            }, out _);

            Assert.Equal(35, provinces.Length);
            Assert.Equal("不限", provinces[0]);
            Assert.Equal(22, cities.Length);
            Assert.Equal(new[] { "不限", "广州", "韶关", "深圳" }, cities.Take(4));
            Assert.Equal(new[] { "不限" }, none);
        }

        [Fact]
        public void StartReturnsOkWithTheChosenValues()
        {
            TNetEaseBlogSetting setting;
            var result = Show(dlg =>
            {
                Combo(dlg, "cb_Age_S").SelectedIndex = 20;
                Combo(dlg, "cb_Age_E").SelectedIndex = 11;
                Combo(dlg, "cb_Gender").SelectedIndex = 2;
                Combo(dlg, "cb_Province").SelectedIndex = Names(Combo(dlg, "cb_Province")).ToList().IndexOf("浙江");
                Combo(dlg, "cb_City").SelectedIndex = 2;
                Click(dlg, "btn_Start");
            }, out setting);

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("20", setting.agerg_F);
            Assert.Equal("30", setting.agerg_T);
            Assert.Equal("F", setting.sex);
            Assert.Equal("浙江", setting.province);
            Assert.Equal("宁波", setting.city);
        }

        [Fact]
        public void StartWithEveryFieldUnlimitedShowsInfoAndStaysOpenThenCancel()
        {
            string info = null;
            bool openAfterStart = false;
            TNetEaseBlogSetting setting;
            var result = Show(dlg =>
            {
                var closer = new Timer { Interval = 300 };
                closer.Tick += (s, e) =>
                {
                    var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != dlg);
                    if (box != null) { info = box.Text; box.Close(); closer.Stop(); }
                };
                closer.Start();
                Click(dlg, "btn_Start");
                closer.Stop();
                openAfterStart = dlg.Visible && dlg.DialogResult == DialogResult.None;
                Click(dlg, "btn_Cancel");
            }, out setting);

            Assert.Equal("提示", info);
            Assert.True(openAfterStart);
            Assert.Equal(DialogResult.Cancel, result);
            Assert.Null(setting.province);
        }
    }
}
