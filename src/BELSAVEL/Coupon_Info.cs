/*
 * Plain property bags that Newtonsoft.Json fills from the live platform's coupon replies.
 * NetCoupon holds the coupon lookup made by CheckCoupon, NetCouponResult the add-material reply
 * and NetCouponResultEnd the publish reply in SearchCoupon. Properties are matched to JSON keys by
 * name, and a key with no matching property is skipped, so renaming a property leaves it unset
 * with no error. Nearly every value is kept as a string, and callers convert the few they use.
 */
using System.Collections.Generic;

namespace BELSAVEL
{
    /// <summary>
    /// One coupon entry, of which CheckAndGetCoupon reads only the first in the list. There,
    /// discount and startFee are treated as hundredths and divided by 100, status "-1" marks an
    /// invalid coupon, couponType "0" or "1" picks shop or single-item, and startTime/endTime must
    /// parse with Convert.ToDateTime.
    /// </summary>
    public class NetCouponMoudle
    {
        public string activityId { get; set; }
        public string couponId { get; set; }
        public string couponType { get; set; }
        public string currencyUnit { get; set; }
        public string defaultValidityCopywriter { get; set; }
        public string description { get; set; }
        public string discount { get; set; }
        public string endTime { get; set; }
        public string intervalDays { get; set; }
        public string intervalHours { get; set; }
        public string poiShop { get; set; }
        public string sellerId { get; set; }
        public string shopNick { get; set; }
        public string startFee { get; set; }
        public string startTime { get; set; }
        public string status { get; set; }
        public string transfer { get; set; }
        public string useIntervalMode { get; set; }
    }
    public class NetCouponInfo
    {
        public string error { get; set; }
        public string haveNextPage { get; set; }
        /// <summary>
        /// A null or empty list makes CheckAndGetCoupon report an invalid coupon.
        /// </summary>
        public List<NetCouponMoudle> module { get; set; }
        public string needInterrupt { get; set; }
        public string totalCount { get; set; }
    }

    public class NetCoupon
    {
        public string api { get; set; }
        public NetCouponInfo data { get; set; }
        public List<string> ret { get; set; }
        public string v { get; set; }
    }

    public class NetCouponResult
    {
        public NetCouponResultContent content { get; set; }
        public string message { get; set; }
        public bool isSuccess { get; set; }

    }

    public class NetCouponResultContent
    {
        /// <summary>
        /// Spliced twice into the publish draft that SearchCoupon posts after the material is
        /// added.
        /// </summary>
        public string materialName { get; set; }
        public NetCouponResultMaterial material { get; set; }
    }

    public class NetCouponResultMaterial
    {
        public string bizId { get; set; }
        public long bizType { get; set; }
        public string componentName { get; set; }
        public long componentOwnerId { get; set; }
        public NetCouponResultData data { get; set; }
        public string gmtCreate { get; set; }
        public string gmtModified { get; set; }
        public long id { get; set; }
        public string name { get; set; }
        public string sorce { get; set; }
        public long status { get; set; }
        public string title { get; set; }
        public long userId { get; set; }
        public string userName { get; set; }
    }
    public class NetCouponResultData
    {
        public string amount { get; set; }
        public string name { get; set; }
        public long supplierId { get; set; }
        public long threashold { get; set; }
        public string type { get; set; }
        public string uuid { get; set; }
    }

    /// <summary>
    /// Publish reply: SearchCoupon checks success and returns msgInfo when it is false.
    /// </summary>
    public class NetCouponResultEnd
    {
        public long httpStatusCode { get; set; }
        public NetCouponResultEndModel model { get; set; }
        public string msgCode { get; set; }
        public string msgInfo { get; set; }
        public bool success { get; set; }
    }
    public class NetCouponResultEndModel
    {
        public string detailUrl { get; set; }
        public string publishTime { get; set; }
        public string title { get; set; }
    }
}
