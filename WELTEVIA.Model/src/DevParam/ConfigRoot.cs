/*
 * Holds a device's parameter configuration as one bindable root with a property per section, and
 * defines the ADAS and DMS sections along with their per-alarm settings. Section setters in
 * ConfigRoot go through Prism's BindableBase, so bound views are told when a whole section object
 * is swapped. MergeRoot takes a second root and copies over each section it lists that is
 * non-null, leaving every other section as it was. ADAS and DMS group their alarms into ADASInfo
 * and DMSInfo objects, which share one set of string fields.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Xml.Serialization;

namespace WELTEVIA.Model.DevParam
{
    /// <summary>
    /// Pairs an error code with the IConfig catalog slot; Catalog has no setter or initializer
    /// here, so it always reads as the default value of ConfigCatalog.
    /// </summary>
    public class ErrorConfig : IConfig
    {
        public string ErrorCode { get; set; }
        public ConfigCatalog Catalog { get; }
    }
    /// <summary>
    /// Wraps a single value of type T in a public field named setting; Json.NET and XmlSerializer
    /// both serialize public fields, so the value appears under the key setting.
    /// </summary>
    public class SettingBase<T>
    {
        public T setting;
    }

    /// <summary>
    /// Root of the parameter tree: each section is a separate object held in its own property, and
    /// BindableBase supplies the change notification that the setters use.
    /// </summary>
    public class ConfigRoot : BindableBase,IConfig
    {
        /// <summary>
        /// The root reports the All catalog, whereas ADAS and DMS override Catalog to report their
        /// own entry.
        /// </summary>
        public ConfigCatalog Catalog => ConfigCatalog.All;

        #region Merge Root
        /// <summary>
        /// Overlays the non-null sections of cfg onto this root: for each section listed below, a
        /// null in cfg keeps the current value and a non-null one replaces it. The whole section
        /// object is assigned, not merged field by field, so a partly filled section in cfg
        /// overwrites every field of the existing one. Sections not listed, namely DiskAlarm, DST,
        /// Encode, ProductInfo, Temp, UserDefine, VideoLost and VideoOut, are never taken from cfg.
        /// cfg itself must not be null, as its first property read would throw.
        /// </summary>
        public void MergeRoot(ConfigRoot cfg)
        {
            // Each assignment goes through the property setter, so a replaced section raises
            // PropertyChanged; a section kept because cfg's is null is assigned to itself, which
            // SetProperty treats as unchanged and does not announce.
            IOSet = cfg.IOSet == null ? IOSet : cfg.IOSet;
            Speed = cfg.Speed == null ? Speed : cfg.Speed;
            MotionDetect = cfg.MotionDetect == null ? MotionDetect : cfg.MotionDetect;
            Voltage = cfg.Voltage == null ? Voltage : cfg.Voltage;
            RSBase = cfg.RSBase == null ? RSBase : cfg.RSBase;
            PTZ = cfg.PTZ == null ? PTZ : cfg.PTZ;
            GSensor = cfg.GSensor == null ? GSensor : cfg.GSensor;
            TaiDLT = cfg.TaiDLT == null ? TaiDLT : cfg.TaiDLT;
            Server = cfg.Server == null ? Server : cfg.Server;
            NetLocal = cfg.NetLocal == null ? NetLocal : cfg.NetLocal;
            Wifi = cfg.Wifi == null ? Wifi : cfg.Wifi;
            Dialup = cfg.Dialup == null ? Dialup : cfg.Dialup;
            Upgrade = cfg.Upgrade == null ? Upgrade : cfg.Upgrade;
            Record = cfg.Record == null ? Record : cfg.Record;
            OSD = cfg.OSD == null ? OSD : cfg.OSD;
            Store = cfg.Store == null ? Store : cfg.Store;
            Display = cfg.Display == null ? Display : cfg.Display;
            // UserDefineSelvero is the DPTimingcapture section, distinct from UserDefine, and only
            // this one is merged.
            UserDefineSelvero = cfg.UserDefineSelvero == null ? UserDefineSelvero : cfg.UserDefineSelvero;
            Account = cfg.Account == null ? Account : cfg.Account;
            Clock = cfg.Clock == null ? Clock : cfg.Clock;
            VersionInfo = cfg.VersionInfo == null ? VersionInfo : cfg.VersionInfo;
            Language = cfg.Language == null ? Language : cfg.Language;
            JTBase = cfg.JTBase == null ? JTBase : cfg.JTBase;
            Power = cfg.Power == null ? Power : cfg.Power;
            NORRIDOR = cfg.NORRIDOR == null ? NORRIDOR : cfg.NORRIDOR;
            // For the class sections shown in this file (aiAuth, DMS, ADAS), the assignment shares
            // the instance with cfg, so later edits through either root reach the same object.
            aiAuth = cfg.aiAuth == null ? aiAuth : cfg.aiAuth;
            DMS = cfg.DMS == null ? DMS : cfg.DMS;
            ADAS = cfg.ADAS == null ? ADAS : cfg.ADAS;
            // GpsAngleConfig's setter raises PropertyChanged on every assignment, so this line
            // announces a change even when cfg.GpsAngleConfig is null and the old value is kept.
            GpsAngleConfig = cfg.GpsAngleConfig == null ? GpsAngleConfig : cfg.GpsAngleConfig;

        }
        #endregion
        #region GpsAngle
        /// <summary>
        /// Backing field for GpsAngleConfig; unlike the other sections it is written directly
        /// rather than through SetProperty.
        /// </summary>
        private DPItemGpsAngle _gpsAngle;
        /// <summary>
        /// 转角报警配置
        /// </summary>
        public DPItemGpsAngle GpsAngleConfig
        {
            get { return _gpsAngle; }
            set
            {
                _gpsAngle = value;
                // Raised without comparing old and new values, so bindings refresh on every
                // assignment, including same-reference ones.
                this.OnPropertyChanged("GpsAngleConfig");
            }
        }
        #endregion
        #region  Account
        private DPItemAccount _account;

        public DPItemAccount Account
        {
            get { return _account; }
            set
            {
                // Prism's SetProperty stores the value and raises PropertyChanged for Account only
                // when it differs from the current one by the default equality comparer; the same
                // pattern holds for every section below except GpsAngleConfig.
                SetProperty(ref _account, value);
            }
        }
        #endregion

        #region Clock
        private DPItemClock _clock;

        /// <summary>
        /// 时间
        /// </summary>
        public DPItemClock Clock
        {
            get { return _clock; }
            set
            {
                SetProperty(ref _clock, value);
            }
        }
        #endregion

        #region Dialup
        private DPItemDialup _dialup;

        /// <summary>
        /// 拨号配置
        /// </summary>
        public DPItemDialup Dialup
        {
            get { return _dialup; }
            set
            {
                SetProperty(ref _dialup, value);
            }
        } 
        #endregion

        #region DiskAlarm
        /// <summary>
        /// DiskAlarm is not copied by MergeRoot, so it keeps whatever was set on this instance
        /// directly.
        /// </summary>
        private DPItemDiskAbnormal _diskAlarm;
        public DPItemDiskAbnormal DiskAlarm
        {
            get { return _diskAlarm; }
            set
            {
                SetProperty(ref _diskAlarm, value);
            }
        } 
        #endregion

        #region Display
        private DPItemDisplay _display;

        /// <summary>
        /// 显示
        /// </summary>
        public DPItemDisplay Display
        {
            get { return _display; }
            set
            {
                SetProperty(ref _display, value);
            }
        } 
        #endregion

        #region UserDefineSelvero
        /// <summary>
        /// Holds the DPTimingcapture section under the name UserDefineSelvero; it is independent of
        /// the DPItemUserDefine section kept in UserDefine further down.
        /// </summary>
        private DPTimingcapture _UserDefineSelvero;

        public DPTimingcapture UserDefineSelvero
        {
            get { return _UserDefineSelvero; }
            set
            {
                SetProperty(ref _UserDefineSelvero, value);
            }
        }
        #endregion

        #region DST
        /// <summary>
        /// DST, like Encode, is left out of MergeRoot and changes only through direct assignment.
        /// </summary>
        private DPItemDst _dst;

        /// <summary>
        /// 夏令时
        /// </summary>
        public DPItemDst DST
        {
            get { return _dst; }
            set
            {
                SetProperty(ref _dst, value);
            }
        }
        #endregion

        #region Encode
        private DPItemEncode _encode;

        /// <summary>
        /// Encode
        /// </summary>
        public DPItemEncode Encode
        {
            get { return _encode; }
            set
            {
                SetProperty(ref _encode, value);
            }
        }
        #endregion

        #region GSensor
        private DPItemGSensor _gsensor;

        /// <summary>
        /// GSensor
        /// </summary>
        public DPItemGSensor GSensor
        {
            get { return _gsensor; }
            set
            {
                SetProperty(ref _gsensor, value);
            }
        }
        #endregion

        #region IOSet
        private DPItemIOSet _ioSet;

        /// <summary>
        /// IOSet
        /// </summary>
        public DPItemIOSet IOSet
        {
            get { return _ioSet; }
            set
            {
                SetProperty(ref _ioSet, value);
            }
        }
        #endregion

        #region JTBase
        private DPItemJTBase _base;

        /// <summary>
        /// JTBase
        /// </summary>
        public DPItemJTBase JTBase
        {
            get { return _base; }
            set
            {
                SetProperty(ref _base, value);
            }
        } 
        #endregion

        #region Language
        private DPItemLanguage _language;

        /// <summary>
        /// Language
        /// </summary>
        public DPItemLanguage Language
        {
            get { return _language; }
            set
            {
                SetProperty(ref _language, value);
            }
        }
        #endregion

        #region LOCAL
        /// <summary>
        /// The NetLocal property below is read and written by Json.NET under the key LOCAL, not
        /// NetLocal, so JSON to or from the device must use that key; XmlSerializer, which has no
        /// attribute here, still uses the property name.
        /// </summary>
        private DPItemLocal _netLocal;

        /// <summary>
        /// LOCAL 本地连接配置,北斗
        /// </summary>
        [JsonProperty(PropertyName = "LOCAL")]
        public DPItemLocal NetLocal
        {
            get { return _netLocal; }
            set
            {
                SetProperty(ref _netLocal, value);
            }
        } 
        #endregion

        #region MotionDetect
        private DPItemMotionDetect _motionDetect;

        /// <summary>
        /// MotionDetect
        /// </summary>
        public DPItemMotionDetect MotionDetect
        {
            get { return _motionDetect; }
            set { SetProperty(ref _motionDetect, value); }
        } 
        #endregion

        #region OSD
        private DPItemOSD _osd;

        /// <summary>
        /// OSD
        /// </summary>
        public DPItemOSD OSD
        {
            get { return _osd; }
            set
            {
                SetProperty(ref _osd, value);
            }
        } 
        #endregion

        #region Power
        private DPItemPower _power;

        /// <summary>
        /// Power
        /// </summary>
        public DPItemPower Power
        {
            get { return _power; }
            set
            {
                SetProperty(ref _power , value); 
            }
        } 
        #endregion

        #region ProductInfo
        private DPItemProductInfo _productInfo;
        public DPItemProductInfo ProductInfo
        {
            get { return _productInfo; }
            set
            {
                SetProperty(ref _productInfo, value); 
            }
        } 
        #endregion

        #region PTZ
        private DPItemPTZ _ptz;
        public DPItemPTZ PTZ
        {
            get { return _ptz; }
            set
            {
                SetProperty(ref _ptz, value);
            }
        } 
        #endregion

        #region Record 录像
        private DPItemRecord _record;

        public DPItemRecord Record
        {
            get { return _record; }
            set
            {
                SetProperty(ref _record, value);
            }
        }
        #endregion

        #region RSBase
        private DPItemRSBase _rsBase;

        /// <summary>
        /// RSBase
        /// </summary>
        public DPItemRSBase RSBase
        {
            get { return _rsBase; }
            set
            {
                SetProperty(ref _rsBase, value);
            }
        } 
        #endregion

        #region Server
        private DPItemServer _server;

        /// <summary>
        /// Server
        /// </summary>
        public DPItemServer Server
        {
            get { return _server; }
            set
            {
                SetProperty(ref _server, value);
            }
        } 
        #endregion

        #region Speed
        private DPItemSpeed _speed;

        /// <summary>
        /// Speed
        /// </summary>
        public DPItemSpeed Speed
        {
            get { return _speed; }
            set
            {
                SetProperty(ref _speed, value);
            }
        }
        #endregion

        #region Store
        private DPItemStore _store;
        public DPItemStore Store
        {
            get { return _store; }
            set
            {
                SetProperty(ref _store, value);
            }
        } 
        #endregion

        #region Temp
        private DPItemTemp _temp;
        public DPItemTemp Temp
        {
            get { return _temp; }
            set
            {
                SetProperty(ref _temp, value); 
            }
        } 
        #endregion

        #region NORRIDOR
        private DPItemNORRIDOR _norridor;
        public DPItemNORRIDOR NORRIDOR
        {
            get { return _norridor; }
            set
            {
                SetProperty(ref _norridor, value);

            }
        } 
        #endregion

        #region Upgrade
        private DPItemUpgrade _upgrade;
        public DPItemUpgrade Upgrade
        {
            get { return _upgrade; }
            set
            {
                SetProperty(ref _upgrade, value);
            }
        } 
        #endregion

        #region UserDefine
        private DPItemUserDefine _userDefine;
        public DPItemUserDefine UserDefine
        {
            get { return _userDefine; }
            set
            {
                SetProperty(ref _userDefine, value);
            }
        } 
        #endregion

        #region VersionInfo
        private DPItemVersionInfo _versionInfo;
        public DPItemVersionInfo VersionInfo
        {
            get { return _versionInfo; }
            set
            {
                SetProperty(ref _versionInfo, value);
            }
        } 
        #endregion

        #region VideoLost
        private DPItemVideoLostAlarm _videoLost;
        public DPItemVideoLostAlarm VideoLost
        {
            get { return _videoLost; }
            set
            {
                SetProperty(ref _videoLost , value);
            }
        } 
        #endregion

        #region VideoOut
        private DPItemVideoOut _videoOut;
        public DPItemVideoOut VideoOut
        {
            get { return _videoOut; }
            set
            {
                SetProperty(ref _videoOut, value);
            }
        } 
        #endregion

        #region VolTage
        private DPItemVolTage _voltage;
        public DPItemVolTage Voltage
        {
            get { return _voltage; }
            set
            {
                SetProperty(ref _voltage, value);
            }
        }
        #endregion

        #region Wifi
        private DPItemWifi _wifi;
        public DPItemWifi Wifi
        {
            get { return _wifi; }
            set
            {
                SetProperty(ref _wifi, value);
            }
        } 
        #endregion

        #region TaiDLT
        private DPItemSelveroTaiDLT _taiDLT;

        public DPItemSelveroTaiDLT TaiDLT
        {
            get { return _taiDLT; }
            set { SetProperty(ref _taiDLT, value); }
        } 
        #endregion

        #region aiAuth
        /// <summary>
        /// aiAuth is a plain class without change notification, so only replacing the whole object
        /// through this property raises PropertyChanged; setting chipid or authState on it does
        /// not.
        /// </summary>
        private aiAuth _aiAuth;

        public aiAuth aiAuth
        {
            get { return _aiAuth; }
            set { SetProperty(ref _aiAuth, value); }
        }
        #endregion

        #region DMS
        private DMS _DMS;
        public DMS DMS
        {
            get { return _DMS; }
            set { SetProperty(ref _DMS, value); }
        }
        #endregion

        #region ADAS
        private ADAS _ADAS;
        public ADAS ADAS
        {
            get { return _ADAS; }
            set { SetProperty(ref _ADAS, value); }
        }
        #endregion
    }

    /// <summary>
    /// ADAS section: camera geometry values plus, for each warning type (fcw, hmw, ldw, pcw, psw),
    /// an ADASInfo alarm object and a sensitivity string. Every value is kept as a string and is
    /// not parsed or range-checked here, and by default each property name is its serialized key,
    /// so renaming one changes the data format.
    /// </summary>
    public class ADAS : RootItem
    {
        /// <summary>
        /// Catalog is excluded from both XML and JSON, so it comes from the type and is never read
        /// from or written to the data.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog => ConfigCatalog.ADAS;
        /// <summary>
        /// Camera placement values such as this one arrive as text; any numeric use must parse them
        /// first.
        /// </summary>
        private string _cam_dist_axle;

        public string cam_dist_axle
        {
            get { return _cam_dist_axle; }
            set { SetProperty(ref _cam_dist_axle, value); }
        }

        private string _cam_dist_head;

        public string cam_dist_head
        {
            get { return _cam_dist_head; }
            set { SetProperty(ref _cam_dist_head, value); }
        }

        private string _camera_height;

        public string camera_height
        {
            get { return _camera_height; }
            set { SetProperty(ref _camera_height, value); }
        }

        private string _chn;

        public string chn
        {
            get { return _chn; }
            set { SetProperty(ref _chn, value); }
        }

        /// <summary>
        /// The alarm settings of one warning type; ADASInfo adds nothing to DMSInfo, so it carries
        /// the same delay, enable, holdtime, limit, linkage, record and AlmTrigerHoldTime fields.
        /// </summary>
        private ADASInfo _fcw_alarm;
        public ADASInfo fcw_alarm
        {
            get { return _fcw_alarm; }
            set { SetProperty(ref _fcw_alarm, value); }
        }


        private string _fcw_sensitivity;

        /// <summary>
        /// 前方碰撞预警1：泛用 2：城市 3：高速
        /// </summary>
        public string fcw_sensitivity
        {
            get { return _fcw_sensitivity; }
            set { SetProperty(ref _fcw_sensitivity, value); }
        }


        private ADASInfo _hmw_alarm;
        public ADASInfo hmw_alarm
        {
            get { return _hmw_alarm; }
            set { SetProperty(ref _hmw_alarm, value); }
        }

        private string _hmw_sensitivity;

        /// <summary>
        /// 车距过近预警1:泛用 2：城市 3：高速
        /// </summary>
        public string hmw_sensitivity
        {
            get { return _hmw_sensitivity; }
            set { SetProperty(ref _hmw_sensitivity, value); }
        }

        private string _horizon_line;

        public string horizon_line
        {
            get { return _horizon_line; }
            set { SetProperty(ref _horizon_line, value); }
        }

        private string _iCameraCenter;

        public string iCameraCenter
        {
            get { return _iCameraCenter; }
            set { SetProperty(ref _iCameraCenter, value); }
        }

        private string _iHood;

        public string iHood
        {
            get { return _iHood; }
            set { SetProperty(ref _iHood, value); }
        }

        private ADASInfo _ldw_alarm;
        public ADASInfo ldw_alarm
        {
            get { return _ldw_alarm; }
            set { SetProperty(ref _ldw_alarm, value); }
        }

        private string _ldw_sensitivity;

        /// <summary>
        /// 车道偏离预警1：泛用 2：城市 3：高速
        /// </summary>
        public string ldw_sensitivity
        {
            get { return _ldw_sensitivity; }
            set { SetProperty(ref _ldw_sensitivity, value); }
        }


        private ADASInfo _pcw_alarm;
        public ADASInfo pcw_alarm
        {
            get { return _pcw_alarm; }
            set { SetProperty(ref _pcw_alarm, value); }
        }

        private string _pcw_sensitivity;

        /// <summary>
        /// 行人碰撞预警1：泛用 2：城市 3：高速
        /// </summary>
        public string pcw_sensitivity
        {
            get { return _pcw_sensitivity; }
            set { SetProperty(ref _pcw_sensitivity, value); }
        }


        private ADASInfo _psw_alarm;
        public ADASInfo psw_alarm
        {
            get { return _psw_alarm; }
            set { SetProperty(ref _psw_alarm, value); }
        }

        private string _psw_sensitivity;

        public string psw_sensitivity
        {
            get { return _psw_sensitivity; }
            set { SetProperty(ref _psw_sensitivity, value); }
        }

        private string _vehicle_Mid_line;
        public string vehicle_Mid_line
        {
            get { return _vehicle_Mid_line; }
            set { SetProperty(ref _vehicle_Mid_line, value); }
        }

        private string _vehicle_width;

        public string vehicle_width
        {
            get { return _vehicle_width; }
            set { SetProperty(ref _vehicle_width, value); }
        }

    }

    /// <summary>
    /// DMS section: a channel string and one DMSInfo per driver alarm type. Like ADAS, it overrides
    /// Catalog and keeps it out of XML and JSON.
    /// </summary>
    public class DMS : RootItem
    {
        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog => ConfigCatalog.DMS;

        private string _chn;

        public string chn
        {
            get { return _chn; }
            set { SetProperty(ref _chn, value); }
        }

        private DMSInfo _call_alarm;
        public DMSInfo call_alarm
        {
            get { return _call_alarm; }
            set { SetProperty(ref _call_alarm, value); }
        }

        /// <summary>
        /// Keep this name as it stands: it is also the serialized key, so changing it would stop
        /// the stored value from being read.
        /// </summary>
        private DMSInfo _close_eys_alarm;

        public DMSInfo close_eys_alarm
        {
            get { return _close_eys_alarm; }
            set { SetProperty(ref _close_eys_alarm, value); }
        }

        private DMSInfo _distract_driving_alarm;

        public DMSInfo distract_driving_alarm
        {
            get { return _distract_driving_alarm; }
            set { SetProperty(ref _distract_driving_alarm, value); }
        }

        private DMSInfo _driver_abnormal_alarm;

        public DMSInfo driver_abnormal_alarm
        {
            get { return _driver_abnormal_alarm; }
            set { SetProperty(ref _driver_abnormal_alarm, value); }
        }

        private DMSInfo _ir_blocking_alarm;

        public DMSInfo ir_blocking_alarm
        {
            get { return _ir_blocking_alarm; }
            set { SetProperty(ref _ir_blocking_alarm, value); }
        }

        private DMSInfo _lens_covered_alarm;

        public DMSInfo lens_covered_alarm
        {
            get { return _lens_covered_alarm; }
            set { SetProperty(ref _lens_covered_alarm, value); }
        }

        private DMSInfo _seatbelt_unfastened_alarm;

        public DMSInfo seatbelt_unfastened_alarm
        {
            get { return _seatbelt_unfastened_alarm; }
            set { SetProperty(ref _seatbelt_unfastened_alarm, value); }
        }

        private DMSInfo _smoke_alarm;

        public DMSInfo smoke_alarm
        {
            get { return _smoke_alarm; }
            set { SetProperty(ref _smoke_alarm, value); }
        }


        private DMSInfo _yawn_alarm;

        public DMSInfo yawn_alarm
        {
            get { return _yawn_alarm; }
            set { SetProperty(ref _yawn_alarm, value); }
        }
    }

    /// <summary>
    /// ADASInfo derives from DMSInfo with no members of its own, giving ADAS alarms a distinct type
    /// with identical fields.
    /// </summary>
    public class ADASInfo : DMSInfo { }

    /// <summary>
    /// Per-alarm settings shared by DMS and ADAS alarms; every field is a string, and SetProperty
    /// is inherited through the Baselinkage base.
    /// </summary>
    public class DMSInfo : Baselinkage
    {
        /// <summary>
        /// delay, holdtime, limit and AlmTrigerHoldTime are held as text, with no unit or range
        /// checked here.
        /// </summary>
        private string _delay;

        public string delay
        {
            get { return _delay; }
            set { SetProperty(ref _delay, value); }
        }

        private string _enable;

        public string enable
        {
            get { return _enable; }
            set { SetProperty(ref _enable, value); }
        }

        private string _holdtime;

        public string holdtime
        {
            get { return _holdtime; }
            set { SetProperty(ref _holdtime, value); }
        }

        private string _limit;

        public string limit
        {
            get { return _limit; }
            set { SetProperty(ref _limit, value); }
        }

        private string _linkage;

        public string linkage
        {
            get { return _linkage; }
            set { SetProperty(ref _linkage, value); }
        }

        private string _record;

        public string record
        {
            get { return _record; }
            set { SetProperty(ref _record, value); }
        }

        /// <summary>
        /// Read and written under the key AlmTrigerHoldTime, exactly as the property is named.
        /// </summary>
        private string _AlmTrigerHoldTime;

        public string AlmTrigerHoldTime
        {
            get { return _AlmTrigerHoldTime; }
            set { SetProperty(ref _AlmTrigerHoldTime, value); }
        }
    }

    /// <summary>
    /// 获取AI认证状态接口
    /// </summary>
    public class aiAuth
    {
        /// <summary>
        /// Plain auto-properties with no change notification; both values are kept as strings.
        /// </summary>
        public string chipid { get; set; }
        public string authState { get; set; }
    }
}
