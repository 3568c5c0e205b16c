/*
 * Reads a device's configuration and pushes a parameter file to a device, both through the native
 * net client. A read requests the device's configuration archive, unpacks it into a per-request
 * temp folder, loads the XML section(s) for the requested catalog and hands the result to the
 * caller's callback. A push runs in two stages: the local file is uploaded to the server, then the
 * server is told to send that stored file to the device, with progress published as
 * DeviceSetConfigProgressEvent. Native callbacks carry only a handle, so each request is kept in a
 * dictionary keyed by that handle and looked up when the callback fires. The event-ignore and
 * blocked-device lists are replaced wholesale by their setters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Platform.NORRIDOR.SDKImport;
using Prism.Events;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Alarm;
using WELTEVIA.DataCore.Events;
using WELTEVIA.DataCore.GPS;
using WELTEVIA.DataCore.Services;
using WELTEVIA.Fenrolia;
using SharpcompressHelper = WELTEVIA.Infrastructure.SharpcompressHelper;
using WELTEVIA.Model;
using WELTEVIA.Model.Dto;
using WELTEVIA.Model.DevParam;
using VSBase.Localization;
using VSBase.Log;

namespace Platform.NORRIDOR
{
    partial class DataService : IDataServer, IHeartBeat
    {
        #region IDataServer
        /// <summary>
        /// Starts the archive download and registers a task under the returned handle. The
        /// completion lambda only has the handle and the local file path, so it finds the device,
        /// catalog callback and device through _devConfigGetTasks; the task must be registered by
        /// the time the lambda runs.
        /// </summary>
        public bool GetDeviceConfigAsync(Device dev, ConfigCatalog catalog, Action<Device, IConfig> callback)
        {
            int ret = GetDeviceConfigFileAsync(dev, (hd, configFile) =>
            {
                // No task for this handle means no one is told: the lambda returns without calling
                // back.
                if (!_devConfigGetTasks.ContainsKey(hd)) return;
                // Entries are read back as GetDeviceConfigTask, the type stored when the request
                // was registered.
                GetDeviceConfigTask task = (GetDeviceConfigTask) _devConfigGetTasks[hd];
                if (!File.Exists(configFile))
                {
                    // A missing archive is reported as a null config, invoked asynchronously
                    // through BeginInvoke; a null callback is skipped by the null-conditional.
                    task.Callback?.BeginInvoke(task.Device, null, null, null);
                    return;
                }

                // Each request unpacks into its own temp folder, named after its handle, under the
                // application base directory. The folder is emptied before unpacking.
                string tempPath = AppDomain.CurrentDomain.BaseDirectory + @"temp\" + hd;
                // Recursive delete clears anything left by an earlier request that got the same
                // handle, so stale XML files cannot be loaded.
                if (Directory.Exists(tempPath)) Directory.Delete(tempPath, true);
                Directory.CreateDirectory(tempPath);
                SharpcompressHelper.Decompress(configFile, tempPath); //解压文件好显示

                // The archive must contain a config subfolder; the path ends in a backslash so the
                // section file names below are appended directly.
                string xmlPath = tempPath + @"\config\";
                if (!Directory.Exists(xmlPath))
                {
                    // Unlike the other outcomes, this one calls the callback directly on the
                    // current thread rather than through BeginInvoke, again with a null config.
                    task.Callback(task.Device, null);
                    return;
                }

                // Each catalog maps to exactly one XML file whose loaded object is passed to the
                // callback as the IConfig. There is no default branch, so a catalog value not
                // listed here unpacks the archive and produces no callback.
                switch (catalog)
                {
                    // None unpacks the archive but never invokes the callback.
                    case ConfigCatalog.None:
                        break;
                    // For example, requesting All when voltage data exists still reads it from
                    // volage.xml, the same file the Voltage case uses.
                    case ConfigCatalog.All:
                        // All loads only the sections assigned below. DiskAbnormal, Dst, Encode,
                        // ProductInfo, Temp, UserDefine, VideoLost and VideoOut are not part of
                        // the root.
                        ConfigRoot root = new ConfigRoot();
                        root.Account = Funs.LoadFromXml<DPItemAccount>(xmlPath + "account.xml");
                        root.Clock = Funs.LoadFromXml<DPItemClock>(xmlPath + "clock.xml");
                        root.VersionInfo = Funs.LoadFromXml<DPItemVersionInfo>(xmlPath + "version.xml");
                        root.Language = Funs.LoadFromXml<DPItemLanguage>(xmlPath + "language.xml");
                        root.JTBase = Funs.LoadFromXml<DPItemJTBase>(xmlPath + "jtbase.xml");
                        root.Power = Funs.LoadFromXml<DPItemPower>(xmlPath + "power.xml");
                        root.NORRIDOR = Funs.LoadFromXml<DPItemNORRIDOR>(xmlPath + "norridor.xml");
                        root.Record = Funs.LoadFromXml<DPItemRecord>(xmlPath + "record.xml");
                        root.OSD = Funs.LoadFromXml<DPItemOSD>(xmlPath + "osd.xml");
                        root.Store = Funs.LoadFromXml<DPItemStore>(xmlPath + "store.xml");
                        root.Display = Funs.LoadFromXml<DPItemDisplay>(xmlPath + "display.xml");
                        root.Server = Funs.LoadFromXml<DPItemServer>(xmlPath + "server.xml");
                        root.NetLocal = Funs.LoadFromXml<DPItemLocal>(xmlPath + "local.xml");
                        root.Wifi = Funs.LoadFromXml<DPItemWifi>(xmlPath + "wifi.xml");
                        root.Dialup = Funs.LoadFromXml<DPItemDialup>(xmlPath + "dialup.xml");
                        root.Upgrade = Funs.LoadFromXml<DPItemUpgrade>(xmlPath + "upgrade.xml");
                        root.IOSet = Funs.LoadFromXml<DPItemIOSet>(xmlPath + "ioset.xml");
                        root.Speed = Funs.LoadFromXml<DPItemSpeed>(xmlPath + "speed.xml");
                        root.MotionDetect = Funs.LoadFromXml<DPItemMotionDetect>(xmlPath + "motiondetect.xml");
                        root.Voltage = Funs.LoadFromXml<DPItemVolTage>(xmlPath + "volage.xml");
                        root.RSBase = Funs.LoadFromXml<DPItemRSBase>(xmlPath + "rsbase.xml");
                        root.PTZ = Funs.LoadFromXml<DPItemPTZ>(xmlPath + "ptz.xml");
                        root.GSensor = Funs.LoadFromXml<DPItemGSensor>(xmlPath + "gsensor.xml");
                        // TaiDLT is read from howentaidlt.xml here and in the TaiDLT case.
                        root.TaiDLT = Funs.LoadFromXml<DPItemSelveroTaiDLT>(xmlPath + "howentaidlt.xml");
                        task.Callback?.BeginInvoke(task.Device, root, null, null);
                        break;
                    case ConfigCatalog.Account:
                        // The new instance is replaced at once by the loaded result; the same
                        // pattern repeats in every single-section case, so the callback receives
                        // exactly what LoadFromXml returns.
                        DPItemAccount account = new DPItemAccount();
                        account = Funs.LoadFromXml<DPItemAccount>(xmlPath + "account.xml");
                        task.Callback?.BeginInvoke(task.Device, account, null, null);
                        break;
                    case ConfigCatalog.Clock:
                        DPItemClock clock = new DPItemClock();
                        clock = Funs.LoadFromXml<DPItemClock>(xmlPath + "clock.xml");
                        task.Callback?.BeginInvoke(task.Device, clock, null, null);
                        break;
                    // The DiskAlarm catalog reads diskAbnormal.xml into DPItemDiskAbnormal.
                    case ConfigCatalog.DiskAlarm:
                        DPItemDiskAbnormal diskAbnormal = new DPItemDiskAbnormal();
                        diskAbnormal = Funs.LoadFromXml<DPItemDiskAbnormal>(xmlPath + "diskAbnormal.xml");
                        task.Callback?.BeginInvoke(task.Device, diskAbnormal, null, null);
                        break;
                    case ConfigCatalog.Display:
                        DPItemDisplay display = new DPItemDisplay();
                        display = Funs.LoadFromXml<DPItemDisplay>(xmlPath + "display.xml");
                        task.Callback?.BeginInvoke(task.Device, display, null, null);
                        break;
                    case ConfigCatalog.DST:
                        DPItemDst dst = new DPItemDst();
                        dst = Funs.LoadFromXml<DPItemDst>(xmlPath + "dst.xml");
                        task.Callback?.BeginInvoke(task.Device, dst, null, null);
                        break;
                    case ConfigCatalog.Encode:
                        DPItemEncode encode = new DPItemEncode();
                        encode = Funs.LoadFromXml<DPItemEncode>(xmlPath + "encode.xml");
                        task.Callback?.BeginInvoke(task.Device, encode, null, null);
                        break;
                    case ConfigCatalog.GSensor:
                        DPItemGSensor gSensorg = new DPItemGSensor();
                        gSensorg = Funs.LoadFromXml<DPItemGSensor>(xmlPath + "gsensor.xml");
                        task.Callback?.BeginInvoke(task.Device, gSensorg, null, null);
                        break;
                    case ConfigCatalog.IOSet:
                        DPItemIOSet ioSet = new DPItemIOSet();
                        ioSet = Funs.LoadFromXml<DPItemIOSet>(xmlPath + "ioset.xml");
                        task.Callback?.BeginInvoke(task.Device, ioSet, null, null);
                        break;
                    // The Base catalog corresponds to jtbase.xml and DPItemJTBase.
                    case ConfigCatalog.Base:
                        DPItemJTBase jTBase = new DPItemJTBase();
                        jTBase = Funs.LoadFromXml<DPItemJTBase>(xmlPath + "jtbase.xml");
                        task.Callback?.BeginInvoke(task.Device, jTBase, null, null);
                        break;
                    case ConfigCatalog.Language:
                        DPItemLanguage language = new DPItemLanguage();
                        language = Funs.LoadFromXml<DPItemLanguage>(xmlPath + "language.xml");
                        task.Callback?.BeginInvoke(task.Device, language, null, null);
                        break;
                    case ConfigCatalog.DialUp:
                        DPItemDialup dialup = new DPItemDialup();
                        dialup = Funs.LoadFromXml<DPItemDialup>(xmlPath + "dialup.xml");
                        task.Callback?.BeginInvoke(task.Device, dialup, null, null);
                        break;
                    case ConfigCatalog.NetLocal:
                        DPItemLocal local = new DPItemLocal();
                        local = Funs.LoadFromXml<DPItemLocal>(xmlPath + "local.xml");
                        task.Callback?.BeginInvoke(task.Device, local, null, null);
                        break;
                    case ConfigCatalog.MotionDetect:
                        DPItemMotionDetect motionDetect = new DPItemMotionDetect();
                        motionDetect = Funs.LoadFromXml<DPItemMotionDetect>(xmlPath + "motiondetect.xml");
                        task.Callback?.BeginInvoke(task.Device, motionDetect, null, null);
                        break;
                    case ConfigCatalog.OSD:
                        DPItemOSD osds = new DPItemOSD();
                        osds = Funs.LoadFromXml<DPItemOSD>(xmlPath + "osd.xml");
                        task.Callback?.BeginInvoke(task.Device, osds, null, null);
                        break;
                    case ConfigCatalog.Power:
                        DPItemPower power = new DPItemPower();
                        power = Funs.LoadFromXml<DPItemPower>(xmlPath + "power.xml");
                        task.Callback?.BeginInvoke(task.Device, power, null, null);
                        break;
                    // Product information comes from product_info.xml.
                    case ConfigCatalog.ProductInfo:
                        DPItemProductInfo productInfo = new DPItemProductInfo();
                        productInfo = Funs.LoadFromXml<DPItemProductInfo>(xmlPath + "product_info.xml");
                        task.Callback?.BeginInvoke(task.Device, productInfo, null, null);
                        break;
                    case ConfigCatalog.PTZ:
                        DPItemPTZ dPItemPTZ = new DPItemPTZ();
                        dPItemPTZ = Funs.LoadFromXml<DPItemPTZ>(xmlPath + "ptz.xml");
                        task.Callback?.BeginInvoke(task.Device, dPItemPTZ, null, null);
                        break;
                    case ConfigCatalog.Record:
                        DPItemRecord record = new DPItemRecord();
                        record = Funs.LoadFromXml<DPItemRecord>(xmlPath + "record.xml");
                        task.Callback?.BeginInvoke(task.Device, record, null, null);
                        break;
                    case ConfigCatalog.RsBase:
                        DPItemRSBase rSBase = new DPItemRSBase();
                        rSBase = Funs.LoadFromXml<DPItemRSBase>(xmlPath + "rsbase.xml");
                        task.Callback?.BeginInvoke(task.Device, rSBase, null, null);
                        break;
                    case ConfigCatalog.Server:
                        DPItemServer dPItemServer = new DPItemServer();
                        dPItemServer = Funs.LoadFromXml<DPItemServer>(xmlPath + "server.xml");
                        task.Callback?.BeginInvoke(task.Device, dPItemServer, null, null);
                        break;
                    case ConfigCatalog.Speed:
                        DPItemSpeed speed = new DPItemSpeed();
                        speed = Funs.LoadFromXml<DPItemSpeed>(xmlPath + "speed.xml");
                        task.Callback?.BeginInvoke(task.Device, speed, null, null);
                        break;
                    case ConfigCatalog.Store:
                        DPItemStore store = new DPItemStore();
                        store = Funs.LoadFromXml<DPItemStore>(xmlPath + "store.xml");
                        task.Callback?.BeginInvoke(task.Device, store, null, null);
                        break;
                    case ConfigCatalog.Temp:
                        DPItemTemp temp = new DPItemTemp();
                        temp = Funs.LoadFromXml<DPItemTemp>(xmlPath + "temp.xml");
                        task.Callback?.BeginInvoke(task.Device, temp, null, null);
                        break;
                    case ConfigCatalog.NORRIDOR:
                        DPItemNORRIDOR norridor = new DPItemNORRIDOR();
                        norridor = Funs.LoadFromXml<DPItemNORRIDOR>(xmlPath + "norridor.xml");
                        task.Callback?.BeginInvoke(task.Device, norridor, null, null);
                        break;
                    case ConfigCatalog.Upgrade:
                        DPItemUpgrade upgrade = new DPItemUpgrade();
                        upgrade = Funs.LoadFromXml<DPItemUpgrade>(xmlPath + "upgrade.xml");
                        task.Callback?.BeginInvoke(task.Device, upgrade, null, null);
                        break;
                    // USRDF reads the single file UserDefineConfig255.xml.
                    case ConfigCatalog.USRDF:
                        DPItemUserDefine UserDefine = new DPItemUserDefine();
                        UserDefine = Funs.LoadFromXml<DPItemUserDefine>(xmlPath + "UserDefineConfig255.xml");
                        task.Callback?.BeginInvoke(task.Device, UserDefine, null, null);
                        break;
                    case ConfigCatalog.VersionInfo:
                        DPItemVersionInfo versionInfo = new DPItemVersionInfo();
                        versionInfo = Funs.LoadFromXml<DPItemVersionInfo>(xmlPath + "version.xml");
                        task.Callback?.BeginInvoke(task.Device, versionInfo, null, null);
                        break;
                    case ConfigCatalog.VideoLost:
                        DPItemVideoLostAlarm videoLost = new DPItemVideoLostAlarm();
                        videoLost = Funs.LoadFromXml<DPItemVideoLostAlarm>(xmlPath + "videoLost.xml");
                        task.Callback?.BeginInvoke(task.Device, videoLost, null, null);
                        break;
                    case ConfigCatalog.VideoOut:
                        DPItemVideoOut videoOut = new DPItemVideoOut();
                        videoOut = Funs.LoadFromXml<DPItemVideoOut>(xmlPath + "videoout.xml");
                        task.Callback?.BeginInvoke(task.Device, videoOut, null, null);
                        break;
                    // Voltage uses the file name volage.xml, matching the All case.
                    case ConfigCatalog.Voltage:
                        DPItemVolTage volTage = new DPItemVolTage();
                        volTage = Funs.LoadFromXml<DPItemVolTage>(xmlPath + "volage.xml");
                        task.Callback?.BeginInvoke(task.Device, volTage, null, null);
                        break;
                    case ConfigCatalog.Wifi:
                        DPItemWifi wifi = new DPItemWifi();
                        wifi = Funs.LoadFromXml<DPItemWifi>(xmlPath + "wifi.xml");
                        task.Callback?.BeginInvoke(task.Device, wifi, null, null);
                        break;
                    case ConfigCatalog.TaiDLT:
                        DPItemSelveroTaiDLT taiDLT = new DPItemSelveroTaiDLT();
                        taiDLT = Funs.LoadFromXml<DPItemSelveroTaiDLT>(xmlPath + "howentaidlt.xml");
                        task.Callback?.BeginInvoke(task.Device, taiDLT, null, null);
                        break;
                }
            });

            // A positive return is a valid handle; zero or negative means the request was not
            // started and nothing is registered.
            if (ret > 0)
            {
                // A leftover entry for a reused handle is removed first, since Add throws on a
                // duplicate key.
                if (_devConfigGetTasks.ContainsKey(ret)) _devConfigGetTasks.Remove(ret);
                _devConfigGetTasks.Add(ret, new GetDeviceConfigTask
                {
                    Callback = callback,
                    Catalog = catalog,
                    Device = dev
                });
            }

            // True when the request was queued; the outcome is delivered only through the
            // callback. A request not queued calls back nothing.
            return ret > 0;
        }

        /// <summary>
        /// Copies the given items into a fresh list, replacing the previous filter rather than
        /// merging with it; a null argument throws from the List constructor.
        /// </summary>
        public void SetEventsIgnore(IEnumerable<DeviceEventFilterItem> events) =>
            _eventsIgnore = new List<DeviceEventFilterItem>(events);

        /// <summary>
        /// A null or empty sequence stores null instead of an empty list. The sequence is
        /// enumerated twice, once by Count and once by the copy.
        /// </summary>
        public void SetDevicesEventBlock(IEnumerable<string> devices)
        {
            if (devices != null && devices.Count() > 0)
            {
                _devicesBlockEvent = new List<string>(devices);
            }
            else
            {
                _devicesBlockEvent = null;
            }
        }

        /// <summary>
        /// Returns true once the first-stage upload to the server has started; the device-side
        /// result arrives later only as DeviceSetConfigProgressEvent.
        /// </summary>
        public bool SendFileToDevice(Device dev, string fileName)
        {
            try
            {
                // Filled by the open call below and used as the key for this request's task.
                int uploadHandleS = -1;
                // Both native callbacks are created once and kept in fields, shared by every
                // request; they identify their request from the user-data handle. The field
                // reference also keeps each delegate alive while native code holds it.
                if (_setDevCfgFileCallback == null)
                {
                    _setDevCfgFileCallback = (msg, param, ud) =>
                    {
                        try
                        {
                            // msg and ud come from the native layer; ud is the device-send handle
                            // that was passed as user data when this callback was registered.
                            GPS_Upload_Msg mg = (GPS_Upload_Msg) msg;

                            int hd = (int) ud;
                            // Matches on HandleSendToDev, which is filled in only after the server
                            // upload finished; the task list is snapshotted with ToList before
                            // searching.
                            UploadFileTask task =
                                _uploadFileToServerTasks.Values.ToList()
                                    .Find(t => t.HandleSendToDev == hd);
                            if (task == null)
                            {
                                Logger.Error("设备参数下发回调处理出错：根据参数下发句柄找不到任务");
                                return;
                            }

                            // Maps native messages to progress states: finished gives State 0 with
                            // 100, failed gives State 2 with 0, and in-progress gives State 1 with
                            // param as the progress value. Any other message publishes nothing.
                            if (mg == GPS_Upload_Msg.GPS_UPLOAD_MSG_FINISHED)
                            {
                                _eventAggregator.GetEvent<DeviceSetConfigProgressEvent>().Publish(
                                    new DeviceSetConfigProgressEventArgs
                                    {
                                        Device = task.Device,
                                        State = 0,
                                        Progress = 100
                                    });
                            }
                            else if (mg == GPS_Upload_Msg.GPS_UPLOAD_MSG_FAILED)
                            {
                                _eventAggregator.GetEvent<DeviceSetConfigProgressEvent>().Publish(
                                    new DeviceSetConfigProgressEventArgs
                                    {
                                        Device = task.Device,
                                        State = 2,
                                        Progress = 0
                                    });
                            }
                            else if (mg == GPS_Upload_Msg.GPS_UPLOAD_MSG_PROCESS)
                            {
                                _eventAggregator.GetEvent<DeviceSetConfigProgressEvent>().Publish(
                                    new DeviceSetConfigProgressEventArgs
                                    {
                                        Device = task.Device,
                                        State = 1,
                                        Progress = param
                                    });
                            }
                        }
                        catch (Exception)
                        {
                        }
                    };
                }

                // First-stage callback, fired while the local file is uploaded to the server.
                if (_fileUploadCallback == null)
                {
                    _fileUploadCallback = (msg, param, ud) =>
                    {
                        try
                        {
                            // ud is the upload handle passed as user data in the registration
                            // below.
                            int fileUploadHandle = (int) ud;
                            GPS_Upload_Msg mg = (GPS_Upload_Msg) msg;
                            switch (mg)
                            {
                                case GPS_Upload_Msg.GPS_UPLOAD_MSG_FAILED:
                                    // Stop and close run on a separate task after a 200 ms pause,
                                    // not inside the native callback.
                                    Task.Factory.StartNew(h =>
                                    {
                                        Thread.Sleep(200);
                                        // The handle arrives as a boxed object state and is turned
                                        // back into an int through its string form.
                                        NetClientAPI.NETCLIENT_ULStopUpload(int.Parse(h.ToString()));
                                        NetClientAPI.NETCLIENT_ULCloseUpload(int.Parse(h.ToString()));
                                    }, fileUploadHandle);
                                    break;
                                case GPS_Upload_Msg.GPS_UPLOAD_MSG_FINISHED:
                                    int serName = -1; //由此处得到文件在服务器上对应的序号并以此参数调用net_client组件的NETCLIENT_ULOpenSetDevCfg参数
                                    string fileNameServ = null; //文件上传到服务器上生成的文件名。

                                    // A 1024-byte unmanaged buffer receives the server-side file
                                    // name as an ANSI string; it is copied to a managed string and
                                    // freed before any further use.
                                    IntPtr ptr = Marshal.AllocHGlobal(1024);
                                    int retVal = NetClientAPI.NETCLIENT_ULGetDestFileName(fileUploadHandle, out serName,
                                        ptr);
                                    fileNameServ = Marshal.PtrToStringAnsi(ptr);
                                    Marshal.FreeHGlobal(ptr);

                                    // The first-stage upload is closed the same way as on failure,
                                    // while the second stage below is started independently.
                                    Task.Factory.StartNew(h =>
                                    {
                                        Thread.Sleep(200);
                                        NetClientAPI.NETCLIENT_ULStopUpload(int.Parse(h.ToString()));
                                        NetClientAPI.NETCLIENT_ULCloseUpload(int.Parse(h.ToString()));
                                    }, fileUploadHandle);

                                    // Only a registered task can continue; without one the server
                                    // copy is never sent to the device.
                                    if (_uploadFileToServerTasks.ContainsKey(fileUploadHandle))
                                    {
                                        UploadFileTask task = _uploadFileToServerTasks[fileUploadHandle];
                                        if (task != null)
                                        {
                                            // The server file name and number are stored on the
                                            // task so the second stage can read them from its
                                            // state object.
                                            task.FileNameServer = fileNameServ;
                                            task.SerId = serName;
                                            // Second stage after a 200 ms pause: opens a
                                            // server-to-device transfer for the device number,
                                            // server number and server file name.
                                            Task.Factory.StartNew(t =>
                                            {
                                                Thread.Sleep(200);
                                                int handle = -1;
                                                UploadFileTask ts = t as UploadFileTask;
                                                NetClientAPI.NETCLIENT_ULOpenSetDevCfg(out handle, ts.Device.DeviceNo,
                                                    ts.SerId, ts.FileNameServer);
                                                // The handle is stored on the task before the
                                                // callback is registered and the transfer started,
                                                // so the first device-side message can already find
                                                // this task.
                                                ts.HandleSendToDev = handle;
                                                // The transfer handle itself is passed as user data,
                                                // which _setDevCfgFileCallback reads back as ud.
                                                NetClientAPI.NETCLIENT_ULSetSetDCfgMsgCB(handle, (IntPtr) handle,
                                                    _setDevCfgFileCallback);
                                                NetClientAPI.NETCLIENT_ULStartSetDevCfg(handle);
                                            }, task);
                                        }
                                        else
                                        {
                                            Logger.Error("设置设备参数出错：文件上传句柄找不到对应的任务");
                                        }
                                    }

                                    break;
                                // First-stage progress is ignored; only the device-side stage
                                // publishes progress events.
                                case GPS_Upload_Msg.GPS_UPLOAD_MSG_PROCESS:
                                    //进度
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Exp(ex);
                        }
                    };
                }

                // The file name is passed as a StringBuilder to the wide-character open function.
                StringBuilder sbFileName = new StringBuilder();
                sbFileName.Append(fileName);
                int ret = NetClientAPI.NETCLIENT_ULOpenDevParamFileW(out uploadHandleS, sbFileName);
                // An existing task under the same handle is replaced by this request's task.
                _uploadFileToServerTasks[uploadHandleS] = new UploadFileTask()
                {
                    Device = dev,
                    UploadFileHandle = uploadHandleS
                };

                // The upload handle doubles as user data, which _fileUploadCallback reads back as
                // ud.
                ret = NetClientAPI.NETCLIENT_ULSetUploadMsgCB(uploadHandleS, (IntPtr) uploadHandleS,
                    _fileUploadCallback);
                ret = NetClientAPI.NETCLIENT_ULStartUpload(uploadHandleS);
                // ret is overwritten after each call, so only the start call's result decides the
                // return value; 0 means started.
                return ret == 0;
            }
            catch (Exception exp)
            {
                // Any exception during setup is logged and reported as false.
                Logger.Exp(exp);
                return false;
            }
        }
        #endregion
    }
}
