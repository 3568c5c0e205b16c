using VSBase.Localization;

namespace Platform.NORRIDOR
{
    /// <summary>
    /// The device evidence page (IDataServer.GetDeviceEvidenceUrl, which DeviceParam's view
    /// opens): the NORRIDOR platform offers no web pages, so, like GetDeviceParamsUrl, it gives an
    /// empty URL and the view stays blank.
    /// </summary>
    partial class DataService
    {
        public string GetDeviceEvidenceUrl(Cultures culture, string deviceNo, string storageserverId, string alarmId)
        {
            return "";
        }
    }
}
