using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BELSAVEL;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BELSAVEL.Tests
{
    public class StartTests
    {
        [Fact]
        public void LiveButtonWritesRoleAndHides()
        {
            string dir = Path.Combine(Path.GetTempPath(), "belsavel-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            Global.userType = UserType.Normal;
            using (var role = new ChoiceRole())
            {
                role.Show();
                Application.DoEvents();
                var live = (Button)typeof(ChoiceRole).GetField("BtnLive", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(role);
                live.PerformClick();
                Application.DoEvents();
                Assert.False(role.Visible);
            }
            Assert.Equal(UserType.UserLive, Global.userType);
            Assert.Equal("0", Ini.INIGetStringValue("Data\\App.ini", "User", "Type", null));
        }
    }
}
