/*
 * Shows a selectable alarm tree beside a video cell grid and a map, and keeps both in step with
 * the selected row. The grid and map are created on first Loaded, and the event-aggregator
 * handlers set up in the constructor drive them. Clicking a message row pans the map to the
 * event's GPS fix, places a single vehicle marker and resets the video time bar for that device.
 * Record queries then arrive as a BeforeQuerying, Transferring, Success sequence that fills and
 * shows the time bar. The shared vehicle id and the stored selected event link the click handling
 * to the query handling.
 */
using GISCore;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WELTEVIA.Alarm.ViewModels;
using WELTEVIA.Controls.Maps;
using WELTEVIA.Controls.MpLayout;
using WELTEVIA.Controls.Video;
using WELTEVIA.DataCore;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Infrastructure;
using WELTEVIA.Model;
using LatLng = GISCore.LatLng;
using CoordinateTypes = GISCore.CoordinateTypes;

namespace WELTEVIA.Alarm.Views
{
    [System.ComponentModel.Composition.Export("UCAlarmList")]
    /// <summary>
    /// UCAlarmList.xaml 的交互逻辑
    /// </summary>
    public partial class UCAlarmList : UserControl
    {
        public UCAlarmList()
        {
            InitializeComponent();
            this.Loaded += this.UCAlarmList_Loaded;

            // Clear-all handler, with no thread option given, so it runs on whatever thread
            // publishes the event. It removes the event sources, this control's vehicle marker and
            // the loaded record info.
            Runtime.EventAggregator.GetEvent<ClearAllAlarmsEvent>().Subscribe(() =>
            {
                try
                {
                    // Taking AlarmModule.EventProcessLocker keeps this clearing from interleaving
                    // with any other code that takes the same lock.
                    lock (AlarmModule.EventProcessLocker)
                    {
                        _ucMap.Map.EventSourceClear();
                        _ucMap.Map.VehicleRemove(AlarmVehicleIdOnMap);
                        _ucVideo.ClearRecordInfo();
                    }
                }
                catch (Exception ex)
                {
                    VSBase.Log.Logger.Exp(ex);
                }
            });

            // Record results come in phases: BeforeQuerying resets, each Transferring adds one
            // record, and Success hands the accumulated list to the grid. The handler is
            // marshalled to the UI thread because it touches the video control.
            Runtime.EventAggregator.GetEvent<RecordQueryEvent>().Subscribe((e) =>
            {
                try
                {
                    if (e.Process == ErrorCodes.Transferring)
                    {
                        // Records pile up in _recordInfosQuery until Success, so the list must
                        // have been cleared by a BeforeQuerying beforehand or old results mix in.
                        _recordInfosQuery.Add(e.Record);
                    }
                    else if (e.Process == ErrorCodes.BeforeQuerying)
                    {
                        // The list and the grid's displayed records are both cleared, so a new
                        // query starts from an empty time bar.
                        _recordInfosQuery.Clear();
                        _ucVideo.ClearRecordInfo();
                    }
                    else if (e.Process == ErrorCodes.Success)
                    {
                        if (e.Device != null)
                        {
                            var channels = new List<string>();
                            // One time-bar label per device channel, numbered from 1; a device
                            // with 3 channels gives "CH1", "CH2", "CH3".
                            for (int i = 0; i < e.Device.Channels.Count; i++)
                            {
                                channels.Add("CH" + (i + 1));
                            }
                            _ucVideo.InitTimeBarChannels(channels);
                        }
                        _ucVideo.ShowRecordInfo(e.Device, _recordInfosQuery);
                        if (e.RecordOperationType == RecordOperationType.QueryAndPlay)
                        {
                            // Playback starts at the time of the message row last chosen in
                            // Node_MouseUp, which is where _eventInfoSelected is set.
                            _ucVideo.PlayByTimeAsync(_eventInfoSelected.EventTime);
                        }
                    }
                }
                catch (Exception ex)
                {
                    VSBase.Log.Logger.Exp(ex);
                }
            }, Prism.Events.ThreadOption.UIThread);

            //获取刹车区线段颜色
            _sectionBrush = Application.Current.Resources["TimeBar.SectionBrush"] as System.Windows.Media.Brush;
            
            // Switches how the grid splits width between the video and map columns, by the
            // selected work mode. The handler returns early if either column is missing, and any
            // other mode value leaves the widths as they are.
            Runtime.EventAggregator.GetEvent<AlarmWorkSelectedChangedEvent>().Subscribe((i) =>
            {
                if (colVideo == null || colMap == null)
                {
                    return;
                };
                // VideoMode collapses colVideo to zero pixels and gives colMap all the star width;
                // MapMode does the reverse, and Both splits the width 1:1.
                if (i == (int)AlarmWorkType.VideoMode)
                {
                    colVideo.Width = new GridLength(0, GridUnitType.Pixel);
                    colMap.Width = new GridLength(1, GridUnitType.Star);
                }
                else if (i == (int)AlarmWorkType.MapMode)
                {
                    colVideo.Width = new GridLength(1, GridUnitType.Star);
                    colMap.Width = new GridLength(0, GridUnitType.Pixel);
                }
                else if (i == (int)AlarmWorkType.Both)
                {
                    colVideo.Width = new GridLength(1, GridUnitType.Star);
                    colMap.Width = new GridLength(1, GridUnitType.Star);
                }
            });
        }

        /// <summary>
        /// MEF injects the view model through this setter, which stores it as the DataContext; the
        /// getter reads it back with an as cast, so it is null if the DataContext holds another
        /// type.
        /// </summary>
        [System.ComponentModel.Composition.Import()]
        UCAlarmListViewModel ViewModel
        {
            get => DataContext as UCAlarmListViewModel;
            set => DataContext = value;
        }

        private void UCAlarmList_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again when the control is re-added to the visual tree, so the
                // grid and map are built only the first time.
                if (this._ucVideo == null)
                {
                    this._ucVideo = new UCCellGrid();
                    // The grid is split into 4 columns by 1 row of video cells, with playback
                    // controls and the channel list shown and the split button hidden.
                    this._ucVideo.WindowSplit(new WELTEVIA.Infrastructure.LocalParam.CellLayoutConfig() { Col = 4, Row = 1 });
                    this._ucVideo.ViewModel.PlaybackControlUIVisible = Visibility.Visible;
                    this._ucVideo.ViewModel.ChannelsListVisible = Visibility.Visible;
                    this._ucVideo.ViewModel.BtnWindowSplitVisible = Visibility.Collapsed;
                    ccVideo.Content = this._ucVideo;
                    // The view model receives the same grid instance, so both sides drive one
                    // player.
                    ViewModel.UCVideo = _ucVideo;
                }

                if (this._ucMap == null)
                {
                    this._ucMap = new UCMap(false);
                    // Commands raised by the map script are routed to Map_CommandFromMap.
                    this._ucMap.Map.CommandFromMap += this.Map_CommandFromMap;
                    ccMap.Content = this._ucMap;
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Only the yield command is looked at, reading the first entry of Params as an object
        /// array; any exception here is swallowed without logging.
        /// </summary>
        private void Map_CommandFromMap(IMap sender, WebBrowserLib.ScriptEventArgs args)
        {
            try
            {
                if (args.Command == EMap.Command_Yield)
                {
                    string tagType = ((object[])args.Params)[0].ToString();
                }
            }
            catch (Exception)
            {
            }
        }

        WELTEVIA.Controls.Video.UCCellGrid _ucVideo;
        WELTEVIA.Controls.Maps.UCMap _ucMap;
        /// <summary>
        /// 车辆id，防止位置冲突
        /// </summary>
        readonly string AlarmVehicleIdOnMap = Guid.NewGuid().ToString();

        /// <summary>
        /// Accumulates records between BeforeQuerying and Success of a record query; only the
        /// RecordQueryEvent handler touches it.
        /// </summary>
        private List<RecordInfo> _recordInfosQuery = new List<RecordInfo>();

        /// <summary>
        /// This default applies only until the constructor assigns the TimeBar.SectionBrush
        /// resource. If that resource is not a Brush, the as cast leaves this field null.
        /// </summary>
        System.Windows.Media.Brush _sectionBrush = System.Windows.Media.Brushes.RoyalBlue;
        /// <summary>
        /// 当前选中的行
        /// </summary>
        NodeBase _nodeSelected;
        /// <summary>
        /// 当前选中的行
        /// </summary>
        EventInfo _eventInfoSelected;

        /// <summary>
        /// 点击树节点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Node_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The handler is attached to TreeViewItem, so sender is the item and its
                // DataContext is the node it represents.
                var node = ((sender as TreeViewItem).DataContext as NodeBase);
                if (node == null)
                {
                    return;
                }

                var nodeClicked = (e.OriginalSource as FrameworkElement).DataContext as NodeBase;
                // MouseUp bubbles through every ancestor TreeViewItem. Only the item whose own
                // data sits under the pointer handles it, so a click on a child is not processed
                // again as a click on its parent.
                if (node != nodeClicked)
                {
                    return;
                }

                _nodeSelected = node;
                // Choosing a vehicle row clears the map, the current event and the video records,
                // so nothing from a previous message stays on screen.
                if(_nodeSelected.NodeType == NodeType.Vehicle)
                {
                    _ucMap.Map.EventSourceClear();
                    _ucMap.Map.VehicleRemove(AlarmVehicleIdOnMap);
                    ViewModel.SetCurrentEventInfo(null);
                    _ucVideo.ClearRecordInfo();
                }
                else if(_nodeSelected.NodeType == NodeType.Message)
                {
                    //--位置信息--
                    MessageNode messageNode = _nodeSelected as MessageNode;
                    // Kept so that a later QueryAndPlay result can seek to this event's time.
                    _eventInfoSelected = messageNode.EventInfo;
                    // The previous marker is removed first, because every marker uses the same
                    // AlarmVehicleIdOnMap and only one should show.
                    _ucMap.Map.VehicleRemove(AlarmVehicleIdOnMap);
                    if (messageNode.EventInfo.GPS != null && messageNode.EventInfo.GPS.IsValid)
                    {
                        // Coordinates are passed through as WGS84, taken as they are from the
                        // event's GPS fix.
                        _ucMap.Map.MapPanTo(new LatLng
                        {
                            CoordinateType = CoordinateTypes.WGS84,
                            Lat = messageNode.EventInfo.GPS.LatLng.Lat,
                            Lng = messageNode.EventInfo.GPS.LatLng.Lng,
                        }, 70);
                        // Car is the fallback. Only the second icon string switches the type to
                        // Truck, and the icon string itself is still passed unchanged to the
                        // marker.
                        GISCore.Overlay.VehicleType vehicleType = GISCore.Overlay.VehicleType.Car;
                        if (messageNode.EventInfo.Device.Icon == "xe6a0")
                        {
                            //轿车 
                            vehicleType = GISCore.Overlay.VehicleType.Car;
                        }
                        else if (messageNode.EventInfo.Device.Icon == "xe688")
                        {
                            //SUV
                            vehicleType = GISCore.Overlay.VehicleType.Truck;
                        }
                        // The marker reuses AlarmVehicleIdOnMap so that the next click or a
                        // clear-all can remove it by id, and it points in the GPS heading.
                        _ucMap.Map.VehicleAdd(new GISCore.Overlay.Vehicle
                        {
                            GUID = AlarmVehicleIdOnMap,
                            Location = new LatLng
                            {
                                CoordinateType = CoordinateTypes.WGS84,
                                Lat = messageNode.EventInfo.GPS.LatLng.Lat,
                                Lng = messageNode.EventInfo.GPS.LatLng.Lng,
                            },
                            State = GISCore.Overlay.VehicleState.Online,
                            VehicleType = vehicleType,
                            Icon = messageNode.EventInfo.Device.Icon,
                            Name = messageNode.EventInfo.Device.Name,
                            Direction = messageNode.EventInfo.GPS.Direction,
                        });
                    }
                    else
                    {
                        // Without a valid fix the map is left cleared and only a warning is
                        // logged, but the video steps below still run.
                        VSBase.Log.Logger.APILog(System.Diagnostics.TraceEventType.Warning, "定位报警位置", "设备gps无效");
                    }

                    //--视频的显示不依赖于消息没看到，在选中消息行的时候就应该清除原来的视频。
                    ViewModel.SetCurrentEventInfo(messageNode.EventInfo);
                    // Clearing here happens on every message click, even when the device stays the
                    // same, so records from the previous event never stay in the grid.
                    _ucVideo.ClearRecordInfo();
                    //--初始化时间条（切换设备后必须重新初始化时间条，因为通道数可能不同）--
                    var channels = new List<string>();
                    // The time bar is rebuilt from this event's device channel count, with the
                    // same CH-numbering as in the Success branch of the record query handler.
                    for (int i = 0; i < messageNode.EventInfo.Device.Channels.Count; i++)
                    {
                        channels.Add("CH" + (i + 1));
                    }
                    _ucVideo.InitTimeBarChannels(channels);
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
    }
}
