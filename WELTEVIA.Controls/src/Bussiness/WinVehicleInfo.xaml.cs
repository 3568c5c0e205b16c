/*
 * Shows details of a single Vehicle in a window. The public constructor makes the view model the
 * DataContext and assigns the vehicle. The Vehicle setter then derives, once, the display strings
 * the view binds to: network parameters, device type with disk kind, and vehicle, storage and
 * recording status. The parameterless constructor only loads the XAML and sets no view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Prism.Mvvm;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using WELTEVIA.Model;
using VSBase;
using Log = VSBase.Log;

namespace WELTEVIA.Controls.Bussiness
{
    /// <summary>
    /// WinVehicleInfo.xaml 的交互逻辑
    /// </summary>
    public partial class WinVehicleInfo : Base.WindowEx
    {
        WinVehicleInfo()
        {
            InitializeComponent();
        }

        public WinVehicleInfo(Vehicle vehicle)
        {
            this.InitializeComponent();
            this.ViewModel = new WinVehicleInfoViewModel();
            this.ViewModel.Vehicle = vehicle;
        }

        private WinVehicleInfoViewModel ViewModel
        {
            get => this.DataContext as WinVehicleInfoViewModel;
            set { this.DataContext = value; }
        }
    }

    internal class WinVehicleInfoViewModel : BindableBase
    {
        private Vehicle _vehicle;
        private string _deviceTypeDesc;
        private string _netParams;
        private string _recordStatus;
        private string _vehicleStatus;
        private string _StorageStatus;

        public Vehicle Vehicle
        {
            get => this._vehicle;
            set
            {
                // The vehicle is stored and announced before the derived strings are built, so it
                // stays set even if building them throws; the exception is only logged. A null
                // vehicle or one with no Device leaves the earlier derived strings in place.
                this._vehicle = value;
                this.OnPropertyChanged("Vehicle");
                try
                {
                    if ((value != null) && (value.Device != null))
                    {
                        // Wired devices show the localized description of the net type, and any
                        // other net type shows the wireless type's description without
                        // localization. Both append ' (IP: ' plus the device IP and ')'.
                        if (value.Device.NetType == NetTypes.Wire)
                        {
                            this.NetParams = $"{this.GetLangText(VSBase.Helper.GetEnumDesc<NetTypes>(value.Device.NetType))} (IP: {value.Device.IP})";
                        }
                        else
                        {
                            this.NetParams = $"{VSBase.Helper.GetEnumDesc<WELTEVIA.Fenrolia.WirelessType>(value.Device.WirelessType)} (IP: {value.Device.IP})";
                        }
                        
                        // Only the first disk's type is shown: device type T with first-disk text
                        // D gives 'T(D)', and with no disks only the device type name appears.
                        if(value.Device.Disks.Count > 0)
                        {
                            this.DeviceTypeDesc = $"{value.Device.DeviceType.ToString()}({this.GetLangText(VSBase.Helper.GetEnumDesc<DiskType>(value.Device.Disks[0].Type))})";
                        }    
                        else
                        {
                            this.DeviceTypeDesc = value.Device.DeviceType.ToString();
                        }
                        // The remaining statuses come from shared helpers, and the disk text is
                        // built from three localized labels.
                        this.VehicleStatus = WELTEVIA.Infrastructure.Helper.GetVehicleStatusDesc(value,true);
                        this.StorageStatus = value.Device.GetDiskDescription(this.GetLangText("strResourceLocationHD"), this.GetLangText("strTOTALSPACE"), this.GetLangText("strFREESPACE"));
                        this.RecordStatus = WELTEVIA.Infrastructure.Helper.GetChannelStatus(value.Device);
                    }    
                }    
                catch (Exception ex)
                {
                    Log.Logger.Exp(ex);
                }    
            }    
        }

        public string DeviceTypeDesc
        {
            get => this._deviceTypeDesc;
            set
            {
                this._deviceTypeDesc = value;
                this.OnPropertyChanged("DeviceTypeDesc");
            }
        }

        public string NetParams
        {
            get => this._netParams;
            set
            {
                this._netParams = value;
                this.OnPropertyChanged("NetParams");
            }    
        }

        public string RecordStatus
        {
            get => this._recordStatus;
            set
            {
                this._recordStatus = value;
                this.OnPropertyChanged("RecordStatus");
            }
        }    
        public string VehicleStatus
        {
            get => this._vehicleStatus;
            set
            {
                this._vehicleStatus = value;
                this.OnPropertyChanged("VehicleStatus");
            }
        }  
        
        public string StorageStatus
        {
            get => this._StorageStatus;
            set
            {
                this._StorageStatus = value;
                this.OnPropertyChanged("StorageStatus");
            }
        }
    }
}
