/*
 * Presents the recorded sections handed over by navigation as a checkable list, filtered by eight
 * channel toggles, and turns the user's choice into download tasks. OnNavigatedTo fills a master
 * list and a bound list and sets the channel flags from a slash-separated description.
 * RefreshByCHSelected then rebuilds the bound Items from the master list, and every later channel
 * toggle repeats that rebuild. The three download commands read only the bound Items, so sections
 * of unticked channels are never downloaded. Each command publishes an AddDownloadTaskEvent for
 * another component to handle, and failures are logged rather than rethrown.
 */
using Microsoft.Practices.ServiceLocation;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using WELTEVIA.Fenrolia.Media;

namespace WELTEVIA.Controls.Video
{
    /// <summary>
    /// Exported to MEF with its own type as the contract; the class is internal, so only this
    /// assembly can name it directly.
    /// </summary>
    [System.ComponentModel.Composition.Export]
    class UCVideoSectionsDownloadViewModel : ViewBindableBase
    {
        #region Members

        /// <summary>
        /// Unfiltered master list of every section from the last navigation; RefreshByCHSelected
        /// only reads it, so unticking and re-ticking a channel brings that channel's sections
        /// back.
        /// </summary>
        private List<Models.RecordPartItem> _itemsOri = new List<Models.RecordPartItem>();
        /// <summary>
        /// Bound list shown to the user; it is cleared and refilled from _itemsOri on every channel
        /// change, and because the same RecordPartItem objects are re-added, their ticks are kept.
        /// </summary>
        private ObservableCollection<Models.RecordPartItem> _items = new ObservableCollection<Models.RecordPartItem>();
        private bool? _isSelectAll = false;
        /// <summary>
        /// 是否全选
        /// </summary>
        public bool? IsSelectAll
        {
            get { return _isSelectAll; }
            // True or false ticks or unticks only the rows currently in Items, not rows hidden by
            // an unticked channel; null leaves every row as it is.
            set
            {
                _isSelectAll = value;
                if (value.HasValue)
                {
                    foreach (var item in Items)
                    {
                        item.IsChecked = value.Value;
                    }
                }
            }
        }

        /// <summary>
        /// The eight channel flags follow one pattern, and each starts true; in RefreshByCHSelected
        /// CH1 maps to CH.Number 0 and CH8 to CH.Number 7.
        /// </summary>
        private bool? _isCH1Checked = true;
        /// <summary>
        /// CH1全选
        /// </summary>
        public bool? IsCH1Checked
        {
            get { return _isCH1Checked; }
            set
            {
                _isCH1Checked = value;
                OnPropertyChanged("IsCH1Checked");
                // Each set rebuilds Items at once, so assigning all eight flags in a row runs
                // eight rebuilds.
                RefreshByCHSelected();
            }
        }

        private bool? _isCH2Checked = true;
        /// <summary>
        /// CH2全选
        /// </summary>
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

        private bool? _isCH3Checked = true;
        /// <summary>
        /// CH3全选
        /// </summary>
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

        private bool? _isCH4Checked = true;
        /// <summary>
        /// CH4全选
        /// </summary>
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

        private bool? _isCH5Checked = true;
        /// <summary>
        /// CH5全选
        /// </summary>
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

        private bool? _isCH6Checked = true;
        /// <summary>
        /// CH6全选
        /// </summary>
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

        private bool? _isCH7Checked = true;
        /// <summary>
        /// CH7全选
        /// </summary>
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

        private bool? _isCH8Checked = true;
        /// <summary>
        /// CH8全选
        /// </summary>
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
        /// This class never changes the visibility of CH1 to CH4; OnNavigatedTo switches only CH5
        /// to CH8, based on the device's channel count.
        /// </summary>
        private Visibility _CH1Visible = Visibility.Visible;
        /// <summary>
        /// CH1是否可见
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

        private Visibility _CH2Visible = Visibility.Visible;
        /// <summary>
        /// CH2是否可见
        /// </summary>
        public Visibility CH2Visible
        {
            get { return _CH2Visible; }
            set
            {
                _CH2Visible = value;
                OnPropertyChanged("CH2Visible");
            }
        }

        private Visibility _CH3Visible = Visibility.Visible;
        /// <summary>
        /// CH3是否可见
        /// </summary>
        public Visibility CH3Visible
        {
            get { return _CH3Visible; }
            set
            {
                _CH3Visible = value;
                OnPropertyChanged("CH3Visible");
            }
        }

        private Visibility _CH4Visible = Visibility.Visible;
        /// <summary>
        /// CH4是否可见
        /// </summary>
        public Visibility CH4Visible
        {
            get { return _CH4Visible; }
            set
            {
                _CH4Visible = value;
                OnPropertyChanged("CH4Visible");
            }
        }

        private Visibility _CH5Visible = Visibility.Visible;
        /// <summary>
        /// CH5是否可见
        /// </summary>
        public Visibility CH5Visible
        {
            get { return _CH5Visible; }
            set
            {
                _CH5Visible = value;
                OnPropertyChanged("CH5Visible");
            }
        }

        private Visibility _CH6Visible = Visibility.Visible;
        /// <summary>
        /// CH6是否可见
        /// </summary>
        public Visibility CH6Visible
        {
            get { return _CH6Visible; }
            set
            {
                _CH6Visible = value;
                OnPropertyChanged("CH6Visible");
            }
        }

        private Visibility _CH7Visible = Visibility.Visible;
        /// <summary>
        /// CH7是否可见
        /// </summary>
        public Visibility CH7Visible
        {
            get { return _CH7Visible; }
            set
            {
                _CH7Visible = value;
                OnPropertyChanged("CH7Visible");
            }
        }

        private Visibility _CH8Visible = Visibility.Visible;
        /// <summary>
        /// CH8是否可见
        /// </summary>
        public Visibility CH8Visible
        {
            get { return _CH8Visible; }
            set
            {
                _CH8Visible = value;
                OnPropertyChanged("CH8Visible");
            }
        }

        /// <summary>
        /// OnNavigatedTo collapses this whenever the navigation location is anything other than
        /// ResourceLocation.Local.
        /// </summary>
        private Visibility _allDownVisible = Visibility.Visible;
        /// <summary>
        /// 全部下载按钮是否可见
        /// </summary>
        public Visibility AllDownVisible
        {
            get { return _allDownVisible; }
            set
            {
                _allDownVisible = value;
                OnPropertyChanged("AllDownVisible");
            }
        }
        #endregion Members

        #region Constructor

        /// <summary>
        /// The single-item command takes the row object as its parameter, while the two bulk
        /// commands act on the ticked rows.
        /// </summary>
        public UCVideoSectionsDownloadViewModel()
        {
            DownloadCommand = new DelegateCommand(OnDownload);
            DownloadOneCommand = new DelegateCommand<object>(OnDownloadOne);
            // DownloadMargeCommand yields one task per channel, spanning all ticked sections of
            // that channel.
            DownloadMargeCommand = new DelegateCommand(OnDownloadMarge);
        }

        #endregion Constructor

        #region Properties

        public ICommand DownloadOneCommand { get; set; }

        public ICommand DownloadCommand { get; set; }

        public ICommand DownloadMargeCommand { get; set; }

        /// <summary>
        /// Replacing the collection raises Items so the view rebinds; RefreshByCHSelected and
        /// IsSelectAll then work on the new collection.
        /// </summary>
        public ObservableCollection<Models.RecordPartItem> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                OnPropertyChanged("Items");
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Makes one download task per ticked row, keeping each row's own begin time, end time and
        /// RecordInfo, then publishes them together and closes the view.
        /// </summary>
        private void OnDownload()
        {
            try
            {
                // Reads Items, not _itemsOri, so rows hidden by an unticked channel are left out
                // even if they were ticked earlier.
                var list = Items.ToList().FindAll(d => d.IsChecked == true);
                // With nothing ticked it returns without publishing and without closing, so the
                // dialog stays open.
                if (list.Count == 0)
                    return;
                List<Infrastructure.Services.DownloadTask> taskes = new List<Infrastructure.Services.DownloadTask>();
                foreach (var item in list)
                {
                    taskes.Add(new Infrastructure.Services.DownloadTask
                    {
                        DownloadBegin = item.BeginTime,
                        DownloadEnd = item.EndTime,
                        RecordInfo = item.RecordInfo
                    });
                }
                // All tasks go out in one event, and every command in this class sets Start to
                // true.
                Infrastructure.Runtime.EventAggregator.GetEvent<Infrastructure.Events.AddDownloadTaskEvent>().Publish(new Infrastructure.Events.AddDownloadTaskEventArgs
                {
                    Taskes = taskes,
                    Start = true
                });
                // Closing happens only after a successful publish; an exception skips it and the
                // view stays open.
                CloseView();
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Groups the ticked rows by CHInfo and makes one task per group, running from the earliest
        /// begin to the latest end and marked DownLoadType.HostDisk; it then publishes and closes
        /// like OnDownload.
        /// </summary>
        private void OnDownloadMarge()
        {
            try
            {
                var list = Items.ToList().FindAll(d => d.IsChecked == true);
                if (list.Count == 0)
                    return;
                List<Infrastructure.Services.DownloadTask> taskes = new List<Infrastructure.Services.DownloadTask>();
                var cnTemp = list.Select(s => s.CHInfo);
                // Distinct relies on the equality of the CHInfo type, and the grouping below uses
                // the same keys, so each ticked row lands in exactly one group.
                cnTemp = cnTemp.Distinct().ToList();
                foreach (var itemId in cnTemp)
                {
                    var tempList = list.Where(s => s.CHInfo == itemId).ToList();
                    // Seeding with the first row and widening over the group gives the overall
                    // span: rows 10:00–10:05 and 10:20–10:30 of one channel yield a single task
                    // 10:00–10:30, gap included.
                    DateTime beginTemp = tempList[0].BeginTime;
                    DateTime endTemp = tempList[0].EndTime;
                    foreach (var item in tempList)
                    {
                        if (beginTemp > item.BeginTime)
                            beginTemp = item.BeginTime;
                        if (endTemp < item.EndTime)
                            endTemp = item.EndTime;
                    }
                    // The whole span carries the first row's RecordInfo, so only that record's
                    // descriptor travels with the merged task.
                    taskes.Add(new Infrastructure.Services.DownloadTask
                    {
                        DownloadBegin = beginTemp,
                        DownloadEnd = endTemp,
                        RecordInfo = tempList[0].RecordInfo,
                        DownType = Infrastructure.Services.DownLoadType.HostDisk
                    });
                }
                Infrastructure.Runtime.EventAggregator.GetEvent<Infrastructure.Events.AddDownloadTaskEvent>().Publish(new Infrastructure.Events.AddDownloadTaskEventArgs
                {
                    Taskes = taskes,
                    Start = true
                });
                CloseView();
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Publishes one task for the row passed as the command parameter, without a DownType and
        /// without closing the view, so several rows can be sent one after another.
        /// </summary>
        private void OnDownloadOne(object record)
        {
            try
            {
                var tmp = record as Models.RecordPartItem;
                // A null parameter, or one of any other type, is ignored silently.
                if (tmp == null)
                    return;
                Infrastructure.Runtime.EventAggregator.GetEvent<Infrastructure.Events.AddDownloadTaskEvent>().Publish(new Infrastructure.Events.AddDownloadTaskEventArgs
                {
                    Taskes = new List<Infrastructure.Services.DownloadTask>
                    {
                        new Infrastructure.Services.DownloadTask
                        {
                              DownloadBegin=tmp.BeginTime,
                              DownloadEnd=tmp.EndTime,
                              RecordInfo=tmp.RecordInfo
                        }
                    },
                    Start = true
                });
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Rebuilds Items from _itemsOri, dropping rows whose CH.Number belongs to an unticked
        /// channel; with CH2 off and the rest on, rows with Number 1 are removed and all others are
        /// kept.
        /// </summary>
        private void RefreshByCHSelected()
        {
            // FindAll returns a new list each time, so filtering never alters _itemsOri; when
            // every flag is true, tempList is _itemsOri itself.
            var tempList = _itemsOri;
            // Each flag must hold a value, because Value on a null flag throws
            // InvalidOperationException.
            if (!IsCH1Checked.Value)
                tempList = tempList.FindAll(r => r.CH.Number != 0);
            if (!IsCH2Checked.Value)
                tempList = tempList.FindAll(r => r.CH.Number != 1);
            if (!IsCH3Checked.Value)
                tempList = tempList.FindAll(r => r.CH.Number != 2);
            if (!IsCH4Checked.Value)
                tempList = tempList.FindAll(r => r.CH.Number != 3);
            if (!IsCH5Checked.Value)
                tempList = tempList.FindAll(r => r.CH.Number != 4);
            if (!IsCH6Checked.Value)
                tempList = tempList.FindAll(r => r.CH.Number != 5);
            if (!IsCH7Checked.Value)
                tempList = tempList.FindAll(r => r.CH.Number != 6);
            if (!IsCH8Checked.Value)
                tempList = tempList.FindAll(r => r.CH.Number != 7);
            // Clearing and refilling keeps the same collection instance that the view is bound to.
            this.Items.Clear();
            Items.AddRange(tempList);
        }

        /// <summary>
        /// Reads the sections, device, location and channel description from the navigation
        /// parameters, then rebuilds the list on the application dispatcher.
        /// </summary>
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            try
            {
                var sections = navigationContext.Parameters["records"] as List<Fenrolia.Media.RecordInfo>;
                var device = navigationContext.Parameters["device"] as WELTEVIA.Model.Device;
                var location = navigationContext.Parameters["location"];
                var channelsDesc = navigationContext.Parameters["ChannelsDescSelected"] as string;
                // For example, "1/3" becomes {"1","3"}, so only CH1 and CH3 stay ticked below;
                // with no description, every channel flag ends up false and the list shows
                // nothing.
                string[] channelsDescs = new string[] { };
                if (channelsDesc != null)
                {
                    channelsDescs = channelsDesc.Split('/');
                }
                AllDownVisible = Visibility.Visible;
                // location is unboxed straight to ResourceLocation; if the parameter is missing
                // this throws, the catch logs it, and the list is not loaded.
                if (ResourceLocation.Local  != (ResourceLocation)location)
                {
                    AllDownVisible = Visibility.Collapsed;
                }
                // The queued work runs after this method returns and outside the try block, so an
                // exception inside it is not caught here.
                VSBase.AppDispatcher.BeginInvoke(new Action(() =>
                {
                    // Both lists are emptied before the flags are set, so each of the eight
                    // refreshes triggered below produces an empty Items.
                    Items.Clear();
                    _itemsOri.Clear();
                    this.IsCH1Checked = channelsDescs.Contains("1");
                    this.IsCH2Checked = channelsDescs.Contains("2");
                    this.IsCH3Checked = channelsDescs.Contains("3");
                    this.IsCH4Checked = channelsDescs.Contains("4");
                    this.IsCH5Checked = channelsDescs.Contains("5");
                    this.IsCH6Checked = channelsDescs.Contains("6");
                    this.IsCH7Checked = channelsDescs.Contains("7");
                    this.IsCH8Checked = channelsDescs.Contains("8");
                    // More than four device channels shows CH5 to CH8; a null device, or four or
                    // fewer channels, hides them, though their flags were still set from the
                    // description.
                    if (device != null && device.Channels.Count > 4)
                    {
                        CH5Visible = Visibility.Visible;
                        CH6Visible = Visibility.Visible;
                        CH7Visible = Visibility.Visible;
                        CH8Visible = Visibility.Visible;
                    }
                    else
                    {
                        CH5Visible = Visibility.Collapsed;
                        CH6Visible = Visibility.Collapsed;
                        CH7Visible = Visibility.Collapsed;
                        CH8Visible = Visibility.Collapsed;
                    }
                    // Each section becomes one row in both lists; sections must not be null here,
                    // or the enumeration throws.
                    foreach (var item in sections)
                    {
                        Models.RecordPartItem tmp = new Models.RecordPartItem
                        {
                            BeginTime = item.Begin,
                            EndTime = item.End,
                            RecordTime = string.Format("{0}  {1}", item.Begin.ToString("yyyy-MM-dd HH:mm:ss"), item.End.ToString("yyyy-MM-dd HH:mm:ss")),
                            RecordInfo = item
                        };
                        Items.Add(tmp);
                        _itemsOri.Add(tmp);
                    }
                    // The final refresh applies the channel flags to the now-filled master list,
                    // replacing the unfiltered rows just added to Items.
                    RefreshByCHSelected();
                }));
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        #endregion Methods
    }
}
