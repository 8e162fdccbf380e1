using System.Collections.Generic;
using System.Drawing;
using BELSAVEL.ElteniaLink;

namespace BELSAVEL
{
    /// <summary>
    /// 直播间的一个商品, 字段名与商品列表的返回一致; 后面是本地设置的字段
    /// </summary>
    public class GoodsList2200
    {
        public string itemId { get; set; }
        public string itemName { get; set; }
        public string itemPic { get; set; }
        public string itemPrice { get; set; }
        public string itemUrl { get; set; }
        public string itemH5TaokeUrl { get; set; }
        public long createTime { get; set; }
        public bool duplicate { get; set; }
        public string extendVal { get; set; }
        public bool favored { get; set; }
        public int groupNum { get; set; }
        public bool hasDiscount { get; set; }
        /// <summary>
        /// The same type, nested. It is null when the reply leaves it out.
        /// </summary>
        public List<GoodsList2200> goodsList { get; set; }

        public Image Pic { get; set; }
        public string CouponType { get; set; }
        public string CouponPrice { get; set; }
        public string CouponInfo { get; set; }
        public string CouponInfoLink { get; set; }
        public string CouponID { get; set; }
        public string CouponSellerID { get; set; }
        public decimal CouponEndPrice { get; set; }
        public string CouponNotice { get; set; }
        public bool CouponCheck { get; set; }
        public string notice { get; set; }
        public int NoticeType { get; set; }
        public string SellerUser { get; set; }
        /// <summary>
        /// Each item owns its own record, so BAC is never null after construction and is not shared
        /// between items.
        /// </summary>
        public SendAllCoupons BAC { get; set; } = new SendAllCoupons();
    }

    public class SellerGoods
    {
        /// <summary>
        /// Mirrors the reply shape {"data":{"itemList":[...]}}. Either level is null when missing.
        /// </summary>
        public GoodsData data { get; set; }
    }

    public class GoodsData
    {
        public List<GoodsList2200> itemList { get; set; }
    }

    /// <summary>
    /// 各直播间的商品, 键为直播间 id
    /// </summary>
    public class LiveItemCache2200
    {
        public static LiveItemCache2200 Instance { get; } = new LiveItemCache2200();
        /// <summary>
        /// The dictionary instance is never replaced, only its entries. Indexing a room id that is
        /// not there throws KeyNotFoundException.
        /// </summary>
        public Dictionary<ulong, List<GoodsList2200>> LiveItemsKeys { get; } = new Dictionary<ulong, List<GoodsList2200>>();
    }

    /// <summary>
    /// 各直播间批量上架前导入的商品, 键为直播间 id
    /// </summary>
    public class PrestoreItemsCache2200
    {
        public static PrestoreItemsCache2200 Instance { get; } = new PrestoreItemsCache2200();
        /// <summary>
        /// The dictionary instance is never replaced, only its entries. Check a room id with
        /// TryGetValue before using it.
        /// </summary>
        public Dictionary<ulong, List<PrestoreItems2200>> PrestoreItemsKeys { get; } = new Dictionary<ulong, List<PrestoreItems2200>>();
    }

    public class PrestoreItems2200
    {
        public string Link { get; set; }
        public string itemid { get; set; }
        public string PicPath { get; set; }
        public Image Pic { get; set; }
        public string Price { get; set; }
        public string ShopName { get; set; }
        public string State { get; set; }
        public string Titile { get; set; }
        public long SaveTime { get; set; }
        public string guid { get; set; }
    }
}
