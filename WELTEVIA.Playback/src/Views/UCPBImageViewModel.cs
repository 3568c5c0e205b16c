/*
 * Collects the records of an image or device log query and turns them into bindable ImageInfo
 * items. Records gather in _recordInfos while Transferring events arrive. On Success that list is
 * handed off, sorted by Begin and turned into items on the UI dispatcher, and a new list takes
 * over for the next query. When the download service reports a finished image download, the
 * matching item gets the decoded image.
 */
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel.Composition;
using WELTEVIA.DataCore;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Infrastructure;
using static WELTEVIA.Infrastructure.Runtime;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Playback.Events;
using VSBase;
using VSBase.Log;
using WELTEVIA.Fenrolia;
using System.Windows;
using System.Windows.Media.Imaging;

namespace WELTEVIA.Playback.Views
{
    [Export]
    class UCPBImageViewModel : BindableBase
    {
        /// <summary>
        /// Null when no service is supplied, in which case no download notifications are received.
        /// </summary>
        private IDownloadService _downloadService;

        /// <summary>
        /// Records of the query in progress; replaced with a new list on each Success.
        /// </summary>
        private List<RecordInfo> _recordInfos = new List<RecordInfo>();
       
        [ImportingConstructor]
        public UCPBImageViewModel(IDownloadService downloadService)
        {
            EventAggregator.GetEvent<RecordQueryEvent>().Subscribe(e =>
            {
                try
                {
                    // Events for other query types are ignored entirely.
                    if (e.QueryType != PlaybackQueryType.Image && e.QueryType != PlaybackQueryType.DeviceLog 
                        && e.QueryType != PlaybackQueryType.DeviceLog)
                    {
                        return;
                    }

                    switch (e.Process)
                    {
                        case ErrorCodes.RecordQuerying:
                            {
                                // Clearing is queued to the UI dispatcher with BeginInvoke because
                                // the collection is bound to the view.
                                AppDispatcher.BeginInvoke(() =>
                                {
                                    Items.Clear();
                                });
                            }
                            break;
                        case ErrorCodes.Transferring:
                            {
                                if (e.Record != null)
                                {
                                    _recordInfos.Add(e.Record);
                                }
                            }
                            break;
                        case ErrorCodes.Success:
                            {
                                // The list is swapped before the queued UI work runs, so records
                                // from a following query land in the new list and not in the one
                                // being displayed.
                                var records = _recordInfos;
                                _recordInfos = new List<RecordInfo>();
                                if (records.Count > 0)
                                {
                                    AppDispatcher.BeginInvoke(() =>
                                    {
                                        Items.Clear();
                                        // Items are shown in ascending order of their Begin value.
                                        var recs = records.OrderBy(s => { return s.Begin; });
                                        foreach (var rec in recs)
                                        {
                                            Items.Add(new ImageInfo(rec));
                                        }
                                        // Cleared after the list is built; the next query collects
                                        // into a fresh list.
                                        records.Clear();
                                    });
                                }
                            }
                            break;
                    }
                }
                catch (Exception exp)
                {
                    Logger.Exp(exp);
                }
            });
            
            this._downloadService = downloadService;

            if (_downloadService != null)
            {
                _downloadService.TaskStateChanged += _downloadService_TaskStateChanged;
            }
        }

        private void _downloadService_TaskStateChanged(DownloadTask arg1, TaskState arg2)
        {
            try
            {
                // Only finished downloads matter, and only items whose record came from an image
                // query get a preview.
                if (arg2 == TaskState.Finished)
                {
                    // The item is found by the identity of its DownloadTask, using a snapshot copy
                    // of Items.
                    ImageInfo uiItem = Items.ToList().Find(i => { return i.DownloadTask == arg1; });
                    if(uiItem!=null && uiItem.DownloadTask.RecordInfo.QueryType == PlaybackQueryType.Image)
                    {
                    AppDispatcher.Invoke(() =>
                    {
                        // The downloaded file is decoded into a bitmap; then the image is shown in
                        // place of the file-type icon.
                        BitmapImage bg = VSBase.Helper.ParseImageFile(arg1.RecordInfo.FileNameLocal);
                        uiItem.ImageDownloadedVisible = Visibility.Visible;
                        uiItem.FileTypeIconVisible = Visibility.Collapsed;
                        uiItem.ImageDownloaded = bg;
                    });
                }
            }
            }
            catch (Exception exp)
            {
                Logger.Exp(exp);
            }
        }

        private ObservableCollection<ImageInfo> _items = new ObservableCollection<ImageInfo>();

        public ObservableCollection<ImageInfo> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                OnPropertyChanged("Items");
            }
        }

        private System.Windows.Style _listBoxStyleQueryResult;
        public System.Windows.Style ListBoxStyleQueryResult
        {
            get
            {
                return _listBoxStyleQueryResult;
            }
            set
            {
                _listBoxStyleQueryResult = value;
                OnPropertyChanged("ListBoxStyleQueryResult");
            }
        }
    }
}
