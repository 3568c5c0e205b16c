/*
 * Carries the options for opening a window: position, size, title, modality, topmost, style and
 * sizing mode. By default it sizes the window to its content and centers it on its owner.
 */
using System.Windows;

namespace WELTEVIA.Infrastructure.Services
{
    public class WindowArgs
    {
        public WindowArgs()
        {
            // Because SizeToContent defaults to WidthAndHeight, the Width and Height values here,
            // which default to 0, matter only if the caller changes this setting.
            SizeToContent = System.Windows.SizeToContent.WidthAndHeight;
            StartupLocation = WindowStartupLocation.CenterOwner;
        }
        public WindowStartupLocation StartupLocation { get; set; }
        
        public bool IsNewWindows { get; set; }
        /// <summary>
        /// 是否模式窗口
        /// </summary>
        public bool IsModal { get; set; }
        public string Title { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        /// <summary>
        /// Left and Top default to 0, and StartupLocation defaults to CenterOwner rather than a
        /// manual position.
        /// </summary>
        public double Left { get; set; }
        public double Top { get; set; }
        /// <summary>
        /// 是否顶端显示
        /// </summary>
        public bool IsTopMost { get; set; }

        public bool IsShowMini { get; set; }
        public System.Windows.SizeToContent SizeToContent { get; set; }
        /// <summary>
        /// 样式
        /// </summary>
        public Style Style { get; set; }
    }
}
