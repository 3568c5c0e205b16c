/*
 * Runs the completed-downloads page, listing finished tasks loaded through Slqlite, newest first.
 * Users can delete checked entries with their files, open the download folder or one file, check
 * all entries at once, or merge two to nine checked MP4 files in a modal window. Navigating to the
 * page subscribes to the download service's TaskStateChanged event and reloads the list. When a
 * task reports Finished, the handler marks it complete in the store on the UI thread and reloads
 * again. Unchecking an entry clears IsSelectedAll, and the select-all command pushes that flag out
 * to every entry.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using WELTEVIA.Controls;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.DbContext;
using WELTEVIA.Download.Model;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.LocalParam;
using static WELTEVIA.Infrastructure.Runtime;
using WELTEVIA.Infrastructure.Services;
using VSBase;
using Helper = VSBase.Helper;
using VSBase.Log;

namespace WELTEVIA.Download.ViewModels
{
    [Export]
    class UCCompletedViewModel : BindableBase, INavigationAware
    {
        [Import]
        IDownloadService _downloadService;

        /// <summary>
        /// Creates the commands only; the download service arrives by field import after
        /// construction, so it is first used in OnNavigatedTo.
        /// </summary>
        [ImportingConstructor]
        public UCCompletedViewModel(IEventAggregator eg)
        {
            DeleteCommand = new DelegateCommand(OnDelete);
                 OpenDownloadFolderCommand = new DelegateCommand(OnOpenFolder);
            BrowseFileCommand = new DelegateCommand<object>(OnBrowseFile);
            SelectedAllCommand = new DelegateCommand(OnSelected);
            CombineMP4Command = new DelegateCommand(OnCombineMP4);
        }

        /// <summary>
        /// 更新任务状态
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        void DownloadService_TaskStateChanged(DownloadTask arg1, TaskState arg2)
        {
            try
            {
                //不知道事件从哪个线程传过来，使用UI线程调用更新
                AppDispatcher.Invoke(() =>
                {
                    if (arg2 == TaskState.Finished)
                    {
                        Slqlite.UpdateTaskStatu(arg1.GUID, true);
                        RefreshItems();
                    }
                });
            }
            catch (Exception e)
            {
                Logger.Exp(e);
            }
        }

        /// <summary>
        /// 文件列表
        /// </summary>
        ObservableCollection<DownloadTaskUIItem> _items = new ObservableCollection<DownloadTaskUIItem>();
        public ObservableCollection<DownloadTaskUIItem> Items
        {
            get { return this._items; }
            set
            {
                this._items = value;
                this.OnPropertyChanged("Items");
            }
        }

        private DownloadTaskUIItem _itemSelected;
        public DownloadTaskUIItem ItemSelected
        {
            get { return this._itemSelected; }
            set
            {
                this._itemSelected = value;
                // Only an explicit false clears IsSelectedAll; a null selection leaves it alone,
                // because value?.IsSelected is then null, which does not equal false.
                if (value?.IsSelected == false)
                {
                    IsSelectedAll = false;
                }
                this.OnPropertyChanged("ItemSelected");
            }
        }

        /// <summary>
        /// 合并MP4命令
        /// </summary>
        public ICommand CombineMP4Command { get; set; }

        /// <summary>
        /// 开始下载命令
        /// </summary>
        public ICommand StartDownloadCommand { get; set; }
        /// <summary>
        /// 删除选中命令
        /// </summary>
        public ICommand DeleteCommand { get; set; }
        /// <summary>
        /// 打开文件夹命令
        /// </summary>
        public ICommand OpenDownloadFolderCommand { get; private set; }
        /// <summary>
        /// 打开文件
        /// </summary>
        public ICommand BrowseFileCommand { get; private set; }

        /// <summary>
        /// 全选命令
        /// </summary>
        public ICommand SelectedAllCommand { get;private  set; }

        /// <summary>
        /// Collects the stored file paths of checked entries whose FileName ends in .mp4, matched
        /// case-sensitively, so .MP4 names are skipped. With 2 to 9 paths, for example 3, it opens
        /// UCCombine modally at 800 by 600 and passes the list under the records key; 0, 1, or 10
        /// or more paths show a tip instead.
        /// </summary>
        void OnCombineMP4()
        {
            var nav = new NavigationParameters();
            var listTask = Items.Where(d => d.IsChecked == true && d.Task.FileName.EndsWith(".mp4")).Select(d => d.Task.StoreFile).ToList();
            if (listTask.Count > 1 && listTask.Count <= 9)
            {
                nav.Add("records", listTask);
                WindowService.Show("UCCombine", new WindowArgs() { IsModal = true, Width = 800,Height=600,SizeToContent=SizeToContent.Manual, Title = this.GetLangText("strCombine") }, nav);
            }
            else
            {
                MessageTip.ShowTipCenter(this.GetLangText("strstrSelectedMinTwo"));
            }
        }

        /// <summary>
        /// 开始下载
        /// </summary>
        void OnStartDownload()
        {
            try
            {
                if (ItemSelected == null || ItemSelected.Task == null) return;
                if (!ItemSelected.Task.IsDownloading)
                {
                    _downloadService.StartDownload(ItemSelected.Task);
                }
                else
                {
                    _downloadService.StopDownload(ItemSelected.Task);
                }
            }
            catch (Exception e)
            {
                Logger.Exp(e);
            }
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        void OnDelete()
        {
            try
            {
                // Takes a snapshot of the checked entries so Items can change inside the loop
                // without breaking the enumeration.
                var items = Items.ToList().FindAll(t => t.IsChecked == true);

                if (items.Count == 0)
                {
                    // The no-selection tip is queued on the UI dispatcher, and the method returns
                    // without touching any task.
                    AppDispatcher.BeginInvoke(() =>
                    {
                        MessageTip.ShowTipCenter(this.GetLangText("msgNoFileSelected"));
                    });
                    return;
                }
                // For each entry, the service drops the task, the entry leaves the list, its row
                // is deleted by GUID, and the stored file and its .cache companion are removed if
                // present. An exception partway stops the loop and is logged, so entries already
                // handled stay deleted and the rest stay listed.
                for (int i = 0; i < items.Count; i++)
                {
                    _downloadService.RemoveTasks(new System.Collections.Generic.List<DownloadTask>() { items[i].Task }, true);
                    Items.Remove(items[i]);
                    Slqlite.DownLoadTaskDelete(items[i].Task.GUID);
                    if (File.Exists(items[i].Task.StoreFile))
                    {
                        File.Delete(items[i].Task.StoreFile);
                    }
                    if (File.Exists(items[i].Task.StoreFile+".cache"))
                    {
                        File.Delete(items[i].Task.StoreFile+".cache");
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Exp(e);
            }
        }

        /// <summary>
        /// 打开文件夹
        /// </summary>
        void OnOpenFolder()
        {
            try
            {
                // If the configured download path does not exist, nothing is opened and no message
                // is shown.
                if (Directory.Exists(LocalParamManager.Config.Video.DownloadPath))
                {
                    Helper.ExplorePath(LocalParamManager.Config.Video.DownloadPath);
                }
            }
            catch (Exception e)
            {
                Logger.Exp(e);
            }
        }

        bool _isSelectedAll = false;

        /// <summary>
        /// 是否全选
        /// </summary>
        public bool IsSelectedAll
        {
            get { return this._isSelectedAll; }
            set
            {
                this._isSelectedAll = value;
                this.OnPropertyChanged("IsSelectedAll");
            }
        }

        /// <summary>
        /// 全选
        /// </summary>
        void OnSelected()
        {
            try
            {
                // Copies the current IsSelectedAll value to every entry. Setting an entry to false
                // fires its IsChecked handler, which sets IsSelectedAll to false again with no
                // further effect.
                foreach (var item in Items)
                {
                    item.IsChecked = IsSelectedAll;
                }
            }
            catch (Exception e)
            {
                Logger.Exp(e);
            }
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="file"></param>
        void OnBrowseFile(object file)
        {
            try
            {
                // The command parameter must be a DownloadTaskUIItem; any other value, including
                // null, is ignored.
                var item = file as DownloadTaskUIItem;
                if (item == null) return;
                if (File.Exists(item.Task.StoreFile))
                {
                    Helper.ExploreFile(item.Task.StoreFile);
                }
                else
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgFileNotExists"));
                }
            }
            catch (Exception e)
            {
                Logger.Exp(e);
            }
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            try
            {
                if (_downloadService != null)
                {
                    // Removing the handler before adding it keeps repeated navigation from
                    // subscribing twice, which would run each Finished update more than once.
                    _downloadService.TaskStateChanged -= DownloadService_TaskStateChanged;
                    _downloadService.TaskStateChanged += DownloadService_TaskStateChanged;

                    // Entries with Progress 100 are added if their GUID is not listed yet, each
                    // with the same IsChecked hook that RefreshItems attaches. RefreshItems then
                    // clears Items and rebuilds it from the store.
                    foreach (var item in _downloadService.Tasks.FindAll(t => t.Progress == 100))
                    {
                        if (Items.FirstOrDefault(s => s.Task.GUID == item.GUID) == null)
                        {
                            var add = new DownloadTaskUIItem() { Task = item };

                            Items.Add(add);
                            add.PropertyChanged += (s, d) =>
                            {
                                if ("IsChecked" == d.PropertyName)
                                {
                                    var changedItem = s as DownloadTaskUIItem;
                                    if (changedItem.IsChecked == false)
                                    {
                                        IsSelectedAll = false;
                                    }
                                }
                            };
                        }
                    }

                    RefreshItems();
                }
            }
            catch (Exception e)
            {
                Logger.Exp(e);
            }
        }

        /// <summary>
        /// Rebuilds Items from the tasks the store returns for true, newest CreateTime first. Each
        /// row's TaskJson is deserialized into a DownloadTask, whose Progress is replaced by the
        /// stored value cast to int. When two rows share a GUID, only the first, newest one is
        /// kept. Each new entry gets a handler that clears IsSelectedAll when it is unchecked.
        /// </summary>
        private void RefreshItems()
        {
            Items.Clear();

            Slqlite.GetDownLoadTasks(true).OrderByDescending(d => d.CreateTime).ToList().ForEach(d =>
                {
                    if (Items.FirstOrDefault(s => s.Task.GUID == d.Guid) == null)
                    {
                        var add = Newtonsoft.Json.JsonConvert.DeserializeObject<DownloadTask>(d.TaskJson);
                        add.Progress = (int)d.Progress;
                        var uiItem = new DownloadTaskUIItem() { Task = add };
                        Items.Add(uiItem);
                        uiItem.PropertyChanged += (s, f) =>
                        {
                            if ("IsChecked" == f.PropertyName)
                            {
                                var changedItem = s as DownloadTaskUIItem;
                                if (changedItem.IsChecked == false)
                                {
                                    IsSelectedAll = false;
                                }
                            }
                        };
                    }
                });
        }

        /// <summary>
        /// Returning true lets Prism reuse this page's existing instance on later navigations, so
        /// the subscription and list carry over between visits.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }
    }
}
