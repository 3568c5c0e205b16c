/*
 * Builds and maintains the node tree for the device tree control. BuildTree reads all fleets and
 * devices from DataEntry, and ConvertTreeNode nests root fleets, then sub-fleets, devices and,
 * when ShowChannel is set, one child per video channel; the result is placed in Nodes. Every fleet
 * and device node that ConvertTreeNode builds is also recorded in _findResult, which the event
 * subscriptions made in the constructor search by ID to recolour device and channel icons on
 * state, alarm, location and playback events. Keywords, SearchUIStatus and SearchCommand drive a
 * three-state search box, and toggling the online filter rebuilds the whole tree. DeviceTree must
 * be set before BuildTree runs, because node creation reads its checkbox, channel and context-menu
 * settings.
 */
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Events;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Model;
using VSBase;
using VSBase.Log;
using Helper = VSBase.Helper;

namespace WELTEVIA.Controls.DeviceTree
{
    public class UCDeviceTreeViewModel : BindableBase
    {
        /// <summary>
        /// Read by GetSubTreeNodeByFleet2 to decide whether device nodes get channel children;
        /// CreateVehicleNode reads DeviceTree.ShowChannel instead.
        /// </summary>
        public bool ShowChannel { get; set; } = true;


        #region 依赖注入

        /// <summary>
        /// Resolved in the constructor; when it resolves to null, no alarm handlers are attached.
        /// </summary>
        private IAlarmService _alarmService = null;

        #endregion

        #region 属性

        private ObservableCollection<TreeNode> _nodes = new ObservableCollection<TreeNode>();
        /// <summary>
        /// Root collection bound by the view. BuildTree replaces the instance and raises a change,
        /// while DoSearch clears and refills the existing instance.
        /// </summary>
        public ObservableCollection<TreeNode> Nodes
        {
            get { return _nodes; }
            set { _nodes = value; OnPropertyChanged("Nodes"); }
        }

        private ObservableCollection<TreeNode> _findResult = new ObservableCollection<TreeNode>();
        /// <summary>
        /// Flat index of the fleet and device nodes of the current tree, searched by ID in the
        /// event handlers. Channel nodes are not in it; they are reached through their device
        /// node's Children.
        /// </summary>
        public ObservableCollection<TreeNode> FindResult
        {
            get { return _findResult; }
            set { _findResult = value; OnPropertyChanged("FindResult"); }
        }
        private string _keywords;

        /// <summary>
        /// Drives the search box state. Example: old "abc", new "" gives KeywordEmpty and icon size
        /// 11; old null, new "a" gives Keyword. Going from blank to blank changes no state.
        /// </summary>
        public string Keywords
        {
            get { return _keywords; }
            set
            {
                // Must be computed from the old value before _keywords is overwritten, since the
                // transition depends on both values.
                bool isStartSearch = false;
                if (!string.IsNullOrWhiteSpace(_keywords) && string.IsNullOrWhiteSpace(value))
                {
                    isStartSearch = true;
                }

                _keywords = value;
                OnPropertyChanged("Keywords");

                if (isStartSearch)
                {
                    SearchUIStatus = SearchUIStatus.KeywordEmpty;
                    SearchBtnIconSize = 11;
                }
                else if (!string.IsNullOrWhiteSpace(value))
                {
                    // Only switches when not already in Keyword, so typing further characters does
                    // not re-raise the state and size changes.
                    if (SearchUIStatus != SearchUIStatus.Keyword)
                    {
                        SearchUIStatus = SearchUIStatus.Keyword;
                        SearchBtnIconSize = 11;
                    }
                }
            }
        }

        private SearchUIStatus _searchUIStatus = SearchUIStatus.None;
        public SearchUIStatus SearchUIStatus
        {
            get { return _searchUIStatus; }
            set
            {
                _searchUIStatus = value;
                OnPropertyChanged("SearchUIStatus");

                // Any state other than None shows the result panel; only the KeywordEmpty branch
                // of OnSearch returns to None.
                SearchResultUIVisible = (value != SearchUIStatus.None);
            }
        }

        private SearchUIDeviceStatus _searchUIdeviceStatus = SearchUIDeviceStatus.All;
        public SearchUIDeviceStatus SearchUIDeviceStatus
        {
            get { return _searchUIdeviceStatus; }
            set
            {
                _searchUIdeviceStatus = value;
                OnPropertyChanged("SearchUIDeviceStatus");

                // Rebuilds the whole tree so device nodes are filtered again; this runs on every
                // assignment, even when the value is unchanged.
                BuildTree();
            }
        }

        private bool _searchResultUIVisible;
        public bool SearchResultUIVisible
        {
            get { return _searchResultUIVisible; }
            set
            {
                _searchResultUIVisible = value;
                OnPropertyChanged("SearchResultUIVisible");
            }
        }

        private bool _noResultMarkerVisible = false;
        public bool NoResultMarkerVisible
        {
            get { return _noResultMarkerVisible; }
            set
            {
                _noResultMarkerVisible = value;
                OnPropertyChanged("NoResultMarkerVisible");
            }
        }

        /// <summary>
        /// 13 is the size used in state None; the Keyword and KeywordEmpty transitions set 11, and
        /// OnSearch restores 13.
        /// </summary>
        private double _searchBtnIconSize = 13;
        public double SearchBtnIconSize
        {
            get { return _searchBtnIconSize; }
            set { _searchBtnIconSize = value; OnPropertyChanged("SearchBtnIconSize"); }
        }

        private TreeNode _searchItemSelected;
        public TreeNode SearchItemSelected
        {
            get { return _searchItemSelected; }
            set { _searchItemSelected = value; OnPropertyChanged("SearchItemSelected"); }
        }

        private Visibility _searchUIVisible = Visibility.Visible;
        public Visibility SearchUIVisible
        {
            get { return _searchUIVisible; }
            set { _searchUIVisible = value; OnPropertyChanged("SearchUIVisible"); }
        }

        private ICommand _serchChangeOnlineState;
        /// <summary>
        /// Set in the constructor to toggle SearchUIDeviceStatus between All and Online.
        /// </summary>
        public ICommand SerchChangeOnlineStateCommand
        {
            get { return _serchChangeOnlineState; }
            set { _serchChangeOnlineState = value; OnPropertyChanged("SerchChangeOnlineStateCommand"); }
        }


        private ICommand _searchCommand;
        public ICommand SearchCommand
        {
            get { return _searchCommand; }
            set { _searchCommand = value; OnPropertyChanged("SearchCommand"); }
        }

        private UCDeviceTree _deviceTree;
        public UCDeviceTree DeviceTree
        {
            get { return _deviceTree; }
            set { _deviceTree = value; OnPropertyChanged("DeviceTree"); }
        }

        #endregion

        #region 构造函数

        /// <summary>
        /// Creates the commands, hooks the alarm service and subscribes to four aggregator events.
        /// Each handler looks nodes up in _findResult, so it only affects nodes from the latest
        /// ConvertTreeNode call.
        /// </summary>
        public UCDeviceTreeViewModel()
        {
            SearchCommand = new DelegateCommand(OnSearch);
            // Every assignment here goes through the SearchUIDeviceStatus setter and therefore
            // rebuilds the tree.
            SerchChangeOnlineStateCommand = new DelegateCommand(() =>
            {
                if (SearchUIDeviceStatus == SearchUIDeviceStatus.All)
                {
                    SearchUIDeviceStatus = SearchUIDeviceStatus.Online;
                }
                else
                    SearchUIDeviceStatus = SearchUIDeviceStatus.All;
            });
            _alarmService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IAlarmService>();
            if (_alarmService != null)
            {
                _alarmService.AlarmHandled += _alarmService_AlarmHandled;
                _alarmService.Alarming += _alarmService_Alarming;
            }
            // A device with a known NetType gets #1ccd19 and its NetType on the device node and
            // its channel nodes; Unknown resets both to #afb5bc and Unknown. Example: NetType Wifi
            // with channel 1 VideoLost gives the device and channel 0 #1ccd19 and Wifi, while
            // channel 1 gets #afb5bc and still Wifi.
            Runtime.EventAggregator.GetEvent<DataCore.Events.DevStateChangedEvent>().Subscribe((args) =>
            {
                var node = _findResult.FirstOrDefault(d => d.ID == args.Dev.ID);
                if (node == null)
                    return;
                var IconColor = "#afb5bc";
                var netTypes = NetTypes.Unknown;
                if (args.Dev.NetType != NetTypes.Unknown)
                {
                    IconColor = "#1ccd19";
                    netTypes = args.Dev.NetType;
                }
                node.IconColor = IconColor;
                node.NetTypes = netTypes;
                // Children[index] corresponds to Channels[index] because GetSubTreeNodeByDevice
                // adds one child per channel in Channels order.
                for (var index = 0; index < node.Children.Count; index++)
                {
                    var child = node.Children[index];
                    child.IconColor = IconColor;
                    if (args.Dev.Channels[index].VideoLost)
                        child.IconColor = "#afb5bc";
                    child.NetTypes = netTypes;
                }
                // Clears TextAttached on the device's fleet node and, through
                // ClearParentFleetText, on every ancestor fleet.
                var fleetNode = _findResult.FirstOrDefault(d => d.ID == args.Dev.Fleet.ID);
                fleetNode.TextAttached = "";
                ClearParentFleetText(args.Dev.Fleet.ParentID);
            });
            // Reacts only to online, offline, alarm and alarm-cancel events. The device colour
            // follows Device.State: Alarm gives #d80519, Online gives #1ccd19, and any other state
            // leaves the colour unchanged.
            Runtime.EventAggregator.GetEvent<AlarmEvent>().Subscribe((args) =>
            {
                try
                {

                    #region 事件处理
                    if ((args.Info.EventType == EventType.DeviceOnline || args.Info.EventType == EventType.DeviceOffline || args.Info.IsAlarm) || args.Info.IsCancelAlarm)
                    {
                        var node = FindResult.FirstOrDefault(d => d.ID == args.Info.Device.ID);
                        if (node == null) return;
                        if (args.Info.Device.State == DeviceStates.Alarm)
                        {
                            node.IconColor = "#d80519";
                        }
                        else if (args.Info.Device.State == DeviceStates.Online)
                        {
                            node.IconColor = "#1ccd19";
                        }
                        // Channels get #afb5bc on DeviceOffline; otherwise they get #1ccd19 unless
                        // that channel has VideoLost, again matched by position.
                        for (var index = 0; index < node.Children.Count; index++)
                        {
                            var child = node.Children[index];
                            if (args.Info.EventType == EventType.DeviceOffline)
                            {
                                child.IconColor = "#afb5bc";
                            }
                            else
                            {
                                child.IconColor = "#1ccd19";
                                if (args.Info.Device.Channels[index].VideoLost)
                                    child.IconColor = "#afb5bc";
                            }

                        }
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    // Any exception is logged so it does not escape the handler.
                    Logger.Exp(ex);
                }
            });

            // Only channel nodes are updated: each gets all three NetTypes flags and #1ccd19,
            // except VideoLost channels, which get Unknown and #afb5bc. The device node itself
            // keeps its colour and NetTypes.
            Runtime.EventAggregator.GetEvent<DeviceLocationChangedEvent>().Subscribe((args) =>
            {
                var node = _findResult.FirstOrDefault(d => d.ID == args.Device.ID);
                if (node == null)
                    return;
                for (var i = 0; i < node.Children.Count; i++)
                {
                    var child = node.Children[i];
                    child.NetTypes = NetTypes.Wifi | NetTypes.G4 | NetTypes.Wire;
                    child.IconColor = "#1ccd19";
                    if (args.Device.Channels[i].VideoLost)
                    {
                        child.IconColor = "#afb5bc";
                        child.NetTypes = NetTypes.Unknown;
                    }
                }
            });

            // Switches the channel node's icon glyph between two values according to IsPlay. The
            // channel's position in the device's Channels list from DataEntry is used as the index
            // into the device node's Children.
            Runtime.EventAggregator.GetEvent<Events.ChannelPlay>().Subscribe((args) =>
            {
                var node = _findResult.FirstOrDefault(d => d.ID == args.VideoChannel.DVR.ID);
                var device = DataEntry.Instance.GetAll<Device>().FirstOrDefault(d => d.ID == args.VideoChannel.DVR.ID);
                int index = device.Channels.FindIndex(d => d.ID == args.VideoChannel.ID);

                // The guard covers a device not in the tree, a channel not found (index -1), and a
                // device node built with fewer children, for example an empty Children list when
                // ShowChannel was false.
                if (node == null || index < 0 || index >= node.Children.Count) return;

                if (args.IsPlay)
                {
                    node.Children[index].Icon = "\uE680";
                }
                else
                    node.Children[index].Icon = "\uE6AF";
            });
        }

        private void _alarmService_Alarming(EventInfo obj)
        {
            try
            {
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void _alarmService_AlarmHandled(EventInfo obj)
        {
            try
            {
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        #endregion

        #region 成员方法
        /// <summary>
        /// The button's action depends on the box state. In Keyword it clears the text, which the
        /// Keywords setter turns into KeywordEmpty when the old text was non-blank. In KeywordEmpty
        /// it closes the panel, hides the no-result marker and restores icon size 13. So with a
        /// non-blank keyword, two clicks return to None.
        /// </summary>
        private void OnSearch()
        {
            try
            {
                switch (SearchUIStatus)
                {
                    case SearchUIStatus.None:
                        break;
                    case SearchUIStatus.Keyword:
                        Keywords = "";
                        break;
                    case SearchUIStatus.KeywordEmpty:
                        SearchUIStatus = SearchUIStatus.None;
                        NoResultMarkerVisible = false;
                        SearchBtnIconSize = 13;
                        break;
                }

            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Shows the no-result marker up front. The search callback hides it on the first non-empty
        /// partial result and, when the search is finished, appends findList to Nodes.
        /// </summary>
        private void DoSearch()
        {
            try
            {
                NoResultMarkerVisible = true;

                Nodes.Clear();
                List<TreeNode> findList = new List<TreeNode>();

                if (Runtime.SearchService != null)
                {
                    var state = Runtime.SearchService.StartSearch(Keywords, (modelType, result, finished) =>
                    {
                        try
                        {
                            if (finished)
                            {
                                // Marshalled to the dispatcher because Nodes is bound to the view
                                // and the callback may arrive on another thread.
                                AppDispatcher.BeginInvoke(() =>
                                {
                                    Nodes.AddRange(findList);
                                });
                            }
                            else
                            {
                                if (NoResultMarkerVisible && result != null && result.Count() > 0)
                                {
                                    AppDispatcher.BeginInvoke(() =>
                                    {
                                        NoResultMarkerVisible = false;
                                    });
                                }
                                if (modelType == ModelTypes.Vehicle)
                                {
                                    foreach (object item in result)
                                    {
                                    }
                                }
                                else if (modelType == ModelTypes.Fleet)
                                {
                                    foreach (object item in result)
                                    {
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Exp(ex);
                        }
                    });
                    switch (state)
                    {
                        case GlobalSearchError.Success:
                            break;
                        case GlobalSearchError.ManagersEmpty:
                            break;
                        case GlobalSearchError.CommandNotRegisted:
                            break;
                        default:
                            break;
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Root fleets are those with a null or empty ParentID; each gets its sub-fleets
        /// recursively, then its devices. Example: fleet A (root), fleet B (parent A) and device d
        /// in B give A, with child B, with child d; A, B and d all go into _findResult.
        /// </summary>
        public ObservableCollection<TreeNode> ConvertTreeNode(List<Fleet> fleets, List<Device> devices)
        {
            ObservableCollection<TreeNode> res = new ObservableCollection<TreeNode>();
            _findResult.Clear();
            foreach (Fleet fleet in fleets.Where(d => d.ParentID == "" || d.ParentID == null))
            {
                var node = new TreeNode() { Text = fleet.Name, ID = fleet.ID, ObjValue = fleet, Icon = "\uE660" };
                node.DeviceTree = DeviceTree;
                node.ModelTypes = ModelTypes.Fleet;

                List<Fleet> subFleets2 = fleets.Where(d => d.ParentID == fleet.ID).ToList();
                if (subFleets2.Count > 0)
                {
                    // ShowCheckBox takes the group setting when sub-fleets exist, then the device
                    // setting when devices exist. So a root with both ends up with
                    // ShowCheckBoxDevice, and a root with neither keeps the TreeNode default.
                    node.ShowCheckBox = this.DeviceTree.ShowCheckBoxDeviceGroup;
                    // Only roots that have sub-fleets are expanded.
                    node.Expanded = true;
                    node.Children.AddRange(GetSubTreeNodeByFleet(subFleets2, fleets, devices));
                }
                List<Device> subDevices = devices.Where(d => d.Fleet.ID == fleet.ID).ToList();
                if (subDevices.Count > 0)
                {
                    node.ShowCheckBox = this.DeviceTree.ShowCheckBoxDevice;
                    node.Children.AddRange(GetSubTreeNodeByFleet2(subDevices, devices));
                }
                // _findResult is cleared at the start of each call, so it holds only the nodes of
                // the current build.
                _findResult.Add(node);
                res.Add(node);
            }
            return res;
        }

        /// <summary>
        /// Reads every fleet and device and replaces Nodes. An exception is logged and leaves the
        /// previous Nodes instance in place.
        /// </summary>
        public void BuildTree()
        {
            try
            {
                var fleets = DataEntry.Instance.GetAll<Fleet>();
                var devices = DataEntry.Instance.GetAll<Device>();
                Nodes = ConvertTreeNode(fleets, devices);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Fills groupNode from DataEntry: recursively creates sub-fleet nodes, then vehicle nodes,
        /// restoring IsChecked, IsSelected and Expanded from the RuntimeLive.TreeNodesChecked entry
        /// with the same ID. A missing entry gives false for all three.
        /// </summary>
        private void CreateFleetNodeTree(Fleet fleet, TreeNode groupNode)
        {
            try
            {
                if (fleet == null || groupNode == null)
                    return;
                // Marks the group as populated before its children are added.
                groupNode.ChildrenCreated = true;
                List<Fleet> fleetes = DataEntry.Instance.GetAll<Fleet>();
                List<Fleet> subFleetes = fleetes.FindAll(f => f.ParentID == fleet.ID);
                foreach (Fleet item in subFleetes)
                {
                    TreeNode node = CreateFleetNode(item);
                    CreateFleetNodeTree(item, node);
                    // Runs after the recursive call, so the child's AllVehicleNodes already holds
                    // every vehicle of its subtree, and the parent accumulates the whole subtree
                    // in turn.
                    groupNode.AllVehicleNodes.AddRange(node.AllVehicleNodes);
                    node.ID = item.ID;
                    var oldNode = RuntimeLive.TreeNodesChecked.FirstOrDefault(d => d.ID == item.ID);
                    node.IsChecked = oldNode?.IsChecked == true;
                    node.IsSelected = oldNode?.IsSelected == true;
                    node.Expanded = oldNode?.Expanded == true;
                    groupNode.Children.Add(node);
                    // The suffix is [vehicles not Offline / all vehicles] in the sub-fleet's
                    // subtree. For example, 3 of 5 not Offline gives [3/5]; Unknown state counts
                    // as not Offline here.
                    node.TextAttached = $"[{node.AllVehicleNodes.ToList().FindAll(n => (n.ObjValue as Vehicle).Device.State != DeviceStates.Offline).Count}/{node.AllVehicleNodes.Count}]";
                }

                // With the Online filter, vehicles whose device is Offline or Unknown are left
                // out, so they are also absent from AllVehicleNodes and from the parent's counts.
                List<Vehicle> vehicles = null;
                if (SearchUIDeviceStatus == SearchUIDeviceStatus.All)
                    vehicles = DataEntry.Instance.GetAll<Vehicle>().FindAll(v => v.Fleet == fleet);
                else
                    vehicles = DataEntry.Instance.GetAll<Vehicle>().FindAll(v => v.Fleet == fleet && v.Device.State != DeviceStates.Offline && v.Device.State != DeviceStates.Unknown);

                foreach (Vehicle item in vehicles)
                {
                    TreeNode node = CreateVehicleNode(item);
                    groupNode.AllVehicleNodes.Add(node);
                    node.ID = item.ID;
                    var oldNode = RuntimeLive.TreeNodesChecked.FirstOrDefault(d => d.ID == item.ID);
                    node.IsChecked = oldNode?.IsChecked == true;
                    node.IsSelected = oldNode?.IsSelected == true;
                    node.Expanded = oldNode?.Expanded == true;
                    groupNode.Children.Add(node);
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Registers the node in DeviceTree.AllNodes; the caller sets the ID and the restored
        /// check, selection and expansion state.
        /// </summary>
        private TreeNode CreateFleetNode(Fleet item)
        {
            TreeNode node = new TreeNode();
            node.ObjValue = item;
            node.Text = item.Name;
            node.DeviceTree = DeviceTree;
            node.ShowCheckBox = this.DeviceTree.ShowCheckBoxDeviceGroup;
            node.ContextMenu = this.DeviceTree.FleetContextMenu;
            this.DeviceTree.AllNodes.Add(node);
            return node;
        }

        /// <summary>
        /// Channel children are created only when DeviceTree.ShowChannel is set. Each channel node
        /// is added to AllNodes before the vehicle node.
        /// </summary>
        private TreeNode CreateVehicleNode(Vehicle item)
        {
            TreeNode node = new TreeNode();
            node.DeviceTree = DeviceTree;
            node.ShowCheckBox = this.DeviceTree.ShowCheckBoxDevice;
            node.ObjValue = item;
            node.Text = item.Name;
            // Set because channel children, if any, are built here eagerly.
            node.ChildrenCreated = true;
            node.ContextMenu = this.DeviceTree.VehicleContextMenu;
            if (this.DeviceTree.ShowChannel)
            {
                foreach (var child in item.Device.Channels)
                {
                    TreeNode childNode = new TreeNode();
                    childNode.DeviceTree = DeviceTree;
                    childNode.ShowCheckBox = this.DeviceTree.ShowCheckBoxChannel;
                    childNode.ObjValue = child;
                    childNode.Text = child.Name;
                    childNode.ContextMenu = this.DeviceTree.ChannelContextMenu;
                    node.Children.Add(childNode);
                    this.DeviceTree.AllNodes.Add(childNode);
                }
            }
            this.DeviceTree.AllNodes.Add(node);
            return node;
        }

        /// <summary>
        /// Walks up the fleet hierarchy from id, clearing TextAttached on each fleet node. It stops
        /// at a null or empty id or at a fleet that DataEntry does not return.
        /// </summary>
        private void ClearParentFleetText(string id)
        {
            if (id == "" || id == null)
                return;
            Fleet f = DataEntry.Instance.GetAll<Fleet>().FirstOrDefault(d => d.ID == id);
            if (f == null)
                return;
            TreeNode node = _findResult.FirstOrDefault(d => d.ID == f.ID);
            node.TextAttached = "";

            ClearParentFleetText(f.ParentID);
        }

        /// <summary>
        /// Recursive builder for non-root fleets: children are sub-fleets first, then devices.
        /// Unlike roots, ShowCheckBox always uses the group setting and nodes are not expanded.
        /// Each node enters _findResult after its descendants.
        /// </summary>
        private ObservableCollection<TreeNode> GetSubTreeNodeByFleet(List<Fleet> subFleets2, List<Fleet> fleets, List<Device> devices)
        {
            ObservableCollection<TreeNode> res = new ObservableCollection<TreeNode>();
            foreach (Fleet fleet in subFleets2)
            {
                TreeNode node = new TreeNode() { Text = fleet.Name, ID = fleet.ID, ObjValue = fleet, Icon = "\uE660" };
                node.ModelTypes = ModelTypes.Fleet;
                node.DeviceTree = DeviceTree;

                List<Fleet> subFleets = fleets.Where(d => d.ParentID == fleet.ID).ToList();
                if (subFleets.Count > 0)
                {
                    node.Children.AddRange(GetSubTreeNodeByFleet(subFleets, fleets, devices));
                }
                List<Device> subDevices = devices.Where(d => d.Fleet.ID == fleet.ID).ToList();
                if (subDevices.Count > 0)
                {
                    node.Children.AddRange(GetSubTreeNodeByFleet2(subDevices, devices));
                }
                node.ShowCheckBox = this.DeviceTree.ShowCheckBoxDeviceGroup;
                _findResult.Add(node);
                res.Add(node);
            }
            return res;
        }

        /// <summary>
        /// Builds the device nodes of one fleet. With the Online filter only Offline devices are
        /// dropped, so Unknown devices remain, unlike in CreateFleetNodeTree. The colour is #afb5bc
        /// when NetType is Unknown, otherwise #1ccd19.
        /// </summary>
        private ObservableCollection<TreeNode> GetSubTreeNodeByFleet2(IEnumerable<Device> subDevices, List<Device> devices)
        {
            ObservableCollection<TreeNode> res = new ObservableCollection<TreeNode>();
            IEnumerable<Device> filtered = subDevices;
            if (SearchUIDeviceStatus != SearchUIDeviceStatus.All)
                filtered = filtered.Where(d => d.State != DeviceStates.Offline);

            foreach (Device device in filtered)
            {
                TreeNode node = new TreeNode()
                {
                    Text = device.Name,
                    NetTypes = device.NetType,
                    ID = device.ID,
                    ObjValue = device,
                    IconColor = device.NetType == NetTypes.Unknown ? "#afb5bc" : "#1ccd19",
                    Icon = Helper.Decode(device.Icon.Replace("xe", "\\ue"))
                };

                // Uses this view model's ShowChannel, not DeviceTree.ShowChannel. When it is false
                // the device has no children, so the channel-index handlers find nothing to
                // update.
                if (ShowChannel)
                    node.Children.AddRange(GetSubTreeNodeByDevice(device));
                node.ModelTypes = ModelTypes.Device;
                node.ShowCheckBox = this.DeviceTree.ShowCheckBoxDevice;
                node.DeviceTree = DeviceTree;
                res.Add(node);
                _findResult.Add(node);
            }
            return res;
        }

        /// <summary>
        /// Creates one node per channel in Channels order with ChannelIndex i. The node ID is the
        /// device's ID, so a channel node is identified by device ID plus ChannelIndex.
        /// </summary>
        private ObservableCollection<TreeNode> GetSubTreeNodeByDevice(Device device)
        {
            ObservableCollection<TreeNode> res = new ObservableCollection<TreeNode>();
            for (int i = 0; i < device.Channels.Count; i++)
            {
                VideoChannel channel = device.Channels[i];
                TreeNode node = new TreeNode();
                node.DeviceTree = DeviceTree;
                node.ShowCheckBox = this.DeviceTree.ShowCheckBoxChannel;
                node.ContextMenu = DeviceTree.ChannelContextMenu;
                node.ModelTypes = ModelTypes.Camera;
                node.Text = channel.Name;
                // Unknown NetType overrides VideoLost, and both give #afb5bc; only a device with a
                // known NetType and a channel without VideoLost gets #1ccd19.
                node.IconColor = device.NetType == NetTypes.Unknown ? "#afb5bc" : channel.VideoLost ? "#afb5bc" : "#1ccd19";
                node.NetTypes = device.NetType;
                node.Icon = "\uE6AF";
                node.ChannelIndex = i;
                node.ID = device.ID;
                res.Add(node);
            }
            return res;
        }
        #endregion
    }
}
