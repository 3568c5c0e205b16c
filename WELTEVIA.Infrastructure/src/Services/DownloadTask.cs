/*
 * Bindable model of one video download job that ties a device recording to a local store file and
 * exposes progress and state texts for the UI. Device is excluded from JSON. The requested time
 * window defaults to the record's own begin and end, and RecordSize scales the record's file
 * length by the share of the record the window covers. The Progress and IsDownloading setters also
 * update ProgressDesc and DownLoadingTxt.
 */
using Prism.Mvvm;
using System;
using System.IO;
using System.Windows;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Model;
using Newtonsoft.Json;

namespace WELTEVIA.Infrastructure.Services
{
    public class DownloadTask : BindableBase
    {
        private RecordInfo _recordInfo;
        private DateTime _downloadBegin = DateTime.MinValue;
        private DateTime _downloadEnd = DateTime.MinValue;
        private string _storeFile;
        private int _progress;
        private string _progressDesc;
        private bool _isDownloading;
        /// <summary>
        /// -1 here and below marks that no finished position or cached length has been recorded
        /// yet; neither setter raises change notification.
        /// </summary>
        private int _minSecondsFinished=-1;
        private int _lenFinished = -1;
        private string downloingTxt;

        /// <summary>
        /// Each new task gets a fresh GUID. When Newtonsoft.Json rebuilds a task it calls this
        /// constructor and then sets GUID from the saved value, so the identity survives a round
        /// trip.
        /// </summary>
        public DownloadTask()
        {
            GUID = Guid.NewGuid().ToString();
        }

        public string GUID { get; set; }

        /// <summary>
        /// Not serialized, so a deserialized task has no Device until one is assigned.
        /// </summary>
        [JsonIgnore]
        public Device Device { get; set; }

        public DownloadTaskType DownloadTaskType { get; set; }

        public int DownType { get; set; }

        public int DownloadHandle { get; set; }

        public RecordInfo RecordInfo { get { return _recordInfo; } set { _recordInfo = value; this.OnPropertyChanged("RecordInfo"); } }

        /// <summary>
        /// DateTime.MinValue means unset. The first read that has a RecordInfo copies
        /// RecordInfo.Begin and keeps it, so later RecordInfo changes do not move the window.
        /// Neither setter raises PropertyChanged.
        /// </summary>
        public DateTime DownloadBegin
        {
            get
            {
                if (_downloadBegin == DateTime.MinValue && RecordInfo != null)
                {
                    _downloadBegin = RecordInfo.Begin;
                }
                return _downloadBegin;
            }
            set
            {
                _downloadBegin = value;
            }
        }

        public DateTime DownloadEnd
        {
            get
            {
                if (_downloadEnd == DateTime.MinValue && RecordInfo != null)
                {
                    _downloadEnd = RecordInfo.End;
                }
                return _downloadEnd;
            }
            set
            {
                _downloadEnd = value;
            }
        }

        public string FileName
        {
            get
            {
                // Null when no store file is set, since Path.GetFileName returns null for null.
                return Path.GetFileName(_storeFile);
            }
        }

        /// <summary>
        /// Strikes the file through when neither the final file nor a cache file at 100% progress
        /// exists. The value is computed on every read, and no change notification is raised for
        /// it.
        /// </summary>
        public TextDecorationCollection FileStatu
        {
            get
            {
                if (File.Exists(StoreFile + ".cache") && Progress == 100)
                {
                    return null;
                }
                else if(File.Exists(StoreFile))
                {
                    return null;
                }
                return TextDecorations.Strikethrough;
            }
        }
        public string StoreFile { get { return _storeFile; } set { _storeFile = value; this.OnPropertyChanged("StoreFile"); } }

        //已完成下载的最小录象秒数位置
        public int MinSecondsFinished { get { return _minSecondsFinished; } set { _minSecondsFinished = value; } }

        //已完成下载的缓存文件长度
        public int LenFinished { get { return _lenFinished; } set { _lenFinished = value; } }

        /// <summary>
        /// Values outside 0 to 100 are silently ignored. An accepted value also sets ProgressDesc,
        /// so 42 becomes "42%".
        /// </summary>
        public int Progress
        {
            get
            {
                return _progress;
            }
            set
            {
                if(value<0||value>100)
                {
                    return;
                }
                _progress = value;
                this.OnPropertyChanged("Progress");
                Console.WriteLine(string.Format("Progress {0}", Progress));
                ProgressDesc = value.ToString() + "%";
            }
        }

        public string ProgressDesc
        {
            get
            {
                return _progressDesc;
            }
            set
            {
                _progressDesc = value;
                this.OnPropertyChanged("ProgressDesc");
            }
        }

        /// <summary>
        /// Switching the flag also sets DownLoadingTxt to the localized downloading or paused text.
        /// </summary>
        public bool IsDownloading { get { return _isDownloading; } set { _isDownloading = value; this.OnPropertyChanged("IsDownloading");
                if(value)
                {
                    DownLoadingTxt = "".GetLangText("strDownloading");
                }
                else
                {
                    DownLoadingTxt = "".GetLangText("strPause");
                }
            } }

        public string DownLoadingTxt { get { return downloingTxt; } set {
                downloingTxt = value; this.OnPropertyChanged("DownLoadingTxt"); } }

        /// <summary>
        /// Estimated size of the chosen window: the record's FileLenght times the window's share of
        /// the record's duration. For a 600-second record of length 60,000,000 and a 150-second
        /// window, the rate is 0.25, giving 15,000,000. Without a RecordInfo it is 0.
        /// </summary>
        public double RecordSize
        {
            get
            {
                if (RecordInfo == null)
                {
                    return 0;
                }
                double cutDur_Rate = (DownloadEnd - DownloadBegin).TotalSeconds / ((RecordInfo.End - RecordInfo.Begin).TotalSeconds);
                return RecordInfo.FileLenght * cutDur_Rate;
            }
        }
    }
}
