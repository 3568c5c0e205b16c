/*
 * Device model for one monitored device: identity, network, IO, SIM, GPS, disk, traffic and server
 * settings, plus the set of alarm types now active on it. PushAlarm adds and removes alarm types
 * under a lock and sets State to Alarm or Online from what is left, and GetAlarms returns a copy
 * of that set. UpdateChannelStatusText turns the flags on each VideoChannel in Channels into short
 * display texts such as "ch1/ch3". A latitude or longitude change is broadcast as a
 * DeviceGPSChangedEvent through the Prism event aggregator, so listeners need not watch each
 * device.
 */
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using WELTEVIA.Fenrolia;
using WELTEVIA.Model.DataEx;
using WELTEVIA.Model.Events;
using VSBase;

namespace WELTEVIA.Model
{
    /// <summary>
    /// 设备类，包括车载通道、车辆、工程机械
    /// </summary>
    public partial class Device : BaseModel
    {
        private string _appVer;
        private string _sn;
        private string _deviceNo;
        private string _fw;
        private string _voiceFilePath; //喊话语音地址
        string _ioName;
        private NetTypes _netType;
        private WirelessType _wirelessType;
        private DeviceStates _state;
        private string _ip;
        private int _port;
        private DateTime _lastOnlineTime;
        private DateTime _lastOfflineTime;
        private int _ioNumber;//IO数量
        private int _ioOutputNum;
        private bool _ptzEnable;
        private GPSData _gps = new GPSData();
        private SIMState _simState;
        private string _simNumber;
        private List<EventType> _alarmTypes = new List<EventType>();
        private Fleet _fleet;
        private Vehicle _vehicle;
        private ObservableCollection<DiskInfo> _disks = new ObservableCollection<DiskInfo>();
        private string _videoLostText;
        private string _recordingText;
        private NetFlowInfo _netFlowInfo = new NetFlowInfo();

        /// <summary>
        /// Creates an empty channel list and a new GPSData, makes sure its LatLng exists, then
        /// subscribes to that LatLng. The subscription is tied to this one LatLng object: assigning
        /// a new GPS or GPS.LatLng later leaves the handler on the old one, so position events stop
        /// unless the new object is hooked up again.
        /// </summary>
        public Device():base()
        {
            this.Channels = new List<VideoChannel>();
            GPS = new GPSData();
            if(GPS.LatLng == null)
            {
                GPS.LatLng = new LatLng();
            }
            GPS.LatLng.PropertyChanged += LatLng_PropertyChanged;
        }


        /// <summary>
        /// Runs on every LatLng change but reacts only to Lat or Lng, publishing an event that
        /// carries this device. The aggregator is resolved from the service locator on each call,
        /// and the null check skips publishing when none comes back; any exception from resolving
        /// or publishing is logged and does not reach the code that set the position.
        /// </summary>
        private void LatLng_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try {
                if(e.PropertyName =="Lat"||e.PropertyName =="Lng")
                {
                   IEventAggregator ea= Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IEventAggregator>();

                   ea?.GetEvent<DeviceGPSChangedEvent>().Publish(new DeviceGPSChangedEventArgs() { Device=this});
                } 
            }catch(Exception exp)
            {
                VSBase.Log.Logger.Exp(exp);
            }
        }

        public override ModelTypes ModelType { get { return ModelTypes.Device; } }

        /// <summary>
        /// Virtual, so a derived device type can report its own value; here it only stores what is
        /// assigned.
        /// </summary>
        public virtual DeviceTypes DeviceType { get; set; }

        public string AppVersion
        {
            get
            {
                return _appVer;
            }

            // The field is updated at once, while the notification goes through
            // AppDispatcher.BeginInvoke instead of being raised inline as most setters here do.
            set
            {
                _appVer = value;
                AppDispatcher.BeginInvoke((Action)(() => {
                    this.OnPropertyChanged("AppVersion");
                }));
            }
        }

        public string SN
        {
            get
            {
                return _sn;
            }

            set
            {
                _sn = value;
                this.OnPropertyChanged("SN");
            }
        }

        public string DeviceNo
        {
            get
            {
                return _deviceNo;
            }

            // Unlike SN, DeviceNo raises no PropertyChanged when set.
            set
            {
                _deviceNo = value;
            }
        }

        public string FW
        {
            get
            {
                return _fw;
            }

            set
            {
                _fw = value;
                this.OnPropertyChanged("FW");
            }
        }

        public string voiceFilePath
        {
            get
            {
                return _voiceFilePath;
            }

            set
            {
                _voiceFilePath = value;
                this.OnPropertyChanged("voiceFilePath");
            }
        }

        //获取io名称
        public string GetIOName(string ionumber)
        {
            // Maps an IO number to a display name by treating IOName as a ';'-separated list
            // indexed from 1. With IOName "Door;Horn", "2" gives "Horn", "3" and "0" fall outside
            // 1..2 and give "IO3" and "IO0", and "abc" comes back unchanged. A blank IOName gives
            // "IO" plus the argument for any input; a null argument with a non-blank IOName fails
            // TryParse and returns null.
            if (string.IsNullOrWhiteSpace(_ioName))
                return "IO" + ionumber;

            int iNum;
            if(!Int32.TryParse(ionumber, out iNum))
            {
                return ionumber;//未指定io号，则为io名称
            }

            // Split keeps empty entries, so positions stay aligned with IO numbers; "Door;;Horn"
            // with "2" returns an empty string.
            string[] ios = _ioName.Split(';');
            if(iNum > ios.Length || iNum < 1)
            {
                return "IO" + ionumber;
            }
            return ios[iNum - 1];
        }

        public string IOName
        {
            get
            {
                return _ioName;
            }

            set
            {
                _ioName = value;
                this.OnPropertyChanged("IOName");
            }
        }

        public NetTypes NetType
        {
            get
            {
                return _netType;
            }

            set
            {
                _netType = value;
                this.OnPropertyChanged("NetType");
            }
        }

        public WirelessType WirelessType
        {
            get
            {
                return _wirelessType;
            }

            set
            {
                _wirelessType = value;
                this.OnPropertyChanged("WirelessType");
            }
        }

        public DeviceStates State
        {
            get
            {
                return _state;
            }

            // The field is assigned immediately and the notification goes through
            // AppDispatcher.Invoke; PushAlarm writes State while holding _eventsLocker, so this
            // call runs inside that lock.
            set
            {
                _state = value;
                AppDispatcher.Invoke(()=> {
                    this.OnPropertyChanged("State");
                });
               
            }
        }    
        
        public string IP
        {
            get
            {
                return _ip;
            }

            set
            {
                _ip = value;
                this.OnPropertyChanged("IP");
            }
        }

        public int Port
        {
            get
            {
                return _port;
            }

            set
            {
                _port = value;
                this.OnPropertyChanged("Port");
            }
        }

        public DateTime LastOnlineTime
        {
            get
            {
                return _lastOnlineTime;
            }

            set
            {
                _lastOnlineTime = value;
                this.OnPropertyChanged("LastOnlineTime");
            }
        }

        public DateTime LastOfflineTime
        {
            get
            {
                return _lastOfflineTime;
            }

            set
            {
                _lastOfflineTime = value;
                this.OnPropertyChanged("LastOfflineTime");
            }
        }

        /// <summary>
        /// Stored in _ioNumber; GetIOName does not check against this count, so it still returns
        /// names beyond it if IOName lists them.
        /// </summary>
        public int IOInputNumber
        {
            get
            {
                return _ioNumber;
            }

            set
            {
                _ioNumber = value;
                this.OnPropertyChanged("IOInputNumber");
            }
        }

        public int IOOutputNum
        {
            get
            {
                return _ioOutputNum;
            }

            set
            {
                _ioOutputNum = value;
                this.OnPropertyChanged("IOOutputNum");
            }
        }

        public bool PTZEnable
        {
            get
            {
                return _ptzEnable;
            }

            set
            {
                _ptzEnable = value;
                this.OnPropertyChanged("PTZEnable");
            }
        }

        public GPSData GPS
        {
            get
            {
                return _gps;
            }

            set
            {
                _gps = value;
                this.OnPropertyChanged("GPS");
            }
        }

        public SIMState SIMState
        {
            get
            {
                return _simState;
            }

            set
            {
                _simState = value;
                this.OnPropertyChanged("SIMState");
            }
        }

        public string SIMNumber
        {
            get
            {
                return _simNumber;
            }

            set
            {
                _simNumber = value;
                this.OnPropertyChanged("SIMNumber");
            }
        }

        public Fleet Fleet
        {
            get
            {
                return _fleet;
            }

            set
            {
                _fleet = value;
                this.OnPropertyChanged("Fleet");
            }
        }

        public Vehicle Vehicle
        {
            get
            {
                return _vehicle;
            }

            set
            {
                _vehicle = value;
                this.OnPropertyChanged("Vehicle");
            }
        }

        /// <summary>
        /// Plain auto property without notification; UpdateChannelStatusText reads Channels.Count,
        /// so a null here makes it throw.
        /// </summary>
        public List<VideoChannel> Channels { get; set; }//设备连接的摄像头通道列表，一般设备启动后构造

        /// <summary>
        /// Replacing the collection raises Disks, while adding or removing disks raises only the
        /// collection's own change events; the disk helpers below read whichever collection is
        /// current.
        /// </summary>
        public ObservableCollection<DiskInfo> Disks
        {
            get
            {
                return _disks;
            }

            set
            {
                _disks = value;
                this.OnPropertyChanged("Disks");
            }
        }

        public NetFlowInfo NetFlowInfo
        {
            get
            {
                return _netFlowInfo;
            }

            set
            {
                _netFlowInfo = value;
                this.OnPropertyChanged("NetFlowInfo");
            }
        }



        #region 硬盘操作
        /// <summary>
        /// Sums Capacity over all disks; with no disks it returns 0.
        /// </summary>
        public double GetDiskCapacity()
        {
            double capacity = 0;
            for (int i = 0; i < Disks.Count; i++)
            {
                capacity += Disks[i].Capacity;
            }
            return capacity;
        }

        /// <summary>
        /// Builds one segment per disk: k1, the 1-based index, k2, capacity with one decimal, "G ",
        /// k3, free space, "G" and three spaces. With k1 "Disk", k2 "Total ", k3 "Free " and one
        /// disk of 500 with 120 free this gives "Disk1: Total 500.0G Free 120.0G   ", trailing
        /// spaces kept. No disks gives an empty string, and the decimal format follows the current
        /// culture.
        /// </summary>
        public string GetDiskDescription(string k1, string k2, string k3)
        {
            string result = "";

            for (int i = 0; i < this.Disks.Count; i++)
            {
                result += k1 + string.Format("{0}: {1}{2}G ", i + 1, k2, this.Disks[i].Capacity.ToString("0.0")) + k3 + this.Disks[i].Free.ToString("0.0") + "G" + "   ";
            }

            return result;
        }

        /// <summary>
        /// An index outside 0..Count-1 returns 0, the same as a disk of capacity 0, so the result
        /// alone cannot tell the two apart.
        /// </summary>
        public double GetDiskCapacity(int diskIndex)
        {
            if (diskIndex < 0 || diskIndex >= Disks.Count)
            {
                return 0;
            }
            return Disks[diskIndex].Capacity;
        }

        public double GetDiskSpaceUsed(int diskIndex)
        {
            // Same range rule as GetDiskCapacity(int): a bad index yields 0 instead of an
            // exception.
            if (diskIndex < 0 || diskIndex >= Disks.Count)
            {
                return 0;
            }
            // Returns SpaceUsed for that disk, e.g. 500 and 120 give 120, like the overload
            // without an index, which sums SpaceUsed.
            return Disks[diskIndex].SpaceUsed;
        }

        /// <summary>
        /// Total SpaceUsed over all disks, 0 when there are none.
        /// </summary>
        public double GetDiskSpaceUsed()
        {
            double diskSpaceUsed = 0;
            for (int i = 0; i < Disks.Count; i++)
            {
                diskSpaceUsed += Disks[i].SpaceUsed;
            }
            return diskSpaceUsed;
        }
        #endregion

        #region 显示信息

        /// <summary>
        /// Filled by UpdateChannelStatusText with slash-joined channel labels, empty when no
        /// channel has lost video.
        /// </summary>
        public string VideoLostText
        {
            get
            {
                return _videoLostText;
            }

            set
            {
                _videoLostText = value;
                this.OnPropertyChanged("VideoLostText");
            }
        }

        public string RecordingText
        {
            get
            {
                return _recordingText;
            }

            set
            {
                _recordingText = value;
                this.OnPropertyChanged("RecordingText");
            }
        }

        /// <summary>
        /// These flow figures are plain auto properties with no change notification, so views see
        /// only the values present when they read.
        /// </summary>
        public double FlowLimitDay { get; set; }

        public double DayUsed { get; set; }

        public double FlowLimitMonth { get; set; }

        public double MonthUsed { get; set; }

        /// <summary>
        /// Unlike VideoLostText and RecordingText, these status texts raise no PropertyChanged, so
        /// UpdateChannelStatusText changes them without bound views hearing of it.
        /// </summary>
        public string MotionText { get; set; }

        public string VideoMaskText { get; set; }

        public string InputText { get; set; }

        public string OverSpeedText { get; set; }

        public string LowSpeedText { get; set; }

        public string UrgencyText { get; set; }

        public string Icon { get; set; }

        /// <summary>
        /// Makes one pass over Channels and, for each flag set on a channel, appends "ch", Number +
        /// 1 and a slash to that flag's text, so labels are 1-based. Channels with Number 0 and 2
        /// both recording give "ch1/ch3/", trimmed to "ch1/ch3"; a flag set on no channel gives an
        /// empty string, which clears the old text. The strings are built first, and only the eight
        /// assignments go through AppDispatcher.Invoke.
        /// </summary>
        public void UpdateChannelStatusText()
        {
            string videoLost = "";
            string recording = "";
            string motionText = "";
            string videoMaskText = "";
            string inputText = "";
            string overSpeedText = "";
            string lowSpeedText = "";
            string urgencyText = "";

            for (int i = 0; i < Channels.Count; i++)
            {
                if (Channels[i].VideoLost == true)
                {
                    videoLost += "ch" + (Channels[i].Number + 1).ToString() + "/";
                }
                if (Channels[i].DevRecording == true)
                {
                    recording += "ch" + (Channels[i].Number + 1).ToString() + "/";
                }
                if (Channels[i].IsMotion == true)
                {
                    motionText += "ch" + (Channels[i].Number + 1).ToString() + "/";
                }
                if (Channels[i].IsVideoMask == true)
                {
                    videoMaskText += "ch" + (Channels[i].Number + 1).ToString() + "/";
                }
                if (Channels[i].IsInput == true)
                {
                    inputText += "ch" + (Channels[i].Number + 1).ToString() + "/";
                }
                if (Channels[i].IsOverSpeed)
                {
                    overSpeedText += "ch" + (Channels[i].Number + 1).ToString() + "/";
                }
                if (Channels[i].IsLowSpeed)
                {
                    lowSpeedText += "ch" + (Channels[i].Number + 1).ToString() + "/";
                }
                if (Channels[i].IsUrgency)
                {
                    urgencyText += "ch" + (Channels[i].Number + 1).ToString() + "/";
                }
            }
            AppDispatcher.Invoke((Action)(() =>
            {
                VideoLostText = videoLost.TrimEnd('/');
                RecordingText = recording.TrimEnd('/');
                MotionText = motionText.TrimEnd('/');
                VideoMaskText = videoMaskText.TrimEnd('/');
                InputText = inputText.TrimEnd('/');
                OverSpeedText = overSpeedText.TrimEnd('/');
                LowSpeedText = lowSpeedText.TrimEnd('/');
                UrgencyText = urgencyText.TrimEnd('/');
            }));
        }
        #endregion

        #region 设置设备报警状态
        /// <summary>
        /// Static, so one lock is shared by every Device instance: PushAlarm and GetAlarms calls on
        /// different devices also wait on each other.
        /// </summary>
        private static readonly object _eventsLocker = new Object();

        /// <summary>
        /// Updates the device's set of active alarm types and derives State from it. Speed-limit
        /// enable, disable and offline events return before the lock and leave both the set and
        /// State untouched. A negative value removes the type with the matching positive number, so
        /// -25 removes 25, and isAdd is ignored for it.
        /// </summary>
        public void PushAlarm(EventType et, bool isAdd = true)
        {
            //未知报警不计算
            if(et ==  EventType.EVENT_SPEED_LIMIT_ENABLE|| et == EventType.EVENT_SPEED_LIMIT_DISABLE || et == EventType.EVENT_SPEED_LIMIT_OFFLINE)
            {
                return;
            }

            lock (_eventsLocker)
            {
                if (et < 0)
                {
                    _alarmTypes.RemoveAll(at => (int)at == -(int)et);
                }
                else
                {
                    int i = (int)et;
                    if (isAdd)
                    {
                        // Adds only types in 19–30, 1003–1014, 1016–1021, 1024–1028 or exactly
                        // 1030, each at most once; 1015 or 1022, for instance, are dropped.
                        // Removal below has no range check.
                        if ((19 <= i && i <= 30) || (1003 <= i && i <= 1014) || (1016 <= i && i <= 1021) || (1024 <= i && i <= 1028) || i == 1030)
                        {
                            if (_alarmTypes.Contains(et) == false)
                            {
                                _alarmTypes.Add(et);
                            }
                        }
                    }
                    else
                    {
                        if (_alarmTypes.Contains(et))
                        {
                            _alarmTypes.Remove(et);
                        }
                    }
                }

                // State follows the set after every call that gets past the early return: any
                // remaining alarm makes it Alarm, and an empty set sets Online whatever State was
                // before, even when nothing was added, for example pushing type 5 to a device with
                // no alarms.
                if (this.State != DeviceStates.Alarm && _alarmTypes.Count > 0)
                {
                    this.State = DeviceStates.Alarm;
                }

                if (_alarmTypes.Count == 0)
                {
                    this.State = DeviceStates.Online;
                }
            }

        }

        public List<EventType> GetAlarms()
        {
            // Copies the set under the same lock, so callers get a snapshot they can iterate or
            // change without racing PushAlarm.
            lock (_eventsLocker)
            {
                List<EventType> result = new List<EventType>();
                result.AddRange(_alarmTypes);
                return result;
            }
        }

        public string SensorGuid { get; set; }//无线传感器ID
        #endregion

        #region 服务器相关

        private Server _mediaSer;//媒体服务
        private Server _storeSer;//存储服务
        private Server _gatewaySer;//网关服务
        private Server _fileServer;//文件服务
        private Server _doloadSer;//升级服务

        /// <summary>
        /// Each server reference notifies under its own property name when replaced; the Server
        /// object assigned is shared with the caller.
        /// </summary>
        public Server MediaSer
        {
            get
            {
                return _mediaSer;
            }

            set
            {
                _mediaSer = value;
                this.OnPropertyChanged("MediaSer");
            }
        }

        public Server StoreSer
        {
            get
            {
                return _storeSer;
            }

            set
            {
                _storeSer = value;
                this.OnPropertyChanged("StoreSer");
            }
        }

        public Server GatewaySer
        {
            get
            {
                return _gatewaySer;
            }

            set
            {
                _gatewaySer = value;
                this.OnPropertyChanged("GatewaySer");
            }
        }

        public Server FileServer
        {
            get
            {
                return _fileServer;
            }

            set
            {
                _fileServer = value;
                OnPropertyChanged("FileServer");
            }
        }

        public Server DoloadSer
        {
            get
            {
                return _doloadSer;
            }

            set
            {
                _doloadSer = value;
                OnPropertyChanged("DoloadSer");
            }
        }
        #endregion
    }
}
