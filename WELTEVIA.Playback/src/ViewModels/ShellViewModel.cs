/*
 * Holds the search conditions for a playback search panel: query kind, day and time range, source
 * location, record state and track density. It starts a search when its query command runs.
 * OnQuery checks the conditions, publishes a start event, then branches. Track and Custom start a
 * track search through the data service, which fills GPSDatas and publishes
 * TrackQueryDataCallbackEvent. Image goes to a picture search. FTP and DownloadServer locations go
 * to a file search on a worker task. The remaining cases go to the media service, whose callback
 * fills RecordInfos. Every result path reports through RecordQueryEvent on the Prism event
 * aggregator, and navigation parameters can preselect the device, channel and query kind.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.Controls.UIItem;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.GPS;
using WELTEVIA.DataCore.Media;
using WELTEVIA.DataCore.Services;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Model;
using WELTEVIA.Playback.Events;
using WELTEVIA.Playback.Views;
using VSBase;
using VSBase.Log;

namespace WELTEVIA.Playback.ViewModels
{
    /// <summary>
    /// Exported with MEF so the container can compose it. It implements INavigationAware so that
    /// navigation into its region can pass a device, a channel and a query kind through the "args"
    /// parameter.
    /// </summary>
    [Export]
    class ShellViewModel:BindableBase,INavigationAware
    {
        private int _bussinessType;
        /// <summary>
        /// 0: standard;
        /// 1: PoliceOfficialCar;
        /// 2: PoliceJail
        /// </summary>
        public int BussinessType
        {
            get { return _bussinessType; }
            set
            {
                _bussinessType = value;
                this.OnPropertyChanged("BussinessType");
            }
        }


        /// <summary>
        /// Reset to false by the QueryTypeItemSelected setter whenever a non-null query kind is
        /// chosen. No other member here assigns it.
        /// </summary>
        private bool _isSync;
        public bool IsSync
        {
            get { return _isSync; }
            set
            {
                _isSync = value;
                this.OnPropertyChanged("IsSync");
            }
        }


        /// <summary>
        /// Hidden at the start of each media or file search in OnQuery, before the location branch.
        /// The members shown here only ever set it to false.
        /// </summary>
        private bool _recordResultEntryVisible;
        public bool RecordResultEntryVisible
        {
            get { return _recordResultEntryVisible; }
            set
            {
                _recordResultEntryVisible = value;
                this.OnPropertyChanged("RecordResultEntryVisible");
            }
        }

        /// <summary>
        /// Result list for record searches. OnQuery clears it before the location branch. The media
        /// callback then adds Transferring records, or QueryFtpFile adds file results. Callers
        /// mutate this instance in place, so the setter's notification fires only when the whole
        /// collection is replaced.
        /// </summary>
        private ObservableCollection<RecordInfo> _recordInfos = new ObservableCollection<RecordInfo>();

        public ObservableCollection<RecordInfo> RecordInfos
        {
            get { return _recordInfos; }
            set
            {
                _recordInfos = value;
                OnPropertyChanged("RecordInfos");
            }
        }

        /// <summary>
        /// The device every search runs against. OnQuery stops with a tip while it is null. The
        /// file, picture and track searches read its number, channels and state straight from it.
        /// </summary>
        private Device _dvrSelected = null;
        public Device DVRSelected
        {
            get { return this._dvrSelected; }
            set { this._dvrSelected = value;this.OnPropertyChanged("DVRSelected");}
        }

        /// <summary>
        /// Optional single channel. When it is set, the media search is limited to a one-element
        /// list holding it; otherwise an empty channel list is passed. The file and picture
        /// searches always send every channel of DVRSelected instead.
        /// </summary>
        private VideoChannel _channelSelected = null;
        public VideoChannel ChannelSelected
        {
            get { return this._channelSelected; }
            set { this._channelSelected = value; this.OnPropertyChanged("ChannelSelected"); }
        }

        /// <summary>
        /// Caption of the searched device. OnQuery writes "name(number)", then the file, picture
        /// and track searches overwrite it with the bare name. A terminal record search therefore
        /// keeps the longer form. OnNavigatedTo puts a placeholder here when it is empty.
        /// </summary>
        private string _selectedDeviceText;
        public string SelectedDeviceText
        {
            get { return _selectedDeviceText; }
            set
            {
                _selectedDeviceText = value;
                OnPropertyChanged("SelectedDeviceText");
            }
        }

        private bool? _isPlaySimultaneously = false;
        public bool? IsPlaySimultaneously
        {
            get { return _isPlaySimultaneously; }
            set
            {
                _isPlaySimultaneously = value;
                OnPropertyChanged("IsPlaySimultaneously");
            }
        }


        
        private double _DistanceInterval = 500;
        public double DistanceInterval
        {
            get
            {
                return _DistanceInterval;
            }
            set
            {
                this._DistanceInterval = value;
                this.OnPropertyChanged("DistanceInterval");
            }
        }

        private double _TimeInterval = 300;

        public double TimeInterval
        {
            get
            {
                return _TimeInterval;
            }
            set
            {
                this._TimeInterval = value;
                this.OnPropertyChanged("TimeInterval");
            }
        }

        /// <summary>
        /// Filled once in the constructor from the playback permissions. The order of entries
        /// matters, because the constructor selects the first one as the default.
        /// </summary>
        private ObservableCollection<PlaybackQueryTypeItem> _queryTypes = new ObservableCollection<PlaybackQueryTypeItem>();

        /// <summary>
        /// 设备查询选项列表
        /// </summary>
        public ObservableCollection<PlaybackQueryTypeItem> QueryTypes
        {
            get { return _queryTypes; }
            set
            {
                _queryTypes = value;
                OnPropertyChanged("QueryTypes");
            }
        }

        private PlaybackQueryTypeItem _queryTypeItemSelected;

        public PlaybackQueryTypeItem QueryTypeItemSelected
        {
            get { return _queryTypeItemSelected; }
            set
            {
                _queryTypeItemSelected = value;
                OnPropertyChanged("QueryTypeItemSelected");
                // A null selection only raises change notification. It publishes no event and
                // leaves IsTrackQuery, IsAlarmQuery and IsSync as they were.
                if (value!=null)
                {

                    // The null-conditional stops the whole chain, Publish included, when
                    // EventAggregator is null. Selecting a kind before the aggregator exists
                    // therefore sets the flags below without throwing.
                    Runtime
                    .EventAggregator
                    ?.GetEvent<QueryTypeSelectedChangedEvent>()
                    .Publish(new QueryTypeSelectedChangedEventArg() { QueryType = value.QueryType });
                    // Worked values: Track gives IsTrackQuery true and IsAlarmQuery true. Record
                    // and Image give IsAlarmQuery false. Audio and Custom give IsAlarmQuery true
                    // and IsTrackQuery false.
                    IsTrackQuery = value.QueryType == PlaybackQueryType.Track;
                    IsAlarmQuery = value.QueryType != PlaybackQueryType.Image && value.QueryType != PlaybackQueryType.Record;
                    IsSync = false;
                }   
            }
        }

        /// <summary>
        /// 轨迹数据点集合。
        /// </summary>
        public List<GPSData> GPSDatas
        {
            get;private set;
        }

        private bool _IsTrackQuery;

        public bool IsTrackQuery
        {
            get { return _IsTrackQuery; }
            set { _IsTrackQuery = value; OnPropertyChanged("IsTrackQuery"); }
        }

        private bool _IsAlarmQuery;

        public bool IsAlarmQuery
        {
            get { return _IsAlarmQuery; }
            set { _IsAlarmQuery = value; OnPropertyChanged("IsAlarmQuery"); }
        }

        private ObservableCollection<TimeSelectionItem> _timeItems = new ObservableCollection<TimeSelectionItem>();
             
       
        /// <summary>
        /// 时间选择选项列表
        /// </summary>
        public ObservableCollection<TimeSelectionItem> TimeItems
        {
            get { return _timeItems; }
            set
            {
                _timeItems = value;
                OnPropertyChanged("TimeItems");
            }
        }

        private TimeSelectionItem _timeItemSelected;

        /// <summary>
        /// 选择的时间选取类型项
        /// </summary>
        public TimeSelectionItem TimeItemSelected
        {
            get { return _timeItemSelected; }
            set
            {
                _timeItemSelected = value;
                OnPropertyChanged("TimeItemSelected");

                if (value!=null)
                {
                    // Each preset sets both ends of the range, while Custom leaves the user's
                    // values untouched. OnQuery later keeps only the time of day of each end and
                    // puts it on Date, so for searches only the clock times of these presets
                    // count. For example, Weekly chosen at 14:30 searches Date from 00:00 to
                    // 14:30.
                    switch (value.Section)
                    {
                        case TimeSection.Custom:
                            break;
                        case TimeSection.LastHour:
                            // The hour up to now, kept within today, as a search runs on one day.
                            DateTimeBegin = DateTime.Now.Hour == 0 ? DateTime.Now.Date : DateTime.Now.AddHours(-1);
                            DateTimeEnd = DateTime.Now;
                            break;
                        // Presets count back from midnight of today. At 14:30 on the 10th,
                        // LastThreeDays sets 00:00 on the 7th as the begin and 14:30 on the 10th
                        // as the end.
                        case TimeSection.LastThreeDays:
                            DateTimeBegin = DateTime.Now.Date.AddDays(-3);
                            DateTimeEnd = DateTime.Now;
                            break;
                        case TimeSection.Weekly:
                            DateTimeBegin = DateTime.Now.Date.AddDays(-7);
                            DateTimeEnd = DateTime.Now;
                            break;
                        // DateTime.AddMonths clamps to the length of the target month. On 31
                        // March, the begin becomes midnight on the last day of February.
                        case TimeSection.LastMonth:
                            DateTimeBegin = DateTime.Now.Date.AddMonths(-1);
                            DateTimeEnd = DateTime.Now;
                            break;
                        // The Daily entry reaches back three months from midnight, the same span
                        // the constructor sets as its default begin.
                        case TimeSection.Daily:
                             DateTimeBegin = DateTime.Now.Date.AddMonths(-3);
                            DateTimeEnd = DateTime.Now;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Bound to the view. Only its time of day reaches a search, because OnQuery and every
        /// search method combine it with Date.
        /// </summary>
        private DateTime _dtBegin;

        public DateTime DateTimeBegin
        {
            get { return _dtBegin; }
            set
            {
                _dtBegin = value;
                OnPropertyChanged("DateTimeBegin");
            }
        }

        /// <summary>
        /// Same rule as the begin: only its time of day is used. OnQuery writes the combined value
        /// back here before checking that the begin comes first.
        /// </summary>
        private DateTime _dtEnd;

        public DateTime DateTimeEnd
        {
            get { return _dtEnd; }
            set
            {
                _dtEnd = value;
                OnPropertyChanged("DateTimeEnd");
            }
        }

        /// <summary>
        /// The day of every search, defaulting to the construction time. Each search builds its
        /// range as Date.Date plus the seconds past midnight of DateTimeBegin and DateTimeEnd. With
        /// Date on the 5th and a begin of 08:00 on the 3rd, the search starts at 08:00 on the 5th.
        /// </summary>
        private DateTime _date = DateTime.Now;

        public DateTime Date
        {
            get { return _date; }
            set { _date = value; OnPropertyChanged("Date"); }
        }

        /// <summary>
        /// The chosen location picks the branch in OnQuery. FTP and DownloadServer go to
        /// QueryFtpFile. Terminal and All go to the media service, and Terminal is refused for an
        /// offline device. The integer value of the location is also sent to the file and picture
        /// searches.
        /// </summary>
        private ObservableCollection<ResourceLocationItem> _queryTargetItems = new ObservableCollection<ResourceLocationItem>();

        /// <summary>
        /// 查询源项目列表
        /// </summary>
        public ObservableCollection<ResourceLocationItem> QueryTargetItems
        {
            get { return _queryTargetItems; }
            set
            {
                _queryTargetItems = value;
                OnPropertyChanged("QueryTargetItems");
            }
        }

        private ResourceLocationItem _queryItemSelected;

        /// <summary>
        /// 选择的查询目标项
        /// </summary>
        public ResourceLocationItem QueryTargetItemSelected
        {
            get { return _queryItemSelected; }
            set
            {
                _queryItemSelected = value;
                OnPropertyChanged("QueryTargetItemSelected");
            }
        }


        /// <summary>
        /// Normal or Alarm. For Alarm, the item's EventType becomes the event filter of the media
        /// search. The integer value of the state is also sent to the file and picture searches.
        /// </summary>
        private ObservableCollection<RecordTypeItem> _dataStateItems = new ObservableCollection<RecordTypeItem>();

        /// <summary>
        /// 数据验证状态项列表
        /// </summary>
        public ObservableCollection<RecordTypeItem> DataStateItems
        {
            get { return _dataStateItems; }
            set
            {
                _dataStateItems = value;
                OnPropertyChanged("DataStateItems");
            }
        }

        private RecordTypeItem _dataStateItemSelected;

        /// <summary>
        /// 选择的数据验证状态项
        /// </summary>
        public RecordTypeItem DataStateItemSelected
        {
            get { return _dataStateItemSelected; }
            set
            {
                _dataStateItemSelected = value;
                OnPropertyChanged("DataStateItemSelected");
            }
        }

        /// <summary>
        /// The density preset for track searches. QueryGPS passes its DistanceInterval and
        /// TimeInterval to the data service; it does not use the DistanceInterval and TimeInterval
        /// properties of this class.
        /// </summary>
        private TrackSearchModeItem _trackSearchModeSelected;

        public TrackSearchModeItem TrackSearchModeSelected
        {
            get { return _trackSearchModeSelected; }
            set
            {
                _trackSearchModeSelected = value;
                OnPropertyChanged("TrackSearchModeSelected");
            }
        }

        private ObservableCollection<TrackSearchModeItem> _TrackSearchModeItems = new ObservableCollection<TrackSearchModeItem>();

        public ObservableCollection<TrackSearchModeItem> TrackSearchModeItems
        {
            get { return _TrackSearchModeItems; }
            set { _TrackSearchModeItems = value; this.OnPropertyChanged("TrackSearchModeItems"); }
        }

        /// <summary>
        /// 初始化查询条件
        /// </summary>
        public ShellViewModel()
        {
            // The command is created first, so it exists even when the constructor returns early
            // because no query kind is permitted.
            QueryRecordCommand = new DelegateCommand(this.OnQuery);

            #region 默认时间项
            _timeItems.Add(new TimeSelectionItem { Section = TimeSection.LastHour });
            _timeItems.Add(new TimeSelectionItem { Section = TimeSection.LastThreeDays });
            _timeItems.Add(new TimeSelectionItem { Section = TimeSection.Weekly });
            _timeItems.Add(new TimeSelectionItem { Section = TimeSection.LastMonth });
            _timeItems.Add(new TimeSelectionItem { Section = TimeSection.Daily });
            _timeItems.Add(new TimeSelectionItem { Section = TimeSection.Custom });
            // Index 4 is the Daily entry. Its setter sets a three-month range, and the two lines
            // below then replace both ends.
            TimeItemSelected = _timeItems[4];

            // 3600 * 24 - 1 = 86399 seconds, so the end is 23:59:59 today. Together with the begin
            // at 00:00, the default search covers the whole of Date.
            DateTimeEnd = DateTime.Now.Date.AddSeconds(3600 * 24 - 1);
            DateTimeBegin = DateTime.Now.AddMonths(-3).Date;
            #endregion

            #region 查询源
            // The entry order fixes the indexes used below: FTP 0, All 1, Terminal 2,
            // DownloadServer 3.
            _queryTargetItems.Add(new ResourceLocationItem() { Target = ResourceLocation.FTP });
            _queryTargetItems.Add(new ResourceLocationItem() { Target = ResourceLocation.All });
            _queryTargetItems.Add(new ResourceLocationItem() { Target = ResourceLocation.Terminal });
            _queryTargetItems.Add(new ResourceLocationItem() { Target = ResourceLocation.DownloadServer});
            // Index 2 is Terminal, so by default searches go to the device itself.
            QueryTargetItemSelected = _queryTargetItems[2];
            #endregion

            #region 录像记录状态类型
            _dataStateItems.Add(new RecordTypeItem() { State = RecordType.Normal });
            _dataStateItems.Add(new RecordTypeItem() { State = RecordType.Alarm });
            // Normal is the default state, so by default the media search sends EventType.None.
            DataStateItemSelected = _dataStateItems[0];
            #endregion

            #region 查询类型选项
            // Each playback flag equal to 1 adds a query kind, always in the order Record, Track,
            // Image, Audio. A null playback section adds nothing, because the null-conditional
            // comparison is then false.
            WELTEVIA.Model.Permission resource = DataEntry.Instance.GetPermission();
            if (resource.playback?.video == 1)
            {
                QueryTypes.Add(new PlaybackQueryTypeItem() { QueryType = PlaybackQueryType.Record });
                
            }
            if (resource.playback?.track == 1)
            {
                QueryTypes.Add(new PlaybackQueryTypeItem() { QueryType = PlaybackQueryType.Track });
            }
            if (resource.playback?.picture == 1)
            {
                QueryTypes.Add(new PlaybackQueryTypeItem() { QueryType = PlaybackQueryType.Image });
            }
            if (resource.playback?.voice == 1)
            {
                QueryTypes.Add(new PlaybackQueryTypeItem() { QueryType = PlaybackQueryType.Audio });
            }
            // Custom is offered only when at least one other kind is permitted, and it is always
            // placed last.
            if (QueryTypes.Count > 0)
            {
                QueryTypes.Add(new PlaybackQueryTypeItem() { QueryType = PlaybackQueryType.Custom });
            }
            #endregion

            //No QueryTypes allowed, then return
            if (QueryTypes.Count == 0)
                return;

            // Selecting the first permitted kind runs the setter, which publishes the choice and
            // sets the query flags. If no kind was permitted, the constructor has already
            // returned, leaving the track presets empty and no preset selected.
            QueryTypeItemSelected = QueryTypes[0];


            TrackSearchModeItems = new ObservableCollection<TrackSearchModeItem>();
            // The presets run from coarsest to finest, with distance and time intervals shrinking
            // together: 10000/1800, 5000/1200, 1000/600, 500/300, 100/120.
            TrackSearchModeItems.Add(new TrackSearchModeItem() { Name = this.GetLangText("strFastest"), DistanceInterval = 10000, TimeInterval = 1800 });
            TrackSearchModeItems.Add(new TrackSearchModeItem() { Name = this.GetLangText("strFast"), DistanceInterval = 5000, TimeInterval = 1200 });
            TrackSearchModeItems.Add(new TrackSearchModeItem() { Name = this.GetLangText("strStandard"), DistanceInterval = 1000, TimeInterval = 600 });
            TrackSearchModeItems.Add(new TrackSearchModeItem() { Name = this.GetLangText("strBetter"), DistanceInterval = 500, TimeInterval = 300 });
            TrackSearchModeItems.Add(new TrackSearchModeItem() { Name = this.GetLangText("strBest"), DistanceInterval = 100, TimeInterval = 120 });

            // Index 2 is the Standard preset, so a default track search sends 1000 and 600.
            TrackSearchModeSelected = TrackSearchModeItems[2];
        }

        /// <summary>
        /// Optional gate asked at the start of each query. If it is set and returns false, OnQuery
        /// stops before changing any state. With several handlers attached, only the return value
        /// of the last one invoked decides.
        /// </summary>
        internal event Func<bool> ContinueQuery;

        public ICommand QueryRecordCommand { get; private set; }

        /// <summary>
        /// Runs for QueryRecordCommand. It asks ContinueQuery, moves the range onto Date, and
        /// validates the range, device and online state. It then publishes RecordQuerying and
        /// branches by kind and location. Every branch that starts a search shows a working tip
        /// that something later closes. Any exception is logged and not rethrown.
        /// </summary>
        private void OnQuery()
        {
            try
            {
                if (ContinueQuery != null)
                    if (!ContinueQuery())
                        return;

                // Both ends move onto Date and keep only their clock time; a begin of 08:00 on the
                // 3rd with Date on the 5th becomes 08:00 on the 5th. The bound properties are
                // overwritten, so the view then shows the moved values.
                DateTimeBegin = Date.Date.AddSeconds(DateTimeBegin.TimeOfDay.TotalSeconds);
                DateTimeEnd = Date.Date.AddSeconds(DateTimeEnd.TimeOfDay.TotalSeconds);
                // After the line above, the right side equals DateTimeEnd. Any begin not strictly
                // before the end is rejected: 10:00 to 10:00 fails, and 09:59 to 10:00 passes.
                if (DateTimeBegin >= Date.Date.AddSeconds(DateTimeEnd.TimeOfDay.TotalSeconds))
                {
                    MessageTip.ShowTipCenter(Localization.GetLanguageText("strDateTimeError"));
                    return;
                }

                if (DVRSelected == null)
                {
                    MessageTip.ShowTipCenter(Localization.GetLanguageText("msgNoDeviceSelected"));
                    return;
                }

                // An offline device blocks only a Terminal search of a kind other than Track.
                // Track searches and the FTP, DownloadServer and All locations still proceed for
                // it.
                if (DVRSelected.State == DeviceStates.Offline && QueryTargetItemSelected.Target == ResourceLocation.Terminal 
                    &&QueryTypeItemSelected.QueryType!=PlaybackQueryType.Track)
                {
                    MessageTip.ShowTipCenter(Localization.GetLanguageText("msgDeviceOffline"));
                    return;
                }

                if (QueryTypeItemSelected==null)
                    return;

                if (DVRSelected != null)
                {
                    SelectedDeviceText = string.Format("{0}({1})", DVRSelected.Name, DVRSelected.DeviceNo);
                }
                else if (ChannelSelected!=null)
                {
                    SelectedDeviceText = string.Format("{0}({1}) {2}", ChannelSelected.DVR.Name, ChannelSelected.DVR.DeviceNo, ChannelSelected.Name);
                }

                // Published for every kind before any branch, so RecordQuerying always comes
                // before that kind's results and completion events.
                Runtime
                    .EventAggregator
                    .GetEvent<RecordQueryEvent>()
                    .Publish(new RecordQueryEventArgs { Process = ErrorCodes.RecordQuerying , QueryType = QueryTypeItemSelected.QueryType});

                // GPSDatas is replaced before QueryGPS so that its callback appends to a fresh
                // list. Track stops here. Custom carries on to the media search once the track
                // search call has returned.
                if (QueryTypeItemSelected.QueryType == PlaybackQueryType.Track || QueryTypeItemSelected.QueryType == PlaybackQueryType.Custom)
                {
                    GPSDatas = new List<GPSData>();
                    QueryGPS();
                    if (QueryTypeItemSelected.QueryType == PlaybackQueryType.Track)
                        return;
                }

                // Picture searches report only through RecordQueryEvent and leave RecordInfos and
                // RecordResultEntryVisible untouched.
                if (QueryTypeItemSelected.QueryType == PlaybackQueryType.Image)
                {
                    QueryPic();
                    return;
                }


     


                ResourceLocation loc = QueryTargetItemSelected.Target;
                RecordType rt = DataStateItemSelected.State;
                EventType eventType = EventType.None;

                // The event filter is taken from the selected state item only for alarm records;
                // plain video searches always use EventType.None.
                if (rt == RecordType.Alarm)
                {
                    eventType = DataStateItemSelected.EventType;
                }

                // Cleared before the location branch, so both the file search and the media search
                // start from an empty list. Track and Image searches have already returned and
                // keep the previous list.
                RecordInfos.Clear();
                RecordResultEntryVisible = false;
                // The cancel action captures this variable, not its value. It therefore sees the
                // handle MediaQuery writes through its out parameter, and it resets the variable
                // to 0 after cancelling.
                int queryHandle = 0;
                DateTime begin = Date.Date.AddSeconds(DateTimeBegin.TimeOfDay.TotalSeconds);
                DateTime end = Date.Date.AddSeconds(DateTimeEnd.TimeOfDay.TotalSeconds);

                // These locations use QueryFtpFile on a worker task, with a working tip that has
                // no cancel action. QueryFtpFile closes the tip on each of its outcomes, and the
                // task closes it once more after the call returns.
                if (loc == ResourceLocation.FTP||loc==ResourceLocation.DownloadServer)
                {
                    MessageTip.ShowWorkingTip(Localization.GetLanguageText("msgQuerying"));
                    Task.Factory.StartNew(() =>
                    {
                        QueryFtpFile();
                        MessageTip.CloseWorkingTip();
                    });
                    return;
                }

                // The tip can be closed by the user, which cancels the running media query through
                // its handle. A failure while cancelling is logged and ignored.
                MessageTip.ShowWorkingTip(Localization.GetLanguageText("msgQuerying"), null, canClose: true,cancelAction:()=>
                {
                    try
                    {
                        DataEntry.Instance.MediaService.RecordQueryCancel(queryHandle);
                        queryHandle = 0;
                    }
                    catch (Exception ex)
                    {
                        Logger.Exp(ex);
                    }
                });

                // The return value is the start status, and progress comes through the callback.
                // Transferring with a record appends it to RecordInfos. Success, NoRecord,
                // OverTime and Failed close the tip. Every callback, including one without a
                // record, is republished as RecordQueryEvent with its own status and kind.
                ErrorCodes process = DataEntry.Instance.MediaService.MediaQuery(out queryHandle, DVRSelected, ChannelSelected != null ? new List<VideoChannel>() { ChannelSelected } : new List<VideoChannel>(), begin, end, loc, rt,
                    eventType, QueryTypeItemSelected.QueryType,
                    (id, rd,qt,ec) => {
                        if (ec == ErrorCodes.Success)
                        {
                            MessageTip.CloseWorkingTip();
                            // A Success that arrives with nothing collected is shown as no record,
                            // the same as an explicit NoRecord.
                            if (RecordInfos.Count <= 0)
                            {
                                MessageTip.ShowTipCenter(Localization.GetLanguageText("msgNoRecord"));
                            }
                        }
                        else if (ec == ErrorCodes.NoRecord)
                        {
                            MessageTip.CloseWorkingTip();
                            MessageTip.ShowTipCenter(Localization.GetLanguageText("msgNoRecord"));
                        }

                        else if (ec == ErrorCodes.OverTime)
                        {
                            MessageTip.CloseWorkingTip();
                            MessageTip.ShowTipCenter( Localization.GetLanguageText("msgOverTime"));
                        }
                        else if (ec == ErrorCodes.Failed)
                        {
                            MessageTip.CloseWorkingTip();
                            MessageTip.ShowTipCenter(Localization.GetLanguageText("msgQueryFaild"));
                        }
                        else if (ec == ErrorCodes.Transferring && rd!=null)
                        {
                            RecordInfos.Add(rd);
                        }
                        Runtime
                        .EventAggregator
                        .GetEvent<RecordQueryEvent>()
                        .Publish(new RecordQueryEventArgs { Process = ec, Record = rd, QueryType =qt });
                    });

                // Start status. NoRecord and any other non-Success value close the tip at once
                // with a message. Success leaves the tip open for the callback to close.
                if (process == ErrorCodes.NoRecord)
                {
                    MessageTip.CloseWorkingTip();
                    MessageTip.ShowTipCenter(Localization.GetLanguageText("msgNoRecord"));
                }
                else if (process != ErrorCodes.Success)
                {
                    MessageTip.CloseWorkingTip();
                    MessageTip.ShowTipCenter(Localization.GetLanguageText("msgQueryFaild"));
                }
            }
            catch(Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 查询ftp录像
        /// </summary>
        private void QueryFtpFile()
        {
            // Runs on the worker task started by OnQuery. The search is sent as the device number,
            // the channel list, the range on Date, and the record state and location as integers.
            // On Finished, each file becomes a RecordInfo that is added to RecordInfos and
            // published as Transferring, followed by one Success without a record.
            try
            {
                if (DVRSelected != null)
                {
                    SelectedDeviceText = DVRSelected.Name;
                }
                else if (ChannelSelected != null)
                {
                    SelectedDeviceText = ChannelSelected.DVR.Name;

                }

                RecordType rt = DataStateItemSelected.State;
                ResourceLocation loc = QueryTargetItemSelected.Target;

                // Channels are sent one-based and joined with semicolons: channels numbered 0, 1
                // and 2 become "1;2;3". A false return means the search did not start, and the tip
                // is then closed with a failure message.
                if (!DataEntry.Instance.DataService.QueryFtpFiles(DVRSelected.DeviceNo,
                    string.Join(";", DVRSelected.Channels.Select(d => d.Number + 1)),
                    Date.Date.AddSeconds(DateTimeBegin.TimeOfDay.TotalSeconds),
                    Date.Date.AddSeconds(DateTimeEnd.TimeOfDay.TotalSeconds),
                (int)rt,(int)loc,
                    (obj, msgType) =>
                    {
                        if (msgType == TrackQueryCallbackEventType.Finished)
                        {
                            // A Finished result that is not IDPicResultFiles is shown as no data,
                            // and no Success event is published for it.
                            var fileRes = (obj as Platform.HW.Models.IDPicResultFiles);
                            if (fileRes == null)
                            {
                                MessageTip.CloseWorkingTip();
                                MessageTip.ShowTipCenter(Localization.GetLanguageText("strNoData"));
                                return;
                            }

                            foreach (var f in fileRes?.files)
                            {
                                int atype = 0;
                                int.TryParse(f.alarmTypeDecode, out atype);

                                // alarmType decides the record's state here. An empty or
                                // non-numeric value leaves stype at 0, which counts as a normal
                                // record.
                                int stype = 0;
                                int.TryParse(f.alarmType, out stype);

                                RecordInfo ri = new RecordInfo();
                                ri.Begin = f.start;
                                ri.DownUrl = f.downUrl;
                                ri.End = f.stop;
                                ri.LastEnd = f.stop;
                                ri.DeviceNo = f.deviceID;
                                // The service numbers channels from one, and this stores them from
                                // zero: "3" gives 2, and "0" is clamped to 0 instead of -1.
                                ri.ChannelNum = int.Parse(f.channel) - 1 < 0 ? 0 : int.Parse(f.channel) - 1;
                                ri.FilePath = f.path;
                                ri.FileLenght = Convert.ToInt64(f.size);
                                // Every file result is tagged with FTP as its location and Record
                                // as its kind, whichever of the two locations was searched.
                                ri.UserQueryLocation = ResourceLocation.FTP;
                                ri.QueryType = PlaybackQueryType.Record;
                                ri.RecordType = stype > 0 ? RecordType.Alarm : RecordType.Normal;
                                // Codes below 30 map straight to EventType, and 30 and above are
                                // shifted by 1000. Code 12 gives 12, and code 31 gives 1031; code
                                // 0 stays a normal record with EventType 0.
                                ri.AlarmType = (EventType)(stype < 30 ? stype : stype + 1000);

                                //显示在界面上
                                RecordInfos.Add(ri);


                                Runtime
                                .EventAggregator
                                .GetEvent<RecordQueryEvent>()
                                .Publish(new RecordQueryEventArgs { Process = ErrorCodes.Transferring, Record = ri, QueryType = PlaybackQueryType.Record });
                            }


                            // The closing Success event is published after all files so listeners
                            // know the list is complete.
                            Runtime
                            .EventAggregator
                            .GetEvent<RecordQueryEvent>()
                            .Publish(new RecordQueryEventArgs { Process = ErrorCodes.Success, Record = null, QueryType = PlaybackQueryType.Record });


                            MessageTip.CloseWorkingTip();

                        }
                        else
                        {
                            // Any message type other than Finished is shown as a failed query.
                            MessageTip.CloseWorkingTip();
                            MessageTip.ShowTipCenter(Localization.GetLanguageText("msgQueryFaild"));
                        }
                    }))
                {
                    MessageTip.CloseWorkingTip();
                    MessageTip.ShowTipCenter(Localization.GetLanguageText("msgQueryFaild"));
                }
            }
            catch(Exception ex)
            {
                Logger.Exp(ex);
            }

        }
        /// <summary>
        /// Picture search. The caption, location and state are read on the calling thread, and the
        /// data service call runs on a worker task. Results never enter RecordInfos; listeners
        /// receive them as RecordQueryEvent with QueryType Image, framed by a start marker and a
        /// closing Success.
        /// </summary>
        private void QueryPic()
        {
            try
            {
                if (DVRSelected != null)
                {
                    SelectedDeviceText = DVRSelected.Name;
                }
                else if (ChannelSelected != null)
                {
                    SelectedDeviceText = ChannelSelected.DVR.Name;
                }


                ResourceLocation loc = QueryTargetItemSelected.Target;
                RecordType rt = DataStateItemSelected.State;

                // Any working tip already open is closed first, so only the querying tip remains.
                MessageTip.CloseWorkingTip();
                MessageTip.ShowWorkingTip(Localization.GetLanguageText("msgQuerying"));
                Task.Factory.StartNew(() =>
                {
                    // The arguments are built the same way as in the file search: one-based
                    // channels joined with ';', the range on Date, and the state and location as
                    // integers.
                    if (!DataEntry.Instance.DataService.QueryPic(DVRSelected.DeviceNo,
                string.Join(";", DVRSelected.Channels.Select(d => d.Number + 1)),
                Date.Date.AddSeconds(DateTimeBegin.TimeOfDay.TotalSeconds),
                Date.Date.AddSeconds(DateTimeEnd.TimeOfDay.TotalSeconds),
                (int)rt, (int)loc,
                (obj, msgType) =>
                {
                    if (msgType == TrackQueryCallbackEventType.Finished)
                    {
                        var fileRes = (obj as Platform.HW.Models.IDPicResultFiles);
                        if (fileRes == null)
                        {
                            MessageTip.CloseWorkingTip();
                            MessageTip.ShowTipCenter(Localization.GetLanguageText("strNoData"));
                            return;
                        }

                        // Transferring without a record is published first as a start marker;
                        // each picture then arrives as a Transferring event carrying its record,
                        // and a final Success without a record ends the list.
                        Runtime
                            .EventAggregator
                            .GetEvent<RecordQueryEvent>()
                                .Publish(new RecordQueryEventArgs { Process = ErrorCodes.Transferring, QueryType = PlaybackQueryType.Image });
                        foreach (var f in fileRes?.files)
                        {
                            int stype = 0;
                            // Here alarmTypeDecode, not alarmType, decides the record state and
                            // alarm code. The same rule as in the file search applies: under 30
                            // maps directly, 30 and above adds 1000.
                            int.TryParse(f.alarmTypeDecode, out stype);
                            // Only the last segment of the path is kept as the local name:
                            // "a/b/c.jpg" gives "c.jpg".
                            string fileNameLocal = Path.GetFileName(f.path);

                            Runtime
                                .EventAggregator
                                .GetEvent<RecordQueryEvent>()
                                .Publish(new RecordQueryEventArgs
                                {
                                    Process = ErrorCodes.Transferring,
                                    QueryType = PlaybackQueryType.Image,
                                    Record = new RecordInfo
                                    {
                                        FilePath = f.path,
                                        DeviceNo = f.deviceID,
                                        Begin = f.start,
                                        Size = f.size,
                                        Type = f.type,
                                        // One-based from the service, as in the FTP search.
                                        ChannelNum = Math.Max(Convert.ToInt32(f.channel) - 1, 0),
                                        FileNameLocal = fileNameLocal,
                                        RecordType = stype > 0 ? RecordType.Alarm : RecordType.Normal,
                                        AlarmType = (EventType)(stype < 30 ? stype : stype + 1000),
                                    }
                                });
                        }
                        Runtime
                            .EventAggregator
                            .GetEvent<RecordQueryEvent>()
                                .Publish(new RecordQueryEventArgs { Process = ErrorCodes.Success, QueryType = PlaybackQueryType.Image });

                        MessageTip.CloseWorkingTip();

                    }
                    else
                    {
                        MessageTip.CloseWorkingTip();
                        MessageTip.ShowTipCenter(Localization.GetLanguageText("msgQueryFaild"));
                    }

                }))
                    {
                        // A false return means the picture search did not start, so the tip shown
                        // before the task is closed here.
                        MessageTip.CloseWorkingTip();
                        MessageTip.ShowTipCenter(Localization.GetLanguageText("msgQueryFaild"));
                    }
                });
            }
            catch(Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Track search, called from OnQuery for Track and Custom. It publishes Starting, then asks
        /// the data service for points at the selected preset's intervals. Accepted points are
        /// appended to GPSDatas, counted, and published as Transfering. Finished is published only
        /// when points arrived or the kind is Track.
        /// </summary>
        private void QueryGPS()
        {
            try
            {
                if (DVRSelected != null)
                {
                    SelectedDeviceText = DVRSelected.Name;
                }
                else if (ChannelSelected != null)
                {
                    SelectedDeviceText = ChannelSelected.DVR.Name;
                }

                ResourceLocation loc = QueryTargetItemSelected.Target;
                RecordType rt = DataStateItemSelected.State;

                //查询的轨迹条数
                int rsCount = 0;

                // rsCount, declared above, counts accepted points. The callback captures it, so
                // the Finished branch sees the total for this search.
                Playback.Events.TrackQueryDataCallbackEvent tqdEvent;

                //publish the QueryBegin message
                tqdEvent = Runtime.EventAggregator.GetEvent<TrackQueryDataCallbackEvent>();
                // Starting carries the device and range but no point. It is published before the
                // working tip is shown and before the service is asked.
                tqdEvent.Publish(
                    new TrackQueryDataCallbackEventArgs
                    {
                        EventType = TrackQueryCallbackEventType.Starting, GPS = null, Dev = DVRSelected,
                        Begin = Date.Date.AddSeconds(DateTimeBegin.TimeOfDay.TotalSeconds),
                        End = Date.Date.AddSeconds(DateTimeEnd.TimeOfDay.TotalSeconds)
                    }
                    );

                MessageTip.ShowWorkingTip(Localization.GetLanguageText("msgQuerying"));
                // The intervals come from the selected preset; with Standard, 1000 and 600 are
                // passed.
                if (!DataEntry.Instance.DataService.QueryTrack(
                    DVRSelected,
                    Date.Date.AddSeconds(DateTimeBegin.TimeOfDay.TotalSeconds),
                    Date.Date.AddSeconds(DateTimeEnd.TimeOfDay.TotalSeconds),
                    TrackSearchModeSelected.DistanceInterval,
                    TrackSearchModeSelected.TimeInterval,
                    (dev, trackPoint, msgType) =>
                    {
                        if (msgType == TrackQueryCallbackEventType.Failed)
                        {
                            // Only the failure path goes through AppDispatcher. The other branches
                            // publish directly from the thread the callback runs on.
                            AppDispatcher.BeginInvoke(() => {
                                MessageTip.CloseWorkingTip();
                                MessageTip.ShowTipCenter(Localization.GetLanguageText("msgQueryFaild"));
                            });

                            return;
                        }
                        else if (msgType == TrackQueryCallbackEventType.Transfering)
                        {
                            if (trackPoint != null)
                                if (trackPoint.LatLng.Lat != 0 && trackPoint.LatLng.Lng != 0)
                                {
                                    rsCount++;

                                    GPSDatas.Add(trackPoint);


                                    // Each accepted point is published with the same device and
                                    // range as Starting, so listeners can match it to the search.
                                    tqdEvent = Runtime.EventAggregator.GetEvent<TrackQueryDataCallbackEvent>();
                                    tqdEvent.Publish(
                                        new TrackQueryDataCallbackEventArgs
                                        {
                                            EventType = TrackQueryCallbackEventType.Transfering,
                                            GPS = trackPoint, Dev = DVRSelected,
                                            Begin = Date.Date.AddSeconds(DateTimeBegin.TimeOfDay.TotalSeconds),
                                            End = Date.Date.AddSeconds(DateTimeEnd.TimeOfDay.TotalSeconds)
                                        }
                                        );



                                }
                        }
                        else if (msgType == TrackQueryCallbackEventType.Finished)
                        {
                            // With no points, Finished is published only for a plain Track search.
                            // A Custom search with no points publishes nothing more here, and its
                            // media search continues independently.
                            if (rsCount == 0 && this.QueryTypeItemSelected.QueryType==PlaybackQueryType.Track)
                            {
                                tqdEvent = Runtime.EventAggregator.GetEvent<TrackQueryDataCallbackEvent>();
                                tqdEvent.Publish(
                                    new TrackQueryDataCallbackEventArgs
                                    {
                                        EventType = msgType, GPS = trackPoint, Dev = DVRSelected,
                                        Begin = Date.Date.AddSeconds(DateTimeBegin.TimeOfDay.TotalSeconds),
                                        End = Date.Date.AddSeconds(DateTimeEnd.TimeOfDay.TotalSeconds)
                                    }
                                );
                            }
                            
                            else if (rsCount != 0)//查询到GPS信息 
                            {
                                    // Finished after at least one point is published for both
                                    // Track and Custom. GPS here is whatever point the service
                                    // sent with the Finished message.
                                    tqdEvent = Runtime.EventAggregator.GetEvent<TrackQueryDataCallbackEvent>();
                                    tqdEvent.Publish(
                                        new TrackQueryDataCallbackEventArgs
                                        {
                                            EventType = msgType, GPS = trackPoint, Dev = DVRSelected,
                                            Begin = Date.Date.AddSeconds(DateTimeBegin.TimeOfDay.TotalSeconds),
                                            End = Date.Date.AddSeconds(DateTimeEnd.TimeOfDay.TotalSeconds)
                                        }
                                    );
                                }

                            }

                        return;
                    }))
                {
                    // A search that does not start calls back nothing, so the working tip opened
                    // above is closed here.
                    MessageTip.CloseWorkingTip();
                    MessageTip.ShowTipCenter(Localization.GetLanguageText("msgQueryFaild"));
                }
            }
            catch(Exception ex)
            {
                Logger.Exp(ex);
            }
        }


        #region INavigationAware implementation
        /// <summary>
        /// Called by Prism when this view is navigated to. It fills a placeholder caption, then
        /// applies an "args" parameter of type PlaybackModuleNavigateArgs if one is present.
        /// Exceptions are logged and not rethrown.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            try
            {
                //if this is empty , open it forcely!
                if (string.IsNullOrWhiteSpace(SelectedDeviceText))
                {
                    // The placeholder is written only when the caption is empty or whitespace. A
                    // caption from an earlier search is therefore kept on later visits.
                    SelectedDeviceText = this.GetLangText("msgNoDeviceSelected");
                }


                //if we have args about SelectDevice, then selectthis device to MediaList
                if (navigationContext.Parameters["args"] is PlaybackModuleNavigateArgs args)
                {
                    // The event is published before the selections below change. Setting
                    // QueryTypeItemSelected then publishes the kind change and resets IsSync. If
                    // the requested kind is not permitted, Find returns null, and the setter
                    // publishes nothing.
                    Runtime
                        .EventAggregator
                        .GetEvent<SelectDeviceAndQuery>()
                        .Publish(new SelectDeviceAndQueryArgs { Begin = args.Begin, End = args.End, Device = args.Device, Channel = args.Channel, QueryType = args.QueryType ,WithDateTime=args.WithDateTime});

                    //设备查询
                    this.DVRSelected = args.Device;
                    //通道查询
                    this.ChannelSelected = args.Channel;
                    //行为(视频/轨迹)查询
                    this.QueryTypeItemSelected = this.QueryTypes.ToList().Find(q => q.QueryType == args.QueryType);

                }
            }
            catch(Exception ex)
            {
                Logger.Exp(ex);
            }

        }

        /// <summary>
        /// Returning true makes Prism reuse this instance for every navigation to its view instead
        /// of creating a new one. Selections and results therefore persist between visits.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;

        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }
        #endregion
    }
}
