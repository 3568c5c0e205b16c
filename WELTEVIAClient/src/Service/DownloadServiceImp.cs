/*
 * Manages video, image and GPS file downloads. Tasks enter the in-memory Tasks list through
 * AddTask or an AddDownloadTaskEvent, are stored in the Slqlite task table, and are started
 * through the data or media service, which yields a download handle. A one-second timer polls each
 * running task's progress by that handle, and DownloadMsgEvent messages report completion or
 * failure for a handle. Both paths raise DownloadProgress and TaskStateChanged and write progress
 * and finished state to the table. Tasks is touched by callers, event handlers and the timer
 * thread, and only tasks holding a handle are polled or matched.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Windows;
using WELTEVIA.Controls;
using WELTEVIA.Controls.Bussiness;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Events;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.Events;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Model;
using System.Timers;

using VSBase;
using VSBase.Log;
using Newtonsoft;
namespace WELTEVIAClient.Service
{ /// <summary>
    /// 下载服务：管理下载任务及其进度
    /// </summary>
    [Export(typeof(IDownloadService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    class DownloadServiceImp : IDownloadService
    {
        /// <summary>
        /// Raised on add, start, stop, failure and finish. A finish can come from the timer or from
        /// a completion message, and some handlers raise it through AppDispatcher while others
        /// raise it on the thread that published the message.
        /// </summary>
        public event Action<DownloadTask, TaskState> TaskStateChanged;
        /// <summary>
        /// Reports a task with its percentage as read from the media service, or with 100 when a
        /// completion is handled.
        /// </summary>
        public event Action<DownloadTask, int> DownloadProgress;

        /// <summary>
        /// The duplicate check, the GUID lookup, the handle lookups and the progress poll all
        /// search this one list.
        /// </summary>
        public List<DownloadTask> Tasks { get; set; } = new List<DownloadTask>();

        /// <summary>
        /// Created on the first StartTimer call; StopTimer only disables it, so the same instance
        /// and handler are reused afterwards.
        /// </summary>
        private System.Timers.Timer _timerForProgress;
        [ImportingConstructor]
        public DownloadServiceImp(Prism.Events.IEventAggregator eg)
        {
            // Both subscriptions are made only when an event aggregator is supplied; without one,
            // tasks can still be driven by direct calls but no queued tasks or completion messages
            // arrive.
            if (eg != null)
            {
                //创建下载任务
                eg.GetEvent<AddDownloadTaskEvent>().Subscribe(e =>
                {
                    try
                    {
                        // Empty requests are ignored. The first task alone decides which device
                        // the dialog opens for, falling back to a lookup by that record's device
                        // number.
                        if (e == null || e.Taskes == null || e.Taskes.Count == 0) return;

                        var device = e.Taskes[0].Device ?? DataEntry.Instance.DataService.Devices.Find(d => d.DeviceNo == e.Taskes[0].RecordInfo.DeviceNo);

                        // Tasks are added, and started when e.Start is set, only inside the
                        // callback passed to UCFlow.OpenDialog. A task that AddTask rejects as a
                        // duplicate is not started.
                        UCFlow.OpenDialog(device, () =>
                        {
                            foreach (var t in e.Taskes)
                            {
                                if (AddTask(t) && e.Start)
                                    StartDownload(t);
                            }
                        }, null);
                    }
                    catch (Exception ex)
                    {
                        Logger.Exp(ex);
                    }
                });
                //消息事件
                eg.GetEvent<DownloadMsgEvent>().Subscribe(e =>
                {
                    try
                    {
                        if (e == null)
                            return;
                        // Messages are matched by the handle StartDownload stored. A stopped task
                        // holds -1 and no longer matches.
                        DownloadTask task = Tasks.Find(t => t.DownloadHandle == e.DownloadHandle);
                        // The branch follows the message's DownloadType, not the task's own query
                        // type; message types other than Completed and Failed are ignored.
                        switch (e.DownloadType)
                        {
                            case PlaybackQueryType.Record:
                                #region 回放
                                switch (e.MsgType)
                                {
                                    case MsgType.Completed:
                                        // The finish is applied on the UI dispatcher, and the
                                        // Slqlite row gets progress 100 and the finished flag.
                                        AppDispatcher.Invoke(new Action(() =>
                                        {
                                            task.Progress = 100;
                                            DownloadProgress?.Invoke(task, 100);
                                            task.IsDownloading = false;
                                            TaskStateChanged?.Invoke(task, TaskState.Finished);
                                            //下载完成后更新数据库
                                            WELTEVIA.DbContext.Slqlite.UpdateTaskProgress(task.GUID, 100);
                                            WELTEVIA.DbContext.Slqlite.UpdateTaskStatu(task.GUID, true);
                                        }));
                                        break;

                                    case MsgType.Failed:
                                        // On failure, StopDownload stops the handle, clears it to
                                        // -1 and raises DownloadStoped; then the message's error
                                        // text replaces the task's status text.
                                        task.IsDownloading = false;
                                        StopDownload(task);
                                        task.DownLoadingTxt = e.ErrorMsg;
                                        break;
                                }
                                #endregion
                                break;
                            case PlaybackQueryType.Image:
                                #region 设备离线下载
                                switch (e.MsgType)
                                {
                                    case MsgType.Failed:
                                        {
                                            task.IsDownloading = false;
                                            StopDownload(task);
                                            task.DownLoadingTxt = e.ErrorMsg;
                                        }
                                        break;

                                    case MsgType.Completed:
                                        {
                                            DownloadTask downTask = Tasks.Find(t => t.DownloadHandle == e.DownloadHandle);
                                            if (downTask != null)
                                            {
                                                //任务下载完成
                                                downTask.Progress = 100;
                                                DownloadProgress?.Invoke(downTask, 100);
                                                downTask.IsDownloading = false;
                                                // Unlike the record branch, this path also sets
                                                // ProgressDesc, and it runs on the publishing thread
                                                // rather than through AppDispatcher.
                                                downTask.ProgressDesc = "100%";
                                                TaskStateChanged?.Invoke(downTask, TaskState.Finished);
                                                WELTEVIA.DbContext.Slqlite.UpdateTaskProgress(task.GUID, 100);
                                                WELTEVIA.DbContext.Slqlite.UpdateTaskStatu(task.GUID, true);
                                            }
                                        }
                                        break;
                                }
                                #endregion
                                break;
                            // Handled the same as offline downloads: a failure stops the task and
                            // shows its message, and success marks the task complete.
                            case PlaybackQueryType.Download://下载远程主机中保存的视频文件
                                #region 回放
                                switch (e.MsgType)
                                {
                                    case MsgType.Failed:
                                        {
                                            task.IsDownloading = false;
                                            StopDownload(task);
                                            task.DownLoadingTxt = e.ErrorMsg;
                                        }
                                        break;
                                    case MsgType.Completed:
                                        DownloadTask downTask = Tasks.Find(t => t.DownloadHandle == e.DownloadHandle);
                                        if (downTask != null)
                                        {
                                            //任务下载完成
                                            downTask.Progress = 100;
                                            DownloadProgress?.Invoke(downTask, 100);
                                            downTask.IsDownloading = false;
                                            downTask.ProgressDesc = "100%";
                                            TaskStateChanged?.Invoke(downTask, TaskState.Finished);
                                            WELTEVIA.DbContext.Slqlite.UpdateTaskProgress(task.GUID, 100);
                                            WELTEVIA.DbContext.Slqlite.UpdateTaskStatu(task.GUID, true);
                                        }
                                        break;

                                }
                                #endregion
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Exp(ex);
                    }
                });
            }
        }

        /// <summary>
        /// Creates the timer and attaches Elapsed only once, then only enables it, so repeated
        /// starts never add a second handler.
        /// </summary>
        private void StartTimer()
        {
            try
            {
                if (_timerForProgress == null)
                {
                    _timerForProgress = new System.Timers.Timer();
                    _timerForProgress.Interval = 1000;
                    _timerForProgress.Elapsed += _timerForProgress_Elapsed;
                }
                if (!_timerForProgress.Enabled)
                {
                    _timerForProgress.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        /// <summary>
        /// Only disables the timer, keeping the instance for the next StartTimer.
        /// </summary>
        private void StopTimer()
        {
            try
            {
                if (_timerForProgress != null)
                    _timerForProgress.Enabled = false;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 添加任务，如果不存在
        /// </summary>
        /// <param name="task"></param>
        public bool AddTask(DownloadTask task)
        {
            try
            {
                // Returns false for null, or for a task whose record id and begin and end times
                // match a listed task, showing a tip for the duplicate. Returns true once the task
                // is listed, announced and stored.
                if (task == null)
                    return false;
                if (Tasks.Find(t => t.RecordInfo != null && t.RecordInfo.Id == task.RecordInfo.Id && t.DownloadBegin == task.DownloadBegin && t.DownloadEnd == task.DownloadEnd) != null)
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgTaskHadExists"));
                    return false;
                }

                // The vehicle is found by the task's device number, or by the record's when the
                // task has no device; its device number names both the subfolder and the file.
                var vehicle = DataEntry.Instance.GetModel<Vehicle>(v => v.Device != null && v.Device.DeviceNo == (task.Device?.DeviceNo ?? task.RecordInfo.DeviceNo));
                if (string.IsNullOrWhiteSpace(task.StoreFile))
                {
                    // The default name is built from the device number, the one-based channel, the
                    // begin and end times as yyyyMMddHHmmss and a dashless GUID, with extension
                    // grec for the NORRIDOR plugin brand or mp4 otherwise. For example, channel
                    // number 0 gives CH1, and the GUID keeps repeated downloads of the same span
                    // apart.
                    string fileName = $"{vehicle.Device.DeviceNo}_CH{task.RecordInfo.ChannelNum + 1}_{task.DownloadBegin.ToString("yyyyMMddHHmmss")}_{task.DownloadEnd.ToString("yyyyMMddHHmmss")}_{Guid.NewGuid().ToString("N")}.{(DataEntry.Instance.DataService.PluginBrand == DeviceBrands.NORRIDOR ? "grec" : "mp4")}";

                    // A record whose path ends in .hw keeps its own file name with .mp4 appended,
                    // so x.hw is stored as x.hw.mp4 in the device subfolder.
                    if (task.RecordInfo.FilePath?.EndsWith(".hw") ?? false)
                    {
                        // Trailing backslashes are trimmed from the configured download path, so
                        // the joined path has a single separator.
                        task.StoreFile = $@"{LocalParamManager.Config.Video.DownloadPath.TrimEnd('\\')}\{vehicle.Device.DeviceNo}\{Path.GetFileName(task.RecordInfo.FilePath)}.mp4";
                    }
                    else
                    {
                        task.StoreFile = $@"{LocalParamManager.Config.Video.DownloadPath.TrimEnd('\\')}\{vehicle.Device.DeviceNo}\{fileName}";
                    }
                }

                if (task.RecordInfo != null)
                    task.RecordInfo.DeviceName = vehicle.Name;
                Tasks.Add(task);

                // Listeners hear of the task before it is stored. If storing throws, the exception
                // is logged and false is returned while the task stays listed.
                TaskStateChanged?.Invoke(task, TaskState.Add);
                // The whole task is serialized into its Slqlite row together with the target file,
                // progress 0 and an unfinished flag.
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(task);

                //长录像任务放入数据库   
                WELTEVIA.DbContext.Slqlite.DownLoadTaskInsert(new WELTEVIA.DbContext.Slqlite.DownLoadTask()
                {
                    Guid = task.GUID,
                    FilePath = task.StoreFile,
                    TaskJson = json,
                    isFfinish = false,
                    Progress = 0
                });
                MessageTip.ShowTipCenter(WELTEVIA.Infrastructure.ExtendMethods.GetLangText(this, "msgHadAddToDownloadList"));
                return true;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return false;
            }
        }
        public bool StartDownload(DownloadTask task)
        {
            try
            {
                // A task started without AddTask is listed here by GUID but is not written to the
                // Slqlite table. Its default StoreFile is built as in AddTask, but without the .hw
                // rule and from the record's device number only.
                if (Tasks.Find(t => t.GUID == task.GUID) == null) Tasks.Add(task);
                int handle = 0;
                string outFile = task.StoreFile;
                ErrorCodes ret;
                //默认存储路径
                if (string.IsNullOrWhiteSpace(task.StoreFile))
                {
                    var vehicle = DataEntry.Instance.GetModel<Vehicle>(v => v.Device != null && v.Device.DeviceNo == task.RecordInfo.DeviceNo);
                    string fileName = $"{vehicle.Device.DeviceNo}_CH{task.RecordInfo.ChannelNum + 1}_{task.DownloadBegin.ToString("yyyyMMddHHmmss")}_{task.DownloadEnd.ToString("yyyyMMddHHmmss")}_{Guid.NewGuid().ToString("N")}.{(DataEntry.Instance.DataService.PluginBrand == DeviceBrands.NORRIDOR ? "grec" : "mp4")}";
                    task.StoreFile = $@"{LocalParamManager.Config.Video.DownloadPath.TrimEnd('\\')}\{vehicle.Device.DeviceNo}\{fileName}";
                    task.RecordInfo.DeviceName = vehicle.Name;
                }
                VSBase.Helper.CreateDirectory(task.StoreFile);
                // Failed is the default, so a task that matches none of the branches below is
                // reported as failed.
                ret = ErrorCodes.Failed;
                //存在下载链接时走链接异步下载
                if (!string.IsNullOrWhiteSpace(task.RecordInfo.DownUrl))
                {
                    DataEntry.Instance.DataService.DownLoadHwAsync(task.RecordInfo.DownUrl, task.StoreFile, task);
                    handle = task.DownloadHandle;
                    ret = ErrorCodes.Success;
                }
                else
                {
                    //离线视频，车机定位数据文件下载
                    if (task.DownloadTaskType == DownloadTaskType.RecordGps)
                    {
                        // A GPS task uses the task's own device, or the vehicle's device found by
                        // the record's device number.
                        var device = task.Device ?? DataEntry.Instance.GetModel<Vehicle>(v => v.Device != null && v.Device.DeviceNo == task.RecordInfo.DeviceNo).Device;
                        ret = DataEntry.Instance.MediaService.DownloadRecordGps(out handle, device, task.DownloadBegin, task.DownloadEnd, task.StoreFile, out outFile);
                    }
                    else if (task.RecordInfo.QueryType == PlaybackQueryType.Record && task.DownType == DownLoadType.HostDisk)
                    {

                        // Host-disk record downloads pass the task's begin and end times.
                        ret = DataEntry.Instance.MediaService.DownloadRecordFile(out handle, task.RecordInfo, task.DownloadBegin, task.DownloadEnd, task.StoreFile, out outFile);
                    }
                    else if (task.RecordInfo.QueryType == PlaybackQueryType.Record && task.DownType == 0)
                    {
                        // With DownType 0, null is passed for both begin and end.
                        ret = DataEntry.Instance.MediaService.DownloadRecordFile(out handle, task.RecordInfo, null, null, task.StoreFile, out outFile);
                    }
                    else if (task.RecordInfo.QueryType == PlaybackQueryType.Image || task.RecordInfo.QueryType == PlaybackQueryType.RecordFileList || task.RecordInfo.QueryType == PlaybackQueryType.Download)
                    {
                        ret = DataEntry.Instance.MediaService.DownloadFile(out handle, task.RecordInfo, task.StoreFile, out outFile);
                    }


                }

                // On success, the service's output path replaces StoreFile, the handle is stored
                // for polling and message matching, and the progress timer is started.
                if (ret == ErrorCodes.Success)
                {
                    task.StoreFile = outFile;
                    task.DownloadHandle = handle;
                    task.IsDownloading = true;
                    StartTimer();
                    TaskStateChanged?.Invoke(task, TaskState.DownloadStarted);
                }
                else
                {
                    task.ProgressDesc = this.GetLangText("strDownloadFaild");
                    TaskStateChanged?.Invoke(task, TaskState.Failed);
                }

                // Returns false only when an exception is caught; a start that did not succeed is
                // reported as TaskState.Failed, not through the return value.
                return true;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return false;
            }
        }

        public bool StopDownload(DownloadTask task)
        {
            try
            {
                // A stop sets the handle to -1, so stopping a second time returns false without
                // calling the media service.
                if (task.DownloadHandle < 0)
                {
                    Logger.Error("停止下载失败，句柄无效：" + task.DownloadHandle);
                    return false;
                }
                // StopDownloadRecordFile is called for every kind of download, including image,
                // file and GPS downloads.
                DataEntry.Instance.MediaService.StopDownloadRecordFile(task.DownloadHandle);
                task.DownloadHandle = -1;
                task.IsDownloading = false;
                TaskStateChanged?.Invoke(task, TaskState.DownloadStoped);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return false;
            }
        }

        public void RemoveTasks(List<DownloadTask> tasks, bool deleteFile)
        {
            try
            {
                // Each task is stopped first, then its file is deleted if asked and present, then
                // it is unlisted; its Slqlite row is left as is. An exception ends the loop,
                // leaving the remaining tasks listed.
                foreach (var task in tasks)
                {
                    StopDownload(task);
                    if (deleteFile && File.Exists(task.StoreFile))
                        File.Delete(task.StoreFile);
                    Tasks.Remove(task);
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void _timerForProgress_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Disabled for the length of the pass, so a slow pass does not overlap the next tick.
            _timerForProgress.Enabled = false;
            try
            {
                // Only tasks with a positive handle that are still downloading are polled; FindAll
                // returns a new list, so tasks added during the pass are not iterated.
                foreach (var item in Tasks.FindAll(t => t.DownloadHandle > 0 && t.IsDownloading))
                {
                    int progress = 0;
                    DataEntry.Instance.MediaService.GetDownloadProgress(out progress, item.DownloadHandle);
                    // A reading of 0 keeps the last known progress: for example, a 0 read after 40
                    // stays 40.
                    progress = progress == 0 ? item.Progress : progress;
                    AppDispatcher.Invoke(new Action(() =>
                    {
                        // The finish is detected on the first reading at or above 100 (for
                        // example, 100 after 95), after which IsDownloading is false and the task
                        // is no longer polled. Progress is written to Slqlite on every tick.
                        bool reachedEnd = progress >= 100 && item.Progress < 100;
                        item.Progress = progress;
                        this.DownloadProgress?.Invoke(item, progress);
                        WELTEVIA.DbContext.Slqlite.UpdateTaskProgress(item.GUID, progress);
                        if (reachedEnd)
                        {
                            item.IsDownloading = false;
                            this.TaskStateChanged?.Invoke(item, TaskState.Finished);
                            WELTEVIA.DbContext.Slqlite.UpdateTaskStatu(item.GUID, true);
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
            // Reenabled after each pass, a failed one too; the timer is stopped only by StopTimer.
            _timerForProgress.Enabled = true;
        }
    }
}
