/*
 * A MEF-exported tip control whose only behaviour is to call the caller-supplied OK action when
 * its button is clicked. IsNextTip is a bool dependency property that defaults to false and is
 * available to XAML bindings.
 */
namespace WELTEVIA.Controls.Bussiness
{
    using System;
    using System.ComponentModel.Composition;
    using System.Windows;
    using System.Windows.Controls;
    using WELTEVIA.Infrastructure;
    using WELTEVIA.Infrastructure.LocalParam;
    using WELTEVIA.Infrastructure.Services;
    using WELTEVIA.Model;
    using VSBase;
    using VSBase.Log;

    /// <summary>
    /// UCPasswordLowTip.xaml 的交互逻辑
    /// </summary>
    [Export("UCPasswordLowTip")]
    public partial class UCPasswordLowTip : UserControl
    {
        /// <summary>
        /// Registered with UCPasswordLowTip as its owner and false as its default, so an instance
        /// that never sets it reads false.
        /// </summary>
        public static readonly DependencyProperty IsNextTipProperty =
            DependencyProperty.Register("IsNextTip", typeof(bool), typeof(UCPasswordLowTip)
                , new PropertyMetadata(false));

        public UCPasswordLowTip()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OK is a plain property, not an event, so only one handler is kept; while it is null, a
        /// click does nothing.
        /// </summary>
        public Action OK
        {
            get;
            set;
        }

        public bool IsNextTip
        {
            get { return (bool)GetValue(IsNextTipProperty); }
            set { SetValue(IsNextTipProperty, value); }
        }

        /// <summary>
        /// 按钮被点击时响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.OK?.Invoke();
        }
    }
}
