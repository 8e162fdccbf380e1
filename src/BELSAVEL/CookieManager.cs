/*
 * Keeps the logged-in account's cookies and profile in a process-wide CookieManager.Instance and
 * makes requests to the Taobao H5 API for it. Get_m_h5_tk reads a token from the _m_h5_tk cookie,
 * and GetLiveUserInfomation uses that token to sign its queries, then fills CurrUser by scraping
 * fields from the responses with GetJsonValue. KeepOnline checks that the stored sessions still
 * load their pages, SaveCookie writes account data to Data\App.ini, and AppSerializable and
 * AppUnSerializable write the whole Instance to App.bin and read it back. KeepOnline and
 * AppUnSerializable both replace Instance, so callers should read it again rather than keep a
 * reference.
 */
using BELSAVEL.Safe;
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using DotnetSpider.Core.HttpHelpers;
using System.Web;
using BELSAVEL;
using ELTENIA;
using Newtonsoft.Json;
using System.Text;
using System.Net.Sockets;

namespace BELSAVEL
{
    /// <summary>
    /// BinaryFormatter in AppSerializable needs this attribute. Only instance state such as the
    /// CurrUser backing field is written, because the static Instance is not part of an object's
    /// serialized fields.
    /// </summary>
    [Serializable]
    public class CookieManager
    {
        /// <summary>
        /// The same value goes into the appKey query parameter and into the string that is hashed
        /// for the sign, so both places always agree.
        /// </summary>
        private const string apply_key = "YOUR_APP_KEY";

        /// <summary>
        /// Passes a command string to the C runtime's system function. Here it runs the shell's
        /// "start" on a URI after an error dialog is confirmed, which opens whatever handler is
        /// registered for it.
        /// </summary>
        [DllImport("msvcrt.dll", EntryPoint = "system", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool system(string str);

        /// <summary>
        /// 获取json 指定值
        /// </summary>
        /// <param name="ErrorTitle">错误时提示的内容</param>
        /// <param name="JsonStr">json字符串</param>
        /// <param name="Pattern">查找参考字符串</param>
        /// <param name="Not">排除含有此字符串</param>
        /// <param name="IsString">是否是字符串格式</param>
        /// <returns></returns>
        public string GetJsonValue(string ErrorTitle, string JsonStr, string Pattern, string[] Not, bool IsString)
        {
            // Scans JsonStr as plain text and does not parse JSON. It finds Pattern, takes the
            // text up to the next double quote, and returns it unless it contains one of the Not
            // strings, in which case the search starts again after that match.
            string strtmp = "", _TmpStr = JsonStr;
            // With IsString the opening quote becomes part of the pattern. For example,
            // "\"name\":" becomes "\"name\":\"", so on the text "name":"Ann","x" the value starts
            // at Ann and stops at the next quote, giving "Ann".
            Pattern = Pattern + (IsString ? "\"" : "");
            // The loop ends once the remaining text is empty. A null or empty JsonStr skips the
            // loop and goes straight to the error ending in "3".
            while (!String.IsNullOrEmpty(_TmpStr) )
            {
                strtmp = _TmpStr;
                int index = strtmp.IndexOf(Pattern);
                if (index == -1)
                {
                    // The digits 1, 2 and 3 added to ErrorTitle show which step failed: pattern
                    // not found, no closing quote, or every candidate rejected.
                    throw new Exception("不能读取 " + ErrorTitle + "1");
                }
                strtmp = strtmp.Substring(index + Pattern.Length);
                index = strtmp.IndexOf("\"");
                if (index == -1)
                {
                    throw new Exception("不能读取 " + ErrorTitle + "2");
                }
                // Keeps the text after the pattern, so a rejected candidate moves the next search
                // forward and the same match is not found twice.
                _TmpStr = strtmp;
                strtmp = strtmp.Substring(0, index);
                bool B = true;
                if (Not != null)
                {
                    foreach (var n in Not)
                    {
                        if (n != null)
                        {
                            index = strtmp.IndexOf(n);
                            if (index >= 0)
                            {
                                B = false;
                                break;
                            }
                        }
                    }
                }
                if (B)
                {
                    if (!IsString)
                    {
                        // For a number there is no closing quote right after the value, so the cut
                        // runs to the quote of the next key. For "joinCount":12,"x" the cut gives
                        // "12," and dropping the last character leaves "12".
                        strtmp = strtmp.Substring(0, strtmp.Length - 1);
                    }
                    return strtmp;
                }
            }
            throw new Exception("不能读取 " + ErrorTitle + "3");
        }

        public void SendServer(WarningMsg wm)
        {
        
        }
        /// <summary>
        /// The single user record that the other methods fill and read: UID, name, counts, picture
        /// and both cookie strings.
        /// </summary>
        public SoftUser CurrUser { get; set; } = new SoftUser();
      
        /// <summary>
        /// Shared instance that most members reach through CookieManager.Instance instead of this.
        /// It is swapped out whole by KeepOnline and AppUnSerializable.
        /// </summary>
        public static CookieManager Instance { get; set; } = new CookieManager();
        public CookieManager()
        {
        
        }
        #region  查询
        /// <summary>
        /// Returns false when the UID or the token can't be obtained. The other paths end in true,
        /// with CurrUser filled as far as parsing got. isChild is reset on entry and set only by
        /// the sub-account branch.
        /// </summary>
        public bool GetLiveUserInfomation(ref bool isChild, bool isFirstCheck = false)
        {
            isChild = false;
            // When cookie "x" differs from cookie "unb", the session may belong to a sub-account,
            // which is then checked through the "sn" cookie.
            string unb = HttpHelper.GetCookieValueFromKey("x");
            CurrUser.LiveUserUid = HttpHelper.GetCookieValueFromKey("unb");
            if (unb != CurrUser.LiveUserUid)
            {
                var sn = HttpHelper.GetCookieValueFromKey("sn");
                if (sn != null && sn != "")
                {
                    string na = HttpUtility.UrlDecode(sn);
                    // A colon in the URL-decoded "sn" value marks a sub-account. The whole decoded
                    // string becomes the display name, and no network query is made.
                    if (na.IndexOf(":") >= 0)
                    {
                        isChild = true;
                        CurrUser.LiveUserName = na;
                        return true;
                    }
                }
            }
            // A first check stops after the sub-account test. It sends no request and does not
            // check the UID.
            if (isFirstCheck)
            {
                return true;
            }
            if (String.IsNullOrEmpty(CurrUser.LiveUserUid))
            {
                Loger.Instance.Error("无法获得主播的登录ID");
                if (MessageBox.Show("无法获得此账号的UID,请联系客服.") == DialogResult.OK)
                    system("start tencent://Message/?uin=100000000");
                return false;
            }
            var _m_h5_tk = Get_m_h5_tk();
            if (_m_h5_tk == null)
            {
                Loger.Instance.Error("无法获得_m_h5_tk");
                if (MessageBox.Show("无法获得_m_h5_tk,请联系客服.") == DialogResult.OK)
                    system("start tencent://Message/?uin=100000000");
                return false;
            }

            #region 从h5查询
            // First source: a signed GET whose response must contain the success marker before any
            // field is read.
            HttpItem hitem = new HttpItem { Method = "get" };

            string longtime = HttpHelper.Get13longtime;

            // Percent-encoded request payload with the UID spliced in twice. The URL carries this
            // encoded form.
            string xdata = "%7B%22accountId%22%3A%22" + CurrUser.LiveUserUid + "%22%2C%22siteId%22%3A41%2C%22pageId%22%3A%226273%22%2C%22fansId%22%3A%22" + CurrUser.LiveUserUid + "%22%2C%22status%22%3A0%2C%22currentPage%22%3A1%2C%22currentModuleIds%22%3A%22%22%2C%22contentId%22%3A%22%22%7D";
            string data = HttpUtility.UrlDecode(xdata, Encoding.GetEncoding("UTF-8"));

            // The sign is the MD5 of "token&longtime&appkey&data", using the decoded payload. The
            // timestamp here and in the URL must be the same value, which is why longtime is
            // captured once.
            string sign = MD5.GetMD5Hash(string.Format("{0}&{1}&{2}&{3}", _m_h5_tk, longtime, apply_key, data));
            hitem.URL = "https://h5api.m.taobao.com/h5/mtop.taobao.maserati.xplan.render/1.0/?jsv=2.4.2&appKey=" + apply_key + "&t=" + longtime + "&sign=" + sign + "&api=mtop.taobao.maserati.xplan.render&v=1.0&type=originaljsonp&dataType=originaljsonp&timeout=20000&callback=mtopjsonp1&data=" + xdata;
            hitem.Cookie = HttpHelper.CookieCollectionToStrCookie();
            var html = HttpHelper.GetHtml(hitem);
            var i = html.Html.IndexOf("SUCCESS::调用成功");
            
            

            // One retry, with the cookie string rebuilt from the current cookie store. A second
            // miss is only logged, and the code moves on to the second source.
            if (i == -1)
            {
                hitem.Cookie = HttpHelper.CookieCollectionToStrCookie();
                html = HttpHelper.GetHtml(hitem);
                i = html.Html.IndexOf("SUCCESS::调用成功");
                if (i == -1)
                {
                    Loger.Instance.Error("调用h5api查询主播信息时失败了", html.Html);
                }
            }
            // One flag per field: index 0 is the name, 1 the join count, 2 the fans and 3 the
            // picture.
            bool[] startState = new bool[5];
            if (i != -1)
            {
                // Up to three passes. Each pass first requests the account page with the current
                // cookies, then parses the four fields. If all four succeed it returns true;
                // otherwise the flags are cleared for the next pass.
                for (int j = 0; j < 3; j++)
                {
                    hitem = new HttpItem { Method = "get", Cookie = HttpHelper.CookieCollectionToStrCookie(), URL = "https://i.taobao.com/my_taobao.htm" };
                    HttpHelper.GetHtml(hitem);
                    try
                    {
                        CurrUser.LiveUserName = GetJsonValue("得到主播名称", html.Html, "\"name\":", null, true);
                        startState[0] = true;
                    }
                    catch (Exception e)
                    {
                        Loger.Instance.Error("调用h5api查询主播1 名称 时失败了 " + html.Html, e);
                    }
                    try
                    {
                        CurrUser.LiveJoinCount = GetJsonValue("得到观看数量1", html.Html, "\"joinCount\":", null, false);
                        startState[1] = true;
                    }
                    catch (Exception e)
                    {
                        // A failed join count is set to "0" rather than left at its earlier value.
                        CurrUser.LiveJoinCount = "0";
                        Loger.Instance.Error("未得到观看数量1\r\n" + html.Html, e);
                    }
                    try
                    {
                        CurrUser.LiveFans = GetJsonValue("得到粉丝数量1", html.Html, "\"fans\":", null, true);
                        startState[2] = true;
                    }
                    catch (Exception e)
                    {
                        Loger.Instance.Error("无法获得粉丝数量1\r\n" + html.Html, e);
                    }
                    try
                    {
                        CurrUser.LiveUserPic = GetJsonValue("得到头像1", html.Html, "\"picUrl\":", null, true);
                        startState[3] = true;
                    }
                    catch (Exception e)
                    {
                        Loger.Instance.Error("无法获得主播头像1\r\n" + html.Html, e);
                    }
                    if (startState[0] && startState[1] && startState[2] && startState[3])
                        return true;
                    startState[0] = startState[1] = startState[2] = startState[3] = false;
                }
            }
            #endregion
            #region 从戏缘查询

            // Second source: a fresh token and timestamp are needed because the sign covers both.
            // hitem is reused, so Method stays "get".
            _m_h5_tk = Get_m_h5_tk();
            xdata = "%7B%22creatorId%22%3A%22" + CurrUser.LiveUserUid + "%22%7D";
            data = HttpUtility.UrlDecode(xdata, Encoding.GetEncoding("UTF-8"));
            longtime = HttpHelper.Get13longtime;
            sign = MD5.GetMD5Hash(string.Format("{0}&{1}&{2}&{3}", _m_h5_tk, longtime, apply_key, data));
            hitem.URL = "https://h5api.m.taobao.com/h5/mtop.mediaplatform.live.livedetail/2.0/?jsv=2.4.0&appKey=" + apply_key + "&t=" + longtime + "&sign=" + sign + "&AntiCreep=true&api=mtop.mediaplatform.live.livedetail&v=2.0&type=jsonp&dataType=jsonp&timeout=20000&callback=mtopjsonp3&data=" + xdata;

            hitem.Cookie = HttpHelper.CookieCollectionToStrCookie();
            html = HttpHelper.GetHtml(hitem);
            if (html.Html.IndexOf("SUCCESS::调用成功") == -1)
            {
                hitem.Cookie = HttpHelper.CookieCollectionToStrCookie();
                html = HttpHelper.GetHtml(hitem);
                if (html.Html.IndexOf("SUCCESS::调用成功") == -1)
                {
                    // A busy reply only shows its own text. Any other failure shows a dialog, and
                    // only after OK is pressed is the reply logged and the handler opened.
                    if (html.Html.IndexOf("哎哟喂,被挤爆啦,请稍后重试") >= 0)
                    {
                        MessageBox.Show("哎哟喂,被挤爆啦,请稍后重试");
                    }
                    else if (MessageBox.Show("获得主播信息失败,请联系客服.") == DialogResult.OK)
                    {
                        Loger.Instance.Error("获得主播信息失败\r\n" + html.Html);
                        system("start tencent://Message/?uin=100000000");
                    }
                    return true;
                }
            }
            try
            {
                CurrUser.LiveUserName = GetJsonValue("得到主播名称2", html.Html, "\"accountName\":", null, true);
                startState[0] = true;
            }
            catch (Exception e)
            {
                Loger.Instance.Error("调用h5api查询主播2 名称 时失败了 " + html.Html, e);
            }
            try
            {
                // Unlike the first source, the view count here is read as a quoted string.
                CurrUser.LiveJoinCount = GetJsonValue("得到观看数量2", html.Html, "\"viewCount\":", null, true);
                startState[1] = true;
            }
            catch (Exception e)
            {
                CurrUser.LiveJoinCount = "0";
                Loger.Instance.Error("未得到观看数量2\r\n" + html.Html, e);
            }
            try
            {
                CurrUser.LiveFans = GetJsonValue("得到粉丝数量2", html.Html, "\"fansNum\":", null, true);
                startState[2] = true;
            }
            catch (Exception e)
            {
                Loger.Instance.Error("无法获得粉丝数量2\r\n" + html.Html, e);
            }
            try
            {
                CurrUser.LiveUserPic = GetJsonValue("得到头像2", html.Html, "\"headImg\":", null, true);
                startState[3] = true;
            }
            catch (Exception e)
            {
                Loger.Instance.Error("无法获得主播头像2\r\n" + html.Html, e);
            }
            if (startState[0] && startState[1] && startState[2])
                if (startState[3])
                    return true;
            return true;
            #endregion
        }


        /// <summary>
        /// Returns false and resets Instance to a fresh, empty manager when either stored cookie
        /// string is null. Exceptions are logged and also give false.
        /// </summary>
        public bool KeepOnline()
        {
            try
            {
                if (CookieManager.Instance.CurrUser.AlimamaCookiesStr == null)
                {
                    CookieManager.Instance = new CookieManager();
                    return false;
                }
                if (CookieManager.Instance.CurrUser.TaobaoCookiesStr == null)
                {
                    CookieManager.Instance = new CookieManager();
                    return false;
                }
                // Up to five attempts to load the account page. A page containing the marker text
                // means the session is still signed in.
                HttpItem hitem = new HttpItem { Method = "get", URL = "https://i.taobao.com/my_taobao.htm" };
                for (int i = 0; i < 5; i++)
                {
                    hitem.Cookie = HttpHelper.CookieCollectionToStrCookie();
                    var html = HttpHelper.GetHtml(hitem);

                    if (html.Html.IndexOf("待收货") != -1)
                    {
                        hitem.URL = "https://media.alimama.com/account/overview.htm";
                        // The second page is requested with the stored AlimamaCookiesStr rather
                        // than the default cookie store. Once the first page passed, every branch
                        // below returns true.
                        hitem.Cookie = HttpHelper.CookieCollectionToStrCookie(CookieManager.Instance.CurrUser.AlimamaCookiesStr);
                        html = HttpHelper.GetHtml(hitem);
                        if (html.Html.IndexOf("账户余额") == -1)
                        {
                            if (Ini.INIGetStringValue("Data\\App.ini", "TEST", "btest", "0") != "0")
                            {
                                return true;
                            }
                            else
                            {
                                return true;
                            }
                        }
                        return true;
                    }
                }

                return false;
            }
            catch (Exception e)
            {

                Loger.Instance.Error("KeepOnline error", e);
                return false;
            }

        }

        /// <summary>
        /// Writes data only for UserLive (section "Live") or UserSeller (section "Seller"). Any
        /// other UserType leaves App.ini untouched.
        /// </summary>
        public void SaveCookie(UserType userType)
        {
            //保存个人配置.
            var FPath = "Data\\App.ini";
            string Prefix = "";
            // The same key must be used when these values are read back and decoded.
            string _key = "CHANGEME";
            if (userType == UserType.UserLive)
            {
                Prefix = "Live";
            }
            else if (userType == UserType.UserSeller)
            {
                Prefix = "Seller";
            }
            var gu = CurrUser; 
            if (Prefix != "")
            {

                //登录账号.
                Ini.INIWriteValue(FPath, Prefix, "ID", gu.LiveUserUid);

                //登录COOKIE-1.
                //登录COOKIE-2.
                string gu_tbck = HttpHelper.CookieCollectionToStrCookie(gu.TaobaoCookiesStr);
                string gu_alck = HttpHelper.CookieCollectionToStrCookie(gu.AlimamaCookiesStr);
                gu_tbck = BELSAVEL.Safe.DES.Encode(gu_tbck, _key);
                gu_alck = BELSAVEL.Safe.DES.Encode(gu_alck, _key);

                //用户名.
                string gubn = gu.LiveUserName;
                gubn = BELSAVEL.Safe.DES.Encode(gubn, _key);
                string gutbn = gu.TbName;
                gutbn = BELSAVEL.Safe.DES.Encode(gutbn, _key);

                Ini.INIWriteValue(FPath, Prefix, "TbCookie", gu_tbck);
                Ini.INIWriteValue(FPath, Prefix, "AliCookie", gu_alck);
                // Each cookie is written twice: as a key in the main section, and in its own
                // section named prefix plus key, such as "LiveTbCookie". A reader may use either
                // place.
                Ini.INIWriteValue(FPath, Prefix + "TbCookie", "TbCookie", gu_tbck);
                Ini.INIWriteValue(FPath, Prefix + "AliCookie", "AliCookie", gu_alck);
                Ini.INIWriteValue(FPath, Prefix, "Name", gubn);
                // The picture value is stored unencoded.
                Ini.INIWriteValue(FPath, Prefix, "Pic", gu.LiveUserPic);
                Ini.INIWriteValue(FPath, Prefix, "TBName", gutbn);

            }

        }

        /// <summary>
        /// Writes the static Instance, not this, to App.bin in the working directory, replacing any
        /// existing file. Failures are logged and not rethrown, and the finally block closes the
        /// stream either way.
        /// </summary>
        public void AppSerializable()
        {
            Stream ms = null;
            try
            {
                BinaryFormatter formatter = new BinaryFormatter();
                ms = new FileStream("App.bin", FileMode.Create, FileAccess.Write, FileShare.None);
                formatter.Serialize(ms, CookieManager.Instance);
            }
            catch (Exception e)
            {
                Loger.Instance.Error("缓存登录信息出错", e);
            }
            finally
            {
                if (ms != null)
                {
                    ms.Close();
                }
            }

        }

        /// <summary>
        /// Returns null on success and an error text on failure, so callers test the result for
        /// null. On success Instance is replaced by the restored object.
        /// </summary>
        public string AppUnSerializable()
        {
            Stream ms = null;
            try
            {
                // The binder limits what App.bin may contain. A field of any other type added to
                // CookieManager or SoftUser makes the restore fail until that type is added to
                // Allowed.
                BinaryFormatter formatter = new BinaryFormatter { Binder = new AppBinder() };
                ms = new FileStream("App.bin", FileMode.Open, FileAccess.Read, FileShare.Read);
                CookieManager.Instance = (CookieManager)formatter.Deserialize(ms);
                return null;
            }
            catch (Exception e)
            {
                return string.Format("[catch:{0}]--还原 App.bin 失败.", e.Message);
            }
            finally
            {
                if (ms != null)
                {
                    ms.Close();
                }
            }
        }

        /// <summary>
        /// App.bin 只还原登录信息: CookieManager, SoftUser 和 Cookie, 其它类型一律拒绝.
        /// </summary>
        sealed class AppBinder : SerializationBinder
        {
            /// <summary>
            /// CookieVariant is internal to the framework, so it is looked up by reflection. It can
            /// come back null, which the null test in BindToType handles.
            /// </summary>
            static readonly Type[] Allowed = { typeof(CookieManager), typeof(SoftUser), typeof(CookieCollection), typeof(Cookie),
                typeof(Cookie).Assembly.GetType("System.Net.CookieVariant"), typeof(System.Collections.ArrayList), typeof(Uri) };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Matches on the full type name only and ignores assemblyName. An unlisted name
                // throws, and AppUnSerializable turns that into its error text.
                Type t = Array.Find(Allowed, a => a != null && a.FullName == typeName);
                if (t == null)
                    throw new SerializationException("App.bin 中不应有的类型: " + typeName);
                return t;
            }
        }
        /// <summary>
        /// Returns the part of the _m_h5_tk cookie before the first underscore. For "abc_123" it
        /// returns "abc". The result is null when the cookie is missing or empty, when it has no
        /// underscore, or when the request throws.
        /// </summary>
        public string Get_m_h5_tk()
        {
            try
            {
                // This request carries an empty sign. Its response body is not read; only the
                // cookie store is checked afterwards.
                HttpItem hitem = new HttpItem { URL = "https://api.m.taobao.com/h5/mtop.user.getusersimple/1.0/?appKey=" + apply_key + "&t=" + HttpHelper.Get13longtime + "&sign=&api=mtop.user.getUserSimple&v=1.0&H5Request=true&type=jsonp&dataType=jsonp&callback=mtopjsonp1&data=%7B%22isSec%22%3A0%7D", Method = "get" };
                hitem.Cookie = HttpHelper.CookieCollectionToStrCookie();
                var html = HttpHelper.GetHtml(hitem);
                string mck = HttpHelper.GetCookieValueFromKey("_m_h5_tk");
                if (!String.IsNullOrEmpty(mck))
                {
                    int i = mck.IndexOf('_');
                    if (i >= 0)
                        return mck.Substring(0, i);
                }
            }
            catch (Exception e)
            {
                Loger.Instance.Error("Get_m_h5_tk error", e);
            }
            return null;
        }
        #endregion
    }

}
