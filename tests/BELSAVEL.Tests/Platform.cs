using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using DotnetSpider.Core.HttpHelpers;

namespace BELSAVEL.Tests
{
    /// <summary>Test helpers: a fresh working folder, sign-in through the stand-in, waiting, private fields.</summary>
    static class Platform
    {
        public static string StandIn = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("STUB_PORT") ?? "18080");

        public static void NewWorkingFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "belsavel-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            CookieManager.Instance = new CookieManager();
        }

        static CookieCollection Login(string url, string user, string password)
        {
            CookieManager.Instance.CurrUser.TaobaoCookiesStr = new CookieCollection();
            HttpHelper.GetHtml(new HttpItem
            {
                URL = url,
                Method = "post",
                Postdata = "username=" + HttpUtility.UrlEncode(user) + "&password=" + HttpUtility.UrlEncode(password),
            });
            return CookieManager.Instance.CurrUser.TaobaoCookiesStr;
        }

        /// <summary>Signs in on both sides, as stubs/signin does, in a new working folder.</summary>
        public static void SignIn(string user = "host1", string password = "pass1")
        {
            NewWorkingFolder();
            CookieCollection ali = Login("https://login.alimama.com/member/login.jhtml", user, password);
            CookieManager.Instance.CurrUser.TaobaoCookiesStr = Login("https://login.taobao.com/member/login.jhtml", user, password);
            CookieManager.Instance.CurrUser.AlimamaCookiesStr = ali;
            CookieManager.Instance.CurrUser.TbName = user;
        }

        /// <summary>Signs in and reads the account, as the start does after the role choice.</summary>
        public static void SignedInHost(string user = "host1", string password = "pass1")
        {
            SignIn(user, password);
            bool isChild = false;
            if (!CookieManager.Instance.KeepOnline() || !CookieManager.Instance.GetLiveUserInfomation(ref isChild))
                throw new InvalidOperationException("sign-in through the stand-in failed; run the tests with stubs/run.sh");
        }

        public static bool WaitFor(Func<bool> done, int seconds)
        {
            var sw = Stopwatch.StartNew();
            while (!done())
            {
                if (sw.Elapsed.TotalSeconds > seconds)
                    return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }
    }
}
