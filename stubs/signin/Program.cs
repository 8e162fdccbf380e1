// Stand-in for the platform's sign-in window: signs in through the stand-in's login URLs (Taobao
// side and Alimama side) and saves the session and the account name (TbName) with BELSAVEL's own
// CookieManager.AppSerializable.
// Usage (in the folder the program runs in): stubs/run.sh mono signin.exe USERNAME PASSWORD
using System;
using System.Net;
using System.Web;
using BELSAVEL;
using DotnetSpider.Core.HttpHelpers;

static class SignIn
{
    static CookieCollection Login(string url, string user, string password)
    {
        SoftUser u = CookieManager.Instance.CurrUser;
        u.TaobaoCookiesStr = new CookieCollection();
        HttpResult r = HttpHelper.GetHtml(new HttpItem
        {
            URL = url,
            Method = "post",
            Postdata = "username=" + HttpUtility.UrlEncode(user) + "&password=" + HttpUtility.UrlEncode(password),
        });
        return r.StatusCodeNum == 302 && u.TaobaoCookiesStr.Count > 0 ? u.TaobaoCookiesStr : null;
    }

    static int Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.Error.WriteLine("usage: signin USERNAME PASSWORD");
            return 2;
        }
        CookieCollection ali = Login("https://login.alimama.com/member/login.jhtml", args[0], args[1]);
        CookieCollection tb = Login("https://login.taobao.com/member/login.jhtml", args[0], args[1]);
        if (tb == null || ali == null)
        {
            Console.Error.WriteLine("sign-in failed");
            return 1;
        }
        CookieManager.Instance.CurrUser.TaobaoCookiesStr = tb;
        CookieManager.Instance.CurrUser.AlimamaCookiesStr = ali;
        CookieManager.Instance.CurrUser.TbName = args[0];
        CookieManager.Instance.AppSerializable();
        Console.WriteLine("signed in as " + args[0] + "; App.bin written");
        return 0;
    }
}
