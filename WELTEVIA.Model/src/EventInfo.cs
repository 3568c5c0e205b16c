/*
 * Event records for devices, from plain events to alarms, built on BaseModel so each gets a GUID
 * ID when constructed. EventInfo holds the common data: the source Device, channel, type, time,
 * GPS, IO, flags for alarm, start, cancel and end, the handled flag and an AlarmHandling record,
 * plus several plain values. Each subclass adds the data of one kind of event: G-sensor flags, an
 * uploaded or server-snapped file, a custom alarm type, driver login details or transmitted bytes.
 * Most properties raise PropertyChanged; the driver fields, the G-sensor flags and the plain auto
 * properties do not.
 */
using System;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;

namespace WELTEVIA.Model
{
    /// <summary>
    /// 事件，包括报警类事件
    /// </summary>
    public class EventInfo : BaseModel
    {
        private Device _dev;
        private int _channel;
        private EventType _eventType;
        private DateTime _eventTime;
        private GPSData _gps;
        private int _io;
        private bool _handled;//false：未处理，true：已处理
        private bool _isAlarm;//是否为报警的
        private bool _isStartAlarm; //是否为开始报警
        private bool _isCancelAlarm; //是否为取消报警
        private AlarmHandling _handleInfo;//报警处理信息
        private VehicleStatus _vehicleStatus;//车辆状态（限速报警事件用，保存限速开启、关闭、断开）
        private DateTime _endTime;//事件结束时间（预留）
        private bool _isEnd = false;//是否为结束（预留）
        private string _storageError = null;
        private string _voltageError = null;
        private string _voltageNum = null;
        private bool _lockMap = false;    // 是否锁定位置
        private bool _openSound = false;//是否打开报警声音
        private string _openVideoChs; //触发自动弹窗的通道

        public EventInfo() : base()
        {
            // Starts EventIDTTX as an empty string, so it is not null until someone assigns null.
            EventIDTTX = "";
        }

        public override ModelTypes ModelType { get { return ModelTypes.EventInfo; } }

        public string EventIDTTX { get; set; }

        /// <summary>
        /// Keeps the Device object passed in, so later changes to that device's properties show
        /// through this event.
        /// </summary>
        public Device Device
        {
            get
            {
                return _dev;
            }

            set
            {
                _dev = value;
                this.OnPropertyChanged("Device");
            }
        }
        public int Channel
        {
            get
            {
                return _channel;
            }

            set
            {
                _channel = value;
                this.OnPropertyChanged("Channel");
            }
        }
        public EventType EventType
        {
            get
            {
                return _eventType;
            }

            set
            {
                _eventType = value;
                this.OnPropertyChanged("EventType");
            }
        }
        /// <summary>
        /// EventTime, like EndTime, is DateTime.MinValue until assigned.
        /// </summary>
        public DateTime EventTime
        {
            get
            {
                return _eventTime;
            }

            set
            {
                _eventTime = value;
                this.OnPropertyChanged("EventTime");
            }
        }
        /// <summary>
        /// Separate from Device.GPS; the setter just stores the GPSData given, so the event's
        /// position is whatever its creator assigned.
        /// </summary>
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
        public int IO
        {
            get
            {
                return _io;
            }

            set
            {
                _io = value;
                this.OnPropertyChanged("IO");
            }
        }
        /// <summary>
        /// Handled is not tied to HandleInfo; setting one neither sets nor clears the other.
        /// </summary>
        public bool Handled
        {
            get
            {
                return _handled;
            }

            set
            {
                _handled = value;
                this.OnPropertyChanged("Handled");
            }
        }

        public bool IsAlarm
        {
            get
            {
                return _isAlarm;
            }

            set
            {
                _isAlarm = value;
                this.OnPropertyChanged("IsAlarm");
            }
        }

        /// <summary>
        /// Backed by _isStartAlarm and notifying as "IsStarAlarm", so bindings must use that
        /// spelling; it and IsCancelAlarm are independent flags and can both be true.
        /// </summary>
        public bool IsStarAlarm
        {
            get
            {
                return _isStartAlarm;
            }

            set
            {
                _isStartAlarm = value;
                this.OnPropertyChanged("IsStarAlarm");
            }
        }

        public bool IsCancelAlarm
        {
            get
            {
                return _isCancelAlarm;
            }

            set
            {
                _isCancelAlarm = value;
                this.OnPropertyChanged("IsCancelAlarm");
            }
        }

        /// <summary>
        /// The AlarmHandling stored here carries its own EventInfoID string, which this setter does
        /// not fill in, so keeping the two in step is up to the code that assigns them.
        /// </summary>
        public AlarmHandling HandleInfo
        {
            get
            {
                return _handleInfo;
            }

            set
            {
                _handleInfo = value;
                this.OnPropertyChanged("HandleInfo");
            }
        }

        public VehicleStatus VehicleStatus
        {
            get
            {
                return _vehicleStatus;
            }

            // VehicleStatus raises no PropertyChanged when set, unlike its neighbours.
            set
            {
                _vehicleStatus = value;
            }
        }

        public DateTime EndTime
        {
            get
            {
                return _endTime;
            }

            set
            {
                _endTime = value;
                this.OnPropertyChanged("EndTime");
            }
        }

        public bool IsEnd
        {
            get
            {
                return _isEnd;
            }

            set
            {
                _isEnd = value;
                this.OnPropertyChanged("IsEnd");
            }
        }
        /// <summary>
        /// StorageError, VoltageError and VoltageNum start as null and are stored as given, with no
        /// parsing here.
        /// </summary>
        public string StorageError
        {
            get
            {
                return _storageError;
            }

            set
            {
                _storageError = value;
                this.OnPropertyChanged("StorageError");
            }
        }

        public string VoltageError
        {
            get
            {
                return _voltageError;
            }

            set
            {
                _voltageError = value;
                this.OnPropertyChanged("VoltageError");
            }
        }
        public string VoltageNum
        {
            get
            {
                return _voltageNum ;
            }
            set
            {
                _voltageNum = value;
                this.OnPropertyChanged("VoltageNum");
            }
        }
        public bool LockMap
        {
            get
            {
                return _lockMap;
            }
            set
            {
                _lockMap = value;
                this.OnPropertyChanged("LockMap");
            }
        }

        public bool OpenSound
        {
            get
            {
                return _openSound;
            }
            set
            {
                _openSound = value;
                this.OnPropertyChanged("OpenSound");
            }
        }
        /// <summary>
        /// Holds the channels as a single string; its format is whatever the setter's caller uses.
        /// </summary>
        public string OpenVideoChs
        {
            get
            {
                return _openVideoChs;
            }
            set
            {
                _openVideoChs = value;
                this.OnPropertyChanged("OpenVideoChs");
            }
        }
        /// <summary>
        /// From here to the end of EventInfo the members are auto properties: they store values as
        /// given and raise no PropertyChanged.
        /// </summary>
        public string ec { get; set; }

        public string Num { get; set; }

        public short NORRIDORSrcAlarmType { get; set; }

        public short NORRIDORAlarmType { get; set; }

        public short NORRIDORAlarmStartType { get; set; }

        public string TTXguid { get; set; }

        public uint NORRIDOREventTime { get; set; }

        public uint NORRIDORSrcEventTime { get; set; }
    }

    /// <summary>
    /// G-Sensor报警数据
    /// </summary>
    public class EventInfoGSensor : EventInfo
    {
        /// <summary>
        /// Thirteen independent flags with no notification; nothing here keeps them consistent, so
        /// Collision and the four directional collision flags can disagree.
        /// </summary>
        public bool AccX { get; set; }
        public bool AccY { get; set; }
        public bool AccZ { get; set; }
        public bool RapidAcc { get; set; }
        public bool RapidDec { get; set; }
        public bool RapidTurn { get; set; }
        public bool Collision { get; set; }
        public bool RolloverSide { get; set; }
        public bool Rollover { get; set; }
        public bool CollisionHead { get; set; }
        public bool CollisionTail { get; set; }
        public bool CollisionLeft { get; set; }
        public bool CollisionRight { get; set; }
    }

    /// <summary>
    /// 文件生成完成报警数据（抓拍文件、录像文件）
    /// </summary>
    public class EventInfoFileUpload : EventInfo
    {
        /// <summary>
        /// FileType and FileStatus describe the file, while FilePath, FileSize and CHNum say where
        /// it is, how large and which channel. CHNum is separate from the inherited Channel, so
        /// code reading one does not see a value put in the other.
        /// </summary>
        private FileType _fileType;
        private FileStatus _fileStatus;
        private string _filePath;
        private double _fileSize;
        private int _chNum;

        public FileType FileType
        {
            get
            {
                return _fileType;
            }

            set
            {
                _fileType = value;
                OnPropertyChanged("FileType");
            }
        }

        public FileStatus FileStatus
        {
            get
            {
                return _fileStatus;
            }

            set
            {
                _fileStatus = value;
                OnPropertyChanged("FileStatus");
            }
        }

        public string FilePath
        {
            get
            {
                return _filePath;
            }

            set
            {
                _filePath = value;
                OnPropertyChanged("FilePath");
            }
        }

        public double FileSize
        {
            get
            {
                return _fileSize;
            }

            set
            {
                _fileSize = value;
                OnPropertyChanged("FileSize");
            }
        }

        public int CHNum
        {
            get
            {
                return _chNum;
            }

            set
            {
                _chNum = value;
                OnPropertyChanged("CHNum");
            }
        }
    }

    /// <summary>
    /// 服务器抓拍文件生成完成报警数据（抓拍文件、录像文件）
    /// </summary>
    public class EventInfoServerSnapFinished : EventInfo
    {
        /// <summary>
        /// Same file fields as EventInfoFileUpload without type and status, but declared here
        /// instead of inherited, so a check for EventInfoFileUpload does not match this class.
        /// </summary>
        private string _filePath;
        private double _fileSize;
        private int _chNum;

        public string FilePath
        {
            get
            {
                return _filePath;
            }

            set
            {
                _filePath = value;
                OnPropertyChanged("FilePath");
            }
        }

        public double FileSize
        {
            get
            {
                return _fileSize;
            }

            set
            {
                _fileSize = value;
                OnPropertyChanged("FileSize");
            }
        }

        public int CHNum
        {
            get
            {
                return _chNum;
            }

            set
            {
                _chNum = value;
                OnPropertyChanged("CHNum");
            }
        }
    }

    /// <summary>
    /// 特殊报警
    /// </summary>
    public class EventInfoCustom : EventInfo
    {
        /// <summary>
        /// Sits alongside the inherited EventType; setting one leaves the other unchanged.
        /// </summary>
        private AlarmTypeCustomNORRIDOR _customEventType;


        public AlarmTypeCustomNORRIDOR CustomEventType
        {
            get
            {
                return _customEventType;
            }
            set
            {
                _customEventType = value;
                this.OnPropertyChanged("CustomEventType");
            }
        }

    }


    /// <summary>
    /// 驾驶员登录|退出
    /// </summary>
    public class EventInfoDriverInfo : EventInfo
    {
        /// <summary>
        /// None of the driver fields raise PropertyChanged, so values set after binding do not
        /// reach bound views.
        /// </summary>
        private bool _isLogIn;//是否登录（true：登录，false：退出）
        private string _driverName;//驾驶员姓名
        private string _issuedDept;//发证机构
        private string _idCard;//身份证编号
        private string _qualificationsNum;//驾驶员从业资格编码

        public bool IsLogIn
        {
            get
            {
                return _isLogIn;
            }

            set
            {
                _isLogIn = value;
            }
        }

        public string DriverName
        {
            get
            {
                return _driverName;
            }

            set
            {
                _driverName = value;
            }
        }

        public string IssuedDept
        {
            get
            {
                return _issuedDept;
            }

            set
            {
                _issuedDept = value;
            }
        }

        public string IDCard
        {
            get
            {
                return _idCard;
            }

            set
            {
                _idCard = value;
            }
        }

        public string QualificationsNum
        {
            get
            {
                return _qualificationsNum;
            }

            set
            {
                _qualificationsNum = value;
            }
        }
    }

    /// <summary>
    /// 数据传输
    /// </summary>
    public class EventInfoDataTransmission : EventInfo
    {
        /// <summary>
        /// DataType tells how to read Data; the byte array is held by reference, so changes made to
        /// it elsewhere show up here.
        /// </summary>
        public DeviceDataTransmissionType DataType { get; set; }

        public byte[] Data { get; set; }

    }
}
