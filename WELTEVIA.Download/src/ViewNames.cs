/*
 * Holds the string keys shared by navigation and MEF exports: the view names match the Export
 * contracts of views such as UCCompleted and UCPlanLog, and RegionNames gives the region that
 * Shell navigates into.
 */
namespace WELTEVIA.Download
{
    internal static class ViewNames
    { 
        internal const string _LocalDownloading = "LocalDownloading";
        internal const string _LocalDownloadFinished = "LocalDownloadFinished";
        internal const string _LocalDownloadOptions = "LocalDownloadOptions";
        internal const string _autoDownloadWorking = "AutoDownloadWorking";
        internal const string _autoDownloadPlanMng = "AutoDownloadPlanMng";
        internal const string _autoDownloadPlanLog = "AutoDownloadPlanLog";
        internal const string _autoDownloadOptions = "AutoDownloadOptions";

        /// <summary>
        /// The setters discard any assigned value, so these names stay fixed and can only be read.
        /// </summary>
        public static string LocalDownloading { get => _LocalDownloading; set { } }
        public static string LocalDownloadFinished { get => _LocalDownloadFinished; set { } }
        public static string LocalDownloadOptions { get => _LocalDownloadOptions; set { } }
        public static string AutoDownloadWorking { get => _autoDownloadWorking; set { } }
        public static string AutoDownloadPlanMng { get => _autoDownloadPlanMng; set { } }
        public static string AutoDownloadPlanLog { get => _autoDownloadPlanLog; set { } }
        public static string AutoDownloadOptions { get => _autoDownloadOptions; set { } }
    }

    static public class RegionNames
    {
        /// <summary>
        /// Unlike the view names, the region name can be reassigned at run time, and every later
        /// read returns the new value.
        /// </summary>
        public static string DownloadWorkspace { get => _DownloadWorkspace; set => _DownloadWorkspace = value; }

        private static string _DownloadWorkspace = "DownloadWorkspace";
    }
}
