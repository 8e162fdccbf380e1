using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using DotnetSpider.Core.HttpHelpers;
using Newtonsoft.Json;

namespace BELSAVEL
{
    public class PushItems
    {
        private const string app_key = "YOUR_APP_KEY";
        private const string app_secret = "YOUR_APP_SECRET";

        public class PushItemsHelper
        {
            public Tbk_item_info_get_response tbk_item_info_get_response { get; set; }
        }

        public class Tbk_item_info_get_response
        {
            public Results results { get; set; }
        }

        public class Results
        {
            public List<N_tbk_item> n_tbk_item { get; set; }
        }

        public class N_tbk_item
        {
            public string seller_id { get; set; }
        }

        /// <summary>
        /// 用开放平台 taobao.tbk.item.info.get 查询链接里的商品; 链接里没有商品 id 或查询失败时返回 null
        /// </summary>
        public PushItemsHelper CheckItemsUrl(string url)
        {
            Match m = Regex.Match(url ?? "", @"(?:item[iI]d=|[\?&]id=|/i)([0-9]{8,13})");
            if (!m.Success)
                return null;
            var args = new SortedDictionary<string, string>(StringComparer.Ordinal)
            {
                { "method", "taobao.tbk.item.info.get" },
                { "app_key", app_key },
                { "timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },
                { "format", "json" },
                { "v", "2.0" },
                { "sign_method", "md5" },
                { "num_iids", m.Groups[1].Value },
            };
            string sign = Safe.MD5.GetMD5Hash(Encoding.UTF8.GetBytes(app_secret + string.Concat(args.Select(a => a.Key + a.Value)) + app_secret)).ToUpperInvariant();
            string query = string.Join("&", args.Select(a => a.Key + "=" + HttpUtility.UrlEncode(a.Value))) + "&sign=" + sign;
            HttpResult r = HttpHelper.GetHtml(new HttpItem { URL = "http://gw.api.taobao.com/router/rest?" + query });
            try
            {
                PushItemsHelper res = JsonConvert.DeserializeObject<PushItemsHelper>(r.Html);
                return res == null || res.tbk_item_info_get_response == null ? null : res;
            }
            catch (JsonException e)
            {
                ELTENIA.Loger.Instance.Error("CheckItemsUrl: " + r.Html, e);
                return null;
            }
        }
    }
}
