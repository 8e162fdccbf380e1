using System.Collections.Concurrent;
using System.Reflection;
using System.Threading;
using BELSAVEL.ElteniaLink;
using ELTENIA;

namespace BELSAVEL
{
    /// <summary>
    /// 后台发送给服务器的记录: 按 func_Name 调用 CSend 的同名方法, 返回 -1 的记录稍后再发
    /// </summary>
    public static class Emergency
    {
        private static readonly BlockingCollection<eltenia_base> queue = new BlockingCollection<eltenia_base>();

        /// <summary>
        /// Runs on first use of Emergency. One background consumer thread, so records still queued
        /// are lost when the process exits.
        /// </summary>
        static Emergency()
        {
            new Thread(Run) { IsBackground = true }.Start();
        }

        public static void AddData(eltenia_base data)
        {
            queue.Add(data);
        }

        private static void Run()
        {
            foreach (eltenia_base data in queue.GetConsumingEnumerable())
            {
                MethodInfo method = typeof(CSend).GetMethod(data.func_Name ?? "");
                if (method == null)
                {
                    Loger.Instance.Error("Emergency: CSend 没有方法 " + data.func_Name);
                    continue;
                }
                // Starts at -1 so that a method which throws is retried, like one that returns -1.
                object r = -1;
                try
                {
                    // An instance method gets a fresh CSend on every call. It must take exactly
                    // one parameter that accepts the record.
                    r = method.Invoke(method.IsStatic ? null : new CSend(), new object[] { data });
                }
                catch (System.Exception e)
                {
                    Loger.Instance.Error("Emergency: " + data.func_Name, e);
                }
                // Only an int -1 retries. The 5 s sleep holds up every other queued record.
                if (r is int && (int)r == -1)
                {
                    Thread.Sleep(5000);
                    queue.Add(data);
                }
            }
        }
    }
}
