// The live-room calls that the main window makes, which no window of this part has: account, rooms,
// the first room's items, their coupons, a coupon push, and the item records read back from the backend.
// Sign in first (see README), then, in the same folder:
//   stubs/run.sh mono example/bin/Release/net48/example.exe [ITEMID=COUPONLINK ...]
// Each ITEMID=COUPONLINK sets an item's coupon link in Data\config.ini, as the main window does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using BELSAVEL;
using BELSAVEL.ElteniaLink;

static class Example
{
    static int Main(string[] args)
    {
        string err = CookieManager.Instance.AppUnSerializable();
        if (err != null)
        {
            Console.WriteLine(err);
            return 1;
        }
        bool isChild = false;
        CookieManager.Instance.GetLiveUserInfomation(ref isChild);
        SoftUser u = CookieManager.Instance.CurrUser;
        Console.WriteLine("account: {0} ({1}), viewers {2}, fans {3}", u.LiveUserName, u.LiveUserUid, u.LiveJoinCount, u.LiveFans);

        string json;
        JsonLiveList list = LiveRooms.GetJsonLiveList(out json);
        if (list == null || list.model.data.Count == 0)
        {
            Console.WriteLine("no live rooms");
            return 1;
        }
        foreach (JsonLiveListData r in list.model.data)
            Console.WriteLine("room {0}: {1} (status {2})", r.id, r.title, r.roomStatus);

        Directory.CreateDirectory("Data\\");
        foreach (string a in args)
        {
            int eq = a.IndexOf('=');
            Ini.INIWriteValue("Data\\config.ini", a.Substring(0, eq), "地址", a.Substring(eq + 1));
        }
        JsonLiveListData room = list.model.data[0];
        List<GoodsList2200> items = null;
        Console.WriteLine("items of room {0}: {1}", room.id, LiveRoomItems.ReadLiveItemsData(room, ref items));
        LiveItemCache2200.Instance.LiveItemsKeys[room.id] = items;

        GoodsList2200 withCoupon = null;
        foreach (GoodsList2200 g in items)
        {
            bool good = PushCoupons.CheckAndGetCoupon(g, room.id);
            Console.WriteLine("  {0} {1} {2}: {3}", g.itemId, g.itemName, g.itemPrice,
                good ? g.CouponNotice : g.CouponInfo == "" ? "no coupon" : g.CouponInfo);
            if (good && withCoupon == null)
                withCoupon = g;
            g.CouponCheck = true;
        }
        if (withCoupon != null)
            Console.WriteLine("push coupon {0} into room {1}: {2}", withCoupon.CouponID, room.id,
                PushCoupons.SearchCoupon(room.id, withCoupon.CouponID, withCoupon.CouponSellerID) ?? "done");

        Thread.Sleep(3000); // Emergency sends the item records in the background
        CSend.SendGetAllItems(new SendGetAllItemsInfo { zb_id = u.LiveUserUid, liveId = room.id.ToString() });
        Console.WriteLine("records read back:");
        foreach (GoodsList2200 g in items)
            Console.WriteLine("  {0}: on shelf {1}, coupon link {2}", g.itemId, g.CouponCheck, g.CouponInfoLink == "" ? "-" : g.CouponInfoLink);
        return 0;
    }
}
