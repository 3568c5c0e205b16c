/*
 * Turns a list of record segments and a set of per-channel check boxes into download tasks for a
 * dialog. OnNavigatedTo fills Items from the "records" navigation parameter, sets a one-day window
 * from the "DateTime" parameter, loads the export path from local config and makes one check box
 * visible per device channel, up to twelve. Download, bound through OkCommand, puts the first
 * segment's date together with the chosen start and end times of day. It builds one HostDisk task
 * for each checked channel that has a segment, publishes the tasks on the event aggregator and
 * calls CloseView. StorePath writes itself back to config on every change, and OnBrowseFolder sets
 * it from a folder picker.
 */
using Prism.Regions;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WELTEVIA.Controls.Models;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.Events;
using WELTEVIA.Infrastructure.LocalParam;
using static WELTEVIA.Infrastructure.Runtime;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Model;
using VSBase.Log;
using Localization = WELTEVIA.Infrastructure.Localization;

namespace WELTEVIA.Controls.Video
{
    /// <summary>
    /// UCVideoDownLoadSelect.xaml 交互逻辑
    /// </summary>
    [Export]
    public class UCVideoDownLoadSelectViewModel : ViewBindableBase
    {
        /// <summary>
        /// Gives a default window before any navigation happens: from midnight three months ago to
        /// the last second of today. OnNavigatedTo replaces this window with a single day.
        /// </summary>
        public UCVideoDownLoadSelectViewModel()
        {
            DateTime dt = DateTime.Now;
            dt = dt.Date;
            // Midnight plus 86399 seconds is 23:59:59 on the same day. For example, if it is now
            // 14:30, the end becomes 23:59:59 today.
            DateTimeEnd = dt.AddSeconds(3600 * 24 - 1);

            dt = DateTime.Now;
            // The start is taken back three months first and then cut to midnight, so its time of
            // day is always 00:00:00.
            dt = dt.AddMonths(-3);
            DateTimeBegin = dt.Date;

            // Download takes no parameter, so the command can always execute and carries no
            // argument.
            OkCommand = new DelegateCommand(Download);
        }

        /// <summary>
        /// 确定命令
        /// </summary>
        public ICommand OkCommand { get; set; }

        /// <summary>
        /// Visibility of the check box for the first channel. OnNavigatedTo sets this and the other
        /// CH properties; it is Visible only when the device has at least one channel.
        /// </summary>
        private Visibility _ch1;
        public Visibility CH1
        {
            get { return _ch1; }
            set { _ch1 = value; OnPropertyChanged("CH1"); }
        }
        /// <summary>
        /// Check state of the first channel's box. Download maps CHCheckN to segments whose
        /// ChannelNum is N-1, so this one selects ChannelNum 0.
        /// </summary>
        private bool _chCheck1 = false;
        public bool CHCheck1
        {
            get { return _chCheck1; }
            set { _chCheck1 = value; OnPropertyChanged("CHCheck1"); }
        }
        private Visibility _ch12;
        public Visibility CH12
        {
            get { return _ch12; }
            set { _ch12 = value; OnPropertyChanged("CH12"); }
        }
        private bool _chCheck12 = false;
        public bool CHCheck12
        {
            get { return _chCheck12; }
            set { _chCheck12 = value; OnPropertyChanged("CHCheck12"); }
        }

        private Visibility _ch11;
        public Visibility CH11
        {
            get { return _ch11; }
            set { _ch11 = value; OnPropertyChanged("CH11"); }
        }
        private bool _chCheck11 = false;
        public bool CHCheck11
        {
            get { return _chCheck11; }
            set { _chCheck11 = value; OnPropertyChanged("CHCheck11"); }
        }
        private Visibility _ch10;
        public Visibility CH10
        {
            get { return _ch10; }
            set { _ch10 = value; OnPropertyChanged("CH10"); }
        }
        private bool _chCheck10 = false;
        public bool CHCheck10
        {
            get { return _chCheck10; }
            set { _chCheck10 = value; OnPropertyChanged("CHCheck10"); }
        }
        private Visibility _ch9;
        public Visibility CH9
        {
            get { return _ch9; }
            set { _ch9 = value; OnPropertyChanged("CH9"); }
        }
        private bool _chCheck9 = false;
        public bool CHCheck9
        {
            get { return _chCheck9; }
            set { _chCheck9 = value; OnPropertyChanged("CHCheck9"); }
        }
        private Visibility _ch8;
        public Visibility CH8
        {
            get { return _ch8; }
            set { _ch8 = value; OnPropertyChanged("CH8"); }
        }
        private bool _chCheck8 = false;
        public bool CHCheck8
        {
            get { return _chCheck8; }
            set { _chCheck8 = value; OnPropertyChanged("CHCheck8"); }
        }
        private Visibility _ch7;
        public Visibility CH7
        {
            get { return _ch7; }
            set { _ch7 = value; OnPropertyChanged("CH7"); }
        }
        private bool _chCheck7 = false;
        public bool CHCheck7
        {
            get { return _chCheck7; }
            set { _chCheck7 = value; OnPropertyChanged("CHCheck7"); }
        }
        private Visibility _ch6;
        public Visibility CH6
        {
            get { return _ch6; }
            set { _ch6 = value; OnPropertyChanged("CH6"); }
        }
        private bool _chCheck6 = false;
        public bool CHCheck6
        {
            get { return _chCheck6; }
            set { _chCheck6 = value; OnPropertyChanged("CHCheck6"); }
        }
        private Visibility _ch5;
        public Visibility CH5
        {
            get { return _ch5; }
            set { _ch5 = value; OnPropertyChanged("CH5"); }
        }
        private bool _chCheck5 = false;
        public bool CHCheck5
        {
            get { return _chCheck5; }
            set { _chCheck5 = value; OnPropertyChanged("CHCheck5"); }
        }
        private Visibility _ch4;
        public Visibility CH4
        {
            get { return _ch4; }
            set { _ch4 = value; OnPropertyChanged("CH4"); }
        }
        private bool _chCheck4 = false;
        public bool CHCheck4
        {
            get { return _chCheck4; }
            set { _chCheck4 = value; OnPropertyChanged("CHCheck4"); }
        }
        private Visibility _ch3;
        public Visibility CH3
        {
            get { return _ch3; }
            set { _ch3 = value; OnPropertyChanged("CH3"); }
        }
        private bool _chCheck3 = false;
        public bool CHCheck3
        {
            get { return _chCheck3; }
            set { _chCheck3 = value; OnPropertyChanged("CHCheck3"); }
        }
        private Visibility _ch2;
        public Visibility CH2
        {
            get { return _ch2; }
            set { _ch2 = value; OnPropertyChanged("CH2"); }
        }
        private bool _chCheck2 = false;
        public bool CHCheck2
        {
            get { return _chCheck2; }
            set { _chCheck2 = value; OnPropertyChanged("CHCheck2"); }
        }
        


        /// <summary>
        /// Set from the "Device" navigation parameter. Only its channel count is read, to decide
        /// which check boxes to show.
        /// </summary>
        Device _device;
        /// <summary>
        /// Set from the "DateTime" navigation parameter. The `as DateTime?` cast gives null when
        /// the parameter is missing or is not a DateTime.
        /// </summary>
        DateTime? _dateTime;

        /// <summary>
        /// Builds and publishes the download tasks. It returns early and shows no tip when there
        /// are no segments. Any exception is logged and the dialog stays open.
        /// </summary>
        public void Download()
        {
            try
            {
                List<DownloadTask> tasks = new List<DownloadTask>();
                if (Items.Count == 0)
                    return;
                // Only the time of day of DateTimeBegin and DateTimeEnd is used; the calendar date
                // comes from the first segment's BeginTime. For example, if the first segment
                // starts on day D and the pickers show 10:00 and 09:00, the range becomes D 10:00
                // to D 09:00, which the next check rejects.
                DateTime dtBegin = new DateTime(Items.First().BeginTime.Year, Items.First().BeginTime.Month, Items.First().BeginTime.Day, DateTimeBegin.Hour, DateTimeBegin.Minute, DateTimeBegin.Second);
                DateTime dtEnd = new DateTime(Items.First().BeginTime.Year, Items.First().BeginTime.Month, Items.First().BeginTime.Day, DateTimeEnd.Hour, DateTimeEnd.Minute, DateTimeEnd.Second);
                // An empty or reversed range shows a localized error tip and creates no tasks.
                if (dtBegin >= dtEnd)
                {
                    MessageTip.ShowTipCenter(Localization.GetLanguageText("strDateTimeError"));
                    return;
                }

                // There is one block per channel, and each has the same pattern: the box must be
                // checked and at least one segment must have the matching zero-based ChannelNum.
                // Only the first matching segment's RecordInfo is sent, and every task shares the
                // same begin, end and HostDisk type.
                if (CHCheck1 && Items.FirstOrDefault(d => d.RecordInfo.ChannelNum == 0) != null)
                {
                    tasks.Add(new DownloadTask { RecordInfo = Items.First(d => d.RecordInfo.ChannelNum == 0)?.RecordInfo, DownloadBegin = dtBegin, DownloadEnd = dtEnd, DownType = DownLoadType.HostDisk });
                }
                if (CHCheck2 && Items.FirstOrDefault(d => d.RecordInfo.ChannelNum == 1) != null)
                {
                    tasks.Add(new DownloadTask { RecordInfo = Items.First(d => d.RecordInfo.ChannelNum == 1)?.RecordInfo, DownloadBegin = dtBegin, DownloadEnd = dtEnd, DownType = DownLoadType.HostDisk });
                }
                if (CHCheck3 && Items.FirstOrDefault(d => d.RecordInfo.ChannelNum == 2) != null)
                {
                    tasks.Add(new DownloadTask { RecordInfo = Items.First(d => d.RecordInfo.ChannelNum == 2)?.RecordInfo, DownloadBegin = dtBegin, DownloadEnd = dtEnd, DownType = DownLoadType.HostDisk });
                }
                if (CHCheck4 && Items.FirstOrDefault(d => d.RecordInfo.ChannelNum == 3) != null)
                {
                    tasks.Add(new DownloadTask { RecordInfo = Items.First(d => d.RecordInfo.ChannelNum == 3)?.RecordInfo, DownloadBegin = dtBegin, DownloadEnd = dtEnd, DownType = DownLoadType.HostDisk });
                }
                if (CHCheck5 && Items.FirstOrDefault(d => d.RecordInfo.ChannelNum == 4) != null)
                {
                    tasks.Add(new DownloadTask { RecordInfo = Items.First(d => d.RecordInfo.ChannelNum == 4)?.RecordInfo, DownloadBegin = dtBegin, DownloadEnd = dtEnd, DownType = DownLoadType.HostDisk });
                }
                if (CHCheck6 && Items.FirstOrDefault(d => d.RecordInfo.ChannelNum == 5) != null)
                {
                    tasks.Add(new DownloadTask { RecordInfo = Items.First(d => d.RecordInfo.ChannelNum == 5)?.RecordInfo, DownloadBegin = dtBegin, DownloadEnd = dtEnd, DownType = DownLoadType.HostDisk });
                }
                if (CHCheck7 && Items.FirstOrDefault(d => d.RecordInfo.ChannelNum == 6) != null)
                {
                    tasks.Add(new DownloadTask { RecordInfo = Items.First(d => d.RecordInfo.ChannelNum == 6)?.RecordInfo, DownloadBegin = dtBegin, DownloadEnd = dtEnd, DownType = DownLoadType.HostDisk });
                }
                if (CHCheck8 && Items.FirstOrDefault(d => d.RecordInfo.ChannelNum == 7) != null)
                {
                    tasks.Add(new DownloadTask { RecordInfo = Items.First(d => d.RecordInfo.ChannelNum == 7)?.RecordInfo, DownloadBegin = dtBegin, DownloadEnd = dtEnd, DownType = DownLoadType.HostDisk });
                }
                if (CHCheck9 && Items.FirstOrDefault(d => d.RecordInfo.ChannelNum == 8) != null)
                {
                    tasks.Add(new DownloadTask { RecordInfo = Items.First(d => d.RecordInfo.ChannelNum == 8)?.RecordInfo, DownloadBegin = dtBegin, DownloadEnd = dtEnd, DownType = DownLoadType.HostDisk });
                }
                if (CHCheck10 && Items.FirstOrDefault(d => d.RecordInfo.ChannelNum == 9) != null)
                {
                    tasks.Add(new DownloadTask { RecordInfo = Items.First(d => d.RecordInfo.ChannelNum == 9)?.RecordInfo, DownloadBegin = dtBegin, DownloadEnd = dtEnd, DownType = DownLoadType.HostDisk });
                }
                if (CHCheck11 && Items.FirstOrDefault(d => d.RecordInfo.ChannelNum == 10) != null)
                {
                    tasks.Add(new DownloadTask { RecordInfo = Items.First(d => d.RecordInfo.ChannelNum == 10)?.RecordInfo, DownloadBegin = dtBegin, DownloadEnd = dtEnd, DownType = DownLoadType.HostDisk });
                }
                if (CHCheck12 && Items.FirstOrDefault(d => d.RecordInfo.ChannelNum == 11) != null)
                {
                    tasks.Add(new DownloadTask { RecordInfo = Items.First(d => d.RecordInfo.ChannelNum == 11)?.RecordInfo, DownloadBegin = dtBegin, DownloadEnd = dtEnd, DownType = DownLoadType.HostDisk });
                }

                // This is reached when no checked box has a matching segment. A localized tip asks
                // the user to pick a channel, and nothing is published.
                if (tasks.Count == 0)
                {
                    MessageTip.ShowTipCenter(Localization.GetLanguageText("strSelectChannel"));
                    return;
                }

                // Start = true is passed with the whole list in one event. The view is closed only
                // after the publish returns without throwing.
                EventAggregator.GetEvent<AddDownloadTaskEvent>().Publish(new AddDownloadTaskEventArgs { Start = true, Taskes = tasks });
                CloseView();

            }
            catch (Exception ex)
            {
                // Exceptions from building or publishing are swallowed here after logging, so the
                // caller of OkCommand never sees them.
                VSBase.Log.Logger.Exp(ex);
            }

        }


        /// <summary>
        /// 选择文件夹
        /// </summary>
        private void OnBrowseFolder()
        {
            // The folder is chosen with a WinForms dialog. Its prompt text comes from the
            // localized resource key.
            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            dlg.Description = this.GetLangText("strSelectRecordExportStorePath");
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // A cancelled dialog or a blank path leaves StorePath unchanged.
                if (string.IsNullOrWhiteSpace(dlg.SelectedPath))
                {
                    return;
                }
                else
                {
                    // Setting StorePath also saves the path into LocalParamManager config through
                    // the setter.
                    StorePath = dlg.SelectedPath;
                }
            }

        }

        /// <summary>
        /// 录像段
        /// </summary>
        private ObservableCollection<RecordPartItem> _items = new ObservableCollection<RecordPartItem>();
        /// <summary>
        /// Record segments shown in the dialog. OnNavigatedTo clears and refills this collection in
        /// place, and Download reads it to find the date and the segment for each channel.
        /// </summary>
        public ObservableCollection<RecordPartItem> Items
        {
            get { return _items; }
            set { _items = value; OnPropertyChanged("Items"); }
        }
        /// <summary>
        /// Runs each time the view is navigated to and fully resets the dialog state. Any
        /// exception, such as from a missing "DateTime" or "Device" parameter, is logged, and the
        /// dialog keeps whatever state was set before the failure.
        /// </summary>
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            try
            {
                // The collection is cleared first so segments from an earlier navigation do not
                // remain.
                Items.Clear();

                IEnumerable<WELTEVIA.Fenrolia.Media.RecordInfo> lstRecord = navigationContext.Parameters["records"] as IEnumerable<WELTEVIA.Fenrolia.Media.RecordInfo>;
                _device = navigationContext.Parameters["Device"] as Device;
                _dateTime = navigationContext.Parameters["DateTime"] as DateTime?;

                // The window is reset to the whole day of the passed DateTime, from 00:00:00 to
                // 23:59:59 by adding 86399 seconds.
                DateTimeBegin = new DateTime(_dateTime.Value.Year, _dateTime.Value.Month, _dateTime.Value.Day, 0, 0, 0);
                DateTimeEnd = DateTimeBegin.AddSeconds(3600 * 24 - 1);

                // Loading the saved path goes through the StorePath setter, which writes back to
                // config only if the value differs.
                StorePath = LocalParamManager.Config.Video.RecordExportPath;

                // Visibility is an enum, so this list holds copies of the current CH values. Later
                // assignments to the CH properties do not change it.
                _chs = new List<Visibility>() { CH1, CH2, CH3, CH4, CH5, CH6, CH7, CH8, CH9, CH10, CH11, CH12 };
                foreach (var item in lstRecord)
                {
                    // RecordTime shows the begin and end as yyyy-MM-dd HH:mm:ss, separated by two
                    // spaces.
                    RecordPartItem model = new RecordPartItem
                    {
                        BeginTime = item.Begin,
                        EndTime = item.End,
                        RecordTime = string.Format("{0}  {1}", item.Begin.ToString("yyyy-MM-dd HH:mm:ss"), item.End.ToString("yyyy-MM-dd HH:mm:ss")),
                        RecordInfo = item
                    };
                    Items.Add(model);
                }

                // Every box is hidden and unchecked before the channel count is applied, so
                // selections from an earlier navigation do not carry over to this device.
                CH1 = Visibility.Collapsed;
                CH2 = Visibility.Collapsed;
                CH3 = Visibility.Collapsed;
                CH4 = Visibility.Collapsed;
                CH5 = Visibility.Collapsed;
                CH6 = Visibility.Collapsed;
                CH7 = Visibility.Collapsed;
                CH8 = Visibility.Collapsed;
                CH9 = Visibility.Collapsed;
                CH10 = Visibility.Collapsed;
                CH11 = Visibility.Collapsed;
                CH12 = Visibility.Collapsed;
                CHCheck1 = false;
                CHCheck2 = false;
                CHCheck3 = false;
                CHCheck4 = false;
                CHCheck5 = false;
                CHCheck6 = false;
                CHCheck7 = false;
                CHCheck8 = false;
                CHCheck9 = false;
                CHCheck10 = false;
                CHCheck11 = false;
                CHCheck12 = false;

                // Shows the first N boxes, where N is the device's channel count. For example, 4
                // channels make CH1 to CH4 visible and leave CH5 to CH12 collapsed.
                switch (_device.Channels.Count)
                {
                    case 1:
                        CH1 = Visibility.Visible;
                        break;
                    case 2:
                        CH1 = Visibility.Visible;
                        CH2 = Visibility.Visible;
                        break;
                    case 3:
                        CH1 = Visibility.Visible;
                        CH2 = Visibility.Visible;
                        CH3 = Visibility.Visible;
                        break;
                    case 4:
                        CH1 = Visibility.Visible;
                        CH2 = Visibility.Visible;
                        CH3 = Visibility.Visible;
                        CH4 = Visibility.Visible;
                        break;
                    case 5:
                        CH1 = Visibility.Visible;
                        CH2 = Visibility.Visible;
                        CH3 = Visibility.Visible;
                        CH4 = Visibility.Visible;
                        CH5 = Visibility.Visible;
                        break;
                    case 6:
                        CH1 = Visibility.Visible;
                        CH2 = Visibility.Visible;
                        CH3 = Visibility.Visible;
                        CH4 = Visibility.Visible;
                        CH5 = Visibility.Visible;
                        CH6 = Visibility.Visible;
                        break;
                    case 7:
                        CH1 = Visibility.Visible;
                        CH2 = Visibility.Visible;
                        CH3 = Visibility.Visible;
                        CH4 = Visibility.Visible;
                        CH5 = Visibility.Visible;
                        CH6 = Visibility.Visible;
                        CH7 = Visibility.Visible;
                        break;
                    case 8:
                        CH1 = Visibility.Visible;
                        CH2 = Visibility.Visible;
                        CH3 = Visibility.Visible;
                        CH4 = Visibility.Visible;
                        CH5 = Visibility.Visible;
                        CH6 = Visibility.Visible;
                        CH7 = Visibility.Visible;
                        CH8 = Visibility.Visible;
                        break;
                    case 9:
                        CH1 = Visibility.Visible;
                        CH2 = Visibility.Visible;
                        CH3 = Visibility.Visible;
                        CH4 = Visibility.Visible;
                        CH5 = Visibility.Visible;
                        CH6 = Visibility.Visible;
                        CH7 = Visibility.Visible;
                        CH8 = Visibility.Visible;
                        CH9 = Visibility.Visible;
                        break;
                    case 10:
                        CH1 = Visibility.Visible;
                        CH2 = Visibility.Visible;
                        CH3 = Visibility.Visible;
                        CH4 = Visibility.Visible;
                        CH5 = Visibility.Visible;
                        CH6 = Visibility.Visible;
                        CH7 = Visibility.Visible;
                        CH8 = Visibility.Visible;
                        CH9 = Visibility.Visible;
                        CH10 = Visibility.Visible;
                        break;
                    case 11:
                        CH1 = Visibility.Visible;
                        CH2 = Visibility.Visible;
                        CH3 = Visibility.Visible;
                        CH4 = Visibility.Visible;
                        CH5 = Visibility.Visible;
                        CH6 = Visibility.Visible;
                        CH7 = Visibility.Visible;
                        CH8 = Visibility.Visible;
                        CH9 = Visibility.Visible;
                        CH10 = Visibility.Visible;
                        CH11 = Visibility.Visible;
                        break;
                    case 12:
                        CH1 = Visibility.Visible;
                        CH2 = Visibility.Visible;
                        CH3 = Visibility.Visible;
                        CH4 = Visibility.Visible;
                        CH5 = Visibility.Visible;
                        CH6 = Visibility.Visible;
                        CH7 = Visibility.Visible;
                        CH8 = Visibility.Visible;
                        CH9 = Visibility.Visible;
                        CH10 = Visibility.Visible;
                        CH11 = Visibility.Visible;
                        CH12 = Visibility.Visible;
                        break;
                    // A count of 0 or above 12 leaves every box collapsed. Download then finds no
                    // checked channel and shows the select-channel tip.
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        List<Visibility> _chs;
        string _storePath;
        /// <summary>
        /// Export folder path. A changed value is saved into LocalParamManager config right away,
        /// while setting the same value again writes nothing.
        /// </summary>
        public string StorePath
        {
            get { return _storePath; }
            set
            {
                // The config is written only when SetProperty reports that the value actually
                // changed.
                if (SetProperty(ref _storePath, value))
                {
                    LocalParamManager.Config.Video.RecordExportPath = value;
                }
            }
        }

        DateTime _dtBegin;
        /// <summary>
        /// Start of the download window. Download uses only its hour, minute and second.
        /// </summary>
        public DateTime DateTimeBegin
        {
            get { return _dtBegin; }
            set { _dtBegin = value; OnPropertyChanged("DateTimeBegin"); }
        }

        DateTime _dtEnd;
        /// <summary>
        /// End of the download window. Download uses only its time of day, and the result must be
        /// later than the start.
        /// </summary>
        public DateTime DateTimeEnd
        {
            get { return _dtEnd; }
            set { _dtEnd = value; OnPropertyChanged("DateTimeEnd"); }
        }



    }
}
