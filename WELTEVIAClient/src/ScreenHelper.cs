using System.Drawing;
using System.Windows.Forms;

namespace WELTEVIAClient
{
    /// <summary>
    /// 主屏幕的 DPI 与工作区（像素），标题栏据此决定模块按钮的宽度。
    /// </summary>
    public static class ScreenHelper
    {
        /// <summary>
        /// 水平 DPI（96 即 100% 缩放）
        /// </summary>
        public static double DpiX
        {
            get
            {
                using (Graphics g = Graphics.FromHwnd(System.IntPtr.Zero))
                {
                    return g.DpiX;
                }
            }
        }

        /// <summary>
        /// 水平缩放比例，如 144 DPI 为 1.5
        /// </summary>
        public static double ScaleX
        {
            get { return DpiX / 96; }
        }

        /// <summary>
        /// 主屏幕工作区（不含任务栏），单位像素
        /// </summary>
        public static Rectangle WorkingArea
        {
            get { return Screen.PrimaryScreen.WorkingArea; }
        }
    }
}
