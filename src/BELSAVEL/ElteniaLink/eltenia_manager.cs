using DotnetSpider.Core.HttpHelpers;
using Newtonsoft.Json;
using System;

namespace BELSAVEL.ElteniaLink
{
    /// <summary>
    /// 发给服务器的记录; func_Name 是 Emergency 发送时调用的 CSend 方法名
    /// </summary>
    public class eltenia_base
    {
        /// <summary>
        /// Must match a public CSend method name exactly, or Emergency logs the record and drops
        /// it.
        /// </summary>
        public string func_Name { get; set; }
    }

    /// <summary>
    /// 发给服务器的包
    /// </summary>
    public class eltenia_pack<T>
    {
        public T data { get; set; }

        public void create_pack(T v)
        {
            data = v;
        }
    }

    public static class eltenia_manager
    {
        /// <summary>
        /// 以 JSON POST 发送包, 返回反序列化的回复; 没有回复或不能读取时返回 null
        /// </summary>
        public static TRecv Send<TSend, TRecv>(string url, eltenia_pack<TSend> pack) where TRecv : class
        {
            // The whole pack is serialized, so the body is {"data": {...}}, and func_Name goes
            // inside data too.
            HttpResult r = HttpHelper.GetHtml(new HttpItem
            {
                URL = url,
                Method = "post",
                ContentType = "application/json; charset=utf-8",
                Postdata = JsonConvert.SerializeObject(pack),
            });
            // An empty reply returns null without a log entry. Only replies that cannot be parsed
            // are logged.
            if (string.IsNullOrEmpty(r.Html))
                return null;
            try
            {
                // The caller gets null both for no reply and for bad JSON, so it cannot tell the
                // two apart.
                return JsonConvert.DeserializeObject<TRecv>(r.Html);
            }
            catch (Exception e)
            {
                ELTENIA.Loger.Instance.Error("无法读取服务器回复: " + url + "\r\n" + r.Html, e);
                return null;
            }
        }
    }

    public class SendLogin : eltenia_base
    {
    }

    public class RecvLogin
    {
    }

    public class SendKeepOnline : eltenia_base
    {
    }

    public class RecvKeepOnline
    {
    }

    public class SendPushCoupons : eltenia_base
    {
    }

    public class SendFeatures : eltenia_base
    {
        public EFeatures features_id { get; set; }
    }

    public class RecvFeatures
    {
        public int code { get; set; }
    }

    /// <summary>
    /// 主播设置的优惠券
    /// </summary>
    public class SendAllCoupons : eltenia_base
    {
        public string zb_id { get; set; }
        public string num_iid { get; set; }
        public string gonggao { get; set; }
        public string coupons_id { get; set; }
        public string seller_id { get; set; }
        public string coupons_price { get; set; }
        public string coupons_time { get; set; }
        public string coupons_url { get; set; }
        public string coupons_tj { get; set; }
    }

    public class RecvAllCoupons
    {
        public int code { get; set; }
    }
}
