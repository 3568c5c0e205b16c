/*
 * View model for converting recorded video segments to AVI files. Navigation supplies a list of
 * RecordInfo under the recordFiles key, which becomes one RecordPartItem per segment, all checked.
 * Conversions start through the media service's FilePlayer, which returns a handle per job.
 * Progress events are matched to items by that handle, and completion resets an item's handle to
 * -1. Output goes to the configured VideoConvertedPath, under a name built from the segment's
 * times, channel and device.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Regions;
using WELTEVIA.Controls.Models;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.DataCore;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.LocalParam;
using VSBase;
using Log = VSBase.Log;
using Helper = VSBase.Helper;

namespace WELTEVIA.Controls.Video
{

    [Export]
    class UCVideoToAVIViewModel : ViewBindableBase
    {

        private ObservableCollection<RecordPartItem> _items = new ObservableCollection<RecordPartItem>();
        private bool? _isSelectAll = false;
        private bool _isConverting = false;

        public UCVideoToAVIViewModel()
        {

            ConvertCommand = new DelegateCommand(OnConvert);
            // Raises CanExecuteChanged for ConvertCommand whenever IsConverting changes.
            ConvertCommand.ObservesProperty(() => IsConverting);
            ConvertOneCommand = new DelegateCommand<RecordPartItem>(OnConvertOne);
            BrowseFileCommand = new DelegateCommand<RecordPartItem>(OnBrowseFile);

            // Progress is subscribed only when a FilePlayer exists at construction; without one,
            // this view model receives no progress events.
            if (DataEntry.Instance.MediaService.FilePlayer != null)
            {
                DataEntry.Instance.MediaService.FilePlayer.ConvertRecordProgress -= Player_ConvertRecordProgress;
                DataEntry.Instance.MediaService.FilePlayer.ConvertRecordProgress += Player_ConvertRecordProgress;
            }

        }

        #region Events
        /// <summary>
        /// The update is posted to the dispatcher, with cvtHandle and progress passed as arguments.
        /// Progress below 1 shows as a percentage with two decimals, so 0.4567 gives 45.67%. At 1
        /// or more, the text becomes the localized completion string and the handle returns to -1,
        /// so later events for that handle match no item.
        /// </summary>
        private void Player_ConvertRecordProgress(int cvtHandle, double progress)
        {
            try
            {
                AppDispatcher.BeginInvoke(new Action<object[]>((args) =>
                {
                    var info = Items.FirstOrDefault(r => r.ConvertHandle == cvtHandle);
                    if (info != null)
                    {
                        info.ConvertProgress = (double)args[1];
                        if ((double)args[1] < 1)
                        {
                            info.ProgressText = $"{((double)args[1] * 100).ToString("0.00")}%";
                        }
                        else
                        {
                            info.ProgressText = this.GetLangText("strCompleted");
                            info.ConvertHandle = -1;
                        }
                    }
                }), cvtHandle, progress);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        #endregion


        public DelegateCommand<RecordPartItem> ConvertOneCommand { get; private set; }

        public DelegateCommand ConvertCommand { get; private set; }

        public DelegateCommand<RecordPartItem> BrowseFileCommand { get; private set; }


        public ObservableCollection<RecordPartItem> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                OnPropertyChanged("Items");
            }
        }

        /// <summary>
        /// Only a change of value acts: true or false is copied to every item's IsChecked, while
        /// null, the mixed state, leaves items untouched.
        /// </summary>
        public bool? IsSelectAll
        {
            get { return _isSelectAll; }
            set
            {
                if (SetProperty(ref _isSelectAll, value))
                {
                    if (value.HasValue)
                    {
                        foreach (var item in Items)
                        {
                            item.IsChecked = value.Value;
                        }
                    }
                }
            }
        }

        public bool IsConverting
        {
            get { return _isConverting; }
            set { SetProperty(ref _isConverting, value); }
        }

        #region Commands

        private void OnBrowseFile(RecordPartItem recordPartItem)
        {
            try
            {
                if (recordPartItem == null) return;

                // Opens the file's location only when the converted file exists; otherwise nothing
                // happens.
                if (File.Exists(recordPartItem.FileNameConverted))
                {
                    Helper.ExploreFile(recordPartItem.FileNameConverted);
                }

            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        private async void OnConvert()
        {
            try
            {
                // The checked list is taken before the background task starts, so items checked
                // later are not part of this run.
                List<RecordPartItem> checkedList = Items.ToList().FindAll(d => d.IsChecked.HasValue && d.IsChecked.Value == true);

                if (checkedList.Count == 0)
                    return;

                await Task.Run(() =>
                {
                    IsConverting = true;

                    foreach (var item in checkedList)
                    {
                        // Skips items already converted whose output file still exists. It also
                        // skips any item holding a handle other than -1, since completion resets
                        // the handle to -1.
                        if (item.ConvertProgress >= 1 && File.Exists(item.FileNameConverted))
                        {
                            continue;
                        }
                        if (item.ConvertHandle != -1)
                        {
                            continue;
                        }

                        var rInfo = item.RecordInfo;

                        // Times become whole seconds since 1970-01-01 00:00, taken as wall-clock
                        // values. A segment from 00:01:40 to 00:03:20 on that day, on channel 5
                        // with device D1, gives 100-200-05-0000-D1.avi. A null device number makes
                        // the name end in -0000-.avi.
                        var bSecond = (int)(rInfo.Begin - DateTime.Parse("1970-01-01 00:00:00")).TotalSeconds;
                        var eSecond = (int)(rInfo.End - DateTime.Parse("1970-01-01 00:00:00")).TotalSeconds;

                        var deviceNo = rInfo.DeviceNo == null ? "" : rInfo.DeviceNo;

                        string fileName = $"{bSecond}-{eSecond}-{rInfo.ChannelNum.ToString("00")}-0000-{deviceNo}.avi";

                        // Trailing backslashes are trimmed from the configured folder, so exactly
                        // one separator joins it to the file name.
                        item.FileNameConverted = LocalParamManager.Config.Video.VideoConvertedPath.TrimEnd('\\') + "\\" + fileName;


                        // The returned handle is stored without checking it here; unlike
                        // OnConvertOne, a negative handle shows no tip.
                        item.ConvertHandle = DataEntry.Instance.MediaService.FilePlayer.ConvertRecord(item.RecordInfo, Fenrolia.FileExtensions.AVI, item.FileNameConverted);
                    }
                });


            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }


        }

        /// <summary>
        /// Converts one record on the calling thread with the same file-name rule as OnConvert. It
        /// does not skip records that are already converted or still in progress.
        /// </summary>
        private void OnConvertOne(RecordPartItem record)
        {
            try
            {
                if (record == null) return;

                var rInfo = record.RecordInfo;
                var bSecond = (int)(rInfo.Begin - DateTime.Parse("1970-01-01 00:00:00")).TotalSeconds;
                var eSecond = (int)(rInfo.End - DateTime.Parse("1970-01-01 00:00:00")).TotalSeconds;

                var deviceNo = rInfo.DeviceNo == null ? "" : rInfo.DeviceNo;

                string fileName = $"{bSecond}-{eSecond}-{rInfo.ChannelNum.ToString("00")}-0000-{deviceNo}.avi";


                record.FileNameConverted = LocalParamManager.Config.Video.VideoConvertedPath.TrimEnd('\\') + "\\" + fileName;
                var cvtHandle = DataEntry.Instance.MediaService.FilePlayer.ConvertRecord(record.RecordInfo, Fenrolia.FileExtensions.AVI, record.FileNameConverted);

                record.ConvertHandle = cvtHandle;

                // A negative handle is reported with a localized failure notice, centred over a
                // default owner.
                if (cvtHandle < 0)
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgConvertFailed"), null);
                }

            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }

        }


        #endregion

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            try
            {
                // A missing or non-List<RecordInfo> parameter yields null. Like an empty list, it
                // only clears the select-all box and keeps the current items.
                List<RecordInfo> recordInfoLocals = navigationContext.Parameters["recordFiles"] as List<RecordInfo>;

                if (recordInfoLocals != null && recordInfoLocals.Any())
                {
                    AppDispatcher.BeginInvoke(() =>
                    {
                        Items.Clear();

                        foreach (var item in recordInfoLocals)
                        {
                            Items.Add(new RecordPartItem
                            {
                                BeginTime = item.Begin,
                                EndTime = item.End,
                                RecordTime = $@"{item.Begin.ToString("yyyy-MM-dd HH:mm:ss")}  {item.End.ToString("yyyy-MM-dd HH:mm:ss")}",
                                RecordInfo = item
                            });
                        }

                        // Setting the backing field to null first makes IsSelectAll = true count
                        // as a change, so every new item is checked even if select-all was already
                        // true.
                        _isSelectAll = null;
                        IsSelectAll = true;
                    });
                }
                else
                {
                    AppDispatcher.BeginInvoke(() =>
                    {
                        IsSelectAll = false;
                    });
                }

            }
            catch (Exception e)
            {
                Log.Logger.Exp(e);
            }
        }
    }

}
