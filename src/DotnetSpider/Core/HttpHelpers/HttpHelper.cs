using System;
using System.IO;
using System.Net;
using System.Text;
using BELSAVEL;

namespace DotnetSpider.Core.HttpHelpers
{
    /// <summary>
    /// 一次请求的参数
    /// </summary>
    public class HttpItem
    {
        public string Method { get; set; } = "GET";
        public string URL { get; set; }
        /// <summary>
        /// Cookie 请求头, 形如 "name=value; name2=value2"
        /// </summary>
        public string Cookie { get; set; }
        public string Referer { get; set; }
        public string ContentType { get; set; }
        public string Postdata { get; set; }
        public PostDataType PostDataType { get; set; } = PostDataType.String;
        public ResultType ResultType { get; set; } = ResultType.String;
    }

    /// <summary>
    /// 请求的结果
    /// </summary>
    public class HttpResult
    {
        /// <summary>
        /// 网页内容, 没有内容时为 ""
        /// </summary>
        public string Html { get; set; } = "";
        public byte[] ResultByte { get; set; }
        /// <summary>
        /// Location 头, 没有时为 ""
        /// </summary>
        public string RedirectUrl { get; set; } = "";
        public string ResponseUri { get; set; } = "";
        /// <summary>
        /// HTTP 状态码, 无法连接时为 0
        /// </summary>
        public int StatusCodeNum { get; set; }
    }

    public static class HttpHelper
    {
        /// <summary>
        /// 13 位的毫秒时间戳
        /// </summary>
        public static string Get13longtime
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString(); }
        }

        private static CookieCollection SessionCookies
        {
            get { return CookieManager.Instance.CurrUser.TaobaoCookiesStr; }
        }

        public static HttpResult GetHtml(HttpItem item)
        {
            HttpResult result = new HttpResult();
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(item.URL);
                request.Method = (item.Method ?? "GET").ToUpperInvariant();
                request.AllowAutoRedirect = false;
                request.Timeout = 20000;
                request.ReadWriteTimeout = 20000;
                request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64)";
                if (!string.IsNullOrEmpty(item.Referer))
                    request.Referer = item.Referer;
                if (!string.IsNullOrEmpty(item.Cookie))
                    request.Headers[HttpRequestHeader.Cookie] = item.Cookie;
                if (request.Method == "POST")
                {
                    request.ContentType = item.ContentType ?? "application/x-www-form-urlencoded";
                    byte[] body = Encoding.UTF8.GetBytes(item.Postdata ?? "");
                    request.ContentLength = body.Length;
                    using (Stream rs = request.GetRequestStream())
                        rs.Write(body, 0, body.Length);
                }
                HttpWebResponse response;
                try
                {
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch (WebException we) when (we.Response != null)
                {
                    response = (HttpWebResponse)we.Response;
                }
                using (response)
                {
                    result.StatusCodeNum = (int)response.StatusCode;
                    result.ResponseUri = response.ResponseUri.ToString();
                    result.RedirectUrl = response.Headers[HttpResponseHeader.Location] ?? "";
                    AddResponseCookies(response);
                    byte[] bytes;
                    using (Stream s = response.GetResponseStream())
                    using (MemoryStream ms = new MemoryStream())
                    {
                        s.CopyTo(ms);
                        bytes = ms.ToArray();
                    }
                    if (item.ResultType == ResultType.Byte)
                        result.ResultByte = bytes;
                    else
                        result.Html = GetEncoding(response.CharacterSet).GetString(bytes);
                }
            }
            catch (Exception e)
            {
                ELTENIA.Loger.Instance.Warn("请求失败: " + item.URL, e);
            }
            return result;
        }

        private static Encoding GetEncoding(string charset)
        {
            try
            {
                if (!string.IsNullOrEmpty(charset))
                    return Encoding.GetEncoding(charset);
            }
            catch (ArgumentException) { }
            return Encoding.UTF8;
        }

        /// <summary>
        /// 把响应设置的 Cookie 加到会话的 Cookie 里
        /// </summary>
        private static void AddResponseCookies(HttpWebResponse response)
        {
            string[] headers = response.Headers.GetValues("Set-Cookie");
            CookieCollection session = SessionCookies;
            if (headers == null || session == null)
                return;
            foreach (string header in headers)
            {
                try
                {
                    CookieContainer cc = new CookieContainer();
                    cc.SetCookies(response.ResponseUri, header);
                    session.Add(cc.GetCookies(response.ResponseUri));
                }
                catch (CookieException e)
                {
                    ELTENIA.Loger.Instance.Warn("无法读取 Cookie: " + header, e);
                }
            }
        }

        /// <summary>
        /// 把 Cookie 转成 "name=value; ..." 字符串, cookies 为 null 时用会话的 Cookie
        /// </summary>
        public static string CookieCollectionToStrCookie(CookieCollection cookies = null)
        {
            cookies = cookies ?? SessionCookies;
            if (cookies == null)
                return "";
            StringBuilder sb = new StringBuilder();
            foreach (Cookie c in cookies)
            {
                if (sb.Length > 0)
                    sb.Append("; ");
                sb.Append(c.Name).Append('=').Append(c.Value);
            }
            return sb.ToString();
        }

        public static string GetCookieValueFromKey(string key, CookieCollection cookies = null)
        {
            cookies = cookies ?? SessionCookies;
            if (cookies == null)
                return null;
            Cookie c = cookies[key];
            return c == null ? null : c.Value;
        }
    }
}
