/*
 * Moves device configuration between this client and a device through the NetClientAPI SDK. It
 * downloads the device's configuration into a .tar file, uploads a raw file by transparent config,
 * and uploads one settings object saved as XML, packed into a .tar and passed to SendFileToDevice.
 * The download and raw-upload paths each create their native callbacks once, keep them in shared
 * fields, and tell requests apart by a key from HandleGlobal that reaches the SDK as user data.
 * The callbacks look that key up in shared dictionaries, so the entry is stored before the SDK
 * call that can trigger a callback. Download data is gathered per handle by the data callback and
 * written to disk when the message callback reports completion.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.ServiceLocation;
using Platform.NORRIDOR.SDKImport;
using Prism.Events;
using WELTEVIA.DataCore.Events;
using WELTEVIA.DataCore.Services;
using WELTEVIA.Fenrolia;
using SharpcompressHelper = WELTEVIA.Infrastructure.SharpcompressHelper;
using WELTEVIA.Model;
using WELTEVIA.Model.DevParam;
using VSBase;
using VSBase.Log;

namespace Platform.NORRIDOR
{
    internal partial class DataService : IDataServer, IHeartBeat
    {
        /// <summary>
        /// Maps the HandleGlobal key of each pending transparent send to its device. The reply
        /// callback takes the entry out with TryRemove, so a reply that arrives twice for one key
        /// finds nothing the second time and is only logged.
        /// </summary>
        private readonly ConcurrentDictionary<int, Device> _devConfigTransparentDevices = new ConcurrentDictionary<int, Device>();
        /// <summary>
        /// Opens an SDK download handle, records the task under a fresh key, attaches the shared
        /// message and data callbacks with that key as user data, and starts the transfer. It
        /// returns the SDK handle when the start call returns 1, and -1 otherwise or on any
        /// exception. The file path reaches the caller later through the callback.
        /// </summary>
        public int GetDeviceConfigFileAsync(Device dev, Action<int, string> callback)
        {
            try
            {
                int handle = -1;
                // The message delegate is built on the first call and then shared by every
                // download. Keeping it in a field keeps it reachable while native code may still
                // call it.
                if (_devConfigMsgCallback == null)
                {
                    _devConfigMsgCallback = new FUNMsgCB2((nMsg, nParam, pUsr) =>
                    {
                        // pUsr carries the HandleGlobal key, not the SDK handle. A key with no
                        // task is logged and the message is ignored.
                        if (!_devConfigGetTasksNORRIDOR.ContainsKey((int)pUsr))
                        {
                            Logger.Error("[获取设备参数]回调处理失败：匹配不到任务句柄");
                        }
                        else
                        {
                            var task = _devConfigGetTasksNORRIDOR[(int)pUsr];
                            int taskHandle = task.Handle;
                            // Message 1 hands the caller the handle with a null path, the same
                            // form the caller gets when saving the file fails.
                            if (nMsg == 1)
                            {
                                if (task.Callback != null)
                                    task.Callback.BeginInvoke(taskHandle, null, null, null);
                            }
                            else if (nMsg == 3) //传输完成
                            {
                                // Stop and close run on a pool task after a 200 ms pause, so the
                                // message callback returns without waiting for them. The handle
                                // travels as the boxed task state and is parsed back from its
                                // string form.
                                Task.Factory.StartNew((hd) =>
                                {
                                    Thread.Sleep(200);

                                    NetClientAPI.NETCLIENT_DLStopGetDevCfg(int.Parse(hd.ToString()));
                                    NetClientAPI.NETCLIENT_DLCloseGetDevCfg(int.Parse(hd.ToString()));
                                }, taskHandle);
                                // A buffer exists only if the data callback stored at least one
                                // chunk. If no chunk arrived, completion writes no file and the
                                // caller's callback is not invoked.
                                if (_devConfigBuffer.ContainsKey(taskHandle))
                                {
                                    byte[] cacheBytes = _devConfigBuffer[taskHandle];
                                    // The copy is clipped to the smaller of the counted bytes and
                                    // the buffer size. For example, 1,500 counted bytes in a
                                    // 3,145,728-byte buffer give a 1,500-byte array.
                                    byte[] dataBytes = new byte[Math.Min(_devConfigDataLen[taskHandle], cacheBytes.Length)];
                                    // Both entries are removed before the file is written, so a
                                    // later transfer that gets the same SDK handle starts with a
                                    // fresh buffer and a count of zero.
                                    _devConfigBuffer.Remove(taskHandle);
                                    _devConfigDataLen.Remove(taskHandle);
                                    Array.Copy(cacheBytes, dataBytes, dataBytes.Length);

                                    // The file name is a timestamp down to hundredths of a second,
                                    // so two downloads finishing in the same hundredth would write
                                    // to the same file. The temp folder is created when missing; if
                                    // the file cannot be written the caller gets a null path.
                                    try
                                    {
                                        string filePath = string.Format("{0}\\temp\\{1}.tar", AppDomain.CurrentDomain.BaseDirectory.TrimEnd(new[] {'\\'}), DateTime.Now.ToString("yyyyMMddHHmmssff"));
                                        Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                                        FileStream fs = new FileStream(filePath, FileMode.Create);
                                        fs.Write(dataBytes, 0, dataBytes.Length);
                                        fs.Close();

                                        // BeginInvoke runs the caller's callback asynchronously,
                                        // so slow caller code does not hold up the SDK's callback
                                        // thread.
                                        if (task.Callback != null)
                                            task.Callback.BeginInvoke(taskHandle, filePath, null, null);
                                    }
                                    catch (Exception ex)
                                    {
                                        Logger.Exp(ex);
                                        if (task.Callback != null)
                                            task.Callback.BeginInvoke(taskHandle, null, null, null);
                                    }
                                }
                            }
                        }
                    });
                }
                // The SDK writes the new handle through out. The status codes from this call and
                // from the two callback registrations are overwritten, and only the start call's
                // result decides what is returned.
                int errorCode = NetClientAPI.NETCLIENT_DLOpenGetDevCfg(out handle, dev.DeviceNo);
                int key = HandleGlobal;
                // A stale task under the same key is replaced, so the callbacks always resolve the
                // key to the newest task.
                if (_devConfigGetTasksNORRIDOR.ContainsKey(key))
                {
                    _devConfigGetTasksNORRIDOR.Remove(key);
                }
                _devConfigGetTasksNORRIDOR.Add(key, new GetDeviceConfigTaskNORRIDOR() {Callback = callback, Device = dev, Handle = handle});
                // The key, not the handle, is passed as user data. Both callbacks then reach the
                // task and read its Handle to index the buffers.
                errorCode = NetClientAPI.NETCLIENT_DLSetGetDCfgMsgCB(handle, (IntPtr) key, _devConfigMsgCallback);

                if (_devConfigCallback == null)
                {
                    // The data delegate is created once and shared like the message delegate. Each
                    // chunk is copied from native memory into that handle's buffer at the offset
                    // the SDK gives.
                    _devConfigCallback = new FUNDataCB((pBuf, nLen, nPos, pUsr) =>
                    {
                        try
                        {
                            if (!_devConfigGetTasksNORRIDOR.ContainsKey((int) pUsr)) return;
                            GetDeviceConfigTaskNORRIDOR task = _devConfigGetTasksNORRIDOR[(int) pUsr];
                            int taskHandle = task.Handle;
                            // The buffer for a handle is allocated on its first chunk at
                            // 3*1024*1024 = 3,145,728 bytes, and the count starts at 0.
                            if (!_devConfigBuffer.ContainsKey(taskHandle))
                            {
                                _devConfigBuffer.Add(taskHandle, new byte[3*1024*1024]);
                                
                            }
                            if (!_devConfigDataLen.ContainsKey(taskHandle))
                            {
                                _devConfigDataLen.Add(taskHandle, 0);
                                
                            }
                            byte[] buffer = _devConfigBuffer[taskHandle];
                            // A chunk is dropped with a log entry when it would fall outside the
                            // buffer. For example, nPos 3,145,000 with nLen 1,000 fails because
                            // 3,145,000 > 3,145,728 - 1,000 = 3,144,728.
                            if (nPos < 0 || nLen < 0 || nPos > buffer.Length - nLen)
                            {
                                Logger.Error("[获取设备参数]数据位置超出缓存范围");
                                return;
                            }
                            Marshal.Copy(pBuf, buffer, nPos, nLen);
                            // The count adds up chunk lengths rather than the highest end offset.
                            // Chunks of 1,000 bytes at 0 and 500 bytes at 1,000 give 1,500, which
                            // is the size the completion handler saves.
                            _devConfigDataLen[taskHandle] += nLen;

                        }
                        catch (Exception ex)
                        {
                            Logger.Exp(ex);
                        }
                    });
                }
                errorCode = NetClientAPI.NETCLIENT_DLSetGetDCfgDataCB(handle, (IntPtr) key, _devConfigCallback);

                errorCode = NetClientAPI.NETCLIENT_DLStartGetDevCfg(handle);
                // Success of the start call is 1 here, while the transparent upload below treats 0
                // as success.
                return errorCode == 1 ? handle : -1;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return -1;
            }
        }

        /// <summary>
        /// Sends a whole file to the device in one transparent config request. It returns true when
        /// the SDK accepts the request, and false for a null device, a missing file or any
        /// exception. The real outcome arrives later as a DeviceSetConfigProgressEvent.
        /// </summary>
        public bool SetDeviceConfig(Device dev, string configFile)
        {
            try
            {
                if (dev == null)
                {
                    Logger.Error("设置设备参数失败：dev为null");
                    return false;
                }
                // A null, blank or nonexistent path is rejected here, before the file is opened.
                if (string.IsNullOrWhiteSpace(configFile) || !File.Exists(configFile))
                {
                    Logger.Error("设置设备参数失败：参数文件不存在" + configFile);
                    return false;
                }
                if (_devConfigTransparentMsgCallback == null)
                {
                    // The delegate is created only on the first call. The device of each send is
                    // taken out by the key passed as user data, as each send gets one reply.
                    _devConfigTransparentMsgCallback = new FUNMCMsgCB((msg, userData) =>
                    {
                        try
                        {
                            Device msgDev;
                            if (!_devConfigTransparentDevices.TryRemove((int)userData, out msgDev))
                            {
                                Logger.Error("设置设备参数回调处理失败：匹配不到设备");
                                return;
                            }
                            GPSMCMsg_S mcMsg = (GPSMCMsg_S)Marshal.PtrToStructure(msg, typeof(GPSMCMsg_S));
                            // A result of 0 is published as state 0 with progress 100. Any other
                            // result is published as state 2 with the error name taken from
                            // ErrorCodeNORRIDOR.
                            if (mcMsg.nResult == 0)
                            {
                                _eventAggregator.GetEvent<DeviceSetConfigProgressEvent>()
                                    .Publish(new DeviceSetConfigProgressEventArgs() {Device = msgDev, State = 0, Progress = 100});
                            }
                            else
                            {
                                _eventAggregator.GetEvent<DeviceSetConfigProgressEvent>()
                                    .Publish(new DeviceSetConfigProgressEventArgs()
                                    {
                                        Device = msgDev, State = 2, Progress = 0,
                                        ErrorInfo = ((ErrorCodeNORRIDOR)mcMsg.nResult).ToString()
                                    });
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Exp(ex);
                        }
                    });
                    
                }

                // The whole file is read into memory, and its length sets both the array size and
                // nLength.
                byte[] bytes=null;
                using (FileStream fs=new FileStream(configFile,FileMode.Open,FileAccess.Read,FileShare.Read))
                {
                    int length = (int)fs.Length;
                    bytes=new byte[length];
                    int readLen=fs.Read(bytes,0,bytes.Length);
                }
                // The bytes go through a temporary unmanaged block into the struct's 2,048-byte
                // cBuffer. A file longer than 2,048 bytes makes the copy throw, which ends in the
                // catch and returns false.
                IntPtr unmanagedPointer = Marshal.AllocHGlobal(bytes.Length);
                Marshal.Copy(bytes, 0, unmanagedPointer, bytes.Length);
                GPSConfigDataEx_S configData=new GPSConfigDataEx_S();
                configData.nLength = bytes.Length;
                configData.cBuffer=new byte[1024*2];

                Marshal.Copy(unmanagedPointer, configData.cBuffer,0,bytes.Length);

                Marshal.FreeHGlobal(unmanagedPointer);

                // The struct is marshalled to its own unmanaged block, and that pointer is what
                // the SDK receives.
                IntPtr configDataPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof (GPSConfigDataEx_S)));
                Marshal.StructureToPtr(configData, configDataPtr, true);

                int handle = -1;
                int key = HandleGlobal;
                // The device is stored under the key before the SDK call, so a reply that comes
                // back at once can still find it.
                _devConfigTransparentDevices[key] = dev;
                // The SDK writes the send handle back through out. The key of this send's device
                // is passed in as user data.
                var result = NetClientAPI.NETCLIENT_MCTransparentConfigEx(dev.DeviceNo, 0, configDataPtr, (IntPtr)key, _devConfigTransparentMsgCallback, out handle);

                // The handle written back through out is not used after the call, and only a
                // result of 0 counts as success.
                return result == 0;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return false;
            }
        }

        /// <summary>
        /// Saves one settings object as XML in a fixed temp folder, packs that folder into
        /// temp\dvrconfig.tar, and sends it with SendFileToDevice, whose result is returned. A null
        /// device or config throws ArgumentNullException instead of returning false.
        /// </summary>
        public bool SetDeviceConfig(Device dev, IConfig config, Action<Device, IConfig> callback = null)
        {
            if (config == null || dev == null) throw new ArgumentNullException();
            string tempDir = AppDomain.CurrentDomain.BaseDirectory + @"temp\filesSetting\";
            string catalogPath = AppDomain.CurrentDomain.BaseDirectory + @"temp\filesSetting\config";
            string filePath = AppDomain.CurrentDomain.BaseDirectory + @"temp\dvrconfig.tar";
            // Every call reuses the same folder and archive path. An existing folder is passed to
            // Helper.ClearFolder before the new XML is written, and a missing one is created.
            if (Directory.Exists(tempDir))
            {
                Helper.ClearFolder(tempDir);
            }
            else
            {
                Directory.CreateDirectory(tempDir);
            }
            // The XML files go in a config subfolder, so that subfolder appears inside the
            // archive.
            Directory.CreateDirectory(catalogPath);
            string filePath1 = null;
            // Each catalog maps to a fixed file name and to the DPItem type its object is cast to
            // with as before saving.
            switch (config.Catalog)
            {
                // All and PTZ, like any unlisted catalog, write no file and leave filePath1 null.
                case ConfigCatalog.All:
                    break;
                case ConfigCatalog.Account:
                    filePath1 = catalogPath + @"\account.xml";
                    Funs.SaveToXml(config as DPItemAccount, filePath1);
                    break;
                case ConfigCatalog.Clock:
                    filePath1 = catalogPath + @"\clock.xml";
                    Funs.SaveToXml(config as DPItemClock, filePath1);
                    break; 
                case ConfigCatalog.Display:
                    filePath1 = catalogPath + @"\display.xml";
                    Funs.SaveToXml(config as DPItemDisplay, filePath1);
                    break;
                case ConfigCatalog.GSensor:
                    filePath1 = catalogPath + @"\gsensor.xml";
                    Funs.SaveToXml(config as DPItemGSensor, filePath1);
                    break;
                case ConfigCatalog.IOSet:
                    filePath1 = catalogPath + @"\ioset.xml";
                    Funs.SaveToXml(config as DPItemIOSet, filePath1);
                    break;
                case ConfigCatalog.Base:
                    filePath1 = catalogPath + @"\jtbase.xml";
                    Funs.SaveToXml(config as DPItemJTBase, filePath1);
                    break;
                case ConfigCatalog.Language:
                    filePath1 = catalogPath + @"\language.xml";
                    Funs.SaveToXml(config as DPItemLanguage, filePath1);
                    break;
                case ConfigCatalog.DialUp:
                    filePath1 = catalogPath + @"\dialup.xml";
                    Funs.SaveToXml(config as DPItemDialup, filePath1);
                    break;
                case ConfigCatalog.NetLocal:
                    filePath1 = catalogPath + @"\local.xml";
                    Funs.SaveToXml(config as DPItemLocal, filePath1);
                    break;
                case ConfigCatalog.MotionDetect:
                    filePath1 = catalogPath + @"\motiondetect.xml";
                    Funs.SaveToXml(config as DPItemMotionDetect, filePath1);
                    break;
                case ConfigCatalog.OSD:
                    filePath1 = catalogPath + @"\osd.xml";
                    Funs.SaveToXml(config as DPItemOSD, filePath1);
                    break;
                case ConfigCatalog.Power:
                    filePath1 = catalogPath + @"\power.xml";
                    Funs.SaveToXml(config as DPItemPower, filePath1);
                    break;
                case ConfigCatalog.PTZ:
                    break;
                case ConfigCatalog.PTZDefine:
                    filePath1 = catalogPath + @"\ptz.xml";
                    Funs.SaveToXml(config as DPItemPTZ, filePath1);
                    break;
                case ConfigCatalog.Record:
                    filePath1 = catalogPath + @"\record.xml";
                    Funs.SaveToXml(config as DPItemRecord, filePath1);
                    break;
                case ConfigCatalog.RsBase:
                    filePath1 = catalogPath + @"\rsbase.xml";
                    Funs.SaveToXml(config as DPItemRSBase, filePath1);
                    break;
                case ConfigCatalog.Server:
                    filePath1 = catalogPath + @"\server.xml";
                    Funs.SaveToXml(config as DPItemServer, filePath1);
                    break;
                case ConfigCatalog.Speed:
                    filePath1 = catalogPath + @"\speed.xml";
                    Funs.SaveToXml(config as DPItemSpeed, filePath1);
                    break;
                case ConfigCatalog.Store:
                    filePath1 = catalogPath + @"\store.xml";
                    Funs.SaveToXml(config as DPItemStore, filePath1);
                    break;
                case ConfigCatalog.Upgrade:
                    filePath1 = catalogPath + @"\upgrade.xml";
                    Funs.SaveToXml(config as DPItemUpgrade, filePath1);
                    break;
                case ConfigCatalog.Voltage:
                    filePath1 = catalogPath + @"\volage.xml";
                    Funs.SaveToXml(config as DPItemVolTage, filePath1);
                    break;
                case ConfigCatalog.Wifi:
                    filePath1 = catalogPath + @"\wifi.xml";
                    Funs.SaveToXml(config as DPItemWifi, filePath1);
                    break;
                case ConfigCatalog.TaiDLT:
                    filePath1 = catalogPath + @"\SelveroTaiDLT.xml";
                    Funs.SaveToXml(config as DPItemSelveroTaiDLT, filePath1);
                    break;


                default:
                    break;
            }
            // With no XML written, the folders are already prepared but nothing is compressed or
            // sent, and false is returned.
            if (filePath1 == null) return false;
            // The whole temp folder is compressed, not just the new file, so whatever the folder
            // still holds goes into the archive.
            SharpcompressHelper.CompressDir(tempDir, filePath);
            return SendFileToDevice(dev, filePath);
        }

    }
}
