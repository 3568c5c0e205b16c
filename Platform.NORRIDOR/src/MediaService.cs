/*
 * Wraps a native device SDK, reached through SDKImport, as the IMediaService used by the rest of
 * the program. It covers live video, talkback, audio listening, broadcast, remote record search,
 * remote playback, record and file download, snapshots and PTZ, and hands local files to a shared
 * IPlayer. Start methods open an SDK handle and register one of the long-lived callback delegates,
 * passing the handle or a download counter as user data. They then start the operation and record
 * an entry in _tasks or a handle-keyed dictionary. SDK callbacks use that user data to find the
 * entry and then call the caller's callback or publish a Prism event; if the entry is gone they
 * return early. Stop methods remove the entry and close the SDK handle, several of them on a pool
 * thread.
 */
using Microsoft.Practices.ServiceLocation;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Events;
using WELTEVIA.DataCore.Media;
using WELTEVIA.DataCore.Services;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.FilePlayer;
using WELTEVIA.Model;

namespace Platform.NORRIDOR
{
  [MediaServiceProvider(Provider = DeviceBrands.NORRIDOR, Version = DeviceVersions.NORRIDOR)]
  [PartCreationPolicy(CreationPolicy.Shared)]
  partial class MediaService : IMediaService
  {
    /// <summary>
    /// Static, so one file player is shared by every MediaService instance; it is only assigned by
    /// the FilePlayer getter, so PlayControl's frame-step commands that read this field directly
    /// rely on FilePlayer having been read first, as PlayLocalFile does.
    /// </summary>
    static IPlayer RecordFilePlayer;

    /// <summary>
    /// Resolves the Prism event aggregator and builds every native callback delegate once, so the
    /// same delegate objects can be handed to the SDK for every handle opened later.
    /// </summary>
    public MediaService()
    {
      this._eventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();

      // Only the real-decode callback points straight at a method; the others below are lambdas
      // that forward to handlers or do nothing.
      _realDecoderCallback = new SDKImport.FUNRealDecCB(OnRealDecode);

      // Talk, listen, broadcast and playback GPS callbacks are no-ops, but a delegate is still
      // needed because the start methods pass these fields to the SDK.
      _talkMsgCallback = (msg, userData) => { };
      _listenMsgCallback = (msg, userData) => { };
      _broadcastMsgCallback = (msg, userData) => { };
      // The query callbacks receive the search handle as user data, which OnQueryMessage and
      // OnQueryFile use as the key into _queryTasks.
      _queryMsgCallback = (msg, param, userData) => { OnQueryMessage(msg, param, userData); };
      _queryFileCallback = (filePtr, pUsr) => { this.OnQueryFile(filePtr, pUsr); };
      _playbackMsgCallback = (msg, userData) => { OnPlaybackMessage(msg, userData); };
      _playbackDecoderCallback = (y, stride, u, v, uvstd, w, h, stamp, type, pUsr) => OnPlaybackDecode(y, stride, u, v, uvstd, w, h, stamp, type, pUsr);
      _playbackFrameCallback = (frmBuf, frmLen, frmType, frmStamp, pUsr) => { OnPlaybackFrame(frmBuf, frmLen, frmType, frmStamp, pUsr); };
      _playbackGPSCallback = (gpsInfo, timeStamp, pUsr) => { };
      // For download callbacks the user data is the _downloadHandleUser counter, not the SDK
      // handle, so these handlers look tasks up by DownloadHandleUser.
      _playbackDownloadMsgCallback = (msg, userData) => { OnPlaybackDownloadMessage(msg, userData); };
      _downloadMsgCallback = (msg, param, pUsr) => { this.OnDownloadMessage(msg, param, pUsr); };
      _deviceSnapMsgCallback = (msg, pUsr) => OnDeviceSnapMessage(msg, pUsr);
      _deviceSnapDataCallback = (pBuf, nLen, nPos, pUsr) => OnDeviceSnapData(pBuf, nLen, nPos, pUsr);
    }

    /// <summary>
    /// Set once in the constructor; every publish below uses ?. so a null aggregator only silences
    /// events.
    /// </summary>
    IEventAggregator _eventAggregator = null;
    SDKImport.FUNDecUsrDataCB _videoDecoderUsrDataCallback = null;
    SDKImport.FUNRealDataCB _realStreamCallback = null;
    /// <summary>
    /// 解码回调
    /// </summary>
    SDKImport.FUNRealDecCB _realDecoderCallback = null;
    /// <summary>
    /// These delegate fields keep the callbacks referenced for as long as the service lives; a
    /// delegate passed to native code can be collected if nothing managed holds it, and the SDK
    /// would then call freed memory.
    /// </summary>
    SDKImport.FUNRealDecCB _playbackDecoderCallback = null;
    SDKImport.FUNRealMsgCB _talkMsgCallback;
    SDKImport.FUNRealMsgCB _listenMsgCallback;
    SDKImport.FUNRealMsgCB _broadcastMsgCallback;
    SDKImport.FUNFileCB _queryFileCallback;
    SDKImport.FUNMsgCB2 _queryMsgCallback;
    SDKImport.FUNMsgCB2 _downloadMsgCallback;
    /// <summary>
    /// 抓拍消息回调
    /// </summary>
    SDKImport.FUNMsgCB _deviceSnapMsgCallback;
    /// <summary>
    /// 抓拍数据回调
    /// </summary>
    SDKImport.FUNDataCB _deviceSnapDataCallback;
    SDKImport.FUNFrameDataCB _playbackFrameCallback;
    SDKImport.FUNRealMsgCB _playbackMsgCallback;
    SDKImport.FUNGPSInfoCB _playbackGPSCallback;
    SDKImport.FUNRealMsgCB _playbackDownloadMsgCallback;

    /// <summary>
    /// Live, remote playback and download entries share this list: live and playback entries are
    /// found by PlayHandle, downloads by DownloadHandleUser.
    /// </summary>
    List<MediaHandle> _tasks = new List<MediaHandle>();
    /// <summary>
    /// Keyed by the SDK search handle; an entry must exist before the SDK starts sending file and
    /// message callbacks, which are dropped or fail without it.
    /// </summary>
    Dictionary<int, QueryTask> _queryTasks = new Dictionary<int, QueryTask>();
    /// <summary>
    /// Keyed by playback handle; GetTimePlayed reads the begin offset from here, and
    /// OnPlaybackFrame needs the Device for GPS events.
    /// </summary>
    Dictionary<int, PlaybackTask> _playbackTasks = new Dictionary<int, PlaybackTask>();
    /// <summary>
    /// Keyed by snapshot handle; OnDeviceSnapData fills the buffer of an entry and
    /// OnDeviceSnapMessage removes it when the image is complete.
    /// </summary>
    Dictionary<int, DeviceSnapTask> _snapTask = new Dictionary<int, DeviceSnapTask>();

    /// <summary>
    /// 录像下载句柄
    /// </summary>
    int _downloadHandleUser = 1;

    /// <summary>
    /// Reads the SDK's current session string for talkback; the buffer is decoded with the system
    /// default code page, NUL padding is trimmed from both ends, and any exception is logged and
    /// turns into an empty string.
    /// </summary>
    private string GetSession()
    {
      try
      {
        byte[] ss = new byte[128];
        // The SDK's return code is not checked; only the buffer contents are used.
        int ret = SDKImport.NetClientAPI.NETCLIENT_GetSession(ss, 128);

        return Encoding.Default.GetString(ss).Trim('\0');
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return "";
      }
    }

    #region IMediaService Members

    public DeviceBrands PluginBrand
    {
      get { return DeviceBrands.NORRIDOR; }
    }

    public DeviceVersions PluginVersion
    {
      get { return DeviceVersions.NORRIDOR; }
    }

    public event VideoDecodingCallback VideoDecoding;
    public event RecordVideoPlayCallback RecordVideoPlay;

    /// <summary>
    /// Lazily creates the shared player on first read; later reads return the same instance.
    /// </summary>
    public IPlayer FilePlayer
    {
      get
      {
        if (RecordFilePlayer == null)
        {
          RecordFilePlayer = Factory.GetPlayer(WELTEVIA.FilePlayer.Provider.NORRIDOR);
        }

        return RecordFilePlayer;
      }
    }
#endregion

    #region 实时视频
    public ErrorCodes Init()
    {
      return ErrorCodes.Success;
    }

    public ErrorCodes UnInit()
    {
      return ErrorCodes.Success;
    }

    /// <summary>
    /// Routes a stop request by play mode; any mode other than the three handled returns Failed.
    /// </summary>
    public ErrorCodes StopPlay(int playHandle, PlayMode pm)
    {
      try
      {
        switch (pm)
        {
          case PlayMode.Live:
            return StopLiveVideo(playHandle);
          case PlayMode.PlaybackRemote:
            return StopPlayback(playHandle);
          // Local playback is stopped through the file player and reported as Success without
          // checking its result.
          case PlayMode.PlayLocalFile:
            if (FilePlayer != null) FilePlayer.Stop(playHandle);
            return ErrorCodes.Success;
        }
        return ErrorCodes.Failed;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }
    }

    /// <summary>
    /// Convenience overload that starts live video in Smooth stream mode.
    /// </summary>
    public ErrorCodes StartLiveVideo(out int playHandle, VideoChannel cam, IntPtr ctrlHandle, BitStreamTypes streamType = BitStreamTypes.Sub)
    {
      return StartLiveVideo(out playHandle, cam, ctrlHandle, VideoStreamMode.Smooth, streamType);
    }

    /// <summary>
    /// Opens a real-play handle, attaches the data callback, starts rendering, then sets the stream
    /// mode; success is decided only by the handle being positive, not by the return codes of these
    /// calls.
    /// </summary>
    public ErrorCodes StartLiveVideo(out int playHandle, VideoChannel cam, IntPtr ctrlHandle, VideoStreamMode streamMode, BitStreamTypes streamType = BitStreamTypes.Sub)
    {
      playHandle = -1;

      try
      {
        //播放实时视频
        if (_videoDecoderUsrDataCallback == null)
        {
          _videoDecoderUsrDataCallback = (IntPtr pUsrData, int nDataLen, int nDataType, IntPtr pUsr) =>
          {
          };
        }


        // Any stream type other than Main, including the default Sub, maps to the SDK's sub
        // stream.
        SDKImport.StreamTypes type = SDKImport.StreamTypes.Sub;
        if (streamType == BitStreamTypes.Main)
        {
          type = SDKImport.StreamTypes.Main;
        }

        int playhandel = 0;
        // The play handle is returned through the ref argument; the function's own return value is
        // ignored.
        SDKImport.NetMediaAPI.NETMEDIA_OpenRealPlay(cam.DVR.DeviceNo, cam.Number, type, 0, false, ref playhandel);
        // The play handle itself is passed as user data, so data callbacks can tell streams apart.
        SDKImport.NetMediaAPI.NETMEDIA_SetRealDataCallBackEx(playhandel, (IntPtr)playhandel, _realStreamCallback);

        //开始播放
        if (ctrlHandle == IntPtr.Zero)
        {
          // A zero window handle is replaced by a fixed non-zero value before the start call.
          ctrlHandle = (IntPtr)10000;
        }

        SDKImport.NetMediaAPI.NETMEDIA_StartRealPlay(playhandel, ctrlHandle, false);
        SDKImport.StreamMode mode = SDKImport.StreamMode.AVDEC_STREAM_MODE_SMOOTH;
        // Quality maps to the SDK's file mode, Real to real mode, and Smooth or any other value to
        // smooth mode.
        switch (streamMode)
        {
          case VideoStreamMode.Quality:
            mode = SDKImport.StreamMode.AVDEC_STREAM_MODE_FILE;
            break;
          case VideoStreamMode.Real:
            mode = SDKImport.StreamMode.AVDEC_STREAM_MODE_REAL;
            break;
          case VideoStreamMode.Smooth:
          default:
            mode = SDKImport.StreamMode.AVDEC_STREAM_MODE_SMOOTH;
            break;
        }

        SDKImport.NetMediaAPI.NETMEDIA_SetStreamMode(playhandel, mode);

        // A handle of 0 or less means the open failed; playHandle then stays -1 and nothing is
        // tracked.
        if (playhandel > 0)
        {
          playHandle = playhandel;
          // Only tracked live handles can be stopped or have their sound toggled.
          this._tasks.Add(new MediaHandle { PlayHandle = playhandel, Camera = cam });

          return ErrorCodes.Success;
        }

        return ErrorCodes.Failed;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }
    }

    /// <summary>
    /// Only handles found in _tasks are stopped; the entry is removed only if the SDK stop returns
    /// 0, so a failed stop leaves it tracked and returns Failed.
    /// </summary>
    private ErrorCodes StopLiveVideo(int playHandle)
    {
      try
      {
        //查找句柄
        MediaHandle item = _tasks.Find((t) => t.PlayHandle == playHandle);
        if (item != null)
        {
          int ret = SDKImport.NetMediaAPI.NETMEDIA_StopRealPlay(playHandle);
          if (ret == 0)
          {
            this._tasks.Remove(item);
            return ErrorCodes.Success;
          }
        }
        return ErrorCodes.Failed;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }
    }

    /// <summary>
    /// Toggles live audio for a tracked live handle: true sends 1 and false sends 0; untracked
    /// handles return Failed without calling the SDK.
    /// </summary>
    public ErrorCodes LiveSoundControl(int realHandle, bool open)
    {
      try
      {
        //查找句柄
        MediaHandle item = _tasks.Find((t) => t.PlayHandle == realHandle);
        if (item != null)
        {
          int ret = SDKImport.NetMediaAPI.NETMEDIA_PlaySound(realHandle, open ? 1 : 0);
          if (ret == 0)
          {

            return ErrorCodes.Success;
          }
        }
        return ErrorCodes.Failed;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }
    }

    /// <summary>
    /// Unlike StartLiveVideo, a mode not listed keeps the file-mode default rather than smooth, and
    /// exceptions are rethrown after logging instead of returning Exp.
    /// </summary>
    public ErrorCodes SetLiveStreamMode(int realHandle, VideoStreamMode mode)
    {
      try
      {
        SDKImport.StreamMode smode = SDKImport.StreamMode.AVDEC_STREAM_MODE_FILE;

        switch (mode)
        {
          case VideoStreamMode.Quality:
            smode = SDKImport.StreamMode.AVDEC_STREAM_MODE_FILE;
            break;
          case VideoStreamMode.Real:
            smode = SDKImport.StreamMode.AVDEC_STREAM_MODE_REAL;
            break;
          case VideoStreamMode.Smooth:
            smode = SDKImport.StreamMode.AVDEC_STREAM_MODE_SMOOTH;
            break;
        }

        int ret = SDKImport.NetMediaAPI.NETMEDIA_SetStreamMode(realHandle, smode);
        return ret == 0 ? ErrorCodes.Success : ErrorCodes.Failed;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        throw;
      }
    }
#endregion

    #region 实时语音
    /// <summary>
    /// Opens talkback to the camera's device and channel, points it at the data service address and
    /// port with the current session, attaches the message callback and starts it; exceptions are
    /// rethrown after logging.
    /// </summary>
    public ErrorCodes StartTalkback(out int talkHandle, VideoChannel camera)
    {
      talkHandle = -1;

      try
      {
        if (camera == null || camera.DVR == null)
          return ErrorCodes.ParamError;

        // The literal 1 is passed through to the SDK unchanged; talkHandle comes back through the
        // out argument.
        int ret = SDKImport.NetMediaAPI.NETMEDIA_TBOpenTalkback(camera.DVR.DeviceNo, camera.Number, 1, out talkHandle);
        if (ret == 0)
        {
          string session = GetSession();
          // The results of the server, callback and start setup calls all land in ret, so only the
          // start call's result decides the outcome.
          ret = SDKImport.NetMediaAPI.NETMEDIA_TBSetRealServer(talkHandle, DataEntry.Instance.DataService.Address, (ushort)DataEntry.Instance.DataService.Port, session);
          ret = SDKImport.NetMediaAPI.NETMEDIA_TBSetTalkbackMsgCallBack(talkHandle, (IntPtr)talkHandle, _talkMsgCallback);
          ret = SDKImport.NetMediaAPI.NETMEDIA_TBStartTalkback(talkHandle);
          if (ret != 0)
          {
            // A failed start closes the talkback handle, but talkHandle still holds its number
            // when Failed is returned.
            SDKImport.NetMediaAPI.NETMEDIA_TBCloseTalkback(talkHandle);

            return ErrorCodes.Failed;
          }
          else
          {
            return ErrorCodes.Success;
          }
        }
        else
        {
          return ErrorCodes.Failed;
        }
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        throw;
      }
    }

    /// <summary>
    /// Stops and closes talkback on a pool thread and returns Success at once; SDK results are not
    /// reported, and handles of 0 or less are rejected first.
    /// </summary>
    public ErrorCodes StopTalkback(int talkHandle)
    {
      try
      {
        if (talkHandle <= 0)
        {
          return ErrorCodes.ParamError;
        }

        // The handle is passed as the task state object and read back with ToString and int.Parse,
        // so the lambda does not capture the variable.
        Task.Factory.StartNew((hd) =>
          {
            int ret = SDKImport.NetMediaAPI.NETMEDIA_TBStopTalkback(int.Parse(hd.ToString()));
            SDKImport.NetMediaAPI.NETMEDIA_TBCloseTalkback(int.Parse(hd.ToString()));
          },
          talkHandle);

        return ErrorCodes.Success;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }
    }
#endregion

    #region 实时声音
    /// <summary>
    /// Opens real-time audio for a camera channel, attaches the message callback and starts it;
    /// listenHandle starts at 0 here, unlike the -1 used by the other start methods.
    /// </summary>
    public ErrorCodes StartAudioListen(out int listenHandle, VideoChannel camera)
    {
      listenHandle = 0;

      try
      {
        if (camera == null || camera.DVR == null)
        {
          return ErrorCodes.ParamError;
        }

        // The literals 0, 0 and true are passed to the SDK unchanged; listenHandle comes back
        // through the out argument.
        int ret = SDKImport.NetMediaAPI.NETMEDIA_RAOpenRealAudio(camera.DVR.DeviceNo, camera.Number, 0, 0, true, out listenHandle);
        if (ret == 0)
        {
          // The listen handle is also the callback's user data.
          SDKImport.NetMediaAPI.NETMEDIA_RASetRAudioMsgCallBack(listenHandle, (IntPtr)listenHandle, _listenMsgCallback);
          ret = SDKImport.NetMediaAPI.NETMEDIA_RAStartRealAudio(listenHandle);
          // When start fails the handle is closed and the failure returned.
          if (ret != 0)
          {
            SDKImport.NetMediaAPI.NETMEDIA_RAStopRealAudio(listenHandle);
            SDKImport.NetMediaAPI.NETMEDIA_RACloseRealAudio(listenHandle);
            return ErrorCodes.Failed;
          }

          return ErrorCodes.Success;
        }
        return ErrorCodes.Failed;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }
    }

    /// <summary>
    /// Same pattern as StopTalkback: a positive handle is stopped and closed on a pool thread, and
    /// Success is returned before that work runs.
    /// </summary>
    public ErrorCodes StopAudioListen(int listenHandle)
    {
      try
      {
        if (listenHandle <= 0)
        {
          return ErrorCodes.ParamError;
        }

        Task.Factory.StartNew((hd) =>
        {

          SDKImport.NetMediaAPI.NETMEDIA_RAStopRealAudio(int.Parse(hd.ToString()));
          SDKImport.NetMediaAPI.NETMEDIA_RACloseRealAudio(int.Parse(hd.ToString()));
        },
        listenHandle);

        return ErrorCodes.Success;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }
    }
#endregion

    #region 视频广播
    /// <summary>
    /// Opens one broadcast, adds every device in the list by DeviceNo, then starts it; a null or
    /// empty list returns ParamError before any SDK call.
    /// </summary>
    public ErrorCodes StartBroadcast(out int broHandle, List<Device> devs)
    {
      broHandle = -1;
      try
      {
        if (devs == null || devs.Count == 0)
          return ErrorCodes.ParamError;

        // The open result is overwritten before it is checked; only the start call's result
        // decides Success or Failed.
        int ret = SDKImport.NetMediaAPI.NETMEDIA_BCOpenBroadcast(out broHandle);
        SDKImport.NetMediaAPI.NETMEDIA_BCSetBroadcastMsgCallBack(broHandle, (IntPtr)broHandle, _broadcastMsgCallback);

        for (int i = 0; i < devs.Count; i++)
        {
          // Each device is added with a second argument of 0; per-device add results are not
          // checked.
          SDKImport.NetMediaAPI.NETMEDIA_BCAddDevice(broHandle, devs[i].DeviceNo, 0);
        }

        // If starting fails the broadcast handle is closed, while broHandle keeps the number that
        // was opened.
        ret = SDKImport.NetMediaAPI.NETMEDIA_BCStartBroadcast(broHandle);
        if (ret != 0)
        {
          SDKImport.NetMediaAPI.NETMEDIA_BCCloseBroadcast(broHandle);
          return ErrorCodes.Failed;
        }

        return ErrorCodes.Success;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }
    }

    /// <summary>
    /// Stops and closes a positive broadcast handle on a pool thread and returns Success without
    /// waiting.
    /// </summary>
    public ErrorCodes StopBroadcast(int broHandle)
    {
      try
      {
        if (broHandle <= 0)
        {
          return ErrorCodes.ParamError;
        }

        Task.Factory.StartNew((hd) =>
        {
          int ret = SDKImport.NetMediaAPI.NETMEDIA_BCStopBroadcast(int.Parse(hd.ToString()));
          SDKImport.NetMediaAPI.NETMEDIA_BCCloseBroadcast(int.Parse(hd.ToString()));
        },
        broHandle);

        return ErrorCodes.Success;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }
    }
#endregion

    #region 录像视频
    /// <summary>
    /// 本地录像
    /// </summary>
    /// <param name="playHandle">回放句柄</param>
    /// <param name="path">文件路径</param>
    /// <param name="realPath">录像文件路径</param>
    /// <returns></returns>
    public ErrorCodes StartLocalRecord(int playHandle, string path, out string realPath)
    {
      // Local recording is not offered by this service; realPath stays null and UnSupport is
      // returned.
      realPath = null;

      try
      {
        return ErrorCodes.UnSupport;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }
    }

    /// <summary>
    /// Also reports UnSupport, matching StartLocalRecord.
    /// </summary>
    public ErrorCodes StopLocalRecord(int playHandle)
    {
      try
      {
        return ErrorCodes.UnSupport;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }
    }

    /// <summary>
    /// Starts an asynchronous SDK file search; results come back through OnQueryFile, one record
    /// per call, and OnQueryMessage signals the end, both invoking the given callback.
    /// </summary>
    public ErrorCodes MediaQuery(out int handle, Device dev, List<VideoChannel> channels, DateTime begin, DateTime end,
        ResourceLocation location, RecordType recordType, EventType alarmType, PlaybackQueryType qt, RecordQueryCallback callback)
    {
      handle = -1;
      try
      {
        if (callback == null)
        {
          return ErrorCodes.ParamError;
        }

        // Locations that are not listed keep the store-server default.
        SDKImport.GPS_FILE_LOCATION location2 = SDKImport.GPS_FILE_LOCATION.GPS_FILE_LOCATION_STOSVR;
        switch (location)
        {
          case ResourceLocation.StoreServer:
            location2 = SDKImport.GPS_FILE_LOCATION.GPS_FILE_LOCATION_STOSVR;
            break;
          case ResourceLocation.DownloadServer:
            location2 = SDKImport.GPS_FILE_LOCATION.GPS_FILE_LOCATION_DOWNSVR;
            break;
          case ResourceLocation.Terminal:
            location2 = SDKImport.GPS_FILE_LOCATION.GPS_FILE_LOCATION_DEVICE;
            break;
          case ResourceLocation.Local:
            location2 = SDKImport.GPS_FILE_LOCATION.GPS_FILE_LOCATION_LOCAL;
            break;
        }

        // The record-type filter defaults to all types; only Normal and Alarm narrow it.
        SDKImport.GPS_FILE_TYPE rtype = SDKImport.GPS_FILE_TYPE.GPS_FILE_TYPE_ALL;
        switch (recordType)
        {
          case RecordType.All:
            break;
          case RecordType.Normal:
            rtype = SDKImport.GPS_FILE_TYPE.GPS_FILE_TYPE_NORMAL;
            break;
          case RecordType.Alarm:
            rtype = SDKImport.GPS_FILE_TYPE.GPS_FILE_TYPE_ALARM;
            break;
        }

        // The file attribute selects records, JPEG images or device logs; other query types keep
        // the record default.
        SDKImport.GPS_FILE_ATTRIBUTE ftype = SDKImport.GPS_FILE_ATTRIBUTE.GPS_FILE_ATTRIBUTE_RECORD;
        switch (qt)
        {
          case PlaybackQueryType.Record:
            ftype = SDKImport.GPS_FILE_ATTRIBUTE.GPS_FILE_ATTRIBUTE_RECORD;
            break;
          case PlaybackQueryType.Image:
            ftype = SDKImport.GPS_FILE_ATTRIBUTE.GPS_FILE_ATTRIBUTE_JPEG;
            break;
          case PlaybackQueryType.DeviceLog:
            ftype = SDKImport.GPS_FILE_ATTRIBUTE.GPS_FILE_ATTRIBUTE_LOG;
            break;
        }

        string deviceNo = dev.DeviceNo;
        // Record searches on the store or download server are keyed by the vehicle's plate number
        // instead of the device number.
        if (ftype == SDKImport.GPS_FILE_ATTRIBUTE.GPS_FILE_ATTRIBUTE_RECORD && (location == ResourceLocation.StoreServer || location == ResourceLocation.DownloadServer))
        {
          deviceNo = dev.Vehicle.PlateNum;
        }

        // The new search handle comes back through the out argument and is used as the key of
        // _queryTasks.
        int ret = SDKImport.NetMediaAPI.NETMEDIA_SFOpenSrchFile(out handle, deviceNo, (int)location2, (int)ftype);
        if (ret == 0)
        {
          // A stale entry under the same handle number is replaced, so callbacks for the new
          // search reach the new caller.
          if (this._queryTasks.ContainsKey(handle))
          {
            this._queryTasks.Remove(handle);
          }

          this._queryTasks.Add(handle, new QueryTask { Device = dev, Handle = handle, QueryType = qt, Location = location, Callback = callback });
        }

        // Both callbacks are registered with the handle as user data, even when the open call did
        // not return 0.
        ret = SDKImport.NetMediaAPI.NETMEDIA_SFSetSearchMsgCB(handle, (IntPtr)handle, _queryMsgCallback);
        ret = SDKImport.NetMediaAPI.NETMEDIA_SFSetSearchFileCB(handle, (IntPtr)handle, _queryFileCallback);

        // Only the first listed channel is searched; with no channels -1 is passed.
        int channel = -1;
        if (channels != null && channels.Count > 0)
        {
          channel = channels[0].Number;
        }

        int alarm = 0;
        if (recordType == RecordType.Alarm)
        {
          alarm = (int)Funs.ParseToNORRIDOREventType(alarmType);
        }

        // Only begin's calendar date is sent, with begin and end as seconds since midnight; for
        // example a begin at 08:00:00 and an end at 09:30:00 send 28800 and 34200.
        ret = SDKImport.NetMediaAPI.NETMEDIA_SFStartSearchFile(
        handle,
        begin.Year, begin.Month, begin.Day,
        (int)rtype,
        channel,
        (int)begin.TimeOfDay.TotalSeconds, (int)end.TimeOfDay.TotalSeconds,
        0);

        // Results are judged per query type; a query type not covered below keeps Failed unless
        // the code below changes it.
        ErrorCodes rvalue = ErrorCodes.Failed;

        if (qt == PlaybackQueryType.Image)
        {
          rvalue = ret == 0 ? ErrorCodes.Success : ErrorCodes.Failed;
        }
        else if (qt == PlaybackQueryType.Record)
        {
          if (location == ResourceLocation.Terminal)
          {
            // Record searches on a terminal count 1 as success, while every other location in this
            // branch counts 0.
            rvalue = ret == 1 ? ErrorCodes.Success : ErrorCodes.Failed;
          }
          else if (location == ResourceLocation.StoreServer)
          {
            rvalue = ret == 0 ? ErrorCodes.Success : ErrorCodes.Failed;
          }
          else
          {
            rvalue = ret == 0 ? ErrorCodes.Success : ErrorCodes.Failed;
          }
        }

        // An SDK result of 65 overrides the outcome with DeviceOffline regardless of query type.
        if (ret == 65)
        {
          rvalue = ErrorCodes.DeviceOffline;
        }

        // On any non-success outcome the query task is dropped, so later callbacks for that handle
        // find nothing to report to.
        if (rvalue != ErrorCodes.Success)
        {
          this._queryTasks.Remove(handle);
        }

        return rvalue;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }
    }

    /// <summary>
    /// 取消录像查询
    /// </summary>
    /// <param name="handle"></param>
    /// <returns></returns>
    public ErrorCodes RecordQueryCancel(int handle)
    {
      try
      {
        // Negative handles are rejected; 0 is accepted here, unlike the stop methods that reject 0
        // as well.
        if (handle < 0)
        {
          return ErrorCodes.ParamError;
        }

        // Stop and close run on a pool thread, and Success is returned without waiting for them.
        Task.Factory.StartNew((hd) =>
        {
          SDKImport.NetMediaAPI.NETMEDIA_SFStopSearchFile(int.Parse(hd.ToString()));
          SDKImport.NetMediaAPI.NETMEDIA_SFCloseSearchFile(int.Parse(hd.ToString()));
        },
        handle);

        return ErrorCodes.Success;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        throw;
      }
    }

    /// <summary>
    /// Plays a range of one remote record file found by MediaQuery, using the SDK details kept in
    /// file.NORRIDOR.
    /// </summary>
    public ErrorCodes StartPlaybackByFile(out int playHandle, RecordInfo file, DateTime begin, DateTime end, IntPtr ctrlHandle)
    {
      playHandle = -1;

      try
      {
        int h = -1;
        // h is set through the out argument; the open result is overwritten by the next call and
        // never checked.
        int ret = SDKImport.NetMediaAPI.NETMEDIA_PBOpenPlayBack(out h);
        ret = SDKImport.NetMediaAPI.NETMEDIA_PBSetPlayMsgCallBack(h, (IntPtr)h, _playbackMsgCallback);

        // Copies the stored search result back into the SDK structure so it is passed by ref
        // exactly as the search reported it.
        SDKImport.GPSFile_S fs = new SDKImport.GPSFile_S()
        {
          bRecording = file.NORRIDOR.bRecording,
          bStream = file.NORRIDOR.bStream,
          nAlarmInfo = file.NORRIDOR.nAlarmInfo,
          nChn = file.NORRIDOR.nChn,
          nChnMask = file.NORRIDOR.nChnMask,
          nDay = file.NORRIDOR.nDay,
          nFileLen = file.NORRIDOR.nFileLen,
          nFileOffset = file.NORRIDOR.nFileOffset,
          nFileType = file.NORRIDOR.nFileType,
          nLocation = file.NORRIDOR.nLocation,
          nMonth = file.NORRIDOR.nMonth,
          nSvrID = file.NORRIDOR.nSvrID,
          nYear = file.NORRIDOR.nYear,
          szDevIDNO = file.NORRIDOR.szDevIDNO,
          szFile = file.NORRIDOR.szFile,
          uiBegintime = file.NORRIDOR.uiBegintime,
          uiEndtime = file.NORRIDOR.uiEndtime
        };

        // Frame data callbacks carry h as user data, which OnPlaybackFrame uses to find the
        // playback task for GPS frames.
        ret = SDKImport.NetMediaAPI.NETMEDIA_PBSetFrameDataCallBack(h, (IntPtr)h, _playbackFrameCallback);

        //开始播放
        if (ctrlHandle == IntPtr.Zero)
        {
          // As with live video, a zero window handle is replaced by a fixed non-zero value.
          ctrlHandle = (IntPtr)10000;
        }

        // Both offsets are milliseconds from the file's start; for example a file starting at
        // 08:00:00 played from 08:01:30 gives 90000.
        int beginseconds = (int)(begin - file.Begin).TotalMilliseconds;
        int endseconds = (int)(end - file.Begin).TotalMilliseconds;

        ret = SDKImport.NetMediaAPI.NETMEDIA_PBStartPlayback(
        h, ref fs, (int)fs.nChn, beginseconds, endseconds, false, ctrlHandle, false);

        // Tracking is added only when the start call returns 0; otherwise Failed is returned and
        // playHandle stays -1.
        if (ret == 0)
        {
          // An entry left under a reused handle number is kept and its fields are overwritten
          // below.
          if (!this._playbackTasks.ContainsKey(h))
          {
            this._playbackTasks.Add(h, new PlaybackTask());
          }

          this._playbackTasks[h].Begin = begin;
          this._playbackTasks[h].End = end;
          this._playbackTasks[h].PlayHandle = h;
          this._playbackTasks[h].RecordFileInfo = file;
          this._playbackTasks[h].RecordFileInfoNORRIDOR = fs;
          // The device is looked up by number for GPS events; if no device matches, Device is
          // null.
          this._playbackTasks[h].Device = DataEntry.Instance.GetAll<Device>().Find(d => d.DeviceNo == file.DeviceNo);
          // Adding the handle to _tasks is what lets StopPlayback accept it later.
          this._tasks.Add(new MediaHandle { PlayHandle = h });

          playHandle = h;

          return ErrorCodes.Success;
        }

        return ErrorCodes.Failed;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }
    }

    public ErrorCodes StartPlaybackByTime(
        out int playhandle, Device dev, VideoChannel channel, DateTime begin, DateTime end, ResourceLocation location, IntPtr ctrlHandle)
    {
      playhandle = -1;

      try
      {
        // Time-based remote playback is not offered; the method always reports Failed.
        return ErrorCodes.Failed;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }
    }

    /// <summary>
    /// Removes tracking first and then closes the SDK handle asynchronously; a handle not in _tasks
    /// is logged and returns InvalidHandle.
    /// </summary>
    private ErrorCodes StopPlayback(int playHandle)
    {
      try
      {
        // Removing the playback task first makes OnPlaybackFrame skip any GPS frames that arrive
        // while the handle is still closing.
        if (this._playbackTasks.ContainsKey(playHandle))
        {
          this._playbackTasks.Remove(playHandle);
        }

        //查找句柄
        MediaHandle item = _tasks.Find((t) => t.PlayHandle == playHandle);
        if (item != null)
        {
          _tasks.Remove(item);

          //异步关闭，防止卡死在这个过程。注意：先停止回放，再释放资源
          Task.Factory.StartNew((hd) =>
          {
            SDKImport.NetMediaAPI.NETMEDIA_PBStopPlayback(int.Parse(hd.ToString()));
            SDKImport.NetMediaAPI.NETMEDIA_PBClosePlayback(int.Parse(hd.ToString()));
          }, playHandle);
        }
        else
        {
          VSBase.Log.Logger.Error("停止回放出错：播放句柄无效" + playHandle);
          return ErrorCodes.InvalidHandle;
        }
        
        return ErrorCodes.Success;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }
    }

    /// <summary>
    /// Delegates to the file player, which reports each RecordInfo through the callback; recordType
    /// is not passed on.
    /// </summary>
    public ErrorCodes SearchDirectory(string path, Action<RecordInfo, bool> callback, RecordType recordType = RecordType.All)
    {
      try
      {
        this.FilePlayer.SearchDirectory(path, callback);
        return ErrorCodes.Success;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }
    }

    /// <summary>
    /// Plays a local file through the shared file player; a null file or a blank FilePath returns
    /// ParamError, and a negative handle from the player means Failed.
    /// </summary>
    public ErrorCodes PlayLocalFile(out int playHandle, RecordInfo file, DateTime playBegin, IntPtr ctrlHandle)
    {
      playHandle = -1;

      try
      {
        if (file == null || string.IsNullOrWhiteSpace(file.FilePath))
          return ErrorCodes.ParamError;

        playHandle = this.FilePlayer.PlayFile(file, playBegin, ctrlHandle);
        return playHandle >= 0 ? ErrorCodes.Success : ErrorCodes.Failed;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }
    }

    /// <summary>
    /// Runs PlayLocalFile on a pool thread and returns its result code and play handle as a tuple,
    /// so callers can await it.
    /// </summary>
    public async Task<Tuple<ErrorCodes, int>> PlayLocalFileAsync(RecordInfo file, DateTime playBegin, IntPtr ctrlHandle)
    {
      return await Task.Run(() =>
      {
        int playhandle;
        ErrorCodes ret = PlayLocalFile(out playhandle, file, playBegin, ctrlHandle);

        return new Tuple<ErrorCodes, int>(ret, playhandle);
      });
    }

    /// <summary>
    /// Plays several local files together with one window handle per file; the player's returned
    /// handle is passed through without being checked, so only an empty list or an exception avoids
    /// Success.
    /// </summary>
    public ErrorCodes PlayLocalFiles(out int playHandle, List<RecordInfo> files, DateTime playBegin, List<IntPtr> ctrlHandle)
    {
      playHandle = -1;

      try
      {
        if (files == null || files.Count == 0)
          return ErrorCodes.ParamError;

        playHandle = this.FilePlayer.PlayFileList(files, playBegin, ctrlHandle);

        return ErrorCodes.Success;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }
    }

    /// <summary>
    /// Converts a record file through the file player; a non-negative result is both the handle and
    /// the sign of success, while an exception sets the handle to -1.
    /// </summary>
    public ErrorCodes ConvertRecord(out int handle, RecordInfo recordFile, FileExtensions extension, string storeFile)
    {
      try
      {

        int ret = this.FilePlayer.ConvertRecord(recordFile, extension, storeFile);

        handle = ret;

        return ret >= 0 ? ErrorCodes.Success : ErrorCodes.Failed;
      }
      catch (Exception ex)
      {
        handle = -1;
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }
    }
#endregion

    #region Common
    /// <summary>
    /// Dispatches one playback command to the SDK for live or remote playback, or to the file
    /// player for local files.
    /// </summary>
    public ErrorCodes PlayControl(int playHandle, PlayMode playMode, PlayControlCmd cmd, out int paramOut, int paramIn = -1, object argEx = null)
    {
      paramOut = 0;
      // ret starts at -1, so a command that returns ret but does nothing for the given mode, such
      // as Seek on live video, reports Failed.
      int ret = -1;
      paramOut = 0;

      try
      {
        // Cases that break instead of returning fall through to the final Success, whatever the
        // SDK call did.
        switch (cmd)
        {
          case PlayControlCmd.OpenSound:
            {
              if (playMode == PlayMode.Live)
              {
                ret = SDKImport.NetMediaAPI.NETMEDIA_PlaySound(playHandle, 1);
              }
              else if (playMode == PlayMode.PlaybackRemote)
              {
                ret = SDKImport.NetMediaAPI.NETMEDIA_PBPlaySound(playHandle, 1);
              }
              else if (playMode == PlayMode.PlayLocalFile)
              {
                this.FilePlayer.SoundControl(playHandle, true);

                ret = 0;
              }

              return ret == 0 ? ErrorCodes.Success : ErrorCodes.Failed;
            }

          case PlayControlCmd.CloseSound:
            {
              if (playMode == PlayMode.Live)
              {
                ret = SDKImport.NetMediaAPI.NETMEDIA_PlaySound(playHandle, 0);
              }
              else if (playMode == PlayMode.PlaybackRemote)
              {
                ret = SDKImport.NetMediaAPI.NETMEDIA_PBPlaySound(playHandle, 0);
              }
              else if (playMode == PlayMode.PlayLocalFile)
              {
                this.FilePlayer.SoundControl(playHandle, false);

                ret = 0;
              }

              return ret == 0 ? ErrorCodes.Success : ErrorCodes.Failed;
            }

          case PlayControlCmd.SetVolume:
            {
              // The volume is scaled from 0–100 to 0–255 for the SDK; for example 50 becomes 127
              // after truncation, while local playback gets paramIn unscaled.
              short val = (short)((double)paramIn * 255 / 100);

              if (playMode == PlayMode.Live)
              {
                ret = SDKImport.NetMediaAPI.NETMEDIA_SetVolume(playHandle, val);
              }
              else if (playMode == PlayMode.PlaybackRemote)
              {
                ret = SDKImport.NetMediaAPI.NETMEDIA_PBSetVolume(playHandle, val);
              }
              else if (playMode == PlayMode.PlayLocalFile)
              {
                this.FilePlayer?.SetVolume(playHandle, paramIn);

                ret = 0;
              }

              return ret == 0 ? ErrorCodes.Success : ErrorCodes.Failed;
            }

          // Pausing live video does nothing and still reports Success, as does PauseResume.
          case PlayControlCmd.Pause:
            {
              if (playMode == PlayMode.Live)
              {
              }
              else if (playMode == PlayMode.PlaybackRemote)
              {
                SDKImport.NetMediaAPI.NETMEDIA_PBPause(playHandle, true);
              }
              else if (playMode == PlayMode.PlayLocalFile)
              {
                this.FilePlayer.Pause(playHandle, true);
              }

              break;
            }

          // Stop goes through StopPlay, so it returns the same result codes as that method.
          case PlayControlCmd.Stop:
            {
              return StopPlay(playHandle, playMode);
            }

          case PlayControlCmd.PauseResume:
            {
              if (playMode == PlayMode.Live)
              {
              }
              else if (playMode == PlayMode.PlaybackRemote)
              {
                SDKImport.NetMediaAPI.NETMEDIA_PBPause(playHandle, false);
              }
              else if (playMode == PlayMode.PlayLocalFile)
              {
                this.FilePlayer.Pause(playHandle, false);
              }

              break;
            }

          // For remote playback paramIn is clamped to the range -4 to 4, so 7 becomes 4 and -9
          // becomes -4; local playback receives paramIn unclamped.
          case PlayControlCmd.SetPlayForwardSpeed:
            {
              if (playMode == PlayMode.Live)
              {

              }
              else if (playMode == PlayMode.PlaybackRemote)
              {
                int rate = 0;
                if (paramIn < -4)
                {
                  rate = -4;
                }
                else if (paramIn > 4)
                {
                  rate = 4;
                }
                else
                {
                  rate = paramIn;
                }


                SDKImport.NetMediaAPI.NETMEDIA_PBSetPlayRate(playHandle, rate);


              }
              else if (playMode == PlayMode.PlayLocalFile)
              {
                this.FilePlayer?.SetPlayRate(playHandle, paramIn);
              }

              break;
            }

          // Backward speed is not handled in any mode and reports Success.
          case PlayControlCmd.SetPlayBackSpeed:
            {
              break;
            }

          case PlayControlCmd.Seek:
            {
              if (playMode == PlayMode.Live)
              {

              }
              else if (playMode == PlayMode.PlaybackRemote)
              {
                // paramIn is seconds and the SDK takes milliseconds.
                ret = SDKImport.NetMediaAPI.NETMEDIA_PBSetPlayTime(playHandle, paramIn * 1000);
              }
              else if (playMode == PlayMode.PlayLocalFile)
              {
                // The local player is also given milliseconds, paramIn times 1000.
                this.FilePlayer?.SetTimePlayed(playHandle, paramIn * 1000);

                ret = 0;
              }

              return ret == 0 ? ErrorCodes.Success : ErrorCodes.Failed;
            }

          // Returns the played position in whole seconds through paramOut.
          case PlayControlCmd.GetTimePlayed:
            {
              if (playMode == PlayMode.Live)
              {

              }
              else if (playMode == PlayMode.PlaybackRemote)
              {
                int pos = 0;
                ret = SDKImport.NetMediaAPI.NETMEDIA_PBGetPlayTime(playHandle, out pos);
                // The SDK reports milliseconds; integer division drops the fraction.
                paramOut = pos / 1000;

                //这个时间是相对时间
                if (this._playbackTasks.ContainsKey(playHandle) && paramOut > 0)
                {
                  PlaybackTask task = this._playbackTasks[playHandle];
                  // The SDK position counts from the file's start, so the gap between the
                  // requested begin and the file begin is subtracted; for example with a file
                  // starting at 10:00:00 and playback begun at 10:05:00, an SDK position of 420000
                  // ms becomes 420 - 300 = 120.
                  paramOut = paramOut - (int)(task.Begin - task.RecordFileInfo.Begin).TotalSeconds;
                  // A negative result is returned as is with Success, regardless of the SDK call's
                  // result.
                  if (paramOut < 0)
                  {
                    return ErrorCodes.Success;
                  }
                }
              }
              else if (playMode == PlayMode.PlayLocalFile)
              {
                int pos = 0;
                this.FilePlayer?.GetTimePlayed(playHandle, out pos);
                paramOut = pos / 1000;

                ret = 0;
              }

              return ret == 0 ? ErrorCodes.Success : ErrorCodes.Failed;
            }

          // Download size is not available here and Failed is returned.
          case PlayControlCmd.GetDownloadSize:
            {
              ulong maxlength = 0;

              //暂时不好实现
              maxlength = 0;

              return ErrorCodes.Failed;
            }

          case PlayControlCmd.PlayIFrame:
            {
              if (playMode == PlayMode.Live)
              {

              }
              else if (playMode == PlayMode.PlaybackRemote)
              {
                // paramIn 0 passes true to the SDK and any other value passes false; live and
                // local modes leave ret at -1 and report Failed.
                ret = SDKImport.NetMediaAPI.NETMEDIA_PBSetPlayIFrame(playHandle, paramIn == 0);
              }
              else if (playMode == PlayMode.PlayLocalFile)
              {
                //不支持此功能
              }

              return ret == 0 ? ErrorCodes.Success : ErrorCodes.Failed;
            }

          case PlayControlCmd.IFrameBack:
            {
              if (playMode == PlayMode.PlayLocalFile)
              {
                // The frame-step commands from here on use the static RecordFilePlayer field
                // directly and only act for local playback; other modes just report Success.
                RecordFilePlayer.IFrameBack(playHandle);
              }

              break;
            }

          case PlayControlCmd.IFrameForward:
            {
              if (playMode == PlayMode.PlayLocalFile)
              {
                RecordFilePlayer.IFrameForward(playHandle);
              }

              break;
            }
          case PlayControlCmd.IFrameCancel:
            {
              if (playMode == PlayMode.PlayLocalFile)
              {
                RecordFilePlayer.IFrameCancel(playHandle);
              }

              break;
            }
          case PlayControlCmd.OneFrameBack:
            {
              if (playMode == PlayMode.PlayLocalFile)
              {
                // The second argument chooses direction, true here for one frame back.
                RecordFilePlayer.PlayOneFrame(playHandle, true, false);
              }

              break;

            }
          case PlayControlCmd.OneFrameForward:
            {
              if (playMode == PlayMode.PlayLocalFile)
              {
                RecordFilePlayer.PlayOneFrame(playHandle, false, false);
              }

              break;
            }
          case PlayControlCmd.CancelOneFrame:
            {
              if (playMode == PlayMode.PlayLocalFile)
              {
                // Cancelling frame stepping resumes normal local playback by unpausing.
                RecordFilePlayer.Pause(playHandle, false);
              }

              break;
            }
        }
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }

      // Reached by commands that break out of the switch and by commands not listed.
      return ErrorCodes.Success;
    }
#endregion

    #region 录像下载
    /// <summary>
    /// Downloads a remote record file, or a slice of it, into a file named by the SDK in the folder
    /// of storeFileName; hdUser returns the counter value that progress and stop calls use.
    /// </summary>
    public ErrorCodes DownloadRecordFile(out int hdUser, RecordInfo file, DateTime? beginTime, DateTime? endTime, string storeFileName, out string realStoreFileName)
    {
      hdUser = -1;

      int h = -1;
      try
      {
        // The counter is advanced even if the download later fails; the value itself is only
        // handed out on success.
        _downloadHandleUser++;

        // A playback handle is reused for download; its open result is not checked.
        int ret = SDKImport.NetMediaAPI.NETMEDIA_PBOpenPlayBack(out h);

        //视频信息
        SDKImport.GPSFile_S fs = new SDKImport.GPSFile_S()
        {
          bRecording = file.NORRIDOR.bRecording,
          bStream = file.NORRIDOR.bStream,
          nAlarmInfo = file.NORRIDOR.nAlarmInfo,
          nChn = file.NORRIDOR.nChn,
          nChnMask = file.NORRIDOR.nChnMask,
          nDay = file.NORRIDOR.nDay,
          nFileLen = file.NORRIDOR.nFileLen,
          nFileOffset = file.NORRIDOR.nFileOffset,
          nFileType = file.NORRIDOR.nFileType,
          nLocation = file.NORRIDOR.nLocation,
          nMonth = file.NORRIDOR.nMonth,
          nSvrID = file.NORRIDOR.nSvrID,
          nYear = file.NORRIDOR.nYear,
          szDevIDNO = file.NORRIDOR.szDevIDNO,
          szFile = file.NORRIDOR.szFile,
          uiBegintime = file.NORRIDOR.uiBegintime,
          uiEndtime = file.NORRIDOR.uiEndtime
        };

        // The message callback gets the download counter, not h, so OnPlaybackDownloadMessage can
        // find this task in _tasks.
        ret = SDKImport.NetMediaAPI.NETMEDIA_PBSetPlayMsgCallBack(h, (IntPtr)_downloadHandleUser, _playbackDownloadMsgCallback);
        // The default end offset is the whole file length in milliseconds; a file whose
        // uiBegintime is 3600 and uiEndtime is 4200 gives 600000.
        int ednsecond = (int)(fs.uiEndtime - fs.uiBegintime) * 1000;

        // A null endTime or one outside the file keeps the whole-file end; for example an end 5
        // minutes after file.Begin gives 300000.
        if (endTime > file.Begin && endTime <= file.End)
        {
          ednsecond = (int)((TimeSpan)(endTime - file.Begin)).TotalMilliseconds;
        }

        int begin = 0;
        // The begin offset stays 0 unless beginTime lies strictly inside the file.
        if (beginTime > file.Begin && beginTime < file.End)
        {
          begin = (int)((TimeSpan)(beginTime - file.Begin)).TotalMilliseconds;
        }

        //分配下载信息的内存
        int datalen = Marshal.SizeOf(fs);
        // The SDK structure is copied into unmanaged memory because the start-download call takes
        // it as a pointer.
        IntPtr p = Marshal.AllocHGlobal(datalen);
        Marshal.StructureToPtr(fs, p, true);

        //指定下载文件格式
        string root = Path.GetDirectoryName(storeFileName);
        realStoreFileName = storeFileName;
        // The target folder is created if it does not exist so the SDK can write into it.
        if (!Directory.Exists(root))
        {
          Directory.CreateDirectory(root);
        }

        StringBuilder builder = new StringBuilder(1000);
        // A whole-file download (no begin or end given) is named by the file's own times.
        beginTime = beginTime ?? file.Begin;
        endTime = endTime ?? file.End;
        // The SDK naming call receives both times as SYSTEMTIME-style structures built field by
        // field.
        SDKImport.SystemTime starttime = new SDKImport.SystemTime()
        {
          wDay = (ushort)beginTime?.Day,
          wDayOfWeek = (ushort)beginTime?.DayOfWeek,
          wHour = (ushort)beginTime?.Hour,
          wMilliseconds = (ushort)beginTime?.Millisecond,
          wMinute = (ushort)beginTime?.Minute,
          wMonth = (ushort)beginTime?.Month,
          wSecond = (ushort)beginTime?.Second,
          wYear = (ushort)beginTime?.Year
        };
        SDKImport.SystemTime endtime = new SDKImport.SystemTime()
        {
          wDay = (ushort)endTime?.Day,
          wDayOfWeek = (ushort)endTime?.DayOfWeek,
          wHour = (ushort)endTime?.Hour,
          wMilliseconds = (ushort)endTime?.Millisecond,
          wMinute = (ushort)endTime?.Minute,
          wMonth = (ushort)endTime?.Month,
          wSecond = (ushort)endTime?.Second,
          wYear = (ushort)endTime?.Year
        };
        // The SDK builds a file name from the time range, channel and file type into the builder.
        int tt = SDKImport.AVDecoderAPI.AVDEC_MakeRecName(IntPtr.Zero, ref starttime, ref endtime, file.NORRIDOR.nChn, file.NORRIDOR.nFileType, builder);
        Device dev = DataEntry.Instance.GetModel<Device>(d => d.DeviceNo == file.DeviceNo);

        VSBase.Log.Logger.Verbose("AVDEC_MakeRecName:" + builder.ToString());
        // The literal "XXXXXXXX" in the SDK name is replaced by the device's name, or by the
        // device number if no device matches.
        string sfn = builder.ToString().Replace("XXXXXXXX", dev == null ? file.DeviceNo : dev.Name);

        // The caller's extension is kept on the SDK-made name; an extensionless storeFileName
        // leaves the name without one.
        string ext = Path.GetExtension(storeFileName);
        sfn = Path.ChangeExtension(sfn, ext);
        realStoreFileName = Path.Combine(root, sfn);

        //开始下载
        ret = SDKImport.NetMediaAPI.NETMEDIA_PBStartDown(h, p, file.ChannelNum + 1, begin, ednsecond, false, realStoreFileName, false);
        // A failed start closes the playback handle, and hdUser stays -1.
        if (ret != 0)
        {
          SDKImport.NetMediaAPI.NETMEDIA_PBClosePlayback(h);

          return ErrorCodes.Failed;
        }

        // The record is kept so GetDownloadProgress and StopDownloadRecordFile can find it by
        // counter and read its times and query type.
        hdUser = _downloadHandleUser;
        this._tasks.Add(new MediaHandle { DownloadHandle = h, DownloadHandleUser = hdUser, RecordFile = file });

        return ErrorCodes.Success;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        realStoreFileName = null;
        return ErrorCodes.Exp;
      }
    }

    /// <summary>
    /// Downloads an image or log file found by MediaQuery through the SDK's file download path,
    /// saving it under storeFileName; completion is reported by OnDownloadMessage.
    /// </summary>
    public ErrorCodes DownloadFile(out int hdRS, RecordInfo file, string storeFileName, out string realStoreFileName)
    {
      hdRS = -1;
      int h = -1;

      // Set before the switch so the early UnSupport returns still give the caller the requested
      // name.
      realStoreFileName = storeFileName;

      try
      {
        SDKImport.GPS_File_Attribute gpsType = SDKImport.GPS_File_Attribute.GPS_FILE_ATTRIBUTE_JPEG;
        // Only image and log files can be fetched through this path; record and RecordFileList types
        // return UnSupport before a handle number is used.
        switch (file.QueryType)
        {
          case PlaybackQueryType.Record:
            return ErrorCodes.UnSupport;
          case PlaybackQueryType.RecordFileList:
            return ErrorCodes.UnSupport;
          case PlaybackQueryType.Image:
            gpsType = SDKImport.GPS_File_Attribute.GPS_FILE_ATTRIBUTE_JPEG;
            break;
          case PlaybackQueryType.DeviceLog:
            gpsType = SDKImport.GPS_File_Attribute.GPS_FILE_ATTRIBUTE_LOG;
            break;
        }

        // The shared counter is advanced and returned before the download starts, so hdRS keeps
        // this value even when the start fails.
        this._downloadHandleUser++;

        hdRS = _downloadHandleUser;

        //打开下载句柄
        int ret = SDKImport.NetMediaAPI.NETMEDIA_DFOpenDownFile(out h, gpsType);

        // The counter is the user data, so OnDownloadMessage can find this task.
        SDKImport.NetMediaAPI.NETMEDIA_DFSetDFileMsgCB(h, (IntPtr)_downloadHandleUser, _downloadMsgCallback);

        //视频信息
        SDKImport.GPSFile_S fs = new SDKImport.GPSFile_S()
        {
          bRecording = file.NORRIDOR.bRecording,
          bStream = file.NORRIDOR.bStream,
          nAlarmInfo = file.NORRIDOR.nAlarmInfo,
          nChn = file.NORRIDOR.nChn,
          nChnMask = file.NORRIDOR.nChnMask,
          nDay = file.NORRIDOR.nDay,
          nFileLen = file.NORRIDOR.nFileLen,
          nFileOffset = file.NORRIDOR.nFileOffset,
          nFileType = file.NORRIDOR.nFileType,
          nLocation = file.NORRIDOR.nLocation,
          nMonth = file.NORRIDOR.nMonth,
          nSvrID = file.NORRIDOR.nSvrID,
          nYear = file.NORRIDOR.nYear,
          szDevIDNO = file.NORRIDOR.szDevIDNO,
          szFile = file.NORRIDOR.szFile,
          uiBegintime = file.NORRIDOR.uiBegintime,
          uiEndtime = file.NORRIDOR.uiEndtime
        };

        //开始下载
        ret = SDKImport.NetMediaAPI.NETMEDIA_DFStartDownFile(h, ref fs, storeFileName);
        // A failed start closes the download handle.
        if (ret != 0)
        {
          SDKImport.NetMediaAPI.NETMEDIA_DFCloseDownFile(h);

          return ErrorCodes.Failed;
        }

        // The local name is written back onto the caller's RecordInfo.
        file.FileNameLocal = realStoreFileName;

        // The entry keeps the SDK handle for stopping and the file's query type, which
        // OnDownloadMessage reports in its event.
        this._tasks.Add(new MediaHandle { DownloadHandle = h, DownloadHandleUser = _downloadHandleUser, RecordFile = file });

        return ErrorCodes.Success;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }
    }

    /// <summary>
    /// 获取下载进度
    /// </summary>
    /// <param name="progress"></param>
    /// <param name="hdUser"></param>
    /// <returns></returns>
    public ErrorCodes GetDownloadProgress(out int progress, int hdUser)
    {
      progress = 0;

      try
      {
        int time = 0;
        // An hdUser with no entry leaves task null, and the next line then throws into the catch,
        // which returns Exp.
        MediaHandle task = _tasks.Find((t) => t.DownloadHandleUser == hdUser);
        if (task.RecordFile.QueryType == PlaybackQueryType.Record)
        {
          // The SDK reports the downloaded position as a time in milliseconds.
          SDKImport.NetMediaAPI.NETMEDIA_PBGetDownTime(task.DownloadHandle, out time);

          //录像下载
          if (task != null)
          {
            // The full length is the file's span in milliseconds.
            int maxSize = (int)(task.RecordFile.NORRIDOR.uiEndtime - task.RecordFile.NORRIDOR.uiBegintime) * 1000;

            // Progress is a percentage of time downloaded; for example 150000 ms of a 600-second
            // file gives 150000 / 600000 × 100 = 25.
            progress = (int)(((double)time / (double)maxSize) * 100.0);
          }
        }
        else if (task.RecordFile.QueryType == PlaybackQueryType.Image)
        {
          //图片下载

        }

        // Image downloads, and any type not handled above, leave progress at 0 and still report
        // Success.
        return ErrorCodes.Success;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }
    }

    /// <summary>
    /// Stops a download found by its counter and drops its entry; an unknown counter returns
    /// InvalidHandle.
    /// </summary>
    public ErrorCodes StopDownloadRecordFile(int hdUser)
    {
      MediaHandle item = null;
      try
      {
        item = _tasks.Find((t) => t.DownloadHandleUser == hdUser);
        if (item == null)
        {
          return ErrorCodes.InvalidHandle;
        }

        if (item != null)
        {
          SDKImport.NetMediaAPI.NETMEDIA_PBStopDown(item.DownloadHandle);

          // Record downloads also close the playback handle opened for them.
          if (item.RecordFile.QueryType == PlaybackQueryType.Record)
          {
            SDKImport.NetMediaAPI.NETMEDIA_PBClosePlayback(item.DownloadHandle);
          }
        }

        // Once removed, later download messages for this counter are ignored by
        // OnPlaybackDownloadMessage and OnDownloadMessage.
        _tasks.Remove(item);

        return ErrorCodes.Success;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }
    }
#endregion

    #region 备用
    /// <summary>
    /// Captures the current frame to disk: JPEG for live video, BMP for remote playback, and the
    /// file player's format for local files; snapFile returns the name actually used.
    /// </summary>
    public ErrorCodes Snap(int playHandle, PlayMode vs, string storeFile, out string snapFile)
    {

      snapFile = storeFile;
      try
      {
        if (string.IsNullOrWhiteSpace(storeFile))
          return ErrorCodes.ParamError;

        int ret = -1;
        if (vs == PlayMode.Live)
        {
          // The extension check is case-sensitive, and a mismatched name gets .jpg appended rather
          // than replaced, so "a.png" becomes "a.png.jpg".
          if (Path.GetExtension(storeFile) != ".jpg")
          {
            snapFile = storeFile + ".jpg";
          }

          ret = SDKImport.NetMediaAPI.NETMEDIA_CaptureJPEG(playHandle, snapFile);
        }
        else if (vs == PlayMode.PlaybackRemote)
        {
          // Remote playback snapshots follow the same rule with .bmp.
          if (Path.GetExtension(storeFile) != ".bmp")
          {
            snapFile = storeFile + ".bmp";
          }

          ret = SDKImport.NetMediaAPI.NETMEDIA_PBCaptureBMP(playHandle, snapFile);
        }
        else if (vs == PlayMode.PlayLocalFile)
        {
          // The local player chooses the final name; an empty or blank result counts as failure.
          string sfile = this.FilePlayer.Snap(playHandle, storeFile);
          snapFile = sfile;

          ret = string.IsNullOrWhiteSpace(sfile) ? -1 : 0;
        }

        return ret == 0 ? ErrorCodes.Success : ErrorCodes.Failed;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }
    }

    /// <summary>
    /// Asks the device itself to take a picture; the image is collected by OnDeviceSnapData and
    /// published by OnDeviceSnapMessage as a DeviceSnapResultEvent, so this only reports whether
    /// the request started.
    /// </summary>
    public ErrorCodes SnapDevice(VideoChannel channel, object userParam)
    {
      int handle = -1;

      try
      {
        if (channel == null || channel.DVR == null)
          return ErrorCodes.ParamError;

        // Subscribers are told about the snapshot before the SDK is asked for it.
        this._eventAggregator?.GetEvent<BeforeDeviceSnapEvent>().Publish(new BeforeDeviceSnapEventArg() { Device = channel.DVR });

        // The snapshot handle comes back through the out argument; the open result is not checked.
        SDKImport.NetMediaAPI.NETMEDIA_SNOpenSnapshot(out handle, channel.DVR.DeviceNo, channel.Number);

        // Both callbacks get the snapshot handle as user data, the key used for _snapTask.
        SDKImport.NetMediaAPI.NETMEDIA_SNSetSnapMsgCB(handle, (IntPtr)handle, _deviceSnapMsgCallback);
        SDKImport.NetMediaAPI.NETMEDIA_SNSetSnapDataCB(handle, (IntPtr)handle, _deviceSnapDataCallback);

        // The task is registered before starting so the first data chunk finds it; a handle number
        // that is already a key makes Add throw, which is returned as Exp.
        this._snapTask.Add(handle, new DeviceSnapTask() { ChannelNumber = channel.Number, DeviceNo = channel.DVR.DeviceNo, UserData = userParam });

        // On a failed start the task stays in _snapTask and Failed is returned.
        int ret = SDKImport.NetMediaAPI.NETMEDIA_SNStartSnapshot(handle);

        return ret == 0 ? ErrorCodes.Success : ErrorCodes.Failed;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }
    }

    /// <summary>
    /// 云台控制
    /// </summary>
    /// <param name="realHandle"></param>
    /// <param name="cmd"></param>
    /// <param name="speed"></param>
    /// <param name="preset"></param>
    /// <returns></returns>
    public ErrorCodes PTZControl(int realHandle, PTZCommand cmd, int speed, int preset)
    {
      try
      {
        // The integer speed is multiplied by 255 for the SDK, so 1 becomes 255 and 0 stays 0.
        int val = (int)((float)speed * 255);
        SDKImport.PTZCMD cmd2 = SDKImport.PTZCMD.GPS_PTZ_MOVE_STOP;
        switch (cmd)
        {
          case PTZCommand.Stop:
            cmd2 = SDKImport.PTZCMD.GPS_PTZ_MOVE_STOP;
            break;
          case PTZCommand.Up:
            cmd2 = SDKImport.PTZCMD.GPS_PTZ_MOVE_TOP;
            break;
          case PTZCommand.Down:
            cmd2 = SDKImport.PTZCMD.GPS_PTZ_MOVE_BOTTOM;
            break;
          case PTZCommand.Left:
            cmd2 = SDKImport.PTZCMD.GPS_PTZ_MOVE_LEFT;
            break;
          case PTZCommand.Right:
            cmd2 = SDKImport.PTZCMD.GPS_PTZ_MOVE_RIGHT;
            break;
          case PTZCommand.RightUp:
            cmd2 = SDKImport.PTZCMD.GPS_PTZ_MOVE_RIGHT_TOP;
            break;
          case PTZCommand.RightDown:
            cmd2 = SDKImport.PTZCMD.GPS_PTZ_MOVE_RIGHT_BOTTOM;
            break;
          case PTZCommand.LeftDown:
            cmd2 = SDKImport.PTZCMD.GPS_PTZ_MOVE_LEFT_BOTTOM;
            break;
          case PTZCommand.LeftUp:
            cmd2 = SDKImport.PTZCMD.GPS_PTZ_MOVE_LEFT_TOP;
            break;
          case PTZCommand.FocusIn:
            cmd2 = SDKImport.PTZCMD.GPS_PTZ_FOCUS_ADD;
            break;
          case PTZCommand.FocusOut:
            cmd2 = SDKImport.PTZCMD.GPS_PTZ_FOCUS_DEL;
            break;
          case PTZCommand.IRISIn:
            cmd2 = SDKImport.PTZCMD.GPS_PTZ_LIGHT_ADD;
            break;
          case PTZCommand.IRISOut:
            cmd2 = SDKImport.PTZCMD.GPS_PTZ_LIGHT_DEL;
            break;
          case PTZCommand.ZoomIn:
            cmd2 = SDKImport.PTZCMD.GPS_PTZ_ZOOM_ADD;
            break;
          case PTZCommand.ZoomOut:
            cmd2 = SDKImport.PTZCMD.GPS_PTZ_ZOOM_DEL;
            break;
          case PTZCommand.LightOn:
            cmd2 = SDKImport.PTZCMD.GPS_PTZ_LIGHT_OPEN;
            break;
          case PTZCommand.LightOff:
            cmd2 = SDKImport.PTZCMD.GPS_PTZ_LIGHT_CLOSE;
            break;
          case PTZCommand.WiperOn:
            cmd2 = SDKImport.PTZCMD.GPS_PTZ_WIPER_OPEN;
            break;
          case PTZCommand.WiperOff:
            cmd2 = SDKImport.PTZCMD.GPS_PTZ_WIPER_CLOSE;
            break;
          case PTZCommand.CruiseOn:
            cmd2 = SDKImport.PTZCMD.GPS_PTZ_CRUISE;
            break;
          case PTZCommand.PresetSet:
            cmd2 = SDKImport.PTZCMD.GPS_PTZ_PRESET_SET;
            break;
          case PTZCommand.PresetGo:
            cmd2 = SDKImport.PTZCMD.GPS_PTZ_PRESET_MOVE;
            break;
          case PTZCommand.PresetDel:
            cmd2 = SDKImport.PTZCMD.GPS_PTZ_PRESET_DEL;
            break;
          // Commands with no SDK mapping return UnSupport without calling the SDK.
          default:
            return ErrorCodes.UnSupport;
        }

        int result = SDKImport.NetMediaAPI.NETMEDIA_PtzCtrl(realHandle, (int)cmd2, val, preset);
        return result == 0 ? ErrorCodes.Success : ErrorCodes.Failed;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }
    }

    /// <summary>
    /// 获取视频的流速
    /// </summary>
    /// <param name="flowRate"></param>
    /// <param name="realHandle"></param>
    /// <returns></returns>
    public ErrorCodes GetVideoFlowRate(out int flowRate, int realHandle)
    {
      flowRate = 0;
      try
      {
        // The flow rate comes straight from the SDK for the given real-play handle.
        int ret = SDKImport.NetMediaAPI.NETMEDIA_GetFlowRate(realHandle, out flowRate);

        return ret == 0 ? ErrorCodes.Success : ErrorCodes.Failed;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
        return ErrorCodes.Exp;
      }
    }

    #endregion

    #region 本地函数
    /// <summary>
    /// Raises VideoDecoding with the decoded YUV planes; the user data is passed on as the play
    /// handle.
    /// </summary>
    private void OnRealDecode(IntPtr pY, int nYStride, IntPtr pU, IntPtr pV, int nUVStride, int nWidth, int nHeight, ulong nStamp, int nType, IntPtr pUsr)
    {
      // The last argument is the sum of the Y and UV strides, and the Y pointer serves as the data
      // pointer.
      if (VideoDecoding != null)
        VideoDecoding((int)pUsr, new FrameInfo
        {
          Width = nWidth,
          Height = nHeight,
          YStride = nYStride,
          Y = pY,
          U = pU,
          V = pV,
          UVStride = nUVStride
        }, pY, nYStride + nUVStride);
    }

    /// <summary>
    /// Handles search status messages: a finished or failed message closes the search after a short
    /// delay and gives the caller a final callback with a null record.
    /// </summary>
    private void OnQueryMessage(int msg, int param, IntPtr userData)
    {
      QueryTask task = null;

      try
      {
        // The raw message number is read as the SDK's download message type.
        SDKImport.GPS_Download_MSG msg2 = (SDKImport.GPS_Download_MSG)msg;
        // The user data is the search handle registered in MediaQuery.
        int handle = (int)userData;

        //判断句柄是否存在，防止在任务结束时发送其他回调进来
        if (!this._queryTasks.ContainsKey(handle))
        {
          return;
        }

        task = this._queryTasks[handle];

        // Other message types are ignored here.
        if (msg2 == SDKImport.GPS_Download_MSG.GPS_DOWNLOAD_MSG_FINISHED)
        {
          // Stop and close wait 200 ms on a pool thread rather than run inside the SDK callback.
          Task.Factory.StartNew((hd) =>
          {
            Thread.Sleep(200);
            SDKImport.NetMediaAPI.NETMEDIA_SFStopSearchFile(int.Parse(hd.ToString()));
            SDKImport.NetMediaAPI.NETMEDIA_SFCloseSearchFile(int.Parse(hd.ToString()));
          },
          handle);

          //此次搜索结束 
          task.Callback(task.Device.ID, null, task.QueryType, ErrorCodes.Success);
        }
        else if (msg2 == SDKImport.GPS_Download_MSG.GPS_DOWNLOAD_MSG_FAILED)
        {
          Task.Factory.StartNew((hd) =>
          {
            Thread.Sleep(200);
            SDKImport.NetMediaAPI.NETMEDIA_SFStopSearchFile(int.Parse(hd.ToString()));
            SDKImport.NetMediaAPI.NETMEDIA_SFCloseSearchFile(int.Parse(hd.ToString()));
          },
          handle);

          //查询结束
          task.Callback(task.Device.ID, null, task.QueryType, ErrorCodes.Failed);
        }

      }
      catch (Exception ex)
      {
        // If the failure happens after the task was found, the caller still gets a final callback
        // with Exp.
        VSBase.Log.Logger.Exp(ex);

        //查询结束
        task?.Callback?.Invoke(task.Device.ID, null, task.QueryType, ErrorCodes.Exp);
      }
    }

    /// <summary>
    /// Receives one found file per call and reports it to the query's callback with status
    /// Transferring.
    /// </summary>
    private void OnQueryFile(IntPtr filePtr, IntPtr pUsr)
    {
      try
      {
        int handle = (int)pUsr;
        // Unlike OnQueryMessage, an unknown handle makes the indexer throw, and the exception is
        // only logged.
        QueryTask task = this._queryTasks[handle];

        // The native structure is copied into a managed GPSFile_S.
        SDKImport.GPSFile_S filestruct = (SDKImport.GPSFile_S)Marshal.PtrToStructure(filePtr, typeof(SDKImport.GPSFile_S));

        // Begin and End are midnight of the file's date plus its second offsets, so uiBegintime
        // 3600 gives 01:00:00; file type -1 maps to All, 0 to Normal and anything else to Alarm.
        task.Callback(task.Device.ID,
            new RecordInfo
            {
              DeviceNo = task.Device.DeviceNo,
              ChannelNum = filestruct.nChn,
              FilePath = filestruct.szFile,
              Begin = DateTime.Parse(string.Format("{0}-{1}-{2} 00:00:00", filestruct.nYear, filestruct.nMonth, filestruct.nDay)).AddSeconds(filestruct.uiBegintime),
              End = DateTime.Parse(string.Format("{0}-{1}-{2} 00:00:00", filestruct.nYear, filestruct.nMonth, filestruct.nDay)).AddSeconds(filestruct.uiEndtime),
              FileLenght = filestruct.nFileLen,
              RecordType = filestruct.nFileType == -1 ? RecordType.All : (filestruct.nFileType == 0 ? RecordType.Normal : RecordType.Alarm),
              Location = task.Location,
              QueryType = task.QueryType,
              NORRIDOR = new RecordFileInfoNORRIDOR()
              {
                bRecording = filestruct.bRecording,
                bStream = filestruct.bStream,
                nAlarmInfo = filestruct.nAlarmInfo,
                nChn = filestruct.nChn,
                nChnMask = filestruct.nChnMask,
                nDay = filestruct.nDay,
                nFileLen = filestruct.nFileLen,
                nFileOffset = filestruct.nFileOffset,
                nFileType = filestruct.nFileType,
                nLocation = filestruct.nLocation,
                nMonth = filestruct.nMonth,
                nSvrID = filestruct.nSvrID,
                nYear = filestruct.nYear,
                szDevIDNO = filestruct.szDevIDNO,
                szFile = filestruct.szFile,
                uiBegintime = filestruct.uiBegintime,
                uiEndtime = filestruct.uiEndtime
              }
            }, task.QueryType, ErrorCodes.Transferring);
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Exp(ex);
      }
    }

    /// <summary>
    /// Handles remote playback messages, which carry the playback handle as user data.
    /// </summary>
    private void OnPlaybackMessage(int msg, IntPtr userData)
    {
      SDKImport.REAL_MSG_TYPE msg2 = (SDKImport.REAL_MSG_TYPE)msg;
      switch (msg2)
      {
        // After a 200 ms delay on a pool thread, PlaybackFinishedEvent is published with the
        // handle so the UI can stop playback.
        case SDKImport.REAL_MSG_TYPE.NETMEDIA_REAL_MSG_PLAY_FINISHED:
          // 录像回放播放结束 - 前端需要停止回放
          Task.Factory.StartNew((hd) =>
          {
            Thread.Sleep(200);
            this._eventAggregator?.GetEvent<PlaybackFinishedEvent>().Publish(new PlaybackFinishedEventArg() { PlayHandle = int.Parse(hd.ToString()) });
          },
          (int)userData);

          break;
        // Every other message type is ignored.
        case SDKImport.REAL_MSG_TYPE.NETMEDIA_REAL_MSG_USR_ERROR:
        case SDKImport.REAL_MSG_TYPE.NETMEDIA_REAL_MSG_USR_FULL_ERROR:
        case SDKImport.REAL_MSG_TYPE.NETMEDIA_REAL_MSG_MS_DISCONNECT:
        case SDKImport.REAL_MSG_TYPE.NETMEDIA_REAL_MSG_CNT_DEV_FD:
        case SDKImport.REAL_MSG_TYPE.NETMEDIA_REAL_MSG_UNKNOW:
        case SDKImport.REAL_MSG_TYPE.NETMEDIA_REAL_MSG_CNT_DEV_SUC:
        case SDKImport.REAL_MSG_TYPE.NETMEDIA_REAL_MSG_CNT_MS_SUC:
        case SDKImport.REAL_MSG_TYPE.NETMEDIA_REAL_MSG_CNT_MS_FD:
        case SDKImport.REAL_MSG_TYPE.NETMEDIA_REAL_MSG_SUCCESS:
        case SDKImport.REAL_MSG_TYPE.NETMEDIA_REAL_MSG_FINISHED:
        default:
          break;
      }
    }

    /// <summary>
    /// Same forwarding as OnRealDecode, for remote playback decode callbacks.
    /// </summary>
    private void OnPlaybackDecode(IntPtr pY, int nYStride, IntPtr pU, IntPtr pV, int nUVStride, int nWidth, int nHeight, ulong nStamp, int nType, IntPtr pUsr)
    {
      VideoDecoding?.Invoke((int)pUsr, new FrameInfo
      {
        Width = nWidth,
        Height = nHeight,
        YStride = nYStride,
        Y = pY,
        U = pU,
        V = pV,
        UVStride = nUVStride
      }, pY, nYStride + nUVStride);
    }
    /// <summary>
    /// 回放回调
    /// </summary>
    /// <param name="pFrameBuf"></param>
    /// <param name="nFrameLen"></param>
    /// <param name="nFrameType"></param>
    /// <param name="llFrameStamp"></param>
    /// <param name="pUsr"></param>
    private void OnPlaybackFrame(IntPtr pFrameBuf, int nFrameLen, int nFrameType, ulong llFrameStamp, IntPtr pUsr)
    {
      // The user data is the playback handle set in StartPlaybackByFile.
      int playhandle = (int)pUsr;

      // The frame type is compared with four characters packed into an int, most significant
      // first; only this tag is parsed, as a small binary frame with a 2-byte kind, a 2-byte
      // subtype and then a payload from offset 4.
      if (nFrameType == ((int)('c' << 24) | ((int)'d' << 16) | ((int)'9' << 8) | '9'))
      {
        //简单帧头（2字节）
        byte[] h1 = new byte[2];
        // The header bytes are read with BitConverter, so they follow the machine's byte order.
        Marshal.Copy(pFrameBuf, h1, 0, 2);

        //简单帧结构类型（2字节）
        byte[] h2 = new byte[2];
        Marshal.Copy(pFrameBuf + 2, h2, 0, 2);

        //解析
        ushort h1v = BitConverter.ToUInt16(h1, 0);
        ushort h2v = BitConverter.ToUInt16(h2, 0);


        // A 44-byte frame of kind 1 is read as a GPS payload.
        if (nFrameLen == 44 && h1v == 0x0001) //GPS简单帧结构
        {
          SDKImport.TJ_BinEncode_GPS gps = (SDKImport.TJ_BinEncode_GPS)Marshal.PtrToStructure(pFrameBuf + 4, typeof(SDKImport.TJ_BinEncode_GPS));

          // Only a fix with status 'A' is published; any other status is silently skipped, so the
          // track has gaps rather than invalid points.
          // A frame that arrives after StopPlayback took its task off is passed over.
          PlaybackTask task;
          if (gps.cGpsStatus == 'A' && _playbackTasks.TryGetValue(playhandle, out task))
          {
            // Latitude and longitude are degrees plus minutes/60 plus seconds/3600, with seconds
            // stored scaled by 10^7; for example 31°, 30' and 180000000 give 31 + 0.5 + 0.005 =
            // 31.505.
            double Lat = gps.cLatitudeDegree + gps.cLatitudeCent / 60.0 + (gps.lLatitudeSec / 10000000.0) / 3600;
            double Lon = gps.cLongitudeDegree + gps.cLongitudeCent / 60.0 + (gps.lLongitudeSec / 10000000.0) / 3600;
            // West longitudes and south latitudes are made negative.
            if (gps.cDirectionLongitude == 'W')
            {
              Lon = -Lon;
            }
            if (gps.cDirectionLatitude == 'S')
            {
              Lat = -Lat;
            }

            // Speed and heading are stored in hundredths and divided by 100; the stamp is taken as
            // microseconds since 1970, so whole seconds are added and the fraction is dropped.
            GPSData data = new GPSData
            {
              LatLng = new LatLng()
              {
                Coor = CoordinateTypes.WGS84,
                Lat = Lat,
                Lng = Lon
              },
              IsValid = true,
              Speed = ((double)gps.usSpeed / 100),
              SpeedUnit = gps.cSpeedUnit == 0 ? SpeedUnit.KM : (gps.cSpeedUnit == 1 ? SpeedUnit.KNOT : SpeedUnit.MetersPerSecond),
              Direction = (int)((double)gps.usGpsAngle / 100),
              Time = DateTime.Parse("1970-01-01").AddSeconds(llFrameStamp / 1000000),
              DeviceID = task.Device.ID
            };

            //播放进度变化
            this._eventAggregator?.GetEvent<PlaybackGPSCallbackEvent>().Publish(new PlaybackGPSCallbackEventArgs() { Device = task.Device, GPS = data });
          }
        }
        else if (nFrameLen == 10 && h1v == (ushort)0x0002)
        {
          // A 10-byte frame of kind 2 is read as a G-sensor payload.
          SDKImport.TJ_BinEncode_GSensor gsensor = (SDKImport.TJ_BinEncode_GSensor)Marshal.PtrToStructure(pFrameBuf + 4, typeof(SDKImport.TJ_BinEncode_GSensor));
        }

        return;
      }
      else if (nFrameType == ((int)('c' << 24) | ((int)'d' << 16) | ((int)'2' << 8) | '0'))
      {
        // Frames with these other two tags, and any untagged frame type, are ignored.
        return;
      }
      else if (nFrameType == ((int)('c' << 24) | ((int)'d' << 16) | ((int)'1' << 8) | '\0'))
      {
        return;
      }
    }

    /// <summary>
    /// Handles messages for a record download started by DownloadRecordFile, whose user data is the
    /// download counter.
    /// </summary>
    private void OnPlaybackDownloadMessage(int msg, IntPtr userData)
    {
      int handle = (int)userData;

      // A message for a download that was stopped and taken off the list is passed over.
      MediaHandle task = this._tasks.Find(t => t.DownloadHandleUser == handle);
      if (task == null)
        return;

      // The message number uses the same enum as playback messages.
      SDKImport.REAL_MSG_TYPE msg2 = (SDKImport.REAL_MSG_TYPE)msg;
      switch (msg2)
      {
        // Playback-finished on a download handle means the file is complete; the handle is stopped
        // and closed after 200 ms on a pool thread, and Completed is published with the counter.
        case SDKImport.REAL_MSG_TYPE.NETMEDIA_REAL_MSG_PLAY_FINISHED:
          // 录像下载进度到 100,可显示下载完成。
          Task.Factory.StartNew((hd) =>
          {
            Thread.Sleep(200);
            SDKImport.NetMediaAPI.NETMEDIA_PBStopDown(int.Parse(hd.ToString()));
            SDKImport.NetMediaAPI.NETMEDIA_PBClosePlayback(int.Parse(hd.ToString()));
          },
          task.DownloadHandle);
          this._eventAggregator?.GetEvent<DownloadMsgEvent>().Publish(new DownloadMsgEventArgs() { DownloadHandle = task.DownloadHandleUser, DownloadType = PlaybackQueryType.Record, MsgType = MsgType.Completed });

          break;
        // These failure messages publish Failed; the SDK handle is not closed here and the entry
        // stays in _tasks.
        case SDKImport.REAL_MSG_TYPE.NETMEDIA_REAL_MSG_USR_ERROR:
        case SDKImport.REAL_MSG_TYPE.NETMEDIA_REAL_MSG_USR_FULL_ERROR:
        case SDKImport.REAL_MSG_TYPE.NETMEDIA_REAL_MSG_MS_DISCONNECT:
        case SDKImport.REAL_MSG_TYPE.NETMEDIA_REAL_MSG_CNT_DEV_FD:
          this._eventAggregator?.GetEvent<DownloadMsgEvent>().Publish(new DownloadMsgEventArgs() { DownloadHandle = task.DownloadHandleUser, DownloadType = PlaybackQueryType.Record, MsgType = MsgType.Failed });
          break;
        case SDKImport.REAL_MSG_TYPE.NETMEDIA_REAL_MSG_UNKNOW:
        case SDKImport.REAL_MSG_TYPE.NETMEDIA_REAL_MSG_CNT_DEV_SUC:
        case SDKImport.REAL_MSG_TYPE.NETMEDIA_REAL_MSG_CNT_MS_SUC:
        case SDKImport.REAL_MSG_TYPE.NETMEDIA_REAL_MSG_CNT_MS_FD:
        case SDKImport.REAL_MSG_TYPE.NETMEDIA_REAL_MSG_SUCCESS:
        default:
          break;
      }
    }

    /// <summary>
    /// Handles messages from the file download path used by DownloadFile; an unknown counter is
    /// ignored.
    /// </summary>
    private void OnDownloadMessage(int nMsg, int nParam, IntPtr pUsr)
    {
      MediaHandle task = this._tasks.Find(t => t.DownloadHandleUser == (int)pUsr);
      if (task != null)
      {
        // Only message value 3 is acted on; all others are ignored.
        if (nMsg == 0x03)
        {
          //异步关闭，防止卡死在这个过程。
          Task.Factory.StartNew(_taskTemp =>
          {
            // The task object is the state argument, so the pool thread closes the handle and
            // publishes Completed with the file's own query type.
            SDKImport.NetMediaAPI.NETMEDIA_DFStopDownFile((_taskTemp as MediaHandle).DownloadHandle);
            SDKImport.NetMediaAPI.NETMEDIA_DFCloseDownFile((_taskTemp as MediaHandle).DownloadHandle);

            DownloadMsgEventArgs res = new DownloadMsgEventArgs();
            res.DownloadHandle = (_taskTemp as MediaHandle).DownloadHandleUser;
            res.MsgType = MsgType.Completed;
            res.DownloadType = (_taskTemp as MediaHandle).RecordFile.QueryType;

            this._eventAggregator?.GetEvent<DownloadMsgEvent>().Publish(res);
          },
          task);
        }
      }
    }

    /// <summary>
    /// Publishes a finished device snapshot: message value -12 triggers the copy of the collected
    /// bytes and the DeviceSnapResultEvent; all other messages are ignored.
    /// </summary>
    private void OnDeviceSnapMessage(int msg, IntPtr user)
    {
      try
      {
        if (msg == -12)
        {
          int handle = (int)user;

          if (!this._snapTask.ContainsKey(handle))
          {
            return;
          }

          DeviceSnapTask task = this._snapTask[handle];
          // Only the DataLenght bytes filled so far are copied, not the whole buffer.
          byte[] data = new byte[task.DataLenght];
          Array.Copy(task.Data, data, data.Length);

          //获取设备
          Device dev = DataEntry.Instance.GetAll<Device>().Find(d => d.DeviceNo == task.DeviceNo);
          // The channel is picked by using ChannelNumber as an index into the device's Channels
          // list.
          VideoChannel channel = dev.Channels[task.ChannelNumber];

          //移除掉
          this._snapTask.Remove(handle);

          // The task is already gone from _snapTask before subscribers run, so later data for this
          // handle is dropped.
          this._eventAggregator?.GetEvent<DeviceSnapResultEvent>().Publish(new DeviceSnapResultEventArgs() { ImageData = data, Channel = channel, UserParam = task.UserData });
        }
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Error("解析设备抓拍回调数据出错：" + ex.Message);
      }
    }

    /// <summary>
    /// Collects one chunk of snapshot image data into the task's buffer at the position the SDK
    /// gives.
    /// </summary>
    private void OnDeviceSnapData(IntPtr pBuf, int nLen, int nPos, IntPtr pUsr)
    {
      try
      {
        int handle = (int)pUsr;

        if (!this._snapTask.ContainsKey(handle))
        {
          return;
        }

        DeviceSnapTask task = this._snapTask[handle];
        // A fixed buffer of 1 MiB is allocated on the first chunk and reused for later chunks.
        if (task.Data == null)
        {
          task.Data = new byte[1024 * 1024];
        }

        // Each chunk is copied at its own offset nPos, so chunks are placed by position rather
        // than by arrival order.
        Marshal.Copy(pBuf, task.Data, nPos, nLen);
        // The length is a running sum of chunk sizes; for example chunks of 4096 and 1000 bytes
        // give 5096, which OnDeviceSnapMessage then copies out.
        task.DataLenght += nLen;
      }
      catch (Exception ex)
      {
        VSBase.Log.Logger.Error("处理设备抓拍回调数据出错：" + ex.Message);
      }
    }
#endregion
  }
}
