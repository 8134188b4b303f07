namespace MailSend.AppObject
{
    /// <summary>
    /// 网易博客采集设置 (SpiderNetEaseBlog 的选择结果)
    /// </summary>
    public class TNetEaseBlogSetting
    {
        public string agerg_F { get; set; }     //年龄起
        public string agerg_T { get; set; }     //年龄止
        public string sex { get; set; }         //性别
        public string province { get; set; }    //省份
        public string city { get; set; }        //城市
    }
}
