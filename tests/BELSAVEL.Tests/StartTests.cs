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
            Platform.NewWorkingFolder();
            Global.userType = UserType.Normal;
            using (var role = new ChoiceRole())
            {
                role.Show();
                Application.DoEvents();
                Platform.Field<Button>(role, "BtnLive").PerformClick();
                Application.DoEvents();
                Assert.False(role.Visible);
            }
            Assert.Equal(UserType.UserLive, Global.userType);
            Assert.Equal("0", Ini.INIGetStringValue("Data\\App.ini", "User", "Type", null));
        }
    }
}
