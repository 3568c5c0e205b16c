using System.Collections.Generic;


namespace WELTEVIA.Infrastructure.Services
{
    public enum TaskState
    {
        /// <summary>
        /// 添加任务
        /// </summary>
        Add,
        /// <summary>
        /// 完成
        /// </summary>
        Finished,
        /// <summary>
        /// 失败
        /// </summary>
        Failed,
        /// <summary>
        /// 下载开始
        /// </summary>
        DownloadStarted,
        /// <summary>
        /// 下载停止
        /// </summary>
        DownloadStoped,
        /// <summary>
        /// 移除任务
        /// </summary>
        Remove
    }

    public interface IDownloadService
    {
        List<DownloadTask> Tasks { get; set; }

        event System.Action<DownloadTask, TaskState> TaskStateChanged;

        /// <summary>
        /// 任务进度
        /// task：任务
        /// progress：进度（0-100）
        /// </summary>
        event System.Action<DownloadTask, int> DownloadProgress;

        bool AddTask(DownloadTask task);

        bool StartDownload(DownloadTask task);

        bool StopDownload(DownloadTask task);

        void RemoveTasks(List<DownloadTask> tasks, bool deleteFile);
    }
}
