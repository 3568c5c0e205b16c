/*
 * Holds map settings with change notification: the starting address, position and zoom, the map
 * provider, the speed unit, the update interval and the behaviour when vehicles are added. It also
 * holds two nested sections, one for track filtering and one for the text shown on vehicle labels.
 * Properties raise PropertyChanged from their setters, some on every assignment and some, through
 * SetProperty, only when the value changes. The nested sections are created by their initializers,
 * so they are never null on a new object.
 */
using Prism.Mvvm;
using GISCore;
using WELTEVIA.Fenrolia;
using WELTEVIA.Model;
using LatLng = WELTEVIA.Model.LatLng;
using CoordinateTypes = WELTEVIA.Fenrolia.CoordinateTypes;

namespace WELTEVIA.Infrastructure.LocalParam
{
    [System.Serializable]
    public class ParamsGIS : BindableBase
    {
        private string _address;
        private LatLng _latLng;
        private int _zoom;
        /// <summary>
        /// Default provider when the settings file does not set one.
        /// </summary>
        private MapProviders _mapProvider = MapProviders.Google;
        private SpeedUnit _speedUnit;
        private bool _locateLastPositionStartUp;
        private int _gpsUpdateInterval;
        private bool _autoCenterVehicleAdded = true;
        private bool _autoZoomVehicleAdded = true;
        private int _autoZoomPercentVehicleAdded = 80;
        private bool _autoLoadVehicleToMap;
        private GPSTrackConfig _trackConfig = new GPSTrackConfig();
        private MapVehicleConfig _vehicleConfig = new MapVehicleConfig();

        /// <summary>
        /// Every value is assigned through its setter, so each one raises a notification, although
        /// nothing is listening yet. Values read from XML later overwrite these defaults.
        /// </summary>
        public ParamsGIS()
        {
            Address = "";
            // Each instance gets its own LatLng object, so changing one config's position does not
            // affect another.
            LatLng = new LatLng { Lat = 22, Lng = 113, Coor = CoordinateTypes.WGS84 };
            Zoom = 50;
            SpeedUnit = SpeedUnit.KM;
            LocateLastPositionStartUp = true;
            GPSUpdateInterval = 5;
            AutoCenterVehicleAdded = true;
            // Repeats the field initializers above, so these defaults are set twice.
            AutoZoomVehicleAdded = true;
            AutoZoomPercentVehicleAdded = 80;
        }



        public string Address
        {
            get { return _address; }
            set { _address = value; OnPropertyChanged("Address"); }
        }

        public LatLng LatLng
        {
            get { return _latLng; }
            set { _latLng = value; OnPropertyChanged("LatLng"); }
        }

        public int Zoom
        {
            get { return _zoom; }
            set { _zoom = value; OnPropertyChanged("Zoom"); }
        }

        public MapProviders MapProvider
        {
            get { return _mapProvider; }
            set { this.SetProperty<MapProviders>(ref _mapProvider, value, nameof(MapProvider)); }
        }

        public SpeedUnit SpeedUnit
        {
            get { return _speedUnit; }
            set { _speedUnit = value; OnPropertyChanged("SpeedUnit"); }
        }

        public bool LocateLastPositionStartUp
        {
            get { return _locateLastPositionStartUp; }
            set { _locateLastPositionStartUp = value; OnPropertyChanged("LocateLastPositionStartUp"); }
        }

        public int GPSUpdateInterval
        {
            get { return _gpsUpdateInterval; }
            set { _gpsUpdateInterval = value; OnPropertyChanged("GPSUpdateInterval"); }
        }

        /// <summary>
        /// 当添加车辆时自动定位至车辆所在地图位置
        /// </summary>
        public bool AutoCenterVehicleAdded
        {
            get { return _autoCenterVehicleAdded; }
            set { _autoCenterVehicleAdded = value; OnPropertyChanged("AutoCenterVehicleAdded"); }
        }

        /// <summary>
        /// 当添加车辆时自动缩放至车辆所在地图位置
        /// </summary>
        public bool AutoZoomVehicleAdded
        {
            get { return _autoZoomVehicleAdded; }
            set { _autoZoomVehicleAdded = value; OnPropertyChanged("AutoZoomVehicleAdded"); }
        }

        /// <summary>
        /// 当添加车辆时, 自动缩放到屏幕长宽的百分之多少
        /// </summary>
        public int AutoZoomPercentVehicleAdded
        {
            get { return _autoZoomPercentVehicleAdded; }
            set { _autoZoomPercentVehicleAdded = value; OnPropertyChanged("AutoZoomPercentVehicleAdded"); }
        }
        /// <summary>
        /// 程序启动加载在线地图后自动加载已绑定设备
        /// </summary>
        public bool AutoLoadVehicleToMap
        {
            get { return _autoLoadVehicleToMap; }
            set { _autoLoadVehicleToMap = value; OnPropertyChanged("AutoLoadVehicleToMap"); }
        }
        /// <summary>
        /// 轨迹设置属性
        /// </summary>
        public GPSTrackConfig TrackConfig
        {
            get { return _trackConfig; }
            // Replacing the whole section raises TrackConfig. Changes inside the section raise
            // notifications only on the nested object.
            set { this.SetProperty<GPSTrackConfig>(ref _trackConfig, value, nameof(TrackConfig)); }
        }

        public MapVehicleConfig VehicleConfig
        {
            get { return _vehicleConfig; }
            set { this.SetProperty<MapVehicleConfig>(ref _vehicleConfig, value, nameof(VehicleConfig)); }
        }

    }

    /// <summary>
    /// Track filtering settings. All switches are on by default, and the limit values follow the
    /// comments on each property.
    /// </summary>
    public class GPSTrackConfig : BindableBase
    {
        private bool _timeSortEnable = true;

        private bool _speedLimitEnable = true;
        /// <summary>
        /// Default limit applied when SpeedLimitEnable is on.
        /// </summary>
        private int _speedLimit = 200;
        private bool _alarmPointVisible = true;
        /// <summary>
        /// 时间序列过滤启用
        /// </summary>
        public bool TimeSortEnable
        {
            get { return _timeSortEnable; }
            set { this.SetProperty<bool>(ref _timeSortEnable, value, nameof(TimeSortEnable)); }
        }

        /// <summary>
        /// 速度限制启用
        /// </summary>
        public bool SpeedLimitEnable
        {
            get { return _speedLimitEnable; }
            set { this.SetProperty<bool>(ref _speedLimitEnable, value, nameof(SpeedLimitEnable)); }
        }
        /// <summary>
        /// 限速, 超此速作废
        /// </summary>
        public int SpeedLimit
        {
            get { return _speedLimit; }
            set { this.SetProperty<int>(ref _speedLimit, value, nameof(SpeedLimit)); }
        }

        /// <summary>
        /// GPS警情点显示
        /// </summary>
        public bool AlarmPointVisible
        {
            get { return _alarmPointVisible; }
            set { this.SetProperty<bool>(ref _alarmPointVisible, value, nameof(AlarmPointVisible)); }
        }

        private bool _timeIntervalLimitEnable = true;

        /// <summary>
        /// 轨迹时间间隔限制启用
        /// </summary>
        public bool TimeIntervalLimitEnable
        {
            get { return _timeIntervalLimitEnable; }
            set { this.SetProperty<bool>(ref _timeIntervalLimitEnable, value, nameof(TimeIntervalLimitEnable)); }
        }
        /// <summary>
        /// Default interval used when TimeIntervalLimitEnable is on.
        /// </summary>
        private int _timeIntervalLimit = 30;

        /// <summary>
        ///轨迹时间间隔限制, 超过间隔时间判定为轨迹结束
        /// </summary>
        public int TimeIntervalLimit
        {
            get { return _timeIntervalLimit; }
            set { this.SetProperty<int>(ref _timeIntervalLimit, value, nameof(TimeIntervalLimit)); }
        }


    }

    /// <summary>
    /// 在线地图应答信息显示
    /// </summary>

    public class MapVehicleConfig : BindableBase
    {

        private bool _titleWithSpeed = true;


        private bool _titleWithTime = true;


        /// <summary>
        /// 显示速度
        /// </summary>
        public bool TitleWithSpeed
        {
            get => _titleWithSpeed;
            set => SetProperty(ref _titleWithSpeed, value, nameof(TitleWithSpeed));
        }


        /// <summary>
        /// 显示时间
        /// </summary>
        public bool TitleWithTime
        {
            get => _titleWithTime;
            set => SetProperty(ref _titleWithTime, value, nameof(TitleWithTime));
        }
    }

}
