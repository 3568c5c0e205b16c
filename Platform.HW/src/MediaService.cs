/*
 * Implements the media service interface on top of a native network client. Each operation builds
 * a request model, serializes it to JSON and passes it to the native library through
 * StartBussiness, using a session ID taken from Helper.GlobalHandle. Results arrive later on
 * Oncallback_common_respond, which reads the action code in the reply JSON and routes the reply by
 * session ID to one of the task dictionaries filled when the requests were sent. From there it
 * invokes stored callbacks, updates progress fields that the Get* methods read, or publishes
 * events on the shared event aggregator. Init must succeed first: most methods check Inited and
 * return UnInit or false, and StartBussiness and StopBussiness check it again.
 */
using Platform.HW.Models;
using Platform.HW.SDKImport;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Events;
using WELTEVIA.DataCore.Media;
using WELTEVIA.DataCore.Services;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.FilePlayer;
using WELTEVIA.Infrastructure;
using VSBase.Log;
using Log = VSBase.Log;
using WELTEVIA.Model;
using WELTEVIA.Model.DevParam;
using VSBase;
using static Platform.HW.DataService;
using static Platform.HW.SDKImport.SDKMediaNet;
using ErrorCode = Platform.HW.SDKImport.ErrorCode;

namespace Platform.HW
{
    /// <summary>
    /// The MediaServiceProvider attribute tags the class with the brand and version it serves.
    /// CreationPolicy.Shared tells the MEF container to share one instance among all importers, so
    /// the instance task dictionaries below are shared the same way.
    /// </summary>
    [MediaServiceProvider(Provider = WELTEVIA.Fenrolia.DeviceBrands.Selvero, Version = WELTEVIA.Fenrolia.DeviceVersions.Selvero)]
    [PartCreationPolicy(CreationPolicy.Shared)]
    class MediaService : IMediaService
    {
        /// <summary>
        /// 业务请求响应回调函数
        /// </summary>
        private callback_common_respond _callback_common_respond;
        /// <summary>
        /// 服务器返回媒体数据回调函数
        /// </summary>
        private callback_media_data _callback_media_data;

        /// <summary>
        /// The two delegates are created once and kept in instance fields, so the objects handed to
        /// the native library in Init stay referenced. A delegate passed to unmanaged code can be
        /// garbage collected once nothing in managed code holds it, and the native side would then
        /// call into freed code.
        /// </summary>
        public MediaService()
        {
            // This handler receives every business reply. The media data delegate on the next line
            // is registered alongside it in Init.
            _callback_common_respond = Oncallback_common_respond;
            _callback_media_data = Oncallback_media_data;
        }

        /// <summary>
        /// Static so that the static helpers (StartBussiness, StopBussiness, GetDeviceParams and
        /// the file transfer methods) see the same flag as the instance methods. It turns true only
        /// when the native initialize call returns e_error_code_succeed, and nothing in this class
        /// sets it back to false.
        /// </summary>
        public static bool Inited { get; private set; }

        #region tasks

        /// <summary>
        /// Pending media queries keyed by the session ID string sent in the request. The reply
        /// handler looks up action 4000 replies here to find the callback, the device, the query
        /// type and the location to copy into each RecordInfo.
        /// </summary>
        private Dictionary<string, RecordQueryHandle> _tasksVideoQuery = new Dictionary<string, RecordQueryHandle>();
        /// <summary>
        /// Playback sessions keyed by the play handle string, added only after a start request
        /// succeeds. Progress replies update them and PlayControl reads them, so a handle missing
        /// here gets InvalidHandle from PlayControl.
        /// </summary>
        private Dictionary<string, PlaybackHandle> _tasksPlayback = new Dictionary<string, PlaybackHandle>();
        /// <summary>
        /// Static because the static DeviceFileTransfer and DeviceUpdate fill it. The reply handler
        /// reads it for 4002 byte-count replies and publishes upload and upgrade progress for the
        /// stored device.
        /// </summary>
        private static Dictionary<string, FileTransmissionHandle> _tasksFileTransmission = new Dictionary<string, FileTransmissionHandle>();
        /// <summary>
        /// Static because the static GetDeviceParams and SetDeviceParams fill it. Keys are the
        /// generated getSetting_/setSetting_ session strings, not plain handles, so they never
        /// collide with the numeric keys in the other tables.
        /// </summary>
        private static Dictionary<string, DevParamsHandle> _tasksDevParams = new Dictionary<string, DevParamsHandle>();
        /// <summary>
        /// Live video sessions keyed by play handle. After creation, only the bitrate field
        /// changes: 50002 replies write it and GetVideoFlowRate reads it.
        /// </summary>
        private Dictionary<string, LiveVideoHandle> _tasksLiveVideo = new Dictionary<string, LiveVideoHandle>();
        /// <summary>
        /// Downloads keyed by download handle. Record downloads, plain file downloads and GPS
        /// downloads all share this table. Progress is kept on a 0 to 100 scale by both reply paths
        /// that write it.
        /// </summary>
        private Dictionary<string, VideoDownloadHandle> _tasksVideoDownload = new Dictionary<string, VideoDownloadHandle>(); 

        /// <summary>
        /// Everything the reply handler needs to turn one query reply into callbacks. The device
        /// supplies the device ID for the start and end callbacks and the channel list used to map
        /// each file's channel back to a channel ID.
        /// </summary>
        private class RecordQueryHandle
        {
            public RecordQueryCallback callback;
            public Device dev;
            /// <summary>
            /// Decides whether the reply's channel number is used as is (RecordFileList) or reduced
            /// by one (all other types). It is also handed back to the callback unchanged.
            /// </summary>
            public PlaybackQueryType queryType;
            /// <summary>
            /// Copied into every RecordInfo as UserQueryLocation. Later playback and download calls
            /// use it to choose the media, store or download server host for that file.
            /// </summary>
            public ResourceLocation location;
        }

        /// <summary>
        /// begin and end start as the range the caller requested. Each 50001 progress reply
        /// overwrites them with the server's start and stop times.
        /// </summary>
        private class PlaybackHandle
        {
            public Device device;
            public VideoChannel channel;
            /// <summary>
            /// Base time for PlayControl.SetTimePlayed and for the elapsed seconds reported by
            /// GetTimePlayed.
            /// </summary>
            public DateTime begin;
            public DateTime end;

            /// <summary>
            /// DateTime.MinValue marks that no progress reply has arrived yet. GetTimePlayed
            /// reports 0 while it holds that value.
            /// </summary>
            public DateTime progressTime = DateTime.MinValue;
        }

        /// <summary>
        /// Only the bitrate is read back. The channel is stored for reference when the live session
        /// starts.
        /// </summary>
        private class LiveVideoHandle
        {
            public VideoChannel ch;
            /// <summary>
            /// Last bitrate from a 50002 reply, stored as a double. It is zero until the first
            /// reply arrives, and GetVideoFlowRate truncates it to int.
            /// </summary>
            public double bps;
        }

        /// <summary>
        /// Created by DeviceFileTransfer and DeviceUpdate. The device is attached to every upgrade
        /// progress event for that session.
        /// </summary>
        private class FileTransmissionHandle
        {
            public Device dev;
            public string fileName;
        }

        /// <summary>
        /// One pending parameter read or write. The reply handler finds it by session string and
        /// calls back with the result.
        /// </summary>
        private class DevParamsHandle
        {
            public Device dev;
            /// <summary>
            /// The reply handler answers and removes only entries with isGet true. SetDeviceParams
            /// also stores true, so writes are answered the same way.
            /// </summary>
            public bool isGet;
            /// <summary>
            /// Receives either the parsed ConfigRoot or an ErrorConfig carrying the reply's error
            /// string.
            /// </summary>
            public Action<Device, IConfig> callback;
            public ConfigCatalog catalog;
        }

        // 视频下载
        private class VideoDownloadHandle
        {
            #region Properties
            /// <summary>
            /// 设备
            /// </summary>
            public Device Dev { get; set; }

            /// <summary>
            /// 通道
            /// </summary>
            public VideoChannel CH { get; set; }

            /// <summary>
            /// 进度
            /// </summary>
            public double Progress { get; set; }
            #endregion
        }

        #endregion // tasks

        #region callbacks

        /// <summary>
        /// Parses the JSON once into M_CommonCallback to read the action code, then parses it again
        /// into the model that action uses. A reply whose session ID is not in the matching task
        /// table is ignored. Only the first matching branch of the else-if chain runs, so the order
        /// of branches matters where action codes are shared, as 4002 is.
        /// </summary>
        private void Oncallback_common_respond(string _sessionID, string _jsonData, int _jsonLength, long userdata1, long userdata2)
        {
            try
            {
                Log.Logger.Verbose(" ------------Oncallback_common_respond------------------");
                Log.Logger.Verbose("_sessionID : " + _sessionID);
                Log.Logger.Verbose(_jsonData);
                Log.Logger.Verbose(" ------------Oncallback_common_respond--End------------------");

                // Every later branch depends on action being present. A reply that fails to parse
                // here falls through to the catch at the end.
                var msg = VSBase.Helper.ParseJson<M_CommonCallback>(_jsonData);
                // Action 4000 replies are matched against _tasksVideoQuery, which each query
                // branch of MediaQuery fills before sending.
                if (msg.action == "4000")
                {
                    if (!_tasksVideoQuery.ContainsKey(_sessionID))
                    {
                        return;
                    }

                    var task = _tasksVideoQuery[_sessionID];

                    // error "0" is treated as success. Any other value takes the else branch
                    // below.
                    var r = VSBase.Helper.ParseJson<M_CommonCallbackVideoQuery>(_jsonData);
                    if (r.error == "0")
                    {
                        // A successful reply with a null or empty file list is reported as
                        // NoRecord, keyed by the device ID, with no record.
                        if (r.payload.files == null || r.payload.files.Count == 0)
                        {
                            task.callback(task.dev.ID, null, task.queryType, ErrorCodes.NoRecord);
                        }
                        else
                        {
                            // Each file becomes one RecordInfo callback. The final Success
                            // callback comes only after the loop, so a consumer can collect
                            // records until it sees Success.
                            foreach (var file in r.payload.files)
                            {
                                try
                                {
                                    // Type "1" maps to Normal and any other type string to Alarm.
                                    // LastEnd is the stop time of the last file in the reply, the
                                    // same for every record. For channels, a reply channel "2"
                                    // gives ChannelNum 2 for RecordFileList queries and 1 for all
                                    // others.
                                    RecordInfo ri = new RecordInfo
                                    {
                                        Begin = DateTime.Parse(file.start),
                                        End = DateTime.Parse(file.stop),
                                        DeviceNo = file.deviceID,
                                        Type = file.type,
                                        RecordType = (file.type == "1") ? WELTEVIA.Fenrolia.Media.RecordType.Normal : RecordType.Alarm,
                                        ChannelNum = task.queryType == PlaybackQueryType.RecordFileList ? int.Parse(file.channel) : int.Parse(file.channel) - 1,
                                        FilePath = file.path,
                                        FileLenght = long.Parse(file.size),
                                        LastEnd = DateTime.Parse(r.payload.files[r.payload.files.Count - 1].stop),
                                        UserQueryLocation = task.location,
                                        QueryType = task.queryType,
                                    };

                                    // Each file is reported as Transferring under the ID of its
                                    // mapped channel. ChannelNum indexes dev.Channels, so a
                                    // channel outside the device's list throws, and the empty
                                    // catch below drops that file and continues with the next.
                                    task.callback(task.dev.Channels[ri.ChannelNum].ID, ri, task.queryType, ErrorCodes.Transferring);
                                }
                                catch (Exception ex)
                                {
                                }
                            }

                            // Success with the device ID and a null record marks the end of the
                            // list, after every file has been reported.
                            task.callback(task.dev.ID, null, task.queryType, ErrorCodes.Success);
                        }
                    }
                    else
                    {
                        // Error "6" is reported as NoRecord. Every other error string becomes
                        // Failed, with the device ID and no record.
                        task.callback(task.dev.ID, null, task.queryType, r.error == "6" ? ErrorCodes.NoRecord : ErrorCodes.Failed);
                    }
                }
                else if (msg.action == "50001")
                {
                    // Action 50001 is progress for a playback session created by
                    // StartPlaybackByTime or the single-file StartPlaybackByFile. Those are the
                    // only methods that fill _tasksPlayback.
                    if (!_tasksPlayback.ContainsKey(_sessionID))
                    {
                        return;
                    }
                    PlaybackHandle task = _tasksPlayback[_sessionID];

                    int handle;
                    // The session ID doubles as the integer play handle given to RecordVideoPlay
                    // subscribers. A session ID that does not parse as an int is skipped without
                    // updating the task.
                    if (int.TryParse(_sessionID, out handle))
                    {
                        var r = VSBase.Helper.ParseJson<M_MsgPlaybackProgress>(_jsonData);
                        DateTime p = DateTime.Parse(r.payload.currentTime);
                        DateTime b = DateTime.Parse(r.payload.startTime);
                        DateTime e = DateTime.Parse(r.payload.stopTime);
                        // Stored so PlayControl can base Seek offsets on the current position and
                        // GetTimePlayed can measure from begin. Example: start 10:00:00 and
                        // current 10:02:15 make GetTimePlayed report 135.
                        task.progressTime = p;
                        task.begin = b;
                        task.end = e;
                        RecordVideoPlay?.Invoke(handle, p, b, e);
                    }
                }
                else if (msg.action == "4001")
                {
                    if (!_tasksPlayback.ContainsKey(_sessionID))
                    {
                        return;
                    }
                    PlaybackHandle task = _tasksPlayback[_sessionID];

                    // Action 4001 carries GPS data that belongs to a playback session. It is
                    // parsed as a device status message, and only its location part is used.
                    var gps = VSBase.Helper.ParseJson<WSDevStatus>(_jsonData);
                    if (gps == null)
                    {
                        Log.Logger.Error("回放附加数据解析出错");
                        return;
                    }
                    // Each missing location field falls back to the string "0" before parsing, so
                    // a reply without coordinates publishes latitude, longitude, speed and
                    // direction of 0. Coordinates are always marked WGS84 and speed in km/h, and
                    // IsValid is always true.
                    DataService._eventAggregator?.GetEvent<PlaybackGPSCallbackEvent>().Publish(new PlaybackGPSCallbackEventArgs
                    {
                        Device = task.device,
                        GPS = new GPSData()
                        {
                            LatLng = new LatLng
                            {
                                Coor = CoordinateTypes.WGS84,
                                Lat = double.Parse(gps.payload.location?.latitude ?? "0"),
                                Lng = double.Parse(gps.payload.location?.longitude ?? "0"),
                            },

                            IsValid = true,
                            Speed = double.Parse(gps.payload.location?.speed ?? "0"),
                            SpeedUnit = SpeedUnit.KM,
                            Direction = int.Parse(gps.payload.location?.direct ?? "0"),
                            Time = DateTime.Parse(gps.payload.location?.dtu ?? "0"),
                            DeviceID = task.device.ID,
                        }
                    });
                }
                else if (msg.action == "50002")
                {
                    // Action 50002 reports the bitrate of a live session started by
                    // StartLiveVideo.
                    if (!_tasksLiveVideo.ContainsKey(_sessionID))
                    {
                        return;
                    }
                    M_CodeRateData flowRateMsgModel = VSBase.Helper.ParseJson<M_CodeRateData>(_jsonData);
                    // The bps string is parsed with double.Parse, so a non-numeric value throws
                    // and is caught by the outer handler.
                    _tasksLiveVideo[_sessionID].bps = double.Parse(flowRateMsgModel.payload.bps);
                }
                else if (msg.action == "4002" && _tasksFileTransmission.ContainsKey(_sessionID))
                {
                    // This branch receives every 4002 reply whose session is a file transfer. Such
                    // a reply never reaches the later branch that also handles 4002 for downloads.
                    if (!_tasksFileTransmission.ContainsKey(_sessionID))
                    {
                        return;
                    }

                    // The same model is used for success and failure. Only error "0" reads the
                    // byte counts.
                    var r = VSBase.Helper.ParseJson<M_CommonCallbackFileTransfer>(_jsonData);
                    if (r.error == "0")
                    {
                        // The fraction is 0 to 1 here, for example currentBytes 512 and totalBytes
                        // 2048 give 0.25. A totalBytes of "0" yields NaN or infinity rather than
                        // an exception.
                        double percent = double.Parse(r.payload.currentBytes) / double.Parse(r.payload.totalBytes);
                        // Status compares the byte counts as strings: "2048" and "2048" give 0
                        // (finished), anything else gives 1. The failure branch below uses 2.
                        int status = r.payload.currentBytes == r.payload.totalBytes ? 0 : 1;

                        // 下载进度
                        DataService._eventAggregator?.GetEvent<UploadFileToServerEvent>().Publish(new UploadFileToServerEventArg
                        {
                            Progress = percent,
                            UploadHandle = Int32.Parse(_sessionID),
                            Status = status,
                        });

                        // The same progress is also published as a device upgrade event, scaled
                        // and truncated to a whole percent, so 0.255 becomes 25. The state
                        // switches to FileUploadSuccess only when status is 0.
                        DataService._eventAggregator?.GetEvent<DeviceUpdateProgressEvent>().Publish(new DeviceUpdateProgressEventArgs
                        {
                            Progress = (int)(percent * 100),
                            Handle = int.Parse(_sessionID),
                            UpdateState = status == 1 ? DeviceUpgradeProcess.FileUploading : DeviceUpgradeProcess.FileUploadSuccess,
                            Device = _tasksFileTransmission[_sessionID].dev
                        });
                    }
                    else
                    {
                        // A failed transfer publishes progress 0 with status 2, using the session
                        // ID as the upload handle.
                        DataService._eventAggregator?.GetEvent<UploadFileToServerEvent>().Publish(new UploadFileToServerEventArg
                        {
                            Progress = 0,
                            UploadHandle = Int32.Parse(_sessionID),
                            Status = 2,
                        });

                        // The upgrade event marks the upload as failed and passes the raw error
                        // string through as ErrorInfo.
                        DataService._eventAggregator?.GetEvent<DeviceUpdateProgressEvent>().Publish(new DeviceUpdateProgressEventArgs
                        {
                            Progress = 0,
                            Handle = int.Parse(_sessionID),
                            UpdateState = DeviceUpgradeProcess.FileUploadFailed,
                            Device = _tasksFileTransmission[_sessionID].dev,
                            ErrorInfo = r.error
                        });
                    }
                }
                else if (msg.action == "3007" || msg.action == "4004")
                {
                    // Actions 3007 and 4004 both route to parameter tasks. An unknown session is
                    // logged as an error and dropped.
                    if (!_tasksDevParams.ContainsKey(_sessionID))
                    {
                        Log.Logger.Error("设备参数获取/设置结果回调处理出错：找不到sessionId对应的任务");
                        return;
                    }
                    // Parsed before the isGet check, so even entries that are not answered must
                    // hold a parseable reply.
                    var r = VSBase.Helper.ParseJson<M_DP_GetResult>(_jsonData);
                    var task = _tasksDevParams[_sessionID];
                    // Only read-style entries are answered. The entry is removed after its
                    // callback, so a second reply for the same session is logged as unknown.
                    if (task.isGet)
                    {
                        if (r.error != "0")
                        {
                            // A non-zero error still calls back, with an ErrorConfig holding the
                            // error string in place of real settings.
                            task.callback(task.dev, new ErrorConfig { ErrorCode = r.error });
                        }
                        else
                        {
                            ConfigRoot config = new ConfigRoot();
                            // The payload is itself a JSON string wrapping a setting object. If it
                            // parses to null, the callback receives null as the config.
                            config = VSBase.Helper.ParseJson<SettingBase<ConfigRoot>>(r.payload)?.setting;
                            task.callback(task.dev, config);
                        }
                        // Removal happens for success and error alike, so every pending read gets
                        // at most one callback.
                        _tasksDevParams.Remove(_sessionID);
                    }
                }
                else if ((msg.action == "50003" || msg.action == "4002") && _tasksVideoDownload.ContainsKey(_sessionID))
                {
                    // 50003 percent replies and 4002 byte-count replies for sessions in
                    // _tasksVideoDownload land here. 4002 replies for file transfer sessions were
                    // already taken by the earlier branch.
                    if (!_tasksVideoDownload.ContainsKey(_sessionID))
                    {
                        return;
                    }
                    // Both sub-branches write Progress on this entry, so GetDownloadProgress sees
                    // the latest value from either kind of reply.
                    var t = _tasksVideoDownload[_sessionID];

                    // 保存录像
                    if (msg.action == "50003")
                    {
                        // Record downloads report a percent string. A value that does not parse as
                        // a double leaves Progress unchanged.
                        var r = VSBase.Helper.ParseJson<M_MsgVideoDownloadProgress>(_jsonData);
                        double p;
                        if(double.TryParse(r.payload.percent, out p))
                        {
                            t.Progress = p;
                            // Reaching 100 publishes Completed with download type Record. Below
                            // that, only Progress changes, and GetDownloadProgress reads it.
                            if(p >= 100)
                            {
                                // 成功回调
                                DataService._eventAggregator?.GetEvent<DownloadMsgEvent>().Publish(new DownloadMsgEventArgs
                                {
                                    DownloadHandle = Int32.Parse(_sessionID),
                                    DownloadType = PlaybackQueryType.Record,
                                    MsgType = WELTEVIA.DataCore.Events.MsgType.Completed,
                                });
                            }
                        }
                    }

                    // 保存GPS
                    if (msg.action == "4002")
                    {
                        // Byte-count replies belong to downloads started with DownloadFile or
                        // DownloadRecordGps, which register in the same table.
                        var r = VSBase.Helper.ParseJson<M_CommonCallbackFileTransfer>(_jsonData);
                        // Scaled to the same 0 to 100 range as the percent path, for example 300
                        // of 1200 bytes gives 25.
                        double p = (double.Parse(r.payload.currentBytes) / double.Parse(r.payload.totalBytes)) * 100;
                        t.Progress = p;
                        // Completion of a byte-count download is published with download type
                        // Image. The event aggregator is checked directly here instead of with the
                        // null-conditional.
                        if (p >= 100 && DataService._eventAggregator != null)
                        {
                            DataService._eventAggregator.GetEvent<DownloadMsgEvent>().Publish(new DownloadMsgEventArgs
                            {
                                DownloadHandle = Int32.Parse(_sessionID),
                                DownloadType = PlaybackQueryType.Image,
                                MsgType = WELTEVIA.DataCore.Events.MsgType.Completed,
                            });
                        }
                    }
                }
                else if (msg.action == "3008")
                {
                    // Any 3008 reply for a pending download session is published as a failure.
                    // Progress for that session is left as it was.
                    if (!_tasksVideoDownload.ContainsKey(_sessionID))
                    {
                        return;
                    }
                    var t = _tasksVideoDownload[_sessionID];
                    var r = VSBase.Helper.ParseJson<M_MsgVideoDownloadProgress>(_jsonData);
                    // The error string is mapped to a Models.ErrorCode description, which is then
                    // looked up as localized text for the event.
                    string errorMsg = WELTEVIA.Infrastructure.Localization.GetLanguageText(VSBase.Helper.GetEnumDesc<Models.ErrorCode>(r.error));

                    // 失败回调
                    DataService._eventAggregator?.GetEvent<DownloadMsgEvent>().Publish(new DownloadMsgEventArgs
                    {
                        DownloadHandle = Int32.Parse(_sessionID),
                        DownloadType = PlaybackQueryType.Record,
                        MsgType = WELTEVIA.DataCore.Events.MsgType.Failed,
                        ErrorMsg = errorMsg,
                    });
                }
            }
            catch (Exception ex)
            {
                // Any parse or lookup failure in a branch ends up here. The raw JSON is written to
                // the console and the exception to the log, and no callback or event reaches the
                // waiting caller.
                Console.WriteLine(_jsonData);
                Log.Logger.Exp(ex);
            }
        }

        private void Oncallback_media_data(string _sessionID, int _dataType, int _channel, long _timestamp, string _dataBuffer, int _dataLength, long userdata1, long userdata2)
        {
        }

        #endregion

        #region IMediaService impls

        /// <summary>
        /// Static, so one player is shared by every instance. It is created lazily on first use of
        /// FilePlayer.
        /// </summary>
        private static IPlayer RecordFilePlayer = null;

        public DeviceBrands PluginBrand
        {
            get => DeviceBrands.Selvero;
        }

        public DeviceVersions PluginVersion
        {
            get => DeviceVersions.Selvero;
        }

        public event VideoDecodingCallback VideoDecoding;

        public event RecordVideoPlayCallback RecordVideoPlay;

        public WELTEVIA.FilePlayer.IPlayer FilePlayer
        {
            get
            {
                // The factory is called only while the field is null, so the first caller creates
                // the player and every later call returns that same object.
                if (RecordFilePlayer == null)
                {
                    RecordFilePlayer = WELTEVIA.FilePlayer.Factory.GetPlayer(Provider.Selvero);
                }
                return RecordFilePlayer;
            }
        }

        /// <summary>
        /// Builds the native work parameter struct with the two callbacks and zero user data,
        /// copies it into unmanaged memory for the initialize call, and frees that memory right
        /// after the call returns.
        /// </summary>
        public ErrorCodes Init()
        {
            try
            {
                // A second call after a successful one returns Success without touching the native
                // library.
                if (Inited)
                    return ErrorCodes.Success;

                s_work_parameter sWorkParameter = new s_work_parameter();
                sWorkParameter.callbackCommon = _callback_common_respond;
                sWorkParameter.callbackMediaData = _callback_media_data;
                sWorkParameter._commonRespondUserdata1 = 0;
                sWorkParameter._commonRespondUserdata2 = 0;
                sWorkParameter._mediaDataUserdata1 = 0;
                sWorkParameter._mediaDataUserdata2 = 0;
                sWorkParameter._xmlStreamData = IntPtr.Zero;
                // _size is set to the marshalled size of the struct before allocation, so the
                // buffer exactly fits what StructureToPtr writes.
                sWorkParameter._size = Marshal.SizeOf(typeof(s_work_parameter));
                IntPtr inPtr = Marshal.AllocHGlobal(sWorkParameter._size);
                Marshal.StructureToPtr(sWorkParameter, inPtr, true);
                // The native library receives a pointer to the copied struct. The delegates inside
                // it stay alive through the instance fields, not through this buffer.
                ErrorCode nRet = HMediaClient_Network_Initialize(inPtr);
                // Freed right after the call, so the native side is expected to have read what it
                // needs by the time initialize returns.
                Marshal.FreeHGlobal(inPtr);
                // Success is returned even when the native call fails. Only Inited records the
                // outcome, so a failed initialize shows up later as UnInit from the other methods.
                if (nRet == ErrorCode.e_error_code_succeed)
                    Inited = true;

                return ErrorCodes.Success;
            }
            catch (Exception ex)
            {
                return ErrorCodes.Exp;
            }
        }

        public ErrorCodes UnInit()
        {
            if (!Inited)
                return ErrorCodes.UnInit;

            return ErrorCodes.Success;
        }

        public ErrorCodes ConvertRecord(out int handle, RecordInfo recordFile, FileExtensions extension, string storeFile)
        {
            handle = -1;

            if (!Inited)
                return ErrorCodes.UnInit;

            try
            {
                Logger.APILog(System.Diagnostics.TraceEventType.Error, "录像格式转换", "未实现");
                return ErrorCodes.UnSupport;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="downloadHandle"></param>
        /// <param name="recordInfo"></param>
        /// <param name="storeFileName"></param>
        /// <param name="realStoreFileName"></param>
        /// <returns></returns>
        public ErrorCodes DownloadFile(out int downloadHandle, RecordInfo recordInfo, string storeFileName, out string realStoreFileName)
        {
            // Both outs are set before any check, so every early return leaves handle -1 and a
            // null file name.
            downloadHandle = -1;
            realStoreFileName = null;

            if (!Inited)
                return ErrorCodes.UnInit;

            // A blank target path is rejected before anything is registered or sent.
            if (string.IsNullOrWhiteSpace(storeFileName))
            {
                return ErrorCodes.ParamError;
            }

            try
            {
                // The handle becomes both the key in _tasksVideoDownload and the session ID in the
                // request, which is how progress replies find their entry.
                int handle = Helper.GlobalHandle;
                // The device is looked up by the DeviceNo stored in the record, not passed in. An
                // unknown number is logged and returns ParamError.
                var dev = DataEntry.Instance.GetModel<Device>(d => d.DeviceNo == recordInfo.DeviceNo);
                if (dev == null)
                {
                    Logger.Error("录像下载失败：设备号无效" + recordInfo.DeviceNo);
                    return ErrorCodes.ParamError;
                }
                // The entry is added before sending, so progress replies that arrive during
                // StartBussiness already find it. ChannelNum is a 0-based index into dev.Channels,
                // and an out-of-range value throws before anything is added.
                _tasksVideoDownload.Add(handle.ToString(), new VideoDownloadHandle { Dev = dev, CH = dev.Channels[recordInfo.ChannelNum] });

                // Records found on the terminal are fetched from the media server and all others
                // from the store server. Image queries send fileType "3" and everything else "6".
                // The retry count is "-1" and the record's FileLenght is sent as the expected
                // size.
                var model = new M_RQFileTransfer
                {
                    network = new M_NetWork()
                    {
                        host = recordInfo.UserQueryLocation == ResourceLocation.Terminal ? $"{dev.MediaSer.Addr}:{dev.MediaSer.Port}" : $"{dev.StoreSer.Addr}:{dev.StoreSer.Port}",
                        retryCount = "-1",
                    },
                    request = new M_RQFileTransfer_request
                    {
                        payload = new M_RQFileTransfer_payload
                        {
                            fileName = recordInfo.FilePath,
                            deviceID = dev.DeviceNo,
                            sessionID = handle.ToString(),
                            fileType = recordInfo.QueryType == PlaybackQueryType.Image ? "3" : "6",
                            action = "0",
                            fileSize = recordInfo.FileLenght.ToString()
                        }
                    },
                    path = storeFileName,
                };

                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "下载文件[按文件]", "开始调用接口----");
                // Progress and completion for this download arrive later as 4002 replies handled
                // by the download branch of the reply callback.
                ErrorCodes ec = StartBussiness(model);
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "下载文件[按文件]", $"接口返回结果{ec.ToString()}");

                // The handle and file name are handed out only when the request was accepted, so
                // callers can treat -1 as "not started".
                if (ec == ErrorCodes.Success)
                {
                    downloadHandle = handle;
                    realStoreFileName = storeFileName;
                }

                return ec;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        /// <summary>
        /// 下载录像文件
        /// </summary>
        /// <param name="downloadHandle">录像下载句柄</param>
        /// <param name="recordInfo">录像文件信息</param>
        /// <param name="begin">开始时间</param>
        /// <param name="end">结束时间</param>
        /// <param name="storeFileName">录像存储文件名</param>
        /// <param name="realStoreFileName">下载录像时实际存储的录像文件</param>
        /// <returns>接口调用返回值</returns>
        public ErrorCodes DownloadRecordFile(out int downloadHandle, RecordInfo recordInfo, DateTime? begin, DateTime? end, string storeFileName, out string realStoreFileName)
        {
            // Both outs start as -1 and null and change only on success.
            downloadHandle = -1;
            realStoreFileName = null;

            if (!Inited)
                return ErrorCodes.UnInit;

            if (string.IsNullOrWhiteSpace(storeFileName))
            {
                return ErrorCodes.ParamError;
            }

            try
            {
                // As in DownloadFile, the handle is both the task key and the session ID in the
                // request.
                int handle = Helper.GlobalHandle;
                var dev = DataEntry.Instance.GetModel<Device>(d => d.DeviceNo == recordInfo.DeviceNo);
                if (dev == null)
                {
                    Logger.Error("录像下载失败：设备号无效" + recordInfo.DeviceNo);
                    return ErrorCodes.ParamError;
                }
                // Registered before the request is sent, so a 50003 percent reply or a 3008
                // failure reply can find the entry.
                _tasksVideoDownload.Add(handle.ToString(), new VideoDownloadHandle { Dev = dev, CH = dev.Channels[recordInfo.ChannelNum] });

                // The target always gets an .mp4 extension, for example "C:\rec\a.dat" becomes
                // "C:\rec\a.mp4" and "clip" becomes "clip.mp4". The changed name is what
                // realStoreFileName returns.
                storeFileName = Path.ChangeExtension(storeFileName, ".mp4");

                // Times given as arguments override the record's own. The channel is sent 1-based,
                // so ChannelNum 0 becomes "1". With begin set, fileName is empty. Otherwise the
                // record's FilePath is sent unless it starts with '/', so FilePath must be
                // non-empty in that case because its first character is read.
                var model = new M_RQVideoDownload
                {
                    network = new M_NetWork()
                    {
                        host = recordInfo.UserQueryLocation == ResourceLocation.Terminal ? $"{dev.MediaSer.Addr}:{dev.MediaSer.Port}" : $"{dev.StoreSer.Addr}:{dev.StoreSer.Port}",
                        retryCount = "0",
                    },

                    request = new M_RQVideoDownload_request
                    {
                        action = "3008",
                        payload = new M_RQVideoDownload_request_payload
                        {
                            channel = (recordInfo.ChannelNum + 1).ToString(),
                            deviceID = recordInfo.DeviceNo,
                            sessionID = handle.ToString(),
                            startTime = begin.HasValue ? begin.Value.ToString("yyyy-MM-dd HH:mm:ss") : recordInfo.Begin.ToString("yyyy-MM-dd HH:mm:ss"),
                            stopTime = end.HasValue ? end.Value.ToString("yyyy-MM-dd HH:mm:ss") : recordInfo.End.ToString("yyyy-MM-dd HH:mm:ss"),
                            fileName = begin.HasValue ? "" : (recordInfo.FilePath[0] == '/' ? "" : recordInfo.FilePath),
                        }
                    },
                    path = storeFileName,
                };

                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "下载录像[按时间]", "开始调用接口----");
                ErrorCodes ec = StartBussiness(model);
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "下载录像[按时间]", $"接口返回结果{ec.ToString()}");

                // realStoreFileName reports the .mp4 path actually written, which can differ from
                // the name the caller passed.
                if (ec == ErrorCodes.Success)
                {
                    downloadHandle = handle;
                    realStoreFileName = storeFileName;
                }

                return ec;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        /// <summary>
        /// 获取下载进度
        /// </summary>
        /// <param name="progress"></param>
        /// <param name="downloadHandle"></param>
        /// <returns></returns>
        public ErrorCodes GetDownloadProgress(out int progress, int downloadHandle)
        {
            // progress stays 0 for every failure return.
            progress = 0;

            if (!Inited)
            {
                Logger.APILog(System.Diagnostics.TraceEventType.Error, "获取下载进度", "未初始化");
                return ErrorCodes.UnInit;
            }

            try
            {
                // The handle must belong to a download started in this instance. Any other value
                // gives InvalidHandle.
                if (_tasksVideoDownload.ContainsKey(downloadHandle.ToString()))
                {
                    // Progress is a 0 to 100 double truncated toward zero, so 99.7 reads as 99
                    // until a reply at or above 100 arrives.
                    progress = (int)_tasksVideoDownload[downloadHandle.ToString()].Progress;
                    return ErrorCodes.Success;
                }
                return ErrorCodes.InvalidHandle;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        /// <summary>
        /// 获取当前流量
        /// </summary>
        /// <param name="flowRate"></param>
        /// <param name="realHandle"></param>
        /// <returns></returns>
        public ErrorCodes GetVideoFlowRate(out int flowRate, int realHandle)
        {
            // -1 distinguishes "no value" from a real reading of 0 before the first bitrate reply.
            flowRate = -1;

            if (!Inited)
                return ErrorCodes.UnInit;

            try
            {
                if (_tasksLiveVideo.ContainsKey(realHandle.ToString()))
                {
                    // Truncates the last reported bitrate, for example 1536.8 becomes 1536. Before
                    // any 50002 reply it reads 0.
                    flowRate = (int)_tasksLiveVideo[realHandle.ToString()].bps;
                    return ErrorCodes.Success;
                }
                return ErrorCodes.InvalidHandle;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        /// <summary>
        /// Called directly and by PlayControl for OpenSound and CloseSound. The request carries
        /// only the session ID and "true" or "false", with no network section, so it identifies its
        /// session by that ID alone.
        /// </summary>
        public ErrorCodes LiveSoundControl(int realHandle, bool open)
        {
            if (!Inited)
                return ErrorCodes.UnInit;

            try
            {
                // Nested objects are created one by one because each level starts out null on a
                // new model.
                var model = new M_RQStreamControl();
                model.request = new M_RQStreamControl_request();
                model.request.payload = new M_RQStreamControl_payload();
                model.request.payload.sessionID = realHandle.ToString();
                model.request.payload.sound = open ? "true" : "false";

                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "声音控制", "调用开始-----");
                ErrorCodes r = StartBussiness(model);
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "声音控制", "调用结束：" + r.ToString());
                return r;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        /// <summary>
        /// Builds one channel list, then sends a query request with action 3002 whose file type
        /// depends on qt and recordType. Results come back as 4000 replies handled in the reply
        /// callback, which calls callback once per file and then once with Success or an error
        /// code.
        /// </summary>
        public ErrorCodes MediaQuery(out int handle, Device dev, List<VideoChannel> channels, DateTime begin, DateTime end, ResourceLocation location, WELTEVIA.Fenrolia.Media.RecordType recordType, EventType alarmType, PlaybackQueryType qt, RecordQueryCallback callback)
        {
            handle = -1;

            if (!Inited)
                return ErrorCodes.UnInit;

            if (callback == null)
                return ErrorCodes.ParamError;

            try
            {
                // The channel list is a ';'-separated string of 1-based channel numbers shared by
                // every query type below.
                string ch = "";
                // With no channels given, every channel of the device is queried. A device with 3
                // channels gives "1;2;3;" before trimming.
                if (channels == null || channels.Count == 0)
                {
                    for (int i = 0; i < dev.Channels.Count; i++)
                    {
                        ch += (i + 1).ToString() + ";";
                    }
                }
                else
                {
                    // Explicit channels use their 0-based Number plus one, so Numbers 0 and 2 give
                    // "1;3;".
                    foreach (var item in channels)
                    {
                        ch += (item.Number + 1).ToString() + ";";
                    }
                }
                // Only the trailing separator is removed, giving for example "1;2;3".
                ch = ch.TrimEnd(';');

                // Each supported type registers the task before sending, so the reply finds it.
                // handle is set only when StartBussiness succeeds.
                switch (qt)
                {
                    case PlaybackQueryType.Record:
                        {
                            if (!Inited)
                                return ErrorCodes.UnInit;

                            try
                            {
                                // Used as both the dictionary key and the request session ID,
                                // which the reply echoes back.
                                int h = Helper.GlobalHandle;
                                _tasksVideoQuery.Add(h.ToString(), new RecordQueryHandle
                                {
                                    callback = callback,
                                    dev = dev,
                                    queryType = qt,
                                    location = location,
                                });

                                M_RQVideoQuery _rQmodel = new M_RQVideoQuery();
                                string host;
                                int port;

                                // Record queries accept four locations. Both GB platform locations
                                // use the download server, and any other location returns
                                // UnSupport after the task was already registered.
                                if (location == ResourceLocation.Terminal)
                                {
                                    host = dev.MediaSer.Addr;
                                    port = dev.MediaSer.Port;
                                }
                                else if (location == ResourceLocation.FTP)
                                {
                                    host = dev.StoreSer.Addr;
                                    port = dev.StoreSer.Port;
                                }
                                else if (location == ResourceLocation.GBPlatformKeyFrame)
                                {
                                    host = dev.DoloadSer.Addr;
                                    port = dev.DoloadSer.Port;
                                }
                                else if (location == ResourceLocation.GBPlatformRecord)
                                {
                                    host = dev.DoloadSer.Addr;
                                    port = dev.DoloadSer.Port;
                                }
                                else return ErrorCodes.UnSupport;
                                _rQmodel.network = new M_NetWork
                                {
                                    host = $"{host}:{port}",
                                    retryCount = "0"
                                };

                                // Alarm record queries send fileType "2" and every other record
                                // type sends "1". Times are formatted to the second.
                                _rQmodel.request = new M_RQVideoQuery_request
                                {
                                    action = "3002",
                                    payload = new M_RQVideoQuery_request_payload
                                    {
                                        channelList = ch,
                                        deviceID = dev.DeviceNo,
                                        sessionID = h.ToString(),
                                        startTime = begin.ToString("yyyy-MM-dd HH:mm:ss"),
                                        stopTime = end.ToString("yyyy-MM-dd HH:mm:ss"),
                                        fileType = recordType == WELTEVIA.Fenrolia.Media.RecordType.Alarm ? "2" : "1",
                                    },
                                };

                                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "录像查询", "调用开始-----");
                                ErrorCodes r = StartBussiness(_rQmodel);
                                if (r == ErrorCodes.Success)
                                {
                                    handle = h;
                                }
                                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "录像查询", "调用结束：" + r.ToString());
                                return r;
                            }
                            catch (Exception ex)
                            {
                                Logger.Exp(ex);
                                return ErrorCodes.Exp;
                            }
                        }
                    // Track queries are logged and break out of the switch, so they reach the
                    // UnSupport return after it.
                    case PlaybackQueryType.Track:
                        {
                            Logger.APILog(System.Diagnostics.TraceEventType.Error, "轨迹查询", "未实现");
                            break;
                        }
                    // Same flow as Record, but only the terminal and FTP locations are accepted.
                    // Image file types are "4" for alarm and "3" otherwise.
                    case PlaybackQueryType.Image:
                        {
                            if (!Inited)
                                return ErrorCodes.UnInit;

                            try
                            {
                                int h = Helper.GlobalHandle;
                                _tasksVideoQuery.Add(h.ToString(), new RecordQueryHandle
                                {
                                    callback = callback,
                                    dev = dev,
                                    queryType = qt,
                                    location = location,
                                });

                                // Separate model and host variables per case keep each case
                                // independent of the others.
                                M_RQVideoQuery model = new M_RQVideoQuery();
                                string host;
                                int port;
                                if (location == ResourceLocation.Terminal)
                                {
                                    host = dev.MediaSer.Addr;
                                    port = dev.MediaSer.Port;
                                }
                                else if (location == ResourceLocation.FTP)
                                {
                                    host = dev.StoreSer.Addr;
                                    port = dev.StoreSer.Port;
                                }
                                else return ErrorCodes.UnSupport;

                                model.network = new M_NetWork
                                {
                                    host = $"{host}:{port}",
                                    retryCount = "0"
                                };

                                // Only the file type distinguishes this request from the Record
                                // case, apart from the narrower set of accepted locations.
                                model.request = new M_RQVideoQuery_request
                                {
                                    action = "3002",
                                    payload = new M_RQVideoQuery_request_payload
                                    {
                                        channelList = ch,
                                        deviceID = dev.DeviceNo,
                                        sessionID = h.ToString(),
                                        startTime = begin.ToString("yyyy-MM-dd HH:mm:ss"),
                                        stopTime = end.ToString("yyyy-MM-dd HH:mm:ss"),
                                        fileType = recordType == WELTEVIA.Fenrolia.Media.RecordType.Alarm ? "4" : "3",
                                    },
                                };

                                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "图像查询", "调用开始-----");
                                ErrorCodes r = StartBussiness(model);
                                if (r == ErrorCodes.Success)
                                {
                                    handle = h;
                                }
                                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "图像查询", "调用结束：" + r.ToString());
                                return r;
                            }
                            catch (Exception ex)
                            {
                                Logger.Exp(ex);
                                return ErrorCodes.Exp;
                            }
                        }

                    // Same flow as Image, with file types "254" for alarm and "253" otherwise.
                    case PlaybackQueryType.TrackFileList:
                        {
                            if (!Inited)
                                return ErrorCodes.UnInit;

                            try
                            {
                                int h = Helper.GlobalHandle;
                                _tasksVideoQuery.Add(h.ToString(), new RecordQueryHandle
                                {
                                    callback = callback,
                                    dev = dev,
                                    queryType = qt,
                                    location = location,
                                });

                                M_RQVideoQuery model = new M_RQVideoQuery();
                                string host;
                                int port;

                                if (location == ResourceLocation.Terminal)
                                {
                                    host = dev.MediaSer.Addr;
                                    port = dev.MediaSer.Port;
                                }
                                else if (location == ResourceLocation.FTP)
                                {
                                    host = dev.StoreSer.Addr;
                                    port = dev.StoreSer.Port;
                                }
                                else return ErrorCodes.UnSupport;

                                model.network = new M_NetWork
                                {
                                    host = $"{host}:{port}",
                                    retryCount = "0"
                                };

                                model.request = new M_RQVideoQuery_request
                                {
                                    action = "3002",
                                    payload = new M_RQVideoQuery_request_payload
                                    {
                                        channelList = ch,
                                        deviceID = dev.DeviceNo,
                                        sessionID = h.ToString(),
                                        startTime = begin.ToString("yyyy-MM-dd HH:mm:ss"),
                                        stopTime = end.ToString("yyyy-MM-dd HH:mm:ss"),
                                        fileType = recordType == WELTEVIA.Fenrolia.Media.RecordType.Alarm ? "254" : "253",
                                    },
                                };

                                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "录像查询", "调用开始-----");
                                ErrorCodes r = StartBussiness(model);
                                if (r == ErrorCodes.Success)
                                {
                                    handle = h;
                                }
                                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "录像查询", "调用结束：" + r.ToString());
                                return r;
                            }
                            catch (Exception ex)
                            {
                                Logger.Exp(ex);
                                return ErrorCodes.Exp;
                            }
                        }

                    // Sends fileType "6" whatever recordType is. Its replies keep channel numbers
                    // as sent, because the reply handler subtracts one only for the other query
                    // types.
                    case PlaybackQueryType.RecordFileList:
                        {
                            if (!Inited)
                                return ErrorCodes.UnInit;

                            try
                            {
                                int h = Helper.GlobalHandle;
                                _tasksVideoQuery.Add(h.ToString(), new RecordQueryHandle
                                {
                                    callback = callback,
                                    dev = dev,
                                    queryType = qt,
                                    location = location,
                                });

                                M_RQVideoQuery model = new M_RQVideoQuery();
                                string host;
                                int port;

                                if (location == ResourceLocation.Terminal)
                                {
                                    host = dev.MediaSer.Addr;
                                    port = dev.MediaSer.Port;
                                }
                                else if (location == ResourceLocation.FTP)
                                {
                                    host = dev.StoreSer.Addr;
                                    port = dev.StoreSer.Port;
                                }
                                else return ErrorCodes.UnSupport;

                                model.network = new M_NetWork
                                {
                                    host = $"{host}:{port}",
                                    retryCount = "0"
                                };

                                model.request = new M_RQVideoQuery_request
                                {
                                    action = "3002",
                                    payload = new M_RQVideoQuery_request_payload
                                    {
                                        channelList = ch,
                                        deviceID = dev.DeviceNo,
                                        sessionID = h.ToString(),
                                        startTime = begin.ToString("yyyy-MM-dd HH:mm:ss"),
                                        stopTime = end.ToString("yyyy-MM-dd HH:mm:ss"),
                                        fileType = "6",
                                    },
                                };

                                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "录像查询", "调用开始-----");
                                ErrorCodes r = StartBussiness(model);
                                if (r == ErrorCodes.Success)
                                {
                                    handle = h;
                                }
                                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "录像查询", "调用结束：" + r.ToString());
                                return r;
                            }
                            catch (Exception ex)
                            {
                                Logger.Exp(ex);
                                return ErrorCodes.Exp;
                            }
                        }
                }
                // Reached by Track and by any query type the switch does not list.
                return ErrorCodes.UnSupport;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }
        /// <summary>
        /// Translates a playback command into a control request for an existing playback session.
        /// GetTimePlayed is answered from stored progress and does not send anything.
        /// </summary>
        public ErrorCodes PlayControl(int playHandle, PlayMode vs, PlayControlCmd cmd, out int paramOut, int paramIn = -1, object argEx = null)
        {
            paramOut = -1;

            if (!Inited)
                return ErrorCodes.UnInit;

            // Only handles registered by StartPlaybackByTime or the single-file
            // StartPlaybackByFile are in _tasksPlayback, so handles from the multi-channel
            // StartPlaybackByFile overload get InvalidHandle here.
            if (!_tasksPlayback.ContainsKey(playHandle.ToString()))
                return ErrorCodes.InvalidHandle;

            // The stored task supplies begin for SetTimePlayed and progressTime for Seek.
            PlaybackHandle task = _tasksPlayback[playHandle.ToString()];

            try
            {
                // Each command that needs a request fills this model. Commands that leave it null
                // return UnSupport at the end.
                M_RQPlaybackControl playbackControl = null;
                switch (cmd)
                {
                    // Sound commands reuse LiveSoundControl with the play handle as the session ID
                    // and return its result directly.
                    case PlayControlCmd.OpenSound:
                        return LiveSoundControl(playHandle, true);
                    case PlayControlCmd.CloseSound:
                        return LiveSoundControl(playHandle, false);
                    case PlayControlCmd.SetVolume:
                        Logger.APILog(System.Diagnostics.TraceEventType.Error, "设置音量", "未实现");
                        break;
                    case PlayControlCmd.GetVolume:
                        Logger.APILog(System.Diagnostics.TraceEventType.Error, "获取音量", "未实现");
                        break;
                    // Sends action "1" with no offset or file name.
                    case PlayControlCmd.PauseResume:
                        {
                            playbackControl = new M_RQPlaybackControl
                            {
                                request = new M_RQPlaybackControl_request
                                {
                                    payload = new M_RQPlaybackControl_payload
                                    {
                                        sessionID = playHandle.ToString(),
                                        action = "1",
                                    }
                                }
                            };
                        }
                        break;
                    case PlayControlCmd.Stop:
                        Logger.APILog(System.Diagnostics.TraceEventType.Error, "停止", "未实现");
                        break;
                    // Sends action "2" with an empty file name and no offset.
                    case PlayControlCmd.Pause:
                        {
                            playbackControl = new M_RQPlaybackControl
                            {
                                request = new M_RQPlaybackControl_request
                                {
                                    payload = new M_RQPlaybackControl_payload
                                    {
                                        sessionID = playHandle.ToString(),
                                        action = "2",
                                        fileName = "",
                                    }
                                }
                            };
                        }
                        break;
                    // The speed is sent as 2 raised to paramIn, so paramIn 2 gives "4", 0 gives
                    // "1" and -1 (the default) gives "0.5".
                    case PlayControlCmd.SetPlayForwardSpeed:
                        {
                            playbackControl = new M_RQPlaybackControl
                            {
                                request = new M_RQPlaybackControl_request
                                {
                                    payload = new M_RQPlaybackControl_payload
                                    {
                                        sessionID = playHandle.ToString(),
                                        offset = Math.Pow(2, paramIn).ToString(),
                                        action = "3",
                                        fileName = "",
                                    }
                                }
                            };
                        }
                        break;
                    case PlayControlCmd.SetPlayBackSpeed:
                        Logger.APILog(System.Diagnostics.TraceEventType.Error, "慢放", "未实现");
                        break;
                    // Absolute position measured from the session's begin. With begin 10:00:00 and
                    // paramIn 90, offset is "10:01:30". This request sets no action field.
                    case PlayControlCmd.SetTimePlayed:
                        {
                            playbackControl = new M_RQPlaybackControl
                            {
                                request = new M_RQPlaybackControl_request
                                {
                                    payload = new M_RQPlaybackControl_payload
                                    {
                                        sessionID = playHandle.ToString(),
                                        offset = task.begin.AddSeconds(paramIn).ToString("yyyy-MM-dd HH:mm:ss"),
                                    }
                                }
                            };
                        }
                        break;
                    // Relative seek from the last reported position with action "0". Before any
                    // progress reply, progressTime is DateTime.MinValue, so a negative paramIn
                    // makes AddSeconds throw and the method returns Exp.
                    case PlayControlCmd.Seek:
                        {
                            playbackControl = new M_RQPlaybackControl
                            {
                                request = new M_RQPlaybackControl_request
                                {
                                    payload = new M_RQPlaybackControl_payload
                                    {
                                        sessionID = playHandle.ToString(),
                                        offset = (task.progressTime.AddSeconds(paramIn)).ToString("yyyy-MM-dd HH:mm:ss"),
                                        action = "0",
                                        fileName = "",
                                    }
                                }
                            };
                        }
                        break;
                    // Answered locally from the last progress reply without sending a request.
                    case PlayControlCmd.GetTimePlayed:
                        {
                            if (!_tasksPlayback.ContainsKey(playHandle.ToString()))
                            {
                                return ErrorCodes.InvalidHandle;
                            }
                            PlaybackHandle t = _tasksPlayback[playHandle.ToString()];
                            if (t.progressTime == DateTime.MinValue)
                            {
                                paramOut = 0;
                            }
                            else
                            {
                                // Elapsed seconds since begin, truncated. With begin 10:00:00 and
                                // progress 10:02:15.6, paramOut is 135.
                                paramOut = (int)(t.progressTime - t.begin).TotalSeconds;
                            }
                            return ErrorCodes.Success;
                        }
                    case PlayControlCmd.GetPlayStamp:
                        Logger.APILog(System.Diagnostics.TraceEventType.Error, "获取时间戳", "未实现");
                        break;
                    // Sends action "3" with offset "1", the same request SetPlayForwardSpeed sends
                    // for paramIn 0.
                    case PlayControlCmd.PlayIFrame:
                        {
                            playbackControl = new M_RQPlaybackControl
                            {
                                request = new M_RQPlaybackControl_request
                                {
                                    payload = new M_RQPlaybackControl_payload
                                    {
                                        sessionID = playHandle.ToString(),
                                        offset = "1",
                                        action = "3",
                                        fileName = "",
                                    }
                                }
                            };
                        }
                        break;
                    case PlayControlCmd.OneFrameForward:
                        Logger.APILog(System.Diagnostics.TraceEventType.Error, "帧进", "未实现");
                        break;
                    case PlayControlCmd.OneFrameBack:
                        Logger.APILog(System.Diagnostics.TraceEventType.Error, "帧退", "未实现");
                        break;
                    // Refresh sends action "2" with offset "0".
                    case PlayControlCmd.Refresh:
                        {
                            playbackControl = new M_RQPlaybackControl
                            {
                                request = new M_RQPlaybackControl_request
                                {
                                    payload = new M_RQPlaybackControl_payload
                                    {
                                        sessionID = playHandle.ToString(),
                                        offset = "0",
                                        action = "2",
                                        fileName = "",
                                    }
                                }
                            };
                        }
                        break;
                    // Sends exactly the same request as Refresh.
                    case PlayControlCmd.SetWindowCount:
                        {
                            playbackControl = new M_RQPlaybackControl
                            {
                                request = new M_RQPlaybackControl_request
                                {
                                    payload = new M_RQPlaybackControl_payload
                                    {
                                        sessionID = playHandle.ToString(),
                                        offset = "0",
                                        action = "2",
                                        fileName = "",
                                    }
                                }
                            };
                        }
                        break;
                    default:
                        break;
                }

                // Control requests carry no network section. The session ID alone tells the native
                // library which playback to act on.
                if (playbackControl != null)
                {
                    Logger.APILog(System.Diagnostics.TraceEventType.Verbose, cmd.ToString(), "调用开始----");
                    var ec = StartBussiness(playbackControl);
                    Logger.APILog(System.Diagnostics.TraceEventType.Verbose, cmd.ToString(), $"调用结束：{ec.ToString()}");
                    return ec;
                }
                // Reached only by commands that built no request.
                return ErrorCodes.UnSupport;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        /// <summary>
        /// 播放本地文件
        /// </summary>
        /// <param name="playHandle"></param>
        /// <param name="file"></param>
        /// <param name="playBegin"></param>
        /// <param name="ctrlHandle"></param>
        /// <returns></returns>
        public ErrorCodes PlayLocalFile(out int playHandle, RecordInfo file, DateTime playBegin, IntPtr ctrlHandle)
        {
            playHandle = -1;

            if (!Inited)
                return ErrorCodes.UnInit;

            try
            {
                Logger.APILog(System.Diagnostics.TraceEventType.Error, "播放本地文件", "未实现");
                return ErrorCodes.UnSupport;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        /// <summary>
        /// Runs the synchronous PlayLocalFile on a thread pool task and packs its result code and
        /// handle into one tuple, because an async method cannot have out parameters.
        /// </summary>
        public async Task<Tuple<ErrorCodes, int>> PlayLocalFileAsync(RecordInfo file, DateTime playBegin, IntPtr ctrlHandle)
        {
            // The handle variable is local to the lambda, so each call gets its own copy.
            return await Task.Run(() =>
            {
                int handle;
                return new Tuple<ErrorCodes, int>(PlayLocalFile(out handle, file, playBegin, ctrlHandle), handle);
            });
        }

        public ErrorCodes PlayLocalFiles(out int playHandle, List<RecordInfo> files, DateTime playBegin, List<IntPtr> ctrlHandle)
        {
            playHandle = -1;
            return ErrorCodes.UnSupport;
        }

        /// <summary>
        /// 云台控制
        /// </summary>
        public ErrorCodes PTZControl(int realHandle, PTZCommand cmd, string speed, string preset, string channel, Device dev)
        {
            if (!Inited)
                return ErrorCodes.UnInit;

            try
            {

                // PTZ requests go to the device's media server with a 60 receive timeout, a 20
                // heartbeat and no retries.
                M_RQStreamControl model = new M_RQStreamControl();
                // Unlike the sound and playback control requests, this one carries its own network
                // section because it is not tied to a running session.
                model.network = new M_NetWork
                {
                    host = $"{dev.MediaSer.Addr}:{dev.MediaSer.Port}",
                    recvTimeOut = "60",
                    heartbeat = "20",
                    retryCount = "0",
                };

                // The session ID comes from DateTime.Now.Ticks rather than Helper.GlobalHandle, so
                // no task entry is made and no handle is returned. The command's integer value
                // becomes the PTZ action, the channel string is passed through unchanged, and
                // speed is used for both axes.
                model.request = new M_RQStreamControl_request
                {
                    payload = new M_RQStreamControl_payload
                    {
                        sessionID = DateTime.Now.Ticks.ToString(),
                        deviceID = dev.DeviceNo,
                        payload = new M_RQStreamControl_payload_PTZ
                        {
                            action = ((int)cmd).ToString(),
                            channel = channel,
                            preset = preset,
                            xspeed = speed,
                            yspeed = speed
                        }
                    },
                    action = "3009",
                };

                // After construction, the payload-level action is set to "3", next to the
                // request-level action "3009".
                model.request.payload.action = "3";

                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "云台", "调用开始----");
                ErrorCodes r = StartBussiness(model);
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "云台", "调用结束：" + r.ToString());
                return r;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        /// <summary>
        /// Stops the native session for the query handle. A session the library no longer knows
        /// still counts as Success, as StopBussiness treats it.
        /// </summary>
        public ErrorCodes RecordQueryCancel(int handle)
        {
            Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "取消录像查询", "调用开始----");
            // No Inited check is made here, but StopBussiness returns UnInit on its own before
            // calling native code.
            var ec = StopBussiness(handle.ToString());
            Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "取消录像查询", $"调用结束：{ec.ToString()}");
            return ec;
        }

        public ErrorCodes SearchDirectory(string path, Action<RecordInfo, bool> callback, WELTEVIA.Fenrolia.Media.RecordType recordType = default(WELTEVIA.Fenrolia.Media.RecordType))
        {
            if (!Inited)
                return ErrorCodes.UnInit;

            try
            {
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "搜索本地目录", "未实现");
                callback?.Invoke(null, true);
                return ErrorCodes.UnSupport;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        public ErrorCodes SetLiveStreamMode(int realHandle, VideoStreamMode mode)
        {
            if (!Inited)
                return ErrorCodes.UnInit;

            try
            {
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "设置流畅度", "未实现");
                return ErrorCodes.UnSupport;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        /// <summary>
        /// Asks the running session to write a snapshot to storeFile. snapFile repeats that path on
        /// success, with no extension change, unlike local recording.
        /// </summary>
        public ErrorCodes Snap(int playHandle, PlayMode vs, string storeFile, out string snapFile)
        {
            snapFile = null;

            if (!Inited)
                return ErrorCodes.UnInit;

            try
            {
                // Only the session ID and snapshot path are sent, with no network section.
                M_RQStreamControl model = new M_RQStreamControl();
                model.request = new M_RQStreamControl_request();
                model.request.payload = new M_RQStreamControl_payload();
                model.request.payload.sessionID = playHandle.ToString();
                model.request.payload.snapshot = storeFile;

                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "抓拍", "调用开始----");
                ErrorCodes r = StartBussiness(model);
                // Success means the request was accepted. This method does not check that the file
                // was written.
                if (r == ErrorCodes.Success)
                {
                    snapFile = storeFile;
                }
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "抓拍", "调用结束：" + r.ToString());
                return r;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        /// <summary>
        /// 开启本地录像
        /// </summary>
        /// <param name="playHandle"></param>
        /// <returns></returns>
        public ErrorCodes StartLocalRecord(int playHandle, string path, out string realPath)
        {
            // realPath stays null unless the request succeeds.
            realPath = null;

            try
            {
                if (!Inited)
                    return ErrorCodes.UnInit;

                if (string.IsNullOrWhiteSpace(path))
                {
                    return ErrorCodes.ParamError;
                }

                // The extension is forced to .mp4, so "D:\rec\cam1.avi" becomes "D:\rec\cam1.mp4".
                // realPath reports that changed path.
                path = Path.ChangeExtension(path, ".mp4");

                // Recording is switched on through the stream control request of the live session,
                // with an empty snapshot so no picture is taken at the same time.
                var model = new M_RQStreamControl()
                {
                    request = new M_RQStreamControl_request
                    {
                        payload = new M_RQStreamControl_payload
                        {
                            sessionID = playHandle.ToString(),
                            snapshot = "",
                            record = new M_RQStreamControl_payload_record
                            {
                                enable = "true",
                                path = path,
                            }
                        }
                    }
                };

                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "本地录像", "调用开始----");
                ErrorCodes r = StartBussiness(model);
                if (r == ErrorCodes.Success)
                {
                    realPath = path;
                }
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "本地录像", "调用结束：" + r.ToString() + "  path: " + path);
                return r;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        /// <summary>
        /// 关闭本地录像
        /// </summary>
        /// <param name="playHandle"></param>
        /// <returns></returns>
        public ErrorCodes StopLocalRecord(int playHandle)
        {
            try
            {
                if (!Inited)
                    return ErrorCodes.UnInit;

                // Mirrors StartLocalRecord with enable "false" and an empty path. The session
                // itself keeps running.
                var model = new M_RQStreamControl()
                {
                    request = new M_RQStreamControl_request
                    {
                        payload = new M_RQStreamControl_payload
                        {
                            sessionID = playHandle.ToString(),
                            snapshot = "",
                            record = new M_RQStreamControl_payload_record
                            {
                                enable = "false",
                                path = "",
                            }
                        }
                    }
                };

                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "停止本地录像", "调用开始----");
                ErrorCodes r = StartBussiness(model);
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "本地录像", "调用结束：" + r.ToString() + " ");
                return r;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        public ErrorCodes SnapDevice(VideoChannel camera, object userParam)
        {
            if (!Inited)
                return ErrorCodes.UnInit;

            try
            {
                Logger.APILog(System.Diagnostics.TraceEventType.Error, "设备抓拍", "未实现");
                return ErrorCodes.UnSupport;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        /// <summary>
        /// On success listenHandle is the session ID to pass to StopAudioListen.
        /// </summary>
        public ErrorCodes StartAudioListen(out int listenHandle, VideoChannel channel)
        {
            listenHandle = -1;

            if (!Inited)
                return ErrorCodes.UnInit;

            try
            {
                int handle = Helper.GlobalHandle;
                // Listening uses workMode "0" on the channel's device media server, with a 1-based
                // channel and retry count "-1". Talkback uses the same model with workMode "1".
                var model = new M_RQAudio()
                {
                    network = new M_NetWork
                    {
                        host = $"{channel.DVR.MediaSer.Addr}:{channel.DVR.MediaSer.Port}",
                        retryCount = "-1",
                    },

                    request = new M_RQAudio_request
                    {
                        payload = new M_RQAudio_Payload
                        {
                            channel = (channel.Number + 1).ToString(),
                            deviceID = channel.DVR.DeviceNo,
                            sessionID = handle.ToString(),
                            workMode = "0",
                        }
                    }
                };

                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "监听", "调用开始----");
                ErrorCodes r = StartBussiness(model);
                if (r == ErrorCodes.Success)
                {
                    listenHandle = handle;
                }
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "监听", "调用结束：" + r.ToString());
                return r;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        /// <summary>
        /// Stops by session ID only. StopBussiness treats an unknown session as Success.
        /// </summary>
        public ErrorCodes StopAudioListen(int listenHandle)
        {
            Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "停止监听", "调用开始----");
            var ec = StopBussiness(listenHandle.ToString());
            Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "停止监听", $"调用结束：{ec.ToString()}");
            return ec;
        }

        /// <summary>
        /// One request covers all devices, with a single handle for StopBroadcast.
        /// </summary>
        public ErrorCodes StartBroadcast(out int broHandle, List<Device> devs)
        {
            broHandle = -1;

            if (!Inited)
                return ErrorCodes.UnInit;

            // An empty or null list is rejected, because the host is taken from the first device.
            if (devs == null || devs.Count == 0)
                return ErrorCodes.ParamError;

            try
            {
                int handle = Helper.GlobalHandle;
                // Device numbers are joined with commas, for example "A1" and "B2" give "A1,B2".
                // Channel is fixed at "1" and the request goes to the first device's media server
                // with workMode "2" and bussType "9".
                var model = new M_RQAudio
                {
                    network = new M_NetWork
                    {
                        host = $"{devs[0].MediaSer.Addr}:{devs[0].MediaSer.Port}",
                        retryCount = "-1",
                    },

                    request = new M_RQAudio_request
                    {
                        payload = new M_RQAudio_Payload
                        {
                            channel = "1",
                            deviceID = string.Join(",", devs.Select(d => d.DeviceNo).ToList()),
                            sessionID = handle.ToString(),
                            workMode = "2",
                            bussType = "9",
                        }
                    }
                };

                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "广播", "调用开始----");
                ErrorCodes r = StartBussiness(model);
                if (r == ErrorCodes.Success)
                {
                    broHandle = handle;
                }
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "广播", "调用结束：" + r.ToString());
                return r;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        /// <summary>
        /// 实时视频播放
        /// </summary>
        /// <param name="playHandle"></param>
        /// <param name="cam"></param>
        /// <param name="ctrlHandle"></param>
        /// <param name="streamType"></param>
        /// <returns></returns>
        public ErrorCodes StartLiveVideo(out int playHandle, VideoChannel cam, IntPtr ctrlHandle, WELTEVIA.Fenrolia.Media.BitStreamTypes streamType = WELTEVIA.Fenrolia.Media.BitStreamTypes.Sub)
        {
            // Overload without a stream mode. It forwards with VideoStreamMode.Smooth, which
            // selects the longer buffer in the overload below.
            playHandle = -1;

            if (!Inited)
                return ErrorCodes.UnInit;

            try
            {
                // The out parameter is filled by the overload, so this method returns whatever
                // that overload reports.
                return StartLiveVideo(out playHandle, cam, ctrlHandle, VideoStreamMode.Smooth, streamType);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        // 视频转发_仅限视频多媒体_开启备份转发
        public ErrorCodes RecordWhileBroadcasting(VideoChannel cam, string sessionID, string path, bool isEnable = true)
        {
            // sessionID must be that of a live session already started. The request only switches
            // its backup recording on or off.
            if (!Inited)
                return ErrorCodes.UnInit;

            try
            {
                // The target folder is created first. A bare file name with no folder makes
                // GetDirectoryName return an empty string, which CreateDirectory rejects, so the
                // method returns Exp.
                Directory.CreateDirectory(Path.GetDirectoryName(path));

                // Sends action 50000 to the camera device's media server with a boolean enable
                // flag and the target path.
                var model = new M_RecordWhileBroadcasting
                {
                    network = new M_NetWork
                    {
                        host = $"{cam.DVR.MediaSer.Addr}:{cam.DVR.MediaSer.Port}",
                        retryCount = "-1",
                    },

                    request = new M_RecordWhileBroadcasting_request
                    {
                        action = "50000",
                        payload = new M_RecordWhileBroadcasting_Payload
                        {
                            sessionID = sessionID,
                            record = new M_RecordWhileBroadcasting_Payload_record
                            {
                                enable = isEnable,
                                path = path,
                            }
                        }
                    }
                };

                return StartBussiness(model);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        /// <summary>
        /// Starts live video rendered into ctrlHandle. On success the session is added to
        /// _tasksLiveVideo, so 50002 bitrate replies can be read through GetVideoFlowRate.
        /// </summary>
        public ErrorCodes StartLiveVideo(out int playHandle, VideoChannel cam, IntPtr ctrlHandle, VideoStreamMode streamMode, WELTEVIA.Fenrolia.Media.BitStreamTypes streamType = BitStreamTypes.Sub)
        {
            playHandle = -1;

            if (!Inited)
                return ErrorCodes.UnInit;

            try
            {
                int handle = Helper.GlobalHandle;
                // The window handle is sent as its decimal string, so the native library draws
                // into that window itself.
                var model = new M_RQLiveVideo()
                {
                    render = ctrlHandle.ToString()
                };

                model.network = new M_NetWork
                {
                    host = $"{cam.DVR.MediaSer.Addr}:{cam.DVR.MediaSer.Port}",
                    retryCount = "-1",
                };

                // The sub stream sends "0" and every other stream type "1". Smooth mode buffers
                // 3000 ms and other modes 500 ms. The channel is 1-based, so Number 0 becomes "1".
                model.request = new M_RQLive_request
                {
                    action = "3000",
                    payload = new M_RQLive_Payload
                    {
                        channel = (cam.Number + 1).ToString(),
                        deviceID = cam.DVR.DeviceNo,
                        sessionID = handle.ToString(),
                        stream = streamType == BitStreamTypes.Sub ? "0" : "1",
                        bufferTimeMs = streamMode == VideoStreamMode.Smooth ? "3000" : "500",
                    },
                };

                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "实时视频", "调用开始----");
                ErrorCodes r = StartBussiness(model);
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "实时视频", "调用结束：" + r.ToString());
                // The handle is handed out and registered only after the native library accepts
                // the request.
                if (r == ErrorCodes.Success)
                {
                    playHandle = handle;

                    // The containment check keeps Add from throwing if the same handle value is
                    // already present.
                    if (!_tasksLiveVideo.ContainsKey(handle.ToString()))
                    {
                        _tasksLiveVideo.Add(handle.ToString(), new LiveVideoHandle
                        {
                            ch = cam,
                        });
                    }
                }
                return r;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        /// <summary>
        /// 按文件回放
        /// </summary>
        /// <param name="playHandle">播放句柄</param>
        /// <param name="file">录像文件</param>
        /// <param name="begin">开始时间</param>
        /// <param name="end">结束时间</param>
        /// <param name="ctrlHandle">显示控件</param>
        /// <returns></returns>
        public ErrorCodes StartPlaybackByFile(out int playHandle, RecordInfo file, DateTime begin, DateTime end, IntPtr ctrlHandle)
        {
            playHandle = -1;

            if (!Inited)
                return ErrorCodes.UnInit;

            try
            {
                // The device comes from the record's DeviceNo. An unknown number leaves dev null,
                // the next line throws, and the method returns Exp.
                var dev = DataEntry.Instance.GetModel<Device>(d => d.DeviceNo == file.DeviceNo);
                // A ChannelNum beyond the device's channel list gives a null channel, and the
                // request below then falls back to channel "1".
                var ch = file.ChannelNum >= dev.Channels.Count ? null : dev.Channels[file.ChannelNum];

                int handle = Helper.GlobalHandle;
                var model = new M_RQPlayback();
                model.render = ctrlHandle.ToString();
                string host = "";
                // FTP, GB platform record and other-domain records play from the store server, GB
                // key frames from the download server and terminal files from the media server.
                // Any other location leaves the host empty.
                switch (file.UserQueryLocation)
                {
                    case ResourceLocation.FTP:
                    case ResourceLocation.GBPlatformRecord:
                    case ResourceLocation.OtherDomainRecord:
                        host = $"{dev.StoreSer.Addr}:{dev.StoreSer.Port}";
                        break;
                    case ResourceLocation.GBPlatformKeyFrame:
                        host = $"{dev.DoloadSer.Addr}:{dev.DoloadSer.Port}";
                        break;
                    case ResourceLocation.Terminal:
                        host = $"{dev.MediaSer.Addr}:{dev.MediaSer.Port}";
                        break;
                    default:
                        break;
                }
                // Terminal playback sends no file name. All other locations send the record's
                // FilePath.
                string fpath = file.UserQueryLocation == ResourceLocation.Terminal ? "" : file.FilePath;
                model.network = new M_NetWork
                {
                    host = host,
                    retryCount = "0",
                };

                // offset is the number of seconds from the file start to the requested begin,
                // rounded by Convert.ToInt32, for example 10:01:30 against a file starting
                // 10:00:00 gives 90. Terminal playback buffers 2500 ms and other locations send an
                // empty buffer value.
                model.request = new M_RQPlayback_request
                {
                    payload = new M_RQPlayback_Payload
                    {
                        channel = ((ch?.Number ?? 0) + 1).ToString(),
                        deviceID = dev.DeviceNo,
                        sessionID = handle.ToString(),
                        offset = Convert.ToInt32((begin - file.Begin).TotalSeconds),
                        startTime = begin.ToString("yyyy-MM-dd HH:mm:ss"),
                        stopTime = end.ToString("yyyy-MM-dd HH:mm:ss"),
                        fileName = fpath,
                        bufferTimeMs = file.UserQueryLocation == ResourceLocation.Terminal ? "2500" : "",
                        actionType = "1",
                    }
                };

                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "远程录像回放", "调用开始----");
                ErrorCodes r = StartBussiness(model);
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "远程录像回放", "调用结束：" + r.ToString());
                // Registered with the requested range so that progress replies and PlayControl can
                // use it.
                if (r == ErrorCodes.Success)
                {
                    playHandle = handle;
                    _tasksPlayback.Add(handle.ToString(), new PlaybackHandle()
                    {
                        channel = ch,
                        device = dev,
                        begin = begin,
                        end = end
                    });
                }
                return r;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        /// <summary>
        /// 按文件回放
        /// </summary>
        /// <param name="playHandle"></param>
        /// <param name="chs"></param>
        /// <param name="deviceNo"></param>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <param name="ctrlHandle"></param>
        /// <param name="isAsyncPlay">是否强制异步预览。</param>
        /// <returns></returns>
        public ErrorCodes StartPlaybackByFile(out int playHandle, string chs, string deviceNo, DateTime begin, DateTime end, IntPtr[] ctrlHandle, bool isAsyncPlay = false)
        {
            // This overload plays several channels of one device at once and returns a single
            // handle.
            playHandle = -1;

            if (!Inited)
                return ErrorCodes.UnInit;

            try
            {
                // An unknown deviceNo leaves dev null, and the first use below throws, so the
                // method returns Exp.
                var dev = DataEntry.Instance.GetModel<Device>(d => d.DeviceNo == deviceNo);

                int handle = Helper.GlobalHandle;
                var model = new M_RQPlayback();
                // One render handle is taken per channel in chs, in order. With chs "1;3" and four
                // window handles, only the first two are joined, as "h1;h2".
                model.render = string.Join(";", ctrlHandle.Take(chs.Split(';').Length));
                string host = "";
                // Always plays from the device's media server, with no file name, zero offset and
                // zero buffer.
                host = $"{dev.MediaSer.Addr}:{dev.MediaSer.Port}";
                string fpath = "";
                model.network = new M_NetWork
                {
                    host = host,
                    retryCount = "0",
                };

                // chs is sent as given, so it must already use the 1-based, ';'-separated form.
                model.request = new M_RQPlayback_request
                {
                    payload = new M_RQPlayback_Payload
                    {
                        channel = chs,
                        deviceID = dev.DeviceNo,
                        sessionID = handle.ToString(),
                        offset = 0,
                        startTime = begin.ToString("yyyy-MM-dd HH:mm:ss"),
                        stopTime = end.ToString("yyyy-MM-dd HH:mm:ss"),
                        fileName = fpath,
                        bufferTimeMs = "0",
                        actionType = "1",
                        isAsyncPlay = isAsyncPlay,
                    }
                };

                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "远程录像回放", "调用开始----");
                ErrorCodes r = StartBussiness(model);
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "远程录像回放", "调用结束：" + r.ToString());
                // This session is not added to _tasksPlayback, so PlayControl returns
                // InvalidHandle for it and its progress replies are ignored.
                if (r == ErrorCodes.Success)
                {
                    playHandle = handle;
                }
                return r;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        /// <summary>
        /// 按时间回放
        /// </summary>
        /// <param name="playhandle">播放句柄</param>
        /// <param name="dev">设备ID</param>
        /// <param name="channel">通道号ID</param>
        /// <param name="begin">回放开始时间</param>
        /// <param name="end">回放结束时间</param>
        /// <param name="ctrlHandle">显示控件句柄</param>
        /// <returns></returns>
        public ErrorCodes StartPlaybackByTime(out int playhandle, Device dev, VideoChannel channel, DateTime begin, DateTime end, ResourceLocation location, IntPtr ctrlHandle)
        {
            // playhandle stays -1 unless the request is accepted.
            playhandle = -1;

            if (!Inited)
                return ErrorCodes.UnInit;

            try
            {
                int handle = Helper.GlobalHandle;
                var model = new M_RQPlayback()
                {
                    render = ctrlHandle.ToString(),
                };

                // The host is always the device's media server.
                string host = $"{dev.MediaSer.Addr}:{dev.MediaSer.Port}";
                model.network = new M_NetWork
                {
                    host = host,
                    retryCount = "0",
                };

                // Only channel, device, session and time range are sent, with no file name, offset
                // or buffer fields. The channel is 1-based.
                model.request = new M_RQPlayback_request
                {
                    payload = new M_RQPlayback_Payload
                    {
                        channel = (channel.Number + 1).ToString(),
                        deviceID = dev.DeviceNo,
                        sessionID = handle.ToString(),
                        startTime = begin.ToString("yyyy-MM-dd HH:mm:ss"),
                        stopTime = end.ToString("yyyy-MM-dd HH:mm:ss"),
                    }
                };

                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "远程录像回放", "调用开始----");
                ErrorCodes r = StartBussiness(model);
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "远程录像回放", "调用结束：" + r.ToString());
                // Registered so that progress replies, PlayControl and GetTimePlayed work for this
                // handle.
                if (r == ErrorCodes.Success)
                {
                    playhandle = handle;
                    _tasksPlayback.Add(handle.ToString(), new PlaybackHandle()
                    {
                        channel = channel,
                        device = dev,
                        begin = begin,
                        end = end
                    });
                }
                return r;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        /// <summary>
        /// 开启对讲
        /// </summary>
        /// <param name="talkHandle"></param>
        /// <param name="channel"></param>
        /// <returns></returns>
        public ErrorCodes StartTalkback(out int talkHandle, VideoChannel channel)
        {
            // talkHandle stays -1 unless the request is accepted.
            talkHandle = -1;

            if (!Inited)
                return ErrorCodes.UnInit;

            try
            {
                int handle = Helper.GlobalHandle;
                // Same request as StartAudioListen except workMode "1".
                var model = new M_RQAudio()
                {
                    network = new M_NetWork
                    {
                        host = $"{channel.DVR.MediaSer.Addr}:{channel.DVR.MediaSer.Port}",
                        retryCount = "-1",
                    },

                    request = new M_RQAudio_request
                    {
                        payload = new M_RQAudio_Payload
                        {
                            channel = (channel.Number + 1).ToString(),
                            deviceID = channel.DVR.DeviceNo,
                            sessionID = handle.ToString(),
                            workMode = "1",
                        }
                    }
                };

                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "对讲", "调用开始----");
                ErrorCodes r = StartBussiness(model);
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "对讲", "调用结束：" + r.ToString());
                if (r == ErrorCodes.Success)
                {
                    talkHandle = handle;
                }
                return r;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        /// <summary>
        /// 关闭对讲
        /// </summary>
        /// <param name="talkHandle"></param>
        /// <returns></returns>
        public ErrorCodes StopTalkback(int talkHandle)
        {
            // Stops the talk session by handle. StopBussiness performs the Inited check.
            Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "停止对讲", "调用开始----");
            var ec = StopBussiness(talkHandle.ToString());
            Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "停止对讲", $"调用结束：{ec.ToString()}");
            return ec;
        }

        /// <summary>
        /// Stops the broadcast session. An already ended session still reports Success.
        /// </summary>
        public ErrorCodes StopBroadcast(int broHandle)
        {
            if (!Inited)
                return ErrorCodes.UnInit;

            try
            {
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "停止广播", "调用开始----");
                var ec = StopBussiness(broHandle.ToString());
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "停止广播", $"调用结束：{ec.ToString()}");
                return ec;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        /// <summary>
        /// 停止下载
        /// </summary>
        /// <param name="downloadHandle"></param>
        /// <returns></returns>
        public ErrorCodes StopDownloadRecordFile(int downloadHandle)
        {
            // Ends the native download session. Progress stays readable through
            // GetDownloadProgress for the same handle afterwards.
            if (!Inited)
                return ErrorCodes.UnInit;

            try
            {
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "停止下载", "调用开始----");
                var ec = StopBussiness(downloadHandle.ToString());
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "停止下载", $"调用结束：{ec.ToString()}");
                return ec;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        /// <summary>
        /// One stop path serves live video, playback, local file play and download sessions,
        /// because they are all native sessions keyed by handle. The play mode is not used.
        /// </summary>
        public ErrorCodes StopPlay(int playHandle, PlayMode pm)
        {
            Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "停止播放", "调用开始----");
            var ec = StopBussiness(playHandle.ToString());
            Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "停止播放", $"调用结束：{ec.ToString()}");
            return ec;
        }

        /// <summary>
        /// 字符串到非托管ANSI字符串指针转换，用完调用系统方法Marshal.FreeHGlobal清理
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static IntPtr DecodeFromUtf8(string str)
        {
            return Marshal.StringToHGlobalAnsi(str);
        }

        #endregion

        /// <summary>
        /// Single exit point to the native library for model-based requests. Every public start or
        /// control method goes through here, and its result is reduced to Success, Failed or Exp.
        /// </summary>
        internal static ErrorCodes StartBussiness(M_RQ rq)
        {
            if (!Inited)
                return ErrorCodes.UnInit;

            try
            {
                // The model is serialized with the current user's name passed to the JSON helper.
                string builder = VSBase.Helper.ToJson(rq, Runtime.CurrentUser.Name);
                // Every occurrence of the text VERSIONINFO becomes VERSION, keys and values alike.
                // This is how the VersionInfo catalog's setting name reaches the wire.
                builder = builder.Replace("VERSIONINFO", "VERSION");

                Log.Logger.Verbose("***执行业务--begin---HMediaClient_Network_ExecuteBusiness******** 参数：\r\n" + builder);
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "执行业务", "调用开始---- 参数：\r\n" + builder);
                // The JSON passes through VSBase.Helper.ToBase64Str before the native call
                // receives it.
                ErrorCode nRet = HMediaClient_Network_ExecuteBusiness(VSBase.Helper.ToBase64Str(builder, true, true));
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "执行业务", $"执行结果：{nRet.ToString()}");
                Log.Logger.Verbose("***执行业务--end---HMediaClient_Network_ExecuteBusiness******* 执行结果：" + nRet.ToString());
                // Only e_error_code_succeed maps to Success. Every other native code collapses
                // into Failed, so callers cannot see which native error occurred.
                if (nRet == ErrorCode.e_error_code_succeed)
                {
                    return ErrorCodes.Success;
                }
                else
                {
                    return ErrorCodes.Failed;
                }
            }
            catch (Exception ex)
            {
                // On an exception the request is serialized again for the log, which itself
                // assumes the model can be serialized.
                Log.Logger.Verbose("***错误业务----HMediaClient_Network_ExecuteBusiness******* 执行：" + VSBase.Helper.ToJson(rq, Runtime.CurrentUser.Name) + "." + ex.Message);
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        /// <summary>
        /// Overload for JSON built by hand, used by SetDeviceParams and the user-defined parameter
        /// read. It skips the VERSIONINFO rename the model overload applies.
        /// </summary>
        internal static ErrorCodes StartBussiness(string json)
        {
            if (!Inited)
                return ErrorCodes.UnInit;

            try
            {
                Log.Logger.Verbose("***执行业务--begin---HMediaClient_Network_ExecuteBusiness******** 参数：\r\n" + json);
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "执行业务", "调用开始---- 参数：\r\n" + json);
                // Same encoding and native call as the model overload.
                ErrorCode nRet = HMediaClient_Network_ExecuteBusiness(VSBase.Helper.ToBase64Str(json, true, true));
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "执行业务", $"执行结果：{nRet.ToString()}");
                Log.Logger.Verbose("***执行业务--end---HMediaClient_Network_ExecuteBusiness******* 执行结果：" + nRet.ToString());
                if (nRet == ErrorCode.e_error_code_succeed)
                {
                    return ErrorCodes.Success;
                }
                else
                {
                    return ErrorCodes.Failed;
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Verbose("***错误业务----HMediaClient_Network_ExecuteBusiness******* 执行：\r\n" + json + "." + ex.Message);
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        /// <summary>
        /// Common stop path for every handle type. The session string must match the sessionID sent
        /// when the business started.
        /// </summary>
        internal static ErrorCodes StopBussiness(string session)
        {
            if (!Inited)
                return ErrorCodes.UnInit;

            try
            {
                Log.Logger.Verbose("***结束业务--begin---HMediaClient_Network_StopBusiness******** 参数：" + session);
                // The native library stops the business identified by the session string.
                ErrorCode nRet = HMediaClient_Network_StopBusiness(session);
                Log.Logger.Verbose("***结束业务--end---HMediaClient_Network_StopBusiness******* 执行结果：" + nRet.ToString());
                // A session the library no longer knows is treated as already stopped, so stopping
                // twice, or after the business has ended, still returns Success.
                if (nRet == ErrorCode.e_error_code_succeed || nRet == ErrorCode.e_error_code_not_exist_session_id)
                {
                    return ErrorCodes.Success;
                }
                return ErrorCodes.Failed;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                Log.Logger.Verbose("***错误业务----HMediaClient_Network_StopBusiness******* 执行：" + session + "." + ex.Message);
                return ErrorCodes.Exp;
            }
        }


        /// <summary>
        /// 设备文件传输
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="dev"></param>
        /// <param name="fileFullName"></param>
        /// <param name="fromServer"></param>
        /// <returns></returns>
        internal static bool DeviceFileTransfer(out int handle, Device dev, string fileFullName, bool fromServer)
        {
            // The handle stays -1 unless the transfer request is accepted.
            handle = -1;

            if (!Inited)
                return false;

            try
            {
                int h = Helper.GlobalHandle;
                // File type "254" and action "1" are sent to the device's media server with retry
                // count "-1". DeviceUpdate sends the same request with file type "5". The
                // fromServer flag is not part of the request.
                var model = new M_RQFileTransfer
                {
                    network = new M_NetWork
                    {
                        host = $"{dev.MediaSer.Addr}:{dev.MediaSer.Port}",
                        retryCount = "-1",
                    },

                    request = new M_RQFileTransfer_request
                    {
                        payload = new M_RQFileTransfer_payload
                        {
                            fileName = fileFullName,
                            deviceID = dev.DeviceNo,
                            sessionID = h.ToString(),
                            fileType = "254",
                            action = "1",
                        }
                    },
                };

                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "设备文件传输", "调用开始-----");
                ErrorCodes r = StartBussiness(model);
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "设备文件传输", "执行结果：" + r.ToString());
                // The handle is registered only after acceptance, and 4002 replies for it then
                // publish upload and upgrade progress events.
                if (r == ErrorCodes.Success)
                {
                    handle = h;

                    // The check keeps Add from throwing if the same handle value is already
                    // registered.
                    if (!_tasksFileTransmission.ContainsKey(h.ToString()))
                    {
                        _tasksFileTransmission.Add(h.ToString(), new FileTransmissionHandle
                        {
                            dev = dev,
                            fileName = fileFullName,
                        });
                    }
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return false;
            }
        }

        /// <summary>
        /// 设备文件传输[上传]，专用于固件升级
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="dev"></param>
        /// <param name="fileFullName"></param>
        /// <param name="fromServer"></param>
        /// <returns></returns>
        internal static bool DeviceUpdate(out int handle, Device dev, string fileFullName, bool fromServer)
        {
            // Same flow as DeviceFileTransfer, differing only in the file type sent, so progress
            // is reported through the same 4002 branch.
            handle = -1;

            if (!Inited)
                return false;

            try
            {
                int h = Helper.GlobalHandle;
                // File type "5" with action "1", sent to the device's media server with unlimited
                // retries ("-1").
                var model = new M_RQFileTransfer
                {
                    network = new M_NetWork
                    {
                        host = $"{dev.MediaSer.Addr}:{dev.MediaSer.Port}",
                        retryCount = "-1",
                    },

                    request = new M_RQFileTransfer_request
                    {
                        payload = new M_RQFileTransfer_payload
                        {
                            fileName = fileFullName,
                            deviceID = dev.DeviceNo,
                            sessionID = h.ToString(),
                            fileType = "5",
                            action = "1",
                        }
                    },
                };

                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "设备升级", "调用开始-----");
                ErrorCodes r = StartBussiness(model);
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "设备升级", "执行结果：" + r.ToString());
                if (r == ErrorCodes.Success)
                {
                    handle = h;

                    if (!_tasksFileTransmission.ContainsKey(h.ToString()))
                    {
                        _tasksFileTransmission.Add(h.ToString(), new FileTransmissionHandle
                        {
                            dev = dev,
                            fileName = fileFullName,
                        });
                    }
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return false;
            }
        }

        /// <summary>
        /// Requests the configuration of one catalog from the device and registers a read task
        /// keyed by a generated session string. The reply arrives as 3007 or 4004, is parsed into a
        /// ConfigRoot and is handed to callback, after which the task is removed.
        /// </summary>
        internal static bool GetDeviceParams(Device dev, ConfigCatalog catalog, Action<Device, IConfig> callback)
        {
            if (!Inited)
                return false;

            try
            {
                // The global handle is used only as the suffix of the session string, not as a
                // dictionary key.
                int h = Helper.GlobalHandle;
                var netModel = new M_NetWork
                {
                    host = $"{dev.MediaSer.Addr}:{dev.MediaSer.Port}",
                    retryCount = "0",
                    heartbeat = "20",
                };

                // The read request uses action 3007. Its payload is chosen by the catalog switch
                // below.
                var model = new M_RQDP_get_All
                {
                    network = netModel,
                    request = new M_RQDP_get_all_request
                    {
                        action = "3007",
                    }
                };

                // Each catalog selects a generic payload type. Its setting type decides which
                // setting section is named in the serialized request.
                switch (catalog)
                {
                    case ConfigCatalog.All:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_all_setting>();
                        break;
                    case ConfigCatalog.Clock:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_clock_setting>();
                        break;
                    case ConfigCatalog.DiskAlarm:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_diskAbnormal_setting>();
                        break;
                    case ConfigCatalog.Display:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_display_setting>();
                        break;
                    case ConfigCatalog.GSensor:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_gsensor_setting>();
                        break;
                    case ConfigCatalog.IOSet:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_ioSet_setting>();
                        break;
                    case ConfigCatalog.Base:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_jtBase_setting>();
                        break;
                    case ConfigCatalog.DialUp:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_dialup_setting>();
                        break;
                    case ConfigCatalog.NetLocal:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_local_setting>();
                        break;
                    case ConfigCatalog.MotionDetect:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_motionDetect_setting>();
                        break;
                    case ConfigCatalog.OSD:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_osd_setting>();
                        break;
                    case ConfigCatalog.Power:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_power_setting>();
                        break;
                    case ConfigCatalog.PTZ:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_ptz_setting>();
                        break;
                    case ConfigCatalog.Record:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_record_setting>();
                        break;
                    case ConfigCatalog.RsBase:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_rsbase_setting>();
                        break;
                    case ConfigCatalog.Server:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_server_setting>();
                        break;
                    case ConfigCatalog.Speed:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_speed_setting>();
                        break;
                    case ConfigCatalog.Store:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_store_setting>();
                        break;
                    case ConfigCatalog.Temp:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_temp_setting>();
                        break;
                    case ConfigCatalog.Upgrade:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_upgrade_setting>();
                        break;
                    case ConfigCatalog.VideoLost:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_videoLost_setting>();
                        break;
                    case ConfigCatalog.VideoOut:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_videoOut_setting>();
                        break;
                    case ConfigCatalog.Voltage:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_voltage_setting>();
                        break;
                    case ConfigCatalog.Wifi:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_wifi_setting>();
                        break;
                    case ConfigCatalog.VersionInfo:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_VERSIONINFO_setting>();
                        break;
                    case ConfigCatalog.UserDefineSelvero:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_UserDefineSelvero_setting>();
                        break;
                    case ConfigCatalog.AiAuth:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_AIAuth_setting>();
                        break;
                    case ConfigCatalog.DMS:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_DMS_setting>();
                        break;
                    case ConfigCatalog.ADAS:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_ADAS_setting>();
                        break;
                    case ConfigCatalog.GpsAngle:
                        model.request.payload = new M_RQDP_get_all_payload<M_RQDP_get_GpsAngle_setting>();
                        break;

                    // These catalogs share one TaiDLT_setting payload, so they produce the same
                    // request apart from the session string.
                    case ConfigCatalog.IOOutput:
                    case ConfigCatalog.Peripheral:
                    case ConfigCatalog.Locator:
                    case ConfigCatalog.LogOptimize:
                    case ConfigCatalog.Report:
                    case ConfigCatalog.FaceIssue:
                        model.request.payload = new M_RQDP_get_all_payload<TaiDLT_setting>();
                        break;
                    // None and unlisted catalogs return false without registering a task or
                    // sending anything.
                    case ConfigCatalog.None:
                    default:
                        Log.Logger.Verbose("设置设备参数", "未实现[" + catalog.ToString() + "]");
                        return false;
                }

                string ss;
                model.request.payload.deviceID = dev.DeviceNo;
                // The session string looks like "getSetting_" plus 32 hex digits from a new GUID
                // plus "_" and the handle, so each read is unique even if handle values repeat.
                model.request.payload.sessionID = ss = "getSetting_" + Guid.NewGuid().ToString("N") + "_" + h.ToString();

                if (model == null)
                    return false;

                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "获取设备参数", "调用开始-----");
                ErrorCodes r = ErrorCodes.Success;
                // The user-defined catalog is sent as hand-built JSON with a paging filter (offset
                // 1, count 300, empty time interval) in place of the setting payload. It goes
                // through the string overload, so the VERSIONINFO rename is not applied.
                if (catalog == ConfigCatalog.UserDefineSelvero)
                {
                    // The anonymous object copies network, action, device ID and session ID from
                    // the model built above, so both request shapes carry the same identifiers.
                    r = StartBussiness(VSBase.Helper.ToJson(new
                    {
                        network = model.network,
                        request = new
                        {
                            action = model.request.action,
                            payload = new
                            {
                                deviceID = model.request.payload.deviceID,
                                sessionID = model.request.payload.sessionID,
                                filter = new
                                {
                                    flags = new
                                    {
                                        offset = 1,
                                        count = 300,
                                        timeInterval = new { },
                                    }
                                },
                            },
                        },
                    }, Runtime.CurrentUser.Name));
                }
                else
                {
                    r = StartBussiness(model);
                }
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "获取设备参数", "调用结束：" + r.ToString());
                // The task is added only after the request is accepted. A refused request leaves
                // nothing pending and returns false.
                if (r == ErrorCodes.Success)
                {
                    if (!_tasksDevParams.ContainsKey(ss))
                    {
                        _tasksDevParams.Add(ss, new DevParamsHandle
                        {
                            dev = dev,
                            isGet = true,
                            callback = callback,
                            catalog = catalog,
                        });
                    }
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return false;
            }
        }

        /// <summary>
        /// Writes one configuration by serializing it into a placeholder inside a request model. It
        /// registers a task like GetDeviceParams, using a "setSetting_" session string.
        /// </summary>
        internal static bool SetDeviceParams(Device dev, IConfig config, Action<Device, IConfig> callback)
        {
            // Unlike the other methods, null arguments throw instead of returning an error code.
            // No try block surrounds this method, so exceptions from serialization reach the
            // caller as well.
            if (config == null || dev == null)
                throw new ArgumentNullException();

            // As in GetDeviceParams, the handle is only the session suffix.
            int h = Helper.GlobalHandle;
            var netModel = new M_NetWork
            {
                host = $"{dev.MediaSer.Addr}:{dev.MediaSer.Port}",
                retryCount = "0",
                heartbeat = "20",
            };

            var model = new M_RQDP_get_All
            {
                network = netModel,
                request = new M_RQDP_get_all_request
                {
                    action = "3007",
                }
            };

            M_RQDP_get_all_payloadBase pp = null;

            // Each catalog fills its named setting with the marker string "_value_". After
            // serialization that marker is replaced by the config's own JSON.
            switch (config.Catalog)
            {
                case ConfigCatalog.Clock:
                    // The marker sits where the catalog's data belongs, for example the CLOCK key
                    // for the Clock catalog.
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_clock_setting>() { setting = { CLOCK = "_value_" } };
                    break;
                case ConfigCatalog.DiskAlarm:
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_diskAbnormal_setting>() { setting = { DiskAbnormal = "_value_" } };
                    break;
                case ConfigCatalog.Display:
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_display_setting>() { setting = { DISPLAY = "_value_" } };
                    break;
                case ConfigCatalog.GSensor:
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_gsensor_setting>() { setting = { GSENSOR = "_value_" } };
                    break;
                case ConfigCatalog.IOSet:
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_ioSet_setting>() { setting = { IOSET = "_value_" } };
                    break;
                case ConfigCatalog.Base:
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_jtBase_setting>() { setting = { JTBASE = "_value_" } };
                    break;
                case ConfigCatalog.DialUp:
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_dialup_setting>() { setting = { DIALUP = "_value_" } };
                    break;
                case ConfigCatalog.NetLocal:
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_local_setting>() { setting = { LOCAL = "_value_" } };
                    break;
                case ConfigCatalog.MotionDetect:
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_motionDetect_setting>() { setting = { MOTIONDETECT = "_value_" } };
                    break;
                case ConfigCatalog.OSD:
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_osd_setting>() { setting = { OSD = "_value_" } };
                    break;
                case ConfigCatalog.Power:
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_power_setting>() { setting = { POWER = "_value_" } };
                    break;
                case ConfigCatalog.PTZ:
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_ptz_setting>() { setting = { PTZ = "_value_" } };
                    break;
                case ConfigCatalog.Record:
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_record_setting>() { setting = { RECORD = "_value_" } };
                    break;
                case ConfigCatalog.RsBase:
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_rsbase_setting>() { setting = { RSBASE = "_value_" } };
                    break;
                case ConfigCatalog.Server:
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_server_setting>() { setting = { SERVER = "_value_" } };
                    break;
                case ConfigCatalog.Speed:
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_speed_setting>() { setting = { SPEED = "_value_" } };
                    break;
                case ConfigCatalog.Store:
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_store_setting>() { setting = { STORE = "_value_" } };
                    break;
                case ConfigCatalog.Temp:
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_temp_setting>() { setting = { TEMP = "_value_" } };
                    break;
                case ConfigCatalog.Upgrade:
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_upgrade_setting>() { setting = { UPGRADE = "_value_" } };
                    break;
                case ConfigCatalog.VideoLost:
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_videoLost_setting>() { setting = { VideoLostAlm = "_value_" } };
                    break;
                case ConfigCatalog.VideoOut:
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_videoOut_setting>() { setting = { VIDEOOUT = "_value_" } };
                    break;
                case ConfigCatalog.Voltage:
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_voltage_setting>() { setting = { VOLTAGE = "_value_" } };
                    break;
                case ConfigCatalog.Wifi:
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_wifi_setting>() { setting = { WIFI = "_value_" } };
                    break;
                case ConfigCatalog.VersionInfo:
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_VERSIONINFO_setting>() { setting = { VERSIONINFO = "_value_" } };
                    break;
                case ConfigCatalog.UserDefineSelvero:
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_UserDefineSelvero_setting>() { setting = { USERDEFINEHOWEN = "_value_" } };
                    break;

                // ADAS and DMS put the marker one level deeper, under sc, so the config JSON lands
                // inside that nested object.
                case ConfigCatalog.ADAS:
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_ADAS_setting>() { setting = { sc = { ADAS = "_value_" } } };
                    break;
                case ConfigCatalog.DMS:
                    pp = new M_RQDP_get_all_payload<M_RQDP_get_DMS_setting>() { setting = { sc = { DMS = "_value_" } } };
                    break;
                case ConfigCatalog.GpsAngle:
                    pp = new M_RQDP_get_all_payload<GpsAngle_setting>() { setting = { gpsAngleConfig = "_value_" } };
                    break;

                // All shares the TaiDLT setting with the other listed catalogs here, while
                // GetDeviceParams reads All with its own all-settings payload.
                case ConfigCatalog.All:
                case ConfigCatalog.IOOutput:
                case ConfigCatalog.Peripheral:
                case ConfigCatalog.Locator:
                case ConfigCatalog.LogOptimize:
                case ConfigCatalog.Report:
                case ConfigCatalog.FaceIssue:
                    pp = new M_RQDP_get_all_payload<TaiDLT_setting>() { setting = { TaiDLT = "_value_" } };
                    break;

                // Unhandled catalogs log and return false before anything is sent.
                case ConfigCatalog.None:
                default:
                    Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "设置设备参数", "未实现[" + config.Catalog.ToString() + "]");
                    return false;
            }

            // The chosen payload replaces the request's payload before the device and session IDs
            // are set on it.
            model.request.payload = pp;

            if (model == null)
            {
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "设置设备参数", "未实现[" + config.Catalog.ToString() + "]");
                return false;
            }

            model.request.payload.deviceID = dev.DeviceNo;
            string sessionId;
            // Same session format as reads, with the "setSetting_" prefix.
            model.request.payload.sessionID = sessionId = "setSetting_" + Guid.NewGuid().ToString("N") + "_" + h.ToString();

            // The config is serialized on its own first, so its JSON can be spliced in as an
            // object rather than as a string.
            string json = VSBase.Helper.ToJson(config, Runtime.CurrentUser.Name);
            // Only the quoted marker is replaced. For example "setting":{"CLOCK":"_value_"}
            // becomes "setting":{"CLOCK":{"a":1}} when the config serializes to {"a":1}.
            string json2 = VSBase.Helper.ToJson(model, Runtime.CurrentUser.Name).Replace("\"_value_\"", json);

            Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "设置设备参数", "调用开始-----");
            // The string overload is used, so the VERSIONINFO key written for the VersionInfo
            // catalog is sent without being renamed.
            ErrorCodes r = StartBussiness(json2);
            Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "设置设备参数", "调用结束：" + r.ToString());
            if (r == ErrorCodes.Success)
            {
                if (!_tasksDevParams.ContainsKey(sessionId))
                {
                    // Stored with isGet true, so the reply handler treats the answer like a read:
                    // it parses a ConfigRoot or ErrorConfig, calls back and removes the entry.
                    _tasksDevParams.Add(sessionId, new DevParamsHandle
                    {
                        dev = dev,
                        isGet = true,
                        callback = callback,
                        catalog = config.Catalog,
                    });
                }
                return true;
            }
            return false;
        }

        #region GPS

        /// <summary>
        /// Downloads the GPS data for a time range to storeFileName through the record download
        /// action, registered in _tasksVideoDownload so GetDownloadProgress and the completion
        /// events work for it.
        /// </summary>
        public ErrorCodes DownloadRecordGps(out int downloadHandle, Device device, DateTime? begin, DateTime? end, string storeFileName, out string realStoreFileName)
        {
            downloadHandle = -1;
            realStoreFileName = null;

            if (!Inited)
                return ErrorCodes.UnInit;

            if (string.IsNullOrWhiteSpace(storeFileName))
            {
                return ErrorCodes.ParamError;
            }

            try
            {
                int handle = Helper.GlobalHandle;
                // A device with no channels gets a new empty VideoChannel, so the entry never
                // holds a null channel.
                _tasksVideoDownload.Add(handle.ToString(), new VideoDownloadHandle { Dev = device, CH = device.Channels.Count == 0 ? new VideoChannel() : device.Channels[0] });
                
                // Uses action 3008 on the device's media server with channel "1", actionType "0"
                // and frameList "6". Times missing on either side are sent as null, and the target
                // name keeps its extension, unlike DownloadRecordFile.
                var model = new M_RQVideoDownload
                {
                    network = new M_NetWork()
                    {
                        host = $"{device.MediaSer.Addr}:{device.MediaSer.Port}",
                        retryCount = "0",
                    },

                    request = new M_RQVideoDownload_request
                    {
                        action = "3008",
                        payload = new M_RQVideoDownload_request_payload
                        {
                            deviceID = device.DeviceNo,
                            sessionID = handle.ToString(),
                            startTime = begin.HasValue ? begin.Value.ToString("yyyy-MM-dd HH:mm:ss") : null,
                            stopTime = end.HasValue ? end.Value.ToString("yyyy-MM-dd HH:mm:ss") : null,
                            channel = 1.ToString(),
                            fileName = "",
                            actionType = "0",
                            frameList = "6",
                        }
                    },
                    path = storeFileName,
                };

                model.path = storeFileName;

                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "下载录像[按时间]", "开始调用接口----");
                ErrorCodes ec = StartBussiness(model);
                Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "下载录像[按时间]", $"接口返回结果{ec.ToString()}");

                // On success the caller gets the handle and the unchanged target path, and
                // progress then arrives through the download branch of the reply handler.
                if (ec == ErrorCodes.Success)
                {
                    downloadHandle = handle;
                    realStoreFileName = storeFileName;
                }

                return ec;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return ErrorCodes.Exp;
            }
        }

        #endregion
    }
}
