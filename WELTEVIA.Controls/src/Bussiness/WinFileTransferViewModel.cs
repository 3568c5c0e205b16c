/*
 * Drives the file-transfer window. The user picks a file, and the start command passes it to
 * DeviceFileTransfer, which returns a handle. Progress then arrives through
 * UploadFileToServerEvent on the UI thread, filtered by that handle, and updates the percentage,
 * the text and IsUpgradingEnable. That flag is true while idle and false while a transfer runs.
 * Closing the window stops a started transfer by the same handle.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Input;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Events;
using WELTEVIA.Infrastructure;
using WELTEVIA.Model;
using VSBase;
using VSBase.Log;
using Localization = WELTEVIA.Infrastructure.Localization;
using Helper = VSBase.Helper;

namespace WELTEVIA.Controls.Bussiness
{
    internal class WinFileTransferViewModel : BindableBase
    {
        /// <summary>
        /// Backing field for IsUpgradingEnable.
        /// </summary>
        bool _isUpgradingEnable;

        public WinFileTransferViewModel(Device dev, Window window)
        {
            _window = window;
            Device = dev;

            StartSendCommand = new DelegateCommand(new Action(OnStartSend));
            SelectFileCommand = new DelegateCommand(new Action(OnSelectFile));
            WinCloseCmd = new DelegateCommand(OnWinClose);

            // The subscription is delivered on the UI thread, so bound properties can be set
            // directly. Status 0 means finished: 100% and controls re-enabled. Status 1 means in
            // progress: the reported percentage and controls disabled. Status 2 means failed:
            // progress reset to 0, controls re-enabled, and the localized error code appended.
            // Other statuses are ignored, and exceptions are logged.
            Runtime.EventAggregator.GetEvent<UploadFileToServerEvent>().Subscribe((e) =>
            {
                try
                {
                    // Events for other transfers are dropped; until a start succeeds, Handle is 0,
                    // so only events carrying 0 get through.
                    if (e.UploadHandle != Handle)
                        return;

                    switch (e.Status)
                    {
                        case 0:
                            FileUploadProgress = 100;
                            IsUpgradingEnable = true;
                            FileUploadProgressText = this.GetLangText("strUploadFinished");
                            break;

                        case 1:
                            FileUploadProgress = e.Progress;
                            IsUpgradingEnable = false;
                            // For example, Progress 42 shows the localized "Uploading" word
                            // followed by " 42 % ".
                            FileUploadProgressText = this.GetLangText("Uploading") + " " + e.Progress.ToString() + " % ";
                            break;

                        case 2:
                            FileUploadProgress = 0;
                            IsUpgradingEnable = true;
                            FileUploadProgressText = string.Format("{0}({1})", this.GetLangText("strUploadFailed"),
                                Localization.GetEnumText<ErrorCodePlatform>(e.ErrorCode));
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception exp)
                {
                    Logger.Exp(exp);
                }
            }, ThreadOption.UIThread);

            // Starts enabled so that a file can be chosen and sent.
            IsUpgradingEnable = true;
        }

        public bool IsUpgradingEnable
        {
            get { return _isUpgradingEnable; }
            set
            {
                _isUpgradingEnable = value;
                OnPropertyChanged("IsUpgradingEnable");
            }
        }

        public ICommand StartSendCommand { get; set; }

        public ICommand SelectFileCommand { get; set; }

        public ICommand WinCloseCmd { get; set; }

        Window _window;

        Device _device;

        /// <summary>
        /// 当前选择的设备
        /// </summary>
        public Device Device
        {
            get { return _device; }
            set
            {
                _device = value;
                OnPropertyChanged("Device");
                // A null device gives an empty title; otherwise, for vehicle name V1 and device
                // number 7, the title is the localized label followed by "  V1(7)".
                this.Title = value == null ? "" : string.Format("".GetLangText("strFileTransfer") + "  {0}({1})", value.Vehicle.Name, value.DeviceNo);
            }
        }

        string _updateFile;
        /// <summary>
        /// 选择需要传输的文件
        /// </summary>
        public string UpdateFile
        {
            get { return _updateFile; }
            set
            {
                _updateFile = value;
                OnPropertyChanged("UpdateFile");
            }
        }

        int _UpdateProgress;
        /// <summary>
        /// 升级进度
        /// </summary>
        public int UpdateProgress
        {
            get { return _UpdateProgress; }
            set
            {
                _UpdateProgress = value;
                OnPropertyChanged("UpdateProgress");
            }
        }

        string _progressText;
        /// <summary>
        /// 进度文字提醒
        /// </summary>
        public string ProgressText
        {
            get { return _progressText; }
            set
            {
                _progressText = value;
                OnPropertyChanged("ProgressText");
            }
        }

        string _FileUploadProgressText;
        /// <summary>
        /// 文件上传进度文字描述
        /// </summary>
        public string FileUploadProgressText
        {
            get { return _FileUploadProgressText; }
            set
            {
                _FileUploadProgressText = value;
                OnPropertyChanged("FileUploadProgressText");
            }
        }

        double _FileUploadProgress;
        /// <summary>
        /// 文件上传进度(%)
        /// </summary>
        public double FileUploadProgress
        {
            get { return _FileUploadProgress; }
            set
            {
                _FileUploadProgress = value;
                OnPropertyChanged("FileUploadProgress");
            }
        }

        string _deviceUpdate;
        public string Title
        {
            get { return _deviceUpdate; }
            set
            {
                _deviceUpdate = value;
                OnPropertyChanged("DeviceUpdate");
            }
        }

        /// <summary>
        /// 文件传输接口回传的标识，用于停止传输
        /// </summary>
        public int Handle { get; set; }

        /// <summary>
        /// 开始传输
        /// </summary>
        private void OnStartSend()
        {
            try
            {
                // Three checks come before any service call: a file must be chosen, its path must
                // contain no Chinese characters, and the device must not be Offline. Each failure
                // shows a timed tip and returns.
                if (string.IsNullOrWhiteSpace(UpdateFile))
                {
                    ScreenTips.ShowTimingTip(this.GetLangText("msgNoFileSelected"));
                    return;
                }

                if (Helper.HasChinese(UpdateFile))
                {
                    ScreenTips.ShowTimingTip(this.GetLangText("strHasChinese"));
                    return;
                }

                if (Device.State == WELTEVIA.Fenrolia.DeviceStates.Offline)
                {
                    ScreenTips.ShowTimingTip(this.GetLangText("msgDeviceOffline"));
                    return;
                }
                // handle starts at -1. On failure, only the failure text is shown and controls
                // stay enabled. On success, the handle is stored for event filtering and for
                // stopping on close, and controls are disabled until a status event re-enables
                // them.
                int handle = -1;
                bool fileTransferCmd = DataEntry.Instance.DataService.DeviceFileTransfer(out handle, _device, UpdateFile, false);
                if (!fileTransferCmd)
                {
                    FileUploadProgressText = this.GetLangText("strUploadFailed");
                    IsUpgradingEnable = true;
                }
                else
                {
                    Handle = handle;
                    IsUpgradingEnable = false;
                }
            }
            catch (Exception exp)
            {
                Logger.Exp(exp);
            }
        }

        /// <summary>
        /// 选择文件
        /// </summary>
        private void OnSelectFile()
        {
            try
            {
                var open = new System.Windows.Forms.OpenFileDialog();
                // Only .tar, .pcm and .alg files are offered.
                open.Filter = "TAR,PCM,ALG|*.tar;*.pcm;*.alg";
                if (open.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The limit counts UTF-8 bytes of the file name alone, without the folder, so
                    // a name of 100 three-byte characters is 300 bytes and is rejected even though
                    // it has only 100 characters.
                    byte[] fileNameBytes = Encoding.UTF8.GetBytes(Path.GetFileName(open.FileName));
                    if (fileNameBytes.Length > 260)
                    {
                        MessageTip.ShowTipCenter(this.GetLangText("msgUpgradeFileNameTooLong"), _window);
                        return;
                    }
                    UpdateFile = open.FileName;
                }
            }
            catch (Exception exp)
            {
                Logger.Exp(exp);
            }
        }

        /// <summary>
        /// 传输窗口关闭，停止传输
        /// </summary>
        private void OnWinClose()
        {
            // Only a positive handle, which is set only after a successful start, leads to a stop
            // call; Handle is not reset afterwards.
            if (Handle > 0)
            {
                DataEntry.Instance.MediaService.StopDownloadRecordFile(Handle);
                IsUpgradingEnable = false;
            }
        }
    }
}
