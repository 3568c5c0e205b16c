/*
 * Starts and stops the "StoryboardWaiting" storyboard held in the control's resources, and sets
 * the control as its own DataContext. A missing resource, or one of another type, gives null
 * through the "as" cast, so the call is skipped. Any exception from Begin or Stop is swallowed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace WELTEVIA.Controls.Base
{
    /// <summary>
    /// UCWaiting.xaml 的交互逻辑
    /// </summary>
    public partial class UCWaiting : UserControl
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public UCWaiting()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        /// <summary>
        /// 强制取消Waiting
        /// </summary>
        public void Stop()
        {
            try
            {
                Storyboard sb = this.Resources["StoryboardWaiting"] as Storyboard;
                if (sb != null)
                {
                    sb.Stop();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 启动一次Waiting
        /// </summary>
        public void Start()
        {
            try
            {
                Storyboard sb = this.Resources["StoryboardWaiting"] as Storyboard;
                if (sb != null)
                {
                    // Begin runs the storyboard again from its start each time it is called.
                    sb.Begin();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
