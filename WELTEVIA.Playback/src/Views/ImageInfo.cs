/*
 * Wraps one RecordInfo search result as a bindable list item for playback. The constructor builds
 * a display name, picks a vector icon by query type, asks the data service for the file URL, loads
 * a placeholder download image and wires the four commands. OnDownload opens a device dialog whose
 * callback swaps ImageDownloaded for the image at FileURL, and OnSave writes that image as a JPEG
 * into a folder the user picks. OnDownloadLog builds a target path, stores a DownloadTask and
 * publishes it to start the download. The DownloadTask setter tracks the task's Progress to switch
 * the download and browse buttons, and OnBrowseFile hands the stored file to
 * VSBase.Helper.ExploreFile once it exists.
 */
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.Events;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Infrastructure.Services;

namespace WELTEVIA.Playback.Views
{
    class ImageInfo : BindableBase
    {
        public ImageInfo(RecordInfo ri)
        {
            _recordInfo = ri;
            // A null record leaves Name, FileTypeIcon, FileURL and FileName unset, and OnDownload
            // later returns early for it.
            if (ri != null)
            {
                // For device "D01" on channel 2, the name is "D01/CH2/" followed by Begin
                // formatted under the configured culture, then a trailing space.
                this.Name = String.Format("{0}/CH{1}/{2} ",
                    ri.DeviceNo,
                    ri.ChannelNum,
                         ri.Begin.ToString(new CultureInfo(VSBase.Localization.CulturesHelper.Cultures))
                    );
                // Any other query type leaves FileTypeIcon null.
                if (ri.QueryType == PlaybackQueryType.Image)
                {
                    this.FileTypeIcon = Icons.GetVectorIcon("icon_picture");
                }
                else if (ri.QueryType == PlaybackQueryType.DeviceLog)
                {
                    this.FileTypeIcon = Icons.GetVectorIcon("icon_log");
                }
                else if (ri.QueryType == PlaybackQueryType.Audio)
                {
                    this.FileTypeIcon = Icons.GetVectorIcon("icon_wav");
                }
                // OnDownload later parses this value as an absolute Uri, so it must be in absolute
                // form for the image to load.
                this.FileURL = WELTEVIA.DataCore.DataEntry.Instance.DataService.DownLoadImage(ri.FilePath, ri.DeviceNo, ri.Size, ri.Type);
                FileName = ri.FileNameLocal;
            }

            // The path is resolved against the application base directory rather than the working
            // directory. ImageDownloaded shows this placeholder until OnDownload's dialog callback
            // replaces it.
            string downloadPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "img", "md-download.png");
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.UriSource = new Uri(downloadPath, UriKind.Absolute);
            image.EndInit();
            this.ImageDownloaded = image;
            DownloadCommand = new DelegateCommand<object>(OnDownload);
            this.DownloadLogCommand = new DelegateCommand<object>(OnDownloadLog);
            this.BrowseFileCommand = new DelegateCommand<object>(OnBrowseFile);

            this.SaveCommand = new DelegateCommand<object>(OnSave);
        }
        private RecordInfo _recordInfo;
        private DownloadTask _downloadTask;
        private int _progress;
        private VisualBrush _fileTypeIcon;
        private ImageSource _ImageDownloaded;
        /// <summary>
        /// The image and browse button start Collapsed, while _DownFileBtnVisibility and
        /// _FileTypeIconVisible start at the enum default, Visible.
        /// </summary>
        private Visibility _ImageDownloadedVisible = Visibility.Collapsed;
        private Visibility _FileTypeIconVisible;
        private string _name;
        private bool _isDownloadEnable = true;
        private Visibility _DownFileBtnVisibility;
        private Visibility _BrowseFileBtnVisibility = Visibility.Collapsed;
        private string _filename;
        private string _fileurl;
        public DownloadTask DownloadTask
        {
            get
            {
                return this._downloadTask;
            }
            set
            {
                this._downloadTask = value;
                this.OnPropertyChanged(nameof(DownloadTask));
                // Every non-null assignment attaches a new handler to that task, and the setter
                // never detaches handlers from a task it replaces.
                if (value != null)
                    value.PropertyChanged += (s, e) =>
                    {
                        if (e.PropertyName == nameof(DownloadTask.Progress))
                        {
                            // The update is posted through VSBase.AppDispatcher so that bound
                            // properties change on that dispatcher. The lambda reads the current
                            // DownloadTask property, not the event sender.
                            VSBase.AppDispatcher.BeginInvoke(new Action(() =>
                            {
                                this.Progress = DownloadTask.Progress;

                                // Both switches only go one way. Progress 1 hides the download
                                // button and 100 shows the browse button, and a later lower value
                                // restores neither.
                                if (this.Progress > 0)
                                {
                                    DownFileBtnVisibility = Visibility.Collapsed;
                                }
                                
                                if (this.Progress >= 100)
                                {
                                    BrowseFileBtnVisibility = Visibility.Visible;
                                }
                            }));
                        }
                    };
            }
        }

        public int Progress
        {
            get
            {
                return this._progress;
            }
            set
            {
                this._progress = value;
                this.OnPropertyChanged(nameof(Progress));
            }
        }


        public VisualBrush FileTypeIcon
        {
            get
            {
                return _fileTypeIcon;
            }

            set
            {
                _fileTypeIcon = value;
                OnPropertyChanged(nameof(FileTypeIcon));
            }
        }

        public ImageSource ImageDownloaded
        {
            get
            {
                return _ImageDownloaded;
            }

            set
            {
                _ImageDownloaded = value;
                OnPropertyChanged(nameof(ImageDownloaded));
            }
        }
        public Visibility FileTypeIconVisible
        {
            get
            {
                return _FileTypeIconVisible;
            }

            set
            {
                _FileTypeIconVisible = value;
                OnPropertyChanged(nameof(FileTypeIconVisible));
            }
        }

        public Visibility ImageDownloadedVisible
        {
            get
            {
                return _ImageDownloadedVisible;
            }

            set
            {
                _ImageDownloadedVisible = value;
                OnPropertyChanged(nameof(ImageDownloadedVisible));
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public ICommand SaveCommand { get; set; }

        public ICommand DownloadCommand { get; set; }
        public ICommand DownloadLogCommand { get; set; }
        public ICommand BrowseFileCommand { get; set; }

        public bool IsDownloadEnable
        {
            get
            {
                return _isDownloadEnable;
            }

            set
            {
                _isDownloadEnable = value;
                OnPropertyChanged(nameof(IsDownloadEnable));
            }
        }

        public Visibility DownFileBtnVisibility
        {
            get
            {
                return _DownFileBtnVisibility;
            }

            set
            {
                _DownFileBtnVisibility = value;
                OnPropertyChanged(nameof(DownFileBtnVisibility));
            }
        }

        public Visibility BrowseFileBtnVisibility
        {
            get
            {
                return _BrowseFileBtnVisibility;
            }

            set
            {
                _BrowseFileBtnVisibility = value;
                OnPropertyChanged(nameof(BrowseFileBtnVisibility));
            }
        }

        public string FileName
        {
            get
            {
                return _filename;
            }

            set
            {
                _filename = value;
                OnPropertyChanged(nameof(FileName));
            }
        }
        public string FileURL
        {
            get
            {
                return _fileurl;
            }

            set
            {
                _fileurl = value;
                OnPropertyChanged(nameof(FileURL));
            }
        }
        /// <summary>
        /// Asks for a folder with the WinForms picker and writes ImageDownloaded there, using only
        /// the last path segment of FileName. The content is always JPEG-encoded whatever that
        /// name's extension, and FileMode.Create overwrites an existing file. A cancelled dialog
        /// writes nothing, and a failed cast or write is logged.
        /// </summary>
        void OnSave(object obj)
        {
            try
            {
                var fbd = new System.Windows.Forms.FolderBrowserDialog();
                System.Windows.Forms.DialogResult result = fbd.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    using (FileStream stream = new FileStream(System.IO.Path.Combine(fbd.SelectedPath, Path.GetFileName(FileName)), System.IO.FileMode.Create))
                    {
                        var encoder = new JpegBitmapEncoder { QualityLevel = 80 }; //低质量保存图片
                        encoder.Frames.Add(BitmapFrame.Create((BitmapSource)this.ImageDownloaded));
                        encoder.Save(stream);
                        stream.Flush();
                    }
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }

        }
        /// <summary>
        /// Runs only while no task exists, so later clicks do nothing once a download has been
        /// queued. A device that isn't found makes the DeviceNo access throw, and the exception is
        /// logged.
        /// </summary>
        void OnDownloadLog(object obj)
        {
            try
            {
                var device = WELTEVIA.DataCore.DataEntry.Instance.GetModel<WELTEVIA.Model.Device>(
                    (d) => { return d.DeviceNo == _recordInfo.DeviceNo; });
                if (this.DownloadTask == null)
                {
                    // With DownloadPath "D:\dl\" and device "D01", this gives
                    // "D:\dl\D01\D01_<Begin as yyyyMMddHHmmss>_<32 hex digits>.log". Image gives
                    // .jpg, DeviceLog gives .log and every other type gives .wav. The GUID keeps
                    // names from colliding for the same start time.
                    String storageFile = String.Format("{0}\\{4}\\{1}_{2}{3}",
                        WELTEVIA.Infrastructure.LocalParam.LocalParamManager.Config.Video.DownloadPath.TrimEnd('\\'),
                        device.DeviceNo,
                        _recordInfo.Begin.ToString("yyyyMMddHHmmss") + "_" + Guid.NewGuid().ToString("N"),
                        _recordInfo.QueryType == PlaybackQueryType.Image ? ".jpg" :
                        (_recordInfo.QueryType == PlaybackQueryType.DeviceLog ? ".log" : ".wav"),
                        device.DeviceNo
                        );
                    DownloadTask taskInfo = new DownloadTask()
                    {
                        RecordInfo = _recordInfo,
                        StoreFile = storageFile

                    };
                    // Assigning through the property rather than the field attaches the Progress
                    // handler before the task is published, so early progress updates are not
                    // missed.
                    this.DownloadTask = taskInfo;
                    // Start = true asks the receiver to begin the task immediately instead of only
                    // adding it.
                    WELTEVIA.Infrastructure.Runtime.EventAggregator.GetEvent<AddDownloadTaskEvent>().Publish(new AddDownloadTaskEventArgs()
                    {
                        Taskes = new System.Collections.Generic.List<DownloadTask>() { _downloadTask },
                        Start = true
                    });
                }

            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }

        }
        /// <summary>
        /// Looks up the record's device in DataService.Devices and passes it to UCFlow.OpenDialog.
        /// The callback reloads ImageDownloaded from FileURL, replacing the placeholder.
        /// </summary>
        void OnDownload(object obj)
        {
            try
            {
                if (_recordInfo == null)
                {
                    return;
                }
                WELTEVIA.Controls.Bussiness.UCFlow.OpenDialog(DataCore.DataEntry.Instance.DataService.Devices.Find((d) => { return d.DeviceNo == _recordInfo.DeviceNo; }),
                  () =>
                  {
                      BitmapImage image = new BitmapImage();
                      image.BeginInit();
                      image.UriSource = new Uri(FileURL, UriKind.Absolute);
                      image.EndInit();
                      this.ImageDownloaded = image;

                  }, null);
            }
            catch (Exception ex)
            {

                VSBase.Log.Logger.Exp(ex);
            }

        }

        /// <summary>
        /// Uses the command parameter, not this instance, so the binding must pass an ImageInfo. A
        /// null DownloadTask on it throws, and the exception is logged. A file that doesn't exist
        /// yet is silently ignored.
        /// </summary>
        void OnBrowseFile(object obj)
        {
            try
            {
                ImageInfo info = obj as ImageInfo;
                if (info != null && File.Exists(info.DownloadTask.StoreFile))
                {
                    VSBase.Helper.ExploreFile(info.DownloadTask.StoreFile);
                }
            }
            catch (Exception ex)
            {

                VSBase.Log.Logger.Exp(ex);
            }
        }
    }
}
