using System.Collections.Generic;
using System.Windows.Forms;
using BELSAVEL.CheckItems;

namespace BELSAVEL
{
    public static class Global
    {
        /// <summary>
        /// 选择的角色
        /// </summary>
        public static UserType userType;
        /// <summary>
        /// 联盟页面的浏览器, 可以为 null
        /// </summary>
        public static WebBrowser Wb;
        /// <summary>
        /// 卖家 id 到参加的定向计划商品
        /// </summary>
        public static Dictionary<ulong, List<CheckItem_ItemAndPlan>> SellerAndItemD = new Dictionary<ulong, List<CheckItem_ItemAndPlan>>();
        /// <summary>
        /// 计划 id 到计划的商品页
        /// </summary>
        public static Dictionary<ulong, PlanAndItem> PlanAndItemD = new Dictionary<ulong, PlanAndItem>();
        /// <summary>
        /// 检查商品最高佣金的窗口是否打开
        /// </summary>
        public static bool CheckItemListIsOpen;
    }
}
