/*
 * Shows a list of recorded files. The host calls ShowRecordInfo with RecordInfo values, the view
 * model rebuilds its Records collection, and each RecordItem turns one RecordInfo into localized
 * display strings. The control's DataContext is its own UCRecordListViewModel, so XAML bindings
 * read Records from it. Playing and downloading do no media work here: a RecordItem only publishes
 * an event on the shared Runtime.EventAggregator carrying its RecordInfo. A double-click on a row
 * runs the same play path as PlayCommand.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Prism.Commands;
using Prism.Mvvm;
using WELTEVIA.Controls.Events;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.Events;
using VSBase;
using Log = VSBase.Log;
using Localization = WELTEVIA.Infrastructure.Localization;
using Helper = VSBase.Helper;

namespace WELTEVIA.Controls
{
    /// <summary>
    /// UCRecordList.xaml 的交互逻辑
    /// </summary>
    public partial class UCRecordList : UserControl
    {
        public UCRecordList()
        {
            InitializeComponent();
            // Creating the view model here makes it the DataContext, so Records exists before any
            // ShowRecordInfo call.
            ViewModel = new UCRecordListViewModel();
        }

        internal UCRecordListViewModel ViewModel
        {
            // Returns null if DataContext has been replaced with an object of another type, and
            // ShowRecordInfo would then fail with a null reference.
            get { return DataContext as UCRecordListViewModel; }
            set { DataContext = value; }
        }

        private void ListViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Any failure here, such as a sender that is not a ListViewItem or a row whose
                // DataContext is not a RecordItem, ends in the catch and is only logged.
                RecordItem item = (sender as ListViewItem).DataContext as RecordItem;
                item.PlayCommand.Execute(null);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        public void ShowRecordInfo(IEnumerable<RecordInfo> recordInfos)
        {
            // Replaces the whole list rather than appending to it.
            ViewModel.Init(recordInfos);
        }
    }

    public class UCRecordListViewModel : BindableBase
    {
        public UCRecordListViewModel()
        {

        }

        private ObservableCollection<RecordItem> _records = new ObservableCollection<RecordItem>();
        /// <summary>
        /// Assigning a new collection raises a property change so bindings pick it up; Init instead
        /// mutates the existing collection, which notifies through its own collection-changed
        /// events.
        /// </summary>
        public ObservableCollection<RecordItem> Records
        {
            get { return _records; }
            set
            {
                _records = value;
                OnPropertyChanged("Records");
            }
        }

        internal void Init(IEnumerable<RecordInfo> records)
        {
            try
            {
                // Clearing first makes each call a full replace. If building an item throws
                // partway, the list keeps only the items added before it. A null sequence leaves
                // the list empty.
                Records.Clear();
                string t_channel = Localization.GetLanguageText("strChannel");
                foreach (var item in records)
                {
                    Records.Add(new RecordItem(item));
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
    }

    public class RecordItem : BindableBase
    {
        /// <summary>
        /// For a null rd, only the two commands are created and every display string stays null.
        /// </summary>
        public RecordItem(RecordInfo rd)
        {
            if (rd != null)
            {
                try
                {
                    string t_channel = Localization.GetLanguageText("strChannel");
                    string recordTimer = Localization.GetLanguageText(Helper.GetEnumDesc(RecordType.Normal));
                    string recordAlarm = Localization.GetLanguageText(Helper.GetEnumDesc(RecordType.Alarm));
                    // Assignments run in order, so if a later line throws, the properties set
                    // before it keep their values and the rest stay null.
                    RecordInfo = rd;
                    FilePath = rd.FilePath;
                    FileStatus = rd.RecordType == RecordType.Alarm ? recordAlarm : recordTimer;
                    AlarmTypeString = rd.AlarmType == EventType.None ? "" : "".GetLangText("EventType_" + rd.AlarmType.ToString());
                    // Divides by 1024 twice and keeps one decimal, so a FileLenght of 5,242,880
                    // becomes "5.0".
                    Size = (rd.FileLenght / 1024.0 / 1024.0).ToString("0.0");
                    // ChannelNum is shown one-based, so 0 prints as 1. The name comes from the
                    // device with the same DeviceNo, and the null-conditional lookups leave empty
                    // parentheses when the device or channel is not found.
                    Channel = t_channel + (rd.ChannelNum + 1) + "(" + WELTEVIA.DataCore.DataEntry.Instance.GetAll<WELTEVIA.Model.Device>().FirstOrDefault(d => d.DeviceNo == rd.DeviceNo)?.Channels.FirstOrDefault(d => d.Number == rd.ChannelNum)?.Name + ")";
                    // Year, month and day are unpadded while times use HH:mm:ss, so month 3 prints
                    // as 3. Only the time part of rd.End is shown, not its date.
                    Time = string.Format("{0}-{1}-{2} {3}-{4}", rd.Begin.Year, rd.Begin.Month, rd.Begin.Day, rd.Begin.ToString("HH:mm:ss"), rd.End.ToString("HH:mm:ss"));
                    FileType = this.GetLangText(Helper.GetEnumDesc(rd.QueryType));
                }
                catch (Exception ex)
                {
                    Log.Logger.Exp(ex);
                }
            }

            // Created outside the try, so both commands exist even for a null or failing record.
            DownloadCommand = new DelegateCommand(OnDownload);
            PlayCommand = new DelegateCommand(OnPlay);
        }

        public ICommand DownloadCommand { get; private set; }
        public ICommand PlayCommand { get; private set; }

        private RecordInfo _recordInfo;
        public RecordInfo RecordInfo
        {
            get { return _recordInfo; }
            set
            {
                _recordInfo = value;
                OnPropertyChanged("RecordInfo");
            }
        }

        private string _time;
        public string Time
        {
            get { return _time; }
            set
            {
                _time = value;
                OnPropertyChanged("Time");
            }
        }

        private string _size;
        public string Size
        {
            get { return _size; }
            set
            {
                _size = value;
                OnPropertyChanged("Size");
            }
        }

        private string _file;
        public string FilePath
        {
            get { return _file; }
            set
            {
                _file = value;
                OnPropertyChanged("FilePath");
            }
        }

        private string _alarmTypeString;
        public string AlarmTypeString
        {
            get { return _alarmTypeString; }
            set
            {
                _alarmTypeString = value;
                OnPropertyChanged("AlarmTypeString");
            }
        }

        private string _fileStatus;
        public string FileStatus
        {
            get { return _fileStatus; }
            set
            {
                _fileStatus = value;
                OnPropertyChanged("FileStatus");
            }
        }

        private string _fileType;
        public string FileType
        {
            get { return _fileType; }
            set
            {
                _fileType = value;
                OnPropertyChanged("FileType");
            }
        }

        private string _channel;
        public string Channel
        {
            get { return _channel; }
            set
            {
                _channel = value;
                OnPropertyChanged("Channel");
            }
        }

        public void OnDownload()
        {
            try
            {
                // Queues exactly one download task for this record with Start set to true.
                Runtime.EventAggregator.GetEvent<AddDownloadTaskEvent>().Publish(new AddDownloadTaskEventArgs()
                {
                    Taskes = new List<WELTEVIA.Infrastructure.Services.DownloadTask>() { new WELTEVIA.Infrastructure.Services.DownloadTask() { RecordInfo = RecordInfo } },
                    Start = true
                });
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        private void OnPlay()
        {
            try
            {
                // Publishes the play request with this record; the double-click handler in
                // UCRecordList reaches here through PlayCommand.
                Runtime.EventAggregator.GetEvent<RecordFileListRequestPlayEvent>().Publish(new RecordFileListRequestPlayEventArgs()
                {
                    RecordInfo = RecordInfo
                });
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
    }
}
