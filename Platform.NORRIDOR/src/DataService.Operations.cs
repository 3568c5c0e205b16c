/*
 * Connects this data service to a native GPS client SDK through NetClientAPI and handles login, a
 * one-time device list download, alarm/status/GPS subscriptions, track queries, alarm handling,
 * upgrade uploads, device control and net-flow settings. Login and LoadDeviceTreeData run on a
 * pool thread and block on a wait handle until the matching native callback has reported. Results
 * of other requests come back through callbacks that are kept in fields or task entries, so native
 * code can still reach them after the method returns. Per-request state is kept in dictionaries
 * keyed by a handle (_gpsQueryTasks, _uploadFileToServerTasks, _netFlowTasks), so a callback can
 * find the device and caller that belong to a reply.
 */
using Platform.NORRIDOR.SDKImport;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Services;
using WELTEVIA.Fenrolia;
using WELTEVIA.Model;
using VSBase;
using VSBase.Log;
using VSBase.Localization;
using WELTEVIA.DataCore.Config;
using WELTEVIA.DataCore.GPS;

namespace Platform.NORRIDOR
{
    partial class DataService : IDataServer, IHeartBeat
    {
        #region IDataServer实现
        /// <summary>
        /// Runs the whole login on a pool thread and returns UnInit before touching the SDK if
        /// _inited is false; the SDK login code read from _loginRs after the wait is mapped to an
        /// ErrorCodes value.
        /// </summary>
        public async Task<ErrorCodes> Login(string address, int port, string uid, string pwd)
        {
            return await Task.Run(() =>
            {
                try
                {
                    Logger.Verbose("norridor login --- begin");

                    if (!_inited)
                        return ErrorCodes.UnInit;

                    Logger.Verbose("NetClientAPI.NETCLIENT_RegLoginMsg");
                    // The login message callback is registered before the login starts, so the
                    // reply for this login has a handler to reach.
                    var rs = NetClientAPI.NETCLIENT_RegLoginMsg(IntPtr.Zero, _fUNLoginMsgCB);

                    Logger.Verbose(string.Format("NetClientAPI.NETCLIENT_LoginDirSvr[{0}-{1}-{2}-]", address, port, uid));
                    // Port is cast to ushort, so values outside 0–65535 wrap; for example 65536 is
                    // sent as 0.
                    var login = NetClientAPI.NETCLIENT_LoginDirSvr(address, (ushort)port, "", uid, pwd, 0);
                    // WaitOne has no timeout, so this pool thread stays here until _logInWaiter is
                    // signalled.
                    _logInWaiter.WaitOne();    //等待登录回调函数的结果（成功或失败）

                    // Registering null detaches _fUNLoginMsgCB again, so later login messages no
                    // longer reach it.
                    NetClientAPI.NETCLIENT_RegLoginMsg(IntPtr.Zero, null);

                    // Only GPS_LOGIN_SUC stores the connection details and reaches Success below;
                    // several SDK codes collapse to Disconnect or AccountNotExists, and any code
                    // not listed gives LogInFaild.
                    switch (_loginRs)
                    {
                        case LoginErrorCode.GPS_LOGIN_SUC:
                            // These stored values are read back later, for example Address in
                            // CheckDeviceOnline, and _password is replaced by ChangePassword after
                            // the server accepts a new one.
                            this.Address = address;
                            _port = port;
                            _user = uid;
                            _password = pwd;
                            break;
                        case LoginErrorCode.GPS_LOGIN_FAILED:
                            return ErrorCodes.Disconnect;
                        case LoginErrorCode.GPS_LOGIN_DISCNT:
                            return ErrorCodes.Disconnect;
                        case LoginErrorCode.GPS_LOGIN_NAME_ERR:
                            return ErrorCodes.AccountNotExists;
                        case LoginErrorCode.GPS_LOGIN_PWD_ERR:
                            return ErrorCodes.PasswordError;
                        case LoginErrorCode.GPS_LOGIN_FULL_ERR:
                            return ErrorCodes.UserCountLimit;
                        case LoginErrorCode.GPS_LOGIN_VER_ERR:
                            return ErrorCodes.ServerVerError;
                        case LoginErrorCode.GPS_LOGIN_USR_CHANGE:
                            return ErrorCodes.AccountNotExists;
                        case LoginErrorCode.GPS_LOGIN_USR_DEL:
                            return ErrorCodes.AccountNotExists;
                        case LoginErrorCode.GPS_LOGIN_EXPIRED:
                            return ErrorCodes.AccountExpired;
                        case LoginErrorCode.GPS_LOGIN_SERVER_EMPTY:
                            return ErrorCodes.Disconnect;
                        case LoginErrorCode.GPS_LOGIN_PRIVILEGE_CHANGE:
                            return ErrorCodes.Disconnect;
                        case LoginErrorCode.GPS_LOGIN_SVR_CONFIG_CHANGE:
                            return ErrorCodes.Disconnect;
                        default:
                            return ErrorCodes.LogInFaild;
                    }
                    Logger.Verbose("norridor login --- end");
                    return ErrorCodes.Success;
                }
                catch (Exception ex)
                {
                    // Any exception during login is logged and reported as ErrorCodes.Exp rather
                    // than rethrown.
                    Logger.Exp(ex);
                    return ErrorCodes.Exp;
                }
            });
        }

        /// <summary>
        /// Downloads the device list once through a three-step native sequence (open, register
        /// callback, start) and waits for the callback to report; the result is
        /// _isGetDeviceDataSuccess as left by that callback.
        /// </summary>
        public async Task<bool> LoadDeviceTreeData()
        {
            return await Task.Run(() =>
            {
                try
                {
                    if (!_hadLoadDevices)
                    {
                        // The flag is set before the download starts, so every later call returns
                        // true without downloading again, even if this first download fails, unless
                        // the download could not be opened.
                        _hadLoadDevices = true;/*获取一次设备信息代表所有已获取过设备信息，防止token fly*/
                        // Cleared before the download so the value returned after the wait
                        // reflects only this download.
                        _isGetDeviceDataSuccess = false;

                        Logger.Verbose("plateform.norridor.dataService.LoadDeviceTreeData()----begin");
                        int devDownLoadHandle = 0;
                        // The three device caches are emptied first so the callback fills them
                        // from scratch rather than adding to old entries.
                        _devs.Clear();
                        _devRelations.Clear();
                        _devGroups.Clear();

                        // Stop followed by Start restarts _hpTimer from zero at the start of the
                        // download.
                        _hpTimer.Stop();
                        _hpTimer.Start();

                        Logger.Verbose("获取设备列表...");
                        // The SDK hands back the download handle through the out parameter; every
                        // later call in this sequence uses it.
                        var result = NetClientAPI.NETCLIENT_DEVOpenDevDownEx(out devDownLoadHandle);
                        Logger.Verbose("NETCLIENT_DEVOpenDevDownEx[handle:" + devDownLoadHandle + "]");

                        if (result == (int)ErrorCodeNORRIDOR.GPS_OK)
                        {
                            Logger.Verbose(string.Format("NETCLIENT_DEVRegDevDownCBEx[handle:{0}]", devDownLoadHandle));
                            // The handle itself is passed as user data, so the callback receives
                            // the same number it was registered under.
                            result = NetClientAPI.NETCLIENT_DEVRegDevDownCBEx(devDownLoadHandle, (IntPtr)devDownLoadHandle, _downDevListCallback1);
                            if (result == 0)
                            {
                                Logger.Verbose(string.Format("NETCLIENT_DEVStartDevDownEx[{0}]", devDownLoadHandle));
                                result = NetClientAPI.NETCLIENT_DEVStartDevDownEx(devDownLoadHandle, 0, 0);
                                if (result != (int)ErrorCodeNORRIDOR.GPS_OK)
                                {
                                    return false;
                                }
                                // Blocks with no timeout until the download callback signals
                                // _getDevListWaiter.
                                _getDevListWaiter.WaitOne();//等待回调函数结果（成功或失败）
                                Logger.Verbose("plateform.norridor.dataService.LoadDeviceTreeData()----end");
                                return _isGetDeviceDataSuccess;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            // Only a failed open clears the flag, so the next call tries the whole
                            // download again.
                            _hadLoadDevices = false;
                            return false;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                    return false;
                }
            });
        }

        /// <summary>
        /// Always returns true; t is not stored anywhere.
        /// </summary>
        public bool AddModel<T>(T t) where T : BaseModel, new()
        {
            return true;
        }

        /// <summary>
        /// Looks the model up by ID in the list GetAll&lt;T&gt; returns; null when not logged in,
        /// when no model matches, or when an exception occurs.
        /// </summary>
        public T GetModel<T>(string id) where T : BaseModel, new()
        {
            try
            {
                if (!_logined) return null;
                return GetAll<T>().Find(m => m.ID == id);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return null;
            }
        }

        /// <summary>
        /// Picks one of four stored collections by comparing typeof(T) against Device, Vehicle,
        /// Fleet and Company; any other T, or a call while _logined is false, gets a new empty
        /// list.
        /// </summary>
        public List<T> GetAll<T>() where T : BaseModel, new()
        {
            try
            {
                if (!_logined) return new List<T>();
                var list = new List<T>();
                if (typeof(T) == typeof(Device))
                {
                    return _devices as List<T>;
                }
                else if (typeof(T) == typeof(Vehicle))
                {
                    return _vehicles as List<T>;
                }
                else if (typeof(T) == typeof(Fleet))
                {
                    return _fleets as List<T>;
                }
                else if (typeof(T) == typeof(Company))
                {
                    return _companys as List<T>;
                }

                return list;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return new List<T>();
            }
        }

        public ServerVersions GetServerVersion()
        {
            try
            {
                var sdkRs = (GPS_SVR_VERSION)NetClientAPI.NETCLIENT_GetSvrVersion();
                // Only a JT808 server maps to NORRIDOR_V7. Every other SDK value is treated as
                // NORRIDOR_V6.
                if (sdkRs == GPS_SVR_VERSION.GPS_SVR_VERSION_JT808) return ServerVersions.NORRIDOR_V7;
                return ServerVersions.NORRIDOR_V6;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                // Unknown is returned only when the SDK call throws.
                return ServerVersions.Unknown;
            }
        }

        /// <summary>
        /// Builds the web login URL from the web host and port in the app info, the current session
        /// and a two-letter language; the page path depends on the server version, Unknown gives
        /// null and an exception gives an empty string.
        /// </summary>
        public string GetDataConfigUrl(Cultures culture)
        {
            try
            {
                var appInfo = GetAppInfo();
                var serverVersion = GetServerVersion();
                var session = GetSession();
                if (serverVersion == ServerVersions.NORRIDOR_V6)
                {
                    // The language is "zh" when the lowercased culture name contains "zh" and "en"
                    // for every other culture; a culture value named zh_CN, for instance, gives
                    // lang=zh.
                    var url = string.Format("http://{0}:{1}/login.html?userSession={2}&ctype=1&lang={3}",
                        appInfo.szWebApp, appInfo.nWebPort, session, culture.ToString().ToLower().Contains("zh") ? "zh" : "en");
                    return url;
                }
                else if (serverVersion == ServerVersions.NORRIDOR_V7)
                {
                    var url = string.Format("http://{0}:{1}/808gps/index.html?userSession={2}&ctype=1&lang={3}",
                        appInfo.szWebApp, appInfo.nWebPort, session, culture.ToString().ToLower().Contains("zh") ? "zh" : "en");
                    return url;
                }
                return null;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return "";
            }
        }

        /// <summary>
        /// Always returns an empty string.
        /// </summary>
        public string GetReportUrl(Cultures culture)
        {
            return "";
        }
        #endregion
        #region 事件订阅

        /// <summary>
        /// 开启订阅
        /// </summary>
        public bool SubscribeEvent()
        {
            // Subscribes in a fixed order: vehicle status, then live GPS, then alarms; only the
            // alarm part is guarded by a handle check.
            try
            {
                Logger.Verbose("SubDeviceStatus --- begin");
                SubscribeVehicleStatus();
                Logger.Verbose("SubDeviceStatus --- end");

                Logger.Verbose("SubLiveGPS --- begin");
                SubLiveGPS();
                Logger.Verbose("SubLiveGPS --- end");

                Logger.Verbose("SubAlarm --- begin");
                // An open alarm channel ends the method here with true, so repeated calls do not
                // open a second channel; status and GPS subscriptions above are still called each
                // time.
                if (_subEventHandle != 0) return true;
                Logger.Verbose("NETCLIENT_VAOpenVehiAlarm");
                var rs = NetClientAPI.NETCLIENT_VAOpenVehiAlarm(ref _subEventHandle);
                Logger.Verbose("NETCLIENT_VASetAlarmInfoCB");
                // The alarm handle doubles as user data for the alarm callback.
                rs = NetClientAPI.NETCLIENT_VASetAlarmInfoCB(_subEventHandle, (IntPtr)_subEventHandle, _alarmEventCallback);
                // The device list comes from DataEntry.Instance, not from this service's own
                // caches.
                var devs = DataEntry.Instance.GetAll<Device>();
                // With no devices the alarm channel stays open and its callback registered, but no
                // devices are set and the channel is not started.
                if (devs.Count > 0)
                {
                    var sizeOfDevNo = Marshal.SizeOf(typeof(GPSDeviceIDNO_S));
                    // One contiguous block holds one GPSDeviceIDNO_S per device; for 3 devices and
                    // a struct size of s bytes it is 3·s bytes.
                    IntPtr p = Marshal.AllocHGlobal(sizeOfDevNo * devs.Count);
                    for (int i = 0; i < devs.Count; i++)
                    {
                        var dno = new GPSDeviceIDNO_S { szDevIDNO = devs[i].DeviceNo };
                        // Each device number is written at offset i·size, so device i sits in slot
                        // i of the array the SDK reads.
                        Marshal.StructureToPtr(dno, p + i * sizeOfDevNo, true);
                    }

                    Logger.Verbose("NETCLIENT_VASetAlarmDevice");
                    // The SDK receives the array pointer together with the device count.
                    rs = NetClientAPI.NETCLIENT_VASetAlarmDevice(_subEventHandle, p, devs.Count);
                    Logger.Verbose("NETCLIENT_VAStartVAChan");
                    rs = NetClientAPI.NETCLIENT_VAStartVAChan(_subEventHandle);
                }
                Logger.Verbose("SubAlarm --- end");
                return true;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return false;
            }
        }

        /// <summary>
        /// 关闭订阅
        /// </summary>
        public bool CancelSubscribeEvent()
        {
            try
            {
                // Status and GPS subscriptions are cancelled first, whatever the state of the
                // alarm channel.
                CancelSubscribeVehicleStatus();
                CancelSubLiveGPS();

                // Returns false when no alarm channel is open, even though the two cancellations
                // above have already run.
                if (_subEventHandle == 0) return false;
                // Stop and close run on a background task; the handle travels as the task state
                // object and is parsed back from its string form.
                Task.Factory.StartNew((hd) =>
                {
                    NetClientAPI.NETCLIENT_VAStopVAChan(int.Parse(hd.ToString()));
                    NetClientAPI.NETCLIENT_VACloseVehiAlarm(int.Parse(hd.ToString()));
                }, _subEventHandle);
                // The field is reset at once, without waiting for the task, so a later
                // SubscribeEvent can open a new channel.
                _subEventHandle = 0;
                return true;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return false;
            }
        }
        #endregion

        #region 状态信息实现

        /// <summary>
        /// 获取状态信息
        /// </summary>
        public void UpdateDeviceStatusInfo(Device dev)
        {
            try
            {
                // The status read is started on a pool thread and not awaited; the result arrives
                // through _getVehicleInfoCallback.
                var task = Task.Run(() =>
                {
                    // The device number is copied as ANSI text into unmanaged memory and passed as
                    // user data, so the callback can tell which device the reply is for.
                    var rs1 = NetClientAPI.NETCLIENT_MCReadDevStatus(dev.DeviceNo, Marshal.StringToHGlobalAnsi(dev.DeviceNo), _getVehicleInfoCallback);
                });
            }
            catch (Exception ex) { Logger.Exp(ex); }
        }
        #endregion

        #region 轨迹查询

        /// <summary>
        /// 查询轨迹
        /// </summary>
        public bool QueryTrack(Device device, DateTime begin, DateTime end, double pointDistance, double pointTimespan, TrackQueryCallback callback)
        {
            try
            {
                // A null device or a begin time not strictly before end is rejected before any SDK
                // call.
                if (device == null || begin >= end)
                {
                    Logger.Error("轨迹查询失败，参数无效");
                    return false;
                }

                var sdkHandle = -1;
                // userHandle is both the user data for all three track callbacks and the key under
                // which the query task is stored, so the callbacks can find their task.
                var userHandle = HandleGlobal;

                #region 回调方法赋值

                NetClientAPI.NETCLIENT_VTOpenVehiTrack(out sdkHandle);
                NetClientAPI.NETCLIENT_VTSetVTrackMsgCB(sdkHandle, (IntPtr)userHandle, _vehicleTrackMsgCallback);
                NetClientAPI.NETCLIENT_VTSetVTrackDataCB(sdkHandle, (IntPtr)userHandle, _vehicleTrackDataCallback);
                NetClientAPI.NETCLIENT_VTSetVTrackCountCB(sdkHandle, (IntPtr)userHandle, _vehicleTrackCountCallback);

                // A task already stored under the same key is replaced by this query.
                if (_gpsQueryTasks.ContainsKey(userHandle))
                {
                    _gpsQueryTasks.Remove(userHandle);
                }
                _gpsQueryTasks.Add(userHandle, new GPSTrackQueryTask()
                {
                    Dev = device,
                    Callback = callback,
                    SDKHandle = sdkHandle,
                    UserHandle = userHandle,
                });

                #endregion

                // Both times are converted into SDK time values and passed by ref to the start
                // call.
                var b = TimeConvert(begin);
                var e = TimeConvert(end);
                // The query is keyed by device.Name; distance and timespan are truncated to int,
                // so 12.9 becomes 12.
                var rs = NetClientAPI.NETCLIENT_VTStartVehiTrack(sdkHandle, device.Name, ref b, ref e, GPS_QUERY_TRACK_TYPE.GPS_QUERY_TRACK_TYPE_GPS, (int)pointDistance, (int)pointTimespan);
                return rs == (int)ErrorCodeNORRIDOR.GPS_OK;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return false;
            }
        }

        #endregion

        #region 处理报警

        /// <summary>
        /// 处理报警
        /// </summary>
        public bool HandleAlarm(EventInfo alarm, AlarmHandling info)
        {
            // Copies the alarm's SDK identifiers and times plus the handler name and text into a
            // DevHandleAlarm_S and sends it as a manual handling record.
            try
            {
                //将报警信息对象转成指针结构
                var alarmHandle = new DevHandleAlarm_S()
                {
                    guid = alarm.EventIDTTX,
                    nHandleWay = 1,//0 下发指令，1 手动处理
                    szAccount = info.Handler.Name,
                    szDevIDNO = alarm.Device.DeviceNo,
                    szHandleInfo = info.HandleContent,
                    AlarmStartType = alarm.NORRIDORAlarmStartType,
                    AlarmType = alarm.NORRIDORAlarmType,
                    srcTime = new GPSTime_S { DataValue = alarm.NORRIDORSrcEventTime },
                    Time = new GPSTime_S { DataValue = alarm.NORRIDOREventTime },
                    szParam = ""
                };
                //封送处理一个托管结构对象
                IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(DevHandleAlarm_S)));
                // The struct is marshalled into unmanaged memory because the SDK takes it by
                // pointer.
                Marshal.StructureToPtr(alarmHandle, ptr, true);

                var oriHandle = -1;
                // The reply callback is created once and kept in a field, so native code can still
                // call it after this method returns; it only logs a nonzero nResult.
                if (_alarmHandleCallback == null)
                {
                    _alarmHandleCallback = (msg, userData) =>
                    {
                        var rsInt = Funs.PtrToStruct<GPSMCMsg_S>(msg);
                        if (rsInt.nResult != 0)
                        {
                            Logger.Error("处理报警失败，错误码：" + rsInt.nResult);
                        }
                    };
                }
                /*下发处理报警指令*/
                var result = NetClientAPI.NETCLIENT_MCSetDevHandleAlarm(ptr, IntPtr.Zero, _alarmHandleCallback, out oriHandle);
                // The unmanaged copy is freed as soon as the send call returns; the return value
                // reflects only whether the send was accepted.
                Marshal.FreeHGlobal(ptr);
                return result == (int)ErrorCodeNORRIDOR.GPS_OK;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return false;
            }
        }

        #endregion
        #region 设备升级

        /// <summary>
        /// 设备升级
        /// </summary>
        /// <param name="handle">文件服handle</param>
        /// <param name="dev">设备</param>
        /// <param name="fileFullName">文件完整路径</param>
        /// <param name="fromServer">是否是从文件服务器升级</param>
        public bool DeviceUpdate(out int handle, Device dev, string fileFullName, bool fromServer)
        {
            // handle stays -1 unless the upload handle is opened.
            handle = -1;
            try
            {
                //new file infomation
                var file = new FileInfo(fileFullName);
                // The long file length is cast to int; in an unchecked context lengths beyond
                // int.MaxValue wrap.
                var docLength = (int)file.Length;
                int serHandle = 0;
                var result = NetClientAPI.NETCLIENT_ULOpenFile2SvrMD5Ex(out serHandle);

                if (result == (int)ErrorCodeNORRIDOR.GPS_OK)
                {
                    // The fixed type, protocol and factory numbers are sent as they stand; szParam
                    // carries the full local path.
                    GPSFile2SvrMD5Ex_S file2SvrMD5Ex = new GPSFile2SvrMD5Ex_S();
                    file2SvrMD5Ex.szFileName = Path.GetFileName(fileFullName);
                    file2SvrMD5Ex.nFileLength = docLength;
                    file2SvrMD5Ex.szMd5 = Helper.GetMD5HashFromFile(fileFullName);
                    file2SvrMD5Ex.nFileType = 1;
                    file2SvrMD5Ex.nProtocol = 0;
                    file2SvrMD5Ex.nFactoryType = 27;
                    file2SvrMD5Ex.nDevType = 0;
                    file2SvrMD5Ex.nDevSubType = 0;
                    file2SvrMD5Ex.szParam = fileFullName;

                    // The task is stored under the upload handle so the upload message callback
                    // can find the device and local file; Add throws on a duplicate key, which the
                    // catch turns into false.
                    _uploadFileToServerTasks.Add(serHandle, new UploadFileTask()
                    {
                        Device = dev,
                        FileNameServer = null,
                        HandleSendToDev = -1,
                        SerId = -1,
                        UploadFileHandle = serHandle,
                        FileLenght = docLength,
                        FileLocal = fileFullName
                    });
                    IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(GPSFile2SvrMD5Ex_S)));
                    Marshal.StructureToPtr(file2SvrMD5Ex, p, true);

                    StringBuilder path = new StringBuilder();
                    path.Append(fileFullName);
                    // The results of the file info and callback calls are overwritten; only the
                    // ULStartUpload result decides the outcome.
                    result = NetClientAPI.NETCLIENT_ULSetFileInfoMD5ExW(serHandle, path, p);
                    result = NetClientAPI.NETCLIENT_ULSetUploadMsgCB(serHandle, (IntPtr)serHandle, _upgrateFileUploadMsgCallback);
                    result = NetClientAPI.NETCLIENT_ULStartUpload(serHandle);
                    // handle is set before the result check, so the caller also gets it back when
                    // the start fails.
                    handle = serHandle;
                    if (result != (int)ErrorCodeNORRIDOR.GPS_OK)
                    {
                        // On a failed start the upload is stopped and closed and its task entry
                        // removed, leaving no state behind.
                        NetClientAPI.NETCLIENT_ULStopUpload(serHandle);
                        NetClientAPI.NETCLIENT_ULCloseUpload(serHandle);

                        if (_uploadFileToServerTasks.ContainsKey(serHandle))
                        {
                            _uploadFileToServerTasks.Remove(serHandle);
                        }

                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return false;
            }
        }
        #endregion

        #region 设备控制

        /// <summary>
        /// Turns a command into the SDK control code and sends it with the stored user name and
        /// password; returns true only when the SDK accepts it.
        /// </summary>
        public bool DeviceControl(Device dev, DeviceControlCommand cmd, DeviceControlArgs args = null)
        {
            try
            {
                var isNone = cmd == DeviceControlCommand.None;
                if (isNone)
                {
                    Logger.Error("设备控制失败：控制命令无效（none）");
                    return false;
                }
                // The command is cast to DeviceControlType by numeric value, so it must also not
                // map to DeviceControlType.None.
                var dcType = (DeviceControlType)cmd;
                var dc2 = dcType == DeviceControlType.None;
                if (dc2)
                {
                    Logger.Error("设备控制失败：控制命令无效（none）");
                    return false;
                }

                // The command code fills the low 16 bits; the channel goes into bit 16 and up.
                var controlType = (int)dcType;
                if (cmd == DeviceControlCommand.ElecStop ||
                    cmd == DeviceControlCommand.ElecRestore ||
                    cmd == DeviceControlCommand.Snap ||
                    cmd == DeviceControlCommand.InfoDemand)
                {
                    if (args == null)
                    {
                        Logger.Error("设备控制失败：缺少参数");
                        return false;
                    }
                    if (args.Channel == -1)
                    {
                        // A channel of -1 adds a fixed value in the high bits instead of a channel
                        // number.
                        controlType = controlType + 0x620000;
                    }
                    else
                    {
                        // For example channel 2 adds 2 << 16 = 0x20000 to the command code.
                        controlType = controlType + (args.Channel << 16);
                    }
                }
                else if (cmd == DeviceControlCommand.FormatDisk)
                {
                    // FormatDisk puts the disk number into bits 16 and up in the same way, so args must
                    // be supplied for this command too.
                    controlType = controlType + (args.DiskNumber << 16);
                }

                // Commands without extra parameters are sent with the plain command code.
                var rs = NetClientAPI.NETCLIENT_MCSendCtrl(dev.DeviceNo, controlType, User, Password);
                return rs == (int)ErrorCodeNORRIDOR.GPS_OK;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return false;
            }
        }
        #endregion

        #region 其他
        /// <summary>
        /// 修改密码
        /// </summary>
        public bool ChangePassword(string newPwd)
        {
            try
            {
                // Needs a login and a non-blank new password; either failure is logged and returns
                // false.
                if (!_logined)
                {
                    Logger.Error("修改密码失败：未登录");
                    return false;
                }
                if (string.IsNullOrWhiteSpace(newPwd))
                {
                    Logger.Error("修改密码失败：新密码无效");
                    return false;
                }

                int oriHandle = -1;

                // The current stored password is sent together with the new one; no reply callback
                // is given.
                var rs = NetClientAPI.NETCLIENT_MCChangeUsrPwd(Password, newPwd, IntPtr.Zero, null, out oriHandle);
                if (rs == (int)ErrorCodeNORRIDOR.GPS_OK)
                {
                    // The stored password changes only when the SDK returns GPS_OK.
                    _password = newPwd;
                }

                // Returns true whenever no check failed and nothing threw, whatever rs was.
                return true;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return false;
            }
        }

        /// <summary>
        /// 查询设备是否在线
        /// </summary>
        public bool CheckDeviceOnline(Device dev, out bool online)
        {
            // online stays false on every failure path.
            online = false;
            try
            {
                if (dev == null || string.IsNullOrWhiteSpace(dev.DeviceNo))
                {
                    Logger.Error("判断设备是否在线-失败：设备或设备No为空。");
                    return false;
                }
                // Asks the SDK with the stored address and port; the port is cast to ushort.
                var rs = (ErrorCodeNORRIDOR)NetClientAPI.NETCLIENT_CheckOnline(dev.DeviceNo, this.Address, (ushort)Port);
                online = rs == ErrorCodeNORRIDOR.GPS_OK;
                // True means the server answered: GPS_OK sets online to true,
                // GPS_ERR_DEV_DIS_ONLINE gives true with online false, and any other code gives
                // false.
                return rs == ErrorCodeNORRIDOR.GPS_OK || rs == ErrorCodeNORRIDOR.GPS_ERR_DEV_DIS_ONLINE;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return false;
            }
        }

        /// <summary>
        /// 设置设备流量统计参数
        /// </summary>
        public bool SetNetFlowConfig(Device dev, NetFlowStatisticsConfig config)
        {
            try
            {
                // Limits are narrowed from double to float and each flag is sent as 1 or 0.
                var flowMsg = new GPSNetFlowStatistics_S
                {
                    FlowParam = new GPSNetFlowParam_S
                    {
                        fDayLimit = (float)config.DayFlowLimit,
                        fMonthLimit = (float)config.MonthFlowLimit,
                        nDayRemind = config.DayFlowRemindValue,
                        nMonthRemind = config.MonthFlowRemindValue,
                        nIsOpenDayFlowRemind = config.DayFlowRemind ? 1 : 0,
                        nIsOpenFlowCount = config.StatisticalEnable ? 1 : 0,
                        nIsOpenMonthFlwRemind = config.MonthFlowRemind ? 1 : 0
                    }
                };
                // The struct is marshalled into unmanaged memory because the SDK takes it by
                // pointer.
                var ptr = Marshal.AllocHGlobal(Marshal.SizeOf(flowMsg));
                Marshal.StructureToPtr(flowMsg, ptr, true);
                var handle = -1;
                // The result callback reads the reply but does not change the return value, which
                // is true once the request has been sent. It is kept in a field, as native code
                // calls it after this returns.
                if (_netFlowSetCallback == null)
                    _netFlowSetCallback = (msg, userData) =>
                    {
                        var result = Marshal.PtrToStructure<GPSMCMsg_S>(msg);
                    };
                var rs = NetClientAPI.NETCLIENT_MCSetNetFlowParam(dev.DeviceNo, ptr, IntPtr.Zero, _netFlowSetCallback, out handle);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return false;
            }
        }

        /// <summary>
        /// 获取设备流量统计参数
        /// </summary>
        public NetFlowStatisticsConfig GetNetFlowConfig(Device dev)
        {
            try
            {
                var handle = -1;
                // getting is polled every 10 ms below and is cleared only by a reply with nResult
                // 0.
                var getting = true;
                var netflow = new GPSNetFlowStatistics_S();
                // Kept alive until the reply has come, as native code holds it until then.
                FUNMCMsgCB onReply = (msg, userData) =>
                    {
                        var result = Marshal.PtrToStructure<GPSMCMsg_S>(msg);
                        if (result.nResult == 0)
                        {
                            // The first entry of pParam points at the statistics structure, which
                            // is copied out.
                            netflow = Marshal.PtrToStructure<GPSNetFlowStatistics_S>(result.pParam[0]);
                            getting = false;
                        }
                    };
                // 1000 is passed as user data as it stands.
                var rs = NetClientAPI.NETCLIENT_MCReadNetFlowStatistics(dev.DeviceNo, (IntPtr)1000, onReply, out handle);
                while (getting) Thread.Sleep(10);
                // Keeps the delegate reachable until the reply has arrived, after the polling loop
                // ends.
                GC.KeepAlive(onReply);
                // Each SDK flag counts as true only when it equals 1; all other values give false.
                var config = new NetFlowStatisticsConfig
                {
                    DayFlowLimit = netflow.FlowParam.fDayLimit,
                    DayFlowRemind = netflow.FlowParam.nIsOpenDayFlowRemind == 1,
                    DayFlowRemindValue = netflow.FlowParam.nDayRemind,
                    MonthFlowLimit = netflow.FlowParam.fMonthLimit,
                    MonthFlowRemind = netflow.FlowParam.nIsOpenMonthFlwRemind == 1,
                    MonthFlowRemindValue = netflow.FlowParam.nMonthRemind,
                    StatisticalEnable = netflow.FlowParam.nIsOpenFlowCount == 1
                };
                return config;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return null;
            }
        }

        /// <summary>
        /// 获取实时流量信息
        /// </summary>
        public bool GetNetFlowInfoSync(Device dev, Action<Device, NetFlowInfo> callback)
        {
            try
            {
                if (dev == null || callback == null) return false;
                var handle = -1;
                // userData keys the request in _netFlowTasks and comes back to the callback as
                // userD.
                var userData = HandleGlobal;
                var netflow = new GPSNetFlowStatistics_S();
                // The task entry holds the callback until the reply, as native code calls it later.
                FUNMCMsgCB onReply = (msg, userD) =>
                    {
                        try
                        {
                            var result = Marshal.PtrToStructure<GPSMCMsg_S>(msg);
                            if (result.nResult == 0)
                            {
                                //返回成功
                                netflow = Marshal.PtrToStructure<GPSNetFlowStatistics_S>(result.pParam[0]);
                                // The indexer throws when no task is stored for userD; the inner
                                // catch logs it.
                                var task = _netFlowTasks[(int)userD];
                                _netFlowTasks.Remove(task.Handle);

                                var rs1 = new NetFlowInfo
                                {
                                    CurrentMonthUsed = netflow.fFlowUsedMonth,
                                    TodayUsed = netflow.fFlowUsedToday,
                                    TotleDay = netflow.FlowParam.nMonthTotleDay
                                };
                                // The device property is set through AppDispatcher.Invoke before
                                // the caller's callback runs.
                                AppDispatcher.Invoke(() => task.Device.NetFlowInfo = rs1);

                                callback(task.Device, rs1);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Exp(ex);
                        }
                    };
                var rs = NetClientAPI.NETCLIENT_MCReadNetFlowStatistics(dev.DeviceNo, (IntPtr)userData, onReply, out handle);
                if (rs == (int)ErrorCodeNORRIDOR.GPS_OK)
                {
                    // A task already stored under the same key is replaced.
                    if (_netFlowTasks.ContainsKey(userData))
                    {
                        _netFlowTasks.Remove(userData);
                    }
                    // The entry is added only when the SDK accepted the request.
                    _netFlowTasks.Add(userData, new NetflowInfoHandle() { Device = dev, Handle = userData, Callback = onReply });
                }

                // Returns true whenever no exception occurred, whatever rs was.
                return true;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return false;
            }
        }

        #endregion
    }
}
