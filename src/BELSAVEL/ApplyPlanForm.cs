using System.Collections.Generic;

namespace BELSAVEL
{
    /// <summary>
    /// Holder for the JSON shapes of the joined-campaigns reply. Property names must match the
    /// response fields exactly, so renaming one silently leaves it unset after deserialization.
    /// </summary>
    public class ApplyPlanForm
    {
        /// <summary>
        /// joinedSpecialCampaigns.json 的回复
        /// </summary>
        public class GetExtensionDataRoot_First
        {
            public GetExtensionDataRoot_First_Data data { get; set; }
        }

        /// <summary>
        /// statusList and pagelist stay null when the reply lacks them, so callers must check
        /// before iterating.
        /// </summary>
        public class GetExtensionDataRoot_First_Data
        {
            public List<GetExtensionDataRoot_First_Data_StatusList> statusList { get; set; }
            public List<GetExtensionDataRoot_First_Data_Pagelist> pagelist { get; set; }
        }

        public class GetExtensionDataRoot_First_Data_StatusList
        {
            public string keycode { get; set; }
            public string keyname { get; set; }
        }

        public class GetExtensionDataRoot_First_Data_Pagelist
        {
            public long campaignId { get; set; }
            public long shopKeeperId { get; set; }
            public long oriMemberId { get; set; }
            public int status { get; set; }
            public string PlanStateName { get; set; }
        }
    }
}
