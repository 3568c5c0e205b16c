/*
 * Network configuration page that uses the same scroll-to-item mechanism as the alarm page, keyed
 * on the view name "UCDPNetwork". It also has a combo-box handler that works out the view model's
 * IsVisibility from the Wi-Fi purpose and DHCP settings.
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
    /// UCDPNetwork.xaml 的交互逻辑
    /// </summary>
    [Export("UCDPNetwork")]
    public partial class UCDPNetwork : UserControl
    {
        #region 声明变量
        bool _inited;
        [Import]
        IEventAggregator _eg;
        SmoothScrollStackPanel _pnl;
        #endregion
        #region 构造函数
        public UCDPNetwork()
        {
            InitializeComponent();
            this.Loaded += UCDPNetwork_Loaded;
        }
        #endregion
        #region 事件
        private void UCDPNetwork_Loaded(object sender, RoutedEventArgs e)
        {
            // The subscription is made only once, because Loaded can fire again when the control
            // is reattached.
            if (!_inited)
            {
                _inited = true;
                _pnl = Helper.GetChildObject<SmoothScrollStackPanel>(listBox, "pnl");
                _eg.GetEvent<ScrollToConfigItemEvent>().Subscribe((arg) =>
                {
                    // Messages published for other views are ignored.
                    if (_pnl == null || arg.ViewName != "UCDPNetwork") return;
                    var lbi = listBox.Items[arg.ItemIndex] as UIElement;
                    // The Y of the item's origin relative to lbi1 is the offset the panel scrolls
                    // to.
                    var p = lbi.TranslatePoint(new Point(), lbi1);
                    listBox.SelectedIndex = arg.ItemIndex;
                    _pnl.ScrollTo(p.Y);
                });
            }
            //广播当前是哪个。。。
            _eg.GetEvent<ScrollToConfigItemEvent>().Publish(new ScrollToConfigItemEventArg
            {
                ViewName = "UCDPNetwork",
                ItemIndex = ViewModel.ConfigItemIndexFirstLoad
            });
        }
        #endregion
        #region 属性
        [Import]
        UCDPNetworkViewModel ViewModel
        {
            get { return this.DataContext as UCDPNetworkViewModel; }
            set { this.DataContext = value; }
        }
        #endregion

        /// <summary>
        /// The section is shown only when Wifi.Purpose and Wifi.Dhcp are both "0". For example,
        /// Purpose "0" with Dhcp "1" gives Hidden. A null Wifi makes Purpose null, so the outer
        /// else hides the section.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(ViewModel.Wifi?.Purpose=="0")
            {
                if (ViewModel.Wifi?.Dhcp == "0")
                {
                    ViewModel.IsVisibility = Visibility.Visible;
                }
                else
                {
                    // Hidden, unlike Collapsed, keeps the layout space of the bound elements.
                    ViewModel.IsVisibility = Visibility.Hidden;
                }
            }
            else
            {
                ViewModel.IsVisibility = Visibility.Hidden;
            }
        }
    }
}
