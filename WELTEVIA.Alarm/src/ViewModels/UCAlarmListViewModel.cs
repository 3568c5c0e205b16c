/*
 * Keeps a two-level alarm tree for the view and runs record searches for a chosen alarm. The tree
 * has device nodes, each holding message nodes for its alarms, plus a flat list of every message
 * node. Alarms arrive through the alarm service's Alarming and AlarmHandled events. The alarm
 * lists are guarded by AlarmModule.EventProcessLocker, and adding new alarms and removing handled
 * ones are marshalled to the UI thread. SetCurrentEventInfo fills the detail view model and
 * channel check list for a selected alarm. The play, query and download commands then set an
 * operation type and call StartRecordQuery, which gathers RecordList and either shows the records
 * on the video grid or publishes one download task per channel.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using WELTEVIA.Controls;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.Controls.Video;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Alarm;
using WELTEVIA.DataCore.Media;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.Events;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Model;
using VSBase;
using VSBase.Log;
using Localization = WELTEVIA.Infrastructure.Localization;
using Helper = WELTEVIA.Infrastructure.Helper;

namespace WELTEVIA.Alarm.ViewModels
{
    /// <summary>
    /// Exported to MEF composition; its ImportingConstructor receives the IAlarmService whose
    /// alarms and events feed the lists below.
    /// </summary>
    [Export]
    public class UCAlarmListViewModel : ViewBindableBase
    {
        #region field
        /// <summary>
        /// 当前选择的报警详单信息
        /// </summary>
        private EventInfo _eventInfoSelected = null;

        /// <summary>
        /// 正在查询记录的event
        /// </summary>
        private EventInfo _eventInfoQueryRecord;

        /// <summary>
        /// 记录操作类型
        /// </summary>
        private RecordOperationType _recordOperationType = RecordOperationType.None;

        /// <summary>
        /// 视频控件
        /// </summary>
        private UCCellGrid _ucVideo;

        /// <summary>
        /// 过滤关键字
        /// </summary>
        private string _filterKeyword;

        /// <summary>
        /// 是否启用关键字过滤
        /// </summary>
        private bool _filterByKeywordEnable;

        /// <summary>
        /// 存储记录信息
        /// </summary>
        internal List<RecordInfo> RecordList { get; private set; } = new List<RecordInfo>();

        /// <summary>
        /// 查询句柄
        /// </summary>
        private int _queryHandle = -1;

        /// <summary>
        /// 报警详情面板可见性
        /// </summary>
        private Visibility _alarmDetailPanelVisible = Visibility.Collapsed;

        /// <summary>
        /// 通道列表
        /// </summary>
        private ObservableCollection<CHItem> _channelsForPlay = new ObservableCollection<CHItem>();

        /// <summary>
        /// 节点列表
        /// </summary>
        private ObservableCollection<DeviceNode> _nodes = new ObservableCollection<DeviceNode>();

        /// <summary>
        /// 所有事件的列表
        /// </summary>
        private ObservableCollection<MessageNode> _allEventNodes = new ObservableCollection<MessageNode>();

        /// <summary>
        /// 报警详单VM
        /// </summary>
        private AlarmDetailViewModel _alarmDetailViewModel;

        #endregion

        #region method
        /// <summary>
        /// 报警列表VM的构造
        /// </summary>
        [ImportingConstructor]
        public UCAlarmListViewModel(IAlarmService alarmService)
        {
            //先加入之前已存在的报警信息
            lock (AlarmModule.EventProcessLocker)
            {
                // Alarms the service already holds are replayed through the same handler before
                // the Alarming subscription below, so they get nodes too. Entries that are not
                // alarms are dropped by the handler's IsAlarm check.
                foreach (var item in alarmService.Alarms)
                {
                    AlarmService_Alarming(item);
                }
            }

            // Alarming adds a message node (and its device node if new); AlarmHandled removes the
            // node and asks the service to drop the alarm.
            alarmService.Alarming += AlarmService_Alarming;
            alarmService.AlarmHandled += AlarmService_AlarmHandled;

            // BlockEventCommand, RecordQueryCommand and TryRecordDownloadCommand take the clicked
            // MessageNode as parameter, while PlayCommand works on the alarm last passed to
            // SetCurrentEventInfo.
            BlockEventCommand = new DelegateCommand<MessageNode>(OnBlockEvent);

            PlayCommand = new DelegateCommand(OnPlay);

            RecordQueryCommand = new DelegateCommand<MessageNode>(OnRecordQuery);

            TryRecordDownloadCommand = new DelegateCommand<MessageNode>(OnTryDownloadRecord);

            //事件过滤
            Runtime.EventAggregator.GetEvent<FilterByKeywordEnableChangedEvent>().Subscribe(
                (e) =>
                {
                    // This class only stores the two filter values and raises PropertyChanged for
                    // them; no list here is filtered by them. Any exception thrown by the setters
                    // is swallowed.
                    try
                    {
                        FilterByKeywordEnable = e.Enable;
                        FilterKeyword = e.Keyword;
                    }
                    catch (Exception) { }
                });

            Runtime.EventAggregator.GetEvent<ClearAllAlarmsEvent>().Subscribe(
                () =>
                {
                    try
                    {
                        // Clearing takes the same lock as adding and removing alarms. Both the
                        // device nodes and AllEventNodes are cleared here.
                        lock (AlarmModule.EventProcessLocker)
                        {
                            this.Nodes.Clear();
                            this.AllEventNodes.Clear();
                            // ResetUI only collapses the detail panel; the selected event,
                            // RecordList and the video grid's record info keep their state.
                            this.ResetUI();
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Exp(ex);
                    }
                });
        }

        /// <summary>
        /// 阻止接收指定设备事件命令
        /// </summary>
        public DelegateCommand<MessageNode> BlockEventCommand { get; private set; }

        /// <summary>
        /// 播放录像命令
        /// </summary>
        public DelegateCommand PlayCommand { get; private set; }

        /// <summary>
        /// 录像查询命令
        /// </summary>
        public DelegateCommand<MessageNode> RecordQueryCommand { get; private set; }

        /// <summary>
        /// 录像尝试下载命令
        /// </summary>
        public DelegateCommand<MessageNode> TryRecordDownloadCommand { get; private set; }

        /// <summary>
        /// 视频控件
        /// </summary>
        internal UCCellGrid UCVideo { get => _ucVideo; set => _ucVideo = value; }

        /// <summary>
        /// 过滤关键字
        /// </summary>
        public string FilterKeyword
        {
            get { return _filterKeyword; }
            // Raises PropertyChanged on every assignment, even when the value is unchanged.
            set
            {
                _filterKeyword = value;
                this.OnPropertyChanged("FilterKeyword");
            }
        }

        /// <summary>
        /// 是否启用关键字过滤
        /// </summary>
        public bool FilterByKeywordEnable
        {
            get { return _filterByKeywordEnable; }
            set
            {
                _filterByKeywordEnable = value;
                this.OnPropertyChanged("FilterByKeywordEnable");
            }
        }

        /// <summary>
        /// 报警详单VM
        /// </summary>
        public AlarmDetailViewModel AlarmDetailViewModel
        {
            get { return _alarmDetailViewModel; }
            set
            {
                _alarmDetailViewModel = value;
                this.OnPropertyChanged("AlarmDetailViewModel");
            }
        }

        /// <summary>
        /// 报警详细面板可见性
        /// </summary>
        public Visibility AlarmDetailPanelVisible
        {
            get
            {
                return _alarmDetailPanelVisible;
            }
            set
            {
                _alarmDetailPanelVisible = value;
                this.OnPropertyChanged("AlarmDetailPanelVisible");
            }
        }

        /// <summary>
        /// 选中录像回放的通道
        /// </summary>
        public ObservableCollection<CHItem> ChannelsForPlay
        {
            // Rebuilt by SetCurrentEventInfo from the selected device's channels; StartRecordQuery
            // reads each item's IsChecked to choose which channels to search.
            get
            {
                return _channelsForPlay;
            }
            set
            {
                _channelsForPlay = value;
                this.OnPropertyChanged("ChannelsForPlay");
            }
        }

        /// <summary>
        /// 实体节点
        /// </summary>
        public ObservableCollection<DeviceNode> Nodes
        {
            // Top level of the tree, one DeviceNode per device that has alarms; each device node's
            // Nodes holds MessageNode objects that are also in AllEventNodes.
            get
            {
                return _nodes;
            }
            set
            {
                _nodes = value;
                this.OnPropertyChanged("Nodes");
            }
        }

        /// <summary>
        /// 所有节点
        /// </summary>
        public ObservableCollection<MessageNode> AllEventNodes
        {
            // Flat list holding the same MessageNode instances as the device nodes;
            // AlarmService_AlarmHandled looks nodes up here by EventInfo.ID.
            get
            {
                return _allEventNodes;
            }
            set
            {
                _allEventNodes = value;
                this.OnPropertyChanged("AllEventNodes");
            }
        }

        /// <summary>
        /// 阻止接收指定的设备事件
        /// </summary>
        /// <param name="mn"></param>
        private void OnBlockEvent(MessageNode mn)
        {
            try
            {
                // mn is the clicked tree item; a null parameter does nothing and shows no dialog.
                if (mn == null)
                    return;

                var type = mn.EventInfo.EventType;

                // The user must confirm; answering No leaves the stored filter configuration and
                // the data service untouched.
                if (MessageTip.YesNo(this.GetLangText("msgSureBlockAlarm")) == DialogResult.No)
                    return;

                // Entries in the local alarm configuration are matched by device number, and only
                // the first match is read or replaced below. Where is lazy, so each Any and ToList
                // re-runs the match against the current list.
                IEnumerable<DeviceEventFilterItem> deviceFilterItems = LocalParamManager.Config.Alarm.DeviceEventFilterItems.Where(
                            (c) =>
                            {
                                return c.DeviceNo == mn.EventInfo.Device.DeviceNo;
                            });
                // If the first entry for this device already lists the event type, the block is
                // already in place and nothing is saved, sent or shown.
                if (deviceFilterItems != null && deviceFilterItems.Any() && deviceFilterItems.ToList()[0].EventList.Contains(mn.EventInfo.EventType))
                    return;

                // An existing entry for the device is replaced by a new one holding the types
                // blocked earlier for the same device plus this event type.
                var blockedTypes = (deviceFilterItems != null && deviceFilterItems.Any()) ? deviceFilterItems.ToList()[0].EventList.ToList() : new List<EventType>();
                // Example: the device's entry lists [A] and B is blocked, so the old entry is
                // removed and a new one holding [A, B] is added. With no entry, the new one holds
                // just [B].
                blockedTypes.Add(mn.EventInfo.EventType);
                // The removal comes after blockedTypes was copied with ToList, so the new list
                // does not depend on the entry being removed.
                if (deviceFilterItems != null && deviceFilterItems.Any()) { LocalParamManager.Config.Alarm.DeviceEventFilterItems.Remove(deviceFilterItems.ToList()[0]); }

                var deviceFilterItem = new DeviceEventFilterItem()
                {
                    DeviceNo = mn.EventInfo.Device.DeviceNo,
                    EventList = blockedTypes
                };
                LocalParamManager.Config.Alarm.DeviceEventFilterItems.Add(deviceFilterItem);

                // The whole updated filter list, covering every device and not only this one, is
                // passed to the data service.
                DataEntry.Instance.DataService.SetEventsIgnore(LocalParamManager.Config.Alarm.DeviceEventFilterItems);

                lock (AlarmModule.EventProcessLocker)
                {
                }

                // The success tip only appears when every step above ran; an exception anywhere is
                // logged and no tip is shown.
                MessageTip.ShowTipCenter(this.GetLangText("msgOperationSuccess"), null);
            }
            catch (Exception ex) { Logger.Exp(ex); }
        }

        /// <summary>
        /// 播放录像
        /// </summary>
        private void OnPlay()
        {
            try
            {
                // Play uses the alarm from SetCurrentEventInfo, not a parameter. With nothing
                // selected, StartRecordQuery only clears the grid's record info and RecordList and
                // then returns.
                _recordOperationType = RecordOperationType.QueryAndPlay;
                this.StartRecordQuery(_eventInfoSelected);
            }
            catch (Exception ex) { Logger.Exp(ex); }
        }

        /// <summary>
        /// 查询录像
        /// </summary>
        /// <param name="obj"></param>
        private void OnRecordQuery(MessageNode obj)
        {
            try
            {
                if (obj == null)
                    return;

                // Query only: on success the collected records are shown on the video grid.
                _recordOperationType = RecordOperationType.Query;
                this.StartRecordQuery(obj.EventInfo);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 尝试下载录像
        /// </summary>
        /// <param name="obj"></param>
        private void OnTryDownloadRecord(MessageNode obj)
        {
            try
            {
                if (obj == null)
                    return;

                // QueryAndDownload makes the callback's success branch publish download tasks
                // instead of showing records on the grid.
                _recordOperationType = RecordOperationType.QueryAndDownload;
                this.StartRecordQuery(obj.EventInfo);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 开始录像查询
        /// </summary>
        /// <param name="ei"></param>
        private void StartRecordQuery(EventInfo ei)
        {
            try
            {
                //清空缩略历史记录
                _ucVideo.ClearRecordInfo();
                // The grid's record info and RecordList are cleared before the null check, so a
                // null event still wipes earlier results. UCVideo must be assigned before any
                // record command, or the first call throws and the catch logs it.
                RecordList.Clear();

                // Kept so the asynchronous success callback shows records against the device of
                // the event that started this search.
                _eventInfoQueryRecord = ei;

                if (ei == null)
                    return;

                var channelNames = new List<string>();
                // Time bar rows are named by position: a device with 4 channels gives CH1, CH2,
                // CH3 and CH4.
                for (int i = 0; i < ei.Device.Channels.Count; i++)
                {
                    channelNames.Add($"CH{i + 1}");
                }
                //初始化时间幅显示通道
                _ucVideo.InitTimeBarChannels(channelNames);

                Device dev = ei.Device;
                // The search window is 30 seconds either side of the event: an event at 12:00:00
                // gives 11:59:30 to 12:00:30. The same bounds become the range of every download
                // task.
                DateTime begin = ei.EventTime.AddSeconds(-30);
                DateTime end = ei.EventTime.AddSeconds(30);
                // Both flags are combined, so the search covers the download server and the video
                // server locations.
                ResourceLocation rl = ResourceLocation.DownloadServer | ResourceLocation.VideoServer;
                // Only items whose nullable IsChecked is true are searched; false and null are
                // left out.
                var chs = ChannelsForPlay.ToList().FindAll((c) => { return c.IsChecked != null && ((bool)c.IsChecked); });
                var channels = new List<VideoChannel>();
                foreach (var item in chs)
                {
                    channels.Add(item.CH);
                }

                // The working tip's cancel action stops the running search by its handle and
                // resets the handle to -1, which marks that no search is running.
                MessageTip.ShowWorkingTip(this.GetLangText("msgQuerying"), null, () =>
                {
                    try
                    {
                        DataEntry.Instance.MediaService.RecordQueryCancel(_queryHandle);
                        _queryHandle = -1;
                    }
                    catch (Exception ex)
                    {
                        Logger.Exp(ex);
                    }
                });
                // Subscribers get BeforeQuerying first, then one RecordQueryEvent per callback
                // below carrying that callback's code, record and query type.
                Runtime.EventAggregator.GetEvent<RecordQueryEvent>().Publish(
                    new RecordQueryEventArgs()
                    {
                        Process = ErrorCodes.BeforeQuerying,
                        Record = null,
                        QueryType = PlaybackQueryType.Record,
                        RecordOperationType = _recordOperationType,
                        Device = dev
                    });
                // MediaQuery returns its handle through the out parameter and reports through the
                // callback: each Transferring call may bring one record, while Success, Failed and
                // NoRecord close the working tip and show the outcome.
                ErrorCodes result = DataEntry.Instance.MediaService.MediaQuery(out _queryHandle, dev, channels, begin, end, rl, RecordType.All, EventType.None, PlaybackQueryType.Record, (id, rd, qt, ec) =>
                 {
                     if (ec == ErrorCodes.Success)
                     {
                         MessageTip.CloseWorkingTip();
                         // Success with no collected records is reported as no record, the same
                         // message as a NoRecord code.
                         if (RecordList.Count > 0)
                         {
                             //尝试下载
                             if (_recordOperationType == RecordOperationType.QueryAndDownload)
                             {
                                 var args = new AddDownloadTaskEventArgs();
                                 args.Start = true;
                                 args.Taskes = new List<DownloadTask>();
                                 //下载第i个通道 
                                 List<int> ichs = new List<int>();
                                 // One task per channel: the first record seen for each ChannelNum
                                 // is used and later ones on that channel are skipped, so records
                                 // on channels 1, 1, 2 give two tasks. Each task uses the search
                                 // window as its range.
                                 foreach (var rec in RecordList)
                                 {
                                     if (!ichs.Contains(rec.ChannelNum))
                                     {
                                         ichs.Add(rec.ChannelNum);
                                         args.Taskes.Add(new DownloadTask()
                                         {
                                             RecordInfo = rec,
                                             DownloadBegin = begin,
                                             DownloadEnd = end,
                                             DownType = DownLoadType.HostDisk
                                         });
                                     }
                                 }
                                 Runtime.EventAggregator.GetEvent<AddDownloadTaskEvent>().Publish(args);
                             }
                             else
                             {
                                 //添加记录信息到VideoControl
                                 _ucVideo.ShowRecordInfo(_eventInfoQueryRecord.Device, RecordList);
                             }
                         }
                         else
                         {
                             MessageTip.ShowTipCenter(Localization.GetLanguageText("msgNoRecord"), null);
                         }
                     }
                     else if (ec == ErrorCodes.Failed)
                     {
                         MessageTip.CloseWorkingTip();
                         MessageTip.ShowTipCenter(Localization.GetLanguageText("msgQueryFaild"), null);
                     }
                     else if (ec == ErrorCodes.NoRecord)
                     {
                         MessageTip.CloseWorkingTip();
                         MessageTip.ShowTipCenter(Localization.GetLanguageText("msgNoRecord"), null);
                     }
                     else if (ec == ErrorCodes.Transferring)
                     {
                         // Transferring callbacks build RecordList one record at a time; a null
                         // record adds nothing but is still published below.
                         if (rd != null)
                         {
                             RecordList.Add(rd);
                         }
                     }
                     Runtime.EventAggregator.GetEvent<RecordQueryEvent>().Publish(
                                            new RecordQueryEventArgs()
                                            {
                                                Process = ec,
                                                Record = rd,
                                                QueryType = qt,
                                                RecordOperationType = _recordOperationType,
                                                Device = dev
                                            });
                 });
                // This is the immediate return code. On Success the working tip stays open until
                // the callback's Success, Failed or NoRecord branch closes it; NoRecord and any
                // other code close it here.
                if (result == ErrorCodes.NoRecord)
                {
                    MessageTip.CloseWorkingTip();
                    MessageTip.ShowTipCenter(Localization.GetLanguageText("msgNoRecord"), null);
                }
                else if (result != ErrorCodes.Success)
                {
                    MessageTip.CloseWorkingTip();
                    MessageTip.ShowTipCenter(Localization.GetLanguageText("msgQueryFaild"), null);
                }
            }
            catch (Exception ex) { Logger.Exp(ex); }
        }

        /// <summary>
        /// 当报警被处理的时候
        /// </summary>
        /// <param name="obj"></param>
        private void AlarmService_AlarmHandled(EventInfo obj)
        {
            try
            {
                // A null argument is ignored and RemoveAlarm is not called.
                if (obj == null)
                    return;

                lock (AlarmModule.EventProcessLocker)
                {
                    // Nodes are matched by EventInfo.ID, so a different EventInfo instance with
                    // the same ID still finds its node.
                    var mn = AllEventNodes.FirstOrDefault((a) => { return a.EventInfo.ID == obj.ID; });

                    if (mn != null)
                    {
                        // Removal runs later on the UI thread because the collections are bound to
                        // the view, and the lock is released before that runs. The device node is
                        // found by reference equality of Device; if no node matches (the list was
                        // cleared), only that removal is skipped and RemoveAlarm is still called.
                        AppDispatcher.BeginInvoke(
                            (e) =>
                            {
                                try
                                {
                                    this.AllEventNodes.Remove(e);
                                    // The device node itself stays in Nodes after its last message
                                    // goes; its count then reads [00].
                                    this._nodes.ToList().Find((n) => n.Device == obj.Device)?.Nodes.Remove(e);

                                    Runtime.AlarmService.RemoveAlarm(obj);
                                }
                                catch (Exception ex)
                                {
                                    Logger.Exp(ex);
                                }
                            }, mn);
                    }
                    else
                    {
                        // The alarm was cleared from the list before it was handled.
                        Runtime.AlarmService.RemoveAlarm(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 产生报警的时候
        /// </summary>
        /// <param name="obj"></param>
        private void AlarmService_Alarming(EventInfo obj)
        {
            try
            {
                if (obj == null)
                    return;

                // Events that are not alarms get no node.
                if (!obj.IsAlarm)
                    return;

                // Invoke is synchronous, so the nodes exist when this returns. The lock inside
                // keeps the add from interleaving with a clear or a handled-alarm lookup.
                AppDispatcher.Invoke(() =>
                {
                    lock (AlarmModule.EventProcessLocker)
                    {
                        // One DeviceNode per device, found by == on Device over a snapshot of the
                        // list.
                        var dn = this._nodes.ToList().Find((n) => n.Device == obj.Device);

                        // 若不存在此设备则添加设备
                        if (dn == null)
                        {
                            dn = new DeviceNode();
                            dn.IconF = Application.Current.Resources["iconf_car"].ToString();
                            dn.Text = obj.Device.Name;
                            dn.Device = obj.Device;
                            // The device node is added before its first message, so its MsgCount
                            // becomes [01] when the message is added below.
                            this.Nodes.Add(dn);
                        }

                        MessageNode mn = new MessageNode();
                        mn.IconF = Application.Current.Resources["iconf_alarm"].ToString();
                        mn.EventInfo = obj;
                        // Star alarms get the alarm text brush; others keep the black brush set by
                        // NodeBase.
                        if (obj.IsStarAlarm)
                        {
                            mn.TextBrush = Application.Current.Resources["AlarmTextBrush"] as Brush;
                        }
                        // For these types the channel is appended: a VideoLost on channel 2 reads
                        // as the localized type followed by [CH2]. The channel value is printed as
                        // stored, with no +1.
                        if (obj.EventType == EventType.EmergencyButton || obj.EventType == EventType.OverSpeed ||
                            obj.EventType == EventType.DeviceOffline || 
                            obj.EventType == EventType.VideoLost ||
                            obj.EventType == EventType.Disk1NotExist||
                             obj.EventType == EventType.VideoMotion||
                            obj.EventType == EventType.VideoMask )
                        {
                            mn.Text = $"{Localization.GetEventTypeString(obj.EventType, obj.Device)}[CH{obj.Channel}]";
                        }
                        else if (obj.EventType == EventType.GSensor)
                        {
                            // GSensor alarms are cast to EventInfoGSensor, and each flag that is
                            // set adds its localized label followed by a comma.
                            var evi = (obj as EventInfoGSensor);
                            string txt = "";
                            if (evi.AccX)
                            {
                                txt += this.GetLangText("strGensorX") + ",";
                            }
                            if (evi.AccY)
                            {
                                txt += this.GetLangText("strGensorY") + ",";
                            }
                            if (evi.AccZ)
                            {
                                txt += this.GetLangText("strGensorZ") + ",";
                            }
                            if (evi.RolloverSide)
                            {
                                txt += this.GetLangText("strRolloverSide") + ",";
                            }
                            if (evi.Collision)
                            {
                                txt += this.GetLangText("strCollision") + ",";
                            }
                            // The trailing comma is trimmed: AccX and Collision set gives the two
                            // labels joined by one comma inside the brackets, and with no flag set
                            // the text ends in [].
                            txt = txt.TrimEnd(',');
                            mn.Text = Localization.GetEventTypeString(obj.EventType, obj.Device) + "[" + txt + "]";
                        }
                        else
                        {
                            mn.Text = Localization.GetEventTypeString(obj.EventType, obj.Device);
                        }
                        // The same MessageNode goes into the device's children and the flat list,
                        // so a removal has to take it out of both.
                        dn.Nodes.Add(mn);
                        this.AllEventNodes.Add(mn);
                    }
                });
            }
            catch (Exception ex) { Logger.Exp(ex); }
        }

        /// <summary>
        /// 重置界面
        /// </summary>
        internal void ResetUI()
        {
            AlarmDetailPanelVisible = Visibility.Collapsed;
        }

        /// <summary>
        /// 设置当前详情的事件信息
        /// </summary>
        /// <param name="ei"></param>
        internal void SetCurrentEventInfo(EventInfo ei)
        {
            try
            {
                // RecordList is kept only when the same EventInfo instance is selected again; any
                // other value, null included, clears it.
                if (ei != this._eventInfoSelected)
                {
                    RecordList.Clear();
                }

                _eventInfoSelected = ei;

                // The panel is visible for any non-null event. For one without a Device the method
                // returns next, so the previous detail view model and channel list stay.
                AlarmDetailPanelVisible = ei == null ? Visibility.Collapsed : Visibility.Visible;

                if (ei == null || ei.Device == null)
                    return;

                var dev = ei.Device;
                Vehicle vehicle = dev.Vehicle;

                // A new detail view model is built for each selection, so bindings to the old one
                // see it replaced through PropertyChanged.
                AlarmDetailViewModel = new AlarmDetailViewModel();
                AlarmDetailViewModel.DeviceNo = dev.DeviceNo;
                // A missing driver, like a missing fleet below, shows as empty text.
                AlarmDetailViewModel.DriverName = vehicle.Driver == null ? "" : vehicle.Driver.Name;
                AlarmDetailViewModel.EventTime = ei.EventTime.ToString();
                AlarmDetailViewModel.PlateNumber = vehicle.PlateNum;
                AlarmDetailViewModel.Speed = Helper.ConvertSpeedToLocal(ei.GPS.SpeedUnit, ei.GPS.Speed, true);
                AlarmDetailViewModel.Title = vehicle.Name + " (" + Localization.GetEventTypeString(ei.EventType, dev) + ")";
                AlarmDetailViewModel.Status = Helper.GetVehicleStatusDesc(vehicle, false);
                AlarmDetailViewModel.EventInfo = ei;
                AlarmDetailViewModel.SetAbnormal();

                AlarmDetailViewModel.OwnerPath = vehicle.Fleet == null ? "" : vehicle.Fleet.Name;

                // Channel items are recreated for every selection, so check states chosen for an
                // earlier alarm are not kept.
                ChannelsForPlay.Clear();
                foreach (var ch in dev.Channels)
                {
                    // Names use Number + 1: channel Number 0 shows as CH1.
                    ChannelsForPlay.Add(new CHItem() { CH = ch, Name = "CH" + (ch.Number + 1) + "" });
                }

                //地理位置
                if (!ei.GPS.IsValid)
                {
                    // Invalid GPS shows a localized text in place of an address, and no geocoding
                    // request is made.
                    AlarmDetailViewModel.Location = this.GetLangText("EventType_GPSInvalid");
                }
                else
                {
                    // The address arrives asynchronously with the event passed as user state; the
                    // callback writes it to AlarmDetailViewModel on the UI thread.
                    Runtime.Map.ReverseGeocodingAsync(new GISCore.LatLng() { CoordinateType = GISCore.CoordinateTypes.WGS84, Lat = ei.GPS.LatLng.Lat, Lng = ei.GPS.LatLng.Lng }, (addr, u) =>
                    {
                        AppDispatcher.Invoke(() =>
                        {
                            AlarmDetailViewModel.Location = addr;
                        });
                    }, ei);
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 停止录像播放
        /// </summary>
        private void StopPlay()
        {
            try
            {
                // Same steps as the working tip's cancel action: stop the search by its handle and
                // reset the handle to -1.
                DataEntry.Instance.MediaService.RecordQueryCancel(_queryHandle);
                _queryHandle = -1;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        #endregion
    }

    /// <summary>
    /// 节点基类
    /// </summary>
    public class NodeBase : BindableBase
    {
        #region field

        private string _iconF;

        private Brush _iconBrush;

        private Brush _textBrush;

        private string _text;

        /// <summary>
        /// 另外加的文字
        /// </summary>
        private string _textAttached;

        /// <summary>
        /// Every node starts with an empty child list; DeviceNode watches this initial collection
        /// to keep its count.
        /// </summary>
        private ObservableCollection<NodeBase> _nodes = new ObservableCollection<NodeBase>();

        #endregion

        public NodeBase()
        {
            // Every node starts with a black text brush; message nodes for star alarms replace it.
            TextBrush = new SolidColorBrush(Colors.Black);
        }

        /// <summary>
        /// 子节点
        /// </summary>
        public ObservableCollection<NodeBase> Nodes
        {
            get
            {
                return _nodes;
            }
            set
            {
                _nodes = value;
                this.OnPropertyChanged("Nodes");
            }
        }

        /// <summary>
        /// 图标字体字符
        /// </summary>
        public string IconF
        {
            get
            {
                return _iconF;
            }
            set
            {
                _iconF = value;
                this.OnPropertyChanged("IconF");
            }
        }

        /// <summary>
        /// 图标的画刷
        /// </summary>
        public Brush IconBrush
        {
            get
            {
                return _iconBrush;
            }
            set
            {
                _iconBrush = value;
                this.OnPropertyChanged("IconBrush");
            }
        }

        /// <summary>
        /// 文本的画刷
        /// </summary>
        public Brush TextBrush
        {
            get
            {
                return _textBrush;
            }
            set
            {
                _textBrush = value;
                this.OnPropertyChanged("TextBrush");
            }
        }

        /// <summary>
        /// 文本
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
                this.OnPropertyChanged("Text");
            }
        }

        /// <summary>
        /// 另外加的文字
        /// </summary>
        public string TextAttached
        {
            get { return _textAttached; }
            set { _textAttached = value; this.OnPropertyChanged("TextAttached"); }
        }

        /// <summary>
        /// 获取节点类型
        /// </summary>
        public virtual NodeType NodeType
        {
            // Nothing assigns this getter-only property, so the base class returns the enum's
            // default value; DeviceNode and MessageNode override it.
            get;
        }
    }

    /// <summary>
    /// 设备节点
    /// </summary>
    public class DeviceNode : NodeBase
    {
        #region field

        private Device _device;

        private string _msgCount;

        #endregion

        public DeviceNode()
        {
            // The constructor reads Application.Current.Resources, so an application instance must
            // exist when a node is created.
            IconBrush = Application.Current.Resources["AlarmBrush"] as Brush;
            // The count is kept in step with CollectionChanged on the collection created by
            // NodeBase.
            Nodes.CollectionChanged += Nodes_CollectionChanged;
        }

        private void Nodes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                // Two-digit padding: 3 children gives [03] and 120 gives [120]. MsgCount stays
                // null until the first change to the collection.
                this.MsgCount = "[" + Nodes.Count.ToString("00") + "]";
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 设备信息
        /// </summary>
        public Device Device
        {
            get
            {
                return _device;
            }
            set
            {
                _device = value;
                this.OnPropertyChanged("Device");
            }
        }

        /// <summary>
        /// 报警数量
        /// </summary>
        public string MsgCount
        {
            get { return _msgCount; }
            set { _msgCount = value; OnPropertyChanged("MsgCount"); }
        }

        /// <summary>
        /// 获取节点类型
        /// </summary>
        public override NodeType NodeType
        {
            get
            {
                // Device nodes report NodeType.Vehicle.
                return NodeType.Vehicle;
            }
        }
    }

    /// <summary>
    /// 报警消息节点
    /// </summary>
    public class MessageNode : NodeBase
    {
        #region field

        private EventInfo _eventInfo;

        #endregion

        public MessageNode()
        {
            IconBrush = Application.Current.Resources["AlarmBrush"] as Brush;
            // Each message node carries its own handle command, bound per item.
            HandleAlarmCommand = new DelegateCommand<object>(OnHandleAlarm);
        }

        public DelegateCommand<object> HandleAlarmCommand { get; private set; }

        /// <summary>
        /// 事件信息
        /// </summary>
        public EventInfo EventInfo
        {
            get
            {
                return _eventInfo;
            }
            set
            {
                _eventInfo = value;
                this.OnPropertyChanged("EventInfo");
            }
        }

        /// <summary>
        /// 获取节点类型
        /// </summary>
        public override NodeType NodeType
        {
            get
            {
                return NodeType.Message;
            }
        }

        private void OnHandleAlarm(object obj)
        {
            try
            {
                // The command parameter must be a MessageNode, and anything else does nothing. The
                // window is opened for a one-item list holding that node's EventInfo, with null
                // and EventType.None as the other arguments.
                if (obj is MessageNode)
                {
                    Runtime.AlarmService.ShowHandleAlarmWindow(new List<EventInfo>() { (obj as MessageNode).EventInfo }, null, EventType.None);
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
    }
}
