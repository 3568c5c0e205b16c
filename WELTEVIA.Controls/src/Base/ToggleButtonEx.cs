/*
 * Extends ToggleButton with dependency properties for content alignment, a bitmap or vector icon
 * with its brush and size, text and text margin, orientation, corner radius, checked and disabled
 * brushes, and several background opacity values, plus a message notice badge. Every property is a
 * plain GetValue/SetValue wrapper with a default in its metadata and no change callback. So the
 * class only holds values, and how they are drawn depends on the style or template applied to it.
 */
namespace WELTEVIA.Controls.Base



{
    using System.Windows;



    using System.Windows.Controls;

    using System.Windows.Controls.Primitives;

    using System.Windows.Media;



    /// <summary>



    /// ToggleButton改造



    /// </summary>



    public class ToggleButtonEx : ToggleButton



    {



        /// <summary>
        /// Center by default, like ContentHorizontalAlignment below.
        /// </summary>
        public static readonly DependencyProperty ContentVerticalAlignmentProperty = DependencyProperty.Register("ContentVerticalAlignment", typeof(VerticalAlignment), typeof(ToggleButtonEx), new PropertyMetadata(VerticalAlignment.Center));



        /// <summary>
        /// These are separate from the VerticalContentAlignment and HorizontalContentAlignment
        /// inherited from Control. Setting one pair does not change the other.
        /// </summary>
        public VerticalAlignment ContentVerticalAlignment



        {



            get { return (VerticalAlignment)GetValue(ContentVerticalAlignmentProperty); }



            set { SetValue(ContentVerticalAlignmentProperty, value); }



        }





        public static readonly DependencyProperty ContentHorizontalAlignmentProperty = DependencyProperty.Register("ContentHorizontalAlignment", typeof(HorizontalAlignment), typeof(ToggleButtonEx), new PropertyMetadata(HorizontalAlignment.Center));



        public HorizontalAlignment ContentHorizontalAlignment



        {



            get { return (HorizontalAlignment)GetValue(ContentHorizontalAlignmentProperty); }



            set { SetValue(ContentHorizontalAlignmentProperty, value); }



        }

        /// <summary>
        /// BitmapIcon and VectorIcon both default to null, and either or both can be set. The class
        /// does not choose between them.
        /// </summary>
        public static readonly DependencyProperty BitmapIconProperty = DependencyProperty.Register("BitmapIcon", typeof(ImageSource), typeof(ToggleButtonEx), new PropertyMetadata(null));



        public ImageSource BitmapIcon



        {



            get { return (ImageSource)GetValue(BitmapIconProperty); }



            set { SetValue(BitmapIconProperty, value); }



        }





        /// <summary>
        /// Typed as VisualBrush, so a SolidColorBrush or ImageBrush cannot be assigned here.
        /// BitmapIcon takes an ImageSource instead.
        /// </summary>
        public static readonly DependencyProperty VectorIconProperty = DependencyProperty.Register("VectorIcon", typeof(VisualBrush), typeof(ToggleButtonEx), new PropertyMetadata(null));



        public VisualBrush VectorIcon



        {



            get { return (VisualBrush)GetValue(VectorIconProperty); }



            set { SetValue(VectorIconProperty, value); }



        }



        /// <summary>
        /// Defaults to Brushes.Black, a frozen brush shared by all instances. Assign a new brush
        /// instead of editing this one.
        /// </summary>
        public static readonly DependencyProperty IconBrushProperty = DependencyProperty.Register("IconBrush", typeof(Brush), typeof(ToggleButtonEx), new PropertyMetadata(Brushes.Black));



        public Brush IconBrush

        {

            get { return (Brush)GetValue(IconBrushProperty); }

            set { SetValue(IconBrushProperty, value); }

        }



        /// <summary>
        /// Defaults to an empty string, while MessageNoticeText defaults to null. A check with
        /// string.IsNullOrEmpty covers both defaults.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ToggleButtonEx), new PropertyMetadata(""));



        /// <summary>
        /// This is a new property, separate from the inherited Content. Setting one leaves the
        /// other unchanged.
        /// </summary>
        public string Text

        {

            get { return (string)GetValue(TextProperty); }

            set { SetValue(TextProperty, value); }

        }

        /// <summary>
        /// Defaults to 16.0.
        /// </summary>
        public static readonly DependencyProperty IconSizeProperty = DependencyProperty.Register("IconSize", typeof(double), typeof(ToggleButtonEx), new PropertyMetadata(16.0));



        public double IconSize



        {



            get { return (double)GetValue(IconSizeProperty); }



            set { SetValue(IconSizeProperty, value); }



        }





        /// <summary>
        /// Defaults to Horizontal.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(ToggleButtonEx), new PropertyMetadata(Orientation.Horizontal));



        public Orientation Orientation



        {



            get { return (Orientation)GetValue(OrientationProperty); }



            set { SetValue(OrientationProperty, value); }



        }

        /// <summary>
        /// Defaults to 1.0, fully opaque. The metadata has no coercion, so values outside 0 to 1
        /// are stored as given.
        /// </summary>
        public static readonly DependencyProperty BorderOpacityProperty = DependencyProperty.Register("BorderOpacity", typeof(double), typeof(ToggleButtonEx), new PropertyMetadata(1.0));



        public double BorderOpacity



        {



            get { return (double)GetValue(BorderOpacityProperty); }



            set { SetValue(BorderOpacityProperty, value); }



        }





        public static readonly DependencyProperty BackgroundOpacityProperty = DependencyProperty.Register("BackgroundOpacity", typeof(double), typeof(ToggleButtonEx), new PropertyMetadata(1.0));



        public double BackgroundOpacity



        {



            get { return (double)GetValue(BackgroundOpacityProperty); }



            set { SetValue(BackgroundOpacityProperty, value); }



        }

        /// <summary>
        /// Defaults to a zero CornerRadius, which gives square corners. A single number in XAML
        /// sets all four corners.
        /// </summary>
        public static readonly DependencyProperty BorderCornerRadiusProperty = DependencyProperty.Register("BorderCornerRadius", typeof(CornerRadius), typeof(ToggleButtonEx), new PropertyMetadata(new CornerRadius(0)));



        public CornerRadius BorderCornerRadius



        {



            get { return (CornerRadius)GetValue(BorderCornerRadiusProperty); }



            set { SetValue(BorderCornerRadiusProperty, value); }



        }

        /// <summary>
        /// Defaults to 3 on every side, unlike the zero default of MessageNoticeMargin.
        /// </summary>
        public static readonly DependencyProperty TextMarginProperty = DependencyProperty.Register("TextMargin", typeof(Thickness), typeof(ToggleButtonEx), new PropertyMetadata(new Thickness(3)));

        public Thickness TextMargin

        {

            get { return (Thickness)GetValue(TextMarginProperty); }

            set { SetValue(TextMarginProperty, value); }

        }

        /// <summary>
        /// Defaults to Brushes.OrangeRed.
        /// </summary>
        public static readonly DependencyProperty CheckedBrushProperty = DependencyProperty.Register("CheckedBrush", typeof(Brush), typeof(ToggleButtonEx), new PropertyMetadata(Brushes.OrangeRed));



        public Brush CheckedBrush



        {



            get { return (Brush)GetValue(CheckedBrushProperty); }



            set { SetValue(CheckedBrushProperty, value); }



        }





        /// <summary>
        /// Defaults to Brushes.LightGray.
        /// </summary>
        public static readonly DependencyProperty DisabledBrushProperty = DependencyProperty.Register("DisabledBrush", typeof(Brush), typeof(ToggleButtonEx), new PropertyMetadata(Brushes.LightGray));



        public Brush DisabledBrush



        {



            get { return (Brush)GetValue(DisabledBrushProperty); }



            set { SetValue(DisabledBrushProperty, value); }



        }





        /// <summary>
        /// Defaults to 0.30. That is below the 0.43 default of BackgroundOpacityPress and the 1.0
        /// default of BackgroundOpacity.
        /// </summary>
        public static readonly DependencyProperty BackgroundOpacityHoverProperty = DependencyProperty.Register("BackgroundOpacityHover", typeof(double), typeof(ToggleButtonEx), new PropertyMetadata(0.30));



        public double BackgroundOpacityHover



        {



            get { return (double)GetValue(BackgroundOpacityHoverProperty); }



            set { SetValue(BackgroundOpacityHoverProperty, value); }



        }





        public static readonly DependencyProperty BackgroundOpacityPressProperty = DependencyProperty.Register("BackgroundOpacityPress", typeof(double), typeof(ToggleButtonEx), new PropertyMetadata(0.43));



        public double BackgroundOpacityPress



        {



            get { return (double)GetValue(BackgroundOpacityPressProperty); }



            set { SetValue(BackgroundOpacityPressProperty, value); }



        }

        #region 消息提示
        /// <summary>
        /// The badge properties from here on repeat those of TabItemEx, but ToggleButtonEx is
        /// registered as their owner. They are therefore separate properties, and a value set on
        /// one class does not apply to the other.
        /// </summary>
        public static readonly DependencyProperty MessageNoticeVisibleProperty = DependencyProperty.Register("MessageNoticeVisible", typeof(Visibility), typeof(ToggleButtonEx), new PropertyMetadata(Visibility.Collapsed));



        /// <summary>
        /// Collapsed by default.
        /// </summary>
        public Visibility MessageNoticeVisible
        {
            get { return (Visibility)GetValue(MessageNoticeVisibleProperty); }
            set { SetValue(MessageNoticeVisibleProperty, value); }
        }
        /// <summary>

        /// 消息提示条数

        /// </summary>

        public static readonly DependencyProperty MessageNoticeTextProperty = DependencyProperty.Register("MessageNoticeText", typeof(string), typeof(ToggleButtonEx), new PropertyMetadata(null));

        /// <summary>
        /// The property is a string and null by default, so a numeric count has to be formatted
        /// before it is assigned.
        /// </summary>
        public string MessageNoticeText

        {

            get { return (string)GetValue(MessageNoticeTextProperty); }

            set { SetValue(MessageNoticeTextProperty, value); }

        }

        /// <summary>
        /// Red background and white text brush by default, both frozen and shared.
        /// </summary>
        public static readonly DependencyProperty MessageNoticeBackgroundProperty = DependencyProperty.Register("MessageNoticeBackground", typeof(Brush), typeof(ToggleButtonEx), new PropertyMetadata(Brushes.Red));

        public Brush MessageNoticeBackground

        {

            get { return (Brush)GetValue(MessageNoticeBackgroundProperty); }
            set { SetValue(MessageNoticeBackgroundProperty, value); }

        }
        public static readonly DependencyProperty MessageNoticeTextBrushProperty = DependencyProperty.Register("MessageNoticeTextBrush", typeof(Brush), typeof(ToggleButtonEx), new PropertyMetadata(Brushes.White));



        public Brush MessageNoticeTextBrush

        {



            get { return (Brush)GetValue(MessageNoticeTextBrushProperty); }

            set { SetValue(MessageNoticeTextBrushProperty, value); }
        }
        public static readonly DependencyProperty MessageNoticeFontSizeProperty = DependencyProperty.Register("MessageNoticeFontSize", typeof(double), typeof(ToggleButtonEx), new PropertyMetadata(8.0));



        public double MessageNoticeFontSize

        {

            // Defaults to 8.0, as on TabItemEx.
            get { return (double)GetValue(MessageNoticeFontSizeProperty); }

            set { SetValue(MessageNoticeFontSizeProperty, value); }

        }

        /// <summary>
        /// Defaults to 10.00, smaller than the 12.0 default of the same property on TabItemEx.
        /// </summary>
        public static readonly DependencyProperty MessageNoticeSizeProperty = DependencyProperty.Register("MessageNoticeSize", typeof(double), typeof(ToggleButtonEx), new PropertyMetadata(10.00));

        public double MessageNoticeSize

        {

            get { return (double)GetValue(MessageNoticeSizeProperty); }

            set { SetValue(MessageNoticeSizeProperty, value); }

        }
        /// <summary>
        /// Top and Right by default, as on TabItemEx.
        /// </summary>
        public static readonly DependencyProperty MessageNoticeVerticalAlignmentProperty = DependencyProperty.Register("MessageNoticeVerticalAlignment", typeof(VerticalAlignment), typeof(ToggleButtonEx), new PropertyMetadata(VerticalAlignment.Top));

        public VerticalAlignment MessageNoticeVerticalAlignment

        {

            get { return (VerticalAlignment)GetValue(MessageNoticeVerticalAlignmentProperty); }

            set { SetValue(MessageNoticeVerticalAlignmentProperty, value); }

        }

        public static readonly DependencyProperty MessageNoticeHorizontalAlignmentProperty = DependencyProperty.Register("MessageNoticeHorizontalAlignment", typeof(HorizontalAlignment), typeof(ToggleButtonEx), new PropertyMetadata(HorizontalAlignment.Right));



        public HorizontalAlignment MessageNoticeHorizontalAlignment

        {

            get { return (HorizontalAlignment)GetValue(MessageNoticeHorizontalAlignmentProperty); }

            set { SetValue(MessageNoticeHorizontalAlignmentProperty, value); }

        }
        /// <summary>
        /// Defaults to a zero Thickness.
        /// </summary>
        public static readonly DependencyProperty MessageNoticeMarginProperty = DependencyProperty.Register("MessageNoticeMargin", typeof(Thickness), typeof(ToggleButtonEx), new PropertyMetadata(new Thickness(0)));
        public Thickness MessageNoticeMargin
        {
            get { return (Thickness)GetValue(MessageNoticeMarginProperty); }
            set { SetValue(MessageNoticeMarginProperty, value); }
        }
        #endregion
    }



}
