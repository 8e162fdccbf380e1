namespace DotnetSpider
{
    public static class StringClassEx
    {
        /// <summary>
        /// 从 JSONP (如 mtopjsonp1({...})) 或 JSON 中取出 JSON 对象
        /// </summary>
        public static string FormatJson(this string str)
        {
            if (string.IsNullOrEmpty(str))
                return str;
            int start = str.IndexOf('{');
            int end = str.LastIndexOf('}');
            if (start < 0 || end < start)
                return str;
            return str.Substring(start, end - start + 1);
        }
    }
}
