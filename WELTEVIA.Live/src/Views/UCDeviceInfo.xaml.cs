/*
 * Shows the details of one monitored vehicle's device through a DeviceInfo object that the control
 * binds to itself. MonitingVehicle stores the vehicle and fills DeviceInfo. Later
 * DeviceLocationChangedEvent notifications for that same device refill it, and an asynchronous
 * address lookup replaces the coordinate text when it returns. The address button reverse-geocodes
 * the current GPS position and writes the result to both the display and the device's GPS record.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Prism.Events;
using WELTEVIA.DataCore.Events;
using WELTEVIA.Model;
using GISCore;
using WELTEVIA.Infrastructure;
using Prism.Mvvm;
using VSBase;
using VSBase.Log;
using System.Reflection;
using VSBase.Localization;
using WELTEVIA.Infrastructure.LocalParam;
using System.Globalization;
using WELTEVIA.Fenrolia;
using Localization = WELTEVIA.Infrastructure.Localization;

namespace WELTEVIA.Live.Views
{
    /// <summary>
    /// UCDeviceInfo.xaml 的交互逻辑
    /// </summary>
    public partial class UCDeviceInfo : UserControl
    {
        public DeviceInfo DeviceInfo
        {
            get
            {
                // GetValue may only be called on the control's owning thread, so the read goes
                // through AppDispatcher.Invoke; the lambda ignores its null argument. The setter
                // has no such wrapping.
                return AppDispatcher.Invoke<DeviceInfo, DeviceInfo>(obj =>
                {
                    return (DeviceInfo)GetValue(DeviceInfoProperty);
                }, null);


            }
            set { SetValue(DeviceInfoProperty, value); }
        }

       
        // Using a DependencyProperty as the backing store for DeviceInfo.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DeviceInfoProperty =
            DependencyProperty.Register("DeviceInfo", typeof(DeviceInfo), typeof(UCDeviceInfo), new PropertyMetadata(null));


        public UCDeviceInfo()
        {
            InitializeComponent();

            // Makes the control its own DataContext, so bindings resolve against its DeviceInfo
            // property.
            this.DataContext = this;

            // 监听设备位置更改
            WELTEVIA.Infrastructure.Runtime.EventAggregator.GetEvent<DeviceLocationChangedEvent>().Subscribe((e) =>
            {
                try
                {
                    // Only events for the device of the currently monitored vehicle refresh the
                    // panel. Events that arrive before any vehicle is monitored, or that concern
                    // other devices, are ignored.
                    if (e.Device != null && _vehicleMoniting != null && _vehicleMoniting.Device == e.Device)
                    {
                        UpdateVehicleInfo(_vehicleMoniting);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            });
        }

        private string ParseDirection(int angle)
        {
            try
            {
                // Adding 22 centres each 45-degree sector on its compass point, and masking with 7
                // wraps the index into 0–7. For example, 100 gives 122/45 = 2 (East); 350 gives
                // 372/45 = 8, and 8 & 7 = 0 (North); 20 gives 42/45 = 0 (North).
                int index = ((angle + 22) / 45) & 7;

                switch (index)
                {
                    case 0:
                        return Localization.GetLanguageText("strNorth");
                    case 1:
                        return Localization.GetLanguageText("strNorthEast");
                    case 2:
                        return Localization.GetLanguageText("strEast");
                    case 3:
                        return Localization.GetLanguageText("strSouthEast");
                    case 4:
                        return Localization.GetLanguageText("strSouth");
                    case 5:
                        return Localization.GetLanguageText("strSouthWest");
                    case 6:
                        return Localization.GetLanguageText("strWest");
                    case 7:
                        return Localization.GetLanguageText("strNorthWest");
                    default:
                        return angle.ToString();
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return angle.ToString();
            }
        }


        #region 车辆

        private void UpdateVehicleInfo(Vehicle vehicle)
        {
            AppDispatcher.Invoke((Vehicle v) =>
            {
                try
                {
                    // A null vehicle replaces DeviceInfo with an empty instance, which clears
                    // every bound field.
                    if (vehicle == null)
                    {
                        DeviceInfo = new DeviceInfo();
                    }
                    else
                    {
                        // An existing DeviceInfo is updated in place rather than replaced, and
                        // each setter raises its own change notification.
                        if (DeviceInfo == null)
                        {
                            DeviceInfo = new DeviceInfo();
                        }

                        var device = vehicle.Device;

                        if (device != null)
                        {
                            DeviceInfo.Type = device.DeviceType.ToString();
                            DeviceInfo.Name = device.Name;
                            // This fixed format is what the GPSTime getter parses back and
                            // re-renders in the configured culture.
                            DeviceInfo.GPSTime = device.GPS.Time.ToString("yyyy-MM-dd HH:mm:ss");
                            DeviceInfo.Speed = WELTEVIA.Infrastructure.Helper.ConvertSpeedToLocal(device.GPS.SpeedUnit, device.GPS.Speed, true);
                            // Mileage is taken as kilometres, converted with the same helper and
                            // suffixed with the unit text for the configured GIS speed unit.
                            DeviceInfo.Mileage = WELTEVIA.Infrastructure.Helper.ConvertSpeedToLocal(WELTEVIA.Fenrolia.SpeedUnit.KM, device.GPS.Mileage, false) + WELTEVIA.Infrastructure.Helper.GetMilageUnitText(LocalParamManager.Config.GIS.SpeedUnit);
                            DeviceInfo.Group = vehicle.Fleet == null ? "" : vehicle.Fleet.Name;
                            DeviceInfo.SIM = this.GetLangText(VSBase.Helper.GetEnumDesc<SIMState>(device.SIMState));
                            DeviceInfo.DeviceNo = device.DeviceNo;
                            DeviceInfo.Direction = ParseDirection(device.GPS.Direction);
                            DeviceInfo.LatLng = device.GPS.LatLng;
                            // Until an address is known, Location shows the coordinates as
                            // longitude then latitude, for example "113.95,22.54".
                            DeviceInfo.Location = string.IsNullOrWhiteSpace(device.GPS.Address) ? string.Format("{0},{1}", device.GPS.LatLng.Lng, device.GPS.LatLng.Lat) : device.GPS.Address;


                            // When the asynchronous lookup answers, it overwrites the coordinate
                            // text in Location with the address it found, writing through
                            // AppDispatcher.Invoke like the other updates.
                            WELTEVIA.Infrastructure.Helper.UpdateDeviceAddressAsync(device, (dev, addr, userData) =>
                            {
                                AppDispatcher.Invoke(new Action(() =>
                                {
                                    this.DeviceInfo.Location = addr;
                                }));
                            }, null);
                        }
                    }


                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }

            }, vehicle);
        }

        /// <summary>
        /// The vehicle whose device this panel tracks. Both the location-change subscription and
        /// the address button read it.
        /// </summary>
        private Vehicle _vehicleMoniting;
        /// <summary>
        /// Switches the panel to a vehicle and fills it at once. Passing null clears the panel, and
        /// no location event can match it.
        /// </summary>
        public void MonitingVehicle(Vehicle vehicle)
        {
            try
            {
                this._vehicleMoniting = vehicle;
                UpdateVehicleInfo(vehicle);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        #endregion


        private void btnAddress_Click(object sender, RoutedEventArgs e)
        {
            if (_vehicleMoniting == null)
            {
                return;
            }

            if (_vehicleMoniting.Device == null)
            {
                Logger.Error("_vehicleMoniting.Device为null");
                return;
            }

            var gps = _vehicleMoniting.Device.GPS;

            // Reverse geocoding runs only for a valid fix; otherwise the click does nothing.
            if (gps.IsValid == true)
            {
                // The model coordinate type is cast to the GIS enum, so the two enums' numeric
                // values must line up.
                WELTEVIA.Infrastructure.Runtime.Map.ReverseGeocodingAsync(new GISCore.LatLng()
                {
                    CoordinateType = (GISCore.CoordinateTypes)gps.LatLng.Coor,
                    Lat = gps.LatLng.Lat,
                    Lng = gps.LatLng.Lng
                }, (result, userData) =>
                {
                    // The device passed as user data is compared with the currently monitored
                    // device. A result that arrives after the user has switched vehicles is
                    // therefore dropped.
                    if ((userData as WELTEVIA.Model.Device).ID == _vehicleMoniting.Device.GPS.DeviceID)
                    {
                        DeviceInfo.Location = result;
                        // Storing the address on the GPS record lets later runs of
                        // UpdateVehicleInfo show it instead of coordinates.
                        _vehicleMoniting.Device.GPS.Address = result;
                    }

                }, _vehicleMoniting.Device);
            }
        }
    }



    /// <summary>
    /// View-side snapshot of a device's details. Every property except LatLng raises a change
    /// notification when set.
    /// </summary>
    public class DeviceInfo : BindableBase
    {
        private string _type;
        public string Type
        {
            get { return _type; }
            set { _type = value; OnPropertyChanged("Type"); }
        }

        private string _deviceNo;
        public string DeviceNo
        {
            get { return _deviceNo; }
            set { _deviceNo = value; OnPropertyChanged("DeviceNo"); }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        private string _group;
        public string Group
        {
            get { return _group; }
            set { _group = value; OnPropertyChanged("Group"); }
        }

        private string _gpsTime;
        /// <summary>
        /// GPS时间
        /// </summary>
        public string GPSTime
        {
            get
            {
                DateTime dt;
                // The stored text is the "yyyy-MM-dd HH:mm:ss" string from UpdateVehicleInfo. It
                // is parsed with the current culture and re-rendered in the culture named by
                // CulturesHelper.Cultures.
                if (DateTime.TryParse(_gpsTime, out dt))
                {
                    // Year 1 is the default DateTime, meaning no GPS time yet, so it is shown as
                    // empty.
                    if (dt.Year == 1)
                    {
                        return "";
                    }

                    return dt.ToString(new CultureInfo(VSBase.Localization.CulturesHelper.Cultures));
                }
                else
                {
                    Logger.Verbose("时间转换失败");
                    return "";
                }
            }
            set { _gpsTime = value; OnPropertyChanged("GPSTime"); }
        }

        private string _speed;
        public string Speed
        {
            get { return _speed; }
            set { _speed = value; OnPropertyChanged("Speed"); }
        }

        private string _location;
        public string Location
        {
            get { return _location; }
            set { _location = value; OnPropertyChanged("Location"); }
        }

        private string _sim;
        public string SIM
        {
            get { return _sim; }
            set { _sim = value; OnPropertyChanged("SIM"); }
        }


        private string _direction;
        public string Direction
        {
            get { return _direction; }
            set { _direction = value; OnPropertyChanged("Direction"); }
        }

        private WELTEVIA.Model.LatLng _latLng;
        public WELTEVIA.Model.LatLng LatLng
        {
            get { return _latLng; }
            // No change notification is raised, so bindings do not see later assignments.
            set { _latLng = value; }
        }


        private string _mileage;
        public string Mileage
        {
            get { return _mileage; }
            set { _mileage = value; OnPropertyChanged("Mileage"); }
        }
    }
}
