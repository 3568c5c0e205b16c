using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.GPS;
using WELTEVIA.DataCore.Services;
using WELTEVIA.Fenrolia;
using WELTEVIA.Model;
using WELTEVIA.Model.Dto;
using VSBase.Localization;

namespace Platform.NORRIDOR
{
    /// <summary>
    /// The IDataServer and IHeartBeat members the NORRIDOR platform answers without a web service:
    /// its SDK keeps the server session itself and offers no web pages, fences, pictures, FTP
    /// files, map keys or custom alarms, so these report "none" (an empty URL, false, an empty
    /// list) the way GetReportUrl does, and the callers go on without them.
    /// </summary>
    partial class DataService
    {
        /// <summary>
        /// The interface's login: runs the SDK login and hands back its result; the platform gives
        /// no message beside it. The login runs on the thread pool, so that waiting for it does not
        /// need the caller's (the UI) thread to resume.
        /// </summary>
        Tuple<ErrorCodes, string> IDataServer.Login(string address, int port, string uid, string pwd)
        {
            var rs = Task.Run(() => Login(address, port, uid, pwd)).Result;
            return Tuple.Create(rs, (string)null);
        }

        /// <summary>
        /// The SDK keeps the connection to the server alive itself and reports a lost connection
        /// through the login callback, so there is no heartbeat to send.
        /// </summary>
        public void StartHeartBeat()
        {
        }

        public void StopHeartBeat()
        {
        }

        public string GetEvidenceUrl(Cultures culture)
        {
            return "";
        }

        public string GetDashBoardUrl(Cultures culture)
        {
            return "";
        }

        public string GetFenceUrl(Cultures culture)
        {
            return "";
        }

        public string GetMessageUrl(Cultures culture)
        {
            return "";
        }

        public string GetDeviceParamsUrl(Cultures culture, string deviceNo)
        {
            return "";
        }

        public string GetDeviceSendTxtUrl(Cultures culture, string deviceNo)
        {
            return "";
        }

        public int GetMessageNoReadCount()
        {
            return 0;
        }

        public Task<Stream> QueryTrackDownload(Device device, DateTime begin, DateTime end)
        {
            return Task.FromResult<Stream>(null);
        }

        public bool QueryPic(string id, string channelList, DateTime begin, DateTime end, int fileType, int location, Action<object, TrackQueryCallbackEventType> action)
        {
            return false;
        }

        public bool QueryFtpFiles(string id, string channelList, DateTime begin, DateTime end, int fileType, int location, Action<object, TrackQueryCallbackEventType> action)
        {
            return false;
        }

        public string DownLoadImage(string path, string deviceID, string fileSize, string fileType)
        {
            return "";
        }

        public bool DeviceFileTransfer(out int handle, Device dev, string fileFullName, bool fromServer)
        {
            handle = -1;
            return false;
        }

        public bool DownLoadLogo(string ipaddress, int port)
        {
            return false;
        }

        public bool GetMapKey(string ipaddress, int port)
        {
            return false;
        }

        public bool AddOrUpdateFence(string areaType, string areaName, DateTime beginTime, DateTime endTime, string description, string areaInfo)
        {
            return false;
        }

        public void FindFence(int pageNum = -1, int pageCount = -1, string lang = "zh_CN")
        {
        }

        public Dictionary<string, string> GetAlarmColorConfig()
        {
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Changes the login password through the SDK when both new entries agree.
        /// </summary>
        public bool UpdatePwd(string old, string pwd1, string pwd2)
        {
            if (old != Password || pwd1 != pwd2)
                return false;
            return ChangePassword(pwd1);
        }

        public List<DataListItem> GetLocationList(string deviceId, DateTime beginDate, DateTime EndDateTime)
        {
            return new List<DataListItem>();
        }

        public void SetKeyValue(string value, int i)
        {
        }

        /// <summary>
        /// Passes when the server reports a version this plug-in knows.
        /// </summary>
        public bool ServerVersionCheck()
        {
            return GetServerVersion() != ServerVersions.Unknown;
        }

        public List<WELTEVIA.Model.Dto.DefaultMapDto.ListItem> getSeletctMapKey()
        {
            return new List<WELTEVIA.Model.Dto.DefaultMapDto.ListItem>();
        }

        /// <summary>
        /// -1000 tells the caller that the platform sets no default map position.
        /// </summary>
        public double[] GetMapDefaultLocaltion()
        {
            return new double[] { -1000, -1000 };
        }

        public Dictionary<int, string> GetCustomAlarm()
        {
            return new Dictionary<int, string>();
        }
    }
}
