using System.Drawing;
using System.IO;

namespace DotnetSpider.Core.HttpHelpers
{
    public static class HttpDown
    {
        /// <summary>
        /// 下载图片, 不能得到时返回 null
        /// </summary>
        public static Image DownloadImageToStream(string url)
        {
            HttpResult r = HttpHelper.GetHtml(new HttpItem { URL = url, ResultType = ResultType.Byte });
            if (r.StatusCodeNum != 200 || r.ResultByte == null || r.ResultByte.Length == 0)
                return null;
            try
            {
                return Image.FromStream(new MemoryStream(r.ResultByte));
            }
            catch (System.ArgumentException)
            {
                return null;
            }
        }

        public static void DownLoadFileToLocalFile(string url, string path)
        {
            HttpResult r = HttpHelper.GetHtml(new HttpItem { URL = url, ResultType = ResultType.Byte });
            if (r.StatusCodeNum == 200 && r.ResultByte != null)
                File.WriteAllBytes(path, r.ResultByte);
        }
    }
}
