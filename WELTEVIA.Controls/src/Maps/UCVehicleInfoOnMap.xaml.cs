/*
 * Shows a vehicle information board on the map. The view keeps a UCVehicleInfoOnMapViewModel as
 * its DataContext. SetVehicle assigns a vehicle on the UI dispatcher and shows or hides the
 * playback buttons from the login's permissions, while SetOnMapPlay turns the board into a compact
 * display of one GPS point. Assigning the view model's Vehicle recomputes every derived text
 * (status, disks, device, mileage, alarm, time, address, driver), and UpdateUI reassigns it to
 * refresh them. The button commands either navigate to the playback module or raise CmdRequest for
 * the owner to act on.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Prism.Mvvm;
using WELTEVIA.Controls.Base;
using WELTEVIA.Infrastructure;
using WELTEVIA.Model;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.DataCore;
using VSBase.Log;
using WELTEVIA.Infrastructure.Services;
using Microsoft.Practices.ServiceLocation;

namespace WELTEVIA.Controls.Maps
{
    /// <summary>
    /// UCVehicleInfoOnMap.xaml 的交互逻辑
    /// </summary>
    public partial class UCVehicleInfoOnMap : UserControl
    {
        public UCVehicleInfoOnMap()
        {
            InitializeComponent();
            // The view model is created here and stored as DataContext, so the XAML bindings and
            // the ViewModel property refer to the same instance.
            ViewModel = new UCVehicleInfoOnMapViewModel();
        }
        /// <summary>
        /// Backed by DataContext, so if DataContext is later replaced by an object of another type,
        /// the getter returns null.
        /// </summary>
        public UCVehicleInfoOnMapViewModel ViewModel
        {
            get { return this.DataContext as UCVehicleInfoOnMapViewModel; }
            set { this.DataContext = value; }
        }

        /// <summary>
        /// 赋值车辆属性到info board
        /// </summary>
        /// <param name="vehicle"></param>
        public void SetVehicle(Vehicle vehicle)
        {
            //send to ui
            VSBase.AppDispatcher.Invoke(() =>
            {
                // This runs synchronously on the UI thread through the dispatcher, because the
                // Vehicle setter raises binding notifications and the visibility lines below touch
                // controls directly.
                ViewModel.Vehicle = vehicle;

                // Playback buttons show only when playback.video equals 1. If playback is null,
                // the null-conditional yields null, null == 1 is false, and both buttons are
                // collapsed.
                Permission permission = DataEntry.Instance.GetPermission();//获取登陆帐号权限信息

                //回放设置
                if (permission.playback?.video == 1)
                {
                    btn_3.Visibility = Visibility.Visible; //显示
                    btn_4.Visibility = Visibility.Visible; //显示
                }
                else
                {
                    btn_3.Visibility = Visibility.Collapsed; //隐藏
                    btn_4.Visibility = Visibility.Collapsed; //隐藏
                }
            });
        }

        /// <summary>
        /// 赋值GPSData到info board
        /// </summary>
        /// <param name="gPSData"></param>
        public void SetOnMapPlay(GPSData gPSData)
        {
            // Vehicle is replaced first because its setter recomputes Mileage and TimeDesc among
            // other texts. The next two lines then overwrite those with the GPS point's values.
            // ManufactureDate carries the point's time.
            ViewModel.Vehicle = new Vehicle() { ManufactureDate=gPSData.Time};
            // Mileage here is only the converted number, without the unit suffix that the Vehicle
            // setter appends.
            ViewModel.Mileage = Helper.ConvertSpeedToLocal(Fenrolia.SpeedUnit.KM, gPSData.Mileage, false);
            ViewModel.TimeDesc = gPSData.Time.ToString("yyyy/MM/dd HH:mm:ss");

            // This method touches controls without the dispatcher, so it must be called on the UI
            // thread. All five action buttons are hidden, including the playback ones that
            // SetVehicle may have shown.
            btn_0.Visibility = Visibility.Collapsed; //隐藏
            btn_1.Visibility = Visibility.Collapsed; //隐藏
            btn_2.Visibility = Visibility.Collapsed; //隐藏
            btn_3.Visibility = Visibility.Collapsed; //隐藏
            btn_4.Visibility = Visibility.Collapsed; //隐藏

            // Zero-height rows hide their content. Rows not listed here stay visible, and the
            // fixed Height of 100 shrinks the board to them.
            grid_row_0.Height = new GridLength(0);
            grid_row_1.Height = new GridLength(0);
            grid_row_2.Height = new GridLength(0);
            grid_row_3.Height = new GridLength(0);
            grid_row_4.Height = new GridLength(0);
            grid_row_6.Height = new GridLength(0);
            grid_row_8.Height = new GridLength(0);
            grid_row_9.Height = new GridLength(0);

            Height = 100;
        }

        internal void UpdateUI()
        {
            //send to ui
            VSBase.AppDispatcher.Invoke(() =>
            {
                // Reassigning the same instance reruns the setter, which recomputes every derived
                // text from the vehicle's current device state. It notifies even when the value is
                // unchanged, because the setter calls OnPropertyChanged directly.
                ViewModel.Vehicle = ViewModel.Vehicle;
            });
        }
    }

    /// <summary>
    /// Binding source for the board. Most properties are plain strings that notify on set and are
    /// filled by the Vehicle setter. The commands only navigate or raise CmdRequest.
    /// </summary>
    public class UCVehicleInfoOnMapViewModel : BindableBase
    {
        Vehicle _vehicle = null;
        string _driverInfo = null;
        string _deviceDesc = null;
        string _netTypeDesc=null;
        string _statusDesc = null;
        string _alarmDesc = null;
        string _channelStatus = null;
        string _timeDesc = null;
        string _location = null;
        string _mileage=null;
        string _diskDescript = null;
        string _diskSpace = null;
        string _diskCapacity1 = null;
        string _diskCapacity2 = null;
        string _diskFree1 = null;
        string _diskFree2 = null;
        /// <summary>
        /// Whole-number percentage of disk space used, truncated by the int cast in the Vehicle
        /// setter.
        /// </summary>
        int _diskSpaceUsedPercent = 0;

        string _driverACCKey=null;

        /// <summary>
        /// Starting glyph text for the two disk icons. It is replaced by the HDD or SD-card icon
        /// resources whenever a non-null Vehicle is set.
        /// </summary>
        string _disk1IconFont = "&#xe726;";
        string _disk2IconFont = "&#xe726;";
        /// <summary>
        /// Both disk brushes start as the same opaque grey, and nothing in this class changes them.
        /// </summary>
        System.Windows.Media.Brush _Disk1Brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0xff, 0xaf, 0xb5, 0xbc));
        System.Windows.Media.Brush _Disk2Brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0xff, 0xaf, 0xb5, 0xbc));

        public UCVehicleInfoOnMapViewModel()
        {
            // DelegateCommand is given no canExecute delegate, so every command stays enabled. The
            // view controls availability by hiding buttons.
            PlayBackVideoCommand = new Prism.Commands.DelegateCommand(OnMapPlayBackVideo);
            VideoCommand = new Prism.Commands.DelegateCommand(OnVideo);
            ListenCommand = new Prism.Commands.DelegateCommand(OnListen);
            TalkCommand = new Prism.Commands.DelegateCommand(OnTalk);
            SnapCommand = new Prism.Commands.DelegateCommand(OnSnap);
            RecordPlaybackCommand = new Prism.Commands.DelegateCommand(OnRecordPlayback);
            GPSPlaybackCommand = new Prism.Commands.DelegateCommand(OnGPSPlayback);
        }

        /// <summary>
        /// 定义Command属性，用于UI binding command
        /// </summary>
        public System.Windows.Input.ICommand PlayBackVideoCommand { get; private set; }
        public System.Windows.Input.ICommand VideoCommand { get; private set; }
        public System.Windows.Input.ICommand ListenCommand { get; private set; }
        public System.Windows.Input.ICommand TalkCommand { get; private set; }
        public System.Windows.Input.ICommand SnapCommand { get; private set;}
        public System.Windows.Input.ICommand RecordPlaybackCommand { get; private set; }
        public System.Windows.Input.ICommand GPSPlaybackCommand { get; private set; }

        /// <summary>
        /// Raised by the video, listen, talk, snap and map-playback commands with the current
        /// vehicle and the requested action; the subscriber carries the action out. The call is
        /// synchronous, so a subscriber's exception reaches the command's catch and is logged.
        /// </summary>
        public event Action<Vehicle, CmdFromVehicleInfoBoard> CmdRequest;

        /// <summary>
        /// 当前车辆
        /// </summary>
        public Vehicle Vehicle
        {
            get
            {
                return _vehicle;
            }
            set
            {
                // The field is set and notified before anything is derived, so a failure below
                // still leaves the new Vehicle bound.
                _vehicle = value;
                OnPropertyChanged("Vehicle");

                // Setting null notifies but leaves every derived text at its previous value.
                if (value != null)
                {
                    // Any exception in this block is logged and stops the remaining assignments,
                    // so texts after the failing line keep their earlier values.
                    try
                    {
                        ChannelStatus = Helper.GetChannelStatus(value.Device);
                        StatusDesc = Helper.GetVehicleStatusDesc(value, false);
                        // Empty or whitespace-only results are stored as null, so they behave the
                        // same as no status.
                        StatusDesc = string.IsNullOrWhiteSpace(StatusDesc) ? null : StatusDesc;
                        // Formats used space and capacity with one decimal each: 12.5 and 50 give
                        // "12.5/50.0". A null Device makes both parts null, and the text is just
                        // "/".
                        DiskSpace = value.Device?.GetDiskSpaceUsed().ToString("0.0") + "/" + value.Device?.GetDiskCapacity().ToString("0.0");
                        DiskDescript = _vehicle.Device.GetDiskDescription(this.GetLangText("strResourceLocationHD"), this.GetLangText("strTOTALSPACE"), this.GetLangText("strFREESPACE"));

                        // Both slots start as the HDD icon. The loop switches only slots 0 and 1
                        // to the SD-card icon, so disks of other types or past index 1 leave the
                        // icons as set here.
                        Disk1IconFont = Disk2IconFont = Application.Current.Resources["iconf_diskHDD"].ToString();

                        // With a null Device the lifted comparison against a null Count is false,
                        // so the loop body never runs.
                        for (int i = 0; i < value.Device?.Disks.Count; i++)
                        {
                            switch (Vehicle.Device.Disks[i].Type)
                            {
                                case Fenrolia.DiskType.GPS_DISK_TYPE_HDD:
                                    break;
                                case Fenrolia.DiskType.GPS_DISK_TYPE_SD:
                                    if (i == 0)
                                    {
                                        Disk1IconFont = Application.Current.Resources["iconf_sdCard"].ToString();
                                    }
                                    else if (i == 1)
                                    {
                                        Disk2IconFont = Application.Current.Resources["iconf_sdCard"].ToString();
                                    }
                                    break;
                                case Fenrolia.DiskType.RAID1:
                                    break;
                                case Fenrolia.DiskType.RAID5:
                                    break;
                            }

                        }
                        // The used-to-capacity quotient is multiplied by 100 and cast to int,
                        // which truncates toward zero.
                        DiskSpaceUsedPercent = (int)((value.Device?.GetDiskSpaceUsed() / value.Device?.GetDiskCapacity()) * 100);
                        // The text takes the form DeviceNo(DeviceType), using DeviceType's
                        // ToString().
                        DeviceDesc = string.Format("{0}({1})", value.Device.DeviceNo, value.Device.DeviceType.ToString());
                        // GPS mileage is converted with KM as the source unit, then suffixed with
                        // the unit text of the configured GIS speed unit.
                        Mileage = $"{Helper.ConvertSpeedToLocal(Fenrolia.SpeedUnit.KM, value.Device.GPS.Mileage, false)}{Helper.GetMilageUnitText(LocalParamManager.Config.GIS.SpeedUnit)}";
                        // The enum's description string serves as the language key for the
                        // localized network type text.
                        NetTypeDesc = this.GetLangText(VSBase.Helper.GetEnumDesc<Fenrolia.NetTypes>(value.Device.NetType));
                        AlarmDesc = Helper.GetVehicleAlarmDesc(value);
                        // Whitespace-only alarm text becomes null, as with the status above.
                        AlarmDesc = string.IsNullOrWhiteSpace(AlarmDesc) ? null : AlarmDesc;
                        // Uses the same fixed yyyy/MM/dd HH:mm:ss format as SetOnMapPlay.
                        TimeDesc = value.Device.GPS.Time.ToString("yyyy/MM/dd HH:mm:ss");
                        Location = value.Device.GPS.Address;
                        // With no driver the certificate code is null, and the text ends in empty
                        // parentheses.
                        DriverInfo = $"{this.GetLangText("strDriverQualificationCertNo")}({ _vehicle.Driver?.QualificationCertificateCode})";
                    }
                    catch (Exception exp)
                    {
                        Logger.Exp(exp);
                    }
                }
            }
        }
        /// <summary>
        /// 磁盘图标
        /// </summary>
        public string Disk1IconFont
        {
            get
            {
                return _disk1IconFont;
            }
            set
            {
                _disk1IconFont = value;
                OnPropertyChanged("Disk1IconFont");
            }
        }
        public string Disk2IconFont
        {
            get
            {
                return _disk2IconFont;
            }
            set
            {
                _disk2IconFont = value;
                OnPropertyChanged("Disk2IconFont");
            }
        }
        public System.Windows.Media.Brush Disk1Brush
        {
            get
            {
                return _Disk1Brush;
            }
            set
            {
                _Disk1Brush = value;
                OnPropertyChanged("Disk1Brush");
            }
        }
        public System.Windows.Media.Brush Disk2Brush
        {
            get
            {
                return _Disk2Brush;
            }
            set
            {
                _Disk2Brush = value;
                OnPropertyChanged("Disk2Brush");
            }
        }
        /// <summary>
        /// 司机信息:资格证
        /// </summary>
        public string DriverInfo
        {
            get
            {
                return _driverInfo;
            }
            set
            {
                _driverInfo = value;
                OnPropertyChanged("DriverInfo");
            }
        }
        /// <summary>
        /// 设备描述
        /// </summary>
        public string DeviceDesc
        {
            get
            {
                return _deviceDesc;
            }
            set
            {
                _deviceDesc = value;
                OnPropertyChanged("DeviceDesc");
            }
        }
        public string NetTypeDesc
        {
            get
            {
                return _netTypeDesc;
            }
            set
            {
                _netTypeDesc = value;
                OnPropertyChanged("NetTypeDesc");
            }
        }
        /// <summary>
        /// 运行状态
        /// </summary>
        public string StatusDesc
        {
            get
            {
                return _statusDesc;
            }
            set
            {
                _statusDesc = value;
                OnPropertyChanged("StatusDesc");
            }
        }
        /// <summary>
        /// 报警类型
        /// </summary>
        public string AlarmDesc
        {
            get
            {
                return _alarmDesc;
            }
            set
            {
                _alarmDesc = value;
                OnPropertyChanged("AlarmDesc");
            }
        }
        /// <summary>
        /// 通道状态
        /// </summary>
        public string ChannelStatus
        {
            get
            {
                return _channelStatus;
            }
            set
            {
                _channelStatus = value;
                OnPropertyChanged("ChannelStatus");
            }
        }
        /// <summary>
        /// 时间描述
        /// </summary>
        public string TimeDesc
        {
            get
            {
                return _timeDesc;
            }
            set
            {
                _timeDesc = value;
                OnPropertyChanged("TimeDesc");
            }
        }
        /// <summary>
        /// 地址描述
        /// </summary>
        public string Location
        {
            get
            {
                return _location;
            }
            set
            {
                _location = value;
                OnPropertyChanged("Location");
            }
        }
        /// <summary>
        /// 里程
        /// </summary>
        public string Mileage
        {
            get
            {
                return _mileage;
            }
            set
            {
                _mileage = value;
                OnPropertyChanged("Mileage");
            }
        }

        public string DiskDescript
        {
            get
            {
                return _diskDescript;
            }
            set
            {
                _diskDescript = value;
                OnPropertyChanged("DiskDescript");
            }
        }
        public string DiskSpace
        {
            get
            {
                return _diskSpace;
            }
            set
            {
                _diskSpace = value;
                OnPropertyChanged("DiskSpace");
            }
        }
        public string DiskCapacity1
        {
            get
            {
                return _diskCapacity1;
            }
            set
            {
                _diskCapacity1 = value;
                OnPropertyChanged("DiskCapacity1");
            }
        }

        public string DiskCapacity2
        {
            get
            {
                return _diskCapacity2;
            }
            set
            {
                _diskCapacity2 = value;
                OnPropertyChanged("DiskCapacity2");
            }
        }
        public string DiskFree1
        {
            get
            {
                return _diskFree1;
            }
            set
            {
                _diskFree1 = value;
                OnPropertyChanged("DiskFree1");
            }
        }

        public string DiskFree2
        {
            get
            {
                return _diskFree2;
            }
            set
            {
                _diskFree2 = value;
                OnPropertyChanged("DiskFree2");
            }
        }
        public int DiskSpaceUsedPercent
        {
            get
            {
                return _diskSpaceUsedPercent;
            }
            set
            {
                _diskSpaceUsedPercent = value;
                OnPropertyChanged("DiskSpaceUsedPercent");
            }
        }
        public string DriverACCKey
        {
            get
            {
                return _driverACCKey;
            }
            set
            {
                _driverACCKey = value;
                OnPropertyChanged("DriverACCKey");
            }
        }

        # region Command 命令
        /// <summary>
        /// 文件回放
        /// </summary>
        private void OnRecordPlayback()
        {
            try
            {
                // The module manager is resolved from the service locator. A null manager ends the
                // command without navigating.
                IModuleManager moduleManager = ServiceLocator.Current.GetInstance<IModuleManager>();
                if (moduleManager == null)
                    return;

                // Opens the playback module for this vehicle's device, preset to the record-file
                // query. Reading Vehicle.Device happens inside the try, so any exception is logged
                // and no navigation occurs.
                moduleManager.NavigateToModule(Fenrolia.ModuleTypes.Playback, new PlaybackModuleNavigateArgs() {
                    Device = this.Vehicle.Device,
                    QueryType= Fenrolia.PlaybackQueryType.Record
                });
            }
            catch (Exception exp)
            {
                Logger.Exp(exp);
            }
        }

        /// <summary>
        /// GPS回放
        /// </summary>
        private void OnGPSPlayback()
        {
            try
            {
                IModuleManager moduleManager = ServiceLocator.Current.GetInstance<IModuleManager>();
                if (moduleManager == null)
                    return;

                // Same navigation as file playback but with the Track query type, so the playback
                // module opens for GPS track playback.
                moduleManager.NavigateToModule(Fenrolia.ModuleTypes.Playback, new PlaybackModuleNavigateArgs()
                {
                    Device = this.Vehicle.Device,
                    QueryType = Fenrolia.PlaybackQueryType.Track
                });
            }
            catch (Exception exp)
            {
                Logger.Exp(exp);
            }
        }

        /// <summary>
        /// 地图中当前回放
        /// </summary>
        private void OnMapPlayBackVideo()
        {
            try
            {
                // Passes the vehicle as it is, even when null. The subscriber decides how to run
                // playback on the map.
                CmdRequest?.Invoke(Vehicle, CmdFromVehicleInfoBoard.MapPlayBack);
            }
            catch (Exception exp)
            {
                Logger.Exp(exp);
            }
        }

        /// <summary>
        /// 抓拍
        /// </summary>
        private void OnSnap()
        {
            try
            {
                // Snap is dropped before raising the event when no vehicle is set. The other
                // commands here raise it regardless.
                if (this.Vehicle == null) return;
                CmdRequest?.Invoke(Vehicle, CmdFromVehicleInfoBoard.Snap);
            }
            catch (Exception exp)
            {
                Logger.Exp(exp);
            }
        }

        /// <summary>
        /// 视频
        /// </summary>
        private void OnVideo()
        {
            try
            {
                // Asks the subscriber to open live video for the vehicle. The view model itself
                // does nothing further.
                CmdRequest?.Invoke(Vehicle, CmdFromVehicleInfoBoard.OpenVideo);
            }
            catch (Exception exp)
            {
                Logger.Exp(exp);
            }
        }

        /// <summary>
        /// 对讲
        /// </summary>
        private void OnTalk()
        {
            try
            {
                // Requests two-way talk. The subscriber handles the audio session.
                CmdRequest?.Invoke(Vehicle, CmdFromVehicleInfoBoard.Talk);
            }
            catch (Exception exp)
            {
                Logger.Exp(exp);
            }
        }

        /// <summary>
        /// 监听
        /// </summary>
        private void OnListen()
        {
            try
            {
                // Requests listening. As with talk, the subscriber does the work.
                CmdRequest?.Invoke(Vehicle, CmdFromVehicleInfoBoard.Listen);
            }
            catch (Exception exp)
            {
                Logger.Exp(exp);
            }
        }
        #endregion
    }
}
