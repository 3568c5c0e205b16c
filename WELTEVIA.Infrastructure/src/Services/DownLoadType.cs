namespace WELTEVIA.Infrastructure.Services
{
    /// <summary>
    /// DownloadTask.DownType 的取值：下载服务按此选择下载整个文件（0）还是按 DownloadBegin/DownloadEnd 截取的时段（1）
    /// </summary>
    public static class DownLoadType
    {
        /// <summary>
        /// 从设备主机硬盘按时段下载
        /// </summary>
        public const int HostDisk = 1;
    }
}
