/*
 * Bindable vehicle record, reported as ModelType Vehicle through BaseModel. It links a plate and
 * registration details to a driver (a Person), an on-board Device, a Fleet, an ODB reading block
 * and a VehicleStatus. PlateNum, Color, Driver, Device, Fleet, GISLabel and GasNum notify on
 * change; the descriptive fields and Status do not. Assigning Status copies its RecordStatus bits
 * onto the recording flags of the device's channels. Device must therefore be set before Status
 * for those flags to be filled.
 */
using System;
using WELTEVIA.Fenrolia;
using VSBase;

namespace WELTEVIA.Model
{
    public class Vehicle : BaseModel
    {
        private string _plateNum;
        private string _identityNum;
        private DateTime _manufactureDate;
        private VehicleTypes _vehicleType;
        private string _displacement;
        private string _brand;
        private string _color;
        private Person _driver;
        private int _seatCount;
        private int _carryingCapacity;
        private string _engineNo;
        private string _chassisNo;
        private VehiclePurposes _purpose;
        private Device _dev;
        private Fleet _fleet;
        private VehicleStatus _status;
        private string _gisLabel;
        private double _gasNum;

        /// <summary>
        /// ODB is created with the instance, so it is non-null unless replaced. Its members are
        /// plain values without notification.
        /// </summary>
        public VehicleODBInfo ODB { get; set; } = new VehicleODBInfo();
        /// <summary>
        /// A new vehicle gets an empty Person as its driver, so Driver is non-null by default. The
        /// assignment raises a Driver notification.
        /// </summary>
        public Vehicle()
        {
            Driver = new Person();
        }

        public override ModelTypes ModelType => ModelTypes.Vehicle;

        public string PlateNum
        {
            get { return _plateNum; }
            set
            {
                _plateNum = value;
                OnPropertyChanged("PlateNum");
            }
        }

        public string IdentityNum
        {
            get { return _identityNum; }
            set { _identityNum = value; }
        }

        public DateTime ManufactureDate
        {
            get { return _manufactureDate; }
            set { _manufactureDate = value; }
        }

        //车辆类型
        public VehicleTypes VehicleType
        {
            get { return _vehicleType; }
            set { _vehicleType = value; }
        }

        public string Displacement
        {
            get { return _displacement; }
            set { _displacement = value; }
        }

        public string Brand
        {
            get { return _brand; }
            set { _brand = value; }
        }

        public string Color
        {
            get { return _color; }
            set
            {
                _color = value;
                OnPropertyChanged("Color");
            }
        }

        public Person Driver
        {
            get { return _driver; }
            set
            {
                // Null is accepted here and replaces the default empty Person.
                _driver = value;
                OnPropertyChanged("Driver");
            }
        }
        /// <summary>
        /// 标车上有多少个座位
        /// </summary>
        public int SeatCount
        {
            get { return _seatCount; }
            set { _seatCount = value; }
        }
        /// <summary>
        /// 核定载客(人)
        /// </summary>
        public int CarryingCapacity
        {
            get { return _carryingCapacity; }
            set { _carryingCapacity = value; }
        }
        /// <summary>
        /// 发动机号
        /// </summary>
        public string EngineNo
        {
            get { return _engineNo; }
            set { _engineNo = value; }
        }
        /// <summary>
        /// 车架号
        /// </summary>
        public string ChassisNo
        {
            get { return _chassisNo; }
            set { _chassisNo = value; }
        }
        /// <summary>
        /// 营运性质
        /// </summary>
        public VehiclePurposes Purpose
        {
            get { return _purpose; }
            set { _purpose = value; }
        }

        /// <summary>
        /// 车辆硬件设备
        /// </summary>
        public Device Device
        {
            get { return _dev; }
            set
            {
                _dev = value;
                OnPropertyChanged("Device");
            }
        }

        /// <summary>
        /// 车辆所属车队
        /// </summary>
        public Fleet Fleet
        {
            get { return _fleet; }
            set
            {
                _fleet = value;
                OnPropertyChanged("Fleet");
            }
        }

        /// <summary>
        /// 车辆状态
        /// </summary>
        public VehicleStatus Status
        {
            get { return _status; }
            set
            {
                // The Status setter raises no notification of its own. Only the per-channel
                // DevRecording setters below report the change.
                _status = value;
                if (Device != null && Device.Channels != null)//车是新的，但是对应的dvr还没有来，忽略做的按位与
                {
                    // Channel i (zero-based) takes bit i of RecordStatus. For example,
                    // RecordStatus 5 (binary 101) on three channels marks channels 0 and 2 as
                    // recording and channel 1 as not. Math.Pow returns a double, so the mask is
                    // cast back to int.
                    for (var i = 0; i < Device.Channels.Count; i++)
                    {
                        Device.Channels[i].DevRecording = ((_status.RecordStatus & (int) Math.Pow(2, i)) ==
                                                          (int) Math.Pow(2, i));
                    }
                }
            }
        }

        /// <summary>
        /// 车辆标签(地图中的名称)
        /// </summary>
        public string GISLabel
        {
            get { return _gisLabel; }
            set
            {
                _gisLabel = value;
                OnPropertyChanged("GISLabel");
            }
        }

        /// <summary>
        /// 燃料液位(燃料液位值，百分比)
        /// </summary>
        public double GasNum
        {
            get { return _gasNum; }
            set
            {
                _gasNum = value;
                OnPropertyChanged("GasNum");
            }
        }

        //实时监控页面里使用的属性
        public string ParkTimeText { get; set; }
    }

    /// <summary>
    /// 车辆ODB信息
    /// </summary>
    public class VehicleODBInfo
    {
        /// <summary>
        /// 万用表电压V
        /// </summary>
        public double Votage { get; set; }

        /// <summary>
        /// 交强温度 ℃
        /// </summary>
        public int JQTemp { get; set; }

        /// <summary>
        /// 诊断仪状态
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 交强mv
        /// </summary>
        public double JQMPos { get; set; }

        /// <summary>
        /// 转速 r/min
        /// </summary>
        public int Rpm { get; set; }

        /// <summary>
        /// 速度Km/h
        /// </summary>
        public int Speed { get; set; }
    }
}
