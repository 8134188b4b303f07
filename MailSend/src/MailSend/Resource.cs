using System.Drawing;

namespace MailSend
{
    /// <summary>
    /// 程序资源. AppIcon is a blank placeholder icon (the program's art is not in this repo).
    /// </summary>
    public class Resource
    {
        public static Icon AppIcon
        {
            get { return new Icon(typeof(Resource).Assembly.GetManifestResourceStream("MailSend.Resources.AppIcon.ico")); }
        }
    }
}
