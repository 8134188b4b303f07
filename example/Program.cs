using System;
using System.Windows.Forms;
using MailSend.AppObject;
using MailSend.Spider.Core.SubForm;

namespace Example
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            TNetEaseBlogSetting setting;
            if (new SpiderNetEaseBlog().ShowDialog(out setting) == DialogResult.OK)
            {
                Console.WriteLine("agerg_F={0} agerg_T={1} sex={2} province={3} city={4}",
                    setting.agerg_F, setting.agerg_T, setting.sex, setting.province, setting.city);
            }
        }
    }
}
