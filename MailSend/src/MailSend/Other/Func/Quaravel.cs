/*
 * Client for a remote validation service: every public call builds a query URL, fetches it through
 * GetURLText and reads the plain-text reply. GetURLText catches all errors and returns an empty
 * string, so callers treat an empty reply as a timeout or failure. Login parses a pipe-separated
 * reply into a LoginRet holding a TUserType. LoadAnnouncement parses brace-delimited name/value
 * pairs into a TAnnouncement list. GetSoftVar ends the process when no numeric version comes back.
 */
using System;
using System.Net;
using System.IO;
using System.Web;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;


namespace MailSend.Other.Func {
    public class Quaravel {
        public enum LoginStatus {
            OK,
            UserNameOrPasswordError,
            TimeOut,
            Error
        }

        /// <summary>
        /// Filled by Login; only Status is set on every path, and the other fields keep their
        /// defaults unless Status is OK.
        /// </summary>
        public struct LoginRet {
            public Quaravel.LoginStatus Status;
            public TUserType LoginUser;
            public bool Charges;            //付费用户
            public DateTime ExpireTime;     //失效时间
            public DateTime LastCheckTime;  //服务器在线校验时间
            public DateTime LoginTime;      //登录服务器时间
        }

        #region 公共函数
        //功能: 获取软件版本号
        //参数: 
        //  SoftID: 8位字符, 软件编号
        //返回:
        //  系统错误
        //  正常: 正浮点数
        //异常:
        //  不能连接更新服务器: 错误提示, 退出程序!
        public static double GetSoftVar(string SoftID)
        {
            string Result;
            Result = GetURLText("http://validate.softcheck.example/ver.asp?softid=" + SoftID);
            try
            {
                if (!String.IsNullOrEmpty(Result))
                    return Convert.ToDouble(Result);
            }
            catch { }
            MessageBox.Show("不能连接到更新服务器，请联系管理员", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            // Environment.Exit terminates the process, so the return below is not reached in
            // practice.
            Environment.Exit(0);
            return 9999.9999;
        }

        //功能: 登录服务器, 验证用户
        //参数: 
        //  UserName: 字符串
        //  Password: 字符串
        //  SoftID: 8位字符, 软件编号
        //返回:
        //  TLoginRet:
        //      Status: 登录状态
        //          OK: 返回正确-验证通过         (用户名, 充值区有效期, 到期时间, 服务器时间)
        //          UserNameOrPasswordError: 返回错误-用户名密码不对
        //          TimeOut: 超时
        //          Error: 错误
        //      LoginUser: 记录, 用户结构体
        //
        //      Charges: 充值区-用户类型付费用户
        //      ExpireTime: 到期时间
        //      LastCheckTime: 服务器时间
        //
        public static LoginRet Login(string UserName, string Password, string SoftID)
        {
            // Every branch below assigns Status explicitly, since a default LoginRet would already
            // read as OK, the enum's first value.
            LoginRet Ret = new LoginRet();

            string Result;
            Result = GetURLText(string.Format("http://validate.softcheck.example/update.asp?username={0}&password={1}&softid={2}", UserName, Password, SoftID));

            // Order of checks: an empty reply (GetURLText's failure value) means TimeOut, exactly
            // "0" means bad credentials, and anything else must split into at least five '|'
            // fields.
            if (!CharVal.NullOrEmpty(Result))   //超时
            {
                if (Result != "0")              //用户名密码错误
                {
                    string[] RetArr = Result.Split('|');
                    // String.Split never returns null; fewer than five fields, e.g. "1|1", gives
                    // Error, and fields beyond the fifth are ignored.
                    if (RetArr != null && RetArr.Length >= 5)   //未过期, 设置相关参数!
                    {
                        // Only a first field of exactly "1" counts as success; any other first
                        // field is reported as wrong credentials.
                        if (RetArr[0] == "1")
                        {
                            Ret.Status = LoginStatus.OK;

                            Ret.Charges = RetArr[1] == "1";
                            // Each date is parsed on its own with the current culture. For the
                            // reply "1|0|a|b|c", Charges is false, ExpireTime and LastCheckTime
                            // fall back to DateTime.MinValue, and LoginTime falls back to the
                            // local clock.
                            try
                            {
                                Ret.ExpireTime = Convert.ToDateTime(RetArr[2]);
                            }
                            catch { Ret.ExpireTime = DateTime.MinValue; }

                            try
                            {
                                Ret.LastCheckTime = Convert.ToDateTime(RetArr[3]);
                            }
                            catch { Ret.LastCheckTime = DateTime.MinValue; }

                            try
                            {
                                Ret.LoginTime = Convert.ToDateTime(RetArr[4]);
                            }
                            catch { Ret.LoginTime = DateTime.Now; }

                            // Type gets one of two fixed Base64-decoded labels chosen by Charges;
                            // non-paying users get an Expire one year from now instead of the
                            // server's date.
                            Ret.LoginUser = new TUserType { Username = UserName, Password = Password, 
                                                            Type = Ret.Charges ? Hash.Base64_Decoding("5pS26LS555So5oi3", Encoding.UTF8): Hash.Base64_Decoding("5pmu6YCa55So5oi3", Encoding.UTF8), //“收费用户”   "普通用户"
                                                            Expire = Ret.Charges ? Ret.ExpireTime : DateTime.Now.AddYears(1)   //收费:充值到期时间 非收费:1年(相当于无期限)
                            };
                        }
                        else
                        {
                            Ret.Status = LoginStatus.UserNameOrPasswordError;
                        }
                    }
                    else
                    {
                        Ret.Status = LoginStatus.Error;
                    }
                }
                else
                {
                    Ret.Status = LoginStatus.UserNameOrPasswordError;
                }
            }
            else
            {
                Ret.Status = LoginStatus.TimeOut;
            }

            return Ret;
        }

        //功能: 退出服务器
        //参数: 
        //  UserName: 字符串
        //  Password: 字符串
        //  SoftID: 8位字符, 软件编号
        //  
        //返回:
        //  布尔
        //  True: 退出成功
        //  False: 退出失败
        //异常:
        //
        public static bool LoginOut(string UserName, string Password, string SoftID)
        {
                string Result;
                Result = GetURLText(string.Format("http://validate.softcheck.example/checklogin.asp?pattern=2&username={0}&password={1}&softid={2}", UserName, Password, SoftID));
                // An empty reply, which includes any network failure inside GetURLText, is
                // reported as a successful logout; any non-empty reply counts as failure.
                return CharVal.NullOrEmpty(Result);     //空字符: 退出成功!
        }

        //功能: 检查登录状态
        //参数: 
        //  UserName: 字符串
        //  Password: 字符串
        //  SoftID: 8位字符, 软件编号
        //  
        //返回:
        //  布尔
        //  True: 未过期
        //  False: 过期
        //异常:
        //
        public static bool LoginCheck(string UserName, string Password, string SoftID)
        {
                string Result;
                Result = GetURLText(string.Format("http://validate.softcheck.example/checklogin.asp?pattern=1&username={0}&password={1}&softid={2}", UserName, Password, SoftID));

                // Returns false only for a reply of exactly "0"; an empty reply, including a
                // failed request, counts as still valid.
                return CharVal.NullOrEmpty(Result) || Result != "0";  //0: 错误(过期)
        }

        public static TAnnouncement LoadAnnouncement(string Url)
        {
            TAnnouncement Ann = new TAnnouncement();
            string s = GetURLText(Url);
            if (!CharVal.NullOrEmpty(s))
            {
                // The expected format is repeated {name}value segments: splitting on '{' and then
                // on '}' turns "{a}1{b}2" into the pairs (a,1) and (b,2).
                string[] strs = s.Split(new char[] { '{' }, StringSplitOptions.RemoveEmptyEntries);  //根据{走
                if (strs != null && strs.Length > 0)
                {
                    string[] arr;
                    foreach (string st in strs)
                    {
                        arr = st.Split(new char[] { '}' }, StringSplitOptions.RemoveEmptyEntries);  //根据}走

                        // Segments that do not have exactly two non-empty parts are skipped, such
                        // as "{a}" with no value or a value containing '}'.
                        if (arr != null && arr.Length == 2)
                        {
                            Ann.Add(arr[0], arr[1]);
                        }
                    }
                }
            }

            return Ann;
        }

        public static DateTime GetServerTime()
        {
            string T;
            T = GetURLText("http://validate.softcheck.example/servertime.asp?time=" + Datetime.TimestampStr());
            // Convert.ToDateTime throws if a non-empty reply is not a date; only an empty reply
            // maps to DateTime.MinValue.
            if (!CharVal.NullOrEmpty(T))
                return Convert.ToDateTime(T);    //返回当前服务器时间
            else
                return DateTime.MinValue;
        }

        public static string GetIPAddress()
        {
            string s = GetURLText("http://validate.softcheck.example/ipaddress.asp?time=" + Datetime.TimestampStr());
            // Callers always get a string, which is empty when the request failed or returned
            // nothing.
            if (CharVal.NullOrEmpty(s))
                s = "";
            return s;       //返回当前用户IP地址
        }
        #endregion

        #region 私有函数
        private static string GetURLText(string URL)
        {
            string s = "";
            try
            {
                HttpWebRequest Req;
                Req = (HttpWebRequest)WebRequest.Create(URL);
                // This is a 20-second timeout; timeouts, HTTP error statuses and any other
                // exception all land in the catch and produce an empty string.
                Req.Timeout = 20000;
                Req.UserAgent = "Net Surfing Company";

                // The reply is decoded with Encoding.Default, so the result depends on the
                // machine's default code page.
                using (StreamReader Reader = new StreamReader(Req.GetResponse().GetResponseStream(), Encoding.Default))
                    s = Reader.ReadToEnd();
            }
            catch { s = ""; }
            return s;
        }
        #endregion
    }

    /// <summary>
    /// Built by Login from the submitted credentials; Type holds a display label and Expire the
    /// effective expiry.
    /// </summary>
    public class TUserType
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string Type     { get; set; }
        public DateTime Expire { get; set; }
    }

    /// <summary>
    /// 功能：每一个{}内的节点
    /// </summary>
    public class TAnnouncementItme
    {
        /// <summary>
        /// Holds one name/value pair taken from a {name}value segment by LoadAnnouncement.
        /// </summary>
        public string Name { get; set; }
        public string Value { get; set; }

        public TAnnouncementItme() { }
        public TAnnouncementItme(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }

    /// <summary>
    /// 公告功能类
    /// （根据格式分析！）
    /// </summary>
    public class TAnnouncement
    {
        /// <summary>
        /// Items can be replaced from outside; if it is null, Count returns 0, the indexer returns
        /// null, Add returns -1 and RemoveAt returns false.
        /// </summary>
        public List<TAnnouncementItme> Items { get; set; }
        public int Count
        {
            get
            {
                if (Items != null)
                    return Items.Count;

                return 0;
            }
        }
        /// <summary>
        /// An out-of-range index is not an error: get returns null and set does nothing.
        /// </summary>
        public TAnnouncementItme this[int index]
        {
            get
            {
                if (IndexOK(index))
                    return Items[index];

                return null;
            }
            set
            {
                if (IndexOK(index))
                    Items[index] = value;
            }
        }
        public TAnnouncement() { Items = new List<TAnnouncementItme>(); }
        /// <summary>
        /// Returns the new item's index, e.g. 0 for the first item, or -1 when Items is null; items
        /// with duplicate names are kept as separate entries.
        /// </summary>
        public int Add(string name, string value)
        {
            int Result = -1;
            if (Items != null)
            {
                TAnnouncementItme Item = new TAnnouncementItme(name, value);
                Items.Add(Item);
                Result = Items.Count - 1;
            }
            return Result;
        }
        public bool RemoveAt(int index)
        {
            if (IndexOK(index))
            {
                Items.RemoveAt(index);
                return true;
            }

            return false;
        }
        public void Clear() { Items.Clear(); }

        #region 私有函数
        /// <summary>
        /// Valid indexes run from 0 through Count - 1.
        /// </summary>
        private bool IndexOK(int index) { return (Items != null && index > -1 && index < Items.Count); }
        #endregion
    }
}
