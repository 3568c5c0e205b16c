/*
 * Receives device status, alarm, online/offline and platform messages over a WebSocket and turns
 * them into Device model updates and events on the shared event aggregator. Connect builds the
 * socket, wires its handlers and starts a heartbeat thread. When the server answers the login
 * action with success, _connected is set, the StartDataProcess worker is started and a status
 * request is sent. Status messages are queued and drained by that worker, which calls
 * ProcessStatus, while alarm and online/offline messages are handled directly in the socket's
 * receive callback. Model fields that must change on the UI side are written through
 * AppDispatcher.
 */
using Platform.HW.Models;
using Platform.HW.SDKImport;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WELTEVIA.DataCore;
using WELTEVIA.Fenrolia;
using WELTEVIA.Model;
using WELTEVIA.Model.Dto;
using WELTEVIA.Model.DataEx;
using VSBase;
using VSBase.Log;
using WebSocketSharp;
using Logger = VSBase.Log.Logger;

namespace Platform.HW
{
    /// <summary>
    /// Holds one socket connection and its credentials. The receive callback, the heartbeat thread
    /// and the status worker all run on different threads and share the fields below.
    /// </summary>
    class HWMessageProxy
    {
        /// <summary>
        /// Set after each enqueue and again on close, so a worker blocked in WaitOne wakes either
        /// to drain the queue or to see _connected turn false and leave its loop.
        /// </summary>
        private AutoResetEvent _areDataProcess = new AutoResetEvent(false);
        /// <summary>
        /// Status messages waiting for the worker. Every Enqueue and Dequeue happens under a lock
        /// on this queue, because the receive callback and the worker use it from different
        /// threads.
        /// </summary>
        Queue<WSDevStatus> _queueDevStatus = new Queue<WSDevStatus>();
        WebSocket _webSocket;
        string _user;
        string _pid;
        string _url;
        /// <summary>
        /// Becomes true only after a successful login reply and false in OnClose. It keeps the
        /// worker loop alive and is checked by SendAsync.
        /// </summary>
        bool _connected;

        /// <summary>
        /// Keeps a repeated successful login, for example after a reconnect, from starting a second
        /// worker while one is still running. It is cleared when the worker's loop ends.
        /// </summary>
        bool _dataProcessStarted;
        /// <summary>
        /// Invoked with the device ID before status, alarm and online/offline messages are
        /// processed. Only an explicit false drops the message; no subscriber, or a true result,
        /// lets it through.
        /// </summary>
        public event Func<string, bool> OnMessageBefore;

        /// <summary>
        /// Starts at most one background worker that takes queued status messages one at a time,
        /// looks up the matching Device and hands both to ProcessStatus, sleeping on
        /// _areDataProcess whenever the queue is empty.
        /// </summary>
        private void StartDataProcess()
        {
            if (_dataProcessStarted)
                return;
            _dataProcessStarted = true;
            Task.Run(() =>
            {
                try
                {
                    WSDevStatus data = null;
                    // The loop condition is checked only between items. A worker waiting at
                    // WaitOne needs the Set done in OnClose before it can notice that _connected
                    // is false.
                    while (_connected)
                    {
                        data = null;
                        lock (_queueDevStatus)
                        {
                            // The dequeue happens under the lock, but the processing below runs
                            // outside it, so the receive callback is not blocked while a message
                            // is handled.
                            if (_queueDevStatus.Count > 0)
                                data = _queueDevStatus.Dequeue();
                        }
                        if (data != null)
                        {
                            // A message without a payload or a device ID is logged and dropped,
                            // and the loop moves on to the next queued item.
                            if (data.payload == null || string.IsNullOrWhiteSpace(data.payload.deviceID))
                            {
                                Logger.Error("处理gps数据失败：数据无效。" + data.payload?.deviceID);
                                continue;
                            }

                            // Matches the payload's deviceID against DeviceNo in the data store.
                            // An unknown number is logged and skipped rather than creating a
                            // device.
                            var dev = DataEntry.Instance.GetModel<Device>(d => d.DeviceNo == data.payload.deviceID);
                            if (dev == null)
                            {
                                Logger.Error("设备状态数据处理出错，设备号" + data.payload.deviceID + "无效");
                                continue;
                            }
                            ProcessStatus(dev, data);

                        }
                        else
                        {
                            // An AutoResetEvent releases one wait per Set. Several enqueues
                            // between waits still get processed because the loop drains the queue
                            // completely before it waits again.
                            _areDataProcess.WaitOne();
                        }
                    }
                    // Clearing the flag lets the next successful login start a fresh worker after
                    // a disconnect.
                    _dataProcessStarted = false;
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            });

        }
        /// <summary>
        /// Copies a location report into dev.GPS on the dispatcher, marks the device Online over
        /// Wifi, and then publishes DeviceLocationChangedEvent. BeginInvoke does not wait, so the
        /// event is published without waiting for the queued field writes to run.
        /// </summary>
        private void ProcessLocation(Device dev, DevStatus_location loc)
        {
            try
            {
                if (loc == null)
                    return;

                AppDispatcher.BeginInvoke(() =>
                {
                    try
                    {
                        //Device info Options Match Position 解决首次进入无定位信息
                        dev.GPS.IsValid = true;
                        if (double.TryParse(loc.latitude, out double tempValue))
                            dev.GPS.LatLng.Lat = tempValue;
                        else
                            dev.GPS.IsValid = false;
                        if (double.TryParse(loc.longitude, out tempValue))
                            dev.GPS.LatLng.Lng = tempValue;
                        else
                            dev.GPS.IsValid = false;
                        // An unparsable dtu leaves the previous GPS time in place instead of
                        // failing.
                        if (DateTime.TryParse(loc.dtu, out DateTime tempDtu))
                            dev.GPS.Time = tempDtu;
                        // Parse throws on an empty or non-numeric speed, direction or satellite
                        // count. The catch below then leaves every later field, including State
                        // and NetType, as it was.
                        dev.GPS.Speed = double.Parse(loc.speed);
                        dev.GPS.SpeedUnit = SpeedUnit.KM;
                        dev.GPS.Direction = int.Parse(loc.direct);
                        dev.GPS.SatelliteNum = int.Parse(loc.satellites);
                        dev.State = DeviceStates.Online;
                        dev.NetType = NetTypes.Wifi;
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("设备状态消息处理出错：GPS信息解析出错。" + ex.Message);
                        Logger.Exp(ex);
                    }
                });
                //发布设备定位消息
                DataService._eventAggregator?.GetEvent<WELTEVIA.DataCore.Events.DeviceLocationChangedEvent>().Publish(new WELTEVIA.DataCore.Events.DeviceLocationChangedEventArgs
                {
                    Device = dev
                });
            }
            catch (Exception ex)
            {
                Logger.Error("设备状态消息处理出错：位置信息处理出错。" + ex.Message);
                Logger.Exp(ex);
            }

        }
        /// <summary>
        /// Fills a fresh GPSData that belongs to an alarm and leaves the device's own GPS and state
        /// alone. Invoke runs synchronously, so the fields are set before ProcessEventInfo goes on
        /// to publish the alarm.
        /// </summary>
        private void ProcessLocation(WELTEVIA.Model.GPSData gpsData, DevStatus_location loc)
        {
            try
            {
                if (loc == null)
                    return;

                AppDispatcher.Invoke(() =>
                {
                    try
                    {
                        //Device info Options Match Position 解决首次进入无定位信息
                        gpsData.IsValid = true;
                        if (double.TryParse(loc.latitude, out double tempValue))
                            gpsData.LatLng.Lat = tempValue;
                        else
                            gpsData.IsValid = false;
                        if (double.TryParse(loc.longitude, out tempValue))
                            gpsData.LatLng.Lng = tempValue;
                        else
                            gpsData.IsValid = false;
                        if (DateTime.TryParse(loc.dtu, out DateTime tempDtu))
                            gpsData.Time = tempDtu;
                        gpsData.Speed = double.Parse(loc.speed);
                        gpsData.SpeedUnit = SpeedUnit.KM;
                        gpsData.Direction = int.Parse(loc.direct);
                        gpsData.SatelliteNum = int.Parse(loc.satellites);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("设备状态消息处理出错：GPS报警位置信息解析出错。" + ex.Message);
                        Logger.Exp(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Error("设备状态消息处理出错：位置信息处理出错。" + ex.Message);
                Logger.Exp(ex);
            }
        }
        /// <summary>
        /// Applies one status message to a device in this order: disk list, mobile network type,
        /// per-channel alarm bits, oil volume, the VehicleStatus summary, mileage, driver and
        /// finally location. Channel, oil and status writes go through the dispatcher. Any parse
        /// failure before ProcessLocation is logged and ends processing of this message.
        /// </summary>
        private void ProcessStatus(Device dev, WSDevStatus data)
        {
            try
            {
                bool diskStatus0 = false;
                bool diskStatus1 = false;
                if (data.payload.storage != null && data.payload.storage.Count > 0)
                {
                    for (int i = 0; i < data.payload.storage.Count; i++)
                    {
                        // Disks grows until the reported index exists. For example, index 2 with
                        // one existing disk gives dlEnd = 2 - 1 + 1 = 2, so two DiskInfo entries
                        // are added and Disks[2] becomes valid. With enough disks already, dlEnd
                        // is 0 or less and nothing is added.
                        var index = int.Parse(data.payload.storage[i].index);
                        for (int dl = 0, dlEnd = index - dev.Disks.Count + 1; dl < dlEnd; dl++)
                        {
                            dev.Disks.Add(new DiskInfo());
                        }
                        dev.Disks[index].Name = data.payload.storage[i].name;

                        // The total and free values are divided by 1024. For example, total "2048"
                        // and free "512" give Capacity 2, Free 0.5 and SpaceUsed 1.5.
                        dev.Disks[index].Capacity = double.Parse(data.payload.storage[i].total) / 1024.0;
                        dev.Disks[index].SpaceUsed = dev.Disks[index].Capacity - (double.Parse(data.payload.storage[i].free) / 1024.0);
                        dev.Disks[index].Free = double.Parse(data.payload.storage[i].free) / 1024.0;
                        dev.Disks[index].Type = DiskType.GPS_DISK_TYPE_HDD;
                        // When parsing fails, TryParse leaves isParse at 0, so both branches store
                        // 0 as the status.
                        dev.Disks[index].Status = int.TryParse(data.payload.storage[i].status, out int isParse) ? isParse : isParse;
                        // Only slots 0 and 1 feed DiskExists and Disk2Exists, each true only when
                        // that disk's status is 1.
                        if (index == 0)
                            diskStatus0 = dev.Disks[index].Status == 1;
                        if (index == 1)
                            diskStatus1 = dev.Disks[index].Status == 1;
                    }
                }
                // A mobile type of "0" leaves the current NetType alone. Any other value is cast
                // to DevNetType and converted, and it is assigned only when it differs from the
                // current value.
                if (data.payload?.mobile?.type != null)//当上传移动网络类型的时候修改设备网络类型为移动类型
                {
                    if (data.payload?.mobile?.type != "0")
                    {
                        var newNetType = ConvertHW.ToNetTypeWELTEVIA((DevNetType)Convert.ToInt32(data.payload?.mobile?.type ?? "0"));
                        if (dev.NetType != newNetType)
                            dev.NetType = newNetType;
                    }
                }
                //告警
                var videoLost = Convert.ToInt32(data.payload.alarm.videoLost, 16);
                // These masks are parsed as hex strings. Convert.ToInt32 throws on null or non-hex
                // text, which jumps to the catch and skips the remaining steps for this message.
                var record = Convert.ToInt32(data.payload.module.record, 16);
                var motion = Convert.ToInt32(data.payload.alarm.motionDection, 16);
                var videoMask = Convert.ToInt32(data.payload.alarm.videoMask, 16);

                int indexi = dev.Channels.Count;
                AppDispatcher.BeginInvoke(() =>
                {
                    // Channels are numbered from 1 in list order, so the n-th channel reads bit
                    // n-1 of each alarm mask through ConvertFromHexadecimalA.
                    indexi = 1;
                    foreach (var item in dev.Channels)
                    {
                        item.VideoLost = ConvertFromHexadecimalA(data.payload.alarm.videoLost, indexi);
                        item.DevRecording = ConvertFromHexadecimalA(data.payload.module.record, indexi);
                        item.IsMotion = ConvertFromHexadecimalA(data.payload.alarm.motionDection, indexi);
                        item.IsVideoMask = ConvertFromHexadecimalA(data.payload.alarm.videoMask, indexi);
                        item.IsInput = ConvertFromHexadecimalA(data.payload.alarm.input, indexi);
                        item.IsOverSpeed = ConvertFromHexadecimalA(data.payload.alarm.overSpeed, indexi);
                        item.IsLowSpeed = ConvertFromHexadecimalA(data.payload.alarm.lowSpeed, indexi);
                        item.IsUrgency = ConvertFromHexadecimalA(data.payload.alarm.urgency, indexi);
                        indexi++;
                    }
                    #region 油量
                    // Oil volume: if the device has a custom sensor, the raw fuel reading is
                    // mapped through that sensor's calibration table of key/val points. Otherwise
                    // the raw reading is stored unchanged.
                    var ls = DataEntry.Instance.CustomOilSensor;
                    var sensor = ls?.FirstOrDefault(d => d.guid == dev.SensorGuid);
                    if (sensor != null)
                    {
                        var sensorList = sensor.scaleJson.ParseJson<List<WELTEVIA.Model.Dto.DefaultMapDto.DefaultLocation_OilVolume>>();
                        double free = data.payload.fuel.free;
                        // A negative reading or an empty table is stored as-is. The return only
                        // leaves this dispatcher lambda, not ProcessStatus.
                        if (free < 0 || sensorList.Count == 0)
                        {
                            dev.Vehicle.GasNum = free;
                            return;
                        }
                        sensorList.Sort((a, b) => a.key - b.key > 0 ? 1 : -1);
                        // A (0,0) point is added when the lowest key is not zero, so readings
                        // below the first calibration key still interpolate from zero.
                        if (sensorList[0].key != 0)
                        {
                            sensorList.Insert(0, new WELTEVIA.Model.Dto.DefaultMapDto.DefaultLocation_OilVolume { key = 0, val = 0 });
                        }
                        // A single point after the insert means the table held only a key-0 entry,
                        // so that entry's volume is used for any reading.
                        if (sensorList.Count == 1)
                        {
                            dev.Vehicle.GasNum = sensorList[0].val;
                            return;
                        }
                        // Readings above the highest key are clamped to the highest key's volume.
                        if (free > sensorList[sensorList.Count - 1].key)
                        {
                            dev.Vehicle.GasNum = sensorList[sensorList.Count - 1].val;
                            return;
                        }
                        dev.Vehicle.GasNum = free;
                        for (int i = 0; i < sensorList.Count; i++)
                        {
                            var (left, leftVol) = (sensorList[i].key, sensorList[i].val);
                            var (right, rightVol) = (sensorList[i + 1].key, sensorList[i + 1].val);
                            // Linear interpolation inside the first segment that contains the
                            // reading. With points (0,0), (100,50) and (200,120) and a reading of
                            // 150, the segment is 100..200, giving (150-100)/(200-100)*(120-50)+50
                            // = 85. Because the reading is at least 0 and at most the last key, a
                            // segment matches before i reaches the final point.
                            if (free >= left && free <= right)
                            {
                                var volnum = ((free - left) / (right - left)) * (rightVol - leftVol) + leftVol;
                                dev.Vehicle.GasNum = volnum;
                                return;
                            }
                        }
                    }
                    else
                    {
                        // Without a matching sensor the raw fuel value is stored as the gas
                        // amount.
                        dev.Vehicle.GasNum = data.payload.fuel.free;
                    }
                    #endregion
                });
                // VehicleStatus is assigned field by field from default, so it is a value type.
                // The filled copy is captured by the closure below and assigned in a single step
                // on the dispatcher.
                VehicleStatus state = default;
                state.VideoLost = videoLost;
                state.IOAlarm = Convert.ToInt32(data.payload.alarm.input, 16);
                // The whole hex value must equal 1. For example, "1" gives true, while "3" gives
                // false even though bit 0 is set.
                state.Overspeed = Convert.ToInt32(data.payload.alarm.overSpeed, 16) == 1;
                state.Lowspeed = Convert.ToInt32(data.payload.alarm.lowSpeed, 16) == 1;
                state.RecordStatus = record;
                state.DiskExists = diskStatus0;
                state.Disk2Exists = diskStatus1;
                state.ACCOpen = data.payload.basic?.key == "1";
                AppDispatcher.BeginInvoke(() =>
                {
                    dev.UpdateChannelStatusText();
                    dev.Vehicle.Status = state;
                });

                // The daily mileage is divided by 1000. For example, todayDay 12500 gives 12.5.
                // Mileage and driver fields are written on the worker thread, not through the
                // dispatcher.
                dev.GPS.Mileage = Convert.ToDouble(data.payload.mileage.todayDay) / 1000.0;
                // A Person is created the first time a status arrives for a vehicle without a
                // driver. Later messages overwrite its ID and name, including with null when the
                // payload has no driver.
                if (dev.Vehicle.Driver == null)
                    dev.Vehicle.Driver = new Person();
                dev.Vehicle.Driver.IDCard = data.payload.driver?.id;
                dev.Vehicle.Driver.Name = data.payload.driver?.name;
                // The phone comes from the DriverInfos entry whose Cardno matches the reported
                // driver ID. It is null when nothing matches.
                dev.Vehicle.Driver.Phone = (DataEntry.Instance.DataService as DataService).DriverInfos.FirstOrDefault(d => d.Cardno == data.payload.driver?.id)?.Tel;
                // Location is handled last. Through the overload above it also marks the device
                // Online and publishes the location event.
                ProcessLocation(dev, data.payload.location);
            }
            catch (Exception ex)
            {
                Logger.Error("处理报警状态信息。" + ex.Message);
                Logger.APILog(System.Diagnostics.TraceEventType.Critical, "设备状态数据", "解析设备状态数据异常。" + ex.Message);
                Logger.Exp(ex);
            }
        }
        /// <summary>
        /// Turns a hex string into its binary text, left-padded with zeros. For example, "A" with
        /// padLeft 8 gives "00001010".
        /// </summary>
        string ConvertFromHexadecimal(string input, int padLeft)
        {
            input = Convert.ToString(Convert.ToInt32(input, 16), 2);
            return input.PadLeft(padLeft, '0');
        }
        /// <summary>
        /// Tests a 1-based bit of a hex mask. For num 3, j is 4, so "5" (binary 0101) gives 0101
        /// &amp; 0100 = 4, which returns true, while "3" returns false.
        /// </summary>
        bool ConvertFromHexadecimalA(string input, int num)
        {
            int i = Convert.ToInt32(input, 16);
            int j = (int)Math.Pow(2, num - 1);
            if (0 < (i & j))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Turns one alarm message into an AlarmEventArgs. It maps the numeric code to an
        /// EventType, resolves the device, applies the per-device ignore list, fills the alarm
        /// location and flags, pushes the alarm to the device and publishes AlarmEvent. Each
        /// rejection is logged and ends processing of that message, except area warnings and
        /// ignored events, which return silently.
        /// </summary>
        private void ProcessEventInfo(WSAlarmEvent data)
        {
            try
            {
                // The event code arrives as text and must parse as an integer before it can be
                // cast to EventTypeHW.
                if (!int.TryParse(data.payload.payload.ec, out int ec))
                {
                    Logger.Error($"报警消息解析出错：payload.payload.ec无效[{data.payload.payload.ec}]");
                    return;
                }
                // Area warnings return before the device lookup, so no AlarmEvent is published for
                // this code.
                if (ec == (int)EventTypeHW.AreaWarning)//部分平台先报default 再区域
                {
                    return;
                }
                var et = EventType.None;
                var ehw = (EventTypeHW)ec;
                // IO alarms are split by channel text "1" to "20" into IO1..IO20. Any other
                // channel value leaves et as None, and the check below logs and drops it.
                if (ehw == EventTypeHW.IOAlarm)
                {
                    switch (data.payload.payload.det.ch)
                    {
                        case "1":
                            et = EventType.IO1;
                            break;
                        case "2":
                            et = EventType.IO2;
                            break;
                        case "3":
                            et = EventType.IO3;
                            break;
                        case "4":
                            et = EventType.IO4;
                            break;
                        case "5":
                            et = EventType.IO5;
                            break;
                        case "6":
                            et = EventType.IO6;
                            break;
                        case "7":
                            et = EventType.IO7;
                            break;
                        case "8":
                            et = EventType.IO8;
                            break;
                        case "9":
                            et = EventType.IO9;
                            break;
                        case "10":
                            et = EventType.IO10;
                            break;
                        case "11":
                            et = EventType.IO11;
                            break;
                        case "12":
                            et = EventType.IO12;
                            break;
                        case "13":
                            et = EventType.IO13;
                            break;
                        case "14":
                            et = EventType.IO14;
                            break;
                        case "15":
                            et = EventType.IO15;
                            break;
                        case "16":
                            et = EventType.IO16;
                            break;
                        case "17":
                            et = EventType.IO17;
                            break;
                        case "18":
                            et = EventType.IO18;
                            break;
                        case "19":
                            et = EventType.IO19;
                            break;
                        case "20":
                            et = EventType.IO20;
                            break;
                    }
                }
                else
                    et = ConvertHW.ToEventTypeWELTEVIA(ehw);
                if (et == EventType.None)
                {
                    Logger.Error($"报警消息解析出错：事件转换后为None[{data.payload.payload.ec}]");
                    return;
                }

                var dev = DataEntry.Instance.GetModel<Device>(d => d.DeviceNo == data.payload.deviceID);
                if (dev == null)
                {
                    Logger.Error($"报警消息解析出错：设备号无效[{data.payload.deviceID}]");
                    return;
                }
                // _eventsIgnore holds per-device lists of event types. A match drops the alarm
                // before it reaches PushAlarm or subscribers.
                if (DataService._eventsIgnore.Find(c => c.DeviceNo == dev.DeviceNo && c.EventList.Contains(et)) != null) 
                {
                    return;
                }
                var args = new WELTEVIA.DataCore.Events.AlarmEventArgs
                {
                    EventType = et,
                    Info = new WELTEVIA.Model.EventInfo
                    {
                        ID = data.payload.alarmID,
                        Device = dev,
                        GPS = new WELTEVIA.Model.GPSData()
                    }
                };
                // This call fills the empty GPSData created above. When the message has no
                // location, the GPS object stays at its defaults.
                ProcessLocation(args.Info.GPS, data.payload.location);
                args.Info.EventType = et;
                args.Info.ec = data.payload.payload.ec;
                args.Info.Num = data.payload.payload.det?.num;
                args.Info.Handled = false;
                args.Info.IsAlarm = (int)et < 5000;
                args.Info.IsCancelAlarm = false;
                // A missing or non-numeric det.ch gives channel 0.
                _ = int.TryParse(data?.payload?.payload?.det?.ch, out int channel);//通道
                args.Info.Channel = channel;//通道
                // IsStarAlarm depends only on whether payload.payload.et is blank. The same flag
                // is passed to dev.PushAlarm below.
                args.Info.IsStarAlarm = string.IsNullOrWhiteSpace(data.payload.payload.et);
                args.Info.StorageError = data.payload.payload.det?.dt;
                args.Info.VoltageNum = data.payload.payload.det?.num;
                args.Info.VoltageError = data.payload.payload.det?.st;
                // An unparsable dtu becomes DateTime.MinValue here and is replaced by the local
                // current time a few lines down.
                args.Info.EventTime = DateTime.TryParse(data.payload.payload.dtu, out DateTime eventTime) ? eventTime : DateTime.MinValue;
                // The lockMap and openSound linkage flags count as on for any value except null
                // and "0". For example, both "1" and "true" enable them.
                args.Info.LockMap = data?.payload?.linkage?.client?.lockMap != null && data?.payload?.linkage?.client?.lockMap != "0";
                args.Info.OpenSound = data?.payload?.linkage?.client?.openSound != null && data?.payload?.linkage?.client?.openSound != "0";

                args.Info.OpenVideoChs = data?.payload?.linkage?.client?.openVideoChs;
                if (args.Info.EventTime == DateTime.MinValue)
                    args.Info.EventTime = DateTime.Now; //解析失败用当前时间

                // PushAlarm runs before the publish, so subscribers see the device's alarm cache
                // already updated.
                dev.PushAlarm(et, args.Info.IsStarAlarm); //推送到功能缓存

                //发布报警事件
                DataService._eventAggregator?.GetEvent<WELTEVIA.DataCore.Events.AlarmEvent>().Publish(args);
            }
            catch (Exception ex)
            {
                Logger.Error($"处理报警事件。{ex.Message}");
                Logger.Exp(ex);
            }
        }
        /// <summary>
        /// Sets a device Online or Offline from its access mode, publishes the two device state
        /// events, and then sends an already-handled, non-alarm AlarmEvent so the change also
        /// appears in the alarm stream.
        /// </summary>
        private void ProcessDevOnlineOfflineEvent(WSDeviceOnlineOffline rs)
        {
            try
            {
                if (rs == null)
                    return;
                var dev = DataEntry.Instance.GetModel<Device>(d => d.DeviceNo == rs.payload.deviceID);
                if (dev == null)
                    return;
                EventType et = EventType.None;
                // accessMode is cast to DevNetType. None and Offline count as offline, and every
                // other value counts as online.
                var dev_net_type = (DevNetType)rs.payload.accessMode;
                if (dev_net_type == DevNetType.None || dev_net_type == DevNetType.Offline)
                {
                    et = EventType.DeviceOffline;
                }
                else
                {
                    et = EventType.DeviceOnline;
                }

                //设置设备网络类型
                dev.NetType = ConvertHW.ToNetTypeWELTEVIA(dev_net_type);
                //设置设备状态
                if (et == EventType.DeviceOnline)
                {
                    // For an online device, the converted network type written just above is
                    // replaced with Wifi, which is the same value ProcessLocation sets.
                    dev.State = DeviceStates.Online;
                    dev.NetType = NetTypes.Wifi;//使webserver 返回的地图gps能够正确显示
                    DataService._eventAggregator.GetEvent<WELTEVIA.DataCore.Events.DevStateChangedEvent>().Publish(new WELTEVIA.DataCore.Events.DevStateChangedEventArg
                    {
                        Dev = dev
                    });
                    DataService._eventAggregator.GetEvent<WELTEVIA.DataCore.Events.DeviceStateInfoChangedEvent>().Publish(new WELTEVIA.DataCore.Events.DeviceStateInfoChangedEventArgs
                    {
                        Device = dev
                    });
                }
                else if (et == EventType.DeviceOffline)
                {
                    dev.State = DeviceStates.Offline;
                    dev.NetType = NetTypes.Unknown;
                    DataService._eventAggregator.GetEvent<WELTEVIA.DataCore.Events.DevStateChangedEvent>().Publish(new WELTEVIA.DataCore.Events.DevStateChangedEventArg
                    {
                        Dev = dev
                    });
                    DataService._eventAggregator.GetEvent<WELTEVIA.DataCore.Events.DeviceStateInfoChangedEvent>().Publish(new WELTEVIA.DataCore.Events.DeviceStateInfoChangedEventArgs
                    {
                        Device = dev
                    });
                }

                // Handled is true and IsAlarm is false, so this event reports the state change
                // without raising a pending alarm. The event gets a new GUID as its ID because the
                // message carries none.
                var args = new WELTEVIA.DataCore.Events.AlarmEventArgs
                {
                    EventType = et,
                    Info = new WELTEVIA.Model.EventInfo
                    {
                        ID = Guid.NewGuid().ToString(),
                        Device = dev,
                        EventType = et,
                        Handled = true,
                        IsAlarm = false,
                        IsCancelAlarm = false,
                        EventTime = DateTime.Now
                    }
                };
                if (args.Info.EventTime == DateTime.MinValue)
                    args.Info.EventTime = DateTime.Now; //解析失败用当前时间

                //发布设备状态改变事件
                DataService._eventAggregator?.GetEvent<WELTEVIA.DataCore.Events.AlarmEvent>().Publish(args); //使用报警事件，通知上下线
            }
            catch (Exception ex)
            {
                Logger.Error("处理设备上下线消息出错。" + ex.Message);
                Logger.Exp(ex);
            }

        }
        /// <summary>
        /// The message content is not copied into the event arguments. The empty
        /// PlatformMessageEventArgs only signals subscribers that a platform message arrived.
        /// </summary>
        private void ProcessDevPlatformMessageEvent(WELTEVIA.Model.WSDevicePlatformMessage rs)
        {
            try
            {
                if (rs == null)
                    return;
                DataService._eventAggregator?.GetEvent<WELTEVIA.DataCore.Events.PlatformMessageEvent>()?.Publish(new WELTEVIA.DataCore.Events.PlatformMessageEventArgs());
            }
            catch (Exception ex)
            {
                Logger.Error("处理平台内部消息。" + ex.Message);
                Logger.Exp(ex);
            }

        }

        /// <summary>
        /// Blocks the caller for 2 seconds, then creates a new socket for url, wires message, open,
        /// close and error handlers, connects, and starts the heartbeat thread on the first call
        /// only. Login is sent from OnOpen, and the rest of the setup continues in the login reply
        /// handler.
        /// </summary>
        public void Connect(string url, string user, string pid)
        {
            Thread.Sleep(2000);
            //发送心跳
            Thread thread = new Thread(new ThreadStart(() =>
            {
                while (true)
                {
                    try
                    {
                        // The heartbeat sends action 80009 every 30 seconds. It reads this._user
                        // on each pass, so it uses whatever user the latest Connect stored.
                        Thread.Sleep(30000);
                        var data = new WSRQtDevStatus<WSRQtDevheartbeat>
                        {
                            action = "80009",
                            payload = new WSRQtDevheartbeat { username = this._user }
                        }.ToJson();
                        this.SendAsync(data);
                        // The counter rises with each heartbeat and is reset when an 80009 reply
                        // arrives. The post-increment compares the old value, so the counts 0 to 3
                        // pass and the fifth unanswered heartbeat (old value 4) resends the login
                        // and resets the count.
                        if (heartbeatCount++ > 3)
                        {
                            LogingWSRQLogin();
                            heartbeatCount = 0;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error($"websocket消息处理异常心跳：\n{ex.ToString()}");
                    }
                }

            }));
            _user = user;
            _pid = pid;
            _url = url;
            // Each Connect call replaces _webSocket with a new instance. The close and error
            // handlers reconnect through this field.
            _webSocket = new WebSocket(_url);
            _webSocket.OnMessage += (sender, e) =>
            {
                try
                {
                    // Every message is first parsed only for its action code. The matching branch
                    // then parses the full text again into the specific type.
                    var ws = e.Data.ParseJson<WSAction>();
                    if (ws.action == "80009")
                    {
                        heartbeatCount = 0;
                        return;
                    }
                    //登录
                    if (ws.action == "80000")
                    {
                        var logrs = e.Data.ParseJson<WSLoginRs>();
                        // Only a "success" result enables _connected, starts the worker and sends
                        // the request that starts the status stream.
                        if (logrs != null && logrs.payload.result == "success")
                        {
                            _connected = true;
                            StartDataProcess();
                            var data = new WSRQtDevStatus().ToJson();
                            this.SendAsync(data);
                        }
                    }
                    else if (ws.action == "80003")
                    {
                        try
                        {
                            var dev = e.Data.ParseJson<WSDevStatus>();
                            // The message is filtered before enqueueing, so rejected devices never
                            // reach the worker. The Set afterwards wakes a worker waiting for
                            // data.
                            if (OnMessageBefore?.Invoke(dev.payload.deviceID) == false)
                                return;  //没找该设备
                            lock (_queueDevStatus)
                                _queueDevStatus.Enqueue(dev);
                            _areDataProcess.Set();
                        }
                        catch (Exception ex)
                        {
                            Logger.Error($"处理设备状态消息异常：\n{ex.ToString()}");
                        }
                    }
                    else if (ws.action == "80004")
                    {
                        try
                        {
                            // Replaces the quoted text null, in both escaped and plain form, with
                            // a JSON null before parsing. Fields sent as the string "null" then
                            // deserialize as real nulls.
                            var ae = e.Data.Replace("\\\"null\\\"", "null").Replace("\"null\"", "null").ParseJson<WSAlarmEvent>();
                            if (OnMessageBefore?.Invoke(ae.payload.deviceID) == false)
                                return;  //没找该设备
                            ProcessEventInfo(ae);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error($"处理报警消息异常：\n{ex.ToString()}");
                            Logger.Error($"处理报警消息异常数据：\n{e.Data}");
                        }
                    }
                    else if (ws.action == "80005")
                    {
                        try
                        {
                            var d = e.Data.ParseJson<WSDeviceOnlineOffline>();
                            if (OnMessageBefore?.Invoke(d.payload.deviceID) == false)
                                return;  //没找该设备
                            ProcessDevOnlineOfflineEvent(d);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error($"处理设备上下线消息异常：\n{ex.ToString()}");
                            Logger.Error($"处理设备上下线消息异常数据：\n{e.Data}");
                        }
                    }
                    else if (ws.action == "80007")
                    {
                        try
                        {
                            // Platform messages carry no device filter and skip OnMessageBefore.
                            var d = e.Data.ParseJson<WSDevicePlatformMessage>();
                            ProcessDevPlatformMessageEvent(d);
                        }
                        catch(Exception ex)
                        {
                            Logger.Error($"查看内部消息异常：\n{ex.ToString()}");
                            Logger.Error($"查看内部消息异常：\n{e.Data}");
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error($"websocket消息处理异常：\n{ex.ToString()}" +
                        $"*******************\n{e.Data}\n**********************");
                }
            };
            _webSocket.OnOpen += (sender, e) =>
            {
                try
                {
                    LogingWSRQLogin();
                }
                catch (Exception ex)
                {
                    Logger.Error($"登录异常：\n{ex.ToString()}");
                }
            };
            // On close, this clears _connected, wakes the worker so it can leave its loop, waits 5
            // seconds on the callback thread, and reconnects the same socket. The next successful
            // login restarts the worker.
            _webSocket.OnClose += (s, e) =>
            {
                _connected = false;
                Logger.Error($"消息服务连接关闭{e.Reason}。{_webSocket.ReadyState}");
                _areDataProcess.Set();
                Logger.Error($"消息服务出错5秒后尝试重连。");
                Thread.Sleep(5000);
                _webSocket.Connect();

            };
            // An error while the socket is still open is only logged. Otherwise a reconnect starts
            // at once, without the 5-second delay used on close.
            _webSocket.OnError += (s, e) =>
            {
                Logger.Error($"消息服务出错：{e.Message}");
                if (_webSocket.ReadyState == WebSocketState.Open)
                    return;
                Logger.Error($"消息服务出错5秒后尝试重连。");
                _webSocket.Connect();
            };
            Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "websocket", $"连接消息推送(websocket) 【url：{url}" + "  user:" + user
                + "  pid: " + pid + "】");
            _webSocket.Connect();
            thread.IsBackground = true;
            // The heartbeat thread starts only on the first Connect. The thread object built on a
            // later call is discarded without being started.
            if (!_heartbeatStarted)
            {
                _heartbeatStarted = true;
                thread.Start();
            }
        }

        bool _heartbeatStarted;
        int heartbeatCount = 0;
        /// <summary>
        /// Builds the login request from the stored user and pid and the token in
        /// DataService._idLoginRs, so that login response must already be loaded. An exception here
        /// is caught and logged by the OnOpen handler or the heartbeat loop that called it.
        /// </summary>
        void LogingWSRQLogin()
        {
            var login = new WSRQLogin
            {
                payload = new WSRQLoginData
                {
                    username = _user,
                    pid = _pid,
                    token = DataService._idLoginRs.data.token
                }
            }.ToJson();
            this.SendAsync(login);
        }
        /// <summary>
        /// Forwards msg to the socket's asynchronous send and passes its result to the optional
        /// callback. An exception is logged and reported to the callback as false.
        /// </summary>
        public void SendAsync(string msg, Action<bool> callback = null)
        {
            try
            {
                if (_webSocket == null || !_connected)
                {
                    callback?.Invoke(false);
                }
                _webSocket.SendAsync(msg, (rs) => callback?.Invoke(rs));
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                callback?.Invoke(false);
            }
        }
    }
}
