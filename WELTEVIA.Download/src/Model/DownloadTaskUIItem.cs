/*
 * Wraps a download task as one list row and raises change notification for each property. When a
 * task that has record info is assigned, it also derives a display string for the recorded time
 * span.
 */
using Prism.Mvvm;
using WELTEVIA.Infrastructure.Services;

namespace WELTEVIA.Download.Model
{
    class DownloadTaskUIItem : BindableBase
    {
        DownloadTask _task;

        public DownloadTask Task { get { return _task; } set { _task = value; OnPropertyChanged("Task");
                // If the new task is null or lacks record info, the earlier FileTimeLenghtInfo is
                // left as it was rather than cleared.
                if (value != null&&value.RecordInfo!=null)
                {
                    // The opening parenthesis is inside the begin format and the closing one is in
                    // the composite string. The text therefore shows the begin date, then both
                    // times inside one pair of parentheses, joined by a hyphen.
                    FileTimeLenghtInfo = string.Format("{0}-{1})", value.DownloadBegin.ToString("yyyy-MM-dd (HH:mm:ss"), value.DownloadEnd.ToString("HH:mm:ss"));
                }
            }
        }
        string _recordTime;
        public string RecordTime
        {
            get { return _recordTime; }
            set { _recordTime = value; OnPropertyChanged("RecordTime"); }
        }

        string _recordLenght;
        public string RecordLenght
        {
            get { return _recordLenght; }
            set { _recordLenght = value; OnPropertyChanged("RecordLenght"); }
        }

        string _fileTimeLenghtInfo;
        public string FileTimeLenghtInfo
        {
            get { return _fileTimeLenghtInfo; }
            set
            {
                _fileTimeLenghtInfo = value;
                OnPropertyChanged("FileTimeLenghtInfo");
            }
        }
        /// <summary>
        /// Nullable, so a three-state check box can bind to it. The view model counts a row as
        /// checked only when this is true.
        /// </summary>
        bool? _isChecked = false;
        public bool? IsChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; OnPropertyChanged("IsChecked"); }
        }
        bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value; OnPropertyChanged("IsSelected");
            }
        }
    }
}
