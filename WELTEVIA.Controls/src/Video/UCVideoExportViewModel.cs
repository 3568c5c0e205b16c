/*
 * Lists recorded video segments passed in by navigation and exports the checked ones to AVI files.
 * OnNavigatedTo builds one RecordPartItem per RecordInfo, keeping the full list in _itemsOri and
 * showing a channel-filtered copy in Items. Each export calls FilePlayer.ConvertRecord and stores
 * the returned handle on the item. The ConvertRecordProgress handler, subscribed in the
 * constructor, finds the item by that handle and updates its progress. When a conversion finishes,
 * the handler frees the item's slot in _recordsConverting and signals _autoResetEventConverting,
 * which is what wakes the background batch loop in OnExport so it can start more conversions.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using WELTEVIA.Controls.Models;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.DataCore;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.LocalParam;
using VSBase;
using VSBase.Log;

namespace WELTEVIA.Controls.Video
{
    /// <summary>
    /// 录像回放结束 录像导出
    /// </summary>
    [Export]
    internal class UCVideoExportViewModel : ViewBindableBase
    {
        #region 构造函数
        /// <summary>
        /// Upper bound on conversions that OnExport keeps running at once through
        /// _recordsConverting.
        /// </summary>
        private const int MaxConvertCount = 5;
        private string _storePath;
        /// <summary>
        /// Full, unfiltered item list; RefreshByCHSelected always filters from this, so re-checking
        /// a channel brings its items back.
        /// </summary>
        private List<RecordPartItem> _itemsOri = new List<RecordPartItem>();
        /// <summary>
        /// Items OnExport has started and not yet seen finish; shared between the background loop
        /// and the progress handler, so both touch it only under lock.
        /// </summary>
        private List<RecordPartItem> _recordsConverting = new List<RecordPartItem>();

        private bool? _isCH1Checked = true;
        private bool? _isCH2Checked = true;
        private bool? _isCH3Checked = true;
        private bool? _isCH4Checked = true;
        private bool? _isCH5Checked = true;
        private bool? _isCH6Checked = true;
        private bool? _isCH7Checked = true;
        private bool? _isCH8Checked = true;


        private Visibility _CH1Visible = Visibility.Visible;
        private Visibility _CH2Visible = Visibility.Visible;
        private Visibility _CH3Visible = Visibility.Visible;
        private Visibility _CH4Visible = Visibility.Visible;
        private Visibility _CH5Visible = Visibility.Visible;
        private Visibility _CH6Visible = Visibility.Visible;
        private Visibility _CH7Visible = Visibility.Visible;
        private Visibility _CH8Visible = Visibility.Visible;

        private ObservableCollection<RecordPartItem> _items = new ObservableCollection<RecordPartItem>();
        /// <summary>
        /// Starts unsignaled; the progress handler sets it once per finished conversion, letting
        /// the OnExport loop pass WaitOne and refill free slots.
        /// </summary>
        private AutoResetEvent _autoResetEventConverting = new AutoResetEvent(false);

        private bool? _isSelectAll = false;
        public UCVideoExportViewModel()
        {
            ExportOneCommand = new DelegateCommand<RecordPartItem>(OnExportOne);
            ExportCommand = new DelegateCommand(OnExport);
            BrowseFolderCommand = new DelegateCommand(OnBrowseFolder);
            BrowseFileCommand = new DelegateCommand<RecordPartItem>(OnBrowseFile);
            DataEntry.Instance.MediaService.FilePlayer.ConvertRecordProgress += FilePlayer_ConvertRecordProgress;
        }

        /// <summary>
        /// Handles progress reports from the file player. The item is looked up in _itemsOri rather
        /// than Items, so items hidden by the channel filter still get updates.
        /// </summary>
        void FilePlayer_ConvertRecordProgress(int handle, double progress)
        {
            try
            {
                RecordPartItem itemTemp = _itemsOri.Find(s => s.ConvertHandle == handle);
                if (itemTemp != null)
                {
                    AppDispatcher.Invoke(() =>
                                            {
                                                // Progress is a fraction, e.g. 0.425 becomes "42%"
                                                // after the int cast.
                                                itemTemp.ProgressText = string.Format("{0}%", (int)(progress * 100.0));
                                                itemTemp.ConvertProgress = progress;
                                                // Completion is progress of 1 or more: the handle is
                                                // reset to -1 and the item leaves
                                                // _recordsConverting, so with ConvertProgress now
                                                // nonzero OnExport no longer treats it as pending.
                                                if (progress >= 1)
                                                {
                                                    itemTemp.ConvertHandle = -1;
                                                    lock (_recordsConverting)
                                                    {
                                                        _recordsConverting.Remove(itemTemp);
                                                    }
                                                    // Signaled after the item is removed, so the woken
                                                    // loop sees the freed slot when it computes how many
                                                    // more to take.
                                                    _autoResetEventConverting.Set();
                                                }
                                            });
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Command
        public DelegateCommand<RecordPartItem> ExportOneCommand { get; private set; }
        public DelegateCommand ExportCommand { get; private set; }
        public DelegateCommand<RecordPartItem> BrowseFileCommand { get; private set; }
        public DelegateCommand BrowseFolderCommand { get; private set; }
        #endregion
        #region Property
        /// <summary>
        /// Each channel checkbox setter re-filters Items immediately; checkbox n hides items whose
        /// CH.Number is n-1.
        /// </summary>
        public bool? IsCH1Checked
        {
            get { return _isCH1Checked; }
            set
            {
                _isCH1Checked = value;
                OnPropertyChanged("IsCH1Checked");
                RefreshByCHSelected();
            }
        }

        public bool? IsCH2Checked
        {
            get { return _isCH2Checked; }
            set
            {
                _isCH2Checked = value;
                OnPropertyChanged("IsCH2Checked");
                RefreshByCHSelected();
            }
        }

        public bool? IsCH3Checked
        {
            get { return _isCH3Checked; }
            set
            {
                _isCH3Checked = value;
                OnPropertyChanged("IsCH3Checked");
                RefreshByCHSelected();
            }
        }
        public bool? IsCH4Checked
        {
            get { return _isCH4Checked; }
            set
            {
                _isCH4Checked = value;
                OnPropertyChanged("IsCH4Checked");
                RefreshByCHSelected();
            }
        }
        public bool? IsCH5Checked
        {
            get { return _isCH5Checked; }
            set
            {
                _isCH5Checked = value;
                OnPropertyChanged("IsCH5Checked");
                RefreshByCHSelected();
            }
        }
        public bool? IsCH6Checked
        {
            get { return _isCH6Checked; }
            set
            {
                _isCH6Checked = value;
                OnPropertyChanged("IsCH6Checked");
                RefreshByCHSelected();
            }
        }
        public bool? IsCH7Checked
        {
            get { return _isCH7Checked; }
            set
            {
                _isCH7Checked = value;
                OnPropertyChanged("IsCH7Checked");
                RefreshByCHSelected();
            }
        }
        public bool? IsCH8Checked
        {
            get { return _isCH8Checked; }
            set
            {
                _isCH8Checked = value;
                OnPropertyChanged("IsCH8Checked");
                RefreshByCHSelected();
            }
        }

        /// <summary>
        /// Visibility of each channel checkbox; nothing in this class changes these from their
        /// Visible default.
        /// </summary>
        public Visibility CH1Visible
        {
            get { return _CH1Visible; }
            set
            {
                _CH1Visible = value;
                OnPropertyChanged("CH1Visible");
            }
        }

        public Visibility CH2Visible
        {
            get { return _CH2Visible; }
            set
            {
                _CH2Visible = value;
                OnPropertyChanged("CH2Visible");
            }
        }

        public Visibility CH3Visible
        {
            get { return _CH3Visible; }
            set
            {
                _CH3Visible = value;
                OnPropertyChanged("CH3Visible");
            }
        }
        public Visibility CH4Visible
        {
            get { return _CH4Visible; }
            set
            {
                _CH4Visible = value;
                OnPropertyChanged("CH4Visible");
            }
        }
        public Visibility CH5Visible
        {
            get { return _CH5Visible; }
            set
            {
                _CH5Visible = value;
                OnPropertyChanged("CH5Visible");
            }
        }

        public Visibility CH6Visible
        {
            get { return _CH6Visible; }
            set
            {
                _CH6Visible = value;
                OnPropertyChanged("CH6Visible");
            }
        }

        public Visibility CH7Visible
        {
            get { return _CH7Visible; }
            set
            {
                _CH7Visible = value;
                OnPropertyChanged("CH7Visible");
            }
        }

        public Visibility CH8Visible
        {
            get { return _CH8Visible; }
            set
            {
                _CH8Visible = value;
                OnPropertyChanged("CH8Visible");
            }
        }

        public ObservableCollection<RecordPartItem> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value); }
        }

        /// <summary>
        /// Only an actual change to true or false is pushed to every item currently in Items; the
        /// indeterminate (null) state leaves item checks untouched, and items filtered out of Items
        /// are not changed.
        /// </summary>
        public bool? IsSelectAll
        {
            get { return _isSelectAll; }
            set
            {
                if (SetProperty(ref _isSelectAll, value))
                {
                    if (value != null)
                    {
                        foreach (RecordPartItem recordPartItem in Items)
                        {
                            recordPartItem.IsChecked = value.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Changing the path writes it to the config entry that both export methods read, so
        /// exports use the folder shown here.
        /// </summary>
        public string StorePath
        {
            get { return _storePath; }
            set
            {
                if (SetProperty(ref _storePath, value))
                    LocalParamManager.Config.Video.RecordExportPath = value;
            }
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 导出单个录像
        /// </summary>
        /// <param name="recordPartItem"></param>
        private void OnExportOne(RecordPartItem recordPartItem)
        {
            try
            {
                // Trailing backslashes are trimmed so the "\\" join below yields exactly one
                // separator, e.g. "D:\\Rec\\" gives "D:\\Rec\\file.avi".
                string path = LocalParamManager.Config.Video.RecordExportPath.TrimEnd('\\');//文件保存目录  
                RecordInfo record = recordPartItem.RecordInfo;
                // Seconds since 1970-01-01 00:00 for the segment bounds, truncated to int.
                int begin = (int)(record.Begin - DateTime.Parse("1970-01-01 00:00:00")).TotalSeconds;//时间戳
                int end = (int)(record.End - DateTime.Parse("1970-01-01 00:00:00")).TotalSeconds;//时间戳
                string deviceNo = record.DeviceNo == null ? "" : record.DeviceNo;
                // Example: begin 100, end 160, channel 3, device "D1" gives
                // "100-160-03-0000-D1.avi"; a null device number leaves the last field empty.
                string fileName = string.Format("{0}-{1}-{2}-0000-{3}.avi", begin, end, record.ChannelNum.ToString("00"), deviceNo);//文件名称 
                recordPartItem.FileNameConverted = path + "\\" + fileName; ;
                // The handle returned here is how FilePlayer_ConvertRecordProgress finds this
                // item. Unlike OnExport, this path does not add the item to _recordsConverting.
                recordPartItem.ConvertHandle = DataEntry.Instance.MediaService.FilePlayer.ConvertRecord(recordPartItem.RecordInfo, FileExtensions.AVI, path + "\\" + fileName);//开始打包
            }
            catch (Exception exp)
            {
                Logger.Exp(exp);
            }

        }
        /// <summary>
        /// 导出多个录像
        /// </summary>
        private async void OnExport()
        {
            // A snapshot of the checked items taken on the UI thread; every loop pass re-checks the
            // handle and progress that the progress callback changes on these items.
            var itemsChecked = (from c in Items where c.IsChecked != null && c.IsChecked.Value select c).ToList();
            string path = LocalParamManager.Config.Video.RecordExportPath.TrimEnd('\\');//文件保存目录 
            await Task.Run(() =>
            {
                AppDispatcher.BeginInvoke(() =>
                {
                    MessageTip.ShowWorkingTip(this.GetLangText("strExporting"));
                });
                // An item counts as pending while it has handle -1 and zero progress. Items
                // already converting or finished drop out, so the loop ends once every checked
                // item has been started and none is still pending.
                while (itemsChecked.Any(r => r.ConvertHandle == -1 && r.ConvertProgress == 0))
                {//尚有录像需要导出
                    List<RecordPartItem> recordsUnconvert;
                    lock (_recordsConverting)
                    {
                        // Takes only as many as there are free slots, e.g. 8 pending with 0
                        // running takes 5; after one finishes, 4 are running and the next pass
                        // takes 1.
                        recordsUnconvert = (from r in itemsChecked where r.ConvertHandle == -1 && r.ConvertProgress == 0 select r).Take(MaxConvertCount - _recordsConverting.Count).ToList();
                        // Added under the same lock the progress handler uses to remove items, so
                        // the slot count stays consistent between the two threads.
                        _recordsConverting.AddRange(recordsUnconvert); //补充转换中的录像
                    }
                    foreach (var recordInfoItem in recordsUnconvert) //跳过已经有转换Handle或者已经转换完成的录像
                    {
                        //开始转换
                        RecordInfo record = recordInfoItem.RecordInfo;
                        int begin = (int)(record.Begin - DateTime.Parse("1970-01-01 00:00:00")).TotalSeconds;//时间戳
                        int end = (int)(record.End - DateTime.Parse("1970-01-01 00:00:00")).TotalSeconds;//时间戳
                        string deviceNo = record.DeviceNo == null ? "" : record.DeviceNo;
                        string fileName = string.Format("{0}-{1}-{2}-0000-{3}.avi", begin, end, record.ChannelNum.ToString("00"), deviceNo);//文件名称 
                        recordInfoItem.FileNameConverted = path + "\\" + fileName;
                        recordInfoItem.ConvertHandle = DataEntry.Instance.MediaService.FilePlayer.ConvertRecord(recordInfoItem.RecordInfo, FileExtensions.AVI, path + "\\" + fileName);//开始打包
                    }
                    // Blocks the worker thread until some conversion reports completion, then
                    // loops to refill the freed slots.
                    _autoResetEventConverting.WaitOne();
                }//所有录像已经转换完成
                // Closes the working tip shown at the start, on the UI thread, once the loop ends.
                AppDispatcher.BeginInvoke(() =>
                {
                    MessageTip.CloseWorkingTip();
                });
            });
        }
        //选择文件保存目录
        private void OnBrowseFolder()
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.Description = this.GetLangText("strSelectRecordExportStorePath");
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // A blank selection leaves the current store path unchanged.
                if (string.IsNullOrWhiteSpace(dialog.SelectedPath)) return;
                StorePath = dialog.SelectedPath;
            }
        }
        /// <summary>
        /// 打开文件目录
        /// </summary>
        /// <param name="item"></param>
        private void OnBrowseFile(RecordPartItem item)
        {
            try
            {
                // Does nothing for a null item or one whose converted file does not exist yet.
                if (item == null || !File.Exists(item.FileNameConverted)) return;

                // Opens Explorer with the converted file highlighted; the path is quoted so
                // folders with spaces work.
                System.Diagnostics.Process.Start("Explorer", "/select,\"" + item.FileNameConverted + "\"");
            }
            catch (Exception exp)
            {
                Logger.Exp(exp);
            }
        }

        /// <summary>
        /// Rebuilds Items from _itemsOri, removing items of each unchecked channel in turn; e.g.
        /// with CH2 and CH5 unchecked, items with CH.Number 1 and 4 are dropped.
        /// </summary>
        private void RefreshByCHSelected()
        {
            List<RecordPartItem> itemsTemp = _itemsOri;
            if (!IsCH1Checked.Value)
            {
                itemsTemp = itemsTemp.FindAll(r => r.CH.Number != 0);
            }
            if (!IsCH2Checked.Value)
            {
                itemsTemp = itemsTemp.FindAll(r => r.CH.Number != 1);
            }
            if (!IsCH3Checked.Value)
            {
                itemsTemp = itemsTemp.FindAll(r => r.CH.Number != 2);
            }
            if (!IsCH4Checked.Value)
            {
                itemsTemp = itemsTemp.FindAll(r => r.CH.Number != 3);
            }
            if (!IsCH5Checked.Value)
            {
                itemsTemp = itemsTemp.FindAll(r => r.CH.Number != 4);
            }
            if (!IsCH6Checked.Value)
            {
                itemsTemp = itemsTemp.FindAll(r => r.CH.Number != 5);
            }
            if (!IsCH7Checked.Value)
            {
                itemsTemp = itemsTemp.FindAll(r => r.CH.Number != 6);
            }
            if (!IsCH8Checked.Value)
            {
                itemsTemp = itemsTemp.FindAll(r => r.CH.Number != 7);
            }
            // Refills the existing collection in place instead of replacing it.
            Items.Clear();
            Items.AddRange(itemsTemp);
        }
        #endregion
        #region 公开方法
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            try
            {
                Items.Clear();
                // Expects a List<RecordInfo> under "recordFiles"; a missing or empty list leaves
                // Items empty.
                List<RecordInfo> recordInfos = navigationContext.Parameters["recordFiles"] as List<RecordInfo>;
                if (recordInfos == null || recordInfos.Count == 0)
                    return;
                ObservableCollection<RecordPartItem> items = new ObservableCollection<RecordPartItem>();
                foreach (RecordInfo recordInfo in recordInfos)
                {
                    items.Add(new RecordPartItem()
                    {
                        BeginTime = recordInfo.Begin,
                        EndTime = recordInfo.End,
                        RecordTime = string.Format("{0}  {1}", recordInfo.Begin.ToString("yyyy-MM-dd HH:mm:ss"), recordInfo.End.ToString("yyyy-MM-dd HH:mm:ss")),
                        RecordInfo = recordInfo,
                        IsChecked = true
                    });
                }
                // The unfiltered copy that channel filtering and progress lookups work from.
                _itemsOri = items.ToList();

                // Items and StorePath are bound to the view, so they are set through the
                // dispatcher; StorePath is loaded from the same config value its setter writes.
                AppDispatcher.Invoke(() =>
                {
                    Items = items;
                    StorePath = LocalParamManager.Config.Video.RecordExportPath;
                });

                // All new items already start checked, so this only syncs the select-all box; if
                // it was already true, SetProperty reports no change and the items are not
                // touched.
                IsSelectAll = true;
            }
            catch (Exception exp)
            {
                Logger.Exp(exp);
            }
        }

        #endregion
    }
}
