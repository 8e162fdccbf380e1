using System;
using System.Net;

namespace BELSAVEL
{
    /// <summary>
    /// 当前登录的主播
    /// </summary>
    [Serializable]
    public class SoftUser
    {
        public string LiveUserUid { get; set; }
        public string LiveUserName { get; set; }
        public string LiveJoinCount { get; set; }
        public string LiveFans { get; set; }
        public string LiveUserPic { get; set; }
        public string TbName { get; set; }
        /// <summary>
        /// 淘宝登录的 Cookie, 为 null 时表示未登录
        /// </summary>
        public CookieCollection TaobaoCookiesStr { get; set; }
        /// <summary>
        /// 阿里妈妈登录的 Cookie
        /// </summary>
        public CookieCollection AlimamaCookiesStr { get; set; }
        public int LiveListPageSize { get; set; } = new LiveRoomsInit().pagesize;
    }

    public class WarningMsg
    {
    }
}
