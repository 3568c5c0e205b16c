/*
 * Adds six brush properties to the standard scroll bar, so a template or style can color the thumb
 * and the line buttons separately in normal, pointer-over and highlighted states. The class holds
 * no logic of its own, and the values only matter where a template binds them.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace WELTEVIA.Controls.Base
{
    /// <summary>
    /// 滚动条
    /// </summary>
    public class ScrollBarEx : ScrollBar
    {
        /// <summary>
        /// Typed as SolidColorBrush, so gradient or image brushes cannot be assigned; WPF rejects a
        /// value of the wrong type when it is set.
        /// </summary>
        public SolidColorBrush ThumbNormalBrush
        {
            get { return (SolidColorBrush)GetValue(ThumbNormalBrushProperty); }
            set { SetValue(ThumbNormalBrushProperty, value); }
        }

        public SolidColorBrush ThumbOverBrush
        {
            get { return (SolidColorBrush)GetValue(ThumbOverBrushProperty); }
            set { SetValue(ThumbOverBrushProperty, value); }
        }

        public SolidColorBrush ThumbHighLightBrush
        {
            get { return (SolidColorBrush)GetValue(ThumbHighLightBrushProperty); }
            set { SetValue(ThumbHighLightBrushProperty, value); }
        }

        /// <summary>
        /// The button brushes mirror the thumb brushes with the same defaults, so a template can
        /// tint the buttons apart from the thumb.
        /// </summary>
        public SolidColorBrush ButtonNormalBrush
        {
            get { return (SolidColorBrush)GetValue(ButtonNormalBrushProperty); }
            set { SetValue(ButtonNormalBrushProperty, value); }
        }

        public SolidColorBrush ButtonOverBrush
        {
            get { return (SolidColorBrush)GetValue(ButtonOverBrushProperty); }
            set { SetValue(ButtonOverBrushProperty, value); }
        }

        public SolidColorBrush ButtonHighLightBrush
        {
            get { return (SolidColorBrush)GetValue(ButtonHighLightBrushProperty); }
            set { SetValue(ButtonHighLightBrushProperty, value); }
        }

        /// <summary>
        /// The defaults pair light gray for the normal state with gray for both the over and
        /// highlight states; these Brushes values are frozen and shared by every instance until a
        /// value is set.
        /// </summary>
        public static readonly DependencyProperty ThumbNormalBrushProperty =
            DependencyProperty.Register("ThumbNormalBrush", typeof(SolidColorBrush), typeof(ScrollBarEx), new PropertyMetadata(Brushes.LightGray));

        public static readonly DependencyProperty ThumbOverBrushProperty =
            DependencyProperty.Register("ThumbOverBrush", typeof(SolidColorBrush), typeof(ScrollBarEx), new PropertyMetadata(Brushes.Gray));

        public static readonly DependencyProperty ThumbHighLightBrushProperty =
            DependencyProperty.Register("ThumbHighLightBrush", typeof(SolidColorBrush), typeof(ScrollBarEx), new PropertyMetadata(Brushes.Gray));

        public static readonly DependencyProperty ButtonNormalBrushProperty =
            DependencyProperty.Register("ButtonNormalBrush", typeof(SolidColorBrush), typeof(ScrollBarEx), new PropertyMetadata(Brushes.LightGray));

        public static readonly DependencyProperty ButtonOverBrushProperty =
            DependencyProperty.Register("ButtonOverBrush", typeof(SolidColorBrush), typeof(ScrollBarEx), new PropertyMetadata(Brushes.Gray));

        public static readonly DependencyProperty ButtonHighLightBrushProperty =
            DependencyProperty.Register("ButtonHighLightBrush", typeof(SolidColorBrush), typeof(ScrollBarEx), new PropertyMetadata(Brushes.Gray));






    }
}
