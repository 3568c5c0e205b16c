/*
 * Base window for the library, owned by and centred over the application's main window and drawn
 * by the shared "windowControlTemplateBase" template. When the source is initialized, the native
 * style is replaced with popup plus clip-children, removing the system frame. On Loaded it looks
 * up the template parts TitleContent, Title, btnMin, btnClose and btnMax. It wires the title text,
 * dragging, minimize, close and maximize/restore, and swaps MaxButtonIcon between two application
 * brushes. Dependency properties carry appearance settings for the template, with the defaults
 * shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using VSBase;
using Log = VSBase.Log;

namespace WELTEVIA.Controls.Base
{
    public class WindowEx : Window
    {
        public WindowEx()
        {
            try
            {
                // Any failure here, such as no application existing, is ignored and leaves the
                // window unowned.
                this.Owner = Application.Current.MainWindow;
            }
            catch(Exception)
            {
            }
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            // The frame is the application resource "windowControlTemplateBase", whose named parts the
            // Loaded handler below finds; every window derived from WindowEx takes it too.
            this.SetResourceReference(TemplateProperty, "windowControlTemplateBase");

            // Parts are wired in order. A missing or differently typed part throws, the catch logs
            // it, and every part after it stays unwired.
            this.Loaded += (s, e) =>
            {
                try
                {
                    //窗体加载时加载参数
                    TextBlock t = TitleContent as TextBlock;
                    // The title text is set only when TitleContent is a TextBlock; other content
                    // is left as it is.
                    if (t != null)//默认将窗体的Title显示出来
                    {
                        t.Text = this.Title;
                    }

                    // The initial icon shows "maximize", which matches a window that opens in the
                    // Normal state.
                    this.MaxButtonIcon = Application.Current.Resources["icon_windowMax"] as VisualBrush;

                    // FindName finds these parts only when this same template is the one applied
                    // to this window. The template part named TitleContent is separate from the
                    // TitleContent property and is given the Title as well.
                    ControlTemplate template = (ControlTemplate)Application.Current.Resources["windowControlTemplateBase"];
                    ((TextBlock)template.FindName("TitleContent", this)).Text = Title;

                    Grid g = (Grid)template.FindName("Title", this);
                    g.MouseDown += WindowEx_MouseDown;

                    ButtonEx btnMin = (ButtonEx)template.FindName("btnMin", this);
                    btnMin.Click += (rs, rr) =>
                    {
                        this.WindowState = System.Windows.WindowState.Minimized;
                    };

                    Button btnClose = (Button)template.FindName("btnClose", this);
                    btnClose.Click += (rs, rr) =>
                    {
                        this.BeginClose();
                    };

                    Button btnMax = (Button)template.FindName("btnMax", this);
                    // A minimized window matches neither branch. The icon follows only the state
                    // changes made through this button.
                    btnMax.Click += (re, rt) =>
                    {
                        if (this.WindowState == System.Windows.WindowState.Normal)
                        {
                            this.WindowState = System.Windows.WindowState.Maximized;
                            MaxButtonIcon = Application.Current.Resources["icon_windowNormal"] as VisualBrush;
                        }
                        else if (this.WindowState == System.Windows.WindowState.Maximized)
                        {
                            this.WindowState = System.Windows.WindowState.Normal;
                            MaxButtonIcon = Application.Current.Resources["icon_windowMax"] as VisualBrush;
                        }
                    };
                }
                catch (Exception ex)
                {
                    Log.Logger.Exp(ex);
                }
            };
        }

        /// <summary>
        /// The window handle first exists here, so the style change cannot run earlier.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            try
            {
                // Replaces the whole style with only these two bits, dropping the caption and
                // border so the template draws the frame.
                Win32.SetWindowLong(hwnd, Win32.GWL_STYLE, Win32.WS_POPUP | Win32.WS_CLIPCHILDREN);//winform支持
            }
            catch (Exception)
            {
            }
            int Error = Marshal.GetLastWin32Error();
            
            UpdateDefaultStyle();
        }

        /// <summary>
        /// 窗体移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void WindowEx_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Every press on the title grid sets the window background to transparent before
                // any drag starts.
                Background = System.Windows.Media.Brushes.Transparent;
                // DragMove throws unless the left button is down, so other buttons are filtered
                // out here.
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    DragMove();
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 背景透明度
        /// </summary>
        public Double BackgroundOpacity
        {
            get
            {
                return (Double)GetValue(BackgroundOpacityProperty);
            }
            set
            {
                SetValue(BackgroundOpacityProperty, value);
            }
        }
        /// <summary>
        /// Defaults to 0.6.
        /// </summary>
        public static readonly DependencyProperty BackgroundOpacityProperty =
            DependencyProperty.Register("BackgroundOpacity", typeof(Double), typeof(WindowEx), new PropertyMetadata(0.6));

        /// <summary>
        /// 边框圆角
        /// </summary>
        public CornerRadius CornerRadius
        {
            get
            {
                return (CornerRadius)GetValue(CornerRadiusProperty);
            }
            set
            {
                SetValue(CornerRadiusProperty, value);
            }
        }
        /// <summary>
        /// Defaults to a radius of 3 on every corner.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(WindowEx), new PropertyMetadata(new CornerRadius(3, 3, 3, 3)));

        /// <summary>
        /// 最大化按钮显隐性
        /// </summary>
        public Visibility MaxButtonVisible
        {
            get
            {
                return (Visibility)GetValue(MaxButtonVisibleProperty);
            }
            set
            {
                SetValue(MaxButtonVisibleProperty, value);
            }
        }
        /// <summary>
        /// Collapsed by default, so a window shows the maximize button only when it sets this
        /// property to Visible.
        /// </summary>
        public static readonly DependencyProperty MaxButtonVisibleProperty =
            DependencyProperty.Register("MaxButtonVisible", typeof(Visibility), typeof(WindowEx), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// 最小化按钮显隐性
        /// </summary>
        public Visibility MinButtonVisible
        {
            get
            {
                return (Visibility)GetValue(MinButtonVisibleProperty);
            }
            set
            {
                SetValue(MinButtonVisibleProperty, value);
            }
        }
        public static readonly DependencyProperty MinButtonVisibleProperty =
            DependencyProperty.Register("MinButtonVisible", typeof(Visibility), typeof(WindowEx), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// 最大化按钮显示图片
        /// </summary>
        public VisualBrush MaxButtonIcon
        {
            get
            {
                return (VisualBrush)GetValue(MaxButtonIconProperty);
            }
            set
            {
                SetValue(MaxButtonIconProperty, value);
            }
        }
        /// <summary>
        /// Null until Loaded assigns the "icon_windowMax" brush.
        /// </summary>
        public static readonly DependencyProperty MaxButtonIconProperty =
            DependencyProperty.Register("MaxButtonIcon", typeof(VisualBrush), typeof(WindowEx), new PropertyMetadata(null));


        /// <summary>
        /// 顶部标题内容
        /// </summary>
        public UIElement TitleContent
        {
            get
            {
                return (UIElement)GetValue(TitleContentProperty);
            }
            set
            {
                SetValue(TitleContentProperty, value);
            }
        }
        /// <summary>
        /// Null by default, so the Loaded handler's Title copy takes effect only after a TextBlock
        /// is assigned here.
        /// </summary>
        public static readonly DependencyProperty TitleContentProperty =
            DependencyProperty.Register("TitleContent", typeof(UIElement), typeof(WindowEx), new PropertyMetadata(null));


        /// <summary>
        /// 最小化按钮提示文本
        /// </summary>
        public object MinButtonToolTip
        {
            get
            {
                return (object)GetValue(MinButtonToolTipProperty);
            }
            set
            {
                SetValue(MinButtonToolTipProperty, value);
            }
        }
        public static readonly DependencyProperty MinButtonToolTipProperty =
            DependencyProperty.Register("MinButtonToolTip", typeof(object), typeof(WindowEx), new PropertyMetadata(null));

        /// <summary>
        /// 窗体状态按钮颜色
        /// </summary>
        public Brush WindowStateIconBrush
        {
            get
            {
                return (Brush)GetValue(WindowStateIconBrushProperty);
            }
            set
            {
                SetValue(WindowStateIconBrushProperty, value);
            }
        }
        /// <summary>
        /// Defaults to white.
        /// </summary>
        public static readonly DependencyProperty WindowStateIconBrushProperty =
            DependencyProperty.Register("WindowStateIconBrush", typeof(Brush), typeof(WindowEx), new PropertyMetadata(System.Windows.Media.Brushes.White));


        /// <summary>
        /// 结束
        /// </summary>
        protected void BeginClose()
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
    }
}
