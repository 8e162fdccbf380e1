/*
 * Defines the request and reply shapes exchanged with the remote service, plus the CSend and
 * Static helpers that send them. Each helper builds a request object and wraps it with
 * eltenia_pack.create_pack. It then hands the pack and an endpoint to eltenia_manager.Send, whose
 * typed reply it either returns or reduces to 0, 1 or -1. GetListAllPushItems and SendGetAllItems
 * also merge replies into the shared caches PrestoreItemsCache2200 and LiveItemCache2200, both
 * keyed by the numeric liveId. The two WeiXinSend overloads show an image from a first reply, then
 * poll a second endpoint on a background thread and report the result through EventWeixinComplete.
 */
using DotnetSpider.Core.HttpHelpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Management;
using System.Threading;
using System.Windows.Forms;

namespace BELSAVEL.ElteniaLink
{
    #region 抓取连接相关
    /// <summary>
    /// Reply of PushCouponsSend. Its code is an int, so success is tested against the number 1,
    /// while the batch replies further down carry code as a string.
    /// </summary>
    public class RecvPushCoupons
    {
        #region 返回确认信息
        public int code
        {
            get; set;
        }
        #endregion
    }
    public class TryCatchSend
    {
        public string uid { get; set; }
        public string version { get; set; }
        public string error_data { get; set; }
    }
    public class TryCatchRecv
    {
        public int code { get; set; }
    }
    /// <summary>
    /// First-step request of the uid-based WeiXinSend; the constructor is the only place uid is
    /// set, and the polling thread later copies it into each SendWeixinOKUid.
    /// </summary>
    public class SendWeixinUid : eltenia_base
    {
        public string uid { get; set; }

        public SendWeixinUid(string uid)
        {
            this.uid = uid;
        }
    }
    /// <summary>
    /// First-step request of the name-based WeiXinSend; name is set only by the constructor and is
    /// copied into every SendWeixinOKName poll.
    /// </summary>
    public class SendWeixinName : eltenia_base
    {
        public string name { get; set; }
        public SendWeixinName(string name)
        {
            this.name = name;
        }
    }
    /// <summary>
    /// Reply of the first payment step: WeiXinSend goes on only when code is 1, downloads the bytes
    /// at code_url as the image, and carries out_trade_no into every poll.
    /// </summary>
    public class RecvWeixin
    {
        public int code { get; set; }
        public string out_trade_no { get; set; }
        public string code_url { get; set; }
    }
    /// <summary>
    /// Poll request of the uid overload, rebuilt on each loop pass from the first reply's
    /// out_trade_no and the caller's uid.
    /// </summary>
    public class SendWeixinOKUid : eltenia_base
    {
        public string uid { get; set; }
        public string out_trade_no { get; set; }
    }
    public class SendWeixinOKName : eltenia_base
    {
        public string name { get; set; }
        public string out_trade_no { get; set; }
    }

    /// <summary>
    /// Poll reply; code _0 keeps the polling thread waiting, while _1 through _6 end it and are
    /// passed on to EventWeixinComplete.
    /// </summary>
    public class RecvWeixinOK
    {
        public ERecvWeixinOK code { get; set; }
    }
    public class SendZhifubao : eltenia_base
    {
        public string uid { get; set; }
    }
    public class RecvZhifubao
    {
        public int code { get; set; }
        public string time { get;  set; }
    }
    /// <summary>
    ///批量上架之批量上架接口
    /// </summary>
    public class SendAllPushItems : eltenia_base
    {
        /// <summary>
        /// Index is never assigned by the code here, so the items GetListAllPushItems hands to
        /// Emergency.AddData carry its default of 0.
        /// </summary>
        public int Index { get; set; }
        public string zb_id { get; set; }
        public string liveId { get; set; }
        public string num_iid { get; set; }         //商品ID
        public string goodsIndex { get; set; }      //是否上架 031.44更改
        public string title { get; set; }           //标题
        public string pic { get; set; }             //图片
        public string price { get; set; }           //现价
        public string goodsUrl { get; set; }        //链接
        public string shopName { get; set; }        //店铺名
        public string state { get; set; }           //状态
        /// <summary>
        /// saveTime travels as text; GetListAllPushItems parses it into an Int64 when caching and
        /// turns it back into a string when resending.
        /// </summary>
        public string saveTime { get; set; }        //创建时间戳
        public string guid { get; set; }            //唯一标识
    }

    /// <summary>
    /// code is a string here, so SaveListAllPushItems tests success against "1", not against the
    /// number.
    /// </summary>
    public class RecvAllPushItems
    {
        #region 返回确认信息
        public string code { get; set; }
        #endregion
    }

    /// <summary>
    ///批量上架之获取全部上架商品
    /// </summary>
    public class SendGetAllPushItems : eltenia_base
    {
        public string zb_id { get; set; }
        public string liveId { get; set; }
    }

    /// <summary>
    /// One element of the list GetListAllPushItems fetches; each field is copied into a
    /// PrestoreItems2200, and saveTime goes through Convert.ToInt64, which gives 0 for null and
    /// throws for non-numeric text.
    /// </summary>
    public class RecvGetAllPushItems
    {
        public int Index { get; set; }
        public string zb_id { get; set; }
        public string liveId { get; set; }
        public string num_iid { get; set; }         //商品ID
        public string goodsIndex { get; set; }      //是否上架 031.44更改
        public string title { get; set; }           //标题
        public string pic { get; set; }             //图片
        public string price { get; set; }           //现价
        public string goodsUrl { get; set; }        //链接
        public string shopName { get; set; }        //店铺名
        public string state { get; set; }           //状态
        public string saveTime { get; set; }        //创建时间戳
        public string guid { get; set; }            //唯一标识
    }

    /// <summary>
    ///批量上架之清空所有缓存商品
    /// </summary>
    public class SendDelAllPushItems : eltenia_base
    {
        public string zb_id { get; set; }
        public string liveId { get; set; }
        public string guid { get; set; }            //唯一标识
    }
    /// <summary>
    /// DelListAllPushItems counts both "1" and "0" in code as success.
    /// </summary>
    public class RecvDelAllPushItems
    {
        #region 返回确认信息
        public string code { get; set; }
        #endregion
    }

    /// <summary>
    ///批量上架之存储单条信息
    /// </summary>
    public class SendPushItemsInfo : eltenia_base
    {
        /// <summary>
        /// Index stays an int that defaults to 0, while every string field below starts as an empty
        /// string, so fields a caller leaves unset are packed as empty text rather than null.
        /// </summary>
        public int Index { get; set; }
        public string zb_id { get; set; } = "";
        public string liveId { get; set; } = "";
        public string num_iid { get; set; } = "";
        public string title { get; set; } = "";
        public string picture { get; set; } = "";
        public string price { get; set; } = "";
        public string goodsIndex { get; set; } = "";
        public string coupons_id { get; set; } = "";
        public string coupons_price { get; set; } = "";
        public string coupons_time { get; set; } = "";
        public string coupons_url { get; set; } = "";
        public string coupons_tj { get; set; } = "";
        public string seller_id { get; set; } = "";
        public string shopName { get; set; } = "";
        public string gonggao { get; set; } = "";
        public string NoticeType { get; set; } = "";
    }
    public class RecvPushItemsInfo
    {
        #region 返回确认信息
        public string code { get; set; }
        #endregion
    }

    public class SendGetAllItemsInfo : eltenia_base
    {
        public string zb_id { get; set; }
        public string liveId { get; set; }
    }
    /// <summary>
    /// SendGetAllItems reads only num_iid, gonggao, coupons_url, goodsIndex and NoticeType from
    /// each element; goodsIndex "0" clears CouponCheck, and NoticeType must be empty or integer
    /// text.
    /// </summary>
    public class RecvGetAllItemsInfo
    {
        public int Index { get; set; }
        public string zb_id { get; set; }
        public string liveId { get; set; }
        public string num_iid { get; set; }
        public string title { get; set; }
        public string picture { get; set; }
        public string price { get; set; }
        public string goodsIndex { get; set; }
        public string coupons_id { get; set; }
        public string coupons_price { get; set; }
        public string coupons_time { get; set; }
        public string coupons_url { get; set; }
        public string coupons_tj { get; set; }
        public string seller_id { get; set; }
        public string shopName { get; set; }
        public string gonggao { get; set; }
        public string NoticeType { get; set; }
    }

    /// <summary>
    /// Declares no members of its own, so only what it inherits from eltenia_base goes into the
    /// pack.
    /// </summary>
    public class SendGetTestSystem : eltenia_base
    {
    }
    public class RecvGetTestSystem
    {
        public string code { get; set; }
    }

    public class SendSystem : eltenia_base
    {
        public string uid { get; set; }
        public EFeatures features_id { get; set; }
    }
    public class RecvSystem
    {
        public string code { get; set; }
        public string time { get; set; }
        public string state { get; set; }
    }




    #endregion



    public class SendServerLog
    {
        public string uid { get; set; }
        public byte system { get; set; }
        public byte running_user { get; set; }
        public string browser_version { get; set; }
        public DateTime time { get; set; }
        public string socket_url { get; set; }
        public string zb_id { get; set; }
        public string zb_nc { get; set; }
        public byte gather_plat { get; set; }
        public string gather_shop_id { get; set; }
        public string gather_shop_nc { get; set; }
        public string gather_cookie { get; set; }
        public byte info_type { get; set; }
        public string info { get; set; }
        public string version { get; set; }
    }
    /// <summary>
    /// cpuid is null when GetCpuID could not read a processor id, and the request is still sent
    /// that way.
    /// </summary>
    public class SendCpuID : eltenia_base
    {
        public string cpuid { get; set; }
        public SendCpuID(string str)
        {
            cpuid = str;
        }
    }
    public class RecvCpuID
    {
        public int code { get; set; }
        public string uid { get; set; }
        public string pwd { get; set; }
    }

    /// <summary>
    /// Holds only the processor-id check and keeps no state.
    /// </summary>
    public static class Static
    {
        /// <summary>
        /// Has no try/catch of its own, so an exception from eltenia_manager.Send reaches the
        /// caller, whereas a failed processor lookup only leaves cpuid null.
        /// </summary>
        public static RecvCpuID CheckUserCpuID()
        {
            SendCpuID Sends = new SendCpuID(GetCpuID());
            // Same endpoint as GetTextSystem, but sent with a SendCpuID body and read back as
            // RecvCpuID.
            string sUrl = "http://api.example/home/Newapi/softdata";
            JsonConvert.SerializeObject(Sends);
            eltenia_pack<SendCpuID> pack = new eltenia_pack<SendCpuID>();
            pack.create_pack(Sends);
            return eltenia_manager.Send< SendCpuID, RecvCpuID>(sUrl, pack);
        }
        /// <summary>
        /// Queries WMI for Win32_Processor and returns the ProcessorId of the first instance
        /// enumerated, because the return inside the loop ignores any further processors. No
        /// instances, a null ProcessorId (whose ToString throws) or any other exception all yield
        /// null.
        /// </summary>
        private static string GetCpuID()
        {
            try
            {
                ManagementClass mc = new ManagementClass("Win32_Processor");
                var mcNum = mc.GetInstances();
                foreach (ManagementObject mo in mcNum)
                {
                    return mo.Properties["ProcessorId"].Value.ToString();
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
    }


    /// <summary>
    /// page defaults to "main"; the other fields stay null until the caller sets them.
    /// </summary>
    public class SendNewLogin : eltenia_base
    {
        public string id { get; set; }
        public int type { get; set; }
        public string name { get; set; }
        public string image { get; set; }
        public string page { get; set; } = "main";
    }

    /// <summary>
    /// Returned unchanged by LoginNewSend, which adds no check of its own on these three strings.
    /// </summary>
    public class RecvNewLogin
    {
        //返回用户 username password userguid



        public string username { get; set; }
        public string password { get; set; }
        public string userguid { get; set; }
    }

    public class SendNewKeepOnline : eltenia_base
    {
        public string resultid { get; set; }
    }

    public class RecvNewKeepOnline: eltenia_base
    {
        public string code { get; set; }
    }

    /// <summary>
    /// Mixes static helpers with instance ones. The instance methods read no instance state, so any
    /// CSend object will do, and the only shared state is the two static events. Failures inside
    /// the try blocks are logged through ELTENIA.Loger.Instance and become -1 or null instead of
    /// being rethrown.
    /// </summary>
    public class CSend
    {

        #region 首页

        #region 登录





        /// <summary>
        /// Returns the RecvLogin reply as is; null can mean a logged exception or a null from
        /// eltenia_manager.Send, and the caller cannot tell which.
        /// </summary>
        public static RecvLogin LoginSend(SendLogin v)
        {

            try
            {
                string sUrl = "http://api.example/home/Newapi/login";
                eltenia_pack<SendLogin> pack = new eltenia_pack<SendLogin>();
                pack.create_pack(v);
                return eltenia_manager.Send<SendLogin, RecvLogin>(sUrl, pack);
            }
            catch (Exception e)
            {
                ELTENIA.Loger.Instance.Error("catch 登录", e);
                return null;
            }
        }


        /// <summary>
        /// Same pattern as LoginSend against the separate login endpoint, returning the
        /// RecvNewLogin reply or null.
        /// </summary>
        public static RecvNewLogin LoginNewSend(SendNewLogin v)
        {

            try
            {
                string sUrl = "http://sso.example/ssologin";
                eltenia_pack<SendNewLogin> pack = new eltenia_pack<SendNewLogin>();
                pack.create_pack(v);
                return eltenia_manager.Send<SendNewLogin, RecvNewLogin>(sUrl, pack);
            }
            catch (Exception e)
            {
                ELTENIA.Loger.Instance.Error("catch 登录", e);
                return null;
            }
        }



        /// <summary>
        /// Heartbeat for the LoginNewSend path; unlike KeepOnlineSend it raises no event, so only
        /// the caller sees the reply.
        /// </summary>
        public static RecvNewKeepOnline KeepNewOnlineSend(SendNewKeepOnline v)
        {

            try
            {
                string sUrl = "http://sso.example/ssoheartbeat";
                eltenia_pack<SendNewKeepOnline> pack = new eltenia_pack<SendNewKeepOnline>();
                pack.create_pack(v);
                return eltenia_manager.Send<SendNewKeepOnline, RecvNewKeepOnline>(sUrl, pack);
            }
            catch (Exception e)
            {
                ELTENIA.Loger.Instance.Error("catch 心跳", e);
                return null;
            }
        }
        #endregion 登录

        #region 心跳


        /// <summary>
        /// Raised by KeepOnlineSend on the calling thread with every reply, null included, but not
        /// when Send throws.
        /// </summary>
        public static event Action<RecvKeepOnline> EventKeepOnlineSend;
        public static RecvKeepOnline KeepOnlineSend(SendKeepOnline v)
        {

            try
            {
                string sUrl = "http://api.example/home/Newapi/is_zx";
                eltenia_pack<SendKeepOnline> pack = new eltenia_pack<SendKeepOnline>();
                pack.create_pack(v);
                RecvKeepOnline r = eltenia_manager.Send<SendKeepOnline, RecvKeepOnline>(sUrl, pack);
                // The event fires before the return, so subscribers see the reply first; a handler
                // that throws lands in the catch below and makes KeepOnlineSend return null even
                // though the request itself succeeded.
                EventKeepOnlineSend?.Invoke(r);
                return r;
            }
            catch (Exception e)
            {
                ELTENIA.Loger.Instance.Error("catch 心跳", e);
                return null;
            }
        }
        #endregion 心跳

        #region 申请计划
        /// <summary>
        /// 申请计划
        /// 0 成功
        /// 1 接口逻辑问题
        /// -1 其他原因，如后台错误
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public int ApplyPlanSend(SendFeatures v)
        {
            try
            {
                string sUrl = "http://api.example/home/Newapi/features_data";
                eltenia_pack<SendFeatures> pack = new eltenia_pack<SendFeatures>();
                pack.create_pack(v);
                RecvFeatures r = eltenia_manager.Send<SendFeatures, RecvFeatures>(sUrl, pack);
                // Worked cases: a null reply gives -1, code 1 gives 0, and code 0 or any other
                // number gives 1.
                if (r == null)
                {
                    return -1;
                }
                if (r.code != 1)
                {
                    return 1;

                }
                return 0;
            }
            catch (Exception e)
            {
                // features_id is read in the catch so the log names the feature whose request
                // failed.
                ELTENIA.Loger.Instance.Error("catch 异常 :" + v.features_id, e);
                return -1;
            }
        }
        #endregion 申请计划

        #region 修改优惠券时间
        /// <summary>
        /// 修改优惠券次数
        /// 0 成功 （code：返回1） 
        /// 1 接口逻辑问题（code：返回0）
        /// -1 其他原因，如后台错误（code为null，或返回code码不为1，0.）
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public int PushCouponsSend(SendPushCoupons v)
        {
            try
            {
                string sUrl = "http://api.example/home/Newapi/zb_data";
                eltenia_pack<SendPushCoupons> pack = new eltenia_pack<SendPushCoupons>();
                pack.create_pack(v);
                RecvPushCoupons r = eltenia_manager.Send<SendPushCoupons, RecvPushCoupons>(sUrl, pack);
                if (r == null)
                {
                    return -1;
                }
                // Any code other than 1 returns 1, not only 0; -1 comes only from a null reply or
                // an exception.
                if (r.code != 1)
                {
                    return 1;

                }
                return 0;
            }
            catch (Exception e)
            {
                ELTENIA.Loger.Instance.Error("catch 使用了优惠券后异常", e);
                return -1;
            }
        }
        #endregion

        #region 优惠券上传
        /// <summary>
        /// 上传优惠券
        /// 0 成功 （code：返回1） 
        /// 1 接口逻辑问题（code：返回0）
        /// -1 其他原因，如后台错误（code为null，或返回code码不为1，0.）
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public int ListAllCoupons(SendAllCoupons v)
        {
            // The endpoint takes a list, so the single coupon is wrapped in a one-element list
            // before packing; SaveListAllPushItems and SendSaveAllItems do the same.
            List<SendAllCoupons> List = new List<SendAllCoupons>();
            List.Add(v);

            try
            {
                string sUrl = "http://api.example/home/Newapi/i_coupons";

                eltenia_pack<List< SendAllCoupons>> pack = new eltenia_pack<List<SendAllCoupons>>();
                pack.create_pack(List);
                RecvAllCoupons r = eltenia_manager.Send<List<SendAllCoupons>, RecvAllCoupons>(sUrl, pack);
                if (r == null)
                {
                    return -1;
                }
                if (r.code != 1)
                {
                    return 1;

                }
                return 0;
            }
            catch (Exception e)
            {
                ELTENIA.Loger.Instance.Error("catch 存主播设置优惠券的信息", e);
                return -1;
            }
        }
        #endregion

        #endregion 首页



        #region 批量操作

        /// <summary>
        /// Sends one imported link as a one-element list. Success needs the string code "1", so
        /// "0", a null code or any other text returns 1.
        /// </summary>
        public int SaveListAllPushItems(SendAllPushItems v1)
        {
            List<SendAllPushItems> v = new List<SendAllPushItems>();
            v.Add(v1);
            try
            {
                string sUrl = "http://api.example/home/Newapi/import_data";

                eltenia_pack<List<SendAllPushItems>> pack = new eltenia_pack<List<SendAllPushItems>>();
                pack.create_pack(v);
                RecvAllPushItems r = eltenia_manager.Send<List<SendAllPushItems>, RecvAllPushItems>(sUrl, pack);
                if (r == null)
                {
                    return -1;
                }
                if (r.code != "1")
                {
                    return 1;

                }
                return 0;
            }
            catch (Exception e)
            {
                ELTENIA.Loger.Instance.Error("catch 批量上架前保存用户导入的链接信息", e);
                return -1;
            }
        }


        /// <summary>
        /// Loads the stored import list for v.liveId and reconciles it with the local
        /// PrestoreItemsCache2200 entry for that id, creating an empty entry when none exists. If
        /// the local list is empty, the server items are copied into it. Otherwise, every local
        /// item is queued through Emergency.AddData and the server items are ignored. Both paths
        /// return 0; a null reply or any exception returns -1.
        /// </summary>
        public int GetListAllPushItems(SendGetAllPushItems v)
        {
            try
            {
                string sUrl = "http://api.example/home/Newapi/get_shelves_goods";
                eltenia_pack<SendGetAllPushItems> pack = new eltenia_pack<SendGetAllPushItems>();
                pack.create_pack(v);
                List<RecvGetAllPushItems> r = eltenia_manager.Send<SendGetAllPushItems, List<RecvGetAllPushItems>>(sUrl, pack);
                if (r == null)
                {
                    return -1;
                }
                List<PrestoreItems2200> value = null;
                // Convert.ToUInt64 throws for a liveId that is not a non-negative integer, which
                // the catch turns into -1; a null liveId converts to 0 and uses key 0.
                if (!PrestoreItemsCache2200.Instance.PrestoreItemsKeys.TryGetValue(Convert.ToUInt64(v.liveId), out value))
                {
                    value = new List<PrestoreItems2200>();
                    PrestoreItemsCache2200.Instance.PrestoreItemsKeys[Convert.ToUInt64(v.liveId)] = value;
                }
                // Example: with an empty local list and 3 server items, the cache gets 3 entries
                // and no AddData runs. With 2 local items, AddData runs twice whatever the server
                // sent. With both empty, the else branch runs over nothing.
                if (value.Count == 0 && r.Count != 0)
                {
                    foreach (RecvGetAllPushItems ru in r)
                    {
                        PrestoreItems2200 item = new PrestoreItems2200
                        {
                            Link = ru.goodsUrl,
                            itemid = ru.num_iid,
                            PicPath = ru.pic,
                            Price = ru.price,
                            ShopName = ru.shopName,
                            State = ru.state,
                            Titile = ru.title,         
                            SaveTime = Convert.ToInt64(ru.saveTime),
                            guid = ru.guid
                        };
                        // Each thumbnail is downloaded synchronously inside the loop by appending
                        // _80x80 to the picture address, so a long list costs one download per
                        // item; an empty pic leaves Pic null while PicPath keeps the original
                        // value.
                        if (!string.IsNullOrEmpty(ru.pic))
                        {
                            item.Pic = HttpDown.DownloadImageToStream(ru.pic + "_80x80");
                        }
                        else
                        {
                            item.Pic = null;
                        }

                        value.Add(item);
                    }
                }
                else
                {
                    foreach (PrestoreItems2200 p2200 in value)
                    {
                        // zb_id comes from CookieManager's current user rather than from the
                        // request, saveTime is turned back into text, and func_Name carries the
                        // text SaveListAllPushItems, the method that sends this same request type.
                        Emergency.AddData(new SendAllPushItems()
                        {
                            goodsUrl = p2200.Link,
                            liveId = v.liveId,
                            func_Name = "SaveListAllPushItems",
                            num_iid = p2200.itemid,
                            pic = p2200.PicPath,
                            price = p2200.Price,
                            shopName = p2200.ShopName,
                            state = p2200.State,
                            title = p2200.Titile,
                            zb_id = CookieManager.Instance.CurrUser.LiveUserUid,
                            saveTime = p2200.SaveTime + "",
                            guid = p2200.guid
                        });
                    }
                }

                return 0;
            }
            catch (Exception e)
            {
                ELTENIA.Loger.Instance.Error("catch 批量上架前获得用户导入的链接信息", e);
                return -1;
            }
        }


        /// <summary>
        /// 在上传概体商品,删除批量上架历史记录
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public int DelListAllPushItems(SendDelAllPushItems v)
        {
            try
            {
                string sUrl = "http://api.example/home/Newapi/delete_import";
                eltenia_pack<SendDelAllPushItems> pack = new eltenia_pack<SendDelAllPushItems>();
                pack.create_pack(v);
                RecvDelAllPushItems r = eltenia_manager.Send<SendDelAllPushItems, RecvDelAllPushItems>(sUrl, pack);


                if (r == null)
                {
                    return -1;
                }
                // Both "1" and "0" are accepted, so only a missing code or other text returns 1;
                // for example code "0" gives 0 and a null code gives 1.
                if (r.code != "1"&&r.code!="0")
                {
                    return 1;

                }
                return 0;
            }
            catch (Exception e)
            {
                ELTENIA.Loger.Instance.Error("catch 批量上架删除所有导入的链接", e);
                return -1;
            }
        }
        #endregion 批量操作

        #region 存储批量上架、单个上架、设置优惠券、公告接口

        /// <summary>
        /// Sends one SendPushItemsInfo wrapped in a list; only the string code "1" returns 0, and
        /// any other code, null included, returns 1.
        /// </summary>
        public int SendSaveAllItems(SendPushItemsInfo v1)
        {
            List<SendPushItemsInfo> v = new List<SendPushItemsInfo>();
            v.Add(v1);
            try
            {
                string sUrl = "http://api.example/home/Newapi/shelves_goods";

                eltenia_pack<List<SendPushItemsInfo>> pack = new eltenia_pack<List<SendPushItemsInfo>>();
                pack.create_pack(v);
                RecvPushItemsInfo r = eltenia_manager.Send<List<SendPushItemsInfo>, RecvPushItemsInfo>(sUrl, pack);

                if (r == null)
                {
                    return -1;
                }
                if (r.code != "1")
                {
                    return 1;

                }
                return 0;
            }
            catch (Exception e)
            {
                ELTENIA.Loger.Instance.Error("catch 存主播批量上架、单个上架、设置优惠券、公告数据接口", e);
                return -1;
            }
        }



        /// <summary>
        /// Fetches stored settings for v.liveId and copies them onto matching GoodsList2200 entries
        /// already in LiveItemCache2200. It never adds entries, and when the cache has no entry for
        /// that liveId it returns 0 without touching anything.
        /// </summary>
        public static int SendGetAllItems(SendGetAllItemsInfo v)
        {
            try
            {
                string sUrl = "http://api.example/home/Newapi/get_live_data";
                eltenia_pack<SendGetAllItemsInfo> pack = new eltenia_pack<SendGetAllItemsInfo>();
                pack.create_pack(v);


                List<RecvGetAllItemsInfo> r = eltenia_manager.Send<SendGetAllItemsInfo, List<RecvGetAllItemsInfo>>(sUrl, pack);
                if (r == null)
                {
                    return -1;
                }

                List<GoodsList2200> value = null;
                if (!LiveItemCache2200.Instance.LiveItemsKeys.TryGetValue(Convert.ToUInt64(v.liveId), out value))
                {
                    return 0;
                }
                foreach (RecvGetAllItemsInfo rec in r)
                {
                    // Every record is checked against every cached item, so the cost grows with
                    // both list sizes; only items whose itemId equals num_iid and whose
                    // CouponCheck is still true are updated.
                    foreach (GoodsList2200 l in value)
                    {
                        if (l.itemId == rec.num_iid && l.CouponCheck)
                        {
                            l.notice = rec.gonggao;
                            l.CouponInfoLink = rec.coupons_url;
                            // goodsIndex "0" clears CouponCheck and any other value, null
                            // included, sets it; once cleared, the item no longer matches the test
                            // above, so nothing in this method sets it back.
                            l.CouponCheck = rec.goodsIndex == "0" ? false : true;
                            // An empty or null NoticeType becomes 0. Non-numeric text makes
                            // Convert.ToInt32 throw, which stops the loop part-way with earlier
                            // items already changed, and the method returns -1.
                            l.NoticeType = string.IsNullOrEmpty(rec.NoticeType) ? 0 : Convert.ToInt32( rec.NoticeType);
                        }
                    }
                }
                return 0;
            }
            catch (Exception e)
            {
                ELTENIA.Loger.Instance.Error("catch 获取主播批量上架、单个上架、设置优惠券、公告数据接口", e);
                return -1;
            }
        }
        #endregion
        #region 系统
        /// <summary>
        /// Sends a SendGetTestSystem with no fields of its own to the endpoint CheckUserCpuID uses,
        /// then maps the string code: a null reply gives -1, "1" gives 0, and anything else gives
        /// 1.
        /// </summary>
        public int GetTextSystem(SendGetTestSystem v)
        {
            try
            {
                string sUrl = "http://api.example/home/Newapi/softdata";
                string sJson = JsonConvert.SerializeObject(v);
                eltenia_pack<SendGetTestSystem> pack = new eltenia_pack<SendGetTestSystem>();
                pack.create_pack(v);
                RecvGetTestSystem r = eltenia_manager.Send< SendGetTestSystem, RecvGetTestSystem>(sUrl, pack);
                if (r == null)
                {
                    return -1;
                }
                if (r.code != "1")
                {
                    return 1;

                }
                return 0;
            }
            catch (Exception e)
            {
                ELTENIA.Loger.Instance.Error("catch test system", e);
                return -1;
            }
        }

        /// <summary>
        /// Returns the RecvSystem reply for the given uid and features_id unchanged, or null after
        /// logging an exception; checking code, time and state is left to the caller.
        /// </summary>
        public static RecvSystem UserSystem(SendSystem v)
        {
            try
            {
                string sUrl = "http://api.example/home/Newapi/judge_date";
                string sJson = JsonConvert.SerializeObject(v);
                eltenia_pack<SendSystem> pack = new eltenia_pack<SendSystem>();
                pack.create_pack(v);
                return eltenia_manager.Send< SendSystem, RecvSystem>(sUrl, pack);
            }
            catch (Exception e)
            {
                ELTENIA.Loger.Instance.Error("system error.", e);
                return null;
            }

        }

        #endregion









        public static void SendLogToServer(string str)
        {
        }


        /// <summary>
        /// Shared by both WeiXinSend overloads. It is raised with _7 on the caller's thread when
        /// the first reply's code is not 1, and with the final poll code from a background thread
        /// otherwise, so WinForms handlers have to marshal back to the control's thread.
        /// </summary>
        public static event Action<ERecvWeixinOK> EventWeixinComplete;
        /// <summary>
        /// Requests an order for v.uid, downloads the bytes at the returned code_url and shows them
        /// in pictureBox1, then starts a background thread that polls the order's status. Because
        /// pictureBox1.Image is set here, the method belongs on the UI thread. It returns as soon
        /// as the thread starts, so the outcome arrives only through EventWeixinComplete, and each
        /// call starts its own independent poller.
        /// </summary>
        public static void WeiXinSend(SendWeixinUid v,PictureBox pictureBox1)
        {
            try
            {
                string sJson = JsonConvert.SerializeObject(v);

                
                string sUrl = "http://pay.example/wxpay/pay/native.php";
                eltenia_pack<SendWeixinUid> pack = new eltenia_pack<SendWeixinUid>();
                pack.create_pack(v);
                RecvWeixin r1 = eltenia_manager.Send<SendWeixinUid, RecvWeixin>(sUrl, pack);
                // A code other than 1 raises _7 and ends the method; no image is shown and no
                // thread is started.
                if (r1.code != 1)
                {
                    EventWeixinComplete?.Invoke(ERecvWeixinOK._7);
                    return;
                }
                // The image download runs synchronously on the calling thread, so a slow response
                // blocks that thread until HttpHelper returns.
                HttpResult result = HttpHelper.GetHtml(new HttpItem()
                {
                    Method = "get",
                    URL = r1.code_url,
                    ResultType = ResultType.Byte
                });

                try
                {
                    try
                    {
                        MemoryStream ms = new MemoryStream(result.ResultByte);
                        // The image is set before the poller starts; ms is left undisposed, which
                        // Image.FromStream needs for as long as the image is in use.
                        pictureBox1.Image = Image.FromStream(ms);
                        new Thread(() =>
                        {
                            bool complete=false;
                            while (!complete)
                            {


                                // The poll request is rebuilt on every pass from the first reply's
                                // out_trade_no and the captured v.uid.
                                SendWeixinOKUid r = new SendWeixinOKUid()
                                {
                                    out_trade_no = r1.out_trade_no,
                                    uid = v.uid
                                };
                                string reUrl = "http://pay.example/wxpay/pay/orderquery2.php";
                                eltenia_pack<SendWeixinOKUid> repack = new eltenia_pack<SendWeixinOKUid>();
                                repack.create_pack(r);

                                RecvWeixinOK rt = eltenia_manager.Send<SendWeixinOKUid, RecvWeixinOK>(reUrl, repack);


                                // A null reply is retried after one second instead of the usual
                                // five.
                                if (rt == null)
                                {
                                    Thread.Sleep(1000);
                                    continue;
                                }
                                // Codes _1 to _6 end polling; _0 and any unlisted value keep it
                                // going, so the thread runs for as long as the server answers _0
                                // or null. Example: the answers null, _0, _3 give waits of 1 s and
                                // 5 s, then EventWeixinComplete(_3).
                                switch (rt.code)
                                {
                                    case ERecvWeixinOK._1:
                                        complete = true;
                                        break;
                                    case ERecvWeixinOK._2:
                                        complete = true;
                                        break;
                                    case ERecvWeixinOK._3:
                                        complete = true;
                                        break;
                                    case ERecvWeixinOK._4:
                                        complete = true;
                                        break;
                                    case ERecvWeixinOK._5:
                                        complete = true;
                                        break;
                                    case ERecvWeixinOK._6:
                                        complete = true;
                                        break;
                                    case ERecvWeixinOK._0:
                                        break;
                                }
                                if (!complete)
                                {
                                    Thread.Sleep(5000);
                                }
                                else
                                {
                                    EventWeixinComplete?.Invoke(rt.code);
                                    break;
                                }
                            }
                        })
                        { IsBackground = true }.Start();
                    }
                    catch (Exception e)
                    {
                        ELTENIA.Loger.Instance.Error("catch 微信支付线程异常", e);
                    }
                }
                catch (Exception e)
                {
                    ELTENIA.Loger.Instance.Error("catch 无法转换付款码", e);
                }
            }
            catch (Exception e)
            {
                ELTENIA.Loger.Instance.Error("catch 微信支付发送异常", e);
            }
        }
 

        /// <summary>
        /// 子账户
        /// </summary>
        #region 子账户
        public class SendAddChild
        {
            public string zb_nc {get;set;}
            public string main_id { get; set; }
        }
        public class RecvAddChild
        {
            public string code { get; set; }
        }
        public class SendReadAddChildList
        {
            public string main_id { get; set; }
        }
        /// <summary>
        /// The two times arrive as strings and are not parsed anywhere here.
        /// </summary>
        public class RecvAddChildList
        {
            public string zb_nc { get; set; }
            public string add_child_account_time { get; set; }
            public string child_end_time { get; set; }
        }
        /// <summary>
        /// list holds the child accounts returned alongside code; ReadChild does not inspect code,
        /// so callers need to check both.
        /// </summary>
        public class RecvReadAddChild
        {
            public string code { get; set; }
            public List<RecvAddChildList> list { get; set; }
        }
        public class RecvDelChild
        {
            public string code { get; set; }
        }

        /// <summary>
        /// Returns the raw RecvAddChild reply, leaving its string code for the caller to check, or
        /// null after logging an exception.
        /// </summary>
        public static RecvAddChild AddChild(SendAddChild v)
        {
            try
            {
                string sUrl = "http://api.example/home/Newapi/add_child_account";
                eltenia_pack<SendAddChild> pack = new eltenia_pack<SendAddChild>();
                pack.create_pack(v);
                return eltenia_manager.Send<SendAddChild, RecvAddChild>(sUrl, pack);
            }
            catch (Exception e)
            {
                ELTENIA.Loger.Instance.Error("AddChild error.", e);
                return null;
            }
        }


        /// <summary>
        /// Reuses SendAddChild as its request, so deletion sends the same zb_nc and main_id fields
        /// as creation.
        /// </summary>
        public static RecvDelChild DelChild(SendAddChild v)
        {
            try
            {
                string sUrl = "http://api.example/home/Newapi/delete_child_account";
                eltenia_pack<SendAddChild> pack = new eltenia_pack<SendAddChild>();
                pack.create_pack(v);
                return eltenia_manager.Send<SendAddChild, RecvDelChild>(sUrl, pack);
            }
            catch (Exception e)
            {
                ELTENIA.Loger.Instance.Error("AddChild error.", e);
                return null;
            }
        }
        
        
        /// <summary>
        /// Asks for the child accounts of main_id and returns the reply or null; all three child
        /// helpers log failures under the same AddChild error text.
        /// </summary>
        public static RecvReadAddChild ReadChild(SendReadAddChildList v)
        {
            try
            {
                string sUrl = "http://api.example/home/Newapi/get_child_account";
                eltenia_pack<SendReadAddChildList> pack = new eltenia_pack<SendReadAddChildList>();
                pack.create_pack(v);
                return eltenia_manager.Send<SendReadAddChildList, RecvReadAddChild>(sUrl, pack);
            }
            catch (Exception e)
            {
                ELTENIA.Loger.Instance.Error("AddChild error.", e);
                return null;
            }
        }
        #endregion



        /// <summary>
        /// Same flow as the uid overload, but the order is identified by v.name through
        /// SendWeixinName and SendWeixinOKName. Both overloads raise the same EventWeixinComplete,
        /// so a subscriber cannot tell which one finished.
        /// </summary>
        public static void WeiXinSend(SendWeixinName v, PictureBox pictureBox1)
        {
            try
            {
                string sJson = JsonConvert.SerializeObject(v);

                string sUrl = "http://pay.example/wxpay/pay/native.php";
                eltenia_pack<SendWeixinName> pack = new eltenia_pack<SendWeixinName>();
                pack.create_pack(v);
                RecvWeixin r1 = eltenia_manager.Send<SendWeixinName, RecvWeixin>(sUrl, pack);
                // As in the uid overload, a code other than 1 raises _7 and returns before any
                // image or thread.
                if (r1.code != 1)
                {
                    EventWeixinComplete?.Invoke(ERecvWeixinOK._7);
                    return;
                }
                HttpResult result = HttpHelper.GetHtml(new HttpItem()
                {
                    Method = "get",
                    URL = r1.code_url,
                    ResultType = ResultType.Byte
                });

                try
                {
                    try
                    {
                        MemoryStream ms = new MemoryStream(result.ResultByte);
                        pictureBox1.Image = Image.FromStream(ms);
                        new Thread(() =>
                        {
                            bool complete = false;
                            while (!complete)
                            {


                                // Rebuilt on every pass from out_trade_no and the captured v.name.
                                SendWeixinOKName r = new SendWeixinOKName()
                                {
                                    out_trade_no = r1.out_trade_no,
                                    name = v.name
                                };
                                string reUrl = "http://pay.example/wxpay/pay/orderquery2.php";
                                eltenia_pack<SendWeixinOKName> repack = new eltenia_pack<SendWeixinOKName>();
                                repack.create_pack(r);

                                RecvWeixinOK rt = eltenia_manager.Send<SendWeixinOKName, RecvWeixinOK>(reUrl, repack);


                                if (rt == null)
                                {
                                    Thread.Sleep(1000);
                                    continue;
                                }
                                // Same ending rule as the uid overload: _1 to _6 stop polling and
                                // are reported, while _0 or a null reply keep the loop going after
                                // a 5 s or 1 s wait.
                                switch (rt.code)
                                {
                                    case ERecvWeixinOK._1:
                                        complete = true;
                                        break;
                                    case ERecvWeixinOK._2:
                                        complete = true;
                                        break;
                                    case ERecvWeixinOK._3:
                                        complete = true;
                                        break;
                                    case ERecvWeixinOK._4:
                                        complete = true;
                                        break;
                                    case ERecvWeixinOK._5:
                                        complete = true;
                                        break;
                                    case ERecvWeixinOK._6:
                                        complete = true;
                                        break;
                                    case ERecvWeixinOK._0:
                                        break;
                                }
                                if (!complete)
                                {
                                    Thread.Sleep(5000);
                                }
                                else
                                {
                                    EventWeixinComplete?.Invoke(rt.code);
                                    break;
                                }
                            }
                        })
                        { IsBackground = true }.Start();
                    }
                    catch (Exception e)
                    {
                        ELTENIA.Loger.Instance.Error("catch 微信支付线程异常", e);
                    }
                }
                catch (Exception e)
                {
                    ELTENIA.Loger.Instance.Error("catch 无法转换付款码", e);
                }
            }
            catch (Exception e)
            {
                ELTENIA.Loger.Instance.Error("catch 微信支付发送异常", e);
            }
        }
    }
}
