using System;
using System.Web;
using System.Net;

namespace DotnetSpider.Core.HttpHelpers
{
    /// <summary>
    /// POST的数据格式
    /// </summary>
    public enum PostDataType { 
     
        /// <summary>
        /// 字符串类型，这时编码Encoding可不填
        /// </summary>
        String,
        /// <summary>
        /// Byte类型，需要设置PostDataByte参数，Encoding可不填
        /// </summary>
        Byte,
        /// <summary>
        /// 传文件，PostData参数需要填写文件地址，Encoding可不填
        /// </summary>
        FilePath

    }

    /// <summary>
    /// Result的类型
    /// </summary>
    public enum ResultType
    {
        /// <summary>
        /// 表示只返回字符串类型，Html，Script，Json数据请选择这项
        /// </summary>
        String,

        /// <summary>
        /// Result.ResulitByte * 非字符串的Type
        /// 表示返回Byte[]的结果，可以通过Result.ResultByte获得，当下载网页为图片、文件时可以选择这个选项
        /// </summary>
        Byte,

        /// <summary>
        /// 表示会返回结果的Stream，通过Result.ResultStream获得，可以通过Result.ResultStream.Close() 来直接关闭流
        /// </summary>
        Stream
    }

    /// <summary>
    /// ResultCookie的类型
    /// </summary>
    public enum ResultCookieType
    {
        /// <summary>
        /// 会返回已字符格式表示的Cookie
        /// </summary>
        String,

        /// <summary>
        /// 会返回已CookieCollection表示的Cookie
        /// </summary>
        CookieCollection,

        /// <summary>
        /// 会返回已CookieContainer表示的Cookie
        /// </summary>
        CookieContainer
    }

    /// <summary>
    /// ResultStream的Stream类型
    /// </summary>
    public enum ResultStreamType
    {
        /// <summary>
        /// 表示会返回原始Response.GetResponseStram的流类型, 这时焦您自行用StreamReader读取流
        /// 可用ResourceHelper.AsyncStreamToString将Stream转换为String
        /// </summary>
        Text,
        /// <summary>
        /// 这个时候图片会返回一个System.Drawing.Bitmap的实例化对象，可以直接用Image.Save(Server.MapPath("/1.jpg"))方式将文件保存。
        /// </summary>
        Img
    }


    /// <summary>
    /// 执行完成后处理结果的委托方法
    /// </summary>
    /// <param name="item">参数是HttpResult, 这是Http执行完成返回的对象</param>
    public delegate void ResultHandler(HttpResult item);
}
