/*
 * Lets the user paste product links and, for each one, finds the standard commission rate, any
 * better applied targeted plan and any joined campaign. It then shows the current and highest
 * rate, title, price, picture and stock in a grid. On load, Run starts a worker that calls
 * CheckItemsState until it has filled the two shared maps in Global, waiting and retrying on
 * captcha or empty pages. The import button stays disabled until that pass ends, and the check
 * button only appears after an import, so checks run against filled maps. A second worker then
 * passes each row through CheckHelper, which chains CheckItemFromID, Check_tkCommonRate,
 * CheckItemPlan_Apply and GetCommissionForItemID. Workers update the window through
 * UpdateProgressBar, UpdateSkinDataView and CloseThis, which re-enter on the UI thread.
 */
using CCWin.SkinClass;
using CCWin.SkinControl;
using DotnetSpider.Core.HttpHelpers;
using BELSAVEL.CheckItems;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace BELSAVEL
{
    /// <summary>
    /// The window marks itself open in Global.CheckItemListIsOpen while shown, and it shares the
    /// campaign maps in Global with the rest of the program.
    /// </summary>
    public class CheckItemList : System.Windows.Forms.Form
    {
        /// <summary>
        /// The rows behind the grid. MatchLinker fills them on the UI thread, and the button4_Click
        /// worker updates their fields.
        /// </summary>
        List<CheckItemListHelper> lc = new List<CheckItemListHelper>();
        #region 错误类
        /// <summary>
        /// Status codes passed from the check methods to the two worker loops. Each loop decides
        /// per code whether to wait and retry the same step, move on to the next link, or close the
        /// form.
        /// </summary>
        public enum GetJsonFromHtmlType
        {
            /// <summary>
            /// 没有卖家ID
            /// </summary>
            ERROR_NotSellerId,
            /// <summary>
            /// 需要验证码
            /// </summary>
            ERROR_CheckCode,
            /// <summary>
            /// 没有找到网页源码
            /// </summary>
            ERROR_NotHtml,
            /// <summary>
            /// 没有找到ID
            /// </summary>
            ERROR_NotItemID,
            /// <summary>
            /// 成功
            /// </summary>
            ERROR_Ok,
            /// <summary>
            /// 网页访问或解析错误
            /// </summary>
            ERROR_HtmlError,
            /// <summary>
            /// HTML源码解析出现错误
            /// </summary>
            ERROR_HtmlJsonError,
            /// <summary>
            /// 没有找到相关商品
            /// </summary>
            ERROR_NotFoundItem,
            /// <summary>
            /// 未知错误
            /// </summary>
            ERROR_Unknown,
            /// <summary>
            /// 定向计划里的商品链接被隐藏
            /// </summary>
            ERROR_PlanLinkNotFound,
            /// <summary>
            /// 缺少Token参数
            /// </summary>
            ERROR_NotToken,
        }
        #endregion

        /// <summary>
        /// Row icons. PicNormal is the placeholder given to every new row, and UpdateSkinDataView
        /// replaces it with PicOk or PicError once a check run has finished.
        /// </summary>
        private Image PicOk { get; set; }
        private Image PicError { get; set; }
        private Image PicNormal { get; set; }
        #region Skin
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Button button3;
        private CCWin.SkinControl.SkinDataGridView skinDataGridView1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private CCWin.SkinControl.SkinProgressBar skinProgressBar1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Button button1;
        /// <summary>
        /// The shared browser from Global. InitializeComponent does not create it, and it is not
        /// added to this form's controls.
        /// </summary>
        private WebBrowser wb;
        #endregion

        /// <summary>
        /// 检查宝贝最高佣金
        /// </summary>
        public CheckItemList(Image PicOk, Image PicError, Image PicNormal)
        {
            // Global.Wb may be null. In that case it is not navigated to the campaign page.
            wb = Global.Wb;
            // Must run before the settings below, because it creates the grid, the text box, the
            // buttons and the progress bar that they touch.
            InitializeComponent();

            /// 设置url为联盟活动页
            if (wb != null)
            {
                wb.Url = new Uri("https://pub.alimama.com/myunion.htm?#!/promo/self/activity");
            }
            //加入双缓冲,去除闪烁.
            SetDoubleBuffered(skinDataGridView1, true);
            // Only one whole row can be selected at a time. The double-click handler maps RowIndex
            // straight onto an index in lc, so the rows must stay in list order.
            skinDataGridView1.MultiSelect = false;
            skinDataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            //Image
            this.PicOk = PicOk;
            this.PicError = PicError;
            this.PicNormal = PicNormal;

            //设置进度条隐藏
            skinProgressBar1.Visible = false;
            //跳转
            textBox1.KeyDown += TextBox1_KeyDown;
            //不可见
            textBox1.TextChanged += TextBox1_TextChanged;

            //设置滚动条
            textBox1.ScrollBars = ScrollBars.Both;

            //隐藏"自动检测"按钮
            button4.Visible = false;

            // Run is started from Load rather than from the constructor, so the campaign scan
            // begins when the window loads.
            Load += CheckItemList_Load;
            FormClosed += CheckItemList_FormClosed;

            // The export button starts hidden, as does the check button above.
            button1.Visible = false;
        }

        #region 窗口事件
        /// <summary>
        /// Clears the flag that marks this form as open.
        /// </summary>
        private void CheckItemList_FormClosed(object sender, FormClosedEventArgs e)
        {
            Global.CheckItemListIsOpen = false;
        }

        private void CheckItemList_Load(object sender, EventArgs e)
        {
            // Marks this form as open for the rest of the program.
            Global.CheckItemListIsOpen = true;
            // Cleared only when both maps hold data. CheckItemsState clears them again anyway.
            if (Global.SellerAndItemD.Count != 0
                && Global.PlanAndItemD.Count != 0)
            {
                Global.SellerAndItemD.Clear();
                Global.PlanAndItemD.Clear();
            }
            // Run returns as soon as its worker thread has started, so the window appears while
            // the campaign scan continues in the background.
            Run();
        }
        #endregion

        [Obsolete]
        public void CheckVer()
        {
            StaticCheckItemsToSave si = StaticCheckItemsToSave.Instance;
            string ver = si.FirstSaveFileVersion;
            if (!string.IsNullOrEmpty(ver)
                && Convert.ToInt32(ver.Replace(".", "")) < 1005)
            {
                si.ClearData();
            }
            if (si.FirstSaveTime != 0)
            {
                // FirstSaveTime holds ticks, so new DateTime(ticks) recovers the save time, and
                // adding three days gives the expiry point that is compared with now.
                DateTime dt = new DateTime(si.FirstSaveTime);
                DateTime dt1 = dt.AddDays(3);
                if (DateTime.Now.Ticks > dt1.Ticks)
                {
                    si.ClearData();
                }
            }
        }

        /// <summary>
        /// Checks one pasted link and fills in its standard rate, highest rate, title, price,
        /// picture and stock. Every exception ends up as ERROR_Unknown, and button4_Click closes
        /// the form on that code.
        /// </summary>
        private GetJsonFromHtmlType CheckHelper(CheckItemListHelper helper)
        {
            try
            {
                // ItemId is null when none of the patterns in GetItemIdFromUrl matched the link.
                if (helper.ItemId == null)
                {
                    helper.CheckState = "无法从链接中获得商品信息";
                    return GetJsonFromHtmlType.ERROR_NotItemID;
                }
                #region 定向推广 - 检测


                // When the item lookup returns null, the live-platform item API is asked only to
                // read its msgInfo message for the state column; the link counts as not found.
                PushItems.PushItemsHelper res = new PushItems().CheckItemsUrl(helper.ItemUrl);
                if (res == null)
                {
                    HttpItem hi = new HttpItem();
                    hi.Cookie = HttpHelper.CookieCollectionToStrCookie(null);
                    hi.Referer = @"https://liveplatform.taobao.com/live/liveDetail.htm?id=";
                    hi.URL = @"https://liveplatform.taobao.com/live/action.do?url=" + System.Web.HttpUtility.UrlEncode(helper.ItemUrl)
                        + "&liveColumnId=&_ksTS=" + HttpHelper.Get13longtime + @"&callback=jsonp14&api=item_getItem";
                    // An empty response has no msgInfo and falls through to the generic not-found
                    // state below.
                    string _str = HttpHelper.GetHtml(hi).Html;
                    //解析 msgCode
                    if (_str.IndexOf("msgInfo") != -1)
                    {
                        try
                        {
                            string msg = CookieManager.Instance.GetJsonValue("get msgCode", _str, "\"msgInfo\":", null, true);
                            // Any message that does not contain 成功 ("success") becomes the row's
                            // state, and the link counts as not found.
                            if (msg.IndexOf("成功") == -1)
                            {
                                helper.CheckState = msg;
                                return GetJsonFromHtmlType.ERROR_NotFoundItem;
                            }
                        }
                        catch (Exception ecp)
                        {
                            helper.CheckState = "未发现商品";
                            ELTENIA.Loger.Instance.Error(helper.CheckState, ecp);
                            return GetJsonFromHtmlType.ERROR_NotFoundItem;
                        }
                    }
                    //--end
                    helper.CheckState = "未发现商品";
                    return GetJsonFromHtmlType.ERROR_NotFoundItem;
                }

                // Only the first result is used, and its seller_id feeds the campaign match below.
                List<PushItems.N_tbk_item> actItems = res.tbk_item_info_get_response.results.n_tbk_item;

                // An empty result list ends the check here, before any commission request is made.
                if (actItems == null || actItems.Count == 0)
                {
                    helper.CheckState = "未发现商品";
                    return GetJsonFromHtmlType.ERROR_NotFoundItem;
                }

                // The returned string is the standard commission rate. On null, the status chosen
                // by CheckItemFromID is passed straight back.
                string str = CheckItemFromID(helper.ItemId, helper, out GetJsonFromHtmlType outGJFHR);
                if (str == null)
                {
                    return outGJFHR;
                }

                // d is the standard rate as a number. strCommission keeps its text for display,
                // and strMaxCommission and maxCommission start equal to it until a better plan or
                // campaign replaces them.
                double d;
                string strCommission;
                string strMaxCommission;
                double maxCommission;
                try
                {
                    // With these arguments TryParse returns false instead of throwing, and d
                    // becomes 0. On a malformed rate, any plan rate above zero then wins below.
                    double.TryParse(str, System.Globalization.NumberStyles.Any,
                        System.Globalization.CultureInfo.InvariantCulture, out d);
                    strCommission = str;
                    strMaxCommission = str;
                    maxCommission = d;
                }
                catch (Exception es)
                {
                    ELTENIA.Loger.Instance.Error("cathc- double.TryParse from CheckItemFromID", es);
                    d = 0;
                    return GetJsonFromHtmlType.ERROR_NotItemID;
                }

                // On failure CheckItemPlan_Apply may write a reason into CheckState, but the check
                // goes on with the standard rate. When it ends in ERROR_Ok, button4_Click then
                // overwrites that state with 正常.
                CheckItemListHelper_ApplyPlan_Header plans = CheckItemPlan_Apply(helper.ItemId, helper);//定向
                if (plans != null && plans.data != null && plans.data.Count != 0)
                {
                    foreach (CheckItemListHelper_ApplyPlan_Content item in plans.data)
                    {
                        // An empty commissionRate leaves dcommissionRate at its default of 0, so
                        // that plan sorts last.
                        if (!string.IsNullOrEmpty(item.commissionRate))
                        {
                            try
                            {
                                // A failed parse also writes 0 into dcommissionRate through the
                                // out argument, so an unreadable rate sorts last, like an empty
                                // one.
                                double.TryParse(item.commissionRate, System.Globalization.NumberStyles.Any,
                                    System.Globalization.CultureInfo.InvariantCulture, out item.dcommissionRate);
                            }
                            catch (Exception es)
                            {
                                ELTENIA.Loger.Instance.Error("cathc- double.TryParse from item.commissionRate", es);
                                item.dcommissionRate = 0;
                            }
                        }
                    }
                    //排序
                    plans.data.Sort((CheckItemListHelper_ApplyPlan_Content p1, CheckItemListHelper_ApplyPlan_Content p2) =>
                     {
                         // Sorts descending by negating CompareTo, so data[0] is the best plan.
                         // For example, rates 20, 35.5 and 10 sort to 35.5, 20, 10.
                         return -(p1.dcommissionRate.CompareTo(p2.dcommissionRate));
                     });
                    //符合条件的计划
                    if (d < plans.data[0].dcommissionRate)
                    {
                        // Reached only when the best plan is strictly higher than the standard
                        // rate. For example, standard 20 and plans 35.5, 20 and 10 make the
                        // maximum 35.5, shown as "35.5%". An equal plan leaves the standard rate
                        // in place.
                        maxCommission = plans.data[0].dcommissionRate;
                        strMaxCommission = plans.data[0].commissionRate;
                    }
                }

                //本地定向扫描 - 初始值为CheckItemFromID方法
                CheckItem_ItemAndPlan campaignItem = GetCommissionForItemID(Convert.ToUInt64(helper.ItemId), Convert.ToUInt64(actItems[0].seller_id));

                // Both ids go to GetCommissionForItemID as UInt64, and a non-numeric seller id
                // throws in that conversion, which the outer catch turns into ERROR_Unknown. Null
                // here means no joined campaign lists this item for this seller.
                if (campaignItem == null)
                {
                    // Without a campaign match, the highest rate is either the standard rate or
                    // the best plan, and the current rate stays at the standard rate.
                    helper.MaxProportion = strMaxCommission + "%";
                    helper.DMaxProportion = Convert.ToSingle(strMaxCommission);
                    helper.DCurProportion = Convert.ToSingle(strCommission);
                    helper.CurProportion = strCommission + "%";
                }
                else
                {
                    // maxCommission already includes the best applied plan, so the joined campaign
                    // rate wins only when it beats both the standard rate and that plan.
                    if (campaignItem.pageLists.commissionRatePercent > maxCommission)
                    {
                        // For example, standard 20, best plan 35.5 and campaign 40 give a maximum
                        // of 40.
                        helper.MaxProportion = campaignItem.pageLists.commissionRatePercent + "%";
                        helper.DMaxProportion = campaignItem.pageLists.commissionRatePercent;
                    }
                    else
                    {
                        // Reached when the campaign rate is not higher. For example, standard 20,
                        // best plan 35.5 and campaign 30 leave the maximum at 35.5.
                        helper.DMaxProportion = Convert.ToSingle(strMaxCommission);
                        helper.MaxProportion = strMaxCommission + "%";
                    }



                    // The current rate takes the campaign rate only when the campaign's status is
                    // 2. For any other status it stays at the standard rate.
                    if (campaignItem.state == 2)
                    {
                        // cip.state carries the plan status that CheckItemsState copied from the
                        // campaign row, so each campaign entry can count differently here.
                        helper.CurProportion = campaignItem.pageLists.commissionRatePercent + "%";
                        helper.DCurProportion = campaignItem.pageLists.commissionRatePercent;
                    }
                    else
                    {
                        helper.CurProportion = strCommission + "%";
                        helper.DCurProportion = Convert.ToSingle(strCommission);
                    }
                }
                // Rates are now set on the helper. Title, price, picture and stock were filled
                // earlier by Check_tkCommonRate.
                return GetJsonFromHtmlType.ERROR_Ok;
                #endregion
            }
            catch (Exception ex)
            {
                ELTENIA.Loger.Instance.Error("catch - CheckHelper", ex);
                return GetJsonFromHtmlType.ERROR_Unknown;
            }
        }

        #region 组合定向计划列表
        /// <summary>
        /// Builds Global.PlanAndItemD (campaign id to pages of items) and Global.SellerAndItemD
        /// (seller id to item-in-campaign entries) from every joined campaign. Run retries it on
        /// captcha or empty pages.
        /// </summary>
        private GetJsonFromHtmlType CheckItemsState()
        {
            // Both maps are cleared first so a retry from Run's loop does not add the same pages
            // twice.
            Global.SellerAndItemD.Clear();
            Global.PlanAndItemD.Clear();

            bool flag = false;
            try
            {
                // The token is read from the logged-in user's cookie string and sent as a query
                // parameter. Without it the method returns ERROR_NotToken, which Run handles in
                // its last branch by showing an error and closing the form.
                string _tb_token_ = HttpHelper.GetCookieValueFromKey("_tb_token_", CookieManager.Instance.CurrUser.AlimamaCookiesStr);
                if (string.IsNullOrEmpty(_tb_token_))
                {
                    return GetJsonFromHtmlType.ERROR_NotToken;
                }

                string strGotoComActData = "http://pub.alimama.com/campaign/joinedSpecialCampaigns.json?toPage=1&status=";
                // The very large page size asks for all joined campaigns in one response, and only
                // that first page is read.
                strGotoComActData = strGotoComActData + "&perPageSize=99999"
                    + "&t=" + HttpHelper.Get13longtime + "&pvid=&_tb_token_=" + _tb_token_
                    + "&_input_charset=utf-8";


                // One request lists the joined campaigns with their statuses. Its response must
                // pass the marker and empty checks before it is parsed.
                HttpResult res = HttpHelper.GetHtml(new HttpItem()
                {
                    URL = strGotoComActData,
                    Method = "get",
                    Cookie = HttpHelper.CookieCollectionToStrCookie(CookieManager.Instance.CurrUser.AlimamaCookiesStr)
                });
                //检查是否需要验证码
                if (res.Html.IndexOf("rgv587") != -1)
                {
                    return GetJsonFromHtmlType.ERROR_CheckCode;
                }
                if (string.IsNullOrEmpty(res.Html))
                {
                    return GetJsonFromHtmlType.ERROR_NotHtml;
                }

                // A response that cannot be deserialized throws, and the catch below reports it as
                // ERROR_Unknown, which Run treats as fatal.
                ApplyPlanForm.GetExtensionDataRoot_First root = JsonConvert.DeserializeObject<ApplyPlanForm.GetExtensionDataRoot_First>(res.Html);
                if (root == null || root.data == null || root.data.statusList == null)
                {
                    return GetJsonFromHtmlType.ERROR_NotHtml;
                }
                // statusList maps each numeric status, held as text in keycode, to a display name
                // in keyname. pagelist holds the campaigns themselves.
                List<ApplyPlanForm.GetExtensionDataRoot_First_Data_StatusList> sts = root.data.statusList;
                List<ApplyPlanForm.GetExtensionDataRoot_First_Data_Pagelist> pdlist = root.data.pagelist;


                foreach (ApplyPlanForm.GetExtensionDataRoot_First_Data_Pagelist item in pdlist)
                {
                    // Reset for each campaign, so a match found for an earlier campaign does not
                    // carry over.
                    flag = false;
                    // Status is matched as text against keycode. A plan whose status has no name
                    // in statusList is skipped below.
                    foreach (ApplyPlanForm.GetExtensionDataRoot_First_Data_StatusList sta in sts)
                    {
                        if (item.status.ToString() == sta.keycode)
                        {
                            item.PlanStateName = sta.keyname;
                            flag = true;
                            break;
                        }
                    }

                    if (item.status == 4 || item.status == 5)
                    {
                        continue;//跳过已结束或已下线的计划
                    }
                    if (!flag)
                    {
                        continue;//状态为空时不往下处理
                    }

                    // These three ids from the campaign row identify it in every merchandise
                    // detail request for that campaign.
                    long campaignId = item.campaignId;
                    long shopKeeperId = item.shopKeeperId;
                    long oriMemberId = item.oriMemberId;
                    // The token is read again from the current cookies for each campaign.
                    string _tb_token_2 = HttpHelper.GetCookieValueFromKey("_tb_token_", CookieManager.Instance.CurrUser.AlimamaCookiesStr);//获取tocken

                    ulong toPage = 1;
                    // Pages start at 1 and stop once toPage reaches paginator.pages, or when the
                    // paginator or pagelist is missing. For example, pages = 3 requests pages 1, 2
                    // and 3, and pages = 0 (no items) only page 1.
                    while (true)
                    {
                        string strGotoComActData_2 = "http://pub.alimama.com/campaign/merchandiseDetail.json?promo=%2Fself%2Fcampaign&" +
                            "campaignId=" + campaignId + "&shopkeeperId=" + shopKeeperId + "&tab=2&omid=" + oriMemberId
                            + "&toPage=" + toPage + "&perPagesize=10&t=" + HttpHelper.Get13longtime + "&pvid=&_tb_token_=" + _tb_token_2 + "&_input_charset=utf-8";
                        // res is reused for each page, and the checks below decide whether the
                        // whole scan must be retried.
                        res = HttpHelper.GetHtml(new HttpItem { URL = strGotoComActData_2, Cookie = HttpHelper.CookieCollectionToStrCookie(CookieManager.Instance.CurrUser.AlimamaCookiesStr) });
                        if (res == null)
                        {
                            return GetJsonFromHtmlType.ERROR_HtmlError;
                        }
                        //检查是否需要验证码
                        if (res.Html.IndexOf("rgv587") != -1)
                        {
                            return GetJsonFromHtmlType.ERROR_CheckCode;
                        }
                        else if (res.Html.IndexOf("淘宝联盟") != -1)//错误页面或验证码页面
                        {
                            return GetJsonFromHtmlType.ERROR_CheckCode;
                        }
                        else if (string.IsNullOrEmpty(res.Html))
                        {
                            return GetJsonFromHtmlType.ERROR_NotHtml;
                        }

                        List<ItemHeader> listIHeader = null;
                        PlanAndItem pands = null;
                        // One PlanAndItem per campaign. Every page fetched for it is appended to
                        // the same Items list.
                        if (Global.PlanAndItemD.TryGetValue(Convert.ToUInt64(campaignId), out pands))
                        {
                            if (pands.Items == null)
                            {
                                pands.Items = new List<ItemHeader>();
                            }
                            listIHeader = pands.Items;
                        }
                        // The map entry is created before the page is parsed, so a campaign whose
                        // first page has no item list still appears with an empty Items list.
                        if (listIHeader == null)
                        {
                            listIHeader = new List<ItemHeader>();
                            Global.PlanAndItemD.Add(Convert.ToUInt64(campaignId), new PlanAndItem() { PlanInfo = item, Items = listIHeader });
                        }

                        // Each page is read as an ItemHeader. A page without data or pagelist ends
                        // paging for this campaign but keeps the pages already added.
                        ItemHeader ph = JsonConvert.DeserializeObject<ItemHeader>(res.Html);
                        if (ph == null || ph.data == null || ph.data.pagelist == null)
                        {
                            break;
                        }
                        listIHeader.Add(ph);

                        //数据处理
                        foreach (PageList pg in ph.data.pagelist)
                        {
                            List<CheckItem_ItemAndPlan> cl = null;
                            List<CheckItem_ItemAndPlan> cl1;
                            // Entries are grouped by seller. Each keeps its campaign's status so
                            // CheckHelper can tell whether its rate counts as current.
                            if (Global.SellerAndItemD.TryGetValue(pg.userNumberId, out cl1))
                            {
                                cl = cl1;
                            }
                            else
                            {
                                cl = new List<CheckItem_ItemAndPlan>();
                                Global.SellerAndItemD.Add(pg.userNumberId, cl);
                            }
                            // pg.userNumberId is both the map key and the entry's seller id, which
                            // GetCommissionForItemID matches on. An item that appears in several
                            // campaigns gets one entry per campaign.
                            CheckItem_ItemAndPlan cip = new CheckItem_ItemAndPlan();
                            cip.campaignID = ph.data.campaignID;
                            cip.userNumberid = pg.userNumberId;
                            cip.pageLists = pg;
                            cip.state = item.status;
                            cl.Add(cip);

                        }
                        if (ph.data != null && ph.data.paginator != null)
                        {
                            if (toPage >= ph.data.paginator.pages)
                            {
                                break;
                            }
                            else
                            {
                                toPage++;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }

                }

                // Every listed campaign has been paged. Campaigns with status 4 or 5, or with a
                // status that has no name, add nothing to either map.
                return GetJsonFromHtmlType.ERROR_Ok;
            }
            catch (Exception es)
            {
                ELTENIA.Loger.Instance.Error("catch 定向计划异常", es);
                return GetJsonFromHtmlType.ERROR_Unknown;
            }
        }
        #endregion

        #region 按照ID匹配方式获得最佳佣金
        /// <summary>
        /// Scans every seller's entries for this item and seller and returns the one with the
        /// highest commissionRatePercent. Returns null when nothing matches.
        /// </summary>
        private CheckItem_ItemAndPlan GetCommissionForItemID(UInt64 itemID, UInt64 userNumberid)
        {
            // Each entry in every seller's list is tested on both the seller id and the item's
            // auctionId.
            List<CheckItem_ItemAndPlan> found = new List<CheckItem_ItemAndPlan>();
            foreach (var item in Global.SellerAndItemD)
            {
                foreach (CheckItem_ItemAndPlan item2 in item.Value)
                {
                    if (item2.userNumberid == userNumberid && item2.pageLists.auctionId == itemID)
                    {
                        found.Add(item2);
                    }
                }
            }
            if (found.Count > 0)
            {
                // Descending sort, so element 0 is the highest campaign rate.
                found.Sort((CheckItem_ItemAndPlan p1, CheckItem_ItemAndPlan p2) => { return -(p1.pageLists.commissionRatePercent.CompareTo(p2.pageLists.commissionRatePercent)); });
                // For example, rates 12, 30 and 18 for one item return the 30 entry. Whether its
                // rate also counts as current is decided separately in CheckHelper from its state.
                return found[0];
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Hides the check button once the text no longer holds both "id=" and "http". It never
        /// shows the button; only button3_Click does.
        /// </summary>
        private void TextBox1_TextChanged(object sender, EventArgs e)
        {
            if (textBox1.Text.IndexOf("id=") == -1 || textBox1.Text.IndexOf("http") == -1)
            {
                button4.Visible = false;
            }
        }

        /// <summary>
        /// Ctrl+A selects the whole pasted text in the multiline box.
        /// </summary>
        private void TextBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.A)
            {
                textBox1.SelectAll();
            }
        }

        public void SetDoubleBuffered(DataGridView dgv, bool b)
        {
            // DoubleBuffered is a protected property, so it can only be set through reflection.
            dgv.GetType().GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic)
                          .SetValue(dgv, b, null);
        }

        #region 工具
        /// <summary>
        /// Tries three patterns in order and returns the first capture of 8 to 13 digits: an itemId
        /// or itemid parameter, then an id parameter after ? or &amp;, then an i&lt;digits&gt;.htm
        /// path. For example, "item.htm?id=123456789&amp;x=1" gives "123456789" through the second
        /// pattern, and a 7-digit id matches nothing.
        /// </summary>
        private string GetItemIdFromUrl(string url)
        {
            try
            {
                string[] ss = new string[] { "item[i|I]d=([0-9]{8,13})", @"[\?|&]id=([0-9]{8,13})", "i([0-9]{8,13}).htm" };
                for (int i = 0; i < ss.Length; i++)
                {
                    Match m = Regex.Match(url, ss[i]);
                    if (m.Success && m.Groups.Count > 1)
                    {
                        return m.Groups[1].Value;
                    }
                }
                // null means no pattern matched, and CheckHelper reports ERROR_NotItemID for it.
                return null;
            }
            catch (Exception ex)
            {
                ELTENIA.Loger.Instance.Error("Catch- get url <" + url + "> item id from func GetItemIdFromUrl", ex);
                return null;
            }
        }

        /// <summary>
        /// 解析并获取商品ID和卖家ID和商品标题
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private PushItems.N_tbk_item GetItemIdFromHtml(string url)
        {
            // ierror records which level of the response was missing, from 0 for no response up to
            // 4 for an empty item list, and is reported in the finally block.
            int ierror = 0;
            try
            {
                // The lookup uses textBox1.Text; the url argument only appears in the log message.
                // Reading the control means this method must run on the UI thread.
                PushItems.PushItemsHelper res = new PushItems().CheckItemsUrl(textBox1.Text);

                if (res == null)
                {
                    ierror = 0;
                    return null;
                }
                else if (res.tbk_item_info_get_response == null)
                {
                    ierror = 1;
                    return null;
                }
                else if (res.tbk_item_info_get_response.results == null)
                {
                    ierror = 2;
                    return null;
                }
                else if (res.tbk_item_info_get_response.results.n_tbk_item == null)
                {
                    ierror = 3;
                    return null;
                }
                else if (res.tbk_item_info_get_response.results.n_tbk_item.Count == 0)
                {
                    ierror = 4;
                    return null;
                }
                else
                {
                    return res.tbk_item_info_get_response.results.n_tbk_item[0];
                }
            }
            catch (Exception ex)
            {
                ELTENIA.Loger.Instance.Error("Catch- get url <" + url + "> item id from func GetItemIdFromHtml", ex);
                return null;
            }
            finally
            {
                Trace.Assert(false, "this is GetItemIdFromHtml error_code = " + ierror);
            }
        }
        //skinDataGridView带有双缓存
        private void SkinDataUpdate()
        {
            // With an empty list, nothing is rebound, so after MatchLinker's unbinding the grid
            // stays empty.
            try
            {
                if (lc.Count == 0)
                {
                    return;
                }
                // Clearing DataSource first forces a rebind. List<T> raises no change events, so
                // assigning the same instance again would not refresh the rows.
                skinDataGridView1.DataSource = null;
                skinDataGridView1.DataSource = lc;

                // Rows size to their content, which includes the picture cells, and columns share
                // the grid's width.
                skinDataGridView1.AutoSizeRowsMode =
                    DataGridViewAutoSizeRowsMode.AllCells;
                skinDataGridView1.AutoSizeColumnsMode =
                    DataGridViewAutoSizeColumnsMode.Fill;

                skinDataGridView1.AlternatingRowsDefaultCellStyle.Alignment =
                   DataGridViewContentAlignment.MiddleCenter;

                skinDataGridView1.ColumnHeadersDefaultCellStyle.Alignment =
                           DataGridViewContentAlignment.MiddleCenter;

                skinDataGridView1.DefaultCellStyle.Alignment =
                    DataGridViewContentAlignment.MiddleCenter;


                skinDataGridView1.RowsDefaultCellStyle.Alignment =
                       DataGridViewContentAlignment.MiddleCenter;

                skinDataGridView1.RowTemplate.DefaultCellStyle.Alignment =
                    DataGridViewContentAlignment.MiddleCenter;

                skinDataGridView1.RowTemplate.Resizable = DataGridViewTriState.True;
                // Row height 80 fits the 80x80 pictures.
                skinDataGridView1.RowTemplate.Height = 80;


                skinDataGridView1.DefaultCellStyle.WrapMode = DataGridViewTriState.False;

                // Clearing the selection keeps the rebind from leaving the first row highlighted.
                skinDataGridView1.ClearSelection();
                skinDataGridView1.Refresh();
            }
            catch (Exception es)
            {
                ELTENIA.Loger.Instance.Error("catch - SkinDataUpdate", es);
            }
        }
        /// <summary>
        /// 定向计划
        /// </summary>
        /// <param name="ItemId"></param>
        /// <param name="helper"></param>
        /// <returns></returns>
        private CheckItemListHelper_ApplyPlan_Header CheckItemPlan_Apply(string ItemId, CheckItemListHelper helper)
        {
            try
            {
                // Returns null without an error state when the marker rgv587_ is present. It also
                // returns null on an empty page, on an empty data object, and when the JSON cannot
                // be read.
                string s = "http://pub.alimama.com/pubauc/getCommonCampaignByItemId.json?itemId=" + ItemId;
                HttpItem item = new HttpItem();
                item.Cookie = HttpHelper.CookieCollectionToStrCookie(CookieManager.Instance.CurrUser.AlimamaCookiesStr);
                item.URL = s;
                var res = HttpHelper.GetHtml(item);

                // An empty page only writes a state and then falls through to the final null
                // return.
                if (string.IsNullOrEmpty(res.Html))
                {
                    helper.CheckState = "访问页面失败";
                }
                else if (res.Html.IndexOf("rgv587_") == -1)
                {
                    //没有定向计划
                    if (res.Html.IndexOf("\"data\":{},") > 0)
                    {
                        helper.CheckState = "没有定向计划";
                        return null;
                    }
                    //有定向计划
                    try
                    {
                        // Non-empty plan data is returned as a list, which CheckHelper parses and
                        // sorts by rate.
                        return JsonConvert.DeserializeObject<CheckItemListHelper_ApplyPlan_Header>(res.Html);
                    }
                    catch (Exception ecp)
                    {
                        helper.CheckState = "没有该计划或数据格式已更新";
                        ELTENIA.Loger.Instance.Error(helper.CheckState, ecp);
                    }
                }
                return null;
            }
            catch (Exception es)
            {
                ELTENIA.Loger.Instance.Error("catch - get items infomation from CheckItemPlan_Apply", es);
                helper.CheckState = "情况未知";
                return null;
            }
        }
        #endregion

        #region 生成定向计划数据
        /// <summary>
        /// 初始化数据.
        /// </summary>
        public void Run()
        {
            // Disabling import first means no links can be loaded before the campaign maps exist.
            button3.Enabled = false;
            // button3 stays disabled until the -3, -3 call at the end of the worker below.
            UpdateProgressBar("正在组合定向计划列表, 具体时间跟网速与定向计划多少有关, 请耐心等候", 0, 100, true);
            new System.Threading.Thread(() =>
            {
                // i holds the randomly chosen wait in minutes for the current retry. Each retry
                // calls CheckItemsState again, and that method clears both maps before rebuilding
                // them.
                int i = 0;
                while (true)
                {
                    ///获取 PlanAndItemD 和 SellerAndItemD 
                    GetJsonFromHtmlType ret = this.CheckItemsState();
                    //遇到验证码
                    if (ret == GetJsonFromHtmlType.ERROR_CheckCode)
                    {
                        // Next(1, 6) gives a 1 to 5 minute wait before CheckItemsState runs
                        // again from scratch.
                        i = (new Random()).Next(1, 6);//1-5分钟
                        for (int j = 0; j < i; j++)
                        {
                            // Value and maximum are both set to 0 during the wait, so only the
                            // countdown message changes from minute to minute.
                            UpdateProgressBar("访问频繁出现验证码, 等待 " + (i - j) + " 分钟后进行重试.", 0, 0, true);
                            System.Threading.Thread.Sleep(1000 * 60);
                        }
                    }
                    else if (ret == GetJsonFromHtmlType.ERROR_NotHtml)
                    {
                        i = (new Random()).Next(1, 6);//1-5分钟
                        for (int j = 0; j < i; j++)
                        {
                            UpdateProgressBar("未找到网页, 等待 " + (i - j) + " 分钟后进行重试.", 0, 0, true);
                            System.Threading.Thread.Sleep(1000 * 60);
                        }
                    }
                    else if (ret == GetJsonFromHtmlType.ERROR_HtmlError)
                    {
                        i = (new Random()).Next(1, 6);//1-5分钟
                        for (int j = 0; j < i; j++)
                        {
                            UpdateProgressBar("访问网页发生错误, 等待 " + (i - j) + " 分钟后进行重试.", 0, 0, true);
                            System.Threading.Thread.Sleep(1000 * 60);
                        }
                    }
                    else if (ret == GetJsonFromHtmlType.ERROR_HtmlJsonError)
                    {
                        // The fatal branches show a message box from the worker thread, clear the
                        // open flag, close the form, and return, which skips the countdown below.
                        UpdateProgressBar("解析数据发生错误1, 抱歉, 此功能暂时不能再次使用.", 0, 0, true);
                        MessageBox.Show("解析数据发生错误1, 抱歉, 此功能暂时不能再次使用.");
                        Global.CheckItemListIsOpen = false;
                        CloseThis();
                        return;
                    }
                    else if (ret == GetJsonFromHtmlType.ERROR_Unknown)
                    {
                        UpdateProgressBar("解析数据发生错误2, 抱歉, 此功能暂时不能再次使用.", 0, 0, true);
                        MessageBox.Show("解析数据发生错误2, 抱歉, 此功能暂时不能再次使用.");
                        Global.CheckItemListIsOpen = false;
                        CloseThis();
                        return;
                    }
                    else if (ret == GetJsonFromHtmlType.ERROR_Ok)
                    {
                        // Only ERROR_Ok leaves the loop by break. The other codes either wait and
                        // loop again or return.
                        break;
                    }
                    else
                    {
                        UpdateProgressBar("解析数据发生错误3, 抱歉, 此功能暂时不能再次使用.", 0, 0, true);
                        MessageBox.Show("解析数据发生错误3, 抱歉, 此功能暂时不能再次使用.");
                        Global.CheckItemListIsOpen = false;
                        CloseThis();
                        return;
                    }
                }
                // A five-second countdown with the bar at j of 5, before the bar is hidden.
                for (int j = 0; j < 5; j++)
                {
                    // Value j with maximum 5 moves the bar from 0 to 4 over the five one-second
                    // steps.
                    UpdateProgressBar("定向计划列表组合完成, 等待 " + (5 - j) + " 秒, 请勿在此界面操作.", j, 5, true);
                    System.Threading.Thread.Sleep(1000);
                }
                // The -3, -3 pair re-enables button3, and false hides the bar.
                UpdateProgressBar("{0:0.0%}", -3, -3, false);
            })
            { IsBackground = true }.Start();
        }
        #endregion

        #region 核心方法 针对ID方式

        /// <summary>
        /// 根据ItemId检查最高佣金比例
        /// </summary>
        /// <param name="itemId">商品Id</param>
        /// <param name="helper">输出Helper</param>
        /// <param name="hrn">输出状态</param>
        /// <returns></returns>
        private string CheckItemFromID(string itemId, CheckItemListHelper helper, out GetJsonFromHtmlType hrn)
        {
            // A null return with hrn still ERROR_Ok means the search page lacked tkCommonRate.
            // CheckHelper then returns ERROR_Ok with no rates set, so CurProportion stays null,
            // and that is what ExportErrorLink selects.
            hrn = GetJsonFromHtmlType.ERROR_Ok;
            // Any exception in the request or in the checks is logged and reported as
            // ERROR_HtmlError, which button4_Click treats as fatal and answers by closing the
            // form.
            try
            {
                if (!string.IsNullOrEmpty(itemId))
                {
                    // The query is built from helper.ItemId. The itemId argument only decides
                    // whether the request is made.
                    string strUrl = "http://pub.alimama.com/items/search.json?" +
                        "q=https%3A%2F%2Fitem.taobao.com%2Fitem.htm%3Fid%3D" +
                        helper.ItemId + "&_t=" + HttpHelper.Get13longtime +
                        "&toPage=1&auctionTag=&perPageSize=50";
                    // The search request carries the logged-in user's cookies and asks for the
                    // first page of up to 50 results.
                    HttpResult res = HttpHelper.GetHtml(new HttpItem
                    {
                        Cookie = HttpHelper.CookieCollectionToStrCookie(CookieManager.Instance.CurrUser.AlimamaCookiesStr),
                        URL = strUrl
                    });
                    ///检查html
                    /// 
                    if (string.IsNullOrEmpty(res.Html))
                    {
                        helper.CheckState = "页面无法访问";
                        hrn = GetJsonFromHtmlType.ERROR_NotHtml;
                        return null;
                    }
                    if (res.Html.IndexOf("tkCommonRate") > -1)
                    {
                        return Check_tkCommonRate(res.Html, helper, out hrn);
                    }
                }
            }
            catch (Exception ex)
            {
                ELTENIA.Loger.Instance.Error("catch - get items infomation from button2_Click", ex);
                hrn = GetJsonFromHtmlType.ERROR_HtmlError;
            }
            return null;
        }

        /// <summary>
        /// Returns the raw tkCommonRate text only after title, price, picture and the stock page have
        /// all been read. Fields written before a failing step stay on the helper.
        /// </summary>
        private string Check_tkCommonRate(string html, CheckItemListHelper helper,out GetJsonFromHtmlType hgr)
        {
            hgr = GetJsonFromHtmlType.ERROR_Ok;
            string commonRate = null;
            #region 佣金
            // Each field is read in its own try block, so a failure reports ERROR_HtmlJsonError
            // and stops the reads that follow it.
            try
            {
                commonRate = CookieManager.Instance.GetJsonValue("CheckItemFromID",
                    html, "\"tkCommonRate\":", null, false);
            }
            catch (Exception ct1)
            {
                Trace.Assert(false, "catch- GetJsonValue(CheckItemFromID)\r\n" + ct1.Message);//出现异常
                hgr = GetJsonFromHtmlType.ERROR_HtmlJsonError;
                return null;
            }
            #endregion
            #region 标题

            try
            {
                helper.Title = CookieManager.Instance.GetJsonValue("get title", html, "\"title\":", null, true);
            }
            catch (Exception ecp)
            {
                ELTENIA.Loger.Instance.Error("catch- get title from button2_Click", ecp);
                hgr = GetJsonFromHtmlType.ERROR_HtmlJsonError;
                return null;
            }
            #endregion
            #region 价格
            try
            {
                helper.Price = CookieManager.Instance.GetJsonValue("get price", html, "\"zkPrice\":", null, false);
            }
            catch (Exception ecp)
            {
                ELTENIA.Loger.Instance.Error("catch- get price from button2_Click", ecp);
                hgr = GetJsonFromHtmlType.ERROR_HtmlJsonError;
                return null;
            }
            #endregion
            #region 图片
            try
            {
                string img = CookieManager.Instance.GetJsonValue("get img", html, "\"pictUrl\":", null, true);
                // The "_80x80" suffix requests the small picture that fits the 80-pixel rows set
                // in SkinDataUpdate.
                helper.Pic = HttpDown.DownloadImageToStream(img + "_80x80");
            }
            catch (Exception ecp)
            {
                ELTENIA.Loger.Instance.Error("catch- get img from button2_Click", ecp);
                hgr = GetJsonFromHtmlType.ERROR_HtmlJsonError;
                return null;
            }
            #endregion

            #region 库存
            //库存

            string _str = HttpHelper.GetHtml(new HttpItem()
            {
                URL = "https://detailskip.taobao.com/service/getData/1/p1/item/detail/sib.htm?itemId=" + helper.ItemId +
                    "&modules=dynStock,qrcode,viewer,price,duty,xmpPromotion,delivery,activity,fqg,zjys,couponActivity,originalPrice,tradeContract",
                Referer = "https://item.taobao.com/item.htm?id=" + helper.ItemId
            }).Html;
            // An empty stock page returns ERROR_NotHtml, which button4_Click retries after a wait
            // rather than skipping. A page without sellableQuantity leaves the stock empty.
            if (string.IsNullOrEmpty(_str))
            {
                hgr = GetJsonFromHtmlType.ERROR_NotHtml;
                return null;
            }
            else if (_str.IndexOf("rgv587_flag") != -1)
            {
                // The stock page is checked for the same marker as the campaign requests, and a
                // hit returns ERROR_CheckCode, which makes the caller wait and retry.
                hgr = GetJsonFromHtmlType.ERROR_CheckCode;
                return null;
            }
            else if (_str.IndexOf("\"sellableQuantity\":") != -1)
            {
                try
                {
                    // The stock is kept as text. UpdateSkinDataView converts it to a number only
                    // when it chooses the row icon.
                    helper.SellableQuantity = CookieManager.Instance.GetJsonValue("get sellableQuantity", _str, "\"sellableQuantity\":", null, false);
                    hgr = GetJsonFromHtmlType.ERROR_Ok;
                    return commonRate; //出成功
                }
                catch (Exception es)
                {
                    ELTENIA.Loger.Instance.Error("catch- get sellableQuantity from button2_Click", es);
                    hgr = GetJsonFromHtmlType.ERROR_HtmlJsonError;
                    return null;
                }
            }
            // A stock page with neither the marker nor sellableQuantity still succeeds, but the
            // empty stock later gives the row the error icon.
            hgr = GetJsonFromHtmlType.ERROR_Ok;
            return commonRate;
            #endregion
        }
        #endregion

        #region 导入Excel
        /// <summary>
        /// Lets the user pick a workbook with an .xlsx or .xls filter and reads every sheet through
        /// GetExcelData, but only if the chosen file exists.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            OpenFileDialog opD = new OpenFileDialog();
            opD.AddExtension = false;
            opD.Title = "打开文件";
            opD.Filter = "Excel(*.xlsx)|*.xlsx|Excel(*.xls)|*.xls";
            if (opD.ShowDialog().Equals(DialogResult.OK))//如果打开指定文件夹成功的话  
            {
                string filepath = opD.FileName;//获取文件路径  
                if (File.Exists(filepath))
                {
                    GetExcelData(filepath);
                }
            }
        }
        /// <summary>
        /// Lists the names in the TABLE_NAME column of the OLE DB table schema for the open
        /// connection. GetExcelData then selects each name inside brackets.
        /// </summary>
        private List<string> SearchTabName(OleDbConnection cn)//获取Excel中所以工作表的名称
        {
            List<string> tablename = new List<string>();
            try
            {
                DataTable schemaTable = cn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                foreach (DataRow dataRow in schemaTable.Rows)
                {
                    tablename.Add(dataRow["TABLE_NAME"].ToString());
                }
                return tablename;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (tablename.Count == 0)
                {
                    tablename = null;
                }
            }
        }
        /// <summary>
        /// Chooses the Jet provider string for .xls and the ACE provider string for any other
        /// extension. It then opens one connection and reads each sheet into its own DataTable
        /// keyed by sheet name. A path without an extension returns null, and any failure to open
        /// or read shows a message and returns null.
        /// </summary>
        private Dictionary<string, DataTable> GetExcelData(string path)
        {
            Dictionary<string, DataTable> dc = new Dictionary<string, DataTable>();
            string dataSource;
            try
            {
                string extName = System.IO.Path.GetExtension(path);
                if (string.IsNullOrEmpty(extName))
                {
                    return null;
                }
                // The comparison is exact and case-sensitive, so ".XLS" takes the ACE branch.
                if (extName == ".xls")
                {
                    // HDR=YES reads the first row as column names. IMEX=1 reads mixed-type columns
                    // as text.
                    dataSource = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + path +
                       @";;Extended Properties=""Excel 8.0;HDR=YES;IMEX=1""%";
                }
                else
                {
                    dataSource = @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + path +
                       @";;Extended Properties=""Excel 12.0;HDR=YES;IMEX=1""%";
                }
            }
            catch
            {
                MessageBox.Show("不是excel文件.");
                return null;
            }

            #region 获取连接信息

            /* "Microsoft.Jet.OLEDB.4.0" 对应于 Excel 97-2003，
              * 而 "Microsoft.ACE.OLEDB.12.0" 则对应于 Excel 2007 及以上
              */
            OleDbConnection connEXCEL = null;
            try
            {
                // The connection is closed in the finally block on success and on failure alike.
                connEXCEL = new OleDbConnection(dataSource);
                connEXCEL.Open();
                List<string> tname = SearchTabName(connEXCEL);
                foreach (string name in tname)
                {
                    // Doubling "]" keeps a sheet name that contains "]" valid inside the bracketed
                    // identifier.
                    OleDbDataAdapter cmdEXCEL = new OleDbDataAdapter(" SELECT * FROM [" + name.Replace("]", "]]") + "]", connEXCEL);
                    DataSet ds = new DataSet();
                    // Fill reads every row of the sheet into a new table in the DataSet.
                    cmdEXCEL.Fill(ds);//将选定的行填充到dataset中
                    if (ds == null || ds.Tables.Count <= 0)
                    {
                        MessageBox.Show("无法打开 " + name + "表");
                    }
                    else
                    {
                        DataTable dt = null;
                        // When sheet names repeat, the first table is kept.
                        if (!dc.TryGetValue(name, out dt))
                        {
                            dc.Add(name, ds.Tables[0]);
                        }
                    }
                }

                return dc;
            }
            catch (Exception ert)
            {
                MessageBox.Show("无法访问此文件.错误信息: " + ert.Message);
                return null;
            }
            finally
            {
                if (connEXCEL != null)
                    connEXCEL.Close();
            }
            #endregion
        }
        #endregion

        private void MatchLinker(string linkes)
        {
            // With text that contains no URL, nothing is added, and SkinDataUpdate leaves the grid
            // unbound.
            skinDataGridView1.DataSource = null;
            try
            {
                // Each URL found in the pasted text becomes one row with the placeholder picture.
                // The grid is rebound after every link.
                Regex reg = new Regex(@"(?<url>http(s)?://([\w-]+\.)+[\w-]+(/[\w- ./?%&#!=]*)?)");
                foreach (Match item in reg.Matches(linkes))
                {
                    string url1 = item.Result("${url}");
                    CheckItemListHelper helper = new CheckItemListHelper();
                    // A link with no recognisable id still becomes a row. CheckHelper later marks
                    // it with ERROR_NotItemID.
                    helper.ItemId = GetItemIdFromUrl(url1);
                    helper.ItemUrl = url1;
                    helper.Pic = PicNormal;
                    helper.PicTitle = PicNormal;
                    lc.Add(helper);
                    SkinDataUpdate();
                }
            }
            catch (Exception es)
            {
                ELTENIA.Loger.Instance.Error("catch- 一键检测,分析链接失败", es);
            }
        }

        /// <summary>
        /// 导入淘宝链接
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button3_Click(object sender, EventArgs e)
        {
            // Shows the check button when the text holds an id link. The lines below also show it
            // for any non-empty text.
            if (textBox1.Text.IndexOf("id=") != -1 && textBox1.Text.IndexOf("http") != -1)
            {
                button4.Visible = true;
            }
            // lc is emptied before the empty-text check, so each import replaces the previous rows
            // instead of adding to them.
            lc.Clear();
            if (string.IsNullOrEmpty(textBox1.Text))
            {
                MessageBox.Show("文本框无内容");
                return;
            }
            button4.Visible = true;
            // Import stays disabled until UpdateSkinDataView re-enables it after a check run.
            button3.Enabled = false;

            MatchLinker(textBox1.Text);
        }

        private void button4_Click(object sender, EventArgs e)
        {
            // The text box stays locked until UpdateSkinDataView clears it and enables it again.
            textBox1.Enabled = false;

            skinProgressBar1.Visible = true;
            // The maximum is the link count. Only the -1 updates, made once per dequeued link,
            // advance the bar. The retry messages pass -2, which leaves the value alone.
            skinProgressBar1.Maximum = lc.Count;
            skinProgressBar1.Value = 0;
            new System.Threading.Thread(() =>
             {
                 // The queue holds the same helper objects as lc, so results are written into the
                 // grid's rows in place. The grid is only rebound once, at the end.
                 Queue<CheckItemListHelper> helpers = new Queue<CheckItemListHelper>();
                 foreach (var item in lc)
                 {
                     helpers.Enqueue(item);
                 }
                 int icount = 0;


                 // Each pass handles the helper at the front of the queue. Peek keeps it in place,
                 // so the captcha and empty-page cases retry the same link after their wait, with
                 // no limit. Only the dequeuing cases move the queue on.
                 while (helpers.Count > 0)
                 {
                     CheckItemListHelper helper = helpers.Peek();
                     GetJsonFromHtmlType ret = CheckHelper(helper);
                     switch (ret)
                     {
                         case GetJsonFromHtmlType.ERROR_CheckCode://遇到验证码
                             helper.CheckState = "需要验证码";
                             // Next(1, 6) yields 1 to 5, so the wait is 1 to 5 whole minutes and
                             // the message counts down. For example, 3 shows 3, 2, 1.
                             icount = (new Random()).Next(1, 6);
                             for (int j = 0; j < icount; j++)
                             {
                                 UpdateProgressBar("完成 {0:0.0%} - 访问频繁出现验证码, 等待 " + (icount - j) + " 分钟后进行重试.", -2, -2, true);
                                 System.Threading.Thread.Sleep(1000 * 60);
                             }
                             break;
                         case GetJsonFromHtmlType.ERROR_NotHtml:
                             helper.CheckState = "页面返回空";
                             // Next(1, 4) gives a 1 to 3 minute wait for an empty page.
                             icount = (new Random()).Next(1, 4);
                             for (int j = 0; j < icount; j++)
                             {
                                 UpdateProgressBar("完成 {0:0.0%} - 页面返回空, 等待 " + (icount - j) + " 分钟后进行重试.", -2, -2, true);
                                 System.Threading.Thread.Sleep(1000 * 60);
                             }
                             break;
                         case GetJsonFromHtmlType.ERROR_NotItemID:
                             helper.CheckState = "商品ID不正确";
                             helpers.Dequeue();
                             // The estimate uses one second per remaining link, matching the
                             // one-second sleep after each finished link.
                             UpdateProgressBar("完成 {0:0.0%} - 预计将在 " + helpers.Count + " 秒内完成任务.", -1, -1, true);
                             System.Threading.Thread.Sleep(1000);
                             break;
                         case GetJsonFromHtmlType.ERROR_Ok:
                             helper.CheckState = "正常";
                             helpers.Dequeue();
                             UpdateProgressBar("完成 {0:0.0%} - 预计将在 " + helpers.Count + " 秒内完成任务.", -1, -1, true);
                             System.Threading.Thread.Sleep(1000);
                             break;
                         case GetJsonFromHtmlType.ERROR_NotFoundItem:
                             // CheckHelper has already written the not-found reason into
                             // CheckState, so it is kept here.
                             helpers.Dequeue();
                             UpdateProgressBar("完成 {0:0.0%} - 预计将在 " + helpers.Count + " 秒内完成任务.", -1, -1, true);
                             System.Threading.Thread.Sleep(1000);
                             break;
                         case GetJsonFromHtmlType.ERROR_PlanLinkNotFound:
                             // Waits a random 1 to 10 seconds before the usual one-second pause.
                             System.Threading.Thread.Sleep((new Random()).Next(1, 11) * 1000);
                             helper.CheckState = "商品链接被隐藏";
                             helpers.Dequeue();
                             UpdateProgressBar("完成 {0:0.0%} - 预计将在 " + helpers.Count + " 秒内完成任务.", -1, -1, true);
                             System.Threading.Thread.Sleep(1000);
                             break;
                         // Each fatal code closes the form from the worker. UpdateSkinDataView is
                         // never reached, so the grid keeps its last binding.
                         case GetJsonFromHtmlType.ERROR_HtmlError:
                             helper.CheckState = "未知错误1";
                             UpdateProgressBar("完成 {0:0.0%} - 遇到紧急情况: 未知错误2, 当前功能无法正常使用.", -1, -1, true);
                             MessageBox.Show("未知错误1, 无法完成后续操作");
                             CloseThis();
                             return;
                         case GetJsonFromHtmlType.ERROR_HtmlJsonError:
                             helper.CheckState = "未知错误2";
                             UpdateProgressBar("完成 {0:0.0%} - 遇到紧急情况: 未知错误2, 当前功能无法正常使用.", -1, -1, true);
                             MessageBox.Show("未知错误2, 无法完成后续操作");
                             CloseThis();
                             return;
                         case GetJsonFromHtmlType.ERROR_Unknown:
                             helper.CheckState = "未知错误3";
                             UpdateProgressBar("完成 {0:0.0%} - 遇到紧急情况: 未知错误2, 当前功能无法正常使用.", -1, -1, true);
                             MessageBox.Show("未知错误3, 无法完成后续操作");
                             CloseThis();
                             return;
                         default:
                             helper.CheckState = "未知错误4";
                             UpdateProgressBar("完成 {0:0.0%} - 遇到紧急情况: 未知错误2, 当前功能无法正常使用.", -1, -1, true);
                             MessageBox.Show("未知错误4, 无法完成后续操作");
                             CloseThis();
                             return;
                     }
                 }
                 //更新dataGrid
                 UpdateSkinDataView();
             })
            { IsBackground = true }.Start();
        }

        /// <summary>
        /// Called from the workers on fatal codes. It re-enters itself through Invoke so that Close
        /// runs on the UI thread.
        /// </summary>
        private void CloseThis()
        {
            try
            {
                // Invoke blocks the worker until the form has closed on the UI thread. Any
                // exception here is swallowed, for example one thrown when the form is already
                // disposed.
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        CloseThis();
                    }));
                }
                else
                {
                    Close();
                }
            }
            catch { }
        }

        /// <summary>
        /// Sentinel values: a cur_value of -1 adds one, -2 leaves the value, and anything else sets
        /// it. A max_value of -1 or -2 leaves the maximum. The pair -3, -3 re-enables button3 and
        /// only sets visibility, ignoring title. This method is callable from any thread.
        /// </summary>
        private void UpdateProgressBar(string title, int cur_value = -1, int max_value = -1, bool bopen = true)
        {
            try
            {
                // Re-enters on the UI thread, because the bar is updated from the worker threads.
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        UpdateProgressBar(title, cur_value, max_value, bopen);
                    }));
                }
                else
                {
                    // Ends the start-up phase begun in Run, which disabled button3.
                    if (cur_value == -3 && max_value == -3)
                    {
                        button3.Enabled = true;
                        skinProgressBar1.Visible = bopen;
                    }
                    else
                    {
                        if (cur_value == -1)
                        {
                            skinProgressBar1.Value += 1;
                        }
                        else if (cur_value == -2)
                        { }
                        else
                        {
                            skinProgressBar1.Value = cur_value;
                        }
                        if (max_value == -1 || max_value == -2)
                        { }
                        else
                        {
                            skinProgressBar1.Maximum = max_value;
                        }
                        skinProgressBar1.Visible = bopen;
                        // The title doubles as the bar's format string. "{0:0.0%}" in it is filled
                        // with the progress ratio.
                        skinProgressBar1.FormatString = title;
                        skinProgressBar1.Refresh();
                    }
                }
            }
            catch { }
        }

        private void UpdateSkinDataView()
        {
            try
            {
                // Runs on the UI thread after the worker's queue is empty. It rebinds the grid,
                // then sets each row's state icon.
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        UpdateSkinDataView();
                    }));
                }
                else
                {
                    // Hides the bar that button4_Click showed and rebinds the grid before the
                    // icons are recomputed.
                    skinProgressBar1.Visible = false;
                    this.SkinDataUpdate();
                    // Clearing the text also fires TextChanged, which hides the check button until
                    // the next import.
                    textBox1.Text = "";
                    textBox1.Enabled = true;
                    button3.Enabled = true;
                    //更新状态

                    foreach (CheckItemListHelper item in lc)
                    {
                        if (!string.IsNullOrEmpty(item.SellableQuantity))
                        {
                            // Stock below 200, or no stock value, gives the error icon. A higher
                            // maximum than current rate then forces the error icon whatever the
                            // stock. For example, stock 500, maximum 30 and current 20 shows the
                            // error icon. A non-numeric quantity throws, and the empty catch ends
                            // the pass, leaving the later rows' icons as they were.
                            if (Convert.ToInt64(item.SellableQuantity) < 200)
                            {
                                item.PicTitle = PicError;
                            }
                            else
                            {
                                item.PicTitle = PicOk;
                            }
                        }
                        else
                        {
                            item.PicTitle = PicError;
                        }
                        if (item.DMaxProportion > item.DCurProportion)
                        {
                            item.PicTitle = PicError;
                        }
                    }

                }
            }
            catch
            {

            }
        }

        private void ExportErrorLink()//导出有错误的链接
        {
            // Collects one URL per line for every row without a current rate, including rows whose
            // id could not be found.
            string result = "";
            foreach (CheckItemListHelper item in lc)
            {
                // A null CurProportion marks a row that never received a rate.
                if (item.CurProportion == null)
                {
                    result += item.ItemUrl + "\r\n";
                }
            }
            // Overwrites test1.txt in the current working directory on every export.
            File.WriteAllText("test1.txt", result, Encoding.ASCII);
        }
        /// <summary>
        /// Wired to button1's Click in InitializeComponent. button1 is the button that is hidden in
        /// the constructor.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e)
        {
            ExportErrorLink();
        }

        private void skinDataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (lc.Count == 0)
            {
                return;
            }
            // RowIndex is -1 when the header is double-clicked.
            if (e.RowIndex >= lc.Count || e.RowIndex < 0)
            {
                return;
            }
            // Opens the row's link with the system's default handler.
            Process.Start(lc[e.RowIndex].ItemUrl);
        }

        /// <summary>
        /// components is never assigned by InitializeComponent, so only the base disposal runs,
        /// which disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Lays out the window: a fixed top pane holds the link label, a red notice and the
        /// multiline link box beside the import, check and export buttons. Below it sits the grid
        /// with the progress bar laid over it. It also wires the three button clicks and the grid
        /// double-click. The row height of 256 set here is replaced by 80 in SkinDataUpdate.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckItemList));
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.skinProgressBar1 = new CCWin.SkinControl.SkinProgressBar();
            this.skinDataGridView1 = new CCWin.SkinControl.SkinDataGridView();
            this.panel1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.skinDataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.splitContainer1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(800, 572);
            this.panel1.TabIndex = 0;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            this.splitContainer1.Panel2.Controls.Add(this.skinProgressBar1);
            this.splitContainer1.Panel2.Controls.Add(this.skinDataGridView1);
            this.splitContainer1.Size = new System.Drawing.Size(800, 572);
            this.splitContainer1.SplitterDistance = 156;
            this.splitContainer1.TabIndex = 0;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Panel1.Controls.Add(this.tableLayoutPanel1);
            this.splitContainer2.Panel2.Controls.Add(this.button1);
            this.splitContainer2.Panel2.Controls.Add(this.button4);
            this.splitContainer2.Panel2.Controls.Add(this.button3);
            this.splitContainer2.Size = new System.Drawing.Size(800, 156);
            this.splitContainer2.SplitterDistance = 666;
            this.splitContainer2.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.textBox1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.splitContainer3, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 53F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(666, 156);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // textBox1
            // 
            this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox1.Location = new System.Drawing.Point(3, 56);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(660, 97);
            this.textBox1.TabIndex = 0;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(3, 3);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Panel1.Controls.Add(this.label1);
            this.splitContainer3.Panel2.Controls.Add(this.label2);
            this.splitContainer3.Size = new System.Drawing.Size(660, 47);
            this.splitContainer3.SplitterDistance = 90;
            this.splitContainer3.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(3, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(78, 21);
            this.label1.TabIndex = 0;
            this.label1.Text = "商品链接:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Location = new System.Drawing.Point(6, 2);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(506, 40);
            this.label2.TabIndex = 0;
            this.label2.Text = "注:  此功能与直播间功能有冲突, 使用此功能后可能导致无法正常使用直播间功能.\r\n如果遇到此情况, 请重启软件或退出当前帐号重新登录即可.";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(16, 111);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(111, 41);
            this.button1.TabIndex = 2;
            this.button1.Text = "导出有错误的链接";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(16, 82);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(75, 23);
            this.button4.TabIndex = 1;
            this.button4.Text = "自动检测";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(16, 33);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(75, 23);
            this.button3.TabIndex = 0;
            this.button3.Text = "导入链接";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // skinProgressBar1
            // 
            this.skinProgressBar1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.skinProgressBar1.Back = null;
            this.skinProgressBar1.BackColor = System.Drawing.Color.Transparent;
            this.skinProgressBar1.BarBack = null;
            this.skinProgressBar1.BarRadiusStyle = CCWin.SkinClass.RoundStyle.All;
            this.skinProgressBar1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.skinProgressBar1.ForeColor = System.Drawing.Color.Red;
            this.skinProgressBar1.FormatString = "正在解析数据,当前进度: [ {0:0.0%} ] 请耐心等候.";
            this.skinProgressBar1.Location = new System.Drawing.Point(123, 169);
            this.skinProgressBar1.Name = "skinProgressBar1";
            this.skinProgressBar1.RadiusStyle = CCWin.SkinClass.RoundStyle.All;
            this.skinProgressBar1.Size = new System.Drawing.Size(561, 51);
            this.skinProgressBar1.TabIndex = 1;
            // 
            // skinDataGridView1
            // 
            this.skinDataGridView1.AllowUserToAddRows = false;
            this.skinDataGridView1.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(246)))), ((int)(((byte)(253)))));
            this.skinDataGridView1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.skinDataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.skinDataGridView1.BackgroundColor = System.Drawing.SystemColors.Window;
            this.skinDataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.skinDataGridView1.ColumnFont = null;
            this.skinDataGridView1.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(246)))), ((int)(((byte)(239)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.skinDataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.skinDataGridView1.ColumnHeadersHeight = 26;
            this.skinDataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.skinDataGridView1.ColumnSelectForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(188)))), ((int)(((byte)(240)))));
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.skinDataGridView1.DefaultCellStyle = dataGridViewCellStyle3;
            this.skinDataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.skinDataGridView1.EnableHeadersVisualStyles = false;
            this.skinDataGridView1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.skinDataGridView1.GridColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.skinDataGridView1.HeadFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.skinDataGridView1.HeadSelectForeColor = System.Drawing.SystemColors.HighlightText;
            this.skinDataGridView1.Location = new System.Drawing.Point(0, 0);
            this.skinDataGridView1.Name = "skinDataGridView1";
            this.skinDataGridView1.ReadOnly = true;
            this.skinDataGridView1.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.skinDataGridView1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.skinDataGridView1.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.skinDataGridView1.RowTemplate.Height = 256;
            this.skinDataGridView1.Size = new System.Drawing.Size(800, 412);
            this.skinDataGridView1.TabIndex = 0;
            this.skinDataGridView1.TitleBack = null;
            this.skinDataGridView1.TitleBackColorBegin = System.Drawing.Color.White;
            this.skinDataGridView1.TitleBackColorEnd = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(196)))), ((int)(((byte)(242)))));
            this.skinDataGridView1.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.skinDataGridView1_CellDoubleClick);
            // 
            // CheckItemList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 572);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CheckItemList";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "检查商品最高佣金";
            this.panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel1.PerformLayout();
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.Panel2.PerformLayout();
            this.splitContainer3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.skinDataGridView1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
