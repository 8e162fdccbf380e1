/*
 * Fetches the current user's live room list with one GET that carries the session cookies, and
 * turns the reply into a JsonLiveList. The reply is first sorted by whether its raw text contains
 * both "success" and "msgInfo". Only then is it reformatted with FormatJson and deserialized, and
 * the model, its data and a success flag equal to the string "true" are all required. Every
 * failure is logged with a stack marker, several also raise an error dialog, and the method
 * returns null, so callers need only test the return value.
 */
using DotnetSpider;
using DotnetSpider.Core.HttpHelpers;
using Newtonsoft.Json;
using System;
using System.Windows.Forms;
using ELTENIA;

namespace BELSAVEL
{
    public static class LiveRooms
    {
        /// <summary>
        /// 取直播间列表
        /// </summary>
        /// <param name="source_json">成功时返回原始json</param>
        /// <returns></returns>
        public static JsonLiveList GetJsonLiveList(out string source_json)
        {
            // Cleared first so every null return leaves it empty; it is set only on success, to
            // the raw response rather than the formatted text.
            source_json = "";
            string err_str = "";
            // Without a current user or a LiveUserUid, the request is never sent.
            SoftUser user = CookieManager.Instance.CurrUser;
            if (user == null)
            {
                err_str = "Error - CurrUser is null at GetJsonLiveList\r\nstack-" + CusStackTrace.GetStackTraceModelName();
                Loger.Instance.Error(err_str);
                return null;
            }
            if (string.IsNullOrEmpty(user.LiveUserUid))
            {
                err_str = "Error - LiveUserUid is null or empty at GetJsonLiveList\r\nstack-" + CusStackTrace.GetStackTraceModelName();
                Loger.Instance.Error(err_str);
                return null;
            }
            // Only the first page is requested, sized by the user's LiveListPageSize, so rooms
            // beyond that count are not returned.
            HttpResult html_liveList = HttpHelper.GetHtml(new HttpItem()
            {
                Method = "get",
                Referer = "https://liveplatform.taobao.com/live/liveList.htm",
                URL = "https://liveplatform.taobao.com/live/action.do?currentPage=1&pagesize=" + user.LiveListPageSize + "&api=get_live_list",
                Cookie = HttpHelper.CookieCollectionToStrCookie(),
            });
            // An empty body is only logged, with no dialog, and control falls through to the final
            // return null.
            if (string.IsNullOrEmpty(html_liveList.Html))
            {
                err_str = "Error - user " + user.LiveUserUid + " get html is null or empty at GetJsonLiveList\r\nlast get url-" + html_liveList.ResponseUri + "\r\ncode-" + html_liveList.StatusCodeNum + "\r\nstack-" + CusStackTrace.GetStackTraceModelName();
                Loger.Instance.Error(err_str);
            }
            else if (html_liveList.Html.IndexOf("success") == -1 && html_liveList.Html.IndexOf("msgInfo") == -1)
            {
                err_str = "Error - user " + user.LiveUserUid + " not found success and msginfo.\r\nhtml-" + html_liveList.Html + "\r\nstack-" + CusStackTrace.GetStackTraceModelName();
                Loger.Instance.Error(err_str);
            }
            else if (html_liveList.Html.IndexOf("success") != -1 && html_liveList.Html.IndexOf("msgInfo") != -1)
            {
                string text = html_liveList.Html.FormatJson();
                try
                {
                    var live_list_model = JsonConvert.DeserializeObject<JsonLiveList>(text);
                    // success is compared as the string "true"; any other value, including a
                    // missing one, shows msgInfo in a dialog and returns null.
                    if (live_list_model.success != "true")
                    {
                        err_str = "Error - user " + user.LiveUserUid + " get JsonLiveList error.\r\njson-" + text + "\r\nstack-" + CusStackTrace.GetStackTraceModelName();
                        Loger.Instance.Error(err_str);
                        MessageBox.Show("直播间列表获取失败1\r\n错误原因如下:\r\n" + live_list_model.msgInfo, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return null;
                    }
                    // Each missing level gets its own dialog number: 2 for model and 3 for data.
                    if (live_list_model.model == null)
                    {
                        err_str = "Error - user " + user.LiveUserUid + " get JsonLiveList error.\r\njson-" + text + "\r\nstack-" + CusStackTrace.GetStackTraceModelName();
                        Loger.Instance.Error(err_str);
                        MessageBox.Show("直播间列表获取失败2\r\n错误原因如下:\r\n" + live_list_model.msgInfo, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return null;
                    }
                    else if (live_list_model.model.data == null)
                    {
                        err_str = "Error - user " + user.LiveUserUid + " get JsonLiveList error.\r\njson-" + text + "\r\nstack-" + CusStackTrace.GetStackTraceModelName();
                        Loger.Instance.Error(err_str);
                        MessageBox.Show("直播间列表获取失败3\r\n错误原因如下:\r\n" + live_list_model.msgInfo, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return null;
                    }
                    else
                    {
                        source_json = html_liveList.Html;
                        return live_list_model;
                    }
                }
                catch (Exception catchError)
                {
                    // Any exception from deserialization or from the checks above is logged with
                    // the JSON, and control then falls through to the final return null.
                    err_str = "Catch - user " + user.LiveUserUid + " deserialize JsonLiveList error.\r\njson-" + text + "\r\nstack-" + CusStackTrace.GetStackTraceModelName();
                    Loger.Instance.Error(err_str, catchError);
                    MessageBox.Show("直播间列表获取失败, 详细原因已记录到日志.\r\n点确认按钮将联系客服", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                err_str = "Error - user " + user.LiveUserUid + " get JsonLiveList error.\r\nhtml-" + html_liveList.Html + "\r\nstack-" + CusStackTrace.GetStackTraceModelName();
                Loger.Instance.Error(err_str);
                MessageBox.Show("直播间列表获取失败, 详细原因已记录到日志.\r\n点确认按钮将联系客服", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
        }
    }
}
