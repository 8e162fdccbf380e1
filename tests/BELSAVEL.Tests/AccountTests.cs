using System.Net;
using Xunit;

namespace BELSAVEL.Tests
{
    /// <summary>Session and host account.</summary>
    public class AccountTests
    {
        [Fact]
        public void ReadsAccountSavesAndRestoresSignIn()
        {
            Platform.SignIn();
            CookieManager cm = CookieManager.Instance;
            Assert.True(cm.KeepOnline());
            bool isChild = true;
            Assert.True(cm.GetLiveUserInfomation(ref isChild));
            Assert.False(isChild);
            SoftUser u = cm.CurrUser;
            Assert.Equal(new[] { "2200000001", "小美直播间", "3456", "12800", "https://img.alicdn.com/imgextra/i1/2200000001_avatar.jpg" },
                new[] { u.LiveUserUid, u.LiveUserName, u.LiveJoinCount, u.LiveFans, u.LiveUserPic });
            // request signs hash the UTF-8 bytes, as the platform does
            Assert.Equal("cfc92543fb717bd96097bf8103fe7e7e", Safe.MD5.GetMD5Hash(u.LiveUserName));

            cm.SaveCookie(UserType.UserLive);
            Assert.Equal("2200000001", Ini.INIGetStringValue("Data\\App.ini", "Live", "ID", null));
            Assert.Equal("https://img.alicdn.com/imgextra/i1/2200000001_avatar.jpg", Ini.INIGetStringValue("Data\\App.ini", "Live", "Pic", null));
            cm.AppSerializable();

            CookieManager.Instance = new CookieManager();
            Assert.Null(CookieManager.Instance.AppUnSerializable());
            Assert.Equal("小美直播间", CookieManager.Instance.CurrUser.LiveUserName);
            Assert.True(CookieManager.Instance.KeepOnline());
        }

        [Fact]
        public void ChildAccountIsToldApart()
        {
            Platform.SignIn("host1:helper", "pass2");
            bool isChild = false;
            Assert.True(CookieManager.Instance.GetLiveUserInfomation(ref isChild));
            Assert.True(isChild);
            Assert.Equal("host1:helper", CookieManager.Instance.CurrUser.LiveUserName);
        }

        [Fact]
        public void SignedOutOrUnknownSessionIsNotOnline()
        {
            Platform.NewWorkingFolder();
            Assert.False(CookieManager.Instance.KeepOnline());
            Assert.NotNull(CookieManager.Instance.AppUnSerializable());

            var stale = new CookieCollection { new Cookie("cookie2", "0000", "/", ".taobao.com") };
            CookieManager.Instance.CurrUser.TaobaoCookiesStr = stale;
            CookieManager.Instance.CurrUser.AlimamaCookiesStr = stale;
            Assert.False(CookieManager.Instance.KeepOnline());
        }
    }
}
