/*
 * Electronic fence management view with an embedded map. The constructor subscribes to the shared
 * GIS settings, so a MapProvider change builds a fresh UCMap in ccMap. Each Loaded event does
 * three things: it navigates "regionRecordProfile" to the fence dialog view, creates a map once if
 * none exists, and calls FindFence on the data service with fixed arguments. The DataContext is
 * set only through the MEF property import of the view model.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using WELTEVIA.Controls.Bussiness;
using WELTEVIA.Controls.DeviceTree;
using WELTEVIA.Controls.Maps;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.DataCore;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Model;
using VSBase;
using VSBase.Log;

namespace WELTEVIA.Config.Views
{
    /// <summary>
    /// 电子围栏管理
    /// </summary>
    [Export("UCElectronicFenceManagement")]
    public partial class UCElectronicFenceManagement : UserControl, INavigationAware
    {
        /// <summary>
        /// 电子地图
        /// </summary>
        UCMap _ucMap;

        [ImportingConstructor]
        public UCElectronicFenceManagement()
        {
            InitializeComponent();
            this.Loaded += UCElectronicFenceManagement_Loaded;

            //地图切换后需要重新加载
            LocalParamManager.Config.GIS.PropertyChanged += (s, e) =>
            {
                // Only a MapProvider change rebuilds the map; other GIS property changes are
                // ignored.
                if (e.PropertyName == nameof(LocalParamManager.Config.GIS.MapProvider))
                {
                    //创建电子地图
                    _ucMap = new UCMap(false);
                    // Replacing the content drops the old map instance. Because _ucMap is now set,
                    // the next Loaded keeps this new map.
                    this.ccMap.Content = _ucMap;
                }
            };
        }

        #region Container
        [Import]
        private IRegionManager _regionMng;
        #endregion

        /// <summary>
        /// 地图上命令
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void Map_CommandFromMap(GISCore.IMap sender, WebBrowserLib.ScriptEventArgs args)
        {

        }
        #region 视图模型
        [Import]
        private UCElectronicFenceManagementViewModel ViewModel
        {
            get { return this.DataContext as UCElectronicFenceManagementViewModel; }
            // The constructor never assigns DataContext, so bindings have no source until MEF
            // fills this import.
            set { this.DataContext = value; }
        }
        #endregion

        /// <summary>
        /// 控件载入
        /// </summary>
        private void UCElectronicFenceManagement_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //导航到弹窗口
                _regionMng?.RequestNavigate("regionRecordProfile", new Uri("/UCElectronicFenceManagementDialog", UriKind.Relative));

                //认为地图是否已经创建
                if (_ucMap == null)
                {
                    //创建电子地图
                    _ucMap = new UCMap(false);
                    // Created on the first Loaded unless a provider change has already built a
                    // map.
                    this.ccMap.Content = _ucMap;
                }

                // Runs on every Loaded, not only the first, with fixed arguments.
                DataEntry.Instance.DataService.FindFence(-1, -1, "zh_CN");
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        #region 实现INavigateAware接口

        /// <summary>
        /// 执行导航
        /// </summary>
        /// <param name="navigationContext"></param>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
        }
        /// <summary>
        /// 导航为窗口
        /// </summary>
        /// <param name="navigationContext"></param>
        /// <returns></returns>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning true lets Prism reuse this instance for every navigation request to this
            // view.
            return true;
        }
        /// <summary>
        /// 离开导航区域
        /// </summary>
        /// <param name="navigationContext"></param>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }
        #endregion
    }
}
