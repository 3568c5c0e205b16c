/*
 * Keeps the alarm panel's state for a WPF view: it listens to the alarm service, holds the
 * unhandled alarms grouped by event type, and builds a tree of vehicle nodes whose children are
 * event nodes. A new alarm is added to its type group, AlarmsChanged is raised, and then the event
 * node is created and hung under its vehicle's node. A handled alarm is removed from its group and
 * its node is greyed and usually hidden. ShowAlarmsByType and ShowAlarmHandled change the filter
 * fields and call RefreshAlarmNodes to recompute every node's visibility. Selecting an event fills
 * the detail strings, and the commands drive search state, the filter dialog, handling, talk,
 * listen and collapsing the panel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using HandyControl.Controls;
using Prism.Commands;
using Prism.Mvvm;
using WELTEVIA.Controls.Bussiness;
using WELTEVIA.Controls.DeviceTree;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Model;
using WELTEVIAClient.Events;
using VSBase;
using VSBase.Log;
using Localization = WELTEVIA.Infrastructure.Localization;

namespace WELTEVIAClient.ViewModels
{
    [Export]
    class UCAlarmMsgPanelViewModel : BindableBase
    {
        /// <summary>
        /// Filled by MEF after construction rather than through the constructor, so the audio
        /// handlers reach it with the null-conditional operator.
        /// </summary>
        [Import]
        IAudioService _audioService;

        IAlarmService _alarmService;
        /// <summary>
        /// Holds only unhandled alarms, one collection per event type; AlarmHandled removes
        /// entries, so RefreshAlarmNodes treats membership here as "pending". The same collection
        /// instance is handed to AlarmsChanged listeners.
        /// </summary>
        Dictionary<EventType, ObservableCollection<EventInfo>> _eventGroupsByEventType = new Dictionary<EventType, ObservableCollection<EventInfo>>();
        /// <summary>
        /// EventType.None means no type filter, so events of every type are shown.
        /// </summary>
        EventType _currentEventType;
        /// <summary>
        /// When true the tree shows handled events instead of pending ones.
        /// </summary>
        bool _showHandledEvents;
        bool _searchResultUIVisible;
        string _keywords;
        EventInfo _eventInfoSelected;
        Visibility _noAlarmMarkerVisible;
        SearchUIStatus _searchUIStatus;

        string _eventDesc;
        string _timeDesc;
        string _speedDesc;
        string _stateDesc;
        string _location;
        string _mileage;
        ICommand _searchCommand;

        /// <summary>
        /// Vehicle ID to vehicle node; each vehicle gets one node, added to AlarmVehicles when it
        /// is first seen.
        /// </summary>
        Dictionary<string, TreeNode> _vehicleNodes = new Dictionary<string, TreeNode>();
        /// <summary>
        /// Event ID to event node, used to find the node again when the alarm is handled or the
        /// filter changes.
        /// </summary>
        Dictionary<string, TreeNode> _eventNodes = new Dictionary<string, TreeNode>();
        Dictionary<string, TreeNode> _eventNodesUnit = new Dictionary<string, TreeNode>();
        ObservableCollection<TreeNode> _alarmVehicles = new ObservableCollection<TreeNode>();
        ObservableCollection<TreeNode> _findResult = new ObservableCollection<TreeNode>();

        Visibility _processedButtonVisible = Visibility.Collapsed;

        /// <summary>
        /// Subscribes to both alarm events before any alarm can reach the tree, and wires each
        /// command to its handler.
        /// </summary>
        [ImportingConstructor]
        public UCAlarmMsgPanelViewModel(IAlarmService alarmService)
        {
            _alarmService = alarmService;
            _alarmService.Alarming += _alarmService_Alarming;
            _alarmService.AlarmHandled += _alarmService_AlarmHandled;


            SearchCommand = new DelegateCommand(OnSearch);
            FilterCommand = new DelegateCommand(OnAlarmFilter);
            ProcessCommand = new DelegateCommand(OnProcess);
            AlarmVideoCommand = new DelegateCommand(OnAlarmVideo);
            TalkCommand = new DelegateCommand(OnTalk);
            ListenCommand = new DelegateCommand(OnListen);
            CollapseCommand = new DelegateCommand(OnCollapse);
        }

        private void _alarmService_AlarmHandled(EventInfo obj)
        {
            try
            {
                if (obj == null) return;
                // An event of a type never seen by Alarming has no group, so there is nothing to
                // remove or report.
                if (_eventGroupsByEventType.ContainsKey(obj.EventType))
                {
                    _eventGroupsByEventType[obj.EventType].Remove(obj);
                    AlarmsChanged?.Invoke(obj.EventType, _eventGroupsByEventType[obj.EventType]);
                }

                if (ProcessedButtonVisible == Visibility.Collapsed)
                {
                    ProcessedButtonVisible = Visibility.Visible;
                }

                // The tree part runs only when Alarming has already built a node for this event
                // ID.
                if (_eventNodes.ContainsKey(obj.ID))
                {
                    // While search results are shown the node stays visible, so only its colour
                    // changes.
                    if (!SearchResultUIVisible)
                    {
                        _eventNodes[obj.ID].Visibility = Visibility.Collapsed;
                    }
                    _eventNodes[obj.ID].NodeBrush = Brushes.Silver;

                    // The vehicle node exists here because Alarming adds the event node and its
                    // vehicle node in the same step.
                    TreeNode node = _vehicleNodes[obj.Device.Vehicle.ID];
                    // A vehicle whose only child was this event is hidden, leaving no empty
                    // vehicle rows in the pending view.
                    if (node.Children.Count == 1 && node.Visibility == Visibility.Visible && !SearchResultUIVisible)
                    {
                        node.Visibility = Visibility.Collapsed;
                    }

                    // The prefix counts only visible children; for example a vehicle "Bus7" with
                    // three children, one now collapsed, becomes "(2)Bus7".
                    node.Text = string.Format("({1}){0}", obj.Device.Vehicle.Name, node.Children.ToList().FindAll(c => c.Visibility == Visibility.Visible).Count);

                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void _alarmService_Alarming(EventInfo obj)
        {
            try
            {
                if (obj == null) return;
                // Only events flagged as alarms enter the panel; others are ignored silently.
                if (!obj.IsAlarm) return;
                // Both are needed because the tree is keyed by vehicle ID and labelled with the
                // vehicle name.
                if (obj.Device == null || obj.Device.Vehicle == null) return;

                if (!_eventGroupsByEventType.ContainsKey(obj.EventType))
                {
                    _eventGroupsByEventType.Add(obj.EventType, new ObservableCollection<EventInfo>());
                }
                _eventGroupsByEventType[obj.EventType].Add(obj);

                // Listeners are told before the tree node exists, since node building happens
                // later inside the dispatcher call.
                AlarmsChanged?.Invoke(obj.EventType, _eventGroupsByEventType[obj.EventType]);

                // The node building runs through AppDispatcher.Invoke, with obj passed in as
                // eventInfo.
                AppDispatcher.Invoke((eventInfo) =>
                {
                    // The label is the event time plus the localized type; the node starts visible
                    // only when the type filter is None or matches, and the panel is not in
                    // handled mode.
                    TreeNode eventNode = new TreeNode() { Text = string.Format("{0} {1}", eventInfo.EventTime.ToString("HH:mm:ss"), Localization.GetEventTypeString(eventInfo.EventType, obj.Device)), ChildrenCreated = true, Visibility = (_currentEventType == EventType.None || _currentEventType == obj.EventType) && !_showHandledEvents ? Visibility.Visible : Visibility.Collapsed };

                    // G-sensor alarms append the triggered flags; for example AccX and Collision
                    // give "x," and then the collision text plus a comma, which TrimEnd turns into
                    // " (x,<collision text>)".
                    if (eventInfo.EventType == EventType.GSensor)
                    {
                        EventInfoGSensor einfo = eventInfo as EventInfoGSensor;
                        var temp = "";
                        if (einfo.AccX)
                        {
                            temp += "x,";
                        }
                        if (einfo.AccY)
                        {
                            temp += "y,";
                        }
                        if (einfo.AccZ)
                        {
                            temp += "z,";
                        }
                        // Acceleration and deceleration are exclusive here: if both flags are set
                        // only the acceleration text is added.
                        if (einfo.RapidAcc)
                        {
                            temp += this.GetLangText("strRapidAcc") + ",";
                        }
                        else if (einfo.RapidDec)
                        {
                            temp += this.GetLangText("strRapidDec") + ",";
                        }
                        if (einfo.RapidTurn)
                        {
                            temp += this.GetLangText("strRapidTurn") + ",";
                        }
                        if (einfo.Collision)
                        {
                            temp += this.GetLangText("strCollision") + ",";
                        }
                        if (einfo.RolloverSide)
                        {
                            temp += this.GetLangText("strRolloverSide") + ",";
                        }
                        if (einfo.Rollover)
                        {
                            temp += this.GetLangText("strRollover") + ",";

                        }
                        eventNode.Text += string.Format(" ({0})", temp.TrimEnd(','));
                    }
                    else if (eventInfo.EventType == EventType.Custom)
                    {
                        EventInfoCustom einfo = eventInfo as EventInfoCustom;
                        eventNode.Text += Localization.GetEnumText<AlarmTypeCustomNORRIDOR>(einfo.CustomEventType);
                    }

                    // Keyed by EventIDTTX; when a key repeats, the first node stays in the map.
                    if (!_eventNodesUnit.ContainsKey(obj.EventIDTTX))
                    {
                        _eventNodesUnit.Add(obj.EventIDTTX, eventNode);
                    }

                    // When an ID repeats, the map keeps the earlier node, while the new node is
                    // still added under the vehicle below.
                    if (!_eventNodes.ContainsKey(obj.ID))
                    {
                        _eventNodes.Add(obj.ID, eventNode);
                    }

                    #region 更新车辆节点
                    if (_vehicleNodes.ContainsKey(eventInfo.Device.Vehicle.ID))
                    {
                        TreeNode vehicleNode = _vehicleNodes[eventInfo.Device.Vehicle.ID];
                        vehicleNode.Children.Add(eventNode);
                        // A visible new event reveals a vehicle node that earlier filtering or
                        // handling had collapsed.
                        if (eventNode.Visibility == Visibility.Visible && vehicleNode.Visibility == Visibility.Collapsed)
                        {
                            vehicleNode.Visibility = Visibility.Visible;
                        }
                        vehicleNode.Text = string.Format("({1}){0}", eventInfo.Device.Vehicle.Name, vehicleNode.Children.ToList().FindAll(c => c.Visibility == Visibility.Visible).Count);
                    }
                    else
                    {
                        TreeNode vehicleNode = new TreeNode();
                        vehicleNode.ChildrenCreated = true;
                        vehicleNode.Children.Add(eventNode);
                        // A new vehicle node has one child, so its label is "(1)" plus the vehicle
                        // name.
                        vehicleNode.Text = string.Format("({1}){0}", eventInfo.Device.Vehicle.Name, vehicleNode.Children.Count);
                        // The new vehicle row is hidden in handled mode or when its first event is
                        // filtered out.
                        if (_showHandledEvents || vehicleNode.Children[0].Visibility == Visibility.Collapsed)
                        {
                            vehicleNode.Visibility = Visibility.Collapsed;
                        }
                        AlarmVehicles.Add(vehicleNode);
                        _vehicleNodes.Add(eventInfo.Device.Vehicle.ID, vehicleNode);
                    }
                    #endregion
                    // The first alarm to reach the tree hides the "no alarm" marker.
                    if (NoAlarmMarkerVisible == Visibility.Visible)
                    {
                        NoAlarmMarkerVisible = Visibility.Collapsed;
                    }

                }, obj);

            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Raised with the event type and that type's current pending collection after each add or
        /// removal.
        /// </summary>
        internal event Action<EventType, ObservableCollection<EventInfo>> AlarmsChanged;

        public ObservableCollection<TreeNode> AlarmVehicles
        {
            get { return _alarmVehicles; }
            set
            {
                _alarmVehicles = value;
                OnPropertyChanged("AlarmVehicles");
            }
        }

        public ObservableCollection<TreeNode> FindResult
        {
            get { return _findResult; }
            set
            {
                _findResult = value;
                OnPropertyChanged("FindResult");
            }
        }

        public bool SearchResultUIVisible
        {
            get { return _searchResultUIVisible; }
            set
            {
                _searchResultUIVisible = value;
                OnPropertyChanged("SearchResultUIVisible");
            }
        }

        public string Keywords
        {
            get { return _keywords; }
            set
            {
                // True only when the text goes from non-blank to blank; for example "abc" to ""
                // moves the status to Searched, while "" to "a" moves it to Searching.
                bool flag = !string.IsNullOrWhiteSpace(_keywords) && string.IsNullOrWhiteSpace(value);
                _keywords = value;
                OnPropertyChanged("Keywords");
                if (flag)
                {
                    SearchUIStatus = SearchUIStatus.Searched;
                }
                if (!string.IsNullOrWhiteSpace(value) && SearchUIStatus != SearchUIStatus.Searching)
                {
                    SearchUIStatus = SearchUIStatus.Searching;
                }
                // Every change of the text, including clearing it, reruns the search.
                DoSearch();
            }
        }

        public EventInfo EventInfoSelected
        {
            get { return _eventInfoSelected; }
            set
            {
                _eventInfoSelected = value;
                OnPropertyChanged("EventInfoSelected");
                if (value != null)
                {
                    // Detail fields are refreshed only for a non-null selection; clearing the
                    // selection keeps the last values on screen.
                    EventDesc = Localization.GetEventTypeString(value.EventType, value.Device);
                    SpeedDesc = WELTEVIA.Infrastructure.Helper.ConvertSpeedToLocal(value.GPS.SpeedUnit, value.GPS.Speed, true);
                    TimeDesc = value.EventTime.ToString("yyyy/MM/dd HH:mm:ss");
                    // Mileage is converted from kilometres and suffixed with the localized name of
                    // the GIS speed unit in the local config.
                    Mileage = WELTEVIA.Infrastructure.Helper.ConvertSpeedToLocal(SpeedUnit.KM, value.GPS.Mileage, false) + Localization.GetLanguageText(VSBase.Helper.GetEnumDesc(LocalParamManager.Config.GIS.SpeedUnit));
                    AlarmLocation = value.GPS.Address;

                    if (string.IsNullOrWhiteSpace(value.GPS.Address) && value.GPS.IsValid)//向GIS获取地址，结果要保证有效
                    {
                        // The event itself is passed as userData so the callback can tell which
                        // event the address belongs to.
                        Runtime.Map.ReverseGeocodingAsync(new GISCore.LatLng() { CoordinateType = GISCore.CoordinateTypes.WGS84, Lat = value.GPS.LatLng.Lat, Lng = value.GPS.LatLng.Lng }, (addr, userData) =>
                        {
                            var eventInfo = userData as EventInfo;
                            // The address is stored on the event, so selecting it again later
                            // needs no new lookup.
                            eventInfo.GPS.Address = addr;
                            // A result that arrives after the user picked a different event only
                            // updates the stored address, not the displayed location.
                            if (eventInfo == EventInfoSelected)
                            {
                                AppDispatcher.Invoke(() =>
                                {
                                    AlarmLocation = addr;
                                });
                            }
                        }, value);
                    }
                }
            }
        }

        public Visibility NoAlarmMarkerVisible
        {
            get { return _noAlarmMarkerVisible; }
            set
            {
                _noAlarmMarkerVisible = value;
                OnPropertyChanged("NoAlarmMarkerVisible");
            }
        }

        public Visibility ProcessedButtonVisible
        {
            get { return _processedButtonVisible; }
            set { _processedButtonVisible = value; OnPropertyChanged("ProcessedButtonVisible"); }
        }

        public SearchUIStatus SearchUIStatus
        {
            get { return _searchUIStatus; }
            set
            {
                _searchUIStatus = value;
                OnPropertyChanged("SearchUIStatus");
                // The search result view is shown for every status except None.
                SearchResultUIVisible = value != SearchUIStatus.None;
                if (value != SearchUIStatus.None)
                {
                    SearchResultUIVisible = true;
                }
                else
                {
                    SearchResultUIVisible = false;
                }
            }
        }

        public string EventDesc
        {
            get { return _eventDesc; }
            set
            {
                _eventDesc = value;
                OnPropertyChanged("EventDesc");
            }
        }

        public string TimeDesc
        {
            get { return _timeDesc; }
            set
            {
                _timeDesc = value;
                OnPropertyChanged("TimeDesc");
            }
        }

        public string SpeedDesc
        {
            get { return _speedDesc; }
            set
            {
                _speedDesc = value;
                OnPropertyChanged("SpeedDesc");
            }
        }

        public string StateDesc
        {
            get { return _stateDesc; }
            set
            {
                _stateDesc = value;
                OnPropertyChanged("StateDesc");
            }
        }

        public string AlarmLocation
        {
            get { return _location; }
            set
            {
                _location = value;
                OnPropertyChanged("AlarmLocation");
            }
        }

        public string Mileage
        {
            get { return _mileage; }
            set
            {
                _mileage = value;
                OnPropertyChanged("Mileage");
            }
        }

        public ICommand CollapseCommand { get; private set; }

        private void OnCollapse()
        {
            Runtime.EventAggregator.GetEvent<ShowAlarmMessagePanelEvent>().Publish(new ShowAlarmMessagePanelEventArgs() { ShowOn = false });
        }

        public ICommand SearchCommand
        {
            get { return _searchCommand; }
            set
            {
                _searchCommand = value;
                OnPropertyChanged("SearchCommand");
            }
        }

        public ICommand FilterCommand { get; private set; }
        public ICommand ProcessCommand { get; private set; }
        public ICommand AlarmVideoCommand { get; private set; }
        public ICommand TalkCommand { get; private set; }
        public ICommand ListenCommand { get; private set; }

        private void OnSearch()
        {
            try
            {
                // The button steps back one state each press: from Searching it clears the
                // keywords, which through the Keywords setter moves to Searched; from Searched it
                // returns to None and hides the results.
                switch (SearchUIStatus)
                {
                    case SearchUIStatus.Searching:
                        Keywords = "";
                        break;
                    case SearchUIStatus.Searched:
                        SearchUIStatus = SearchUIStatus.None;
                        break;
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void OnAlarmFilter()
        {
            try
            {
                WinAlarmFilter filter = new WinAlarmFilter();
                filter.ShowDialog();
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void OnProcess()
        {
            try
            {
                // Only an unhandled selected event opens the handling window; a second press on a
                // handled one does nothing.
                if (EventInfoSelected == null) return;
                if (EventInfoSelected.Handled) return;
                _alarmService.ShowHandleAlarmWindow(EventInfoSelected);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void OnAlarmVideo()
        {
            try
            {
                var evt = EventInfoSelected;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        private void OnTalk()
        {
            try
            {
                // Talk and listen both use the device's first channel and start only if that
                // channel is not already talking or listening.
                if (EventInfoSelected == null) return;
                if (!EventInfoSelected.Device.Channels[0].Talking)
                {
                    _audioService?.Talk(EventInfoSelected.Device, EventInfoSelected.Device.Channels[0], true);
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        private void OnListen()
        {
            try
            {
                if (EventInfoSelected == null) return;
                if (!EventInfoSelected.Device.Channels[0].Listening)
                {
                    _audioService?.Listen(EventInfoSelected.Device, EventInfoSelected.Device.Channels[0], true);
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void DoSearch()
        {
            try
            {
                // Earlier results are cleared on every call, so blank keywords leave an empty
                // result list.
                FindResult.Clear();
                if (string.IsNullOrWhiteSpace(Keywords)) return;
                Task.Factory.StartNew(() =>
                {
                });
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        internal void ShowAlarmsByType(EventType et)
        {
            try
            {
                // Choosing a type leaves search mode and handled mode. The filter fields change
                // and existing node visibility is recomputed for the new filter.
                if (SearchUIStatus != SearchUIStatus.None)
                {
                    SearchUIStatus = SearchUIStatus.None;
                }
                _showHandledEvents = false;
                _currentEventType = et;
                RefreshAlarmNodes();
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        internal void ShowAlarmHandled()
        {
            // Clearing Keywords first runs its setter, which sets Searched and reruns the search,
            // before the status drops to None.
            if (SearchUIStatus != SearchUIStatus.None)
            {
                Keywords = "";
                SearchUIStatus = SearchUIStatus.None;
            }
            // The type filter is left as it was; handled mode ignores it in RefreshAlarmNodes.
            _showHandledEvents = true;
            RefreshAlarmNodes();
        }

        private void RefreshAlarmNodes()
        {
            // Flattened list of every still-pending alarm across all type groups.
            var pending = _eventGroupsByEventType.Values.SelectMany(g => g).ToList();
            foreach (var pair in _eventNodes)
            {
                EventInfo evt = pending.FirstOrDefault(e => e.ID == pair.Key);
                // Handled mode shows nodes whose event is no longer pending; otherwise a node is
                // shown if its event is pending and the type filter is None or matches its type.
                bool visible = _showHandledEvents ? evt == null : evt != null && (_currentEventType == EventType.None || _currentEventType == evt.EventType);
                pair.Value.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
            }
            foreach (TreeNode node in _vehicleNodes.Values)
            {
                int count = node.Children.Count(c => c.Visibility == Visibility.Visible);
                node.Visibility = count > 0 ? Visibility.Visible : Visibility.Collapsed;
                // Keeps the vehicle name after the first ')' and replaces the count; for example
                // "(3)Bus7" with one visible child becomes "(1)Bus7".
                node.Text = string.Format("({1}){0}", node.Text.Substring(node.Text.IndexOf(')') + 1), count);
            }
        }
    }
}
