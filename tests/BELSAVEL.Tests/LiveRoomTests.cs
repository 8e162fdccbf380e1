using System.Collections.Generic;
using System.Linq;
using DotnetSpider.Core.HttpHelpers;
using Xunit;

namespace BELSAVEL.Tests
{
    /// <summary>Live rooms, their items, coupon check and coupon push.</summary>
    public class LiveRoomTests
    {
        const string CouponLink = "https://market.m.taobao.com/apps/aliyx/coupon/detail.html?activity_id={0}&seller_id={1}";

        static JsonLiveListData FirstRoom()
        {
            string json;
            return LiveRooms.GetJsonLiveList(out json).model.data[0];
        }

        [Fact]
        public void ListsTheHostsRoomsByPageSize()
        {
            Platform.SignedInHost();
            string json;
            JsonLiveList list = LiveRooms.GetJsonLiveList(out json);
            Assert.Equal(new[] { "春季上新专场", "家居好物", "周末清仓" }, list.model.data.Select(r => r.title).ToArray());
            Assert.Equal(2200000001L, list.model.data[0].accountID);
            Assert.Contains("春季上新专场", json);

            CookieManager.Instance.CurrUser.LiveListPageSize = 2;
            Assert.Equal(2, LiveRooms.GetJsonLiveList(out json).model.data.Count);
        }

        [Fact]
        public void SignedOutGetsNoRooms()
        {
            Platform.NewWorkingFolder();
            CookieManager.Instance.CurrUser.LiveUserUid = "2200000001";
            string json;
            Assert.Null(LiveRooms.GetJsonLiveList(out json));
            Assert.Equal("", json);
        }

        [Fact]
        public void ReadsRoomItemsWithTheirCouponSettings()
        {
            Platform.SignedInHost();
            JsonLiveListData room = FirstRoom();
            System.IO.Directory.CreateDirectory("Data\\");
            Ini.INIWriteValue("Data\\config.ini", "560000000001", "地址", string.Format(CouponLink, "a1000001", "3300000001"));
            Ini.INIWriteValue("Data\\config.ini", "560000000001", "公告", "新品上市");
            Ini.INIWriteValue("Data\\config.ini", "560000000004", "券信息", "店铺券-_开始: 2020/01/01 00:00:00-_结束: 2020/12/31 23:59:59-_使用条件: 满 59 减 3");

            List<GoodsList2200> keys = null;
            Assert.Equal(ELTENIA.TBHR_Items.Normal, LiveRoomItems.ReadLiveItemsData(room, ref keys));
            Assert.Equal(new[] { "560000000001", "560000000002", "560000000003", "560000000004" }, keys.Select(k => k.itemId).ToArray());
            Assert.All(keys, k => Assert.NotNull(k.Pic));
            Assert.Equal(new[] { "a1000001", "3300000001", "新品上市", "春季新款连衣裙" },
                new[] { keys[0].CouponID, keys[0].CouponSellerID, keys[0].notice, keys[0].itemName });
            Assert.Null(keys[1].CouponID);
            Assert.Equal("错误: 券到期", keys[3].CouponInfo);

            List<GoodsList2200> none = null;
            Assert.Equal(ELTENIA.TBHR_Items.JsonLiveListDataNull, LiveRoomItems.ReadLiveItemsData(null, ref none));
            CookieManager.Instance.CurrUser.TaobaoCookiesStr = new System.Net.CookieCollection();
            Assert.Equal(ELTENIA.TBHR_Items.m_h5_tk_null, LiveRoomItems.ReadLiveItemsData(room, ref none));
        }

        [Theory]
        [InlineData("a1000001", "3300000001", true, "店铺券\r\n", "使用条件: 满 199 减 10")]
        [InlineData("a1000002", "3300000002", true, "单品券\r\n", "使用条件: ")]
        [InlineData("a1000003", "3300000001", false, "错误: 券到期", "")]
        [InlineData("a1000004", "3300000003", false, "错误: 无效券2", "")]
        [InlineData("a9999999", "3300000001", false, "错误: 无效券1", "")]
        [InlineData(null, null, false, "错误: 券链接不正确", "")]
        public void ChecksAnItemsCoupon(string activity, string seller, bool good, string infoStart, string infoEnd)
        {
            Platform.SignedInHost();
            var item = new GoodsList2200
            {
                itemId = "560000000001",
                CouponInfoLink = activity == null ? "https://market.m.taobao.com/apps/aliyx/coupon/detail.html?seller_id=1" : string.Format(CouponLink, activity, seller),
            };
            Assert.Equal(good, PushCoupons.CheckAndGetCoupon(item, 240000000001));
            Assert.StartsWith(infoStart, item.CouponInfo);
            Assert.EndsWith(infoEnd, item.CouponInfo);
            if (good)
                Assert.Equal(new[] { activity, seller, item.CouponInfoLink }, new[] { item.BAC.coupons_id, item.BAC.seller_id, item.BAC.coupons_url });
        }

        [Fact]
        public void AnItemWithoutCouponLinkHasNoCoupon()
        {
            Platform.SignedInHost();
            var item = new GoodsList2200 { itemId = "560000000003", CouponInfo = "旧的" };
            Assert.False(PushCoupons.CheckAndGetCoupon(item, 240000000001));
            Assert.Equal("", item.CouponInfo);
        }

        [Fact]
        public void PushesACouponIntoTheHostsRoom()
        {
            Platform.SignedInHost();
            ulong room = FirstRoom().id;
            Assert.Null(PushCoupons.SearchCoupon(room, "a1000001", "3300000001"));
            Assert.Equal("推券失败, 优惠券不存在", PushCoupons.SearchCoupon(room, "a9999999", "3300000001"));
            Assert.StartsWith("推券失败, : 直播间不存在", PushCoupons.SearchCoupon(240000000020, "a1000001", "3300000001"));

            Platform.NewWorkingFolder();
            CookieManager.Instance.CurrUser.TaobaoCookiesStr = new System.Net.CookieCollection();
            Assert.Equal("帐号已离线, 请关闭软件重新登录", PushCoupons.SearchCoupon(room, "a1000001", "3300000001"));
        }

        [Fact]
        public void ValidatesCouponLinks()
        {
            string a, s;
            Assert.True(PushCoupons.ValidateCoupon("https://x.taobao.com/c?activityId=AB12&x=1&sellerId=77", out a, out s));
            Assert.Equal(new[] { "AB12", "77" }, new[] { a, s });
            Assert.False(PushCoupons.ValidateCoupon("https://x.taobao.com/c?activity_id=AB12", out a, out s));
        }
    }
}
