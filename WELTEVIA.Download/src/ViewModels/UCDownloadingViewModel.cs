/*
 * Backs the downloading list. On each navigation it merges unfinished tasks from the download
 * service and stored task records read through Slqlite into Items, skipping GUIDs already shown,
 * and then subscribes to the service's add and remove events. The commands act on rows whose
 * IsChecked is true: they start idle tasks, stop running ones, or delete tasks from the service,
 * the list, the store and disk. A select-all flag is copied into every row, and unchecking a row
 * loaded on navigation clears that flag.
 */
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows.Input;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.DbContext;
using WELTEVIA.Download.Model;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Infrastructure.Services;
using VSBase;
using Helper = VSBase.Helper;
using Log = VSBase.Log;

namespace WELTEVIA.Download.ViewModels
{
    [Export]
    class UCDownloadingViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// MEF fills this import after the constructor runs, so it is still null there.
        /// OnNavigatedTo checks it before use.
        /// </summary>
        [Import]
        IDownloadService _downloadService;


        ObservableCollection<DownloadTaskUIItem> _items = new ObservableCollection<DownloadTaskUIItem>();

        DownloadTaskUIItem _itemSelected;

        [ImportingConstructor]
        public UCDownloadingViewModel(IEventAggregator eg)
        {

            StartDownloadCommand = new DelegateCommand(OnStartDownload);
            StopDownloadCommand = new DelegateCommand(OnStopDownload);
            DeleteCommand = new DelegateCommand(OnDelete);
            OpenDownloadFolderCommand = new DelegateCommand(OnOpenFolder);
            BrowseFileCommand = new DelegateCommand<Object>(OnBrowseFile);
            SelectedAllCommand = new DelegateCommand(OnSelected);
        }
        /// <summary>
        /// Receives the service's TaskStateChanged events. Add wraps the task in a new row, and
        /// Remove drops the first row whose Task is == to the given task. Rows added here get no
        /// IsChecked handler, so unchecking them leaves IsSelectedAll as it is.
        /// </summary>
        void DownloadService_TaskStateChanged(DownloadTask arg1, TaskState arg2)
        {
            try
            {
                // The change runs through AppDispatcher, so the bound collection is changed on the
                // dispatcher rather than on the thread that raised the event.
                AppDispatcher.Invoke(() =>
                     {
                         if (arg2 == TaskState.Add)
                         {
                             Items.Add(new DownloadTaskUIItem() { Task = arg1 });
                         }
                         else if (arg2 == TaskState.Remove)
                         {
                             // ToList takes a snapshot to search. Nothing is removed when no row
                             // matches.
                             var removeItem = Items.ToList().Find(t => t.Task == arg1);
                             if (removeItem != null)
                             {
                                 Items.Remove(removeItem);
                             }
                         }
                     });
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        public ObservableCollection<DownloadTaskUIItem> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                OnPropertyChanged("Items");
            }
        }

        public DownloadTaskUIItem ItemSelected
        {
            get { return _itemSelected; }
            set
            {
                _itemSelected = value;
                OnPropertyChanged("ItemSelected");
            }
        }


        public ICommand StartDownloadCommand { get; set; }
        public ICommand StopDownloadCommand { get; set; }
        public ICommand DeleteCommand { get; set; }
        public ICommand OpenDownloadFolderCommand { get; private set; }
        public ICommand BrowseFileCommand { get; private set; }
        public ICommand SelectedAllCommand { get; private set; }

        void OnStartDownload()
        {
            try
            {
                // Only true counts as checked, so rows that are null or false are skipped.
                var selectedItems = Items.ToList().FindAll(t => (t.IsChecked == true));
                if (selectedItems.Count == 0)
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgNoFileSelected"));
                    return;
                }
                for (int i = 0; i < selectedItems.Count; i++)
                {
                    // Tasks that are already downloading are left alone, so a mixed selection
                    // starts only the idle ones.
                    if (!selectedItems[i].Task.IsDownloading)
                    {
                        _downloadService.StartDownload(selectedItems[i].Task);
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        void OnStopDownload()
        {
            try
            {
                var selectedItems = Items.ToList().FindAll(t => (t.IsChecked == true));
                if (selectedItems.Count == 0)
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgNoFileSelected"));
                    return;
                }
                for (int i = 0; i < selectedItems.Count; i++)
                {
                    // RecordGps tasks, and below them tasks whose record path ends in .hw, get a
                    // tip naming the file and are skipped. The rest of the selection still
                    // proceeds.
                    if (selectedItems[i].Task.DownloadTaskType == DownloadTaskType.RecordGps)
                    {
                        MessageTip.ShowTipCenter(string.Format(this.GetLangText("strCSVNotsupport"), selectedItems[i].Task.FileName));
                        continue;
                    }
                    if (selectedItems[i].Task.RecordInfo.FilePath.EndsWith(".hw"))
                    {
                        MessageTip.ShowTipCenter(string.Format(this.GetLangText("strHwNotsupport"), selectedItems[i].Task.FileName));
                        continue;
                    }

                    // Only running tasks are stopped, and idle ones pass through silently.
                    if (selectedItems[i].Task.IsDownloading)
                    {
                        _downloadService.StopDownload(selectedItems[i].Task);
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        void OnDelete()
        {
            try
            {
                var selectedItems = Items.ToList().FindAll(t => (t.IsChecked == true));
                if (selectedItems.Count == 0)
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgNoFileSelected"));
                    return;
                }
                for (int i = 0; i < selectedItems.Count; i++)
                {

                    // Each task is removed from the service one at a time with the flag set to
                    // true. Then the row, the stored record by GUID, the downloaded file and its
                    // .cache file are removed. An exception at any step is caught outside the
                    // loop, so the rows after it stay.
                    _downloadService.RemoveTasks(new List<DownloadTask>() { selectedItems[i].Task }, true);
                    Items.Remove(selectedItems[i]);
                    //删除数据库条目
                    Slqlite.DownLoadTaskDelete(selectedItems[i].Task.GUID);
                    //删除文件
                    if (File.Exists(selectedItems[i].Task.StoreFile)) File.Delete(selectedItems[i].Task.StoreFile);
                    //删除缓存文件
                    if (File.Exists(selectedItems[i].Task.StoreFile + ".cache")) File.Delete(selectedItems[i].Task.StoreFile + ".cache");
                }
                // Once the list is empty, the select-all flag is cleared so the header box does
                // not stay checked with no rows.
                if (Items.Count == 0) IsSelectedAll = false;
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }

        }
        void OnOpenFolder()
        {
            try
            {
                // If the configured download folder does not exist, nothing happens and no tip is
                // shown.
                if (Directory.Exists(LocalParamManager.Config.Video.DownloadPath))
                {
                    Helper.ExplorePath(LocalParamManager.Config.Video.DownloadPath);
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }

        }
        /// <summary>
        /// The command parameter is the file path. ToString is called on it, so a null parameter
        /// throws and is logged.
        /// </summary>
        void OnBrowseFile(Object file)
        {
            try
            {
                if (System.IO.File.Exists(file.ToString()))
                {
                    Helper.ExploreFile(file.ToString());
                }
                else
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgFileNotExists"));
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// OnSelected copies this flag into the rows, and row handlers reset it to false when a row
        /// is unchecked.
        /// </summary>
        bool isSelectedAll = false;
        public bool IsSelectedAll
        {
            get { return isSelectedAll; }
            set
            {
                isSelectedAll = value; OnPropertyChanged("IsSelectedAll");
            }
        }


        /// <summary>
        /// Copies the current IsSelectedAll into every row's IsChecked. When false is copied, the
        /// row handlers set IsSelectedAll to false again, which leaves it unchanged.
        /// </summary>
        void OnSelected()
        {
            try
            {
                foreach (var item in Items)
                {
                    item.IsChecked = IsSelectedAll;
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }


        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            try
            {
                if (_downloadService != null)
                {
                    // Unsubscribing first keeps repeated navigations from attaching the handler
                    // twice. Events raised before it is attached again at the end are not applied
                    // to Items.
                    _downloadService.TaskStateChanged -= DownloadService_TaskStateChanged;
                    //加载未完成的下载
                    var list = _downloadService.Tasks.FindAll(t => t.Progress < 100);
                    foreach (var item in list)
                    {
                        // A row whose GUID is already in Items is skipped, so returning to the
                        // view does not duplicate it.
                        if (Items.FirstOrDefault(s => s.Task.GUID == item.GUID) == null)
                        {
                            var two = new DownloadTaskUIItem() { Task = item };
                            Items.Add(two);
                            // Clears IsSelectedAll only when this row becomes false, not when it
                            // becomes null.
                            two.PropertyChanged += (s, d) =>
                            {
                                if ("IsChecked" == d.PropertyName)
                                {
                                    if ((s as DownloadTaskUIItem).IsChecked == false)
                                    {
                                        IsSelectedAll = false;
                                    }
                                }
                            };
                        }
                    }

                    // Service tasks are loaded first, so where both sources share a GUID the
                    // service's task is the one shown. Each remaining record is rebuilt from its
                    // TaskJson, given its stored progress and marked not downloading, so Start
                    // treats it as idle.
                    Slqlite.GetDownLoadTasks(false).ForEach(d =>
                   {
                       if (Items.FirstOrDefault(s => s.Task.GUID == d.Guid) == null)
                       {

                           var downloadTask = JsonConvert.DeserializeObject<DownloadTask>(d.TaskJson);
                           downloadTask.Progress = (int)d.Progress;
                           downloadTask.IsDownloading = false;
                           var one = new DownloadTaskUIItem() { Task = downloadTask };
                           Items.Add(one);
                           one.PropertyChanged += (s, args) =>
                           {
                               if ("IsChecked" == args.PropertyName)
                               {
                                   if ((s as DownloadTaskUIItem).IsChecked == false)
                                   {
                                       IsSelectedAll = false;
                                   }
                               }
                           };
                       }
                   });

                    _downloadService.TaskStateChanged += DownloadService_TaskStateChanged;
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Returning true makes Prism reuse this instance on every navigation to the view. That is
        /// why OnNavigatedTo removes duplicates and subscribes again.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        /// <summary>
        /// Nothing is undone on leaving, so the service subscription stays active and Items keeps
        /// receiving adds and removes while the view is away.
        /// </summary>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }
    }
}
