/*
 * Sets up a download of type RecordGps for a recorded time span, written to a .csv file. The
 * code-behind creates its view model directly and closes its host window from a button. Navigation
 * supplies the device, the records and the begin and end times, from which a default file name and
 * the configured export folder are filled in. OkCommand turns these into one download task,
 * publishes it through AddDownloadTaskEvent and closes the view, while choosing a folder also
 * writes it back to the shared export-path setting.
 */
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using WELTEVIA.Fenrolia.Media;
using static WELTEVIA.Infrastructure.Runtime;
using WELTEVIA.Infrastructure.Services;

namespace WELTEVIA.Controls.Video
{
    [Export("UCVideoSectionsGpsDownload")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UCVideoSectionsGpsDownload
    {
        public UCVideoSectionsGpsDownload()
        {
            InitializeComponent();
            // The view model is created directly here rather than imported through MEF.
            this.DataContext = new UCVideoSectionsGpsDownloadViewModel();
        }

        private void ButtonEx_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Closes only when this control sits directly inside a Window; in any other host the
            // click does nothing.
            if (this.Parent is System.Windows.Window window)
            {
                window.Close();
            }
        }
    }

    [Export]
    public class UCVideoSectionsGpsDownloadViewModel : ViewBindableBase
    {
        #region Constructor

        public UCVideoSectionsGpsDownloadViewModel()
        {
            OkCommand = new DelegateCommand(Download);
            SelectedFolderCommand = new DelegateCommand(OnBrowseFolder);
        }

        #endregion Constructor

        #region Commands

        public System.Windows.Input.ICommand OkCommand { get; set; }

        public System.Windows.Input.ICommand SelectedFolderCommand { get; set; }

        #endregion Commands

        #region Methods

        /// <summary>
        /// Convert.ToDateTime turns a null begin or end into DateTime.MinValue, and the file path
        /// is StorePath combined with FileName plus ".csv".
        /// </summary>
        public void Download()
        {
            try
            {
                List<DownloadTask> taskes = new List<DownloadTask>();
                taskes.Add(new DownloadTask
                {
                    DownloadBegin = Convert.ToDateTime(DateTimeBegin),
                    DownloadEnd = Convert.ToDateTime(DateTimeEnd),
                    StoreFile = System.IO.Path.Combine(StorePath, FileName + ".csv"),
                    DownloadTaskType = DownloadTaskType.RecordGps,
                    Device = _device,
                    RecordInfo = CurRecordInfo
                });

                Infrastructure.Runtime.EventAggregator.GetEvent<Infrastructure.Events.AddDownloadTaskEvent>()
                    .Publish(new Infrastructure.Events.AddDownloadTaskEventArgs
                    {
                        Taskes = taskes,
                        Start = true
                    });
                // The view closes only after the event is published; a failure is logged and
                // leaves the view open.
                CloseView();
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        private void OnBrowseFolder()
        {
            // A backslash is appended to whatever folder is chosen, and through the setter the
            // choice also becomes the configured RecordExportPath.
            StorePath = VSBase.Helper.SelectedFolder() + "\\";
        }

        #endregion Methods

        private RecordInfo CurRecordInfo { get; set; }

        private WELTEVIA.Model.Device _device;

        private DateTime? _dateTime;

        private List<System.Windows.Visibility> _chs;

        /// <summary>
        /// Only the first record of the list is kept, and the device is required because its
        /// DeviceNo starts the file name.
        /// </summary>
        public override void OnNavigatedTo(Prism.Regions.NavigationContext navigationContext)
        {
            try
            {
                _device = navigationContext.Parameters["device"] as WELTEVIA.Model.Device;
                _dateTime = navigationContext.Parameters["DateTime"] as DateTime?;
                DateTimeBegin = navigationContext.Parameters["BeginDateTime"] as DateTime?;
                DateTimeEnd = navigationContext.Parameters["EndDateTime"] as DateTime?;
                var Records = navigationContext.Parameters["records"] as List<RecordInfo>;
                CurRecordInfo = Records[0];
                // The file name pattern is DeviceNo_begin_end with yyyyMMddHHmmss stamps; a null
                // begin leaves an empty part, giving DeviceNo__ followed by the end stamp.
                FileName = _device.DeviceNo + "_" + DateTimeBegin?.ToString("yyyyMMddHHmmss") + "_" + DateTimeEnd?.ToString("yyyyMMddHHmmss");
                StorePath = WELTEVIA.Infrastructure.LocalParam.LocalParamManager.Config.Video.RecordExportPath;
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        private string _storePath;

        public string StorePath
        {
            get
            {
                return _storePath;
            }
            set
            {
                // SetProperty returns true only when the value actually changes, so only a new
                // path is written into the shared configuration.
                if (SetProperty(ref _storePath, value))
                {
                    WELTEVIA.Infrastructure.LocalParam.LocalParamManager.Config.Video.RecordExportPath = value;
                }
            }
        }

        private DateTime? _dtBegin;

        public DateTime? DateTimeBegin
        {
            get
            {
                return _dtBegin;
            }
            set
            {
                _dtBegin = value;
                OnPropertyChanged("DateTimeBegin");
            }
        }

        private DateTime? _dtEnd;

        public DateTime? DateTimeEnd
        {
            get
            {
                return _dtEnd;
            }
            set
            {
                _dtEnd = value;
                OnPropertyChanged("DateTimeEnd");
            }
        }

        private string _fileName;

        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
                OnPropertyChanged("FileName");
            }
        }
    }
}
