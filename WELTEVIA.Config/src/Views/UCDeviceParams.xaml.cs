/*
 * Device parameter page with a device tree beside a "regionDeviceParams" child region. A device
 * arrives either as the "device" navigation parameter or by clicking a device node in the tree.
 * OpenSystemPage stores it in _dev and LocalRuntime.SelectDev, then navigates the region to
 * UCDPSystem through the dispatcher. Section buttons carry "ViewName_Index" parameters: a view
 * other than the current one is navigated to with the device and index, while the current view
 * instead receives a ScrollToConfigItemEvent. _curViewName records the current child view so the
 * two cases can be told apart.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mef.Regions;
using Prism.Regions;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using WELTEVIA.Config.Events;
using WELTEVIA.Config.ViewModels.DeviceParams;
using WELTEVIA.Controls.Base;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.DataCore;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using WELTEVIA.Model;
using VSBase;
using VSBase.Log;

namespace WELTEVIA.Config.Views
{
    /// <summary>
    /// 设备配置页面
    /// <para>道理是：先创建导航用户界面，再创建导航设备参数界面</para>
    /// </summary>
    [Export("ConfigPageItemUCDeviceParams")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UCDeviceParams : UserControl, INavigationAware
    {
        /// <summary>
        /// 保存当前设备
        /// </summary>
        private Device _dev;
        /// <summary>
        /// 显示参数设置区域动画
        /// </summary>
        private Storyboard _storyboardShowParamUI;
        /// <summary>
        /// 当前视图名称
        /// </summary>
        private string _curViewName;

        [Import]
        private IRegionManager _regionMng;

        [Import]
        private IEventAggregator _eg;

        /// <summary>
        /// 设备配置页面
        /// </summary>
        public UCDeviceParams()
        {
            InitializeComponent();
            _storyboardShowParamUI = Resources["StoryboardShowParamUI"] as Storyboard;

            ViewModel = new UCDeviceParamsViewModel();

            Loaded += UCDeviceParams_Loaded;
        }

        /// <summary>
        /// 窗口加载完成后，提示设备配置数据载入
        /// </summary>
        private void UCDeviceParams_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //设备树在子页面区域旁：点选的设备打开其系统页面，再由按钮交给其他子页面
                if (treeHost.Content == null)
                {
                    // Created only while treeHost is empty, so each instance builds one tree.
                    // Clicks on non-device nodes are ignored. A device ID with no match yields
                    // null, and OpenSystemPage then returns without changing anything.
                    var tree = new WELTEVIA.Controls.DeviceTree.UCDeviceTree(false);
                    tree.NodeClick += (s, node, button) =>
                    {
                        if (node?.ModelTypes != ModelTypes.Device) return;
                        NavigationParameters np = new NavigationParameters();
                        np.Add("device", DataEntry.Instance.GetAll<Device>().FirstOrDefault(d => d.ID == node.ID));
                        OpenSystemPage(np);
                    };
                    treeHost.Content = tree;
                }
                // The working tip text is localized and anchored to this page; it appears on every
                // Loaded, not only the first.
                MessageTip.ShowWorkingTip(this.GetLangText("msgDevConfigDataLoading"), this);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 视图模型
        /// </summary>
        [Import]
        private UCDeviceParamsViewModel ViewModel
        {
            get { return this.DataContext as UCDeviceParamsViewModel; }
            // MEF assigns the imported view model through this setter after the constructor has
            // run, replacing the DataContext set there.
            set { this.DataContext = value; }
        }
        #region 第6步：事件处理

        /// <summary>
        /// 按钮Button_Click事件
        /// </summary>
        private void ButtonEx_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // CommandParameter must read "ViewName_Index". For example, "UCDPSystem_2" gives
                // the view "UCDPSystem" and the index 2. A value without '_' throws at [1], and
                // the catch logs it.
                var sd = sender as ButtonEx;
                //得到导航视图名称
                var ucName = sd.CommandParameter.ToString().Split('_')[0];
                //得到数据context名称
                var viewItemIndex = sd.CommandParameter.ToString().Split('_')[1];

                //隐藏左边郁闷的视图区域
                border.Visibility = Visibility.Collapsed;

                //设备参数
                NavigationParameters np = new NavigationParameters();
                np.Add("device", _dev);
                // int.Parse throws on a non-numeric index, so a malformed parameter ends in the
                // catch before any navigation or event.
                np.Add("viewItemIndex", int.Parse(viewItemIndex));

                //同一个UC视图，则发布事件来执行命令
                if (_curViewName == ucName)
                {
                    // When the requested view is already current, the index and view name are
                    // published instead of navigating again. The early return also skips the
                    // animation.
                    _eg.GetEvent<ScrollToConfigItemEvent>().Publish(new ScrollToConfigItemEventArg() { ItemIndex = int.Parse(viewItemIndex), ViewName = ucName });
                    return;
                }

                // Updated before navigating, so a second click on a section of the same view takes
                // the event path above.
                _curViewName = ucName;
                //导航到设备参数区域的相应视图
                _regionMng?.RequestNavigate("regionDeviceParams", new Uri("/" + ucName, UriKind.RelativeOrAbsolute), np);
                //启动配置页面区域动画
                _storyboardShowParamUI?.Begin();
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        #endregion

        #region 实现INavigateAware接口

        /// <summary>
        /// 导航到目标
        /// </summary>
        /// <param name="navigationContext"></param>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Navigation parameters and device-tree clicks both funnel into OpenSystemPage.
            OpenSystemPage(navigationContext.Parameters);
        }
        /// <summary>
        /// 打开设备的系统页面：导航传入或设备树点选的设备
        /// </summary>
        /// <param name="pps">带 "device" 的参数</param>
        private void OpenSystemPage(NavigationParameters pps)
        {
            try
            {
                // Without a Device parameter the page keeps its current device and does not
                // navigate to a child view.
                Device dev = pps["device"] as Device;
                if (dev == null) return;
                // _dev is what ButtonEx_Click passes to every later child navigation. The same
                // parameter object, with "IsWin" added, becomes the argument of the queued
                // navigation.
                _dev = dev;

                //导航的参数变化为窗体模式下
                pps.Add("IsWin", "1");
                //保存全局的运行时
                LocalRuntime.SelectDev = _dev;

                //加载设备配置页面的代码必须在UI线新执行，否则导航会失效
                AppDispatcher.BeginInvoke((arg) =>
                {
                    //隐藏左边郁闷的视图区域
                    border.Visibility = Visibility.Collapsed;
                    // Set inside the queued action, so a UCDPSystem section button clicked
                    // afterwards publishes the scroll event instead of navigating.
                    _curViewName = "UCDPSystem";
                    //导航区域导航到设备配置页面的子页面
                    _regionMng?.RequestNavigate("regionDeviceParams", new Uri("/UCDPSystem", UriKind.RelativeOrAbsolute), arg);
                    //启动配置页面区域动画
                    _storyboardShowParamUI?.Begin();
                }, pps);

            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 是否是导航的目标
        /// </summary>
        /// <param name="navigationContext"></param>
        /// <returns></returns>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning true lets Prism reuse this instance for any request to this view, so
            // OnNavigatedTo runs again on it with the new parameters.
            return true;
        }
        /// <summary>
        /// 导航离开
        /// </summary>
        /// <param name="navigationContext"></param>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }
        #endregion

    }
}
