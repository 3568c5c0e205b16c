/*
 * Holds one position report for a device as a bindable object with coordinates, speeds, heading,
 * time, ACC data, address, mileage and alarm fields. Each setter raises a change notification so
 * bound views refresh. A few setters also derive other values: assigning LatLng can clear IsValid,
 * assigning Time fills TimeStr, and assigning Address stamps AddressLastUpdateTime. Location and
 * Address read through to LatLng, so a fresh instance reports a (0,0) point until coordinates are
 * set.
 */
using System;
using System.Collections.ObjectModel;
using Prism.Mvvm;
using WELTEVIA.Fenrolia;
using VSBase;
using VSBase.Localization;

namespace WELTEVIA.Model
{
    /// <summary>
    /// Setters assign and notify without comparing old and new values, so assigning the same value
    /// again still raises PropertyChanged.
    /// </summary>
    public class GPSData : BindableBase
    {
        private string _deviceID;
        private bool _isValid;
        private string _location;
        private LatLng _latLng;
        private double _devVoltage;
        private double _speed;
        private double _speedDrivingRecorder;
        private DateTime _time;
        private string _timeStr;
        private double _elevation;
        private int _satelliteNum;
        private int _direction;
        private string _accKey;
        private Acc _acc;
        private string _address;
        private double _mileage;
        private SpeedUnit _speedUnit;
        private ObservableCollection<EventType> _statuses = new ObservableCollection<EventType>();
        private bool _isAlarm;
        private string _alarmType;
        private string _alarmValue;

        /// <summary>
        /// Starts with a zero coordinate tagged Baidu and an empty TimeStr. The assignment goes
        /// through the LatLng setter, so IsValid is set to false from the start.
        /// </summary>
        public GPSData()
        {
            LatLng = new LatLng {Coor = CoordinateTypes.Baidu};
            TimeStr = "";
        }

        public string DeviceID
        {
            get { return _deviceID; }
            set
            {
                _deviceID = value;
                OnPropertyChanged("DeviceID");
            }
        }

        public bool IsValid
        {
            get { return _isValid; }
            set
            {
                _isValid = value;
                OnPropertyChanged("IsValid");
            }
        }

        public string Location
        {
            // Reads are built from LatLng in "lng,lat" order. For example, Lat 31.2 and Lng 121.5
            // read as "121.5,31.2". The value passed to the setter is stored, but this getter does
            // not return it.
            get { return LatLng.ToString(); }
            set
            {
                _location = value;
                OnPropertyChanged("Location");
            }
        }

        public LatLng LatLng
        {
            get { return _latLng; }
            set
            {
                _latLng = value;
                OnPropertyChanged("LatLng");
                // A (0,0) point counts as no fix and clears IsValid. This setter only ever sets
                // IsValid to false, so a caller that wants a valid fix must set IsValid to true
                // after assigning LatLng.
                if ((value.Lat == 0 && value.Lng == 0) || value.Lat < -90 || value.Lat > 90 || value.Lng < -180 ||
                    value.Lng > 180) IsValid = false;
            }
        }

        public double DevVoltage
        {
            get { return _devVoltage; }
            set
            {
                _devVoltage = value;
                OnPropertyChanged("DevVoltage");
            }
        }

        public double Speed
        {
            get { return _speed; }
            set
            {
                _speed = value;
                OnPropertyChanged("Speed");
            }
        }

        public double SpeedDrivingRecorder
        {
            get { return _speedDrivingRecorder; }
            set
            {
                _speedDrivingRecorder = value;
                OnPropertyChanged("SpeedDrivingRecorder");
            }
        }

        /// <summary>
        /// GPS定位时间
        /// </summary>
        public DateTime Time
        {
            get { return _time; }
            set
            {
                _time = value;
                OnPropertyChanged("Time");
                // Only years 2001 and later refresh TimeStr. A default DateTime (year 1) leaves
                // the previous text in place, which is empty at first. The text is formatted with
                // a CultureInfo built from CulturesHelper.Cultures.
                if (_time.Year > 2000) TimeStr = _time.ToString(new System.Globalization.CultureInfo(CulturesHelper.Cultures));
            }
        }

        public string TimeStr
        {
            get
            {
                // The stored text is parsed again under the current culture and then re-formatted.
                // Text that does not parse, including the initial empty value, reads as empty.
                if (DateTime.TryParse(_timeStr, out DateTime time))
                {
                    return time.ToString(new System.Globalization.CultureInfo(CulturesHelper.Cultures));
                }
                return "";
            }
            set
            {
                _timeStr = value;
                OnPropertyChanged("TimeStr");
            }
        }

        public double Elevation
        {
            get { return _elevation; }
            set
            {
                _elevation = value;
                OnPropertyChanged("Elevation");
            }
        }

        public int SatelliteNum
        {
            get { return _satelliteNum; }
            set
            {
                _satelliteNum = value;
                OnPropertyChanged("SatelliteNum");
            }
        }

        public int Direction
        {
            get { return _direction; }
            set
            {
                _direction = value;
                OnPropertyChanged("Direction");
            }
        }

        public string ACCKey
        {
            get { return _accKey; }
            set
            {
                _accKey = value;
                OnPropertyChanged("ACCKey");
            }
        }

        public Acc ACC
        {
            get { return _acc; }
            set
            {
                _acc = value;
                OnPropertyChanged("ACC");
            }
        }

        public string Address
        {
            // Falls back to Location, the "lng,lat" text, only when no address has been assigned
            // or null was assigned.
            get { return _address ?? Location; }
            set
            {
                _address = value;
                // The notification goes through AppDispatcher.Invoke rather than being raised
                // directly. The timestamp is set to local time on every assignment, including
                // null.
                AppDispatcher.Invoke((Action) (() => OnPropertyChanged("Address")));
                AddressLastUpdateTime = DateTime.Now;
            }
        }

        public double Mileage
        {
            get { return _mileage; }
            set
            {
                _mileage = value;
                OnPropertyChanged("Mileage");
            }
        }

        public DateTime AddressLastUpdateTime { get; set; }

        public SpeedUnit SpeedUnit
        {
            get { return _speedUnit; }
            // Unlike the other properties, this setter raises no change notification.
            set { _speedUnit = value; }
        }

        public ObservableCollection<EventType> Statuses
        {
            get { return _statuses; }
            // This setter notifies only when the whole collection is replaced. Adding or removing
            // items is reported by the ObservableCollection itself.
            set
            {
                _statuses = value;
                OnPropertyChanged("");
            }
        }

        public bool IsAlarm
        {
            get { return _isAlarm; }
            set
            {
                _isAlarm = value;
                OnPropertyChanged("IsAlarm");
            }
        }

        public string AlarmType
        {
            get { return _alarmType; }
            set
            {
                _alarmType = value;
                OnPropertyChanged("AlarmType");
            }
        }

        public string AlarmValue
        {
            get { return _alarmValue; }
            set
            {
                _alarmValue = value;
                OnPropertyChanged("AlarmValue");
            }
        }
    }

    /// <summary>
    /// Three integer components with no change notification, held by GPSData through its ACC
    /// property.
    /// </summary>
    public class Acc
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Z { get; set; }
    }
}
