/*
 * Property classes shaped like a live-room list response. JsonLiveList holds the status fields and
 * a JsonLiveListModel, whose data list has one JsonLiveListData per room. DisplayName and
 * Browsable decide which JsonLiveListData properties appear, and with what captions, when a list
 * of them is bound through TypeDescriptor, as in a WinForms grid. ReadLiveItemsData uses a room's
 * id and accountID to request its items.
 */
using System;  
using System.Collections.Generic;  
using System.ComponentModel;  
using DotnetSpider.Core.HttpHelpers;
using BELSAVEL;
using Newtonsoft.Json;
using ELTENIA;

namespace BELSAVEL
{
    /// <summary>
    /// Top-level response. success is a string, not a bool, so it holds whatever text value the
    /// response gives.
    /// </summary>
    public class JsonLiveList
    {
        public JsonLiveListHeaders headers { get; set; }
        public int httpStatusCode { get; set; }
        public JsonLiveListModel model { get; set; }
        public string msgCode { get; set; }
        public string msgInfo { get; set; }
        public string success { get; set; }
    }
    /// <summary>
    /// Holds the totalPV count that JsonLiveListData.extendsMap points to.
    /// </summary>
    public class JsonLiveListExtendsMap
    {
        public int totalPV { get; set; }
    }
    /// <summary>
    /// 单个直播间
    /// </summary>
    public class JsonLiveListData
    {
        /// <summary>
        /// The seven properties marked Browsable(true) are the only ones that bound views show,
        /// under these DisplayName captions. Properties marked false stay hidden from those views
        /// but can still be read and set in code.
        /// </summary>
        [DisplayName("直播序号")]
        [Browsable(true)]
	    public UInt64 liveColumnId { get; set; }
        /// <summary>
        /// 标题
        /// </summary>
        [DisplayName("直播名称")]
        [Browsable(true)]
	    public string title { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        [DisplayName("直播状态")]
        [Browsable(true)]
        public int roomStatus { get; set; }
        /// <summary>
        /// 视频状态
        /// </summary>
        [DisplayName("视频状态")]
        [Browsable(true)]
        public int videoStatus { get; set; }
        /// <summary>
        /// 直播开始时间戳
        /// </summary>
        [DisplayName("开始时间")]
        [Browsable(true)]
        public long startTime { get; set; }
        /// <summary>
        /// 直播结束时间戳
        /// </summary>
        [DisplayName("结束时间")]
        [Browsable(true)]
        public long endTime { get; set; }
        /// <summary>
        /// 直播时长
        /// </summary>
        [DisplayName("直播时长")]
        [Browsable(true)]
        public long timeLength { get; set; }

        /// <summary>
        /// 主播id
        /// </summary>
        [Browsable(false)]
        public long accountID { get; set; }
        /// <summary>
        /// Hidden properties are still filled when the object is populated; Browsable only affects
        /// display.
        /// </summary>
        [Browsable(false)]
        public long lcpsId { get; set; }
        [Browsable(false)]
        public string location { get; set; }
        [Browsable(false)]
        public string reason { get; set; }
        [Browsable(false)]
        public string bizCode { get; set; }
        [Browsable(false)]
        public int type { get; set; }
        [Browsable(false)]
        public bool landscape { get; set; }
        [Browsable(false)]
        public int liveChannelId { get; set; }
	    /// <summary>
	    /// ReadLiveItemsData sends this value as liveId and sends accountID as creatorId.
	    /// </summary>
	    [Browsable(false)]
        public UInt64 id { get; set; }
        [Browsable(false)]
        public bool free { get; set; }
        /// <summary>
        /// 封面图地址
        /// </summary>
        [Browsable(false)]
        public string coverImg { get; set; }
        [Browsable(false)]
        public string videoId { get; set; }
        [Browsable(false)]
        public int publishSource { get; set; }
        [Browsable(false)]
        public string share2Tmall { get; set; }
        [Browsable(false)]
        public bool replayClipped { get; set; }
        [Browsable(false)]
        public bool hasDataPermission { get; set; }
        /// <summary>
        /// 回放地址
        /// </summary>
        [Browsable(false)]
        public string replayUrl { get; set; }
        /// <summary>
        /// 话题
        /// </summary>
        [Browsable(false)]
	    public string topic { get; set; }
        /// <summary>
        /// 关键词
        /// </summary>
        [Browsable(false)]
        public string tags { get; set; }
        [Browsable(false)]
        public string nativeFeedDetailUrl { get; set; }
        [Browsable(false)]
        public int status { get; set; }
        [Browsable(false)]
        public string channelId { get; set; }
        [Browsable(false)]
        public int gameId { get; set; }
        [Browsable(false)]
        public int approval { get; set; }
        [Browsable(false)]
        public long appointmentTime { get; set; }
        [Browsable(false)]
        public int roomType { get; set; }
        /// <summary>
        /// Stays null when the response has no such object, so read totalPV only after a null
        /// check.
        /// </summary>
        [Browsable(false)]
        public JsonLiveListExtendsMap extendsMap { get; set; }
        [Browsable(false)]
        public bool useLcps { get; set; }
        [Browsable(false)]
        public string roomStatusIcon { get; set; }
    }
    /// <summary>
    /// Has no members, so whatever the headers object contains is not kept.
    /// </summary>
    public class JsonLiveListHeaders
    {
    }
    /// <summary>
    /// Wraps the room list along with the two permission flags.
    /// </summary>
    public class JsonLiveListModel
    {
        public bool enableLiveSegmentEdit { get; set; }
        public bool hasDataPermission { get; set; }
        /// <summary>
        /// Starts as an empty list, so it can be iterated even when the key is absent. A value set
        /// explicitly to null can still replace it.
        /// </summary>
        public List<JsonLiveListData> data { get; set; }=new List<JsonLiveListData>();
    }
    /// <summary>
    /// Request settings: whose rooms to list, and how many per page.
    /// </summary>
    public class LiveRoomsInit
    {


        /// <summary>
        /// 那个账号主播的
        /// </summary>
        public string uid { get; set; }
        /// <summary>
        /// 每页数量
        /// </summary>
        public int pagesize { get; set; } = 5;
        


    }
}
