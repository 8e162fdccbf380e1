/*
 * Lets the user choose a role at startup. The constructor makes sure the Data folder and the ini
 * file exist, then downloads normal, hover and pressed images for both role buttons and for the
 * close and minimise boxes. A role click writes that role's code under User/Type in the ini, sets
 * Global.userType, and hides the form. The seller button starts hidden.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DotnetSpider.Core.HttpHelpers;
using CCWin.SkinClass;
using CCWin.SkinControl;

namespace BELSAVEL
{
    public partial class ChoiceRole : CCWin.Skin_Mac
    {
        #region 成员变量
        /// <summary>
        /// Relative path, so it resolves against the process working directory.
        /// </summary>
        String filename = @"Data\App.ini";
        #endregion

        #region 构造函数
        public ChoiceRole()
        {
            InitializeComponent();
            String Static_url = "http://down.skin-assets.example/sq/Pic/" + @"Images/";
            // The folder must exist before File.Create runs, or that call throws.
            if (!System.IO.Directory.Exists(@"Data\"))
            {
                System.IO.Directory.CreateDirectory(@"Data\");
            }
            if (!System.IO.File.Exists(filename))
            {
                // The stream from File.Create is closed at once to release the handle, leaving an
                // empty ini that later writes can fill.
                System.IO.File.Create(filename).Close();
            }
            Image img1 = HttpDown.DownloadImageToStream(Static_url + "原始/主播.png");
            Image img2 = HttpDown.DownloadImageToStream(Static_url + "浮动/主播.png");
            Image img3 = HttpDown.DownloadImageToStream(Static_url + "点击/主播.png");
            UpdateControl(BtnLive, img1, img2, img3);
            img1 = HttpDown.DownloadImageToStream(Static_url + "原始/商家.png");
            img2 = HttpDown.DownloadImageToStream(Static_url + "浮动/商家.png");
            img3 = HttpDown.DownloadImageToStream(Static_url + "点击/商家.png");
            UpdateControl(BtnSeller, img1, img2, img3);
            // Switches the buttons to image drawing once their three state images are in place.
            BtnLive.DrawType = DrawStyle.Img;
            BtnSeller.DrawType = DrawStyle.Img;
            img1 = HttpDown.DownloadImageToStream(Static_url + "原始/关闭.png");
            img2 = HttpDown.DownloadImageToStream(Static_url + "浮动/关闭.png");
            img3 = HttpDown.DownloadImageToStream(Static_url + "点击/关闭.png");
            CloseNormlBack = img1; CloseMouseBack = img2; CloseDownBack = img3;
            img1 = HttpDown.DownloadImageToStream(Static_url + "原始/最小化.png");
            img2 = HttpDown.DownloadImageToStream(Static_url + "浮动/最小化.png");
            img3 = HttpDown.DownloadImageToStream(Static_url + "点击/最小化.png");
            MiniNormlBack = img1; MiniMouseBack = img2; MiniDownBack = img3;
        }
        #endregion

        #region 辅助函数
        private void UpdateControl(CCWin.SkinControl.SkinButton button, Image NormlBack, Image MouseBack, Image DownBack)
        {
            // From a non-UI thread, this queues the same call on the button's thread and returns;
            // the queued call then takes the direct path below.
            if (button.InvokeRequired)
            { //等待异步
                button.BeginInvoke((MethodInvoker)delegate ()
                {
                    UpdateControl(button, NormlBack, MouseBack, DownBack);//递归调用
                });
                return;
            }
            button.NormlBack = NormlBack;
            button.MouseBack = MouseBack;
            button.DownBack = DownBack;
        }
        #endregion

        #region 事件函数
        private void BtnSeller_Click(object sender, EventArgs e)
        {
            // Seller is stored as "1"; the live role writes "0".
            Ini.INIWriteValue(filename, "User", "Type", "1");
            Global.userType = UserType.UserSeller;
            // Hide keeps the form and its state alive rather than disposing it.
            this.Hide();
        }

        private void BtnLive_Click(object sender, EventArgs e)
        {
            Ini.INIWriteValue(filename, "User", "Type", "0");
            Global.userType = UserType.UserLive;
            this.Hide();
        }
        #endregion
    }
}
