using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using BELSAVEL.ElteniaLink;
using Xunit;

namespace BELSAVEL.Tests
{
    /// <summary>Records, account, licence checks and payment on the product's backend.</summary>
    public class BackendTests
    {
        static ulong NewLiveId()
        {
            return (ulong)(DateTime.UtcNow.Ticks % 1000000000000L) + 500000000000UL;
        }

        [Fact]
        public void QueuedItemRecordsAreReadBack()
        {
            Platform.SignedInHost();
            string json;
            JsonLiveListData room = LiveRooms.GetJsonLiveList(out json).model.data[1];
            System.IO.Directory.CreateDirectory("Data\\");
            string notice = "公告 " + Guid.NewGuid().ToString("N").Substring(0, 6);
            Ini.INIWriteValue("Data\\config.ini", "560000000004", "地址", "https://market.m.taobao.com/apps/aliyx/coupon/detail.html?activity_id=a1000001&seller_id=3300000001");
            Ini.INIWriteValue("Data\\config.ini", "560000000004", "公告", notice);
            List<GoodsList2200> keys = null;
            LiveRoomItems.ReadLiveItemsData(room, ref keys);
            LiveItemCache2200.Instance.LiveItemsKeys[room.id] = keys;
            foreach (GoodsList2200 g in keys)
                PushCoupons.CheckAndGetCoupon(g, room.id);

            GoodsList2200 first = keys[0];
            first.notice = "";
            first.CouponInfoLink = "";
            var ask = new SendGetAllItemsInfo { zb_id = "2200000001", liveId = room.id.ToString() };
            // only items on the shelf (CouponCheck) are updated, and the record's goodsIndex "0" takes them off
            Assert.True(Platform.WaitFor(() => { first.CouponCheck = true; return CSend.SendGetAllItems(ask) == 0 && first.notice == notice; }, 30),
                "records did not reach the backend");
            Assert.Equal("https://market.m.taobao.com/apps/aliyx/coupon/detail.html?activity_id=a1000001&seller_id=3300000001", first.CouponInfoLink);
            Assert.False(first.CouponCheck);
            Assert.Equal(0, new CSend().ListAllCoupons(first.BAC));
            Assert.Equal(0, new CSend().PushCouponsSend(new SendPushCoupons()));
            Assert.Equal(0, new CSend().ApplyPlanSend(new SendFeatures { features_id = EFeatures._1 }));
        }

        [Fact]
        public void BatchShelfIsSavedReadAndDeleted()
        {
            Platform.SignedInHost();
            ulong live = NewLiveId();
            var cs = new CSend();
            var item = new SendAllPushItems
            {
                zb_id = "2200000001", liveId = live.ToString(), num_iid = "560000000003", title = "轻便运动鞋", price = "299.00",
                pic = "https://img.alicdn.com/bao/uploaded/i3/560000000003.jpg", goodsUrl = "https://item.taobao.com/item.htm?id=560000000003",
                shopName = "小美服饰", state = "0", saveTime = "1765000000000", guid = Guid.NewGuid().ToString(),
            };
            Assert.Equal(0, cs.SaveListAllPushItems(item));
            var ask = new SendGetAllPushItems { zb_id = "2200000001", liveId = live.ToString() };
            Assert.Equal(0, cs.GetListAllPushItems(ask));
            PrestoreItems2200 p = PrestoreItemsCache2200.Instance.PrestoreItemsKeys[live].Single();
            Assert.Equal(new[] { "560000000003", "轻便运动鞋", item.guid }, new[] { p.itemid, p.Titile, p.guid });
            Assert.Equal(1765000000000L, p.SaveTime);
            Assert.NotNull(p.Pic);

            var del = new SendDelAllPushItems { zb_id = "2200000001", liveId = live.ToString(), guid = item.guid };
            Assert.Equal(0, cs.DelListAllPushItems(del));
            Assert.Equal(0, cs.DelListAllPushItems(del));
            PrestoreItemsCache2200.Instance.PrestoreItemsKeys.Remove(live);
            Assert.Equal(0, cs.GetListAllPushItems(ask));
            Assert.Empty(PrestoreItemsCache2200.Instance.PrestoreItemsKeys[live]);
        }

        [Fact]
        public void SignsInKeepsOnlineAndKeepsChildAccounts()
        {
            Assert.NotNull(CSend.LoginSend(new SendLogin()));
            Assert.NotNull(CSend.KeepOnlineSend(new SendKeepOnline()));
            RecvNewLogin user = CSend.LoginNewSend(new SendNewLogin { id = "2200000001", type = 0, name = "小美直播间" });
            Assert.Equal("2200000001", user.username);
            Assert.Equal("1", CSend.KeepNewOnlineSend(new SendNewKeepOnline { resultid = user.userguid }).code);
            Assert.Equal("0", CSend.KeepNewOnlineSend(new SendNewKeepOnline { resultid = Guid.NewGuid().ToString() }).code);

            string main = "main-" + Guid.NewGuid().ToString("N");
            var child = new CSend.SendAddChild { main_id = main, zb_nc = "host1:helper" };
            Assert.Equal("1", CSend.AddChild(child).code);
            Assert.Equal("0", CSend.AddChild(child).code);
            CSend.RecvReadAddChild read = CSend.ReadChild(new CSend.SendReadAddChildList { main_id = main });
            Assert.Equal("host1:helper", read.list.Single().zb_nc);
            Assert.False(string.IsNullOrEmpty(read.list[0].add_child_account_time));
            Assert.Equal("1", CSend.DelChild(child).code);
            Assert.Equal("0", CSend.DelChild(child).code);
            Assert.Empty(CSend.ReadChild(new CSend.SendReadAddChildList { main_id = main }).list);
        }

        [Fact]
        public void LicenceAndFeatureChecksAreRefused()
        {
            RecvSystem r = CSend.UserSystem(new SendSystem { uid = "2200000001", features_id = EFeatures._1 });
            Assert.NotEqual("1", r.code);
            Assert.Equal(1, new CSend().GetTextSystem(new SendGetTestSystem()));
            Assert.NotEqual(1, Static.CheckUserCpuID().code);
        }

        [Fact]
        public void WeixinOrderStaysUnpaidUntilPaid()
        {
            string buyer = "buyer-" + Guid.NewGuid().ToString("N");
            var done = new List<ERecvWeixinOK>();
            Action<ERecvWeixinOK> onDone = c => { lock (done) done.Add(c); };
            CSend.EventWeixinComplete += onDone;
            try
            {
                using (var box = new PictureBox())
                {
                    CSend.WeiXinSend(new SendWeixinUid(buyer), box);
                    Assert.NotNull(box.Image);
                }
                Thread.Sleep(6000);
                lock (done) Assert.Empty(done);
                using (var wc = new WebClient())
                    Assert.Contains("\"marked\":1", wc.DownloadString(Platform.StandIn + "/__test__/pay?buyer=" + buyer));
                Assert.True(Platform.WaitFor(() => { lock (done) return done.Count > 0; }, 15));
                lock (done) Assert.Equal(ERecvWeixinOK._1, done.Single());
            }
            finally
            {
                CSend.EventWeixinComplete -= onDone;
            }
        }
    }
}
