/*
 * Builds the service's initial state and the delegates that the native NetClientAPI SDK calls back
 * into: login result, device-list download, upgrade-file upload and device upgrade, vehicle state
 * subscription, status download, live GPS, alarms and GPS track queries. Each callback marshals
 * raw pointers into SDK structs through Funs.PtrToStruct, then updates the shared Device, Vehicle,
 * Fleet and Company objects or the cached lists and dictionaries, and reports results through the
 * Prism event aggregator. Callers that block wait on AutoResetEvents that the login and
 * device-list callbacks set. The device-list success branch needs the device, group and relation
 * messages to have arrived first, and it seeds GPS from whatever status records are cached by
 * then. SDK handles are stopped and closed on a background task after a 200 ms sleep, not inside
 * the callback that reports the end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Alarm;
using WELTEVIA.DataCore.Events;
using WELTEVIA.DataCore.GPS;
using WELTEVIA.DataCore.Services;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Model;
using Prism.Events;
using VSBase.Log;
using Microsoft.Practices.ServiceLocation;
using VSBase;
using Platform.NORRIDOR.SDKImport;

namespace Platform.NORRIDOR
{
    internal partial class DataService : IDataServer, IHeartBeat
    {
        #region 构造函数
        /// <summary>
        /// Only initialises fields and assigns callback delegates; no SDK call is made here. The
        /// delegates read other fields such as _devUpdateCallback when they run, not when they are
        /// created, so the order in which they are assigned below does not matter.
        /// </summary>
        public DataService()
        {
            //获取事件聚合器
            _eventAggregator = null;
            // Measures two phases in turn: it is stopped when the device download succeeds,
            // restarted for parsing, and stopped again once the model objects are built, and each
            // Duration is logged.
            _hpTimer = new VSBase.HiPerfTimer();
            // Created unsignalled, so a thread waiting on it blocks until the login callback calls
            // Set; an AutoResetEvent releases one waiter and then resets by itself.
            _logInWaiter = new AutoResetEvent(false);
            // Set by both the failure and the success branch of the device-list callback, so a
            // waiter always wakes with _isGetDeviceDataSuccess already written.
            _getDevListWaiter = new AutoResetEvent(false);
            _getVehicleStatusWaiter = new AutoResetEvent(false);
            // Raw device records, appended one per GPS_DEV_DOWN_DEV message and read when the
            // success message builds Device objects.
            _devs = new List<Platform.NORRIDOR.SDKImport.GPSDevInfo_S>();
            // Vehicle-device relation records; they supply each Device's DeviceNo, online flag and
            // vehicle link.
            _devRelations = new List<Platform.NORRIDOR.SDKImport.GPSVehiDevRelation_S>();
            _devGroups = new List<Platform.NORRIDOR.SDKImport.GPSDEVGroup_S>();
            // Latest status record per device number, filled by the status download callback; the
            // device-list builder and the status-complete pass read GPS from it.
            _vehicleStatusList = new List<Platform.NORRIDOR.SDKImport.GPSVehicleState_S>();
            // Starts at the success value and is overwritten by the login callback once the SDK
            // reports a result.
            _loginRs = LoginErrorCode.GPS_LOGIN_SUC;
            // The delegate fields start null and most are assigned further down this constructor;
            // _fileUploadCallback, the device config callbacks, _setDevCfgFileCallback and
            // _alarmHandleCallback are not assigned here.
            _downDevListCallback1 = null;
            _alarmEventCallback = null;
            _vehicleStatusCallback = null;
            _liveGPSCallback = null;
            _vehicleTrackMsgCallback = null;
            _vehicleTrackDataCallback = null;
            _vehicleTrackCountCallback = null;
            _getVehicelStatusCallback = null;
            _getVehicleInfoCallback = null;
            _devUpdateCallback = null;
            _devConfigCallback = null;
            _devConfigMsgCallback = null;
            _devConfigSetCallback = null;
            _fileUploadCallback = null;
            _upgrateFileUploadMsgCallback = null;
            _upgrateFileSerToDevMsgCallback = null;
            _setDevCfgFileCallback = null;
            _devConfigTransparentMsgCallback = null;
            _fUNLoginMsgCB = null;
            _alarmHandleCallback = null;
            // Stays false until the device-list callback reports success, and is reset to false on
            // failure.
            _isGetDeviceDataSuccess = false;
            _hadLoadDevices = false;
            _subEventHandle = 0;//0表示没有订阅事件
            // This handle uses -1 as its unset marker while the event and live-GPS subscription
            // handles use 0, so any check against these fields has to use the matching value.
            _subscribeVehicleStatusHandle = -1;
            _subLiveGPSHandle = 0;
            // Per-device ignore list read by the alarm callback: an alarm is dropped when an entry
            // has the same DeviceNo and its EventList contains the mapped event type.
            _eventsIgnore = new List<DeviceEventFilterItem>();
            _devConfigBuffer = new Dictionary<int, byte[]>();
            _devConfigDataLen = new Dictionary<int, int>();
            // Keyed by the upload handle that reaches the upload callback as user data; the
            // upgrade callback also indexes it with the handle it gets as user data. Entries are
            // not added in this constructor.
            _uploadFileToServerTasks = new Dictionary<int, UploadFileTask>();
            // Maps the SDK upgrade handle returned by NETCLIENT_DUOpenDevUpgrade to the device
            // being upgraded; an entry is added only when the open call returns 0.
            _devUpgrateHandles = new Dictionary<int, Device>();
            _devConfigGetTasks = new Dictionary<int, GetDeviceConfigTask>();
            _devConfigGetTasksNORRIDOR = new Dictionary<int, GetDeviceConfigTaskNORRIDOR>();

            //设备数据
            _fleets = new List<Fleet>();
            // The Fleet, Device, Vehicle and Company lists are filled in one pass when the device
            // download succeeds; devices are linked to fleets and vehicles by string IDs built
            // from the SDK numbers.
            _devices = new List<Device>();
            _vehicles = new List<Vehicle>();
            _companys = new List<Company>();
            // Keyed by the user-data value given to each track query; the track message callback
            // removes an entry when its query finishes or fails.
            _gpsQueryTasks = new Dictionary<int, GPSTrackQueryTask>();
            // While null no device is filtered; the alarm callback checks for null before testing
            // whether a device number is blocked.
            _devicesBlockEvent = null;
            _netFlowTasks = new Dictionary<int, NetflowInfoHandle>();
            //事件聚合器
            _eventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();

            // The SDK's login result arrives as an int and is cast to LoginErrorCode; only
            // GPS_LOGIN_SUC marks the service as logged in, and any other code leaves _logined
            // false.
            _fUNLoginMsgCB = (msg, user) =>
            {
                _loginRs = (LoginErrorCode)msg;
                _logined = _loginRs == LoginErrorCode.GPS_LOGIN_SUC;

                Logger.Verbose("NetClientAPI.NETCLIENT_RegLoginMsg callback:" + _loginRs.ToString());
                // The result fields are written before Set, so the thread released by the waiter
                // reads the final login state.
                _logInWaiter.Set();
            };

            // Handles one message of the device-list download at a time. Device, group and
            // relation messages only append to the raw caches; the failure and success messages
            // close the download handle, and success alone turns the caches into model objects.
            _downDevListCallback1 = (nType, pData, pUsr) =>
            {
                // The download handle travels as the user pointer and is taken back as an int so
                // it can be passed to the stop and close calls.
                int hdValue = (int)pUsr;
                switch (nType)
                {
                    case DEV_DOWN_Type.GPS_DEV_DOWN_DEV:
                        // One struct per message is copied out of native memory and appended
                        // without any check for duplicates, so a repeated record is kept twice.
                        Platform.NORRIDOR.SDKImport.GPSDevInfo_S dev = Funs.PtrToStruct<Platform.NORRIDOR.SDKImport.GPSDevInfo_S>(pData);
                        //缓存设备
                        _devs.Add(dev);
                        break;
                    case DEV_DOWN_Type.GPS_DEV_DOWN_GROUP:
                        Platform.NORRIDOR.SDKImport.GPSDEVGroup_S group = Funs.PtrToStruct<Platform.NORRIDOR.SDKImport.GPSDEVGroup_S>(pData);
                        //缓存车组信息
                        _devGroups.Add(group);
                        break;
                    case DEV_DOWN_Type.GPS_DEV_DOWN_RELATION:
                        Platform.NORRIDOR.SDKImport.GPSVehiDevRelation_S v2dRelation = Funs.PtrToStruct<Platform.NORRIDOR.SDKImport.GPSVehiDevRelation_S>(pData);
                        //缓存抓拍、块存储等载体信息
                        _devRelations.Add(v2dRelation);
                        break;
                    case DEV_DOWN_Type.GPS_DEV_DOWN_FAILED:
                        // The handle is stopped and closed on a pool thread after a 200 ms sleep
                        // instead of inside this callback, and the waiter is released only after
                        // that, with the failure flag written first.
                        Task.Factory.StartNew(hd =>
                        {
                            Thread.Sleep(200);
                            Logger.Verbose("GPS_DEV_DOWN_FAILED -->Begin.. NETCLIENT_DEVStopDevDownEx[handle:" + hd.ToString() + "]");
                            // The handle is boxed as the task state, so it is turned back into an
                            // int through ToString and int.Parse.
                            NetClientAPI.NETCLIENT_DEVStopDevDownEx(int.Parse(hd.ToString()));
                            NetClientAPI.NETCLIENT_DEVCloseDevDownEx(int.Parse(hd.ToString()));
                            Logger.Verbose("GPS_DEV_DOWN_FAILED -->End.. NETCLIENT_DEVStopDevDownEx");

                            Logger.Verbose("获取设备数据失败");
                            _isGetDeviceDataSuccess = false;
                            _getDevListWaiter.Set();
                        }, hdValue);
                        break;
                    case DEV_DOWN_Type.GPS_DEV_DOWN_SUC:
                        // On success the close is scheduled in the background as in the failure
                        // case, while parsing below runs synchronously on the callback thread.
                        Task.Factory.StartNew(hd =>
                        {
                            Thread.Sleep(200);
                            Logger.Verbose("GPS_DEV_DOWN_SUC -->Begin.. NETCLIENT_DEVStopDevDownEx[handle:" + hd.ToString() + "]");
                            NetClientAPI.NETCLIENT_DEVStopDevDownEx(int.Parse(hd.ToString()));
                            NetClientAPI.NETCLIENT_DEVCloseDevDownEx(int.Parse(hd.ToString()));
                            Logger.Verbose("GPS_DEV_DOWN_SUC -->End.. NETCLIENT_DEVStopDevDownEx");
                        }, hdValue);
                        // Stopping gives the download time, and starting again makes the next Stop
                        // measure only the parsing.
                        _hpTimer.Stop();
                        Logger.Verbose("获取设备列表完成，耗时：" + _hpTimer.Duration.ToString() + "秒");
                        _hpTimer.Start();
                        Logger.Verbose("解析数据...");
                        //创建车队
                        foreach (Platform.NORRIDOR.SDKImport.GPSDEVGroup_S item in _devGroups)
                        {
                            Fleet fleet = new Fleet();
                            fleet.ID = item.nID.ToString();
                            fleet.Name = item.szName;
                            // A parent ID of 0 or less becomes a null ParentID, which marks a
                            // top-level fleet; nParent 5 becomes "5", while 0 becomes null.
                            fleet.ParentID = item.nParent > 0 ? item.nParent.ToString() : null;
                            _fleets.Add(fleet);
                        }

                        //创建Vehicle
                        foreach (Platform.NORRIDOR.SDKImport.GPSVehiDevRelation_S item in _devRelations)
                        {
                            // One Vehicle is made per relation record, and its ID is the
                            // relation's nID as a string; devices are linked to vehicles by
                            // matching that string.
                            Vehicle vehi = new Vehicle();
                            vehi.ID = item.nID.ToString();
                            vehi.Name = item.szRemarks;
                            vehi.Name = item.szVehiIDNO;
                            vehi.PlateNum = item.szVehiIDNO;
                            _vehicles.Add(vehi);

                        }
                        //创建DVR
                        foreach (Platform.NORRIDOR.SDKImport.GPSDevInfo_S item in _devs)
                        {
                            Device dvr = new Device();

                            //DVR类型
                            switch (item.nDevType)
                            {
                                case Platform.NORRIDOR.SDKImport.GPS_DEV_TYPE.GPS_DEV_TYPE_MDVR:
                                    dvr.DeviceType = DeviceTypes.MDVR;
                                    break;
                                case Platform.NORRIDOR.SDKImport.GPS_DEV_TYPE.GPS_DEV_TYPE_DVR:
                                    dvr.DeviceType = DeviceTypes.DVR;
                                    break;
                                case Platform.NORRIDOR.SDKImport.GPS_DEV_TYPE.GPS_DEV_TYPE_MOBILE:
                                    dvr.DeviceType = DeviceTypes.DVR;
                                    break;
                                case Platform.NORRIDOR.SDKImport.GPS_DEV_TYPE.GPS_DEV_TYPE_PAD:
                                    dvr.DeviceType = DeviceTypes.PAD;
                                    break;
                                default:
                                    break;
                            }
                            //抓拍或则块存储
                            Platform.NORRIDOR.SDKImport.GPSVehiDevRelation_S relation = _devRelations.Find(r => r.szVehiIDNO == item.szIDNO);
                            // DeviceNo comes from the relation, and it is the key that the
                            // vehicle-state, live-GPS and alarm callbacks use to find this device.
                            dvr.DeviceNo = relation.szDevIDNO;
                            dvr.IOInputNumber = item.gDVRInfo.ucIoInNum;
                            dvr.ID = item.nID.ToString();
                            dvr.Name = item.szIDNO;
                            dvr.State = item.nOnline == 1 ? DeviceStates.Online : DeviceStates.Offline;
                            dvr.SIMNumber = item.szSIMCard;
                            //通道号
                            for (int i = 0; i < item.ucChanNum; i++)
                            {
                                dvr.Channels.Add(new VideoChannel
                                {
                                    ID = i.ToString(),
                                    Name = "CH" + (i + 1).ToString(),
                                    Number = i,
                                    DVR = dvr
                                });
                            }
                            //设备-》车队
                            dvr.Fleet = _fleets.Find(f => f.ID == item.nGroup.ToString());
                            //设备-》车队-》车队所属公司
                            if (dvr.Fleet != null && dvr.Fleet.Company == null)
                            {
                                dvr.Fleet.Company = new Company();
                                dvr.Fleet.Company.Name = item.gDVRInfo.szVehiCampany;
                                _companys.Add(dvr.Fleet.Company);
                            }
                            //设备->车辆
                            dvr.Vehicle = _vehicles.Find(v => v.ID == relation.nID.ToString());
                            if (dvr.Vehicle != null)
                            {
                                dvr.Vehicle.Device = dvr;
                                dvr.Vehicle.Fleet = dvr.Fleet;
                            }
                            // Only an online value of exactly 1 counts as online; any other value,
                            // including the 0 of an unmatched relation, gives Offline.
                            dvr.State = relation.nOnline == 1 ? DeviceStates.Online : DeviceStates.Offline;//从设备关联关系,获取设备是否在线
                            //GPS数据
                            Platform.NORRIDOR.SDKImport.GPSVehicleState_S vehiState = _vehicleStatusList.Find(s => s.szDevIDNO == relation.szDevIDNO);
                            // Find returns a zeroed struct when nothing matches, so comparing the
                            // device IDs is how a real status record is told apart from that
                            // default.
                            if (vehiState.szDevIDNO == relation.szDevIDNO)
                            {
                                ParseVehicleGPSData(dvr, vehiState.Gps);
                            }


                            //添加到DataEntry
                            _devices.Add(dvr);
                        }
                        _hpTimer.Stop();
                        Logger.Verbose("解析数据完成，耗时：" + _hpTimer.Duration.ToString() + "秒");
                        // The success flag is written before Set, so the released caller sees
                        // true; that caller may resume while the status requests below are still
                        // being issued.
                        _isGetDeviceDataSuccess = true;
                        _getDevListWaiter.Set();

                        // Both status requests start only after the model objects exist, so their
                        // results can be matched against DeviceNo.
                        GetAllDevicesStatusAsync();

                        GetAllDeviceStatusInfoAsync();
                        break;
                    // Data messages carry nothing handled here and are ignored.
                    case DEV_DOWN_Type.GPS_DEV_DOWN_DATA:
                        break;
                    default:
                        break;
                }
            };
            // Tracks the upload of an upgrade file to the server, keyed by the upload handle in
            // the user data; messages for unknown handles are dropped without logging. The
            // published UploadFileToServerEventArg.Status is 2 on failure, 1 while in progress and
            // 0 when finished.
            _upgrateFileUploadMsgCallback = (msg, param, ud) =>
            {
                try
                {
                    int hdValue = (int)ud;
                    //取出任务
                    if (!_uploadFileToServerTasks.ContainsKey(hdValue))
                    {
                        return;
                    }
                    UploadFileTask uploadTask = _uploadFileToServerTasks[hdValue];
                    GPS_Upload_Msg msgtype = (GPS_Upload_Msg)msg;
                    switch (msgtype)
                    {
                        // On failure the upload handle is closed in the background and a failure
                        // event is published with Progress 0 and the SDK parameter cast to the
                        // platform error code.
                        case GPS_Upload_Msg.GPS_UPLOAD_MSG_FAILED://上传失败
                            //（1）关闭文件上传句柄
                            Task.Factory.StartNew(h =>
                            {
                                Thread.Sleep(200);
                                NetClientAPI.NETCLIENT_ULStopUpload(int.Parse(h.ToString()));
                                NetClientAPI.NETCLIENT_ULCloseUpload(int.Parse(h.ToString()));
                            }, hdValue);
                            //（2）触发设备升级事件反馈UI
                            if (_eventAggregator != null)
                            {
                                _eventAggregator.GetEvent<UploadFileToServerEvent>().Publish(
                                    new UploadFileToServerEventArg()
                                    {
                                        Progress = 0,
                                        UploadHandle = hdValue,
                                        Status = 2,
                                        ErrorCode = (ErrorCodePlatform)param
                                    });
                            }
                            break;
                        case GPS_Upload_Msg.GPS_UPLOAD_MSG_FINISHED:
                            //（1）发布文件上传完成事件
                            //注意：文件上传到服务器完成，不代表文件上传到指定设备结束
                            if (_eventAggregator != null)
                            {
                                _eventAggregator.GetEvent<UploadFileToServerEvent>().Publish(
                                    new UploadFileToServerEventArg()
                                    {
                                        Progress = 100,
                                        UploadHandle = hdValue,
                                        Status = 0
                                    });
                            }

                            //（2）获取服务上的文件名称，为FileLocal对应的文件在服务器的文件名称
                            string msgValue = null;
                            int serId = -1;
                            // A 1024-byte unmanaged buffer receives the server-side file name,
                            // which is read as a NUL-terminated ANSI string and freed right after;
                            // serId is filled through the out parameter.
                            IntPtr stupdateInfoClient = Marshal.AllocHGlobal(1024);
                            int updateIdClient = NetClientAPI.NETCLIENT_ULGetDestFileName(hdValue, out serId, stupdateInfoClient);
                            msgValue = Marshal.PtrToStringAnsi(stupdateInfoClient);
                            Marshal.FreeHGlobal(stupdateInfoClient);

                            //（3）关闭上传区句柄
                            Task.Factory.StartNew(h =>
                            {
                                Thread.Sleep(200);
                                NetClientAPI.NETCLIENT_ULStopUpload(int.Parse(h.ToString()));
                                NetClientAPI.NETCLIENT_ULCloseUpload(int.Parse(h.ToString()));
                            }, hdValue);

                            //（4）文件升级请求包装
                            if (uploadTask != null)
                            {
                                // The server name and ID are stored on the task so the background
                                // upgrade step can pass them to the SDK.
                                uploadTask.FileNameServer = msgValue;
                                uploadTask.SerId = serId;
                                // A blank or whitespace server name ends the flow with an
                                // UpgradeFailed event whose Handle is 0 and whose text reports the
                                // empty name.
                                if (!string.IsNullOrWhiteSpace(msgValue))
                                {
                                    //把uploadTask传入异步任务之中
                                    Task.Factory.StartNew(t =>
                                    {
                                        Thread.Sleep(200);
                                        UploadFileTask curTask = t as UploadFileTask;
                                        //发送命令通知下级设备把文件从车载列下载（通过服务器）到车载设备指定目录
                                        int dwHandle = 0;
                                        // An unmanaged buffer sized to GPSDEVUpgradeFile_S is
                                        // filled with information about the local file, passed to
                                        // the open call and freed once the call returns.
                                        var strInfo = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(GPSDEVUpgradeFile_S)));
                                        NetClientAPI.NETCLIENT_GetDevUpgradeFileInfoW(curTask.FileLocal, strInfo);
                                        // A return of 0 is treated as success; any other value is
                                        // cast to the error enum and its name becomes the failure
                                        // text.
                                        int ret = NetClientAPI.NETCLIENT_DUOpenDevUpgrade(out dwHandle, curTask.Device.DeviceNo, strInfo, curTask.SerId, curTask.FileNameServer);
                                        Marshal.FreeHGlobal(strInfo);
                                        curTask.UpgradeHandle = dwHandle;

                                        //升级状态回调函数
                                        if (ret == 0)
                                        {
                                            // The new upgrade handle is mapped to the device only
                                            // once; a handle that is already present keeps its
                                            // existing entry.
                                            if (!_devUpgrateHandles.ContainsKey(dwHandle))
                                            {
                                                _devUpgrateHandles.Add(dwHandle, uploadTask.Device);
                                            }
                                            // The user pointer registered for upgrade messages is
                                            // the upload file handle, not dwHandle, so
                                            // _devUpdateCallback receives the same key that
                                            // indexes _uploadFileToServerTasks. Keeping the
                                            // delegate in a field keeps it reachable while the SDK
                                            // holds it.
                                            ret = NetClientAPI.NETCLIENT_DUSetDevUpMsgCB(dwHandle, (IntPtr)curTask.UploadFileHandle, _devUpdateCallback);

                                            ret = NetClientAPI.NETCLIENT_DUStartDevUpgrade(dwHandle);
                                            if (_eventAggregator != null)
                                            {
                                                // The Handle in these events is the upload file
                                                // handle, the same value the later upgrade progress
                                                // events carry.
                                                _eventAggregator.GetEvent<DeviceUpdateProgressEvent>().Publish(new DeviceUpdateProgressEventArgs()
                                                {
                                                    Device = curTask.Device,
                                                    UpdateState = DeviceUpgradeProcess.Upgrading,
                                                    ErrorInfo = "",
                                                    Handle = curTask.UploadFileHandle
                                                });
                                            }
                                        }
                                        else
                                        {
                                            //（4）触发设备升级进程事件
                                            if (_eventAggregator != null)
                                            {
                                                _eventAggregator.GetEvent<DeviceUpdateProgressEvent>().Publish(new DeviceUpdateProgressEventArgs()
                                                {
                                                    Device = curTask.Device,
                                                    UpdateState = DeviceUpgradeProcess.UpgradeFailed,
                                                    ErrorInfo = ((ErrorCodeNORRIDOR)ret).ToString(),
                                                    Handle = curTask.UploadFileHandle
                                                });
                                            }
                                        }
                                    }, uploadTask);
                                }
                                else
                                {
                                    //（4）触发设备升级进程事件
                                    if (_eventAggregator != null)
                                    {
                                        // Here Handle is 0 because no upgrade handle was opened
                                        // for this task.
                                        _eventAggregator.GetEvent<DeviceUpdateProgressEvent>().Publish(new DeviceUpdateProgressEventArgs()
                                        {
                                            Handle = 0,
                                            Device = uploadTask.Device,
                                            UpdateState = DeviceUpgradeProcess.UpgradeFailed,
                                            ErrorInfo = "File name from server is empty."
                                        });
                                    }
                                }
                            }
                            else
                            {
                                // Reached only when the dictionary holds a null task for this
                                // handle.
                                Logger.Error("设置设备参数出错：文件上传句柄找不到对应的任务");
                            }
                            break;
                        case GPS_Upload_Msg.GPS_UPLOAD_MSG_PROCESS:
                            if (_eventAggregator != null)
                            {
                                // The SDK parameter is passed on unchanged as Progress, with
                                // Status 1.
                                _eventAggregator.GetEvent<UploadFileToServerEvent>().Publish(
                                    new UploadFileToServerEventArg()
                                    {
                                        Progress = param,
                                        UploadHandle = hdValue,
                                        Status = 1
                                    });
                            }
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are caught and logged here so none escape back onto the SDK's
                    // calling thread.
                    Logger.Exp(ex);
                }
            };
            // Reports device upgrade results keyed by the upload file handle registered as user
            // data. Message 1 publishes UpgradeFailed, 2 publishes UpgradeSuccess with Progress
            // 100, and 3 publishes Upgrading with the parameter as progress; other values do
            // nothing.
            _devUpdateCallback = (nMsg, nParam, pUsr) =>
            {
                try
                {
                    int hdValue = (int)pUsr;
                    // The indexer throws for a key with no task; the catch below logs it and no
                    // event is published.
                    UploadFileTask task = _uploadFileToServerTasks[hdValue];
                    //升级失败的时候回调
                    if (nMsg == 1)
                    {
                        // The stop and close use the task's SDK upgrade handle, not the user-data
                        // key, so the task must still hold the handle stored by the open step.
                        Task.Factory.StartNew(hdTemp =>
                        {
                            Thread.Sleep(200);
                            NetClientAPI.NETCLIENT_DUStopDevUgprade(task.UpgradeHandle);
                            NetClientAPI.NETCLIENT_DUCloseDevUpgrade(task.UpgradeHandle);
                        }, hdValue);
                        _devUpgrateHandles.Remove(hdValue);
                        if (_eventAggregator != null)
                        {
                            // The failure parameter is cast to the error enum and its name becomes
                            // ErrorInfo.
                            ErrorCodeNORRIDOR errCode = (ErrorCodeNORRIDOR)nParam;
                            _eventAggregator.GetEvent<DeviceUpdateProgressEvent>().Publish(new DeviceUpdateProgressEventArgs()
                            {
                                Handle = hdValue,
                                Device = task.Device,
                                UpdateState = DeviceUpgradeProcess.UpgradeFailed,
                                ErrorInfo = errCode.ToString()
                            });
                        }
                    }
                    //升级完成的时候回调   
                    else if (nMsg == 2)
                    {
                        _devUpgrateHandles.Remove(hdValue);
                        Task.Factory.StartNew(hdTemp =>
                        {
                            Thread.Sleep(200);
                            NetClientAPI.NETCLIENT_DUStopDevUgprade(task.UpgradeHandle);
                            NetClientAPI.NETCLIENT_DUCloseDevUpgrade(task.UpgradeHandle);
                        }, hdValue);
                        if (_eventAggregator != null)
                        {
                            _eventAggregator.GetEvent<DeviceUpdateProgressEvent>().Publish(new DeviceUpdateProgressEventArgs()
                            {
                                Handle = hdValue,
                                Device = task.Device,
                                UpdateState = DeviceUpgradeProcess.UpgradeSuccess,
                                Progress = 100
                            });
                        }

                    }
                    //文件升级进度回调
                    else if (nMsg == 3)
                    {
                        if (_eventAggregator != null)
                        {
                            // nParam is passed through as Progress, and Handle stays the upload
                            // file handle so listeners can tell concurrent upgrades apart.
                            _eventAggregator.GetEvent<DeviceUpdateProgressEvent>().Publish(new DeviceUpdateProgressEventArgs()
                            {
                                Device = task.Device,
                                UpdateState = DeviceUpgradeProcess.Upgrading,
                                Progress = nParam,// 进度值
                                Handle = hdValue
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            };
            //订阅车辆状态改变的回调函数
            _vehicleStatusCallback = (buffer, pOnline, nCount, pUsr) =>
            {
                try
                {
                    // The buffer holds nCount status structs back to back and pOnline holds one
                    // byte per vehicle; record i starts at buffer plus size times i, so with a
                    // 200-byte struct the third record starts 400 bytes in.
                    int size = Marshal.SizeOf(typeof(Platform.NORRIDOR.SDKImport.GPSVehicleState_S));
                    for (int i = 0; i < nCount; i++)
                    {
                        Platform.NORRIDOR.SDKImport.GPSVehicleState_S status;
                        //在线
                        byte flag = Marshal.ReadByte(pOnline, i);
                        status = new Platform.NORRIDOR.SDKImport.GPSVehicleState_S();
                        status = Funs.PtrToStruct<Platform.NORRIDOR.SDKImport.GPSVehicleState_S>(buffer + size * i);

                        // The device is looked up by DeviceNo in DataEntry's store, with a linear
                        // search for every record in the batch.
                        Device dev = DataEntry.Instance.GetAll<Device>().Find(m => m.DeviceNo == status.szDevIDNO);
                        if (dev != null)
                        {
                            //设备上线
                            if ((dev.State == DeviceStates.Offline) && (flag == 1))
                            {
                                dev.State = DeviceStates.Online;
                                //触发上线报警
                                if (_eventAggregator != null)
                                {
                                    _eventAggregator.GetEvent<AlarmEvent>().Publish(new AlarmEventArgs()
                                    {
                                        EventType = EventType.DeviceOnline,
                                        Info = new EventInfo { Device = dev, EventType = EventType.DeviceOnline, GPS = dev.GPS }
                                    });
                                }
                            }
                            else if (dev.State != DeviceStates.Offline && flag == 0)//设备下线
                            {
                                dev.State = DeviceStates.Offline;
                                //触发下线报警
                                if (_eventAggregator != null)
                                {
                                    _eventAggregator.GetEvent<AlarmEvent>().Publish(new AlarmEventArgs()
                                    {
                                        EventType = EventType.DeviceOffline,
                                        Info = new EventInfo { Device = dev, EventType = EventType.DeviceOffline, GPS = dev.GPS }
                                    });
                                }
                            }
                            //GPS数据
                            try
                            {
                                ParseVehicleGPSData(dev, status.Gps);
                            }
                            catch (Exception exp)
                            {
                                Logger.Exp(exp);
                            }
                            //触发设备状态信息更新事件
                            {
                                // Published for every record whose device is found, whether or not
                                // its online state changed.
                                if (_eventAggregator != null)
                                {
                                    _eventAggregator.GetEvent<DeviceStateInfoChangedEvent>().Publish(new DeviceStateInfoChangedEventArgs()
                                    {
                                        Device = dev
                                    });
                                }
                            }
                        }
                        else
                        {
                            // An unknown device number is logged and the loop goes on to the next
                            // record.
                            Logger.Error("解析‘车辆状态回调消息’出错：找不到设备[" + status.szDevIDNO + "]");
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            };
            // Handles a per-device status reply: userData is read as an ANSI string and msg as a
            // GPSMCMsg_S. Only a zero nResult is processed, and the status struct is taken from
            // the second parameter pointer.
            _getVehicleInfoCallback = (msg, userData) =>
            {
                try
                {
                    string devNo = Marshal.PtrToStringAnsi(userData);
                    var mcmt = Funs.PtrToStruct<Platform.NORRIDOR.SDKImport.GPSMCMsg_S>(msg);
                    if (mcmt.nResult == 0)
                    {
                        //工作参数信息复制到需要工作参数信息结构体中
                        var para = Funs.PtrToStruct<Platform.NORRIDOR.SDKImport.GPSDeviceStatus_S>(mcmt.pParam[1]);

                        //更新设备工作状态信息：在模块启动时已经完成下载设备列表和每台设备的状态信息
                        //此处不再做任何缓存处理，仅仅等待接口调用

                        ParseDeviceStatus(para);
                    }
                }
                catch (Exception)
                {
                }
            };
            // Status download callback: type 1 carries one status record, type 3 ends the download
            // and refreshes GPS for all devices, and type 2 only ends it. The pointer argument is
            // also taken as an int for the handle that types 2 and 3 close.
            _getVehicelStatusCallback = (nType, pData, pUsr) =>
            {
                try
                {
                    int hdValue = (int)pData;
                    if (nType == 1)
                    {
                        var state = Funs.PtrToStruct<Platform.NORRIDOR.SDKImport.GPSVehicleState_S>(pData);
                        // An older record for the same device number is removed before the new one
                        // is added, so the list keeps at most one record per device.
                        if (_vehicleStatusList.Any(v => v.szDevIDNO == state.szDevIDNO))
                        {
                            Platform.NORRIDOR.SDKImport.GPSVehicleState_S p = _vehicleStatusList.FirstOrDefault(v => v.szDevIDNO == state.szDevIDNO);
                            _vehicleStatusList.Remove(p);
                        }
                        _vehicleStatusList.Add(state);
                    }
                    else if (nType == 3)
                    {
                        // After the handle is closed, GPS is refreshed for every device in
                        // _devices; a device with no record gets the Gps block of a zeroed struct.
                        Task.Factory.StartNew(hdTemp =>
                        {
                            Thread.Sleep(200);
                            int iRet = NetClientAPI.NETCLIENT_DEVStopDevStatusDown(int.Parse(hdTemp.ToString()));
                            iRet = NetClientAPI.NETCLIENT_DEVCloseDevStatusDown(int.Parse(hdTemp.ToString()));
                            foreach (var item in _devices)
                            {
                                var vehiState = _vehicleStatusList.Find(s => s.szDevIDNO == item.DeviceNo);
                                ParseVehicleGPSData(item, vehiState.Gps);
                            }
                        }, hdValue);
                    }
                    else if (nType == 2)
                    {
                        // Closes the status download handle without the GPS refresh that type 3
                        // performs.
                        Task.Factory.StartNew(hdTemp =>
                        {
                            Thread.Sleep(200);
                            int iRet = NetClientAPI.NETCLIENT_DEVStopDevStatusDown(int.Parse(hdTemp.ToString()));
                            iRet = NetClientAPI.NETCLIENT_DEVCloseDevStatusDown(int.Parse(hdTemp.ToString()));
                        }, hdValue);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            };
            // Live GPS updates one device per call; a device number with no match in DataEntry is
            // ignored without logging.
            _liveGPSCallback = (pVehiRun, pUsr) =>
            {
                try
                {
                    Platform.NORRIDOR.SDKImport.GPSVehicleState_S data = Funs.PtrToStruct<Platform.NORRIDOR.SDKImport.GPSVehicleState_S>(pVehiRun);
                    var dev = DataEntry.Instance.GetModel<Device>(m => m.DeviceNo == data.szDevIDNO);
                    if (dev != null)
                    {
                        ParseVehicleGPSData(dev, data.Gps);

                        //触发位置更新消息
                        if (_eventAggregator != null)
                        {
                            _eventAggregator.GetEvent<DeviceLocationChangedEvent>().Publish(new DeviceLocationChangedEventArgs()
                            {
                                Device = dev
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            };
            _alarmEventCallback = (pAlarm, nLength, pUsr) =>
            {
                try
                {
                    int size = Marshal.SizeOf(typeof(Platform.NORRIDOR.SDKImport.GPSVehicleAlarm_S));
                    // A buffer shorter than one alarm struct is dropped without logging.
                    if (nLength < size)
                    {
                        return;
                    }
                    Platform.NORRIDOR.SDKImport.GPSVehicleAlarm_S alarmInfoNORRIDOR = Funs.PtrToStruct<Platform.NORRIDOR.SDKImport.GPSVehicleAlarm_S>(pAlarm);
                    //先取出通道号
                    int channel = 0;
                    // The channel is found only when AlarmInfo equals an exact power of two, 2 to
                    // the i for i from 0 to 31; AlarmInfo 4 gives i 2 and channel 3, while 6 or 0
                    // leaves channel 0.
                    for (int i = 0; i < 32; i++)
                    {
                        if (Math.Pow(2, i) == alarmInfoNORRIDOR.Alarm.AlarmInfo)
                        {
                            channel = i + 1;
                            break;
                        }
                    }

                    //过滤掉在屏蔽列表里面的业务对象
                    if (_devicesBlockEvent != null && _devicesBlockEvent.Contains(alarmInfoNORRIDOR.szDevIDNO) == true) return;

                    if (_eventAggregator != null)
                    {
                        // The raw alarm event is published for every alarm that passes the size
                        // and block checks, before the device lookup and the type filters, so its
                        // subscribers also see alarms that are dropped later.
                        _eventAggregator.GetEvent<AlarmEventNORRIDOR>().Publish(new AlarmEventNORRIDORArg
                        {
                            EventTime = DateTime.Now,
                            EventTypeStr = ((GPS_EventType)alarmInfoNORRIDOR.Alarm.AlarmType).ToString(),
                            EventType = (int)alarmInfoNORRIDOR.Alarm.AlarmType,
                            DeviceNo = alarmInfoNORRIDOR.szDevIDNO
                        });
                    }

                    // For the device-info-change type the struct right after the alarm record is
                    // read, and no AlarmEvent is published for this type.
                    if (alarmInfoNORRIDOR.Alarm.AlarmType == (int)GPS_EventType.GPS_ALARM_TYPE_DEVICE_INFO_CHANGE)
                    {
                        Platform.NORRIDOR.SDKImport.GPSDEVDevInfo_S infoDes = Funs.PtrToStruct<Platform.NORRIDOR.SDKImport.GPSDEVDevInfo_S>(pAlarm + size);
                    }
                    else
                    {
                        //查找设备
                        Device devAlarm = DataEntry.Instance.GetModel<Device>(d => d.DeviceNo == alarmInfoNORRIDOR.szDevIDNO);
                        if (devAlarm != null)
                        {
                            // A negative mapped type marks a cancellation of the matching positive
                            // type; the door and collision handling below keep that sign.
                            var type = Funs.ParseEventType((GPS_EventType)alarmInfoNORRIDOR.Alarm.AlarmType);

                            //报警事件类型转换
                            if (type == EventType.DoorOpenIllegal)
                            {
                                if (alarmInfoNORRIDOR.Alarm.AlarmInfo == 2)
                                {
                                    type = EventType.DoorOpenDriverSeat;
                                }
                                else if (alarmInfoNORRIDOR.Alarm.AlarmInfo == 3)
                                {
                                    type = EventType.DoorOpenDeputyDriverSeat;
                                }
                                else if (alarmInfoNORRIDOR.Alarm.AlarmInfo == 1)
                                {
                                    type = EventType.RearDoorOpen;
                                }
                            }
                            else if ((int)type == -(int)EventType.DoorOpenIllegal)
                            {
                                if (alarmInfoNORRIDOR.Alarm.AlarmInfo == 2)
                                {
                                    type = (EventType)(-(int)EventType.DoorOpenDriverSeat);
                                }
                                else if (alarmInfoNORRIDOR.Alarm.AlarmInfo == 3)
                                {
                                    type = (EventType)(-(int)EventType.DoorOpenDeputyDriverSeat);
                                }
                                else if (alarmInfoNORRIDOR.Alarm.AlarmInfo == 1)
                                {
                                    type = (EventType)(-(int)EventType.RearDoorOpen);
                                }
                            }


                            // AlarmRecord is logged as unsupported and dropped before any device
                            // state is changed.
                            if (type == EventType.AlarmRecord)
                            {
                                Logger.Error("报警事件消息处理失败：客户端不支持" + alarmInfoNORRIDOR.Alarm.AlarmType.ToString());
                                return;
                            }
                            //过滤报警事件
                            if (_eventsIgnore.Find(c => c.DeviceNo == devAlarm.DeviceNo && c.EventList.Contains(type)) != null)
                            {
                                return;
                            }
                            // Negative cancellation values are also below Park, so they are
                            // pushed to the device as well.
                            if ((int)type < (int)EventType.Park)
                            {
                                devAlarm.PushAlarm(type, true);
                            }

                            //设备上线
                            if (type == EventType.DeviceOnline)
                            {
                                // Online and offline alarms also update the device state and
                                // publish both state events before the alarm itself is published.
                                devAlarm.State = DeviceStates.Online;


                                _eventAggregator.GetEvent<DevStateChangedEvent>().Publish(new DevStateChangedEventArg { Dev = devAlarm });
                                _eventAggregator.GetEvent<DeviceStateInfoChangedEvent>().Publish(new DeviceStateInfoChangedEventArgs
                                {
                                    Device = devAlarm
                                });
                            }//设备下线
                            else if (type == EventType.DeviceOffline)
                            {
                                devAlarm.State = DeviceStates.Offline;

                                _eventAggregator.GetEvent<DevStateChangedEvent>().Publish(new DevStateChangedEventArg { Dev = devAlarm });
                                _eventAggregator.GetEvent<DeviceStateInfoChangedEvent>().Publish(new DeviceStateInfoChangedEventArgs
                                {
                                    Device = devAlarm
                                });
                            }
                            AlarmEventArgs alarmArgs = new AlarmEventArgs { EventType = type };
                            EventInfo eventInfo = null;
                            //附件上传完成
                            if (type == EventType.FileUploadStart)
                            {
                                // File upload alarms take the file type from AlarmInfo, size and
                                // status from Param[0] and Param[1], path from szDesc and channel
                                // from Param[3].
                                eventInfo = new EventInfoFileUpload
                                {
                                    FileType = (FileType)alarmInfoNORRIDOR.Alarm.AlarmInfo,
                                    FileSize = alarmInfoNORRIDOR.Alarm.Param[0],
                                    FileStatus = (FileStatus)alarmInfoNORRIDOR.Alarm.Param[1],
                                    FilePath = alarmInfoNORRIDOR.Alarm.szDesc,
                                    CHNum = alarmInfoNORRIDOR.Alarm.Param[3]
                                };
                            }
                            else if (type == EventType.DiskError)
                            {
                                // Disk error alarms fill the same info type from other fields:
                                // file type from srcAlarmType, size and status from Param[1] and
                                // Param[2], path from szImgFile and channel from Param[0].
                                eventInfo = new EventInfoFileUpload
                                {
                                    FileType = (FileType)alarmInfoNORRIDOR.Alarm.srcAlarmType,
                                    FileSize = alarmInfoNORRIDOR.Alarm.Param[1],
                                    FileStatus = (FileStatus)alarmInfoNORRIDOR.Alarm.Param[2],
                                    FilePath = alarmInfoNORRIDOR.Alarm.szImgFile,
                                    CHNum = alarmInfoNORRIDOR.Alarm.Param[0]
                                };
                            }
                            else if (type == EventType.DiskFormatted)
                            {
                                // Disk formatted alarms only carry the image file path.
                                eventInfo = new EventInfoServerSnapFinished
                                {
                                    FilePath = alarmInfoNORRIDOR.Alarm.szImgFile,
                                };
                            }
                            //剧烈碰撞
                            else if (type == EventType.Collision)
                            {
                                // The type is rewritten before eventInfo.EventType is set below,
                                // so the event info carries GSensor.
                                type = EventType.GSensor;//转换成GSENSOR报警
                                uint alarmValue = (uint)alarmInfoNORRIDOR.Alarm.AlarmInfo;
                                // Each flag is true when Funs.GetData returns 1 for one position
                                // of AlarmInfo; positions 0 to 12 each feed one field, for example
                                // 3 to Collision and 6 to CollisionHead.
                                eventInfo = new EventInfoGSensor
                                {
                                    Collision = Funs.GetData(alarmValue, 3, 3) == 1,
                                    CollisionHead = Funs.GetData(alarmValue, 6, 6) == 1,
                                    CollisionLeft = Funs.GetData(alarmValue, 8, 8) == 1,
                                    CollisionRight = Funs.GetData(alarmValue, 9, 9) == 1,
                                    CollisionTail = Funs.GetData(alarmValue, 7, 7) == 1,
                                    AccX = Funs.GetData(alarmValue, 0, 0) == 1,
                                    AccY = Funs.GetData(alarmValue, 1, 1) == 1,
                                    AccZ = Funs.GetData(alarmValue, 2, 2) == 1,
                                    RapidAcc = Funs.GetData(alarmValue, 10, 10) == 1,
                                    RapidDec = Funs.GetData(alarmValue, 11, 11) == 1,
                                    RapidTurn = Funs.GetData(alarmValue, 12, 12) == 1,
                                    Rollover = Funs.GetData(alarmValue, 5, 5) == 1,
                                    RolloverSide = Funs.GetData(alarmValue, 4, 4) == 1                                 
                                };

                            }
                            else if ((int)type == -(int)EventType.Collision)
                            {
                                // A collision cancellation becomes a negative GSensor type and
                                // carries no detail info.
                                type = (EventType)(-(int)EventType.GSensor);
                            }
                            //驾驶员登录退出
                            else if (type == EventType.DriverInfo)
                            {
                                // The last element of the split description becomes
                                // QualificationsNum; "A;B;C" gives "C", and an empty description
                                // gives an empty string.
                                string[] strs = alarmInfoNORRIDOR.Alarm.szDesc.Split(';');
                                EventInfoDriverInfo driverInfo = new EventInfoDriverInfo()
                                {
                                    IsLogIn = (alarmInfoNORRIDOR.Alarm.AlarmInfo == 1),
                                    DriverName = alarmInfoNORRIDOR.Alarm.szReserve,//驾驶员编号
                                    IssuedDept =(alarmInfoNORRIDOR.Alarm.szDesc),//驾驶员姓名[此版本存放驾驶员姓名]
                                };
                                if (strs.Length>0)
                                {
                                    driverInfo.QualificationsNum = strs[strs.Length - 1];//操作员证卡号选后一个表示操作员证卡编号
                                }
                                // These writes need devAlarm.Vehicle and its Driver; if either is
                                // null the outer catch logs the exception and no alarm is
                                // published.
                                devAlarm.Vehicle.Driver.QualificationCertificateCode  = driverInfo.QualificationsNum;
                                devAlarm.Vehicle.Driver.Name = driverInfo.DriverName;
                                eventInfo = driverInfo;
                            }
                            //数据文件
                            else if (type == EventType.TransparentTransmission)
                            {
                                //设备数据报警事件处理
                                int size2 = Marshal.SizeOf(typeof(Platform.NORRIDOR.SDKImport.GPSAlarmTPD_S));

                                // When the buffer is too short for the transparent-data struct,
                                // eventInfo stays null and a plain EventInfo is used below.
                                if (nLength >= size2)
                                {
                                    Platform.NORRIDOR.SDKImport.GPSAlarmTPD_S src = Funs.PtrToStruct<Platform.NORRIDOR.SDKImport.GPSAlarmTPD_S>(pAlarm);
                                  
                                    int dataType = src.TPD.nType;
                                    // Take copies nLength bytes of cBuffer, stopping at the
                                    // array's end when nLength is larger; the bytes are also
                                    // copied into a NUL-terminated unmanaged buffer and read back
                                    // as an ANSI string.
                                    byte[] buffer = src.TPD.Data.cBuffer.Take(src.TPD.Data.nLength).ToArray();
                                    IntPtr ptrCData = Marshal.AllocHGlobal(buffer.Length + 1);
                                    Marshal.Copy(buffer, 0, ptrCData, buffer.Length);
                                    Marshal.WriteByte(ptrCData, buffer.Length, 0);
                                    string strCData = Marshal.PtrToStringAnsi(ptrCData);
                                    Marshal.FreeHGlobal(ptrCData);
                                    string[] strs = alarmInfoNORRIDOR.Alarm.szDesc.Split(';');
                                    EventInfoDataTransmission dataInfo = new EventInfoDataTransmission();
                                    dataInfo.Data = buffer;

                                    // Only the swipe-card and people-counting data types are
                                    // recognised; any other value leaves DataType at its default.
                                    if (dataType == (int)DeviceDataTransmissionType.DriverSwapeCard)
                                    {
                                        dataInfo.DataType = DeviceDataTransmissionType.DriverSwapeCard;
                                    }
                                    else if (dataType == (int)DeviceDataTransmissionType.PeopleCounting)
                                    {
                                        dataInfo.DataType = DeviceDataTransmissionType.PeopleCounting;
                                    }
                                    eventInfo = dataInfo;
                                }
                            }
                            //调度切换预览
                            else if (type == EventType.SendLiveVideoStop)
                            {
                                // Stop messages for scheduled live video are dropped without any
                                // event.
                                return;
                            }
                            
                            // Types without their own info class, and short transparent-data
                            // alarms, fall back to a plain EventInfo.
                            if (eventInfo == null)
                            {
                                eventInfo = new EventInfo();
                            }
                            // A new GUID identifies the event on the client side, while the SDK's
                            // alarm guid is copied into both EventIDTTX and TTXguid.
                            eventInfo.ID = System.Guid.NewGuid().ToString();
                            eventInfo.EventIDTTX = alarmInfoNORRIDOR.Alarm.guid;
                            eventInfo.Device = devAlarm;
                            eventInfo.EventType = type;
                            // Only the lowest bit of cHandleStatus counts: 3 gives true and 2
                            // gives false.
                            eventInfo.Handled = ((alarmInfoNORRIDOR.Alarm.cHandleStatus & 0x1) == 1);
                            eventInfo.IsAlarm = (int)type < (int)EventType.Park;
                            // A negative type is reported as a cancellation, and it also counts as
                            // an alarm because it is below Park.
                            eventInfo.IsCancelAlarm = (int)type < 0;

                            eventInfo.NORRIDORAlarmStartType = alarmInfoNORRIDOR.Alarm.AlarmStartType;
                            eventInfo.NORRIDORAlarmType = alarmInfoNORRIDOR.Alarm.AlarmType;
                            eventInfo.NORRIDOREventTime = alarmInfoNORRIDOR.Alarm.Time.DataValue;
                            eventInfo.NORRIDORSrcEventTime = alarmInfoNORRIDOR.Alarm.srcTime.DataValue;
                            eventInfo.TTXguid = alarmInfoNORRIDOR.Alarm.guid;
                            eventInfo.NORRIDORSrcAlarmType = alarmInfoNORRIDOR.Alarm.srcAlarmType;
                            // Online alarms carry an empty description; every other type copies
                            // szDesc.
                            if (type == EventType.DeviceOnline)
                            {
                                eventInfo.Description = "";
                            }
                            else
                            {
                                eventInfo.Description = alarmInfoNORRIDOR.Alarm.szDesc;
                            }
                            eventInfo.EventTime = alarmInfoNORRIDOR.Alarm.Time.GetValue();
                            // GPS and vehicle status come from the GPS block inside the alarm, not
                            // from the device's cached position.
                            eventInfo.GPS = GPSConvert(devAlarm, alarmInfoNORRIDOR.Alarm.Gps);
                            eventInfo.VehicleStatus = ParseVehicleStatusMore(devAlarm, alarmInfoNORRIDOR.Alarm.Gps.uiStatus);
                            eventInfo.Channel = channel;

                            // An unset event time is replaced by the local time of receipt.
                            if (eventInfo.EventTime == DateTime.MinValue)
                            {
                                eventInfo.EventTime = DateTime.Now;
                            }

                            alarmArgs.Info = eventInfo;
                            if (_eventAggregator != null)
                            {
                                // Published only after all fields are set, so subscribers always
                                // get a complete EventInfo.
                                _eventAggregator.GetEvent<AlarmEvent>().Publish(alarmArgs);
                            }
                        }
                        else
                        {
                            // Alarms for unknown devices are logged and dropped.
                            Logger.Error("报警消息处理失败：找不到设备" + alarmInfoNORRIDOR.szDevIDNO);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            };
            // GPS track message callback. userData is the query key. The task is removed when the
            // query finishes or fails, so any later message for that key is logged as unknown.
            _vehicleTrackMsgCallback = (msg, param, userData) =>
            {
                try
                {
                    // The query key arrives as the user pointer; messages other than finished and
                    // failed are not handled here.
                    int hd = (int)userData;
                    if (!_gpsQueryTasks.ContainsKey(hd))
                    {
                        Logger.Error(string.Format("gps轨迹查询消息回调处理出错：查询任务中不存在 userData[{0}]", hd));
                        return;
                    }

                    GPSTrackQueryTask task = _gpsQueryTasks[hd];
                    Platform.NORRIDOR.SDKImport.GPS_Download_MSG msgtype = (Platform.NORRIDOR.SDKImport.GPS_Download_MSG)msg;
                    if (msgtype == Platform.NORRIDOR.SDKImport.GPS_Download_MSG.GPS_DOWNLOAD_MSG_FINISHED)
                    {
                        // The task is removed before the handle is closed and before the caller's
                        // callback runs, so any later message for this key falls into the
                        // unknown-key branch.
                        _gpsQueryTasks.Remove(hd);
                        Task.Factory.StartNew(curtask =>
                        {
                            Thread.Sleep(200);
                            //查询结束
                            NetClientAPI.NETCLIENT_VTStopVehiTrack(((GPSTrackQueryTask)curtask).SDKHandle);
                            NetClientAPI.NETCLIENT_VTCloseVehiTrack(((GPSTrackQueryTask)curtask).SDKHandle);
                        }, task);
                        //调用回调函数
                        if (task.Callback != null)
                            task.Callback(task.Dev, null, TrackQueryCallbackEventType.Finished);
                    }
                    else if (msgtype == Platform.NORRIDOR.SDKImport.GPS_Download_MSG.GPS_DOWNLOAD_MSG_FAILED)
                    {
                        _gpsQueryTasks.Remove(hd);
                        Task.Factory.StartNew(curtask =>
                        {
                            Thread.Sleep(200);
                            //查询结束
                            NetClientAPI.NETCLIENT_VTStopVehiTrack(((GPSTrackQueryTask)curtask).SDKHandle);
                            NetClientAPI.NETCLIENT_VTCloseVehiTrack(((GPSTrackQueryTask)curtask).SDKHandle);
                        }, task);
                        //调用回调函数
                        if (task.Callback != null)
                            task.Callback(task.Dev, null, TrackQueryCallbackEventType.Failed);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            };
            // Track data records for queries are handled by GPSTrackReceiveCallback through this
            // delegate field.
            _vehicleTrackDataCallback = GPSTrackReceiveCallback;
        }

        #endregion
    }
}
