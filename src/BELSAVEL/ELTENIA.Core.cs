using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BELSAVEL
{
    public interface IGuid { string GetGuid(); }
    /// <summary>
    /// Values are implicit from 0, so Normal is the default. Reordering changes every stored
    /// number.
    /// </summary>
    public enum UserType
    {
        /// <summary>
        /// 普通买家
        /// </summary>
        Normal,
        /// <summary>
        /// 直播用户
        /// </summary>
        UserLive,
        /// <summary>
        /// 商家
        /// </summary>
        UserSeller,
    }
    /// <summary>
    /// V2200 is 0, so it is also the default value.
    /// </summary>
    public enum VerType
    {
        /// <summary>
        /// 版本 2200 的
        /// </summary>
        V2200,
    }
}
namespace BELSAVEL.ElteniaLink
{
    /// <summary>
    /// Values start at 1, so default(EEncodeType) is 0, which no member names.
    /// </summary>
    public enum EEncodeType
    {
        _1 = 1,
        _2 = 2,
        _3 = 3,
        _4 = 4,
        _5 = 5,
        _6 = 6,
        _7 = 7
    }
    /// <summary>
    /// Values are explicit and leave gaps at 9 to 12 and 16; the member _9 holds 8. A cast from an
    /// unlisted number gives a value no member names.
    /// </summary>
    public enum EFeatures
    {
        _1 = 1,
        _2 = 2,
        _3 = 3,
        _4 = 4,
        _5 = 5,
        _6 = 6,
        _7 = 7,
        /// <summary>
        /// 进入后台手机发货功能列表
        /// </summary>
        _9 = 8,

        /// <summary>
        /// 微信端提交订单IP
        /// </summary>
        _13 = 13,
        /// <summary>
        ///  产品计量单位
        /// </summary>
        _14 = 14,

        /// <summary>
        ///  产品订单自动发货
        /// </summary>
        _15 = 15,

        /// <summary>
        /// 代理访问
        /// </summary>
        _17 = 17,

        /// <summary>
        /// 订单自动确认流程
        /// </summary>
        _18 = 18,
        /// <summary>
        /// 采集时间
        /// </summary>
        _19 = 19,
        /// <summary>
        /// 申请时订单ID
        /// </summary>
        _20 = 20
    }
	/// <summary>
	/// 服务器返回的成功IP数量
	/// </summary>
	public enum ERecvWeixinOK
	{
		/// <summary>
		/// Each member's value equals its name, from 0 to 7.
		/// </summary>
		_0 = 0,
		_1 = 1,
		_2 = 2,
		_3 = 3,
		_4 = 4,
		_5 =5,
		_6 = 6,
		_7 = 7
	}
    /// <summary>
    /// 返回url json 
    /// </summary>
    public enum eltenia_url_return
    {
        /// <summary>
        /// 原始数据
        /// </summary>
        Normal,
        /// <summary>
        /// 捕获
        /// </summary>
        Catch,
        /// <summary>
        /// 搜索不到
        /// </summary>
        SearchError,

        /// <summary>
        /// Http发送错误  
        /// 200表示HTTP/1.0请求已经成功，可以进行数据传送
        /// </summary>
        HttpError,

        /// <summary>
        ///  没有返回值 ,JSonValue == null
        /// </summary>
        JsonNull
    }
}
namespace ELTENIA
{
    /// <summary>
    /// 读取 http_eltenia
    /// </summary>
    public enum TBHR_Items
    {
        /// <summary>
        /// Http 请求 Catch
        /// </summary>
        Catch,
        /// <summary>
        /// Http 请求 繁忙
        /// </summary>
        Often,
        /// <summary>
        /// Http 请求 验证
        /// </summary>
        CheckCode,
        /// <summary>
        /// Http 请求 Json 数据为 Null
        /// </summary>
        JsonLiveListDataNull,
        /// <summary>
        /// Http 请求 Json 数据 没有获得 _m_h5_tk
        /// </summary>
        m_h5_tk_null,

        /// <summary>
        /// 数据格式不能处理
        /// </summary>
        FormatChange,

        /// <summary>
        /// 没有取到卖家所有的商品
        /// </summary>
        SellerGoodsNull,

        /// <summary>
        /// Values come from position: these two are 7 and 8, and Normal is 9. Inserting a member
        /// above shifts them.
        /// </summary>
        GoodsDataNull,
        ListGoodsListNull,
        /// <summary>
        /// 正常
        /// </summary>
        Normal

    }
}
