/*
 * Turns native alarm callbacks from the NORRIDOR client SDK into application events, and runs GPS
 * track queries through two SDK callbacks. AlarmInfoCallback reads the native alarm struct and
 * publishes a raw AlarmEventNORRIDOR for every device that is not blocked. It then looks up the
 * Device by its ID string, maps the SDK alarm type to an EventType and applies the ignore filters.
 * After that it updates the device's alarms and state, fills in type-specific detail and publishes
 * an AlarmEvent. The two track callbacks share _gpsQueryTasks, keyed by the handle the SDK passes
 * back as userData: the receive callback streams converted GPS points to the task's callback, and
 * the end callback removes the task and closes the SDK track. The small task classes at the end
 * carry the handles, devices and callbacks of asynchronous requests.
 */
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
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Model;
using WELTEVIA.Model.DataEx;
using WELTEVIA.Model.DevParam;
using VSBase.Log;
using Platform.NORRIDOR.SDKImport;
using WELTEVIA.DataCore.Alarm;
using Prism.Events;
using WELTEVIA.DataCore.GPS;

namespace Platform.NORRIDOR
{
    /// <summary>
    /// 天网X数据操作
    /// </summary>
    partial class DataService : IDataServer, IHeartBeat
    {
        #region /报警消息处理回调/
        /// <summary>
        /// 报警消息处理回调
        /// </summary>
        private void AlarmInfoCallback(IntPtr pAlarm, int nLength, IntPtr pUsr)
        {
            // Every exception is logged and swallowed, so nothing escapes back into the native
            // caller. A failure part way through publishes no AlarmEvent for that alarm.
            try
            {
                // A buffer shorter than GPSVehicleAlarm_S is dropped without logging, so the
                // struct is never read past nLength.
                int structSize = Marshal.SizeOf(typeof(GPSVehicleAlarm_S));
                if (nLength < structSize) return;

                GPSVehicleAlarm_S alarmInfoNORRIDOR = Funs.PtrToStruct<GPSVehicleAlarm_S>(pAlarm);
                int channel = 0;
                // channel is the 1-based index of the single set bit in AlarmInfo; for example,
                // AlarmInfo 8 equals 2^3 and gives channel 4. If AlarmInfo is 0, or has more than
                // one bit set, no power of two matches and channel stays 0.
                for (int i = 0; i < 32; i++)
                {
                    if (Math.Pow(2, i) == alarmInfoNORRIDOR.Alarm.AlarmInfo)
                    {
                        channel = i + 1;
                        break;
                    }
                }

                //判断是否屏蔽报警
                if (_devicesBlockEvent != null && _devicesBlockEvent.Contains(alarmInfoNORRIDOR.szDevIDNO))
                    return;

                // This raw event goes out before the device lookup and type mapping, so it is also
                // published for unknown devices and unsupported types.
                _eventAggregator?.GetEvent<AlarmEventNORRIDOR>().Publish(new AlarmEventNORRIDORArg()
                {
                    EventTime = DateTime.Now,
                    EventTypeStr = ((GPS_EventType)alarmInfoNORRIDOR.Alarm.AlarmType).ToString(),
                    EventType = alarmInfoNORRIDOR.Alarm.AlarmType,
                    DeviceNo = alarmInfoNORRIDOR.szDevIDNO
                });
                //有ES34报警推送没有设备，不处理
                //GPS_DEVINFO_CHANGED
                //ES34心跳消息处理
                if (alarmInfoNORRIDOR.Alarm.AlarmType == (int)GPS_EventType.GPS_ALARM_TYPE_DEVICE_INFO_CHANGE)
                {
                    //最新状态报警
                    GPSDEVDevInfo_S devChanged = Funs.PtrToStruct<GPSDEVDevInfo_S>((IntPtr)((int)pAlarm + structSize));
                }
                else
                {
                    //查找报警设备
                    WELTEVIA.Model.Device devAlarm = DataEntry.Instance.GetModel<WELTEVIA.Model.Device>(d => d.DeviceNo == alarmInfoNORRIDOR.szDevIDNO);
                    // Alarms whose device ID is not found in DataEntry are only logged, and no
                    // AlarmEvent is published.
                    if (devAlarm != null)
                    {
                        //事件类型
                        EventType et = Funs.ParseEventType((GPS_EventType)alarmInfoNORRIDOR.Alarm.AlarmType);
                        #region 特殊报警处理
                        //疲劳驾驶取消
                        if (et == EventType.DriveTired)
                        {
                            // With DriveTired, AlarmInfo values 1, 2 and 3 select a more specific
                            // driver-monitoring event. Any other value keeps DriveTired.
                            if (alarmInfoNORRIDOR.Alarm.AlarmInfo == 2)
                                et = EventType.FaceWarning;
                            else if (alarmInfoNORRIDOR.Alarm.AlarmInfo == 3)
                                et = EventType.PhoneWarning;
                            else if (alarmInfoNORRIDOR.Alarm.AlarmInfo == 1)
                                et = EventType.H_ALARM_EC_DMS_DRIVER_RETURN;
                        }
                        else if (et == EventType.DriveTired_R)
                        {
                            // This is the same AlarmInfo mapping as above, applied to the cancel
                            // (_R) variant.
                            if (alarmInfoNORRIDOR.Alarm.AlarmInfo == 2)
                                et = EventType.FaceWarning_R;
                            else if (alarmInfoNORRIDOR.Alarm.AlarmInfo == 3)
                                et = EventType.PhoneWarning_R;
                            else if (alarmInfoNORRIDOR.Alarm.AlarmInfo == 1)
                                et = EventType.H_ALARM_EC_DMS_NO_DRIVER;
                        }
                        #endregion
                        // Types that ParseEventType maps to None stop here, after the raw event
                        // above has already gone out.
                        if (et == EventType.None)
                        {
                            Logger.Error($"报警事件消息处理失败：客户端不支持{alarmInfoNORRIDOR.Alarm.AlarmType}");
                            return;
                        }
                        //处理报警过滤
                        if (_eventsIgnore.Find(c => c.DeviceNo == devAlarm.DeviceNo && c.EventList.Contains(et)) != null)
                        {
                            // A device listed in _eventsIgnore for this event type drops the alarm
                            // silently, before PushAlarm, any state change or publishing.
                            return;
                        }

                        //根据报警类型判断报警处理方式
                        if ((int)et < 5000)
                            devAlarm.PushAlarm(et, true);
                        
                        
                        //更新设备状态
                        if (et == EventType.ClientReconnectOk)
                        {
                            // Reconnect and disconnect set the device state and publish both state
                            // events before the AlarmEvent itself is published.
                            devAlarm.State = DeviceStates.Online;
                            _eventAggregator.GetEvent<DevStateChangedEvent>().Publish(new DevStateChangedEventArg() { Dev = devAlarm });
                            _eventAggregator.GetEvent<DeviceStateInfoChangedEvent>().Publish(new DeviceStateInfoChangedEventArgs { Device = devAlarm });
                        }
                        else if (et == EventType.DisConnect)
                        {
                            devAlarm.State = DeviceStates.Offline;
                            _eventAggregator.GetEvent<DevStateChangedEvent>().Publish(new DevStateChangedEventArg() { Dev = devAlarm });
                            _eventAggregator.GetEvent<DeviceStateInfoChangedEvent>().Publish(new DeviceStateInfoChangedEventArgs { Device = devAlarm });
                        }

                        //发布报警信息通知
                        AlarmEventArgs ptAlarm = new AlarmEventArgs() { EventType = et };

                        #region 更新特殊报警事件详细信息
                        // Param positions differ between the two file events: the channel is
                        // Param[3] here but Param[0] for FileUploadStart, and the size is Param[0]
                        // here but Param[1] there.
                        if (et == EventType.VideoFileUplaodFinished)//文件上传完成
                        {
                            ptAlarm.Info = new EventInfoFileUpload
                            {
                                FileType = (FileType)alarmInfoNORRIDOR.Alarm.AlarmInfo,
                                FileSize = alarmInfoNORRIDOR.Alarm.Param[0],
                                FileStatus = (FileStatus)alarmInfoNORRIDOR.Alarm.Param[1],
                                FilePath = alarmInfoNORRIDOR.Alarm.szDesc,
                                CHNum = alarmInfoNORRIDOR.Alarm.Param[3]
                            };
                        }
                        else if (et == EventType.FileUploadStart)//本地启动抓拍消息
                        {
                            // For a local capture, FileType comes from srcAlarmType rather than
                            // AlarmInfo, and the path comes from szImgFile rather than szDesc.
                            ptAlarm.Info = new EventInfoFileUpload
                            {
                                FileType = (FileType)alarmInfoNORRIDOR.Alarm.srcAlarmType,
                                FileSize = alarmInfoNORRIDOR.Alarm.Param[1],
                                FileStatus = (FileStatus)alarmInfoNORRIDOR.Alarm.Param[2],
                                FilePath = alarmInfoNORRIDOR.Alarm.szImgFile,
                                CHNum = alarmInfoNORRIDOR.Alarm.Param[0]
                            };
                        }
                        else if (et == EventType.ServerSnapFinished)//终端启动抓拍消息
                        {
                            // Only the image path is carried for a server snapshot; the other
                            // fields are set later on the shared EventInfo.
                            ptAlarm.Info = new EventInfoServerSnapFinished
                            {
                                FilePath = alarmInfoNORRIDOR.Alarm.szImgFile
                            };
                        }
                        else if (et == EventType.GSensor)//终端gsensor报警
                        {
                            // A GSensor event is published as GSensor, and the bit fields
                            // below are read from AlarmInfo. The bits map as follows: 0 to 2 are
                            // the X, Y and Z axes; 3 and 6 to 9 are collision and its direction; 4
                            // and 5 are rollover; 10 to 12 are rapid acceleration, rapid
                            // deceleration and rapid turn.
                            et = EventType.GSensor;//实时转换为历史
                            // Each flag is true when Funs.GetData reads 1 at that single bit
                            // position. For example, AlarmInfo 0x48 has bits 3 and 6 set, which
                            // gives Collision and CollisionHead.
                            uint bit = (uint)alarmInfoNORRIDOR.Alarm.AlarmInfo;
                            ptAlarm.Info = new EventInfoGSensor()
                            {
                                Collision = Funs.GetData(bit, 3, 3) == 1,
                                CollisionHead = Funs.GetData(bit, 6, 6) == 1,
                                CollisionLeft = Funs.GetData(bit, 8, 8) == 1,
                                CollisionRight=Funs.GetData(bit, 9, 9) == 1,
                                CollisionTail = Funs.GetData(bit, 7, 7) == 1,

                                AccX = Funs.GetData(bit, 0, 0) == 1,
                                AccY = Funs.GetData(bit, 1, 1) == 1,
                                AccZ = Funs.GetData(bit, 2, 2) == 1,
                                RapidAcc = Funs.GetData(bit, 10, 10) == 1,
                                RapidDec = Funs.GetData(bit, 11, 11) == 1,
                                RapidTurn = Funs.GetData(bit, 12, 12) == 1,

                                Rollover = Funs.GetData(bit, 5, 5) == 1,
                                RolloverSide = Funs.GetData(bit, 4, 4) == 1
                            };
                        }
                        else if (et == EventType.GSensor_R)//终端gsensor报警取消
                        {
                            // A GSensor cancel is published under the GSensor_R type.
                            et = EventType.GSensor_R;
                        }
                        else if (et == EventType.DriverInfo)//登录/注销
                        {
                            // szDesc is split on ';' and its last piece becomes the qualification
                            // number, while IssuedDept gets the whole szDesc. A szDesc without ';'
                            // splits into one piece, so both fields then hold the same text.
                            string[] desc = alarmInfoNORRIDOR.Alarm.szDesc.Split(';');
                            EventInfoDriverInfo tModel = new EventInfoDriverInfo
                            {
                                IsLogIn = alarmInfoNORRIDOR.Alarm.AlarmInfo == 1,
                                DriverName = alarmInfoNORRIDOR.Alarm.szReserve,
                                IssuedDept = alarmInfoNORRIDOR.Alarm.szDesc
                            };
                            // String.Split always returns at least one element, so this branch
                            // runs for every szDesc.
                            if (desc != null && desc.Length > 0)
                            {
                                tModel.QualificationsNum = desc[desc.Length - 1];
                            }
                            // The driver on the device's vehicle is overwritten on both login and
                            // logout. If Vehicle or Driver is null, the exception reaches the
                            // outer handler and no AlarmEvent is published.
                            devAlarm.Vehicle.Driver.QualificationCertificateCode = tModel.QualificationsNum;
                            devAlarm.Vehicle.Driver.Name = tModel.DriverName;

                            ptAlarm.Info = tModel;
                        }
                        else if (et == EventType.TransparentTransmission)//终端透传数据源上传数据
                        {
                            // The same pointer is read again as the larger GPSAlarmTPD_S only when
                            // nLength covers it. Otherwise Info stays null, and a plain EventInfo
                            // is published for this type.
                            int structSizeTPD = Marshal.SizeOf(typeof(GPSAlarmTPD_S));
                            if (nLength >= structSizeTPD)
                            {
                                GPSAlarmTPD_S alarmInfoTTXTPD = Funs.PtrToStruct<GPSAlarmTPD_S>(pAlarm);
                                int dataType = alarmInfoTTXTPD.TPD.nType;//数据类型
                                // Only the first nLength bytes of cBuffer are kept as the payload.
                                byte[] data = alarmInfoTTXTPD.TPD.Data.cBuffer.Take(alarmInfoTTXTPD.TPD.Data.nLength).ToArray();//数据内容
                                // The bytes are copied into an unmanaged buffer one byte longer
                                // than the data, so a zero can end the string for PtrToStringAnsi.
                                // The buffer is freed straight after the read.
                                IntPtr pTmp = Marshal.AllocHGlobal(data.Length + 1);
                                Marshal.Copy(data, 0, pTmp, data.Length);
                                Marshal.WriteByte(pTmp, data.Length, 0);
                                string dataStr = Marshal.PtrToStringAnsi(pTmp);
                                Marshal.FreeHGlobal(pTmp);

                                string[] desc = alarmInfoNORRIDOR.Alarm.szDesc.Split(';');

                                // Data holds the raw bytes trimmed to nLength, not the ANSI
                                // string.
                                EventInfoDataTransmission model = new EventInfoDataTransmission();
                                model.Data = data;
                                // The data type is set only for DriverSwapeCard and PeopleCounting. Any other nType
                                // keeps the default DataType of the model.
                                if (dataType == (int)DeviceDataTransmissionType.DriverSwapeCard)
                                {
                                    model.DataType = DeviceDataTransmissionType.DriverSwapeCard;
                                }
                                else if (dataType == (int)DeviceDataTransmissionType.PeopleCounting)
                                {
                                    model.DataType = DeviceDataTransmissionType.PeopleCounting;
                                }

                                ptAlarm.Info = model;
                            }
                        }
                        else if (et == EventType.GPS_EV_UPDATECANAWAITING)//反馈更新过程
                        {
                            // Update-progress feedback ends here, and no AlarmEvent is published
                            // for it.
                            return;
                        }
                        #endregion

                        // Types without a detail payload get a base EventInfo, so the common
                        // fields below can always be set.
                        if (ptAlarm.Info == null)
                            ptAlarm.Info = new EventInfo();

                        // ID is a new GUID for each callback. The SDK's own guid is kept
                        // separately in EventIDTTX and TTXguid.
                        ptAlarm.Info.ID = Guid.NewGuid().ToString();
                        ptAlarm.Info.EventIDTTX = alarmInfoNORRIDOR.Alarm.guid;
                        ptAlarm.Info.Device = devAlarm;
                        ptAlarm.Info.EventType = et;
                        // Only bit 0 of cHandleStatus decides Handled; for example, 3 gives true
                        // and 2 gives false.
                        ptAlarm.Info.Handled = (alarmInfoNORRIDOR.Alarm.cHandleStatus & 1) == 1;
                        // IsAlarm uses the same 5000 threshold that decides PushAlarm above.
                        // IsCancelAlarm is true for negative EventType values.
                        ptAlarm.Info.IsAlarm = (int)et < 5000;
                        ptAlarm.Info.IsCancelAlarm = et < 0;
                        ptAlarm.Info.NORRIDORAlarmStartType = alarmInfoNORRIDOR.Alarm.AlarmStartType;
                        ptAlarm.Info.NORRIDORAlarmType = alarmInfoNORRIDOR.Alarm.AlarmType;
                        ptAlarm.Info.NORRIDOREventTime = alarmInfoNORRIDOR.Alarm.Time.DataValue;
                        ptAlarm.Info.NORRIDORSrcEventTime = alarmInfoNORRIDOR.Alarm.srcTime.DataValue;
                        ptAlarm.Info.TTXguid = alarmInfoNORRIDOR.Alarm.guid;
                        ptAlarm.Info.NORRIDORSrcAlarmType = alarmInfoNORRIDOR.Alarm.srcAlarmType;

                        // Reconnect events get an empty description; every other type keeps
                        // szDesc.
                        if (et == EventType.ClientReconnectOk)
                            ptAlarm.Info.Description = "";
                        else
                            ptAlarm.Info.Description = alarmInfoNORRIDOR.Alarm.szDesc;

                        ptAlarm.Info.EventTime = alarmInfoNORRIDOR.Alarm.Time.GetValue();

                        // GPS and vehicle status are converted against the device, from the GPS
                        // block of this alarm.
                        ptAlarm.Info.GPS = GPSConvert(devAlarm, alarmInfoNORRIDOR.Alarm.Gps);
                        ptAlarm.Info.VehicleStatus = ParseVehicleStatusMore(devAlarm, alarmInfoNORRIDOR.Alarm.Gps.uiStatus);
                        ptAlarm.Info.Channel = channel;

                        // A device time that converts to DateTime.MinValue is replaced by local
                        // now, so subscribers never see the minimum date.
                        if (ptAlarm.Info.EventTime == DateTime.MinValue)//终端出厂出默认时间
                            ptAlarm.Info.EventTime = DateTime.Now;

                        // This is published once per accepted alarm, after every field is set.
                        _eventAggregator?.GetEvent<AlarmEvent>().Publish(ptAlarm);
                    }
                    else
                    {
                        Logger.Error($"报警消息处理失败：找不到设备{alarmInfoNORRIDOR.szDevIDNO}");
                    }

                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        #endregion

        /// <summary>
        /// NetflowInfoHandle
        /// </summary>
        class NetflowInfoHandle
        {
            /// <summary>
            /// Handle
            /// </summary>
            public int Handle { get; set; }
            /// <summary>
            /// FlowInfo
            /// </summary>
            public NetFlowInfo FlowInfo { get; set; }
            /// <summary>
            /// 设备句柄
            /// </summary>
            public WELTEVIA.Model.Device Device { get; set; }
            /// <summary>
            /// The reply callback, kept here so that it is not collected before the reply
            /// </summary>
            public FUNMCMsgCB Callback { get; set; }
        }

        /// <summary>
        /// GPS轨迹查询的结束回调函数
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="param"></param>
        /// <param name="userData"></param>
        private void GPSTrackQueryCallback(int msg, int param, IntPtr userData)
        {
            // Errors are logged and swallowed so that they never propagate into the SDK.
            try
            {
                // userData carries the integer user handle that keys _gpsQueryTasks, not a pointer
                // to data.
                int h = (int)userData;
                if (!_gpsQueryTasks.ContainsKey(h))
                {
                    // A message for a handle that is not registered, or was already removed, is
                    // logged and ignored.
                    Logger.Error($"gps轨迹查询消息回调处理出错：查询任务中不存在 userData[{h}]");
                    return;
                }

                GPSTrackQueryTask task = _gpsQueryTasks[h];
                // The task is removed on FINISHED and FAILED, which also stop and close the track
                // and notify the caller; data callbacks before them still find it.
                GPS_Download_MSG ms = (GPS_Download_MSG)msg;
                // Message values other than FINISHED and FAILED leave the task in place and do
                // nothing.
                if (ms == GPS_Download_MSG.GPS_DOWNLOAD_MSG_FINISHED)
                {
                    _gpsQueryTasks.Remove(h);
                    // Stop and close run on a worker task after a 200 ms pause, outside this
                    // callback. The task is passed in as the state object.
                    Task.Factory.StartNew(obj =>
                    {
                        Thread.Sleep(200);
                        NetClientAPI.NETCLIENT_VTStopVehiTrack(((GPSTrackQueryTask)obj).SDKHandle);
                        NetClientAPI.NETCLIENT_VTCloseVehiTrack(((GPSTrackQueryTask)obj).SDKHandle);
                    }, task);

                    // The caller is notified with null GPS data straight away, possibly before the
                    // SDK track has been stopped and closed.
                    task.Callback?.Invoke(task.Dev, null, TrackQueryCallbackEventType.Finished);
                }
                else if (ms == GPS_Download_MSG.GPS_DOWNLOAD_MSG_FAILED)
                {
                    // Failure follows the same removal and delayed close as FINISHED; only the
                    // event type passed to the caller differs.
                    _gpsQueryTasks.Remove(h);
                    Task.Factory.StartNew(obj =>
                    {
                        Thread.Sleep(200);
                        NetClientAPI.NETCLIENT_VTStopVehiTrack(((GPSTrackQueryTask)obj).SDKHandle);
                        NetClientAPI.NETCLIENT_VTCloseVehiTrack(((GPSTrackQueryTask)obj).SDKHandle);
                    }, task);

                    task.Callback?.Invoke(task.Dev, null, TrackQueryCallbackEventType.Failed);
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// GPS轨迹查询的数据接收回调函数
        /// </summary>
        /// <param name="vehicleTrack"></param>
        /// <param name="userData"></param>
        private void GPSTrackReceiveCallback(ref GPSVehicleTrack_S vehicleTrack, IntPtr userData)
        {
            // Errors are logged and swallowed so that they never propagate into the SDK.
            try
            {
                int h = (int)userData;
                // Points that arrive after FINISHED or FAILED removed the task are dropped without
                // logging.
                if (!_gpsQueryTasks.ContainsKey(h))
                {
                    return;
                }

                GPSTrackQueryTask task = _gpsQueryTasks[h];

                // Each point is converted against the device of the query, from the GPS block
                // inside the track record.
                GPSData gpsData = GPSConvert(task.Dev, vehicleTrack.Alarm.Alarm.Gps);

                // DeviceID is stamped here so that the receiver can tell which device each point
                // belongs to.
                gpsData.DeviceID = task.Dev.ID;

                // Each point is delivered on its own as Transfering; the end is signalled only by
                // the other callback.
                task.Callback?.Invoke(task.Dev, gpsData, TrackQueryCallbackEventType.Transfering);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
    }

    
    /// <summary>
    /// Groups the SDK handles, server ID and file details of one file upload to a device.
    /// </summary>
    class UploadFileTask
    {
        public int HandleSendToDev { get; set; }
        public int UploadFileHandle { get; set; }
        public int UpgradeHandle { get; set; }
        public string FileNameServer { get; set; }
        public int SerId { get; set; }
        public WELTEVIA.Model.Device Device { get; set; }
        public int FileLenght { get; set; }
        public string FileLocal { get; set; }
    }
    /// <summary>
    /// Pairs a device and a config catalog with the callback that receives the device and its
    /// IConfig.
    /// </summary>
    class GetDeviceConfigTask
    {
        public WELTEVIA.Model.Device Device { get; set; }
        public ConfigCatalog Catalog { get; set; }
        public Action<WELTEVIA.Model.Device, IConfig> Callback { get; set; }
    }
    /// <summary>
    /// Pairs a device and an integer handle with a callback that takes an int and a string.
    /// </summary>
    class GetDeviceConfigTaskNORRIDOR
    {
        public WELTEVIA.Model.Device Device { get; set; }
        public int Handle { get; set; }
        public Action<int, string> Callback { get; set; }
    }

    /// <summary>
    /// Stored in _gpsQueryTasks under the handle that the SDK passes back as userData. SDKHandle is
    /// the value that stop and close receive, and Callback gets each point and the final Finished
    /// or Failed.
    /// </summary>
    class GPSTrackQueryTask
    {
        /// <summary>
        /// SDK里面用户发起数据请求时返回的句柄
        /// </summary>
        public int SDKHandle { get; set; }
        /// <summary>
        /// 自己代码里面数据请求时产生的随机唯一的句柄
        /// </summary>
        public int UserHandle{ get; set; }

        /// <summary>
        /// 数据请求的设备
        /// </summary>
        public WELTEVIA.Model.Device Dev { get; set; }

        /// <summary>
        /// 回调
        /// </summary>
        public TrackQueryCallback Callback { get; set; }
    }
}
