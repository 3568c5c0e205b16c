/*
 * Device software upgrade page. It builds its own device tree with check boxes on devices only,
 * without group boxes or channels. When a device node's check changes, the device is looked up by
 * ID; if it is Online or Network, it goes to the view model's ChangeDeviceList with the new check
 * state. Any other device is refused: an offline tip appears if the user tried to check it, and
 * its box is cleared. The two sort buttons only swap highlight styling between each other.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using WELTEVIA.Config.ViewModels;
using WELTEVIA.Controls.DeviceTree;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.DataCore;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using Localization = WELTEVIA.Infrastructure.Localization;
using WELTEVIA.Model;
using VSBase;
using VSBase.Log;

namespace WELTEVIA.Config.Views
{
    /// <summary>
    /// 设备软件升级控件，
    /// 1）为了起到通用的效果，采用自定义设备选择树，并不是上下文菜单中的树
    /// 2）在上下文菜单的设备树中，可以升级设备软件
    /// </summary>
    [Export("ConfigPageItemUCDeviceUpdate")]
    public partial class UCDeviceUpdate : UserControl
    {
        /// <summary>
        /// 设备选择树
        /// </summary>
        WELTEVIA.Controls.DeviceTree.UCDeviceTree _ucDevTree;

        /// <summary>
        /// 升级设备软件
        /// </summary>
        public UCDeviceUpdate()
        {
            InitializeComponent();
            this.Loaded += UCDeviceUpdate_Loaded;
            // The view model receives this control itself rather than only data.
            ViewModel = new UCDeviceUpdateViewModel(this);
        }

        /// <summary>
        /// 视图模型
        /// </summary>
        private UCDeviceUpdateViewModel ViewModel
        {
            get { return this.DataContext as UCDeviceUpdateViewModel; }
            set { this.DataContext = value; }
        }

        /// <summary>
        /// 升级设备配置控件 载入事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void UCDeviceUpdate_Loaded(object sender, RoutedEventArgs e)
        {
            // Built on the first Loaded only, so checked states survive later reloads of the page.
            if (_ucDevTree == null)
            {
                //创建设备树,搜搜选项，只搜索设备名称
                _ucDevTree = new WELTEVIA.Controls.DeviceTree.UCDeviceTree(false);
                _ucDevTree.NodeCheckedChanged += _ucDevTree_NodeCheckedChanged;
                // Devices get check boxes but groups do not; the handler still filters on
                // ModelTypes before acting.
                _ucDevTree.ShowCheckBoxDevice = true;
                _ucDevTree.ShowCheckBoxDeviceGroup = false;
                _ucDevTree.ShowChannel = false;
                this.ccDeviceTree.Content = _ucDevTree;
            }
        }

        /// <summary>
        /// 当设备树中的设备复选框改变后
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _ucDevTree_NodeCheckedChanged(object sender, TreeNode e)
        {
            try
            {
                if (e == null) return;
                //如果是设备，则添加该节点到升级树
                if (e.ModelTypes == ModelTypes.Device)
                {
                    var device = DataEntry.Instance.GetAll<Device>().FirstOrDefault(d => d.ID == e.ID);
                    // Only Online or Network devices are passed on. For example, checking an
                    // offline device shows the tip and unchecks it again, while unchecking an
                    // offline device just clears it without a tip.
                    if (device.State == DeviceStates.Online || device.State == DeviceStates.Network)
                    {
                        // Sends a one-element list together with the node's new check state.
                        ViewModel?.ChangeDeviceList(new List<Device> { device }, e.IsChecked.Value);
                    }
                    else
                    {
                        //如果是勾选的，则提示不能操作
                        if (e.IsChecked == true)
                        {
                            MessageTip.ShowTipCenter(Localization.GetLanguageText("msgDeviceOffline"), null);
                        }
                        // Clearing the box keeps the tree in step, since this device was not
                        // handed to the view model in this call.
                        e.IsChecked = false;
                    }
                }
                //激活父窗体
                Application.Current.MainWindow.Activate();
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 按文件名排序
        /// </summary>
        private void btnSortByName_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //修改按钮样式
                btnSortByName.Foreground = Brushes.White;
                btnSortByName.IconBrush = Brushes.White;
                // Looked up with "as", so a missing or non-Brush "Button.Background" resource
                // leaves the active button with a null background.
                btnSortByName.Background = Application.Current.Resources["Button.Background"] as Brush;

                // The inactive button is dimmed to gray on silver; btnSortByProgress_Click applies
                // the same styling with the roles swapped.
                btnSortByProgress.Foreground = Brushes.Gray;
                btnSortByProgress.IconBrush = Brushes.Gray;
                btnSortByProgress.Background = Brushes.Silver;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 按进度值排序
        /// </summary>
        private void btnSortByProgress_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //修改按钮样式
                btnSortByProgress.Foreground = Brushes.White;
                btnSortByProgress.IconBrush = Brushes.White;
                btnSortByProgress.Background = Application.Current.Resources["Button.Background"] as Brush;

                btnSortByName.Foreground = Brushes.Gray;
                btnSortByName.IconBrush = Brushes.Gray;
                btnSortByName.Background = Brushes.Silver;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
    }
}
