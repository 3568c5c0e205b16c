using System.Collections.Generic;
using System.Threading.Tasks;
using WELTEVIA.DataCore;
using WELTEVIA.Model.Dto;
using VSBase.Localization;

namespace Platform.NORRIDOR
{
    /// <summary>
    /// The IDataServer members the client calls beside those in DataService.Platform.cs (the
    /// evidence page, the logo, logout, link downloads, drivers): the NORRIDOR platform offers no
    /// web pages, logo, link downloads or driver list, so these report "none" like GetReportUrl
    /// does; logout ends the SDK session as UnInitialize does.
    /// </summary>
    partial class DataService
    {
        public string GetDeviceEvidenceUrl(Cultures culture, string deviceNo, string storageserverId, string alarmId)
        {
            return "";
        }

        public string LogoURL
        {
            get { return ""; }
        }

        public void LoginOut()
        {
            UnInitialize();
        }

        public Task<ErrorCodes> DownLoadHwAsync(string url, string path, object task)
        {
            return Task.FromResult(ErrorCodes.UnSupport);
        }

        public List<DriverInfo> GetAllDrivers()
        {
            return new List<DriverInfo>();
        }
    }
}
