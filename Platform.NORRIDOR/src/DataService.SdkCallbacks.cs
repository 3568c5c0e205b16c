/*
 * Turns callbacks from the native client SDK into model objects and Prism events: the login
 * result, device list downloads, file uploads, device upgrade messages, vehicle status batches and
 * live GPS. Each callback copies native memory into managed structs with Funs.PtrToStruct or
 * Marshal. It then updates the shared lists (_devs, _devGroups, _devRelations, _vehicleStatusList,
 * _fleets, _vehicles, _companys, _devices) or finds a Device by DeviceNo, and publishes through
 * _eventAggregator when that is set. Native sessions are stopped and then closed on a separate
 * task after a 200 ms pause, never inside the callback. A finished upload chains into a device
 * upgrade, whose messages return through DevUpgradeMsgCallback keyed by the upload handle.
 */
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Events;
using WELTEVIA.DataCore.Services;
using WELTEVIA.Fenrolia;
using WELTEVIA.Model;
using WELTEVIA.Model.Dto;
using VSBase;
using ErrorCode = WELTEVIA.DataCore.ErrorCodes;
using Log = VSBase.Log;
using Logger = VSBase.Log.Logger;

namespace Platform.NORRIDOR
{
    internal partial class DataService : IDataServer, IHeartBeat
    {
        /// <summary>
        /// Always throws NotSupportedException, so callers cannot treat it as returning an empty
        /// list.
        /// </summary>
        public List<ListItem> GetOilSensor()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Always throws NotSupportedException; no download is attempted.
        /// </summary>
        public ErrorCode DownLoadHw(string url, string path)
        {
            throw new NotSupportedException();
        }

        #region 加载服务
        /// <summary>
        /// These flags are static, so they are shared by every DataService instance rather than
        /// held per instance.
        /// </summary>
        static bool _inited = false;
        /// <summary>
        /// Written only by LoginMsgCallback in this part of the class; true only after a
        /// GPS_LOGIN_SUC result.
        /// </summary>
        static bool _logined = false;
        static int _handleGlobal = 1;

        /// <summary>
        /// Stores the SDK login result and then releases the thread waiting on _logInWaiter. Both
        /// fields are written before Set, so the released thread reads the final result. Any result
        /// other than GPS_LOGIN_SUC leaves _logined false.
        /// </summary>
        private void LoginMsgCallback(int msg, IntPtr userData)
        {
            _loginRs = (SDKImport.LoginErrorCode)msg;
            _logined = _loginRs == SDKImport.LoginErrorCode.GPS_LOGIN_SUC;
            Logger.Verbose("NetClientAPI.NETCLIENT_RegLoginMsg callback:" + _loginRs.ToString());
            _logInWaiter.Set();
        }
        /// <summary>
        /// Called once for each record of a device list download and once more at the end. Device,
        /// group and relation records only build up the raw lists. A SUC message parses those lists
        /// into the model and releases _getDevListWaiter. A FAILED message only closes the session
        /// and releases the waiter with a failure flag.
        /// </summary>
        private void DevListDownloadCallback(SDKImport.DEV_DOWN_Type nType, IntPtr pData, IntPtr pUsr)
        {
            // The user pointer carries the download handle as an integer. It is later passed to
            // the stop and close calls.
            var handle = (int)pUsr;
            switch (nType)
            {
                case SDKImport.DEV_DOWN_Type.GPS_DEV_DOWN_DEV:
                    {
                        // Records are only collected here; nothing is linked until the SUC message
                        // arrives, because groups and relations may come after the devices that
                        // refer to them.
                        var dev = Funs.PtrToStruct<SDKImport.GPSDevInfo_S>(pData);
                        _devs.Add(dev);
                    }
                    break;
                case SDKImport.DEV_DOWN_Type.GPS_DEV_DOWN_GROUP:
                    {
                        var group = Funs.PtrToStruct<SDKImport.GPSDEVGroup_S>(pData);
                        _devGroups.Add(group);
                    }
                    break;
                case SDKImport.DEV_DOWN_Type.GPS_DEV_DOWN_RELATION:
                    {
                        var relation = Funs.PtrToStruct<SDKImport.GPSVehiDevRelation_S>(pData);
                        _devRelations.Add(relation);
                    }
                    break;
                case SDKImport.DEV_DOWN_Type.GPS_DEV_DOWN_FAILED:
                    {
                        // The handle is passed as the task's state object and turned back into an
                        // int through its string form. Stop is always called before close.
                        Task.Factory.StartNew((hd) =>
                        {
                            System.Threading.Thread.Sleep(200);
                            Logger.Verbose("GPS_DEV_DOWN_FAILED -->Begin.. NETCLIENT_DEVStopDevDownEx[handle:" + hd.ToString() + "]");
                            SDKImport.NetClientAPI.NETCLIENT_DEVStopDevDownEx(int.Parse(hd.ToString()));
                            SDKImport.NetClientAPI.NETCLIENT_DEVCloseDevDownEx(int.Parse(hd.ToString()));
                            Logger.Verbose("GPS_DEV_DOWN_FAILED -->End.. NETCLIENT_DEVStopDevDownEx");

                            Logger.Verbose("获取设备数据失败");
                            // The flag is written before the waiter is set, so the released thread
                            // sees false rather than a stale value.
                            _isGetDeviceDataSuccess = false;
                            _getDevListWaiter.Set();
                        }, handle);
                    }
                    break;
                case SDKImport.DEV_DOWN_Type.GPS_DEV_DOWN_SUC:
                    {
                        // Closing the session runs in parallel with the parsing below. The parsing
                        // uses only the managed lists already collected.
                        Task.Factory.StartNew((hd) =>
                        {
                            System.Threading.Thread.Sleep(200);
                            Logger.Verbose("GPS_DEV_DOWN_SUC -->Begin.. NETCLIENT_DEVStopDevDownEx[handle:" + hd.ToString() + "]");
                            SDKImport.NetClientAPI.NETCLIENT_DEVStopDevDownEx(int.Parse(hd.ToString()));
                            SDKImport.NetClientAPI.NETCLIENT_DEVCloseDevDownEx(int.Parse(hd.ToString()));
                            Logger.Verbose("GPS_DEV_DOWN_SUC -->End.. NETCLIENT_DEVStopDevDownEx");
                        }, handle);

                        // The timer is stopped to log the download time and then restarted, so the
                        // log after parsing reports the parse time on its own.
                        _hpTimer.Stop();
                        Logger.Verbose("获取设备列表完成，耗时：" + _hpTimer.Duration + "秒");
                        _hpTimer.Start();
                        Logger.Verbose("解析数据...");

                        #region 解析服务下载的数据
                        // Each group becomes a Fleet. An nParent of 0 or less gives a null
                        // ParentID, marking a top-level fleet; for example, nParent 7 gives
                        // ParentID "7".
                        foreach (var g in _devGroups)
                        {
                            Fleet fleet = new Fleet();
                            fleet.ID = g.nID.ToString();
                            fleet.Name = g.szName;
                            fleet.ParentID = g.nParent > 0 ? g.nParent.ToString() : null;
                            _fleets.Add(fleet);
                        }
                        // Each relation becomes a Vehicle whose ID is the relation's nID. Name and
                        // PlateNum both end up as szVehiIDNO.
                        foreach (var r in _devRelations)
                        {
                            Vehicle vehicle = new Vehicle();
                            vehicle.ID = r.nID.ToString();
                            vehicle.Name = r.szRemarks;
                            vehicle.Name = r.szVehiIDNO;
                            vehicle.PlateNum = r.szVehiIDNO;
                            _vehicles.Add(vehicle);
                        }
                        foreach (var item in _devs)
                        {
                            Device dvr = new Device();
                            // MOBILE devices map to DeviceTypes.DVR, the same as DVR. Any other
                            // type leaves DeviceType at its default value.
                            switch (item.nDevType)
                            {
                                case SDKImport.GPS_DEV_TYPE.GPS_DEV_TYPE_MDVR: dvr.DeviceType = DeviceTypes.MDVR; break;
                                case SDKImport.GPS_DEV_TYPE.GPS_DEV_TYPE_DVR: dvr.DeviceType = DeviceTypes.DVR; break;
                                case SDKImport.GPS_DEV_TYPE.GPS_DEV_TYPE_MOBILE: dvr.DeviceType = DeviceTypes.DVR; break;
                                case SDKImport.GPS_DEV_TYPE.GPS_DEV_TYPE_PAD: dvr.DeviceType = DeviceTypes.PAD; break;
                                default:
                                    break;
                            }
                            // The relation is matched by comparing its vehicle ID number with the
                            // device's szIDNO. DeviceNo is taken from the relation's szDevIDNO,
                            // and DeviceNo is the key that every later status and GPS callback
                            // uses to find this device.
                            var relation = _devRelations.Find((r) => r.szVehiIDNO == item.szIDNO);
                            dvr.DeviceNo = relation.szDevIDNO;
                            dvr.IOInputNumber = item.gDVRInfo.ucIoInNum;
                            dvr.ID = item.nID.ToString();
                            dvr.Name = item.szIDNO;
                            // The relation's nOnline overwrites this value further down, so the
                            // relation decides the final state.
                            dvr.State = item.nOnline == 1 ? DeviceStates.Online : DeviceStates.Offline;//终端是否在线，0不在线，1在线
                            dvr.SIMNumber = item.szSIMCard; //手机卡的ICCID号(20位数字)
                            // Creates one channel for each ucChanNum. For example, 4 gives IDs "0"
                            // to "3", Numbers 0 to 3 and Names CH1 to CH4.
                            for (int v = 0; v < item.ucChanNum; v++)
                            {
                                dvr.Channels.Add(new VideoChannel
                                {
                                    ID = v.ToString(),
                                    Name = "CH" + (v + 1),
                                    Number = v,
                                    DVR = dvr
                                });
                            }

                            #region fleet
                            // The fleet is matched on the group ID as a string. The first device
                            // found in a fleet creates that fleet's Company from its own
                            // szVehiCampany and adds it to _companys. Later devices in the same
                            // fleet reuse it, so each fleet gets one Company named after its first
                            // device.
                            dvr.Fleet = _fleets.Find(f => f.ID == item.nGroup.ToString());
                            if (dvr.Fleet != null)
                            {
                                if (dvr.Fleet.Company == null)
                                {
                                    dvr.Fleet.Company = new Company();
                                    dvr.Fleet.Company.Name = item.gDVRInfo.szVehiCampany;
                                    _companys.Add(dvr.Fleet.Company);
                                }
                            }
                            #endregion fleet

                            #region vehicle
                            // The vehicle is found by the relation's nID, the same ID given to it
                            // above. The links back from the vehicle to the device and fleet make
                            // the graph navigable from either side.
                            dvr.Vehicle = _vehicles.Find(v => v.ID == relation.nID.ToString());
                            if (dvr.Vehicle != null)
                            {
                                dvr.Vehicle.Device = dvr;
                                dvr.Vehicle.Fleet = dvr.Fleet;
                            }
                            #endregion vehicle

                            #region relation
                            dvr.State = relation.nOnline == 1 ? DeviceStates.Online : DeviceStates.Offline;
                            // Find returns the default value when no status record has this device
                            // number. The equality check afterwards separates a real match from
                            // that default, so GPS is parsed only for devices that appear in
                            // status data already downloaded.
                            var vehicleStatus = _vehicleStatusList.Find(s => s.szDevIDNO == relation.szDevIDNO);
                            if (vehicleStatus.szDevIDNO == relation.szDevIDNO)
                            {
                                ParseVehicleGPSData(dvr, vehicleStatus.Gps); //解析设备GPS数据
                            }
                            #endregion relation 

                            // A device is added only after all its links are set, so readers of
                            // _devices never see one half built.
                            _devices.Add(dvr);
                        }
                        #endregion

                        _hpTimer.Stop();
                        Logger.Verbose("解析数据完成，耗时：" + _hpTimer.Duration + "秒");

                        // Success is flagged and the waiter released only after every device is in
                        // _devices, so the waiting caller sees the complete list.
                        _isGetDeviceDataSuccess = true;
                        _getDevListWaiter.Set();

                        #region 初始化车辆设备的状态
                        // The status refresh starts only after the device list exists, because it
                        // is matched against these devices.
                        GetAllDevicesStatusAsync();
                        GetAllDeviceStatusInfoAsync();
                        #endregion
                    }
                    break;
                case SDKImport.DEV_DOWN_Type.GPS_DEV_DOWN_DATA:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Handles upload progress messages. The user pointer is the upload handle. Handles not in
        /// _uploadFileToServerTasks are ignored. The Status values published are 0 for finished, 1
        /// for in progress and 2 for failed. Any exception is logged and not thrown back into the
        /// native caller.
        /// </summary>
        private void UploadMsgCallback(int msg, int param, IntPtr ud)
        {
            try
            {
                var uploadHandle = (int)ud;
                if (!_uploadFileToServerTasks.ContainsKey(uploadHandle))
                {
                    return;
                }
                var uploadTask = _uploadFileToServerTasks[uploadHandle];
                switch ((SDKImport.GPS_Upload_Msg)msg)
                {
                    case SDKImport.GPS_Upload_Msg.GPS_UPLOAD_MSG_FAILED:
                        Task.Factory.StartNew((hd) =>
                        {
                            System.Threading.Thread.Sleep(200);
                            SDKImport.NetClientAPI.NETCLIENT_ULStopUpload(int.Parse(hd.ToString()));
                            SDKImport.NetClientAPI.NETCLIENT_ULCloseUpload(int.Parse(hd.ToString()));
                        }, uploadHandle);

                        // A failure reports progress 0 and passes the SDK's param through as
                        // ErrorCodePlatform.
                        _eventAggregator?.GetEvent<UploadFileToServerEvent>().Publish(new UploadFileToServerEventArg
                        {
                            Progress = 0,
                            UploadHandle = uploadHandle,
                            Status = 2,
                            ErrorCode = (ErrorCodePlatform)param
                        });
                        break;
                    case SDKImport.GPS_Upload_Msg.GPS_UPLOAD_MSG_FINISHED:
                        _eventAggregator?.GetEvent<UploadFileToServerEvent>().Publish(new UploadFileToServerEventArg
                        {
                            Progress = 100,
                            UploadHandle = uploadHandle,
                            Status = 0
                        });

                        int server_Index = -1;
                        string fileNameFromServer = null;
                        // The server file name is written into a 1024-byte unmanaged buffer and
                        // read as an ANSI string. The buffer is freed right after the copy.
                        // server_Index receives the ID the server assigned to the file.
                        IntPtr fileName_Buffer = Marshal.AllocHGlobal(1024);
                        var getFileNameRs = SDKImport.NetClientAPI.NETCLIENT_ULGetDestFileName(uploadHandle, out server_Index, fileName_Buffer);
                        fileNameFromServer = Marshal.PtrToStringAnsi(fileName_Buffer);
                        Marshal.FreeHGlobal(fileName_Buffer);

                        // The upload session is closed only after the file name and index have
                        // been read from it above, because both come from the upload handle.
                        Task.Factory.StartNew((hd) =>
                        {
                            System.Threading.Thread.Sleep(200);
                            SDKImport.NetClientAPI.NETCLIENT_ULStopUpload(int.Parse(hd.ToString()));
                            SDKImport.NetClientAPI.NETCLIENT_ULCloseUpload(int.Parse(hd.ToString()));
                        }, uploadHandle);

                        // The task found in the dictionary can be a null entry. In that case only
                        // an error is logged and no upgrade starts.
                        if (uploadTask != null)
                        {
                            uploadTask.FileNameServer = fileNameFromServer;//设置服务器端保存的文件名
                            uploadTask.SerId = server_Index; //设置服务器端保存的ID

                            if (!string.IsNullOrWhiteSpace(fileNameFromServer))
                            {
                                // The upgrade starts on its own task after a 200 ms pause, with
                                // uploadTask as its state. The upgrade file info for the local
                                // file is read into a buffer sized for GPSDEVUpgradeFile_S. That
                                // buffer, the device number and the server index and name are then
                                // passed to the open call. The buffer is freed straight after the
                                // open call.
                                Task.Factory.StartNew((t) =>
                                {
                                    System.Threading.Thread.Sleep(200);
                                    UploadFileTask task = t as UploadFileTask;
                                    int upgradeHandle = 0;
                                    IntPtr buffer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SDKImport.GPSDEVUpgradeFile_S)));
                                    SDKImport.NetClientAPI.NETCLIENT_GetDevUpgradeFileInfoW(task.FileLocal, buffer);
                                    int rsNetClient = SDKImport.NetClientAPI.NETCLIENT_DUOpenDevUpgrade(out upgradeHandle, task.Device.DeviceNo, buffer, task.SerId, task.FileNameServer);
                                    Marshal.FreeHGlobal(buffer);
                                    task.UpgradeHandle = upgradeHandle;

                                    // A result of 0 means the upgrade session opened. Any other
                                    // value is reported as UpgradeFailed, with the name of the SDK
                                    // error enum as ErrorInfo.
                                    if (rsNetClient == 0)
                                    {
                                        if (!_devUpgrateHandles.ContainsKey(upgradeHandle))
                                        {
                                            _devUpgrateHandles.Add(upgradeHandle, uploadTask.Device);
                                        }

                                        // UploadFileHandle is passed as the user pointer, so
                                        // DevUpgradeMsgCallback can use it to find this task in
                                        // _uploadFileToServerTasks. The message callback is
                                        // registered before the upgrade starts, so early messages
                                        // are not missed.
                                        rsNetClient = SDKImport.NetClientAPI.NETCLIENT_DUSetDevUpMsgCB(upgradeHandle, (IntPtr)task.UploadFileHandle, _devUpdateCallback);
                                        rsNetClient = SDKImport.NetClientAPI.NETCLIENT_DUStartDevUpgrade(upgradeHandle);

                                        _eventAggregator?.GetEvent<DeviceUpdateProgressEvent>().Publish(new DeviceUpdateProgressEventArgs
                                        {
                                            Device = task.Device,
                                            UpdateState = DeviceUpgradeProcess.Upgrading,
                                            ErrorInfo = "",
                                            Handle = task.UploadFileHandle
                                        });
                                    }
                                    else
                                    {
                                        _eventAggregator?.GetEvent<DeviceUpdateProgressEvent>().Publish(new DeviceUpdateProgressEventArgs
                                        {
                                            Device = task.Device,
                                            UpdateState = DeviceUpgradeProcess.UpgradeFailed,
                                            ErrorInfo = ((SDKImport.ErrorCodeNORRIDOR)rsNetClient).ToString(),
                                            Handle = task.UploadFileHandle
                                        });
                                    }
                                }, uploadTask);
                            }
                            else
                            {
                                // Handle is 0 here because no upgrade session was ever opened.
                                _eventAggregator?.GetEvent<DeviceUpdateProgressEvent>().Publish(new DeviceUpdateProgressEventArgs
                                {
                                    Handle = 0,
                                    Device = uploadTask.Device,
                                    UpdateState = DeviceUpgradeProcess.UpgradeFailed,
                                    ErrorInfo = "File name from server is empty."
                                });
                            }

                        }
                        else
                        {
                            Logger.Error("设置设备参数出错：文件上传句柄找不到对应的任务");
                        }
                        break;
                    // param is passed through unchanged as Progress.
                    case SDKImport.GPS_Upload_Msg.GPS_UPLOAD_MSG_PROCESS:
                        _eventAggregator?.GetEvent<UploadFileToServerEvent>().Publish(new UploadFileToServerEventArg
                        {
                            Progress = param,
                            UploadHandle = uploadHandle,
                            Status = 1
                        });
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Handles upgrade messages: 1 is failure, 2 is success and 3 is progress. Any other value
        /// is ignored. The user pointer is the upload handle registered when the upgrade started.
        /// An unknown handle makes the dictionary indexer throw, and that exception is caught and
        /// logged.
        /// </summary>
        private void DevUpgradeMsgCallback(int nMsg, int nParam, IntPtr pUsr)
        {
            try
            {
                var uploadHandle = (int)pUsr;
                var task = _uploadFileToServerTasks[uploadHandle];
                if (nMsg == 1) //升级失败
                {
                    // Stop and close use task.UpgradeHandle from the task itself. The handle
                    // passed as the task's state is not read.
                    Task.Factory.StartNew((hdTemp) =>
                    {
                        System.Threading.Thread.Sleep(200);
                        SDKImport.NetClientAPI.NETCLIENT_DUStopDevUgprade(task.UpgradeHandle);
                        SDKImport.NetClientAPI.NETCLIENT_DUCloseDevUpgrade(task.UpgradeHandle);
                    }, uploadHandle);
                    _devUpgrateHandles.Remove(uploadHandle);

                    // nParam carries the SDK error code, and its enum name is what appears in
                    // ErrorInfo.
                    var error = (SDKImport.ErrorCodeNORRIDOR)nParam;//error码请参照错误码的定义，设备升级的所有失败都在其中，包括的主要原因有：文件错误、MD5错误、下载错误、超时失败等


                    _eventAggregator?.GetEvent<DeviceUpdateProgressEvent>().Publish(new DeviceUpdateProgressEventArgs
                    {
                        Handle = uploadHandle,
                        Device = task.Device,
                        UpdateState = DeviceUpgradeProcess.UpgradeFailed,
                        ErrorInfo = error.ToString()
                    });
                }
                else if (nMsg == 2)//升级成功
                {
                    _devUpgrateHandles.Remove(uploadHandle);

                    Task.Factory.StartNew((hdTemp) =>
                    {
                        System.Threading.Thread.Sleep(200);
                        SDKImport.NetClientAPI.NETCLIENT_DUStopDevUgprade(task.UpgradeHandle);
                        SDKImport.NetClientAPI.NETCLIENT_DUCloseDevUpgrade(task.UpgradeHandle);
                    }, uploadHandle);

                    _eventAggregator?.GetEvent<DeviceUpdateProgressEvent>().Publish(new DeviceUpdateProgressEventArgs
                    {
                        Handle = uploadHandle,
                        Device = task.Device,
                        UpdateState = DeviceUpgradeProcess.UpgradeSuccess,
                        Progress = 100
                    });
                }
                else if (nMsg == 3)//升级进度
                {
                    // nParam is passed through as Progress. The state stays Upgrading until
                    // message 2 arrives.
                    _eventAggregator?.GetEvent<DeviceUpdateProgressEvent>().Publish(new DeviceUpdateProgressEventArgs
                    {
                        Device = task.Device,
                        UpdateState = DeviceUpgradeProcess.Upgrading,
                        Progress = nParam,
                        Handle = uploadHandle
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Receives a batch of nCount vehicle states packed one after another in buffer, with a
        /// matching byte array of online flags in pOnline. With nCount 3, records are read at
        /// offsets 0, size and 2×size, and flags at bytes 0 to 2. Any exception outside the GPS
        /// parse stops the rest of the batch.
        /// </summary>
        private void VehicleStatusCallback(IntPtr buffer, IntPtr pOnline, int nCount, IntPtr pUsr)
        {
            try
            {
                int size = Marshal.SizeOf(typeof(SDKImport.GPSVehicleState_S));
                int i = 0;
                while (i < nCount)
                {
                    byte online = Marshal.ReadByte(pOnline, i);
                    SDKImport.GPSVehicleState_S status = new SDKImport.GPSVehicleState_S();
                    status = Funs.PtrToStruct<SDKImport.GPSVehicleState_S>(buffer + size * i);
                    // The device is found through DataEntry.Instance, not the local _devices list,
                    // and matched on DeviceNo.
                    Device dvr = DataEntry.Instance.GetAll<Device>().Find(m => m.DeviceNo == status.szDevIDNO);
                    if (dvr != null)
                    {
                        // An alarm is raised only when the state changes. Any state other than
                        // Offline counts as online, so a device already Online with flag 1
                        // publishes nothing.
                        if (dvr.State == DeviceStates.Offline && online == 1)
                        {
                            dvr.State = DeviceStates.Online;
                            _eventAggregator?.GetEvent<AlarmEvent>().Publish(new AlarmEventArgs
                            {
                                EventType = WELTEVIA.Fenrolia.EventType.DeviceOnline,
                                Info = new EventInfo
                                {
                                    Device = dvr,
                                    EventType = WELTEVIA.Fenrolia.EventType.DeviceOnline,
                                    GPS = dvr.GPS
                                }
                            });
                        }
                        else if (dvr.State != DeviceStates.Offline && online == 0)
                        {
                            dvr.State = DeviceStates.Offline;
                            _eventAggregator?.GetEvent<AlarmEvent>().Publish(new AlarmEventArgs
                            {
                                EventType = WELTEVIA.Fenrolia.EventType.DeviceOffline,
                                Info = new EventInfo
                                {
                                    Device = dvr,
                                    EventType = WELTEVIA.Fenrolia.EventType.DeviceOffline,
                                    GPS = dvr.GPS
                                }
                            });
                        }

                        // A GPS parse error is logged for this record only. The state-changed
                        // event still goes out and the loop goes on to the next record.
                        try
                        {
                            ParseVehicleGPSData(dvr, status.Gps);
                        }
                        catch (Exception ex)
                        {
                            Logger.Exp(ex);
                        }

                        _eventAggregator?.GetEvent<DeviceStateInfoChangedEvent>().Publish(new DeviceStateInfoChangedEventArgs
                        {
                            Device = dvr
                        });
                    }
                    else
                    {
                        Logger.Error("解析‘车辆状态回调消息’出错：找不到设备[" + status.szDevIDNO + "]");
                    }

                    i++;
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }


        /// <summary>
        /// userData holds the device number as an ANSI string. An nResult of 0 means success, and
        /// then the status struct is read from the second pointer in mc.pParam and given to
        /// ParseDeviceStatus. Exceptions are swallowed without logging.
        /// </summary>
        private void DevStatusReplyCallback(IntPtr msg, IntPtr userData)
        {
            try
            {
                string devNo = Marshal.PtrToStringAnsi(userData);
                SDKImport.GPSMCMsg_S mc = Funs.PtrToStruct<SDKImport.GPSMCMsg_S>(msg);
                if (mc.nResult == 0)
                {
                    var status = Funs.PtrToStruct<SDKImport.GPSDeviceStatus_S>(mc.pParam[1]);
                    ParseDeviceStatus(status);
                }
                else
                {
                    Device dvr = _devices.Find(d => d.DeviceNo == devNo);
                    if (dvr != null)
                    {

                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles a vehicle status download. Type 1 delivers one record, type 3 ends the download
        /// and applies GPS to all devices, and type 2 closes the session without applying anything.
        /// </summary>
        private void VehicleStatusDownloadCallback(int nType, IntPtr pData, IntPtr pUsr)
        {
            try
            {
                var handle = (int)pData;

                if (nType == 1)
                {
                    var state = Funs.PtrToStruct<SDKImport.GPSVehicleState_S>(pData);
                    // An older record for the same szDevIDNO is removed before the new one is
                    // added, so a device sent twice keeps only its latest state.
                    var existsItems = _vehicleStatusList.Any(v => v.szDevIDNO == state.szDevIDNO);
                    if (existsItems)
                    {
                        var oldState = _vehicleStatusList.FirstOrDefault(v => v.szDevIDNO == state.szDevIDNO);
                        _vehicleStatusList.Remove(oldState);
                    }
                    _vehicleStatusList.Add(state);
                }
                else if (nType == 3)//结束
                {
                    // After the session is closed, every device in _devices gets GPS parsed from
                    // its matching status record. This covers devices that already existed before
                    // the status download finished.
                    Task.Factory.StartNew((hdTemp) =>
                    {
                        System.Threading.Thread.Sleep(200);
                        int iRet = SDKImport.NetClientAPI.NETCLIENT_DEVStopDevStatusDown(int.Parse(hdTemp.ToString()));
                        iRet = SDKImport.NetClientAPI.NETCLIENT_DEVCloseDevStatusDown(int.Parse(hdTemp.ToString()));

                        foreach (var item in _devices)
                        {
                            var s = _vehicleStatusList.Find((v) => v.szDevIDNO == item.DeviceNo);
                            ParseVehicleGPSData(item, s.Gps); //解析设备GPS数据
                        }

                    }, handle);
                }
                else if (nType == 2)
                {
                    Task.Factory.StartNew((hdTemp) =>
                    {
                        System.Threading.Thread.Sleep(200);
                        int iRet = SDKImport.NetClientAPI.NETCLIENT_DEVStopDevStatusDown(int.Parse(hdTemp.ToString()));
                        iRet = SDKImport.NetClientAPI.NETCLIENT_DEVCloseDevStatusDown(int.Parse(hdTemp.ToString()));
                    }, handle);
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Each call carries one vehicle state. A device number with no known Device is ignored
        /// without logging. Otherwise the GPS is parsed before the location event is published, so
        /// subscribers read the updated position.
        /// </summary>
        private void LiveGPSCallback(IntPtr pVehiRun, IntPtr pUsr)
        {
            try
            {
                SDKImport.GPSVehicleState_S data = Funs.PtrToStruct<SDKImport.GPSVehicleState_S>(pVehiRun);
                Device device = DataEntry.Instance.GetModel<Device>(m => m.DeviceNo == data.szDevIDNO);
                if (device!=null)
                {
                    ParseVehicleGPSData(device, data.Gps);
                    _eventAggregator?.GetEvent<DeviceLocationChangedEvent>().Publish(new DeviceLocationChangedEventArgs
                    {
                        Device = device
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        #endregion
    }
}
