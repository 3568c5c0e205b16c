/*
 * Drives a device upgrade window: it shows the device's current app version, lets the user pick an
 * upgrade file, starts the upgrade through the data service, and reports two progress streams in
 * bindable properties. One stream covers the file upload and the other covers the device upgrade.
 * The constructor subscribes to both progress events on the UI thread. It filters them by the
 * Handle returned when an upgrade starts, so only events for this window's current upgrade change
 * the display. A background task queries the version config, and IsUpgradingEnable stays false
 * until its callback runs. Handle is set to -1 when an upgrade succeeds or fails.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Events;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using WELTEVIA.Model;
using System.Threading.Tasks;
using WELTEVIA.Model.DevParam;
using Localization = WELTEVIA.Infrastructure.Localization;

namespace WELTEVIA.Controls.Bussiness
{
    /// <summary>
    /// 设备升级视图模型
    /// </summary>
    internal class WinDeviceUpdateViewModel : BindableBase
    {
        /// <summary>
        /// Backs IsUpgradingEnable. It is set false at construction and after a successful start,
        /// and set true again when the version query returns, when a start fails, or when an upload
        /// or upgrade reaches a final state.
        /// </summary>
        private bool _isUpgradingEnable;
        private Window _window;
        private Device _device;
        private string _updateFile;
        private int _UpdateProgress;
        private string _progressText;
        private string _FileUploadProgressText;
        private double _FileUploadProgress;
        private string _deviceUpdate;

        /// <summary>
        /// 构造设备升级窗口视图模型
        /// </summary>
        /// <param name="dev"></param>
        /// <param name="window"></param>
        public WinDeviceUpdateViewModel(Device dev, Window window)
        {
            _window = window;
            Device = dev;
            StartUpdateCommand = new DelegateCommand(OnStartUpdate);
            SelectFileCommand = new DelegateCommand(OnSelectFile);
            WinCloseCmd = new DelegateCommand(OnWinClose);
            //订阅设备升级进度消息
            Runtime.EventAggregator.GetEvent<DeviceUpdateProgressEvent>().Subscribe(e =>
            {
                try
                {
                    // Upgrade events arrive for every device and upgrade, so only those for this
                    // window's device and the current Handle are applied. Once Handle is -1 after
                    // success or failure, late events for the finished upgrade no longer match.
                    if (e != null && e.Device != null && e.Device.ID == Device.ID && e.Handle == Handle)
                    {
                        switch (e.UpdateState)
                        {
                            // Success sets progress to 100 whatever value was last reported, then
                            // releases the handle and re-enables upgrading.
                            case DeviceUpgradeProcess.UpgradeSuccess:
                                //升级成功
                                UpdateProgress = 100;
                                ProgressText = this.GetLangText("strUpgradeSuccess");
                                Handle = -1;
                                IsUpgradingEnable = true;
                                break;
                            case DeviceUpgradeProcess.Upgrading:
                                //升级进度
                                UpdateProgress = e.Progress;
                                // For example, a Progress of 45 shows the localized upgrading text
                                // followed by " 45 % ".
                                ProgressText = this.GetLangText("strUpgrading") + " " + e.Progress + @" % ";
                                break;
                            case DeviceUpgradeProcess.FileUploadFailed:
                                //升级失败
                                ProgressText = this.GetLangText("strUpgradeFailed") + @":" + e.ErrorInfo;
                                IsUpgradingEnable = true;
                                Handle = -1;
                                break;
                        }
                    }
                }
                catch (Exception err)
                {
                    // The exception is logged and its message is also shown in ProgressText, so
                    // the user sees the failure.
                    VSBase.Log.Logger.Exp(err);
                    ProgressText = err.Message;
                }
            }, ThreadOption.UIThread);

            //订阅文件上传进度消息
            Runtime.EventAggregator.GetEvent<UploadFileToServerEvent>().Subscribe(e =>
            {
                try
                {
                    // Upload events are matched by handle only, not by device.
                    if (e.UploadHandle == Handle)
                    {
                        switch (e.Status)
                        {
                            // Status 0 is treated as finished, 1 as in progress and 2 as failed;
                            // any other value leaves the display unchanged. Unlike the upgrade
                            // events, none of these cases reset Handle.
                            case 0:
                                FileUploadProgress = 100;
                                IsUpgradingEnable = true;
                                FileUploadProgressText = this.GetLangText("strUploadFinished");
                                break;
                            case 1:
                                FileUploadProgress = e.Progress;
                                FileUploadProgressText = this.GetLangText("Uploading") + " " + e.Progress + @" % ";
                                break;
                            case 2:
                                FileUploadProgress = 0;
                                IsUpgradingEnable = true;
                                // The failure text appends the localized name of the error code in
                                // parentheses.
                                FileUploadProgressText = $@"{this.GetLangText("strUploadFailed")}({ Localization.GetEnumText(e.ErrorCode)})";
                                break;
                        }
                    }
                }
                catch (Exception err)
                {
                    VSBase.Log.Logger.Exp(err);
                }
            }, ThreadOption.UIThread);


            // The version query runs on a thread-pool task. In the callback, AppVersion comes from
            // VersionInfo.app when the result is a ConfigRoot, and otherwise the localized
            // "unknown" text is used. The callback then rebuilds DeviceUpdate with that version
            // and enables upgrading.
            Task.Factory.StartNew(() =>
            {
                var cfg = DataEntry.Instance.DataService.GetDeviceConfigAsync(Device, ConfigCatalog.VersionInfo, (d, cfg1) =>
                {
                    var cfgVer = cfg1 as ConfigRoot;
                    if (cfgVer != null)
                        Device.AppVersion = cfgVer.VersionInfo?.app;
                    else Device.AppVersion = this.GetLangText("strUnknown");
                    DeviceUpdate = (Device.Vehicle.Name + "(" + Device.DeviceNo + ")(" + this.GetLangText("strCurrentVersion") + @":" + Device.AppVersion + ")");
                    IsUpgradingEnable = true;
                });
            });
            // These lines run right after the task is queued. They show a "querying" placeholder
            // as the version and keep upgrading disabled until the callback arrives.
            Device.AppVersion = this.GetLangText("msgQuerying");
            DeviceUpdate = (Device.Vehicle.Name + "(" + Device.DeviceNo + ")(" + this.GetLangText("strCurrentVersion") + @":" + Device.AppVersion + ")");
            IsUpgradingEnable = false;
        }

        public bool IsUpgradingEnable
        {
            get
            { 
                return _isUpgradingEnable;
            }

            set
            {
                _isUpgradingEnable = value; 
                OnPropertyChanged(nameof(IsUpgradingEnable));
            }
        }

        public ICommand StartUpdateCommand { get; set; }
        public ICommand SelectFileCommand { get; set; }
        public ICommand WinCloseCmd { get; set; }

        /// <summary>
        /// The setter rebuilds DeviceUpdate as "VehicleName(DeviceNo)" without a version, or as an
        /// empty string for null. The constructor then overwrites that text with the
        /// version-bearing form.
        /// </summary>
        public Device Device
        {
            get { return _device; }
            set
            {
                _device = value;
                OnPropertyChanged(nameof(Device));
                DeviceUpdate = value == null ? "" : $@"{value.Vehicle.Name}({value.DeviceNo})";
            }
        }

        public string UpdateFile
        {
            get { return _updateFile; }
            set
            {
                _updateFile = value;
                OnPropertyChanged(nameof(UpdateFile));
            }
        }

        public int UpdateProgress
        {
            get { return _UpdateProgress; }
            set
            {
                _UpdateProgress = value;
                OnPropertyChanged(nameof(UpdateProgress));
            }
        }

        public string ProgressText
        {
            get { return _progressText; }
            set
            {
                _progressText = value;
                OnPropertyChanged(nameof(ProgressText));
            }
        }

        public string FileUploadProgressText
        {
            get { return _FileUploadProgressText; }
            set
            {
                _FileUploadProgressText = value;
                OnPropertyChanged(nameof(FileUploadProgressText));
            }
        }

        public double FileUploadProgress
        {
            get { return _FileUploadProgress; }
            set
            {
                _FileUploadProgress = value;
                OnPropertyChanged(nameof(FileUploadProgress));
            }
        }

        public string DeviceUpdate
        {
            get { return _deviceUpdate; }
            set
            {
                _deviceUpdate = value;
                OnPropertyChanged(nameof(DeviceUpdate));
            }
        }

        /// <summary>
        /// Holds the handle returned by DeviceUpdate. It is 0 before any start and -1 after an
        /// upgrade succeeds or fails. The progress handlers use it to filter events, and OnWinClose
        /// checks it.
        /// </summary>
        public int Handle { get; set; }

        /// <summary>
        /// 开始升级。
        /// </summary>
        private void OnStartUpdate()
        {
            try
            {
                // Three checks run in order: a file is chosen, its path has no Chinese characters,
                // and the device is not offline. Each failure shows a timed tip and returns
                // without touching Handle or IsUpgradingEnable.
                if (string.IsNullOrWhiteSpace(UpdateFile))
                {
                    //请选择更新文件
                    ScreenTips.ShowTimingTip(this.GetLangText("msgNoFileSelected"));
                    return;
                }
                if (VSBase.Helper.HasChinese(UpdateFile))
                {
                    //升级文件名不允许包含中文字符
                    ScreenTips.ShowTimingTip(this.GetLangText("strHasChinese"));
                    return;
                }
                if (Device.State == DeviceStates.Offline)
                {
                    //设备不在线
                    ScreenTips.ShowTimingTip(this.GetLangText("msgDeviceOffline"));
                    return;
                }
                var handle = -1;
                // The service returns the upgrade handle through the out parameter; a false result
                // means the upload could not be started.
                var res = DataEntry.Instance.DataService.DeviceUpdate(out handle, _device, UpdateFile, false);
                if (!res)
                {
                    FileUploadProgressText = this.GetLangText("strUploadFailed");
                    IsUpgradingEnable = true;
                }
                else
                {
                    // From here on, progress events carrying this handle update the window, and
                    // upgrading stays disabled until one of them reaches a final state.
                    Handle = handle;
                    IsUpgradingEnable = false;
                }
            }
            catch (Exception err)
            {
                VSBase.Log.Logger.Exp(err);
            }
        }

        /// <summary>
        /// 选择要升级的文件。
        /// </summary>
        private void OnSelectFile()
        {
            try
            {
                var dialog = new System.Windows.Forms.OpenFileDialog();
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The limit applies to the UTF-8 byte length of the file name alone, not the
                    // full path. For example, a 100-character name made of 3-byte characters is
                    // 300 bytes and is rejected.
                    byte[] fname = Encoding.UTF8.GetBytes(Path.GetFileName(dialog.FileName));
                    if (fname.Length > 260) //升级文件名最大长度为260
                    {
                        MessageTip.ShowTipCenter(this.GetLangText("msgUpgradeFileNameTooLong"), _window);
                        return;
                    }
                    // The full path is stored, and OnStartUpdate passes it to the service.
                    UpdateFile = dialog.FileName;
                }
            }
            catch (Exception err)
            {
                VSBase.Log.Logger.Exp(err);
            }
        }

        /// <summary>
        /// Acts only when Handle is positive, that is, after a started upgrade that has not yet
        /// succeeded or failed. It passes that handle to StopDownloadRecordFile and re-enables
        /// upgrading.
        /// </summary>
        private void OnWinClose()
        {
            if (Handle > 0)
            {
                DataEntry.Instance.MediaService.StopDownloadRecordFile(Handle);
                IsUpgradingEnable = true;
            }
        }
    }
}
