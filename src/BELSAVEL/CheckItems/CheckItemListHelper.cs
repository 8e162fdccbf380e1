using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace BELSAVEL.CheckItems
{
    /// <summary>
    /// 检查商品最高佣金的一行
    /// </summary>
    public class CheckItemListHelper
    {
        /// <summary>
        /// Properties marked Browsable(true) become grid columns headed by their DisplayName.
        /// Browsable(false) ones stay hidden but keep the item ID and the numeric forms of the two
        /// commission strings.
        /// </summary>
        [DisplayName("状态")]
        [Browsable(true)]
        public Image PicTitle { get; set; }
        [DisplayName("图片")]
        [Browsable(true)]
        public Image Pic { get; set; }
        [DisplayName("标题")]
        [Browsable(true)]
        public string Title { get; set; }
        [DisplayName("价格")]
        [Browsable(true)]
        public string Price { get; set; }
        [DisplayName("当前佣金")]
        [Browsable(true)]
        public string CurProportion { get; set; }
        [DisplayName("最高佣金")]
        [Browsable(true)]
        public string MaxProportion { get; set; }
        [DisplayName("库存")]
        [Browsable(true)]
        public string SellableQuantity { get; set; }
        [DisplayName("检查状态")]
        [Browsable(true)]
        public string CheckState { get; set; }
        [DisplayName("链接")]
        [Browsable(true)]
        public string ItemUrl { get; set; }
        [Browsable(false)]
        public string ItemId { get; set; }
        /// <summary>
        /// Numeric twins of CurProportion and MaxProportion. Nothing in this class keeps them in
        /// step with the strings, so whoever sets one must set the other.
        /// </summary>
        [Browsable(false)]
        public float DCurProportion { get; set; }
        [Browsable(false)]
        public float DMaxProportion { get; set; }
    }

    /// <summary>
    /// getCommonCampaignByItemId.json 的回复
    /// </summary>
    public class CheckItemListHelper_ApplyPlan_Header
    {
        public List<CheckItemListHelper_ApplyPlan_Content> data { get; set; }
    }

    public class CheckItemListHelper_ApplyPlan_Content
    {
        public string commissionRate { get; set; }
        /// <summary>
        /// Public field next to the string rate. Nothing here derives it from commissionRate, so
        /// callers must parse and store it themselves.
        /// </summary>
        public double dcommissionRate;
    }

    /// <summary>
    /// 参加的定向计划里的一个商品
    /// </summary>
    public class CheckItem_ItemAndPlan
    {
        public ulong campaignID { get; set; }
        public ulong userNumberid { get; set; }
        public PageList pageLists { get; set; }
        public int state { get; set; }
    }

    /// <summary>
    /// Pairs one joined campaign with every detail page fetched for it, one ItemHeader per page.
    /// </summary>
    public class PlanAndItem
    {
        public ApplyPlanForm.GetExtensionDataRoot_First_Data_Pagelist PlanInfo { get; set; }
        public List<ItemHeader> Items { get; set; }
    }

    /// <summary>
    /// merchandiseDetail.json 的回复
    /// </summary>
    public class ItemHeader
    {
        public ItemHeaderData data { get; set; }
    }

    public class ItemHeaderData
    {
        public ulong campaignID { get; set; }
        public List<PageList> pagelist { get; set; }
        public ItemPaginator paginator { get; set; }
    }

    public class ItemPaginator
    {
        /// <summary>
        /// Page count reported with a detail reply. Items of one plan can span several replies,
        /// which is why PlanAndItem keeps a list.
        /// </summary>
        public ulong pages { get; set; }
    }

    public class PageList
    {
        public ulong userNumberId { get; set; }
        public ulong auctionId { get; set; }
        public float commissionRatePercent { get; set; }
    }

    public class StaticCheckItemsToSave
    {
        /// <summary>
        /// Process-wide instance. ClearData puts both fields back to null and 0, which is the
        /// "nothing saved yet" state.
        /// </summary>
        public static StaticCheckItemsToSave Instance { get; } = new StaticCheckItemsToSave();
        public string FirstSaveFileVersion { get; set; }
        public long FirstSaveTime { get; set; }

        public void ClearData()
        {
            FirstSaveFileVersion = null;
            FirstSaveTime = 0;
        }
    }
}
