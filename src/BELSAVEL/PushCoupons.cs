/*
 * Turns a coupon link on a goods entry into coupon details and queued records, and can publish a
 * coupon into a live room. CheckAndGetCoupon drives the flow: ValidateCoupon pulls the activity
 * and seller ids from the link, and CheckCoupon queries the coupon through a signed H5 request
 * that uses the m_h5_tk cookie value. The first returned coupon is checked for validity and expiry
 * before its type, dates and spend condition are written onto the entry. Most outcomes queue a
 * ListAllCoupons and a SendSaveAllItems record through Emergency.AddData. SearchCoupon separately
 * adds a coupon material and publishes it.
 */
using DotnetSpider;
using DotnetSpider.Core.HttpHelpers;
using BELSAVEL.Safe;
using BELSAVEL.ElteniaLink;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Newtonsoft.Json.Linq;
using ELTENIA;

namespace BELSAVEL
{
    public static class PushCoupons
    {
        /// <summary>
        /// 验证是否是优惠券链接
        /// </summary>
        /// <param name="linker"></param>
        /// <param name="activity_id"></param>
        /// <param name="seller_id"></param>
        /// <returns></returns>
        public static bool ValidateCoupon(string linker, out string activity_id, out string seller_id)
        {
            // Both outputs start null, so a link missing either id fails the final check.
            activity_id = null;
            seller_id = null;
            try
            {
                // The first pattern fills activity_id and the second fills seller_id. Underscores
                // before the id are optional, so activity_id=, activityId= and activity__Id= all
                // match, and the capture stops at the first character outside A-Z, a-z and 0-9.
                // Example: "...?activity_id=ab12&seller_id=345" yields "ab12" and "345". Only the
                // first match of each pattern counts.
                string[] coupon_activity_seller = new string[] { @"(?:activity_*[i|I]d=)([A-Za-z0-9]+)", @"(?:seller_*[i|I]d=)([A-Za-z0-9]+)" };
                for (int i = 0; i < coupon_activity_seller.Length; i++)
                {
                    var m = Regex.Match(linker, coupon_activity_seller[i]);
                    if (m.Success)
                    {
                        if (m.Groups.Count > 1)
                        {
                            if (i == 0)
                                activity_id = m.Groups[1].Value;
                            else
                                seller_id = m.Groups[1].Value;
                        }
                    }
                }
                // Both ids are required; finding only one returns false, even though that one id
                // is still written to its out parameter.
                if (activity_id == null || seller_id == null)
                    return false;
                return true;
            }
            catch (Exception ex)
            {
                // A null link makes Regex.Match throw, which is logged here and reported as an
                // invalid link.
                Loger.Instance.Error("优惠券验证失败", ex);
                return false;
            }
        }

        /// <summary>
        /// Looks up one coupon by activity and seller id. Returns the parsed response, or null with
        /// msgs set to one of four values: "m_h5_tk is null", "1-httpresult is null", "catch" for a
        /// parse failure, or the raw response body when it lacks the success text.
        /// CheckAndGetCoupon searches that raw body for its retry-later text.
        /// </summary>
        static NetCoupon CheckCoupon(string activity_id, string seller_id, out string msgs)
        {
            msgs = "";
            string err_str;
            HttpResult httpResult = null;
            string t_str = HttpHelper.Get13longtime;
            // The request cannot be signed without the m_h5_tk cookie value, so it is never sent
            // when that value is missing.
            string m_h5_tk = CookieManager.Instance.Get_m_h5_tk();
            if (m_h5_tk == null)
            {
                err_str = "Error - check coupon info\r\n get m_h5_tk error\r\nstack - " + CusStackTrace.GetStackTraceModelName();
                Loger.Instance.Error(err_str);
                msgs = "m_h5_tk is null";
                return null;
            }
            HttpItem hi = new HttpItem();
            string data_str = @"%7B%22uuid%22%3A%22" + activity_id + @"%22%2C%22sellerId%22%3A%22" + seller_id + @"%22%2C%22queryShop%22%3Atrue%2C%22originalSellerId%22%3A%22%22%2C%22marketPlace%22%3A%22%22%7D";
            // The sign is an MD5 over the token, the timestamp, the app key and the URL-decoded
            // data, joined by &. t_str, the app key and data_str must be the same values placed in
            // the URL below, or the sign will not match the request.
            string sign_str = MD5.GetMD5Hash(m_h5_tk + @"&" + t_str + @"&12574478&" + HttpUtility.UrlDecode(data_str, Encoding.GetEncoding("UTF-8")));
            hi.Referer = @"https://market.m.taobao.com/apps/aliyx/coupon/detail.html?wh_weex=true&activity_id=" + activity_id + @"&seller_id=" + seller_id;
            hi.URL = @"http://acs.m.taobao.com/h5/mtop.taobao.couponmtopreadservice.findshopbonusactivitys/3.0/?jsv=2.3.22&appKey=12574478&t=" + t_str + @"&sign=" + sign_str + @"&api=mtop.taobao.couponMtopReadService.findShopBonusActivitys&v=3.0&AntiCreep=true&AntiFlood=true&ecode=1&H5Request=true&type=jsonp&dataType=jsonp&callback=mtopjsonp2&data=" + data_str;
            hi.Cookie = HttpHelper.CookieCollectionToStrCookie();
            httpResult = HttpHelper.GetHtml(hi);
            if (httpResult == null)
            {
                err_str = "Error - check coupon info\r\n return null\r\nstack - " + CusStackTrace.GetStackTraceModelName();
                Loger.Instance.Error(err_str);
                msgs = "1-httpresult is null";
                return null;
            }
            // The response counts as failed unless its text contains the success message, and in
            // that case the whole body becomes msgs.
            if (httpResult.Html.IndexOf("调用成功") == -1)
            {
                err_str = "Error - check coupon info\r\n not found 调用成功\r\nsource - " + httpResult.Html + "\r\nstack - " + CusStackTrace.GetStackTraceModelName();
                Loger.Instance.Error(err_str);
                msgs = httpResult.Html;
                return null;
            }
            string text = httpResult.Html;
            // Reformatted with FormatJson before deserialization, as the live list response is.
            text = text.FormatJson();
            try
            {
                NetCoupon nc = JsonConvert.DeserializeObject<NetCoupon>(text);
                return nc;
            }
            catch (Exception ex)
            {
                err_str = "Catch - check coupon info\r\nsource - " + httpResult.Html + "stack-" + CusStackTrace.GetStackTraceModelName();
                Loger.Instance.Error(err_str, ex);
                msgs = "catch";
                return null;
            }
        }

        /// <summary>
        /// 添加优惠券素材并发布到直播间
        /// </summary>
        /// <param name="LiveId"></param>
        /// <param name="activity_id"></param>
        /// <param name="seller_id"></param>
        /// <returns>成功返回null, 失败返回错误信息</returns>
        public static string SearchCoupon(ulong LiveId, string activity_id, string seller_id)
        {
            // Two POSTs share this HttpItem. First, addMaterial creates a coupon material from the
            // ids; then the same item is repointed at publish_content_feed with the returned
            // materialName and LiveId. A null return means both steps succeeded.
            HttpItem hi = new HttpItem();
            hi.URL = @"https://duomeiti.taobao.com/ajax/video/material/addMaterial.do";
            hi.Method = "post";
            hi.Cookie = HttpHelper.CookieCollectionToStrCookie();
            hi.Referer = @"https://duomeiti.taobao.com/ajax/video/material/addMaterial.do";
            // _tb_token_ is read from the cookie collection and sent in both form bodies.
            string token_str = HttpHelper.GetCookieValueFromKey("_tb_token_");
            hi.ContentType = "application/x-www-form-urlencoded";
            // activity_id and seller_id are concatenated into pre-encoded form data without
            // escaping, so they must stay URL-safe, as the alphanumeric captures from
            // ValidateCoupon are.
            hi.Postdata = "_tb_token_=" + token_str + "&data=%7B%22bizType%22%3A2%2C%22data%22%3A%7B%22uuid%22%3A%22" + activity_id + "%22%2C%22supplierId%22%3A" + seller_id + "%2C%22name%22%3A%22" + HttpUtility.UrlEncode("专属优惠券") + "%22%2C%22threshold%22%3A1%2C%22amount%22%3A%221%22%2C%22type%22%3A%22shopCoupon%22%7D%2C%22title%22%3A%22" + HttpUtility.UrlEncode("专属优惠券") + "%22%7D&bizCode=";
            hi.PostDataType = PostDataType.String;
            HttpResult result = HttpHelper.GetHtml(hi);
            // A redirect toward a login page means the session has expired; this is checked before
            // any parsing.
            if (result.RedirectUrl.IndexOf(@"login") >= 0)
                return "帐号已离线, 请关闭软件重新登录";
            try
            {
                var coupon_result = JsonConvert.DeserializeObject<NetCouponResult>(result.Html);
                // When isSuccess is false, the method stops before publishing and returns the
                // server message.
                if (!coupon_result.isSuccess)
                {
                    return "推券失败, " + coupon_result.message;
                }
                // The draft value is percent-encoded twice, as its escapes beginning with %25
                // show. LiveId and the first reply's materialName, which appears twice, are
                // inserted into it without further encoding.
                hi.Postdata = @"_input_charset=utf-8&_tb_token_=" + token_str + @"&draft=%257B%2522parentId%2522%253A%2522" + LiveId + @"%2522%252C%2522feedId%2522%253A%2522%2522%252C%2522interactiveName%2522%253A%2522" + coupon_result.content.materialName + @"%2522%252C%2522feedType%2522%253A%2522702%2522%252C%2522name%2522%253A%2522%25E4%25BC%2598%25E6%2583%25A0%25E5%258A%25B5%2522%252C%2522materialName%2522%253A%2522" + coupon_result.content.materialName + @"%2522%257D";
                // The cookie string is rebuilt from the collection after the first request rather
                // than reused.
                hi.Cookie = HttpHelper.CookieCollectionToStrCookie();
                hi.Referer = @"https://liveplatform.taobao.com/live/action.do?api=publish_content_feed";
                hi.URL = @"https://liveplatform.taobao.com/live/action.do?api=publish_content_feed";
                result = HttpHelper.GetHtml(hi);
                var end = JsonConvert.DeserializeObject<NetCouponResultEnd>(result.Html);
                if (!end.success)
                {
                    return "推券失败, : " + end.msgInfo;
                }
                return null;
            }
            catch (Exception ex)
            {
                // A parse failure in either step, or a null content in the first reply, lands
                // here; the log carries the body of whichever response was received last.
                Loger.Instance.Error("推券失败\r\n" + result.Html, ex);
                return "推券失败";
            }
        }

        /// <summary>
        /// Checks the coupon link of one goods entry, writes the outcome into its CouponInfo text
        /// and coupon fields, and queues records for the live room currliveid. Returns true only
        /// when the coupon was found, valid and unexpired; every other path returns false.
        /// </summary>
        public static bool CheckAndGetCoupon(GoodsList2200 gl, ulong currliveid)
        {
            // No link: CouponInfo is cleared, and a bare goods record with ids and notice is still
            // queued as ListAllCoupons and SendSaveAllItems, as in the invalid-link,
            // invalid-coupon and expired cases below.
            if (string.IsNullOrEmpty(gl.CouponInfoLink))
            {
                gl.CouponInfo = "";
                var emp = new SendAllCoupons();
                emp.zb_id = CookieManager.Instance.CurrUser.LiveUserUid;
                emp.num_iid = gl.itemId;
                emp.gonggao = gl.notice;
                emp.func_Name = "ListAllCoupons";
                Emergency.AddData(emp);
                Emergency.AddData(new SendPushItemsInfo()
                {
                    liveId = currliveid + "",
                    num_iid = emp.num_iid,
                    gonggao = gl.notice,
                    zb_id = CookieManager.Instance.CurrUser.LiveUserUid,
                    func_Name = "SendSaveAllItems",
                });
                return false;
            }
            string coupon_id, seller_id;
            if (!PushCoupons.ValidateCoupon(gl.CouponInfoLink, out coupon_id, out seller_id))
            {
                gl.CouponInfo = "错误: 券链接不正确";
                var emp = new SendAllCoupons();
                emp.zb_id = CookieManager.Instance.CurrUser.LiveUserUid;
                emp.num_iid = gl.itemId;
                emp.gonggao = gl.notice;
                emp.func_Name = "ListAllCoupons";
                Emergency.AddData(emp);
                Emergency.AddData(new SendPushItemsInfo()
                {
                    liveId = currliveid + "",
                    num_iid = emp.num_iid,
                    gonggao = gl.notice,
                    zb_id = CookieManager.Instance.CurrUser.LiveUserUid,
                    func_Name = "SendSaveAllItems",
                });
                return false;
            }
            // These are stored before the lookup, so they stay set on the entry even when a later
            // check fails.
            gl.CouponID = coupon_id;
            gl.CouponSellerID = seller_id;
            string err_msg;
            NetCoupon nc = PushCoupons.CheckCoupon(coupon_id, seller_id, out err_msg);
            if (nc == null)
            {
                // When the failure body carries the retry-later text, the coupon is marked as set,
                // and the link and ids are queued without price, time or condition. Any other
                // lookup failure only sets the failure text and queues nothing.
                if (!string.IsNullOrEmpty(err_msg) && err_msg.IndexOf("请稍后重试") >= 0)
                {
                    gl.CouponInfo = "已设置";
                    var bac = gl.BAC;
                    bac.zb_id = CookieManager.Instance.CurrUser.LiveUserUid;
                    bac.num_iid = gl.itemId;
                    bac.coupons_id = coupon_id;
                    bac.coupons_url = gl.CouponInfoLink;
                    bac.gonggao = gl.notice;
                    bac.seller_id = seller_id;
                    bac.func_Name = "ListAllCoupons";
                    Emergency.AddData(bac);
                    Emergency.AddData(new SendPushItemsInfo()
                    {
                        liveId = currliveid + "",
                        num_iid = bac.num_iid,
                        seller_id = seller_id,
                        coupons_id = coupon_id,
                        coupons_url = gl.CouponInfoLink,
                        gonggao = gl.notice,
                        zb_id = CookieManager.Instance.CurrUser.LiveUserUid,
                        func_Name = "SendSaveAllItems",
                    });
                }
                else
                {
                    gl.CouponInfo = "失败: 券检查失败, 请手动检查";
                }
                return false;
            }
            try
            {
                // Only module[0] is examined; a missing data, module list or first entry counts as
                // an invalid coupon.
                if (nc.data == null || nc.data.module == null
                    || nc.data.module.Count <= 0 || nc.data.module[0] == null)
                {
                    gl.CouponInfo = "错误: 无效券1";
                    var emp = new SendAllCoupons();
                    emp.zb_id = CookieManager.Instance.CurrUser.LiveUserUid;
                    emp.num_iid = gl.itemId;
                    emp.gonggao = gl.notice;
                    emp.func_Name = "ListAllCoupons";
                    Emergency.AddData(emp);
                    Emergency.AddData(new SendPushItemsInfo()
                    {
                        liveId = currliveid + "",
                        num_iid = emp.num_iid,
                        gonggao = gl.notice,
                        zb_id = CookieManager.Instance.CurrUser.LiveUserUid,
                        func_Name = "SendSaveAllItems",
                    });
                    return false;
                }
                NetCouponMoudle model = nc.data.module[0];
                // A missing start or end time is reported the same way as an expired coupon.
                if (string.IsNullOrEmpty(model.startTime) || string.IsNullOrEmpty(model.endTime))
                {
                    gl.CouponInfo = "错误: 券到期";
                    var emp = new SendAllCoupons();
                    emp.zb_id = CookieManager.Instance.CurrUser.LiveUserUid;
                    emp.num_iid = gl.itemId;
                    emp.gonggao = gl.notice;
                    emp.func_Name = "ListAllCoupons";
                    Emergency.AddData(emp);
                    Emergency.AddData(new SendPushItemsInfo()
                    {
                        liveId = currliveid + "",
                        num_iid = emp.num_iid,
                        gonggao = gl.notice,
                        zb_id = CookieManager.Instance.CurrUser.LiveUserUid,
                        func_Name = "SendSaveAllItems",
                    });
                    return false;
                }
                else if (model.status == "-1")
                {
                    gl.CouponInfo = "错误: 无效券2";
                    var emp = new SendAllCoupons();
                    emp.zb_id = CookieManager.Instance.CurrUser.LiveUserUid;
                    emp.num_iid = gl.itemId;
                    emp.gonggao = gl.notice;
                    emp.func_Name = "ListAllCoupons";
                    Emergency.AddData(emp);
                    Emergency.AddData(new SendPushItemsInfo()
                    {
                        liveId = currliveid + "",
                        num_iid = emp.num_iid,
                        gonggao = gl.notice,
                        zb_id = CookieManager.Instance.CurrUser.LiveUserUid,
                        func_Name = "SendSaveAllItems",
                    });
                    return false;
                }
                // Convert.ToDateTime uses the current culture; a string it cannot parse throws
                // into the catch below, which leaves CouponInfo as "catch".
                DateTime start_dt = Convert.ToDateTime(model.startTime);
                DateTime end_dt = Convert.ToDateTime(model.endTime);
                // Only the end time is compared with now: a coupon whose end lies in the past is
                // expired, while one that has not yet started still passes.
                if (DateTime.Now.Ticks - end_dt.Ticks > 0)
                {
                    gl.CouponInfo = "错误: 券到期";
                    var emp = new SendAllCoupons();
                    emp.zb_id = CookieManager.Instance.CurrUser.LiveUserUid;
                    emp.num_iid = gl.itemId;
                    emp.gonggao = gl.notice;
                    emp.func_Name = "ListAllCoupons";
                    Emergency.AddData(emp);
                    Emergency.AddData(new SendPushItemsInfo()
                    {
                        liveId = currliveid + "",
                        num_iid = emp.num_iid,
                        gonggao = gl.notice,
                        zb_id = CookieManager.Instance.CurrUser.LiveUserUid,
                        func_Name = "SendSaveAllItems",
                    });
                    return false;
                }
                // Reset here because the text below is appended with +=.
                gl.CouponInfo = "";
                // discount is in hundredths and integer-divided, so "500" gives 5 and "550" also
                // gives 5; a string that is not an integer throws into the catch.
                int price_int = Convert.ToInt32(model.discount) / 100;
                string coupon_type = model.couponType;
                string tj = "";
                // Type "0" builds the condition from startFee, which is also in hundredths:
                // startFee "9900" and discount "500" give "满 99 减 5". Type "1" leaves the
                // condition empty and CouponEndPrice untouched, and any other type keeps whatever
                // CouponType the entry already held.
                if (coupon_type == "0")
                {
                    gl.CouponType = "店铺券";
                    gl.CouponEndPrice = Convert.ToDecimal(model.startFee) / 100;
                    tj = "满 " + gl.CouponEndPrice.ToString() + " 减 " + price_int;
                }
                else if (coupon_type == "1")
                {
                    gl.CouponType = "单品券";
                }
                gl.CouponInfo += gl.CouponType + "\r\n";
                gl.CouponInfo += "开始: " + start_dt.ToString() + "\r\n";
                gl.CouponInfo += "结束: " + end_dt.ToString() + "\r\n";
                gl.CouponInfo += "使用条件: " + tj;
                // Joins type and condition with a dash, for example "店铺券-满 99 减 5".
                gl.CouponNotice = gl.CouponType + "-" + tj;
                // gl.BAC is filled in place and queued as the ListAllCoupons record. Its seller id
                // comes from the response, while the push record below uses the seller id taken
                // from the link.
                var bac = gl.BAC;
                bac.zb_id = CookieManager.Instance.CurrUser.LiveUserUid;
                bac.num_iid = gl.itemId;
                bac.coupons_id = gl.CouponID;
                bac.seller_id = model.sellerId;
                bac.coupons_price = price_int + "";
                bac.coupons_time = model.endTime;
                bac.coupons_url = gl.CouponInfoLink;
                bac.gonggao = gl.notice;
                bac.coupons_tj = tj;
                bac.func_Name = "ListAllCoupons";
                Emergency.AddData(bac);
                // The push record repeats the coupon fields from gl.BAC and adds item details;
                // goodsIndex is "1" when CouponCheck is set and "0" otherwise.
                Emergency.AddData(new SendPushItemsInfo()
                {
                    liveId = currliveid + "",
                    num_iid = bac.num_iid,
                    picture = gl.itemH5TaokeUrl,
                    price = gl.itemPrice,
                    seller_id = gl.CouponSellerID,
                    coupons_id = gl.BAC.coupons_id,
                    coupons_price = gl.BAC.coupons_price,
                    coupons_time = gl.BAC.coupons_time,
                    coupons_tj = gl.BAC.coupons_tj,
                    coupons_url = gl.BAC.coupons_url,
                    gonggao = gl.notice,
                    shopName = gl.SellerUser,
                    zb_id = CookieManager.Instance.CurrUser.LiveUserUid,
                    title = gl.itemName,
                    goodsIndex = gl.CouponCheck ? "1" : "0",
                    NoticeType = gl.NoticeType + "",
                    func_Name = "SendSaveAllItems",
                });
            }
            catch(Exception ex)
            {
                // Any exception in the checks above, such as a failed number or date conversion,
                // leaves CouponInfo as "catch" and queues nothing further.
                gl.CouponInfo = "catch";
                Loger.Instance.Error(" 券信息回调catch" , ex);
                return false;
            }
            return true;
        }
    }
    public class PushResult
    {
        public string msgInfo { get; set; }
        public bool success { get; set; }
    }

}
