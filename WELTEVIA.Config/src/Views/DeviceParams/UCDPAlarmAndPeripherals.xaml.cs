/*
 * Alarm and peripherals configuration page that scrolls its list to a requested item. On the first
 * Loaded it finds the SmoothScrollStackPanel named "pnl" inside listBox and subscribes once to
 * ScrollToConfigItemEvent. Every Loaded then publishes that event with the view model's
 * ConfigItemIndexFirstLoad, which announces this page and, through its own subscription, scrolls
 * to that item.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using VSBase;
using Prism.Events;
using WELTEVIA.Config.Events;
using WELTEVIA.Controls.Base;

namespace WELTEVIA.Config.Views.DeviceParams
{
    /// <summary>
    /// UCDPAlarmAndPeripherals.xaml 的交互逻辑
    /// </summary>
    [Export("UCDPAlarmAndPeripherals")]
    public partial class UCDPAlarmAndPeripherals : UserControl
    {
        #region 声明变量
        bool _inited;
        [Import]
        IEventAggregator _eg;
        SmoothScrollStackPanel _pnl;
        #endregion
        #region 构造函数
        public UCDPAlarmAndPeripherals()
        {
            InitializeComponent();
            this.Loaded += UCDPAlarmAndPeripherals_Loaded;
        }
        #endregion

        #region 事件
        private void UCDPAlarmAndPeripherals_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires again whenever the control re-enters the visual tree, so this flag
            // keeps a second subscription from being added.
            if (!_inited)
            {
                _inited = true;
                _pnl = Helper.GetChildObject<SmoothScrollStackPanel>(listBox, "pnl");
                _eg.GetEvent<ScrollToConfigItemEvent>().Subscribe((arg) =>
                {
                    // Only messages for this view are handled, and ItemIndex must be a valid index
                    // into listBox.Items or the indexer throws.
                    if (_pnl == null || arg.ViewName != "UCDPAlarmAndPeripherals") return;
                    var lbi = listBox.Items[arg.ItemIndex] as UIElement;
                    // The item's origin is translated into lbi1's coordinates, and that Y offset
                    // is the position handed to the panel's ScrollTo.
                    var p = lbi.TranslatePoint(new Point(), lbi1);
                    listBox.SelectedIndex = arg.ItemIndex;
                    _pnl.ScrollTo(p.Y);
                });
            }
            //广播当前是哪个。。。
            _eg.GetEvent<ScrollToConfigItemEvent>().Publish(new ScrollToConfigItemEventArg
            {
                ViewName = "UCDPAlarmAndPeripherals",
                ItemIndex = ViewModel.ConfigItemIndexFirstLoad
            });
        }
        #endregion
        #region 属性
        /// <summary>
        /// MEF supplies the view model through this import, and it is stored as the DataContext.
        /// </summary>
        [Import]
        UCDPAlarmAndPeripheralsViewModel ViewModel
        {
            get { return this.DataContext as UCDPAlarmAndPeripheralsViewModel; }
            set { this.DataContext = value; }
        }
        #endregion
    }
}
