namespace ELTENIA
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Text;

    /// <summary>
    /// 把日志追加到 Log\ 下按日期命名的文件
    /// </summary>
    internal class Loger : ILoger
    {
        private static readonly object locker = new object();
        public static Loger Instance { get; } = new Loger();

        public void Warn(string str, Object msg = null) { Write("WARN", str, msg); }
        public void Info(string str, Object msg = null) { Write("INFO", str, msg); }
        public void Debug(string str, Object msg = null) { Write("DEBUG", str, msg); }
        public void Error(string str, Object msg = null) { Write("ERROR", str, msg); }

        private void Write(string level, string str, Object msg)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + level + "] " + str
                + (msg == null ? "" : "\r\n" + msg) + "\r\n";
            try
            {
                lock (locker)
                {
                    if (!Directory.Exists("Log\\"))
                        Directory.CreateDirectory("Log\\");
                    File.AppendAllText("Log\\" + DateTime.Now.ToString("yyyyMMdd") + ".log", line, Encoding.UTF8);
                }
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }
    }

    internal static class CusStackTrace
    {
        /// <summary>
        /// 调用者的栈帧, 每行一个 "类型.方法"
        /// </summary>
        public static string GetStackTraceModelName()
        {
            StringBuilder sb = new StringBuilder();
            foreach (StackFrame f in new StackTrace(1).GetFrames() ?? new StackFrame[0])
            {
                var m = f.GetMethod();
                if (m != null)
                    sb.Append(m.DeclaringType == null ? "" : m.DeclaringType.FullName + ".").Append(m.Name).Append("\r\n");
            }
            return sb.ToString();
        }
    }
}
