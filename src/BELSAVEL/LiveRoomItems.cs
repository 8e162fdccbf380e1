/*
 * Loads the goods shown in one live room and builds a GoodsList2200 for each. ReadLiveItemsData
 * gets a token from CookieManager.Instance, signs and sends the item-list request, and
 * deserializes the reply. For each goods group it copies the first goods' fields onto the group,
 * loads a thumbnail cached under Pic\, and adds coupon settings from Data\config.ini. It then
 * passes a coupon report for each item to Emergency.AddData. Problems before the item loop return
 * a TBHR_Items code, while problems inside the loop are logged per item and processing continues.
 */
using DotnetSpider.Core.HttpHelpers;
using BELSAVEL.Safe;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Web;
using ELTENIA;

namespace BELSAVEL
{
public static class LiveRoomItems
    {




    /// <summary>
    /// Raised before each group is processed, with a running count starting at 0. Skipped groups
    /// are not counted. Handlers run on the calling thread.
    /// </summary>
    public static event Action<int> EventDownLoadItems;
    private const string apply_key = "YOUR_APP_KEY";

    /// <summary>
    /// Resolves both paths and compares them without regard to case. A separator is added to the
    /// folder so that "Pic2\x" does not count as inside "Pic". For example, "Pic\..\x.jpg" resolves
    /// outside the folder and gives false.
    /// </summary>
    private static bool IsInsideFolder(string path, string folder)
        {
            string full = Path.GetFullPath(path);
            string baseFull = Path.GetFullPath(folder);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFull += Path.DirectorySeparatorChar;
            }
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }
    //查询商品---new
    public static TBHR_Items ReadLiveItemsData(JsonLiveListData v, ref List<GoodsList2200> keys)
        {
            if (keys == null)
            {
                keys = new List<GoodsList2200>();
            }

            string err;

            #region 查询产品列表

            if (v == null)
            {
                err = ("Error - JsonLiveListData is null at ReadLiveItemsData\r\n" + CusStackTrace.GetStackTraceModelName());
            Loger.Instance.Error(err);
            return TBHR_Items.JsonLiveListDataNull;
            }

            // Percent-encoded payload built from v.id and v.accountID. The URL carries it as is,
            // and the sign hashes its URL-decoded form.
            string data = "%7B%22liveId%22%3A%22" + v.id + "%22%2C%22creatorId%22%3A" + v.accountID +
            "%2C%22n%22%3A300" + "%2C%22groupNum%22%3A0" + "%7D";
            string longtime = HttpHelper.Get13longtime;

            string m_h5 = CookieManager.Instance.Get_m_h5_tk();
            if (m_h5 == null)
            {
                err = "Error - Get_m_h5_tk is null at ReadLiveItemsData\r\n" + CusStackTrace.GetStackTraceModelName();
            Loger.Instance.Error(err);
            return TBHR_Items.m_h5_tk_null;
            }
            HttpItem hitem = new HttpItem { Method = "get", Cookie = HttpHelper.CookieCollectionToStrCookie(null) };
            string sign = MD5.GetMD5Hash(string.Format("{0}&{1}&{2}&{3}", m_h5, longtime, apply_key, HttpUtility.UrlDecode(data, Encoding.GetEncoding("UTF-8"))));
            hitem.URL = "https://h5api.m.taobao.com/h5/mtop.mediaplatform.video.livedetail.itemlist.withpagination/2.0/?jsv=2.4.11&appKey=" + apply_key + "&t=" + longtime + "&sign=" + sign + "&api=mtop.mediaplatform.video.livedetail.itemlist.withpagination&v=2.0&type=jsonp&dataType=jsonp&callback=mtopjsonp1&data=" + data;

            hitem.Referer = "https://liveplatform.taobao.com/live/live%20detail.htm";
           
            var html_1 = HttpHelper.GetHtml(hitem);
            // Success is checked by substring only. Any reply without the marker text returns
            // Often before parsing.
            if (html_1.Html.IndexOf("调用成功") == -1)
            {
                err = ("Error - not found 调用成功 at ReadLiveItemsData\r\n" + html_1.Html + "\r\n" + CusStackTrace.GetStackTraceModelName());
            Loger.Instance.Error(err);
            return TBHR_Items.Often;
            }
            Thread.Sleep(10);
            // The formatted text is what gets deserialized. A deserializer exception maps to
            // FormatChange, and a null result and each missing level map to their own codes below.
            string formatJson = DotnetSpider.StringClassEx.FormatJson(html_1.Html);
            SellerGoods sellerList = null;
            try
            {
                sellerList = JsonConvert.DeserializeObject<SellerGoods>(formatJson);
            }
            catch (Exception e)
            {
                err = ("Catch - DeserializeObject SellerGoods at ReadLiveItemsData\r\n" + CusStackTrace.GetStackTraceModelName());
            Loger.Instance.Error(err, e);
            return TBHR_Items.FormatChange;
            }
            if (sellerList == null)
            {
                err = ("Error - SellerGoods is null at ReadLiveItemsData\r\n" + CusStackTrace.GetStackTraceModelName());
            Loger.Instance.Error(err);
            return TBHR_Items.SellerGoodsNull;
            }

            if (sellerList.data == null)
            {
                err = ("Error - GoodsData is null at ReadLiveItemsData\r\n" + CusStackTrace.GetStackTraceModelName());
            Loger.Instance.Error(err);
            return TBHR_Items.GoodsDataNull;
            }
            if (sellerList.data.itemList == null)
            {
                err = ("Error - ListGoodsList is null at ReadLiveItemsData\r\n" + CusStackTrace.GetStackTraceModelName());
            Loger.Instance.Error(err);
            return TBHR_Items.ListGoodsListNull;
            }
            #endregion

            int count = 0;
            foreach (var gl in sellerList.data.itemList)
            {
                // Groups with a null or empty goodsList are skipped. Only the first goods of a
                // group is used.
                if (gl.goodsList == null)
                    continue;
            if (gl.goodsList.Count <= 0)
                continue;

            var g = gl.goodsList[0];
                EventDownLoadItems?.Invoke(count++);
            Thread.Sleep(10);
            // The first goods' fields are copied onto the group itself, because the group object
            // is what goes into keys.
            gl.createTime = g.createTime;
            gl.duplicate = g.duplicate;
            gl.extendVal = g.extendVal;
            gl.favored = g.favored;
            gl.groupNum = g.groupNum;
            gl.hasDiscount = g.hasDiscount;
            gl.itemH5TaokeUrl = g.itemH5TaokeUrl;
            gl.itemId = g.itemId;
            gl.itemName = g.itemName;
            gl.itemPic = g.itemPic;
            gl.itemPrice = g.itemPrice;
            gl.itemUrl = g.itemUrl;

            if (!Directory.Exists("Pic\\"))
            {
                Directory.CreateDirectory("Pic\\");
            }
            string picUrl = gl.itemPic;
            // Keeps only the text after the last '/', so ".../a/b.jpg" gives "b.jpg" and fname
            // becomes "Pic\eltenia_<itemId>_b.jpg". When there is no '/', or it is the first
            // character, the whole string is kept.
            int index = picUrl.LastIndexOf('/');
            if (index > 0)
            {
                picUrl = picUrl.Substring(index + 1);
            }
            //下载图片
            string fname = "Pic\\" + "eltenia_" + gl.itemId + "_" + picUrl;
            try
            {
                // A name that resolves outside Pic\, for example through ".." segments, throws
                // here. The catch below then loads the image by streaming instead of from a file.
                if (!IsInsideFolder(fname, "Pic\\"))
                {
                    throw new Exception("图片路径无效: " + fname);
                }
                // An existing file is reused, so the download happens only the first time. The
                // request URL has "_80x80" appended.
                if (!File.Exists(fname))
                    HttpDown.DownLoadFileToLocalFile(gl.itemPic + "_80x80", fname);
                // Image.FromFile keeps the file open for as long as the image exists, so the
                // cached file can't be replaced or deleted while gl.Pic holds it.
                gl.Pic = System.Drawing.Image.FromFile(fname);
                if (gl.Pic == null)
                {
                    throw new Exception("");
                }
            }
            catch (Exception ee)
            {
                Loger.Instance.Error("无法载入图片: " + fname, ee);
                gl.Pic = HttpDown.DownloadImageToStream(gl.itemPic + "_80x80");
            }

            //档期优惠劵
            if (Directory.Exists("Data\\") == false)
            {

                Directory.CreateDirectory("Data\\");

            }
            fname = "Data\\config.ini";
            // Creates an empty file when it is missing, so the INI reads below return their ""
            // defaults instead of failing.
            if (!File.Exists(fname))
            {
                File.Create(fname).Close();
            }

            gl.CouponType = Ini.INIGetStringValue(fname, g.itemId, "券类型", "");
            gl.CouponPrice = Ini.INIGetStringValue(fname, g.itemId, "券额", "");
            string couponInfo = Ini.INIGetStringValue(fname, g.itemId, "券信息", "");

            // The stored text encodes line breaks: '-' becomes CR and '_' becomes LF, so "a-_b"
            // turns into "a", CRLF, "b". Every '-' and '_' in the stored value is converted.
            couponInfo = couponInfo.Replace('-', '\r').Replace('_', '\n');
            gl.CouponInfo = couponInfo;
            gl.CouponInfoLink = Ini.INIGetStringValue(fname, g.itemId, "地址", "");
            gl.notice = Ini.INIGetStringValue(fname, g.itemId, "公告", "");

            string sellerID, couponID;
            // The IDs are set only when the link validates; otherwise they keep their current
            // values.
            if (PushCoupons.ValidateCoupon(gl.CouponInfoLink, out couponID, out sellerID))
            {
                gl.CouponSellerID = sellerID;
                gl.CouponID = couponID;
            }
            // Added before the coupon text is parsed. Because keys holds this same object, the
            // expired marker set below is seen through keys too.
            keys.Add(gl);

            string startTime = ""; string endTime = ""; string couponTJ = "";
            string[] couponStrs = gl.CouponInfo.Split(new string[] { "\r\n" }, StringSplitOptions.None);
            try
            {
                foreach (var cs in couponStrs)
                {
                    // "开始: " is 4 characters long, so the start date begins at startIndex + 4.
                    // "结束: " below is also 4, and "使用条件: " is 6.
                    int startIndex = cs.IndexOf("开始: ");
                    if (startIndex != -1)
                    {
                        startTime = cs.Substring(startIndex + 4).Trim();
                    }
                    startIndex = cs.IndexOf("结束: ");
                    if (startIndex != -1)
                    {
                        endTime = cs.Substring(startIndex + 4).Trim();

                        // An end time earlier than now replaces CouponInfo with the expired
                        // marker, which picks the branch below.
                        if (Convert.ToDateTime(endTime).Ticks < DateTime.Now.Ticks)
                        { //券到期
                            gl.CouponInfo = "错误: 券到期";
                        }
                        // Parses startTime only to check it. It still holds "" if the start line
                        // comes after the end line, and then the parse throws. Any throw stops
                        // reading the remaining lines, leaving later values empty.
                        Convert.ToDateTime(startTime);
                    }
                    startIndex = cs.IndexOf("使用条件: ");
                    if (startIndex != -1)
                    {
                        couponTJ = cs.Substring(startIndex + 6).Trim();
                    }
                }
            }
            catch (Exception e1)
            {
                Loger.Instance.Error("时间转换错误", e1);
            }
            try
            {
                // An expired coupon sends a coupon listing and a save-items record with no coupon
                // details. Otherwise the full coupon data is sent, with endTime and couponTJ as
                // parsed above.
                if (gl.CouponInfo.Equals("错误: 券到期"))
                {
                    BELSAVEL.ElteniaLink.SendAllCoupons info = new BELSAVEL.ElteniaLink.SendAllCoupons();
                    info.zb_id = CookieManager.Instance.CurrUser.LiveUserUid;
                    info.num_iid = g.itemId;
                    info.gonggao = gl.notice;
                    info.func_Name = "ListAllCoupons";
                    Emergency.AddData(info);
                    Emergency.AddData(
                        new BELSAVEL.ElteniaLink.SendPushItemsInfo
                        {
                            liveId = v.id + string.Empty,
                            num_iid = info.num_iid,
                            gonggao = gl.notice,
                            zb_id = CookieManager.Instance.CurrUser.LiveUserUid,
                            func_Name = "SendSaveAllItems",
                        });
                }
                else
                {
                    Emergency.AddData(
                        new BELSAVEL.ElteniaLink.SendAllCoupons
                        {
                            zb_id = CookieManager.Instance.CurrUser.LiveUserUid,
                            num_iid = gl.itemId,
                            coupons_id = gl.CouponID,
                            seller_id = gl.CouponSellerID,
                            coupons_price = gl.CouponPrice ?? "",
                            coupons_time = endTime,
                            coupons_url = gl.CouponInfoLink,
                            gonggao = gl.notice,
                            coupons_tj = couponTJ,
                            func_Name = "ListAllCoupons",
                        }
                        );
                }
            }
            catch (Exception e1)
            {
                Loger.Instance.Error("发送券信息错误", e1);
            }

        }
            // Reached once every group has been processed. Per-item image and coupon errors were
            // logged and do not change this result.
            return TBHR_Items.Normal;
        }
    }
}
