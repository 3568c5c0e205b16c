/*
 * Plays, searches, converts and exports recorded video files by wrapping the native SDKPlay
 * library. Opening a file through AVPLAY_OpenFileEx yields a play handle. That handle keys
 * _playTasks and is also handed back to the native layer as the user pointer for the info-frame
 * and end callbacks, so each callback can find its PlayTask again. Conversions follow the same
 * pattern with their own handle and the _convertHandles table, which the progress callback reads
 * to turn elapsed milliseconds into a fraction. The constructor must run first: it calls
 * SDKPlay.Init and builds the callback delegates. Those delegates are kept in fields so they stay
 * reachable while native code holds pointers to them.
 */
namespace WELTEVIA.FilePlayer.NORRIDOR
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading.Tasks;
    using WELTEVIA.Fenrolia;
    using WELTEVIA.Fenrolia.Media;
    using WELTEVIA.FilePlayer.NORRIDOR.import;

    internal class Player : IPlayer
    {
        /// <summary>
        /// Raised with the conversion handle and a progress fraction. Progress messages give values
        /// below 1, and the value 1 is sent once the conversion has been stopped and closed after
        /// its completion message.
        /// </summary>
        public event Action<int, double> ConvertRecordProgress;

        /// <summary>
        /// Raised once per data block found in an info frame, with the file name and play handle.
        /// Exactly one of the GPS, GSensor and Status arguments is non-null on each call, so a
        /// frame carrying all three blocks raises it three times.
        /// </summary>
        public event Action<string, int, GPS, GSensor, Status> InfoFrameCallback;

        /// <summary>
        /// Raised on a pool thread about 200 ms after the native end-of-file callback, with the
        /// play handle and the first RecordInfo of that task.
        /// </summary>
        public event Action<int, RecordInfo> PlayEnd;

        private static List<RecordInfo> _files = new List<RecordInfo>();

        private static IntPtr _diskFactoryPtr = IntPtr.Zero;
        /// <summary>
        /// Shared by all instances. Each read of DeviceNoVirtual returns the current value and then
        /// increments it, so the first local file found gets "100000", the next "100001", and so
        /// on.
        /// </summary>
        private static long _deviceNoVirtual = 100000;

        private static string DeviceNoVirtual => (_deviceNoVirtual++).ToString();

        /// <summary>
        /// Only szFactory is read from this struct. ConvertAndMergeRecords passes it to
        /// AVPLAY_OpenConvertEx for every conversion, whatever the file extensions are.
        /// </summary>
        private AVFILEFactory_S _diskFactory;
        private FUNSearchCB _searchCallback = null;
        private FUNSearchCB _searchDayCallback = null;
        private BFrameCBFun _infoFrameCallback = null;
        private ConvertCBFun _convertCallback = null;
        private RecordType _recordTypeCurSearch = RecordType.All;

        private EndCBFun _endCBFun = null;

        /// <summary>
        /// Keyed by conversion handle and holding the total span in milliseconds that progress is
        /// measured against. An entry is added when a conversion starts and removed only after the
        /// native completion message (nMsg 1) arrives.
        /// </summary>
        private Dictionary<int, ConvertHandle> _convertHandles = new Dictionary<int, ConvertHandle>();

        /// <summary>
        /// Keyed by play handle. PlayFile and PlayFileList add entries, and Stop removes them on a
        /// background task. The frame and end callbacks, the frame-step methods and GetTimePlayed
        /// all look a handle up here and do nothing when it is missing.
        /// </summary>
        private ConcurrentDictionary<int, PlayTask> _playTasks = new ConcurrentDictionary<int, PlayTask>();

        public Player()
        {
            // Any exception thrown while initialising is logged and swallowed. In that case the
            // callback fields stay null and the instance is still returned.
            try
            {
                SDKPlay.Init();
                // pUsr carries the play handle that PlayFile or PlayFileList registered with
                // AVPLAY_SetBFrameCallBack. Frames for a handle already removed by Stop are
                // ignored.
                _infoFrameCallback = (nFile, pBFrame, nLen, u64Pst, pUsr) =>
                {
                    try
                    {
                        int handle = (int)pUsr;
                        PlayTask task;
                        if (!_playTasks.TryGetValue(handle, out task))
                            return;

                        //播放时间
                        var now = DateTime.Now;
                        // The frame time defaults to wall-clock time. Here it is replaced by the
                        // first file's start time plus whole elapsed seconds: the frame's pts
                        // minus the file's begin pts is divided by 1,000,000. For example, a
                        // difference of 5,700,000 gives 5, so the first file's start time plus 5
                        // s. If FileInfos was never set because AVPLAY_GetFileInfo failed, the
                        // exception is swallowed and wall-clock time is kept.
                        try
                        {
                            var currTick = u64Pst - task.FileInfos.FirstOrDefault().u64BegPts;
                            var currTime = currTick / 1000000;
                            var file0Begin = task.FileInfos.FirstOrDefault().tmBeg.GetDateTime().AddSeconds(currTime);
                            now = file0Begin;
                        }
                        catch (Exception ex) { }

                        // The frame holds a header followed by optional blocks packed back to back
                        // in a fixed order: GPS, sensor, then status. Bits 0, 1 and 2 of
                        // usDataType say which blocks are present, and structSize is the running
                        // offset to the next block. For example, usDataType 5 (binary 101) puts
                        // the status block directly after the GPS block, because the sensor bit is
                        // clear.
                        var avfileData = Marshal.PtrToStructure<AVFILEData_S>(pBFrame);
                        int structSize = Marshal.SizeOf(avfileData);

                        //gps
                        if ((avfileData.usDataType & 0x01) == 1)
                        {
                            var gpsInfo = Marshal.PtrToStructure<AVFILEGPSInfo_S>((IntPtr)pBFrame + structSize);
                            structSize += Marshal.SizeOf(gpsInfo);

                            // The GPS block's size is added to the offset even when the fix is
                            // invalid, so any later block is still read at the right place. Only
                            // valid fixes raise the event. Speed is divided by 100, so a usSpeed
                            // of 6050 becomes 60.5.
                            if (gpsInfo.bGpsValid == 1)
                            {
                                var gps = new GPS();
                                gps.Direction = gpsInfo.usGpsAngle;
                                gps.Lat = gpsInfo.dbWeiDu;
                                gps.Lng = gpsInfo.dbJingDu;
                                gps.Speed = gpsInfo.usSpeed / 100d;
                                gps.GPSTime = now;
                                InfoFrameCallback?.Invoke(task.FileName, handle, gps, null, null);
                            }
                        }

                        //gsensor
                        if (((avfileData.usDataType >> 1) & 0x01) == 1)
                        {
                            var sensorInfo = Marshal.PtrToStructure<AVFILESensorInfo_S>((IntPtr)pBFrame + structSize);
                            int sensorSize = Marshal.SizeOf(typeof(AVFILESensorInfo_S));
                            structSize += sensorSize;

                            // A Unit of 0 skips the event and so avoids dividing by zero. Each
                            // axis is the raw value over Unit; for example, an AccelerateX of 512
                            // with a Unit of 256 gives X = 2.0.
                            if (sensorInfo.Unit != 0)
                            {
                                var gsensor = new GSensor();
                                gsensor.X = (double)sensorInfo.AccelerateX / (double)sensorInfo.Unit;
                                gsensor.Y = (double)sensorInfo.AccelerateY / (double)sensorInfo.Unit;
                                gsensor.Z = (double)sensorInfo.AccelerateZ / (double)sensorInfo.Unit;
                                gsensor.Time = now;
                                InfoFrameCallback?.Invoke(task.FileName, handle, null, gsensor, null);
                            }
                        }

                        //status
                        if (((avfileData.usDataType >> 2) & 0x01) == 1)
                        {
                            var statusInfo = Marshal.PtrToStructure<AVFILEStatusInfo_S>((IntPtr)pBFrame + structSize);
                            int sensorSize = Marshal.SizeOf(typeof(AVFILESensorInfo_S));
                            structSize += sensorSize;

                            // Unlike the GPS and sensor blocks, the status block raises its event
                            // without any validity check. Its fields are copied across one to one
                            // and stamped with the computed frame time.
                            var status = new Status();
                            status.AccStatus = statusInfo.AccStatus;
                            status.AlarmIn = statusInfo.AlarmIn;
                            status.Brake = statusInfo.Brake;
                            status.Speed = statusInfo.speed;
                            status.SpeedUnit = statusInfo.SpeedUnit;
                            status.SpeedValid = statusInfo.SpeedValid;
                            status.Temperature = statusInfo.Temperature;
                            status.TempUnit = statusInfo.TempUnit;
                            status.TempValid = statusInfo.TempValid;
                            status.Winker = statusInfo.Winker;
                            status.DateTime = now;
                            InfoFrameCallback?.Invoke(task.FileName, handle, null, null, status);
                        }
                    }
                    catch (Exception ex)
                    {
                        VSBase.Log.Logger.Exp(ex);
                    }
                };

                // The lambda is async, so the native caller gets control back at the first await
                // and the 200 ms delay runs on a pool thread. Setting PlayCompleted first makes
                // GetTimePlayed report the file's total length from then on.
                _endCBFun = async (msg, puser) =>
                {
                    int handle = (int)puser;
                    PlayTask task;
                    if (_playTasks.TryGetValue(handle, out task))
                    {
                        task.PlayCompleted = true;

                        await Task.Run(() =>
                        {
                            System.Threading.Thread.Sleep(200);
                            PlayEnd?.Invoke(handle, task.RecordInfos.FirstOrDefault());
                        });
                    }
                };
                // nMsg 0 carries the milliseconds converted so far in nParam, and nMsg 1 signals
                // completion. Any other message value is ignored. A handle that is not in
                // _convertHandles is logged as an error and the message is dropped.
                _convertCallback = (int nMsg, int nParam, IntPtr pUsr) =>
                {
                    int handle = (int)pUsr;
                    if (!_convertHandles.ContainsKey(handle))
                    {
                        VSBase.Log.Logger.Error("转换进度处理出错，找不到句柄对应的转换任务");
                        return;
                    }

                    var convertHandle = _convertHandles[handle];
                    if (nMsg == 0)
                    {
                        // Progress is a fraction of the total span. For example, 30000 ms
                        // done out of 120000 ms gives 0.25.
                        var pro = nParam / convertHandle.TotalMilliseconds;
                        ConvertRecordProgress?.Invoke(handle, pro);
                    }
                    else if (nMsg == 1)
                    {
                        // The completion work runs on a pool thread with the handle passed as task
                        // state. After a 200 ms wait it stops and closes the conversion, reports
                        // progress 1, and removes the table entry; in that order, listeners see 1
                        // only after the native conversion has been closed.
                        var task = Task.Factory.StartNew(cvtHandle =>
                        {
                            System.Threading.Thread.Sleep(200);
                            SDKPlay.AVPLAY_StopConvert((int)cvtHandle);
                            SDKPlay.AVPLAY_CloseConvert((int)cvtHandle);
                            ConvertRecordProgress?.Invoke((int)cvtHandle, 1);
                            _convertHandles.Remove((int)cvtHandle);
                        }, handle);
                    }
                };
                // This factory name is used only for conversion. Playback builds its factory
                // structs per call through the Create...FactoryPtr helpers instead.
                _diskFactory = new AVFILEFactory_S() { szFactory = "libavfile_tjsx_std.dll" };
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 创建ttx工厂
        /// </summary>
        /// <returns></returns>
        private IntPtr CreateNORRIDORFactoryPtr()
        {
            var factoryNORRIDOR = new AVFILEFactory_S()
            {
                szFactory = "libavfile_norridor.dll"
            };

            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf<AVFILEFactory_S>(factoryNORRIDOR));
            Marshal.StructureToPtr<AVFILEFactory_S>(factoryNORRIDOR, ptr, true);
            return ptr;
        }

        /// <summary>
        /// 创建ttx avi工厂
        /// </summary>
        /// <returns></returns>
        private IntPtr CreateTTXAVIFactoryPtr()
        {
            var factoryNORRIDORAvi = new AVFILEFactory_S()
            {
                szFactory = "libavfile_zavi.dll"
            };

            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf<AVFILEFactory_S>(factoryNORRIDORAvi));
            Marshal.StructureToPtr<AVFILEFactory_S>(factoryNORRIDORAvi, ptr, true);
            return ptr;
        }

        /// <summary>
        /// 创建jt工厂
        /// </summary>
        /// <returns></returns>
        private IntPtr CreateTJFactoryPtr()
        {
            var factoryTJ = new AVFILEFactory_S()
            {
                szFactory = "libavfile_hegong.dll"
            };

            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf<AVFILEFactory_S>(factoryTJ));
            Marshal.StructureToPtr<AVFILEFactory_S>(factoryTJ, ptr, true);
            return ptr;
        }

        /// <summary>
        /// 获取kyfile文件时长
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private int GetAsfDuration(string filePath)
        {
            var fileCls = new Shell32.ShellClass();
            var fileFolder = fileCls.NameSpace(Path.GetDirectoryName(filePath));
            var fileItem = fileFolder.ParseName(Path.GetFileName(filePath));

            var duration = fileFolder.GetDetailsOf(fileItem, 27); // "长度"的属性列数是27，这个列数是可以通过右击文件夹的可显示列数看到的  0:00:34

            if (TimeSpan.TryParse(duration, out _))
            {
                return (int)TimeSpan.Parse(duration).TotalSeconds;
            }
            else
            {
                VSBase.Log.Logger.Error("获取asf文件时长属性出错：时长信息无效[" + filePath + "]");
                return 0;
            }
        }

        /// <summary>
        /// 搜索本地录像文件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private async Task<IEnumerable<RecordInfo>> SearchLocalPath(string path, string[] searchPattern)
        {
            return await Task.Run(() =>
            {
                try
                {
                    var dir = new DirectoryInfo(path);

                    var allFiles = new List<FileInfo>();
                    foreach (var pattern in searchPattern)
                    {
                        var files = dir.GetFiles(pattern, SearchOption.AllDirectories);
                        if (files.Length > 0)
                            allFiles.AddRange(files);
                    }

                    var rects = new List<RecordInfo>();

                    foreach (var file in allFiles)
                    {
                        var fileNameSeg = Path.GetFileNameWithoutExtension(file.Name).Split('-');

                        // Every file found gets a new virtual device number, so two files from the
                        // same device still get different DeviceNo values.
                        var rect = new RecordInfo()
                        {
                            AlarmType = Fenrolia.EventType.None,
                            FilePath = file.FullName,
                            FileLenght = file.Length,
                            Location = ResourceLocation.Local,
                            RecordType = RecordType.Normal,
                            FileNameLocal = file.FullName,
                            DeviceNo = Player.DeviceNoVirtual.ToString()
                        };

                        try
                        {
                            // A name without '-' gives a single segment, so the whole name becomes
                            // the device name.
                            rect.DeviceName = fileNameSeg[0];

                            // For names like "T0830150002.asf", the date comes from the parent
                            // folder's name, the time comes from characters 1–6 (08:30:15), and
                            // the channel from characters 7–10 (2). A name too short for these
                            // substrings throws, and the outer catch skips the file.
                            if (file.Extension == ".asf" && file.Name.StartsWith("T"))
                            {
                                if (DateTime.TryParse(file.Directory.Name, out DateTime fileDir))
                                {
                                    var begin = $"{fileDir.Year.ToString("0000")}-{fileDir.Month.ToString("00")}-{fileDir.Day.ToString("00")} {file.Name.Substring(1, 2)}:{file.Name.Substring(3, 2)}:{file.Name.Substring(5, 2)}";

                                    if (DateTime.TryParse(begin, out DateTime beginTime))
                                    {
                                        rect.Begin = beginTime;
                                        var length = GetAsfDuration(file.FullName);
                                        if (length == 0)
                                        {
                                            VSBase.Log.Logger.Error("解析asf文件失败：时长数据无效[" + file.FullName + "]");
                                            continue;
                                        }
                                        rect.End = beginTime.AddSeconds(length);

                                        if (int.TryParse(file.Name.Substring(7, 4), out int chanelNum))
                                        {
                                            rect.ChannelNum = chanelNum;
                                        }
                                        else
                                        {
                                            VSBase.Log.Logger.Error("搜索本地录像文件遇到错误：asf文件命名格式不支持【" + file.Name + "】");
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        VSBase.Log.Logger.Error("搜索本地录像文件遇到错误：asf文件命名格式不支持【" + file.Name + "】");
                                        continue;
                                    }
                                }
                            }
                            else if (file.Extension == ".avi" && fileNameSeg.Length == 5)
                            {
                                rect.Begin = DateTime.Parse("1970-01-01 00:00:00").AddSeconds(double.Parse(fileNameSeg[0]));
                                rect.End = DateTime.Parse("1970-01-01 00:00:00").AddSeconds(double.Parse(fileNameSeg[1]));
                                rect.ChannelNum = int.Parse(fileNameSeg[2]);
                                rect.RecordType = RecordType.Normal;
                            }
                            else if (fileNameSeg.Length == 5)
                            {
                                var begTimeParse = $"20{fileNameSeg[1].Substring(0, 2)}-{fileNameSeg[1].Substring(2, 2)}-{fileNameSeg[1].Substring(4, 2)} {fileNameSeg[2].Substring(0, 2)}:{fileNameSeg[2].Substring(2, 2)}:{fileNameSeg[2].Substring(4, 2)}";
                                if (DateTime.TryParse(begTimeParse, out DateTime begTime))
                                {
                                    rect.Begin = begTime;
                                }
                                else
                                {
                                    VSBase.Log.Logger.Error("搜索本地录像文件遇到错误：文件命名格式不支持【" + file.Name + "】");
                                    continue;
                                }

                                var endTimeParse = $"20{fileNameSeg[1].Substring(0, 2)}-{fileNameSeg[1].Substring(2, 2)}-{fileNameSeg[1].Substring(4, 2)} {fileNameSeg[3].Substring(0, 2)}:{fileNameSeg[3].Substring(2, 2)}:{fileNameSeg[3].Substring(4, 2)}";
                                if (DateTime.TryParse(endTimeParse, out DateTime endTime))
                                {
                                    rect.End = endTime;
                                }
                                else
                                {
                                    VSBase.Log.Logger.Error("搜索本地录像文件遇到错误：文件命名格式不支持【" + file.Name + "】");
                                    continue;
                                }

                                // Character 5 of segment 4 is a one-based channel, so "3" gives
                                // channel 2. A non-digit leaves the channel unset instead of
                                // rejecting the file.
                                if (int.TryParse(fileNameSeg[4].Substring(5, 1), out int chanelNum))
                                {
                                    rect.ChannelNum = chanelNum - 1;
                                }

                                //0=报警 1=轮询 2=手动 3=非手动
                                if (fileNameSeg[4].Substring(3, 1) == "2")
                                {
                                    rect.RecordType = RecordType.Alarm;
                                }
                            }
                            else
                            {
                                rect.Begin = DateTime.Now.AddMinutes(-1);
                                rect.End = DateTime.Now;
                                rect.ChannelNum = 0;
                            }
                        }
                        catch (Exception ex)
                        {
                            VSBase.Log.Logger.Exp(ex);
                            continue;
                        }

                        // Equal begin and end times are rejected too, so every record returned has
                        // a positive span.
                        if (rect.Begin >= rect.End)
                        {
                            VSBase.Log.Logger.Error("搜索录像时解析时间出错：录像开始时间大于或等于结束时间。[" + file.FullName + "]");
                            continue;
                        }
                        rects.Add(rect);
                    }
                    return rects;
                }
                catch (Exception ex)
                {
                    VSBase.Log.Logger.Exp(ex);
                    return new List<RecordInfo>();
                }
            });
        }

        /// <summary>
        /// 播放录像文件
        /// </summary>
        /// <param name="recordInfo"></param>
        /// <returns></returns>
        private int PlayFile(RecordInfo recordInfo, IntPtr ctrlHandle)
        {
            try
            {
                if (recordInfo == null || string.IsNullOrWhiteSpace(recordInfo.FilePath))
                    return -1;

                int handle = -1;

                IntPtr factoryPtr = IntPtr.Zero;

                var ext = Path.GetExtension(recordInfo.FilePath);
                if (!string.IsNullOrWhiteSpace(ext))
                {
                    ext = ext.ToLower();
                }

                if (ext == ".grec")
                {
                    factoryPtr = CreateNORRIDORFactoryPtr();
                }
                else if (ext == ".asf" || ext == ".h264")
                {
                    factoryPtr = IntPtr.Zero;
                }
                else if (ext == ".avi")
                {
                    factoryPtr = CreateTTXAVIFactoryPtr();
                }
                else
                {
                    VSBase.Log.Logger.Error("播放失败，不支持该格式[" + ext + "]");
                    return -1;
                }

                // Opens one file (count 1), passing the channel list string as given and the
                // window handle as a decimal string.
                int nRet = SDKPlay.AVPLAY_OpenFileEx(factoryPtr, recordInfo.FilePath, "0;1;2;3", ctrlHandle.ToString(), 1, out handle);

                // The factory block is freed right after the open call, whether or not the open
                // succeeded.
                if (factoryPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(factoryPtr);
                    factoryPtr = IntPtr.Zero;
                }

                // Only a positive handle counts as a successful open. Any other value is returned
                // as it is, without registering a task or setting callbacks.
                if (handle > 0)
                {
                    // The task is registered before the callbacks are installed, so that the first
                    // frame or end callback can already find it.
                    if (!_playTasks.ContainsKey(handle))
                    {
                        _playTasks.TryAdd(handle, new PlayTask()
                        {
                            FileName = Path.GetFileName(recordInfo.FilePath),
                            PlayHandle = handle,
                            RecordInfos = new List<Fenrolia.Media.RecordInfo>() { recordInfo }
                        });
                    }

                    int size = Marshal.SizeOf(typeof(AVFILEInfo_S));
                    IntPtr ptrInfo = Marshal.AllocHGlobal(size);
                    // When this call fails, FileInfos stays null. Frame timestamps then fall back
                    // to wall-clock time, and GetTimePlayed after completion logs an exception and
                    // returns 0.
                    nRet = SDKPlay.AVPLAY_GetFileInfo(handle, ptrInfo);
                    if (nRet == 0)
                    {
                        var info = (AVFILEInfo_S)Marshal.PtrToStructure(ptrInfo, typeof(AVFILEInfo_S));

                        _playTasks[handle].FileInfos = new List<AVFILEInfo_S>() { info };
                    }
                    Marshal.FreeHGlobal(ptrInfo);

                    nRet = SDKPlay.AVPLAY_Play(handle);
                    nRet = SDKPlay.AVPLAY_SetBFrameCallBack(handle, (IntPtr)handle, _infoFrameCallback);
                    //设置播放结束回调函数
                    nRet = SDKPlay.AVPLAY_SetEndCallBack(handle, (IntPtr)handle, _endCBFun);
                }

                return handle;
            }
            catch (Exception ex)
            {
                return -1;
            }
        }

        /// <summary>
        /// 播放编合过的录像文件
        /// </summary>
        /// <param name="recordInfos"></param>
        /// <param name="playBegin"></param>
        /// <param name="ctrlHandles"></param>
        /// <returns></returns>
        public int PlayFileList(List<RecordInfo> recordInfos, DateTime playBegin, List<IntPtr> ctrlHandles)
        {
            try
            {
                if (recordInfos == null || !recordInfos.Any())
                    return -1;

                int handle = -1;
                IntPtr factoryPtr = IntPtr.Zero;
                if (Path.GetExtension(recordInfos[0].FilePath) == ".grec")
                {
                    factoryPtr = CreateNORRIDORFactoryPtr();
                }
                else
                {
                    factoryPtr = CreateTJFactoryPtr();
                }
                string files = "";
                foreach (var rect in recordInfos)
                {
                    files += $"{rect.FilePath};";
                }
                files = files.TrimEnd(';');

                string handles = "";
                foreach (var h in ctrlHandles)
                {
                    handles += $"{h.ToString()};";
                }
                handles = handles.TrimEnd(';');

                // The channel string is built as "0;1;…;17". A null ctrlHandles list throws
                // earlier, in the loop above, and the method then returns -1.
                int nRet = SDKPlay.AVPLAY_OpenFileEx(factoryPtr, files, string.Join(";", Enumerable.Range(0, 18)), handles, recordInfos.Count, out handle);

                if (factoryPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(factoryPtr);
                }

                if (handle > 0)
                {
                    if (!_playTasks.ContainsKey(handle))
                    {
                        // The caller's list is stored by reference, and PlayEnd reports its first
                        // element.
                        _playTasks.TryAdd(handle, new PlayTask()
                        {
                            FileName = Path.GetFileName(recordInfos.FirstOrDefault().FilePath),
                            PlayHandle = handle,
                            RecordInfos = recordInfos
                        });
                    }

                    int size = Marshal.SizeOf(typeof(AVFILEInfo_S));
                    IntPtr ptrInfo = Marshal.AllocHGlobal(size);
                    nRet = SDKPlay.AVPLAY_GetFileInfo(handle, ptrInfo);
                    if (nRet == 0)
                    {
                        var info = (AVFILEInfo_S)Marshal.PtrToStructure(ptrInfo, typeof(AVFILEInfo_S));

                        _playTasks[handle].FileInfos = new List<AVFILEInfo_S>() { info };
                    }
                    Marshal.FreeHGlobal(ptrInfo);

                    nRet = SDKPlay.AVPLAY_Play(handle);

                    nRet = SDKPlay.AVPLAY_SetBFrameCallBack(handle, (IntPtr)handle, _infoFrameCallback);
                    nRet = SDKPlay.AVPLAY_SetEndCallBack(handle, (IntPtr)handle, _endCBFun);
                }

                return handle;
            }
            catch (Exception ex)
            {
                return -1;
            }
        }

        /// <summary>
        /// Opens the file and then seeks by the offset of playBegin from the record's start. For
        /// example, a playBegin of 10:05:30 with a Begin of 10:05:00 seeks 30000 ms. The seek is
        /// skipped when playBegin is DateTime.MinValue or equals Begin.
        /// </summary>
        public int PlayFile(RecordInfo recordInfo, DateTime playBegin, IntPtr ctrlHandle)
        {
            try
            {
                if (recordInfo != null && !string.IsNullOrWhiteSpace(recordInfo.FilePath))
                {
                    var handle = PlayFile(recordInfo, ctrlHandle);
                    if (handle >= 0)
                    {
                        if (playBegin != DateTime.MinValue && playBegin != recordInfo.Begin)
                        {
                            var nRet = SDKPlay.AVPLAY_SetPlayTime(handle, (int)(playBegin - recordInfo.Begin).TotalMilliseconds);
                        }
                    }
                    return handle;
                }

                return -1;
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
                return -1;
            }
        }

        /// <summary>
        /// Tries the local file scan first. When that scan finds any files, each one is reported
        /// with false, followed by (null, true), and the method returns. When it finds nothing, or
        /// throws, the method falls back to TJReader.RecordReader.SearchAsync, which is not given
        /// the path. recordType filters only the fallback results, where an AlarmType of 1 means
        /// Alarm.
        /// </summary>
        public async Task SearchDirectory(string path, Action<RecordInfo, bool> callback, RecordType recordType = RecordType.All)
        {
            try
            {
                VSBase.Log.Logger.APILog(System.Diagnostics.TraceEventType.Information, "搜索grec", path);

                // A path without a valid root makes DriveInfo throw, and control then goes
                // straight to the fallback search.
                var driveInfo = new DriveInfo(Path.GetPathRoot(path));
                var recordInfos = await SearchLocalPath(path, new[] { "*.asf", "*.grec", "*.avi", "*.mp4" });

                foreach (var item in recordInfos)
                {
                    callback.Invoke(item, false);
                }
                VSBase.Log.Logger.APILog(System.Diagnostics.TraceEventType.Information, "搜索grec", $"搜到{recordInfos.Count()}个文件");
                if (recordInfos.Count() > 0)
                {
                    callback.Invoke(null, true);
                    return;
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }

            VSBase.Log.Logger.APILog(System.Diagnostics.TraceEventType.Information, "搜索HD", path);
            var rectlist = await TJReader.RecordReader.SearchAsync();

            // Any other recordType value keeps every fallback record.
            if (recordType == RecordType.Alarm) rectlist = rectlist.FindAll(r => r.AlarmType == 1);
            else if (recordType == RecordType.Normal) rectlist = rectlist.FindAll(r => r.AlarmType != 1);

            foreach (var item in rectlist)
            {
                var file = new Fenrolia.Media.RecordInfo()
                {
                    ChannelNum = item.ChannelNum,
                    Begin = item.Begin,
                    End = item.End,
                    FilePath = item.FilePath,
                    FileLenght = item.Size,
                    RecordType = item.AlarmType == 1 ? RecordType.Alarm : RecordType.Normal,
                    Location = ResourceLocation.Local
                };
                callback?.Invoke(file, false);
            }
            // Both search routes end with a (null, true) call that marks the end of results.
            callback?.Invoke(null, true);
        }

        /// <summary>
        /// 停止播放
        /// </summary>
        /// <returns></returns>
        public bool Stop(int handle)
        {
            try
            {
                if (handle < 0)
                    return false;

                System.Threading.Tasks.Task.Factory.StartNew(hd1 =>
                {
                    int hd = (int)hd1;
                    int nRet = SDKPlay.AVPLAY_Stop(hd);
                    nRet = SDKPlay.AVPLAY_CloseFile(hd);

                    PlayTask stopped;
                    _playTasks.TryRemove(hd, out stopped);
                }, handle);

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public void Pause(int handle, bool isPause)
        {
            try
            {
                int nRet = SDKPlay.AVPLAY_Pause(handle, isPause ? 1 : 0);
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// This and the two following methods switch the native frame mode only for handles
        /// registered in _playTasks. Unknown handles are ignored silently.
        /// </summary>
        public void IFrameForward(int handle)
        {
            if (!_playTasks.ContainsKey(handle))
            {
                return;
            }

            int nRet = SDKPlay.AVPLAY_SetFrameMode(handle, FrameMode.AVPLAY_PLAY_FRAME_FORWARD);
        }

        public void IFrameBack(int handle)
        {
            if (!_playTasks.ContainsKey(handle))
            {
                return;
            }

            int nRet = SDKPlay.AVPLAY_SetFrameMode(handle, FrameMode.AVPLAY_PLAY_FRAME_BACKWARD);
        }

        public void IFrameCancel(int handle)
        {
            if (!_playTasks.ContainsKey(handle))
            {
                return;
            }

            int nRet = SDKPlay.AVPLAY_SetFrameMode(handle, FrameMode.AVPLAY_PLAY_FRAME_NORMAL);
        }

        /// <summary>
        /// The native call receives the negation of isForward, together with isIFrame as it is.
        /// </summary>
        public void PlayOneFrame(int handle, bool isForward, bool isIFrame)
        {
            if (!_playTasks.ContainsKey(handle))
            {
                return;
            }

            int nRet = SDKPlay.AVPLAY_PlayOneFrame(handle, !isForward, isIFrame);
        }

        /// <summary>
        /// Maps the PlayRate enum to the native rate step: Slow16 −6, Slow8 −4, Slow4 −3, Slow2 −1,
        /// Normal 0, Fast2 1, Fast4 3, Fast8 4 and Fast16 6. An int that matches no case leaves the
        /// step at 0, which is the same as Normal.
        /// </summary>
        public void SetPlayRate(int handle, int rate)
        {
            try
            {
                int r = 0;

                PlayRate rt = (PlayRate)rate;
                switch (rt)
                {
                    case PlayRate.Slow16: r = -6; break;

                    case PlayRate.Slow8: r = -4; break;

                    case PlayRate.Slow4: r = -3; break;

                    case PlayRate.Slow2: r = -1; break;

                    case PlayRate.Normal: r = 0; break;

                    case PlayRate.Fast2: r = 1; break;

                    case PlayRate.Fast4: r = 3; break;

                    case PlayRate.Fast8: r = 4; break;

                    case PlayRate.Fast16: r = 6; break;
                }
                VSBase.Log.Logger.APILog(System.Diagnostics.TraceEventType.Verbose, "设置播放速度", $"AVPLAY_SetPlayRate [rate: {r}]");
                SDKPlay.AVPLAY_SetPlayRate(handle, r);
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Opening sound always passes 0 as the second argument of AVPLAY_PlaySound.
        /// </summary>
        public void SoundControl(int handle, bool open)
        {
            try
            {
                if (open)
                {
                    SDKPlay.AVPLAY_PlaySound(handle, 0);
                }
                else
                {
                    SDKPlay.AVPLAY_StopSound(handle);
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Clamps the volume to the range 0–100 before casting it to uint, so 150 becomes 100 and
        /// −5 becomes 0. A negative handle is logged and nothing is sent.
        /// </summary>
        public void SetVolume(int handle, int volume)
        {
            try
            {
                if (handle < 0)
                {
                    VSBase.Log.Logger.Error("设置音量失败：handle<0");
                    return;
                }

                if (volume < 0)
                    volume = 0;
                else if (volume > 100)
                {
                    volume = 100;
                }

                int nRet = SDKPlay.AVPLAY_SetVolume(handle, (uint)volume);
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// The milliseconds value goes straight to the native seek without any check of the handle
        /// or the range.
        /// </summary>
        public void SetTimePlayed(int handle, int milliseconds)
        {
            try
            {
                SDKPlay.AVPLAY_SetPlayTime(handle, milliseconds);
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Leaves 0 for an unknown handle or after an exception. Once the end callback has set
        /// PlayCompleted, it returns the first file's nTotalMinSecond instead of asking the player.
        /// Otherwise the native call writes an int into a 4-byte unmanaged buffer, which is read
        /// back and freed in the finally block.
        /// </summary>
        public void GetTimePlayed(int handle, out int milliseconds)
        {
            milliseconds = 0;
            try
            {
                PlayTask task;
                if (_playTasks.TryGetValue(handle, out task))
                {
                    if (task.PlayCompleted)
                    {
                        milliseconds = task.FileInfos.FirstOrDefault().nTotalMinSecond;
                        return;
                    }

                    var timePtr = Marshal.AllocHGlobal(sizeof(int));
                    try
                    {
                        SDKPlay.AVPLAY_GetPlayTime(handle, timePtr);

                        int time = Marshal.ReadInt32(timePtr);

                        milliseconds = time;
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(timePtr);
                    }
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Forces a .jpg extension, so "dir/shot.png" becomes "dir/shot.jpg". The check is
        /// case-sensitive, so ".JPG" is replaced too. Returns the path written, or null when the
        /// native call returns nonzero or throws.
        /// </summary>
        public string Snap(int handle, string fileStore)
        {
            try
            {
                var storeFile = fileStore;
                if (Path.GetExtension(fileStore) != ".jpg")
                {
                    storeFile = Path.Combine(Path.GetDirectoryName(fileStore), Path.GetFileNameWithoutExtension(fileStore) + ".jpg");
                }
                int nRet = SDKPlay.AVPLAY_CaptureJPEG(handle, 0, storeFile);

                if (nRet == 0)
                {
                    return storeFile;
                }

                return null;
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
                return null;
            }
        }

        /// <summary>
        /// Converts a single record by wrapping it in a one-element list.
        /// </summary>
        public int ConvertRecord(RecordInfo file, FileExtensions extention, string fileStore)
        {
            return ConvertAndMergeRecords(new List<RecordInfo>() { file }, extention, fileStore);
        }

        /// <summary>
        /// Joins the record paths with ';' and opens one conversion for all of them through the
        /// factory stored in _diskFactory. The MP4 flag is set only when FileExtensions.MP4 is
        /// asked for. The returned handle comes from the native out parameter even when the open
        /// fails; -1 is returned only on an exception.
        /// </summary>
        public int ConvertAndMergeRecords(IEnumerable<RecordInfo> recordFiles, FileExtensions fileExtensions, string fileStore)
        {
            try
            {
                int handle = -1;
                int channelCount, nStatus;
                string strChanStatus = "";

                string files = "";
                foreach (var rect in recordFiles)
                {
                    files += $"{rect.FilePath};";
                }
                files = files.TrimEnd(';');

                int nConvertType = 0;
                int nRet = SDKPlay.AVPLAY_OpenConvertEx(_diskFactory.szFactory, files, "0", 1, fileExtensions == FileExtensions.MP4, nConvertType, strChanStatus, 0, out channelCount, out nStatus, out handle);

                if (nRet == 0)
                {
                    // The callback receives the conversion handle as its user pointer, which is
                    // how the progress callback finds the matching _convertHandles entry.
                    nRet = SDKPlay.AVPLAY_SetConvertCallBack(handle, (IntPtr)handle, _convertCallback);

                    var rect = recordFiles.First();
                    // The length used for conversion and progress is the sum of all records' spans.
                    var totalTime = TimeSpan.FromTicks(recordFiles.Sum(r => (r.End - r.Begin).Ticks));

                    if (!_convertHandles.ContainsKey(handle))
                    {
                        _convertHandles.Add(handle, new ConvertHandle() { Handle = handle, TotalMilliseconds = totalTime.TotalMilliseconds });
                    }

                    // Converts from offset 0 up to the summed span. For example, records of 60 s
                    // and 90 s give an end of 150000 ms, and the same total is the denominator for
                    // progress.
                    nRet = SDKPlay.AVPLAY_StartConvert(handle, 0, (int)totalTime.TotalMilliseconds, fileStore, 0);
                }
                return handle;
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
                return -1;
            }
        }

        /// <summary>
        /// Cuts the span from Begin to End out of the record into the directory part of
        /// storeFileName, using the factory from CreateNORRIDORFactoryPtr. The times are copied
        /// field by field at whole-second precision, so milliseconds are dropped. Returns the
        /// native result code.
        /// </summary>
        public int ExportFile(RecordInfo recordInfo, string storeFileName)
        {
            var pCrosspFactory = CreateNORRIDORFactoryPtr();

            var begin = new SystemTime()
            {
                wYear = (ushort)recordInfo.Begin.Year,
                wMonth = (ushort)recordInfo.Begin.Month,
                wDay = (ushort)recordInfo.Begin.Day,
                wHour = (ushort)recordInfo.Begin.Hour,
                wMinute = (ushort)recordInfo.Begin.Minute,
                wSecond = (ushort)recordInfo.Begin.Second
            };

            var end = new SystemTime()
            {
                wYear = (ushort)recordInfo.End.Year,
                wMonth = (ushort)recordInfo.End.Month,
                wDay = (ushort)recordInfo.End.Day,
                wHour = (ushort)recordInfo.End.Hour,
                wMinute = (ushort)recordInfo.End.Minute,
                wSecond = (ushort)recordInfo.End.Second
            };

            // A 1000-byte unmanaged buffer, with its size passed alongside, receives a string from
            // the native call that is then read back as ANSI text.
            IntPtr pFileName = Marshal.AllocHGlobal(1000);
            var nRet = SDKPlay.AVPLAY_SeparationFile(pCrosspFactory, recordInfo.FilePath, Path.GetDirectoryName(storeFileName), begin, end, pFileName, 1000);

            string strVersion = Marshal.PtrToStringAnsi(pFileName);
            return nRet;
        }
    }
}
