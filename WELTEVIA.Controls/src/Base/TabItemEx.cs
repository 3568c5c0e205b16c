/*
 * Extends TabItem with nine dependency properties that describe a message notice badge: its
 * visibility, text, background and text brushes, font size, size, two alignments and margin. The
 * class only stores these values through GetValue and SetValue. Nothing in it reads them, so how
 * they appear depends on whatever style or template consumes them.
 */
namespace WELTEVIA.Controls.Base



{
    using System.Windows;



    using System.Windows.Controls;



    using System.Windows.Media;







    public class TabItemEx : TabItem



    {



        //通过注册依赖属性把TabItem扩展



        //1、Visibility



        public static readonly DependencyProperty MessageNoticeVisibleProperty = DependencyProperty.Register("MessageNoticeVisible", typeof(Visibility), typeof(TabItemEx), new PropertyMetadata(Visibility.Collapsed));





        #region Property



        /// <summary>
        /// Defaults to Collapsed, so the badge stays hidden until a caller sets Visible.
        /// </summary>
        public Visibility MessageNoticeVisible



        {



            // XAML and bindings set the value through SetValue directly and bypass this wrapper,
            // so logic added to get or set here would not run for them.
            get { return (Visibility)GetValue(MessageNoticeVisibleProperty); }



            set { SetValue(MessageNoticeVisibleProperty, value); }



        }



        //2、text



        public static readonly DependencyProperty MessageNoticeTextProperty = DependencyProperty.Register("MessageNoticeText", typeof(string), typeof(TabItemEx), new PropertyMetadata(null));



        //3、background



        public static readonly DependencyProperty MessageNoticeBackgroundProperty = DependencyProperty.Register("MessageNoticeBackground", typeof(Brush), typeof(TabItemEx), new PropertyMetadata(Brushes.Red));



        //4、textBrush



        public static readonly DependencyProperty MessageNoticeTextBrushProperty = DependencyProperty.Register("MessageNoticeTextBrush", typeof(Brush), typeof(TabItemEx), new PropertyMetadata(Brushes.White));



        //5、MessageNoticeFontSize



        public static readonly DependencyProperty MessageNoticeFontSizeProperty = DependencyProperty.Register("MessageNoticeFontSize", typeof(double), typeof(TabItemEx), new PropertyMetadata(8.0));



        //6、MessageNoticeSize



        public static readonly DependencyProperty MessageNoticeSizeProperty = DependencyProperty.Register("MessageNoticeSize", typeof(double), typeof(TabItemEx), new PropertyMetadata(12.0));



        //7、MessageNoticeVerticalAlignment : top center bottom



        public static readonly DependencyProperty MessageNoticeVerticalAlignmentProperty = DependencyProperty.Register("MessageNoticeVerticalAlignment", typeof(VerticalAlignment), typeof(TabItemEx), new PropertyMetadata(VerticalAlignment.Top));



        //8、MessageNoticeHorizontalAlignment : left center right



        public static readonly DependencyProperty MessageNoticeHorizontalAlignmentProperty = DependencyProperty.Register("MessageNoticeHorizontalAlignment", typeof(HorizontalAlignment), typeof(TabItemEx), new PropertyMetadata(HorizontalAlignment.Right));



        //9、MessageNoticeMargin



        public static readonly DependencyProperty MessageNoticeMarginProperty = DependencyProperty.Register("MessageNoticeMargin", typeof(Thickness), typeof(TabItemEx), new PropertyMetadata(new Thickness(0)));





        /// <summary>
        /// Defaults to null rather than an empty string.
        /// </summary>
        public string MessageNoticeText



        {



            get { return (string)GetValue(MessageNoticeTextProperty); }



            set { SetValue(MessageNoticeTextProperty, value); }



        }





        /// <summary>
        /// Defaults to Brushes.Red, a frozen brush shared by every instance. Assign a new brush
        /// rather than changing this one's color.
        /// </summary>
        public Brush MessageNoticeBackground



        {



            get { return (Brush)GetValue(MessageNoticeBackgroundProperty); }



            set { SetValue(MessageNoticeBackgroundProperty, value); }



        }



        /// <summary>
        /// Defaults to Brushes.White, also frozen and shared.
        /// </summary>
        public Brush MessageNoticeTextBrush



        {



            get { return (Brush)GetValue(MessageNoticeTextBrushProperty); }



            set { SetValue(MessageNoticeTextBrushProperty, value); }



        }



        /// <summary>
        /// Defaults to 8.0.
        /// </summary>
        public double MessageNoticeFontSize



        {



            get { return (double)GetValue(MessageNoticeFontSizeProperty); }



            set { SetValue(MessageNoticeFontSizeProperty, value); }



        }



        /// <summary>
        /// Defaults to 12.0 and is independent of MessageNoticeFontSize. Nothing here ties the two
        /// together, so a font larger than the badge is not prevented.
        /// </summary>
        public double MessageNoticeSize



        {



            get { return (double)GetValue(MessageNoticeSizeProperty); }



            set { SetValue(MessageNoticeSizeProperty, value); }



        }



        /// <summary>
        /// Defaults to Top. This value and the horizontal one default to Top and Right.
        /// </summary>
        public VerticalAlignment MessageNoticeVerticalAlignment



        {



            get { return (VerticalAlignment)GetValue(MessageNoticeVerticalAlignmentProperty); }



            set { SetValue(MessageNoticeVerticalAlignmentProperty, value); }



        }





        /// <summary>
        /// Defaults to Right.
        /// </summary>
        public HorizontalAlignment MessageNoticeHorizontalAlignment



        {



            get { return (HorizontalAlignment)GetValue(MessageNoticeHorizontalAlignmentProperty); }



            set { SetValue(MessageNoticeHorizontalAlignmentProperty, value); }



        }





        /// <summary>
        /// Defaults to a zero Thickness. Thickness is a struct, so a value read here is a copy, and
        /// changing it does not change the stored margin until it is set back.
        /// </summary>
        public Thickness MessageNoticeMargin



        {



            get { return (Thickness)GetValue(MessageNoticeMarginProperty); }



            set { SetValue(MessageNoticeMarginProperty, value); }



        }





        #endregion



    }



}
