/*
 * Fills the filter panel with a device tree that has checkboxes and passes each device check
 * change to UCFilterPanelViewModel.CheckedDevice. The tree is built and the event-type list
 * grouped on first Loaded. The view model then updates the per-device event filters from those
 * checks.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using WELTEVIA.Controls.DeviceTree;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using WELTEVIA.Model;
using VSBase.Log;
using WELTEVIA.Infrastructure.Extend;
using WELTEVIA.DataCore;

namespace WELTEVIA.Alarm.Views
{
    [System.ComponentModel.Composition.Export("UCFilterPanel")]
    [System.ComponentModel.Composition.Export(typeof(UCFilterPanel))]
    [System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public partial class UCFilterPanel : UserControl
    {
        /// <summary>
        /// Injected by MEF; no code shown here reads it.
        /// </summary>
        [System.ComponentModel.Composition.Import]
        Prism.Regions.IRegionManager _regionMng;
        WELTEVIA.Controls.DeviceTree.UCDeviceTree _ucDeviceTree;


        public UCFilterPanel()
        {
            InitializeComponent();

            this.Loaded += this.UCFilterPanel_Loaded;
        }

        [System.ComponentModel.Composition.Import()]
        UCFilterPanelViewModel ViewModel
        {
            get => DataContext as UCFilterPanelViewModel;
            set => DataContext = value;
        }

        private void UCFilterPanel_Loaded(object sender, RoutedEventArgs e)
        {
            if(this._ucDeviceTree == null)
            {
                // The tree lists devices of every status, has no fleet context menu and cannot be
                // dragged; it shows device checkboxes but not channels.
                this._ucDeviceTree = new UCDeviceTree(true, SearchUIDeviceStatus.All) { FleetContextMenu = null };
                this._ucDeviceTree.ShowChannel = false;
                this._ucDeviceTree.FleetNodeDragable = false;
                this._ucDeviceTree.VehicleNodeDragable = false;
                this._ucDeviceTree.ShowCheckBoxDevice = true;
                this._ucDeviceTree.ViewModel.SearchUIVisible = Visibility.Visible;
                this._ucDeviceTree.NodeCheckedChanged += this._ucDeviceTree_NodeCheckedChanged;
                ccDevTree.Content = this._ucDeviceTree;
                // The check handler is attached before BuildTree, so any check changes raised
                // while the tree builds are still forwarded.
                this._ucDeviceTree.BuildTree();

                //分组
                // 创建分组对象
                PropertyGroupDescription group = new PropertyGroupDescription("GroupName");

                // 设置ListBox按GroupName属性进行分组（两处面板共用视图模型的列表，只分组一次）
                var view = CollectionViewSource.GetDefaultView(list.ItemsSource);
                // WPF returns the same default view for the same collection, so without this count
                // check each extra Loaded, or each panel bound to that list, would add a duplicate
                // grouping level.
                if (view.GroupDescriptions.Count == 0)
                    view.GroupDescriptions.Add(group);
            }
        }

        private void _ucDeviceTree_NodeCheckedChanged(object sender, TreeNode e)
        {
            try
            {
                // Fleet and other node types are ignored, so only device check changes reach the
                // view model.
                if (e.ModelTypes != ModelTypes.Device)
                {
                    return;
                }
                // IsChecked.Value throws if the node reports the indeterminate state; that
                // exception is caught and logged below, and nothing is forwarded.
                bool b = e.IsChecked.Value;
                this.ViewModel?.CheckedDevice(e.ObjValue as Device, b);
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
    }
}
