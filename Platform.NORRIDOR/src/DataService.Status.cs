/*
 * Drives a vehicle-tracking SDK through NetClientAPI and turns its packed status words into the
 * program's Device, GPSData and VehicleStatus models. Initialize must succeed before any
 * subscription or query. After that, SubscribeVehicleStatus, SubLiveGPS and the status-download
 * methods open SDK handles, register callbacks and start channels, and the Cancel methods close
 * those handles on background tasks. Each handle is kept in an instance field that works as the
 * subscribed flag. Incoming GPS records go through GPSConvert or ParseVehicleGPSData, and both
 * call ParseVehicleStatusMore, which decodes uiStatus[0] to uiStatus[3] and also writes
 * per-channel flags back onto the device.
 */
using Platform.NORRIDOR.SDKImport;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using WELTEVIA.Model;
using WELTEVIA.Fenrolia;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Services;
using VSBase;
using VSBase.Localization;
using Log = VSBase.Log;
using System.ComponentModel.Composition;

namespace Platform.NORRIDOR
{
    partial class DataService : IDataServer, IHeartBeat
    {
        #region IDataServer implement

        /// <summary>
        /// Both the public string Permission and the explicit IDataServer.Permission throw
        /// NotImplementedException on every get and set.
        /// </summary>
        public string Permission { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        Permission IDataServer.Permission { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        public Configuration Config { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        public List<Server> _servers { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        #endregion

        #region New

        /// <summary>
        /// Fixed brand and version that identify this plugin, returned on every read.
        /// </summary>
        public DeviceBrands PluginBrand => DeviceBrands.NORRIDOR;

        public DeviceVersions PluginVersion => DeviceVersions.NORRIDOR;

        /// <summary>
        /// Each read of this getter increments the shared static _handleGlobal and then returns it,
        /// so two successive reads on one thread give consecutive numbers.
        /// </summary>
        internal static int HandleGlobal
        {
            get
            {
                _handleGlobal++;
                return _handleGlobal;
            }
        }

        #region Private Methods

        /// <summary>
        /// Copies the SDK session into a 128-byte buffer, decodes it with Encoding.Default and
        /// trims NUL characters from both ends. On an exception it logs and returns an empty
        /// string.
        /// </summary>
        string GetSession()
        {
            try
            {
                var sid = new byte[128];
                // The count the SDK returns is not used. The string length comes from trimming the
                // NUL padding instead.
                int cnt = NetClientAPI.NETCLIENT_GetSession(sid, 128);
                return Encoding.Default.GetString(sid).Trim('\0');
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
                return "";
            }
        }
        /// <summary>
        /// Runs the SDK app-info download synchronously, in this order: open a handle, register the
        /// callback, start, poll until a record arrives, then stop and close. If anything throws,
        /// it logs and returns a default-constructed GPSAppInfo_S.
        /// </summary>
        GPSAppInfo_S GetAppInfo()
        {
            try
            {
                GPSAppInfo_S info = new GPSAppInfo_S();
                bool hadGetAppInfo = false;

                var ret = 0;
                // ret receives the handle that the SDK opens. Every later call uses that handle,
                // and it is also passed as the callback's user-data pointer.
                NetClientAPI.NETCLIENT_DOWNOpenAppInfo(ref ret);
                // The callback writes the captured locals info and hadGetAppInfo, and the polling
                // loop below reads them. The delegate is kept alive until the record is closed, as
                // native code holds it until then.
                FUNDownAppInfoCB appInfoCallback = (type, data, userData) =>
                {
                    if (type == 1)
                    {
                        info = Funs.PtrToStruct<GPSAppInfo_S>(data);
                        Volatile.Write(ref hadGetAppInfo, true);
                    }
                };
                NetClientAPI.NETCLIENT_DOWNRegAppInfoCB(ret, (IntPtr)ret, appInfoCallback);

                NetClientAPI.NETCLIENT_DOWNStartAppInfo(ret);
                // Blocks until the SDK callback delivers a type 1 record. If the SDK never
                // delivers one, this loop never ends.
                while (!Volatile.Read(ref hadGetAppInfo))
                {
                    Thread.Sleep(10);
                }
                NetClientAPI.NETCLIENT_DOWNStopAppInfo(ret);
                NetClientAPI.NETCLIENT_DOWNCloseAppInfo(ret);
                GC.KeepAlive(appInfoCallback);
                return info;
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
                return new GPSAppInfo_S();
            }
        }
        /// <summary>
        /// Copies only year, month, day, hour, minute and second into SystemTime. Any other
        /// SystemTime fields keep their defaults, and no time-zone conversion is done, so a local
        /// DateTime stays local.
        /// </summary>
        SystemTime TimeConvert(DateTime begin)
        {
            SystemTime ss = new SystemTime
            {
                wYear = (ushort)begin.Year,
                wMonth = (ushort)begin.Month,
                wDay = (ushort)begin.Day,
                wHour = (ushort)begin.Hour,
                wMinute = (ushort)begin.Minute,
                wSecond = (ushort)begin.Second
            };
            return ss;
        }

        /// <summary>
        /// Builds a new GPSData from one SDK GPS record. dev may be null. In that case DeviceID
        /// stays unset, and ParseGPSStatus logs an error but still decodes the alarm flags.
        /// </summary>
        GPSData GPSConvert(Device dev, GPSVehicleGps_S g)
        {
            GPSData gpsloc = new GPSData();
            if (dev != null)
            {
                gpsloc.DeviceID = dev.ID;
            }
            gpsloc.Direction = (int)g.GetHangXiang();
            gpsloc.Elevation = g.nGaoDu;
            // The lowest bit of uiStatus[0] is the validity flag, so a status word of 0x3 gives
            // IsValid true and 0x2 gives false.
            gpsloc.IsValid = ((g.uiStatus[0] & 1) == 1);
            gpsloc.LatLng = new LatLng()
            {
                Coor = CoordinateTypes.WGS84,
                Lng = g.nJingDu / 1000000.0,
                Lat = g.nWeiDu / 1000000.0
            };
            gpsloc.SatelliteNum = g.GetSatellites();
            gpsloc.Speed = g.GetSpeed();
            gpsloc.Time = g.Time.GetValue();
            // uiLiCheng is divided by 1000, so 12345 becomes 12.345.
            gpsloc.Mileage = g.uiLiCheng / 1000.0;
            // When Address is null or whitespace, it falls back to "longitude,latitude", for
            // example "116.397,39.908".
            if (string.IsNullOrWhiteSpace(gpsloc.Address))
            {
                gpsloc.Address = $"{gpsloc.LatLng.Lng},{gpsloc.LatLng.Lat}";
            }
            ParseGPSStatus(dev, gpsloc, g);

            return gpsloc;
        }

        /// <summary>
        /// Adds an EventType to gpsloc.Statuses for each alarm flag that ParseVehicleStatusMore
        /// reports, and sets IsAlarm whenever at least one is added. IsAlarm is never cleared here,
        /// and any exception is only logged.
        /// </summary>
        void ParseGPSStatus(Device dev, GPSData gpsloc, GPSVehicleGps_S gps)
        {
            try
            {
                // A null device is only logged here. Parsing continues, because
                // ParseVehicleStatusMore skips its channel section when dev is null.
                if (dev == null)
                {
                    Log.Logger.Error("解析gps状态失败：GPSData.DeviceID无效");
                }

                var status = ParseVehicleStatusMore(dev, gps.uiStatus);
                if (status.Overspeed.HasValue && status.Overspeed.Value)
                {
                    gpsloc.Statuses.Add(EventType.OverSpeed);
                    gpsloc.IsAlarm = true;
                }
                if (status.Lowspeed.HasValue && status.Lowspeed.Value)
                {
                    gpsloc.Statuses.Add(EventType.ParkTooLong);
                    gpsloc.IsAlarm = true;
                }
                // Only the low eight IOAlarm bits are mapped to events here. They come from
                // uiStatus[0] positions 20 to 27, one event per bit in the same order. Bits 8 to
                // 15, which come from the sensor field of uiStatus[2], add no event.
                if ((status.IOAlarm & 0x1) == 1)
                {
                    gpsloc.Statuses.Add(EventType.BoardOpened);
                    gpsloc.IsAlarm = true;
                }
                if ((status.IOAlarm & 0x2) == 0x2)
                {
                    gpsloc.Statuses.Add(EventType.PowerOffExp);
                    gpsloc.IsAlarm = true;
                }
                if ((status.IOAlarm & 0x4) == 0x4)
                {
                    gpsloc.Statuses.Add(EventType.VoltageLow);
                    gpsloc.IsAlarm = true;
                }
                if ((status.IOAlarm & 0x8) == 0x8)
                {
                    gpsloc.Statuses.Add(EventType.Shake);
                    gpsloc.IsAlarm = true;
                }
                if ((status.IOAlarm & 0x10) == 0x10)
                {
                    gpsloc.Statuses.Add(EventType.EmergencyButton);
                    gpsloc.IsAlarm = true;
                }
                if ((status.IOAlarm & 0x20) == 0x20)
                {
                    gpsloc.Statuses.Add(EventType.H_ALARM_EC_GSENSOR_IMPACT);
                    gpsloc.IsAlarm = true;
                }
                if ((status.IOAlarm & 0x40) == 0x40)
                {
                    gpsloc.Statuses.Add(EventType.H_ALARM_EC_GSENSOR_ROLLER);
                    gpsloc.IsAlarm = true;
                }
                if ((status.IOAlarm & 0x80) == 0x80)
                {
                    gpsloc.Statuses.Add(EventType.CameraError);
                    gpsloc.IsAlarm = true;
                }
                // VideoLost is the per-channel mask built in ParseVehicleStatusMore. Any lost
                // channel raises a single VideoLost event. It stays zero when dev is null.
                if (status.VideoLost != 0)
                {
                    gpsloc.Statuses.Add(EventType.VideoLost);
                    gpsloc.IsAlarm = true;
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Opens a vehicle-status subscription, sets _vehicleStatusCallback with user data 1001,
        /// and registers every Device from DataEntry as one packed array of GPSDeviceIDNO_S
        /// records. The channel is started only when there is at least one device. With none, the
        /// handle stays open but is never started.
        /// </summary>
        void SubscribeVehicleStatus()
        {
            try
            {
                // A positive handle means a subscription is already open.
                // CancelSubscribeVehicleStatus resets the handle to -1, so after a cancel this
                // guard lets the subscription open again.
                if (_subscribeVehicleStatusHandle > 0)
                    return;
                // The SDK writes the new handle straight into the field. Nothing else is set up
                // unless the open call returns 0.
                var ret = NetClientAPI.NETCLIENT_VSOpenVehiStatus(ref _subscribeVehicleStatusHandle);
                if (ret == 0)
                {
                    ret = NetClientAPI.NETCLIENT_VSSetStatusCB(_subscribeVehicleStatusHandle, (IntPtr)1001, _vehicleStatusCallback);
                    var devs = DataEntry.Instance.GetAll<Device>();
                    if (devs.Count > 0)
                    {
                        var size = Marshal.SizeOf(typeof(GPSDeviceIDNO_S));
                        // One unmanaged block holds the records back to back. Record i starts at
                        // offset i * size, so with a size of 32 the third device is written at
                        // byte 64.
                        var data = Marshal.AllocHGlobal(size * devs.Count);
                        for (var i = 0; i < devs.Count; i++)
                        {
                            var item = new GPSDeviceIDNO_S
                            {
                                szDevIDNO = devs[i].DeviceNo
                            };
                            Marshal.StructureToPtr(item, data + i * size, true);
                        }
                        ret = NetClientAPI.NETCLIENT_VSSetStatusDevice(_subscribeVehicleStatusHandle, data, devs.Count);
                        ret = NetClientAPI.NETCLIENT_VSStartVSChan(_subscribeVehicleStatusHandle);
                        Log.Logger.Verbose("订阅车辆状态消息成功[NETCLIENT_VSStartVSChan]");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// Releases the vehicle-status handle on a background task: clear the callback, then stop,
        /// then close. The handle is passed as the task state and parsed back from its string form.
        /// The field is set to -1 right away, before the task runs, so SubscribeVehicleStatus can
        /// reopen without waiting for the old handle to close.
        /// </summary>
        void CancelSubscribeVehicleStatus()
        {
            try
            {
                // This guard also accepts handle 0, which SubscribeVehicleStatus treats as not
                // subscribed.
                if (_subscribeVehicleStatusHandle >= 0)
                {
                    Task.Factory.StartNew(hd =>
                    {
                        NetClientAPI.NETCLIENT_VSSetStatusCB(int.Parse(hd.ToString()), IntPtr.Zero, null);
                        NetClientAPI.NETCLIENT_VSStopVSChan(int.Parse(hd.ToString()));
                        NetClientAPI.NETCLIENT_VSCloseVehiStatus(int.Parse(hd.ToString()));
                    }, _subscribeVehicleStatusHandle);
                    _subscribeVehicleStatusHandle = -1;
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// Starts a one-shot device-status download on a thread-pool thread. Results arrive through
        /// _getVehicelStatusCallback, which is not called from here. Exceptions are logged inside
        /// the lambda, so awaiting this method does not surface them.
        /// </summary>
        async Task GetAllDevicesStatusAsync()
        {
            await Task.Run(() =>
            {
                try
                {
                    Log.Logger.Verbose("get vehicle status data ----begin");
                    // The list is cleared before the download opens, so the callback fills a fresh
                    // list.
                    _vehicleStatusList.Clear();
                    int handle = 0;
                    Log.Logger.Verbose("NETCLIENT_DEVOpenDevStatusDown");
                    var ret = NetClientAPI.NETCLIENT_DEVOpenDevStatusDown(ref handle);
                    Log.Logger.Verbose("NETCLIENT_DEVRegDevStatusCB");
                    // The handle lives only in this local. It is also passed as the callback's
                    // user data, which lets the callback tell which download a record belongs to.
                    NetClientAPI.NETCLIENT_DEVRegDevStatusCB(handle, (IntPtr)handle, _getVehicelStatusCallback);

                    // Devices are added and the download is started only when at least one device
                    // relation is loaded.
                    if (_devRelations.Count > 0)
                    {
                        var size = Marshal.SizeOf(typeof(GPSDeviceIDNO_S));
                        var buf = Marshal.AllocHGlobal(size * _devRelations.Count);
                        for (var i = 0; i < _devRelations.Count; i++)
                        {
                            var item = new GPSDeviceIDNO_S
                            {
                                szDevIDNO = _devRelations[i].szDevIDNO
                            };
                            Marshal.StructureToPtr(item, (IntPtr)buf + i * size, true);
                        }
                        Log.Logger.Verbose("NETCLIENT_DEVSetStatusDevice");
                        ret = NetClientAPI.NETCLIENT_DEVSetStatusDevice(handle, buf, _devRelations.Count);
                        Log.Logger.Verbose("NETCLIENT_DEVStartDevStatusDown");
                        ret = NetClientAPI.NETCLIENT_DEVStartDevStatusDown(handle);
                    }
                    
                    Log.Logger.Verbose("get vehicle status data ----end");
                }
                catch (Exception ex)
                {
                    Log.Logger.Exp(ex);
                }
            });
        }
        /// <summary>
        /// Queues a status read for each vehicle in _devs that has a relation, pausing 50 ms
        /// between calls, so 20 vehicles take at least one second. The task is not awaited. The
        /// surrounding try/catch covers only the call to Task.Run, not the work inside it.
        /// </summary>
        void GetAllDeviceStatusInfoAsync()
        {
            try
            {
                Task.Run(() =>
                {
                    Log.Logger.Verbose("NETCLIENT_MCReadDevStatus ---begin");
                    foreach (var item in _devs)
                    {
                        // Find returns an empty relation (null device number) when a vehicle has
                        // no relation, and such a vehicle is skipped.
                        var dr = _devRelations.Find(r => r.szVehiIDNO == item.szIDNO);
                        if (dr.szDevIDNO == null)
                            continue;
                        // The device number is copied into unmanaged ANSI memory and passed as the
                        // user-data pointer, so _getVehicleInfoCallback receives it with each
                        // reply.
                        var ret = NetClientAPI.NETCLIENT_MCReadDevStatus(dr.szDevIDNO, Marshal.StringToHGlobalAnsi(dr.szDevIDNO), _getVehicleInfoCallback);
                        Thread.Sleep(50);
                    }
                    Log.Logger.Verbose("NETCLIENT_MCReadDevStatus ---end");
                });
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Decodes the SDK status words into a new VehicleStatus. Flags and fields are read with
        /// Funs.GetData at given positions of uiStatus[0] through uiStatus[3], so the array must
        /// hold at least four elements. When dev is given, per-channel video-lost and recording
        /// flags are also written to dev.Channels, and the channel status text is refreshed.
        /// </summary>
        VehicleStatus ParseVehicleStatusMore(Device dev, uint[] uiStatus)
        {
            VehicleStatus info = new VehicleStatus();
            var st = uiStatus[0];
            info.GPSValid = Funs.GetData(st, 0, 0) == 1;
            info.ACCOpen = Funs.GetData(st, 1, 1) == 1;
            info.TurnLeft = Funs.GetData(st, 2, 2) == 1;
            info.TurnRight = Funs.GetData(st, 3, 3) == 1;
            info.Brake = Funs.GetData(st, 4, 4) == 1;
            info.GPSLineExists = Funs.GetData(st, 7, 7) == 1;
            // When position 31 is set, the disk fields are skipped and only DiskExists is forced
            // to false; the Disk2 fields are left at their defaults. Otherwise the field at 8 to 9
            // means: 0 for no disk, 2 for a disk that is present but powered off, and any other
            // nonzero value for present.
            if (Funs.GetData(st, 31, 31) == 0)
            {
                //没屏蔽硬盘状态
                info.DiskExists = Funs.GetData(st, 8, 9) != 0u;
                info.DiskPowerOff = Funs.GetData(st, 8, 9) == 2u;
                /////其他硬盘
                if (Funs.GetData(st, 28, 28) == 1)
                {
                    info.Disk2Exists = Funs.GetData(st, 29, 30) != 0u;
                    info.Disk2PowerOff = Funs.GetData(st, 29, 30) == 2u;
                }
                else
                {
                    info.Disk2Exists = false;
                }
            }
            else
            {
                info.DiskExists = false;
            }
            var g3 = Funs.GetData(st, 10, 12);
            // Values 6 and 7 of this field match no branch, so G3ModuleStatus keeps its default.
            if (g3 == 0)
                info.G3ModuleStatus = G3ModuleState.Undefined;
            else if (g3 == 1)
                info.G3ModuleStatus = G3ModuleState.NotExists;
            else if (g3 == 2)
                info.G3ModuleStatus = G3ModuleState.SIMNotInstall;
            else if (g3 == 3)
                info.G3ModuleStatus = G3ModuleState.SIMError;
            else if (g3 == 4)
                info.G3ModuleStatus = G3ModuleState.G3ModuleError;
            else if (g3 == 5)
                info.G3ModuleStatus = G3ModuleState.SignalNormal;

            info.Static = Funs.GetData(st, 13, 13) == 1;
            info.Overspeed = Funs.GetData(st, 14, 14) == 1;
            info.Lowspeed = Funs.GetData(st, 16, 16) == 1;
            // IOAlarm is built as a 16-bit mask. Bits 0 to 7 mirror uiStatus[0] positions 20 to
            // 27; for example, only position 22 set gives 1 << 2, which is 4.
            info.IOAlarm = 0;
            info.IOAlarm |= Funs.GetData(st, 20, 20) == 1 ? 1 << 0 : 0;
            info.IOAlarm |= Funs.GetData(st, 21, 21) == 1 ? 1 << 1 : 0;
            info.IOAlarm |= Funs.GetData(st, 22, 22) == 1 ? 1 << 2 : 0;
            info.IOAlarm |= Funs.GetData(st, 23, 23) == 1 ? 1 << 3 : 0;
            info.IOAlarm |= Funs.GetData(st, 24, 24) == 1 ? 1 << 4 : 0;
            info.IOAlarm |= Funs.GetData(st, 25, 25) == 1 ? 1 << 5 : 0;
            info.IOAlarm |= Funs.GetData(st, 26, 26) == 1 ? 1 << 6 : 0;
            info.IOAlarm |= Funs.GetData(st, 27, 27) == 1 ? 1 << 7 : 0;
            // From here on, st holds uiStatus[2]. The sensor and output fields below are read from
            // it even when dev is null.
            st = uiStatus[2];
            if (dev != null)
            {
                var video_lost = Funs.GetData(st, 0, 7);
                //根据设备通道处理视频丢失
                video_lost = video_lost << (32 - dev.Channels.Count) >> (32 - dev.Channels.Count);
                info.VideoLost = (int)video_lost;
                for (int i = 0; i < dev.Channels.Count; i++)
                {
                    // Math.Pow(2, i) cast to uint is the single-bit mask for channel i, so channel
                    // 2 reads bit value 4.
                    dev.Channels[i].VideoLost = (video_lost & (uint)Math.Pow(2, i)) == (uint)Math.Pow(2, i);
                }
                var rec_flag = Funs.GetData(st, 8, 15);
                rec_flag = rec_flag << (32 - dev.Channels.Count) >> (32 - dev.Channels.Count);
                info.RecordStatus = (int)rec_flag;
                for (int i = 0; i < dev.Channels.Count; i++)
                {
                    dev.Channels[i].DevRecording = (rec_flag & (uint)Math.Pow(2, i)) == (uint)Math.Pow(2, i);
                }
                dev.UpdateChannelStatusText();
            }
            // The eight sensor bits at positions 16 to 23 become IOAlarm bits 8 to 15; sensor bit
            // 0 sets 256 and sensor bit 7 sets 32768.
            var sensor = Funs.GetData(st, 16, 23);
            info.IOAlarm |= Funs.GetData(sensor, 0, 0) == 1 ? (int)Math.Pow(2, 8) : 0;
            info.IOAlarm |= Funs.GetData(sensor, 1, 1) == 1 ? (int)Math.Pow(2, 9) : 0;
            info.IOAlarm |= Funs.GetData(sensor, 2, 2) == 1 ? (int)Math.Pow(2, 10) : 0;
            info.IOAlarm |= Funs.GetData(sensor, 3, 3) == 1 ? (int)Math.Pow(2, 11) : 0;
            info.IOAlarm |= Funs.GetData(sensor, 4, 4) == 1 ? (int)Math.Pow(2, 12) : 0;
            info.IOAlarm |= Funs.GetData(sensor, 5, 5) == 1 ? (int)Math.Pow(2, 13) : 0;
            info.IOAlarm |= Funs.GetData(sensor, 6, 6) == 1 ? (int)Math.Pow(2, 14) : 0;
            info.IOAlarm |= Funs.GetData(sensor, 7, 7) == 1 ? (int)Math.Pow(2, 15) : 0;
            var out_flags = Funs.GetData(st, 24, 27);
            // Four output bits at positions 24 to 27 of uiStatus[2] become IOOutput bits 0 to 3.
            info.IOOutput |= Funs.GetData(out_flags, 0, 0) == 1 ? (int)Math.Pow(2, 0) : 0;
            info.IOOutput |= Funs.GetData(out_flags, 1, 1) == 1 ? (int)Math.Pow(2, 1) : 0;
            info.IOOutput |= Funs.GetData(out_flags, 2, 2) == 1 ? (int)Math.Pow(2, 2) : 0;
            info.IOOutput |= Funs.GetData(out_flags, 3, 3) == 1 ? (int)Math.Pow(2, 3) : 0;

            var cameraCirlce = Funs.GetData(uiStatus[1], 27, 27);
            var areaCircle = Funs.GetData(uiStatus[3], 15, 15);
            // EnterArea is set when either source reports it: uiStatus[1] position 27 or
            // uiStatus[3] position 15. LeaveLineAlarm below combines two sources the same way.
            info.EnterArea = cameraCirlce == 1 || areaCircle == 1;

            var leaveAreaCircle = Funs.GetData(uiStatus[3], 30, 30);
            info.LeaveArea = leaveAreaCircle == 1;

            var camera_line = Funs.GetData(uiStatus[1], 28, 28);
            var area_line = Funs.GetData(uiStatus[3], 18, 18);
            info.LeaveLineAlarm = camera_line == 1 || area_line == 1;

            info.StopOvertime = Funs.GetData(uiStatus[3], 25, 25) == 1;

            info.DriveTired = Funs.GetData(uiStatus[1], 31, 31) == 1;

            info.TTSBroken = Funs.GetData(uiStatus[3], 11, 11) == 1;

            // These checks run in order, so when several bits are set the last one wins:
            // SignalLineShortcut beats NoSignalLine, and NoSignalLine beats ModuleBroken.
            if (Funs.GetData(uiStatus[3], 7, 7) == 1)
            {
                info.GNSS = GNSSStatus.ModuleBroken;
            }
            if (Funs.GetData(uiStatus[3], 8, 8) == 1)
            {
                info.GNSS = GNSSStatus.NoSignalLine;
            }
            if (Funs.GetData(uiStatus[3], 9, 9) == 1)
            {
                info.GNSS = GNSSStatus.SignalLineShortcut;
            }
            return info;
        }

        /// <summary>
        /// Updates dev.GPS and dev.Vehicle in place from one SDK GPS record, replacing
        /// dev.Vehicle.Status with a freshly decoded VehicleStatus. A null device returns early,
        /// and exceptions are logged without rethrowing.
        /// </summary>
        void ParseVehicleGPSData(Device dev, GPSVehicleGps_S Gps)
        {
            try
            {
                if (dev == null) return;
                var chl_cnt = dev.Channels.Count;
                if (dev.Vehicle != null)
                {
                    // A negative park time leaves the old text unchanged. Fields are not
                    // zero-padded and days are dropped: 3725 seconds gives "1:2:5", and 90000
                    // seconds, which is one day and one hour, gives "1:0:0".
                    if (Gps.nParkTime >= 0)
                    {
                        var ts = TimeSpan.FromSeconds(Gps.nParkTime);
                        dev.Vehicle.ParkTimeText = $"{ts.Hours}:{ts.Minutes}:{ts.Seconds}";
                    }
                    dev.Vehicle.ODB.Votage = Gps.GetuiODBVotage();
                    dev.Vehicle.ODB.JQTemp = (int)Gps.GetuiODBJQTemp();
                    dev.Vehicle.ODB.Status = (int)Gps.GetuiODBStatus();
                    dev.Vehicle.ODB.JQMPos = (double)Gps.GetuiODBJQMPos();
                    dev.Vehicle.ODB.Rpm = (int)Gps.GetuiOBDRpm();
                    dev.Vehicle.ODB.Speed = Gps.GetuiOBDSpeed();
                }

                dev.GPS.DeviceID = dev.ID;
                var is_valid = (Gps.uiStatus[0] & 1) == 1;
                dev.GPS.IsValid = is_valid;
                dev.GPS.LatLng.Coor = CoordinateTypes.WGS84;
                dev.GPS.LatLng.Lat = Gps.nWeiDu / 1000000.0;
                dev.GPS.LatLng.Lng = Gps.nJingDu / 1000000.0;
                dev.GPS.Mileage = Gps.uiLiCheng / 1000.0;

                // When the fix is invalid, Time is set to DateTime.MinValue rather than the record
                // time, so an invalid position carries no timestamp.
                if (is_valid)
                {
                    dev.GPS.Time = Gps.Time.GetValue();
                }
                else
                {
                    dev.GPS.Time = DateTime.MinValue;
                }

                dev.GPS.Elevation = Gps.nGaoDu;
                dev.GPS.SatelliteNum = Gps.GetSatellites();
                dev.GPS.Speed = Gps.GetSpeed();
                dev.GPS.SpeedDrivingRecorder = Gps.GetSpeedTachograph();
                dev.GPS.Direction = (int)Gps.GetHangXiang();
                var net = Gps.GetNetWorkType();
                dev.NetType = (WELTEVIA.Fenrolia.NetTypes)net;
                dev.Vehicle.Status = ParseVehicleStatusMore(dev, Gps.uiStatus);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Finds the device whose DeviceNo matches szDevIDNO and returns silently if there is none.
        /// The update is passed to AppDispatcher.BeginInvoke together with the status record, so it
        /// runs later on the dispatcher rather than on the calling thread.
        /// </summary>
        void ParseDeviceStatus(GPSDeviceStatus_S statusInfo)
        {
            try
            {
                var dev = _devices.Find(d => d.DeviceNo == statusInfo.szDevIDNO);
                if (dev == null)
                    return;
                AppDispatcher.BeginInvoke(info =>
                {
                    dev.Culture?.SetLanguage(info.ScreenLanguage);
                    // A channel count of 0 marks the device NotActivated; any other count marks it
                    // Activated.
                    dev.ActivationState.State = info.ChannelCnt == 0 ? ActivationStatus.NotActivated : ActivationStatus.Activated;
                    dev.UpdateChannelStatusText();
                }, statusInfo);

            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Opens the live-GPS channel in this order: open, set _liveGPSCallback with the handle as
        /// user data, start, then add each device. Devices whose ID does not parse as an integer
        /// are skipped, because the SDK identifies devices by that integer and DeviceNo.
        /// </summary>
        void SubLiveGPS()
        {
            try
            {
                var ret = NetClientAPI.NETCLIENT_VROpenVehiRun(ref _subLiveGPSHandle);
                ret = NetClientAPI.NETCLIENT_VRSetRunningCB(_subLiveGPSHandle, (IntPtr)_subLiveGPSHandle, _liveGPSCallback);
                ret = NetClientAPI.NETCLIENT_VRStartVRChan(_subLiveGPSHandle);
                var devs = DataEntry.Instance.GetAll<Device>();
                foreach (var dev in devs)
                {
                    int devID;
                    if (int.TryParse(dev.ID, out devID))
                    {
                        NetClientAPI.NETCLIENT_VRAddDevice(_subLiveGPSHandle, devID, dev.DeviceNo);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// Closes the live-GPS handle on a background task, with the same order and boxing as
        /// CancelSubscribeVehicleStatus. The field is reset to 0 immediately, and there is no check
        /// that a handle was ever opened.
        /// </summary>
        void CancelSubLiveGPS()
        {
            try
            {
                Task.Factory.StartNew(hd =>
                {
                    NetClientAPI.NETCLIENT_VRSetRunningCB(int.Parse(hd.ToString()), IntPtr.Zero, null);
                    NetClientAPI.NETCLIENT_VRStopVRChan(int.Parse(hd.ToString()));
                    NetClientAPI.NETCLIENT_VRCloseVehiRun(int.Parse(hd.ToString()));
                }, _subLiveGPSHandle);
                _subLiveGPSHandle = 0;
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        #endregion

        #region 服务器连接信息
        /// <summary>
        /// Only this class sets Address. Port, User and Password just expose the private connection
        /// fields.
        /// </summary>
        public string Address
        {
            get; private set;
        }
        public int Port => _port;
        public string User => _user;
        public string Password => _password;
        #endregion
        public Cultures Culture { get; set; }

        public List<Device> Devices => throw new NotImplementedException();
        #endregion
        
        #region SDK Functions

        /// <summary>
        /// Returns true at once when already initialised. The MC work service and the AV decoder
        /// start only when NETCLIENT_Initialize returns 0. The decoder's result is not checked, and
        /// _inited records only the SDK result.
        /// </summary>
        public bool Initialize()
        {
            try
            {
                if (_inited)
                    return true;
                var ret = NetClientAPI.NETCLIENT_Initialize(1);
                if (ret == 0)
                {
                    NetClientAPI.NETCLIENT_MCStartWork();
                    var avdec = AVDecoderAPI.AVDEC_Initialize(0);
                }
                _inited = ret == 0;
                return ret == 0;
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
                return false;
            }
        }
        /// <summary>
        /// CancelSubscribeEvent runs before the _inited check, so it runs even when this method
        /// returns false. Teardown then runs on a background task in this order: drop the login
        /// callback, log out, release the decoder, stop MC work, uninitialise the SDK. _inited is
        /// cleared before that task finishes.
        /// </summary>
        public bool UnInitialize()
        {
            try
            {
                CancelSubscribeEvent();
                if (!_inited)
                    return false;

                Task.Factory.StartNew(() =>
                {
                    NetClientAPI.NETCLIENT_RegLoginMsg(IntPtr.Zero, null);
                    NetClientAPI.NETCLIENT_LogoutDirSvr();
                    AVDecoderAPI.AVDEC_UnInitialize(AVDecoderAPI.AVDEC_GetDecHandle());
                    NetClientAPI.NETCLIENT_MCStopWork();
                    NetClientAPI.NETCLIENT_UnInitialize();
                });
                _inited = false;
                return true;
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
                return false;
            }
        }

        #endregion
    }
}
