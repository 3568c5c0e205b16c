/*
 * Drives a device firmware upgrade screen. The user picks an upgrade file, and other code adds or
 * removes devices through ChangeDeviceList. Starting an upgrade hands every idle device to
 * DataService.DeviceUpdate on a background task and stores the handle it returns. Progress arrives
 * through DeviceUpdateProgressEvent and is applied to the matching UpgrateItem on the dispatcher
 * thread. UpgrateItem turns progress values and failure into the state text and the IsUpgrating
 * flag shown in the list. Cancel and retry act on single items or on all items that are upgrading.
 */
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Events;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using Helper = VSBase.Helper;
using WELTEVIA.Model.DevParam;
using VSBase;
using VSBase.Log;

namespace WELTEVIA.Config.ViewModels
{
    class UCDeviceUpdateViewModel : BindableBase
    {
        /// <summary>
        /// Used only as the owner window for the tip shown when a file name is too long.
        /// </summary>
        private UserControl _view;
        private ObservableCollection<UpgrateItem> _items = new ObservableCollection<UpgrateItem>();
        private int _sortBy;
        private bool _sortUp;
        private string _deviceUpgradeFile;
        private UpgrateItem _itemSelected;

        public string DeviceUpgradeFile
        {
            get { return _deviceUpgradeFile; }
            set
            {
                _deviceUpgradeFile = value;
                OnPropertyChanged(() => DeviceUpgradeFile);
            }
        }
        public ObservableCollection<UpgrateItem> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                OnPropertyChanged(() => Items);
            }
        }
        public UpgrateItem ItemSelected
        {
            get { return _itemSelected; }
            set
            {
                _itemSelected = value;
                OnPropertyChanged(() => ItemSelected);
            }
        }

        public ICommand BrowseFileCommand { get; private set; }
        public ICommand StartUpgrateCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        public ICommand SortCommand { get; private set; }
        public ICommand RetryCommand { get; private set; }

        public UCDeviceUpdateViewModel(UserControl view)
        {
            _view = view;

            BrowseFileCommand = new DelegateCommand(OnBrowseFile);
            StartUpgrateCommand = new DelegateCommand(OnStartUpgrate);
            CancelCommand = new DelegateCommand<object>(OnCancel);
            SortCommand = new DelegateCommand<object>(OnSort);
            RetryCommand = new DelegateCommand<object>(OnRetry);

            // The event may be raised on another thread, so the lookup and property changes are
            // sent to the UI dispatcher. The catch covers only the null check and the scheduling.
            // Work inside the dispatched action runs later, outside this try.
            Runtime.EventAggregator.GetEvent<DeviceUpdateProgressEvent>().Subscribe(e =>
            {
                try
                {
                    if (e == null || e.Device == null)
                    {
                        return;
                    }

                    VSBase.AppDispatcher.BeginInvoke(new Action(() =>
                    {
                        // Items are matched by Device.ID, not by reference. An event for a device
                        // that has been removed from the list is ignored.
                        var item = _items.ToList().Find(i => i.Device.ID == e.Device.ID);
                        if (item == null)
                        {
                            return;
                        }

                        // Success forces 100 rather than using e.Progress. The Progress setter
                        // then shows the success text and clears IsUpgrating.
                        if (e.UpdateState == DeviceUpgradeProcess.UpgradeSuccess)
                        {
                            item.Progress = 100;
                            return;
                        }
                        if (e.UpdateState == DeviceUpgradeProcess.UpgradeFailed)
                        {
                            item.IsFailed = true;
                            return;
                        }

                        // Any other state copies the reported progress. For example, 37.6 shows as
                        // "37%" and marks the item as upgrading.
                        item.Progress = e.Progress;
                    }));
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            });
        }

        private void OnBrowseFile()
        {
            try
            {
                System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
                // The dialog offers only files ending in .tar, .sw, .alg or .crc.
                dlg.Filter = "TAR,SW,ALG,CRC|*.tar;*.sw;*.alg;*.crc";
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The limit counts UTF-8 bytes of the full path, not characters. A path of 84
                    // three-byte characters is 252 bytes and is rejected.
                    if (Encoding.UTF8.GetBytes(dlg.FileName).Length > 250)
                    {
                        MessageTip.ShowTipCenter(this.GetLangText("msgUpgradeFileNameTooLong"), Window.GetWindow(_view));
                    }
                    else
                    {
                        DeviceUpgradeFile = dlg.FileName;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        private void OnStartUpgrate()
        {
            try
            {
                // Checks run in this order, and the first failure shows its tip and stops: no
                // devices, no file chosen, file missing, then Helper.HasChinese on the path.
                if (Items.Count == 0)
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgNoDeviceSelected"), null);
                    return;
                }
                if (string.IsNullOrWhiteSpace(_deviceUpgradeFile))
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgNoFileSelected"), null);
                    return;
                }
                if (!File.Exists(_deviceUpgradeFile))
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgFileNotExists"), null);
                    return;
                }
                if (Helper.HasChinese(_deviceUpgradeFile))
                {
                    MessageTip.ShowTipCenter(this.GetLangText("strHasChinese"), null);
                    return;
                }

                // Takes a snapshot of the items not already upgrading, so the background loop
                // walks a fixed list even if Items changes in the meantime.
                var devs = new List<UpgrateItem>(Items.Where(d => !d.IsUpgrating));

                // The snapshot is passed as the task state and becomes the object parameter of
                // UpgradeDevices.
                Task.Factory.StartNew(UpgradeDevices, devs);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        private void OnCancel(object item)
        {
            try
            {
                if (_items.Count == 0)
                {
                    return;
                }

                // Nothing happens unless at least one item is upgrading.
                var upgradingItems = _items.ToList().FindAll(i => i.IsUpgrating);
                if (upgradingItems.Count == 0)
                {
                    return;
                }

                // A null argument means "cancel all". After one confirmation, every upgrading item
                // is stopped and reset.
                if (item == null)
                {
                    if (MessageTip.YesNo(this.GetLangText("msgSureCancel")) == DialogResult.Yes)
                    {
                        upgradingItems.ForEach(d =>
                        {
                            // StopDownloadRecordFile is called with the handle that DeviceUpdate
                            // returned. Setting IsUpgrating before resetting Progress to 0
                            // matters, because the Progress setter leaves IsUpgrating alone for 0.
                            DataEntry.Instance.MediaService.StopDownloadRecordFile(d.Handle);
                            d.IsUpgrating = false;
                            d.Progress = 0;
                        });
                    }
                    return;
                }

                if (MessageTip.YesNo(this.GetLangText("msgSureCancel")) == DialogResult.Yes)
                {
                    // Otherwise only the upgrading item that is the very same object as the
                    // argument is stopped.
                    upgradingItems.FindAll(d => ReferenceEquals(d, item)).ForEach(d =>
                    {
                        DataEntry.Instance.MediaService.StopDownloadRecordFile(d.Handle);
                        d.IsUpgrating = false;
                        d.Progress = 0;
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        private void OnRetry(object item)
        {
            try
            {
                // Repeats the file checks from OnStartUpgrate, because the file may have changed
                // or disappeared since the first attempt.
                if (string.IsNullOrWhiteSpace(_deviceUpgradeFile))
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgNoFileSelected"), null);
                    return;
                }
                if (!File.Exists(_deviceUpgradeFile))
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgFileNotExists"), null);
                    return;
                }

                if (item == null)
                {
                    return;
                }
                // An argument that is not an UpgrateItem is ignored.
                UpgrateItem i = item as UpgrateItem;
                if (i != null)
                {
                    int handle = -1;
                    // Only when DeviceUpdate succeeds does the item take the new handle and clear
                    // its failed flag. The failed text stays until the next progress event
                    // replaces it.
                    if (DataEntry.Instance.DataService.DeviceUpdate(out handle, i.Device, _deviceUpgradeFile, false))
                    {
                        i.Handle = handle;
                        i.IsUpgrating = true;
                        i.IsFailed = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        private void OnSort(object by)
        {
            try
            {
                if (by == null || Items.Count <= 1)
                {
                    return;
                }

                // The direction flips on every call, even when the sort key changes. With progress
                // values 30, 80, 10, the first click gives 10, 30, 80 and the next gives 80, 30,
                // 10.
                _sortUp = !_sortUp;

                if (by.ToString() == "name")
                {
                    _sortBy = 0;
                    var sortList = new List<UpgrateItem>(Items);
                    // Names are compared with string.CompareTo. Descending order negates the
                    // comparison instead of swapping the arguments.
                    sortList.Sort((x, y) => _sortUp ? x.Device.Vehicle.Name.CompareTo(y.Device.Vehicle.Name) : -x.Device.Vehicle.Name.CompareTo(y.Device.Vehicle.Name));

                    // The same collection is cleared and refilled, so bindings keep their
                    // reference to Items.
                    Items.Clear();
                    Items.AddRange(sortList);
                }
                else if (by.ToString() == "progress")
                {
                    _sortBy = 1;
                    var sortList = new List<UpgrateItem>(Items);
                    sortList.Sort((x, y) => _sortUp ? x.Progress.CompareTo(y.Progress) : -x.Progress.CompareTo(y.Progress));

                    Items.Clear();
                    Items.AddRange(sortList);
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Adds or removes list entries for the given devices. Duplicates are detected by
        /// Device.ID, and a null or empty list does nothing.
        /// </summary>
        public void ChangeDeviceList(List<Model.Device> devs, bool isAdd)
        {
            try
            {
                if (devs == null || devs.Count == 0)
                {
                    return;
                }

                if (isAdd)
                {
                    foreach (var d in devs)
                    {
                        // A device whose ID is already listed is skipped, so adding it twice
                        // leaves one entry.
                        var item = _items.ToList().Find(i => i.Device.ID == d.ID);
                        if (item == null)
                        {
                            // A working tip is shown for each device added, and each configuration
                            // callback closes it.
                            MessageTip.ShowWorkingTip(this.GetLangText("msgDeviceParamsApplying"));

                            Task.Factory.StartNew(() =>
                            {
                                // Asks the device for its version information in the background.
                                // The callback writes the app version straight onto the device
                                // object, which the list item also holds.
                                DataEntry.Instance.DataService.GetDeviceConfigAsync(d, ConfigCatalog.VersionInfo, (dev, cfg) =>
                                {
                                    MessageTip.CloseWorkingTip();

                                    var cr = cfg as ConfigRoot;
                                    if (cr != null)
                                    {
                                        // If cfg is a ConfigRoot with no VersionInfo, AppVersion
                                        // becomes null rather than the unknown text.
                                        d.AppVersion = cr.VersionInfo?.app;
                                    }
                                    else
                                    {
                                        d.AppVersion = this.GetLangText("strUnknown");
                                    }
                                });
                            });

                            // The placeholder text and the new list entry are set right away,
                            // while the version query is still running.
                            d.AppVersion = this.GetLangText("msgQuerying");
                            Items.Add(new UpgrateItem()
                            {
                                Device = d
                            });
                        }
                    }
                }
                else
                {
                    foreach (var d in devs)
                    {
                        var item = _items.ToList().Find(i => i.Device.ID == d.ID);
                        if (item != null)
                        {
                            // The entry found by ID is removed, which need not be the same object
                            // as the one passed in.
                            Items.Remove(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Runs on a thread pool task. Devices for which DeviceUpdate returns false are left
        /// unchanged, and no message is shown.
        /// </summary>
        private void UpgradeDevices(object ds)
        {
            var devs = (List<UpgrateItem>)ds;

            foreach (var d in devs)
            {
                int handle = -1;
                // Reads _deviceUpgradeFile at the time of each call.
                if (DataEntry.Instance.DataService.DeviceUpdate(out handle, d.Device, _deviceUpgradeFile, false))
                {
                    d.Handle = handle;
                    d.IsUpgrating = true;
                }
            }
        }
    }

    /// <summary>
    /// Holds one row of the upgrade list: the device, its progress, the state text and the handle
    /// for stopping the upgrade. The Progress and IsFailed setters keep IsUpgrating and
    /// ProgressText consistent with each other.
    /// </summary>
    class UpgrateItem : BindableBase
    {
        private double _progress;
        private string _progressText;
        private Model.Device _dev;
        private bool _isSelected;
        private bool _isFailed;
        private bool _isUpgrating;

        public double Progress
        {
            get { return _progress; }
            set
            {
                _progress = value;
                OnPropertyChanged(() => Progress);
                // The int cast truncates, so 99.9 shows as "99%".
                ProgressText = ((int)value) + "%";

                // At 100 or above, the percentage text is replaced by the success text and
                // IsUpgrating is cleared. Any positive value below that sets IsUpgrating. A value
                // of 0 or less leaves IsUpgrating as it is.
                if (value >= 100)
                {
                    IsUpgrating = false;
                    ProgressText = this.GetLangText("strUpgradeSuccess");
                }
                else if (value > 0)
                {
                    IsUpgrating = true;
                }
            }
        }
        public string ProgressText
        {
            get { return _progressText; }
            set
            {
                _progressText = value;
                OnPropertyChanged(() => ProgressText);
            }
        }
        public Model.Device Device
        {
            get { return _dev; }
            set
            {
                _dev = value;
                OnPropertyChanged(() => Device);
            }
        }
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged(() => IsSelected);
            }
        }
        public bool IsFailed
        {
            get { return _isFailed; }
            set
            {
                _isFailed = value;
                OnPropertyChanged(() => IsFailed);

                // Only true has side effects: upgrading stops and the failed text is shown.
                // Setting false leaves the text as it was.
                if (value)
                {
                    IsUpgrating = false;
                    ProgressText = this.GetLangText("strUpgradeFailed");
                }
            }
        }
        public bool IsUpgrating
        {
            get { return _isUpgrating; }
            set
            {
                _isUpgrating = value;
                OnPropertyChanged(() => IsUpgrating);
            }
        }
        /// <summary>
        /// Set from the out value of DeviceUpdate and passed back to StopDownloadRecordFile when
        /// cancelling.
        /// </summary>
        public int Handle { get; set; }
        public UpgrateItem()
        {
        }
    }
}
