using System;
using System.Drawing;
using System.Windows.Forms;

namespace BELSAVEL
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            CookieManager.Instance.AppUnSerializable();
            using (ChoiceRole role = new ChoiceRole())
            {
                role.ShowDialog();
            }
            if (!CookieManager.Instance.KeepOnline())
            {
                MessageBox.Show("帐号已离线, 请重新登录");
                return;
            }
            bool isChild = false;
            CookieManager.Instance.GetLiveUserInfomation(ref isChild);
            CookieManager.Instance.SaveCookie(Global.userType);
            CookieManager.Instance.AppSerializable();
            Application.Run(new CheckItemList(Blank(Color.LimeGreen), Blank(Color.Red), Blank(Color.LightGray)));
        }

        /// <summary>
        /// 一种颜色的占位图
        /// </summary>
        private static Image Blank(Color color)
        {
            Bitmap bmp = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bmp))
                g.Clear(color);
            return bmp;
        }
    }
}
