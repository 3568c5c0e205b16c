/*
 * Extends the standard progress bar with a corner radius, a text and a text brush for templates to
 * show, and optional mouse seeking. Pressing the mouse jumps Value to the clicked fraction of the
 * bar's width and captures the mouse. Moving with the left button held keeps updating Value while
 * both enabling flags are set, and releasing the button drops the capture. Both boolean flags
 * default to false, so a plain instance ignores the mouse like a read-only progress bar.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WELTEVIA.Controls.Base
{
    /// <summary>
    /// 自定义进度条，主要目的是修改外端圆角
    /// </summary>
    public class ProgressBarEx : System.Windows.Controls.ProgressBar
    {
        /// <summary>
        /// Defaults to a zero CornerRadius; the class itself never reads it, so it changes the look
        /// only where a template or style binds it.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius",typeof(CornerRadius), typeof(ProgressBarEx),new PropertyMetadata(default(CornerRadius)));

        /// <summary>
        /// Gates both click-to-seek and drag-to-seek; while it is false neither mouse handler
        /// changes Value.
        /// </summary>
        public static readonly DependencyProperty UserChangedProgressEnableProperty =
            DependencyProperty.Register("UserChangedProgressEnable", typeof(bool), typeof(ProgressBarEx), new PropertyMetadata(false));
        /// <summary>
        /// Adds dragging only, and has effect only when UserChangedProgressEnable is also true.
        /// </summary>
        public static readonly DependencyProperty UserDragValueEnableProperty =
            DependencyProperty.Register("UserDragValueEnable", typeof(bool), typeof(ProgressBarEx), new PropertyMetadata(false));

  public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public bool UserChangedProgressEnable
        {
            get { return (bool)GetValue(UserChangedProgressEnableProperty); }
            set { SetValue(UserChangedProgressEnableProperty, value); }
        }
        public bool UserDragValueEnable
        {
            get { return (bool)GetValue(UserDragValueEnableProperty); }
            set { SetValue(UserDragValueEnableProperty, value); }
        }

        public ProgressBarEx()
        {
            // The handlers are attached to every instance, and the flags are checked inside each
            // handler when the event arrives, so changing them at run time takes effect at once.
            MouseDown += new System.Windows.Input.MouseButtonEventHandler(ProgressBarEx_MouseDown);
            MouseMove += new System.Windows.Input.MouseEventHandler(ProgressBarEx_MouseMove);
            MouseUp += new System.Windows.Input.MouseButtonEventHandler(ProgressBarEx_MouseUp);
        }

        /// <summary>
        /// 释放鼠标
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProgressBarEx_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e) 
        {
            // Ends the capture taken on mouse-down, so later moves stop routing here once the
            // pointer leaves the bar.
            ReleaseMouseCapture();
        }

        /// <summary>
        /// 拖拽鼠标，
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProgressBarEx_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                if (UserChangedProgressEnable && UserDragValueEnable)
                {
                    // While captured, X can lie left of the bar or past its width, which gives a
                    // fraction outside 0..1; RangeBase coerces the resulting Value back into
                    // Minimum..Maximum.
                    double value = e.GetPosition(this).X / ActualWidth;
                    Value = (Maximum - Minimum) * value + Minimum;
                }
            }
        }

        /// <summary>
        /// 按下鼠标，用户点击到那个时间段上进度条就跳动到哪个地方。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProgressBarEx_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (UserChangedProgressEnable)
            {
                // Maps the click linearly: with Minimum 0, Maximum 200, ActualWidth 400 and X 100,
                // the fraction is 0.25 and Value becomes 50.
                double value = e.GetPosition(this).X / ActualWidth;
                Value = (Maximum - Minimum) * value + Minimum;
                // Capturing after the jump keeps move events coming while the button stays down,
                // even once the pointer is outside the bar.
                CaptureMouse();
            }
        }


        /// <summary>
        /// 进度源信息
        /// </summary>
        public string Text
        {
            // Null by default, so a template showing it displays nothing until a value is set.
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Text.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(ProgressBarEx), new PropertyMetadata(null));

        /// <summary>
        /// 进度文字的颜色
        /// </summary>
        public Brush TextColor
        {
            get { return (Brush)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        // Using a DependencyProperty as the backing store for TextColor.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TextColorProperty =
            DependencyProperty.Register("TextColor", typeof(Brush), typeof(ProgressBarEx), new PropertyMetadata(Brushes.Black));



    }
}
