/*
 * Static P/Invoke declarations for the native media library, grouped by session kind: live video,
 * live audio, snapshots, talkback, broadcast, playback and download of recorded files, file
 * download, and file search. Most groups share one handle pattern. An Open call writes an int
 * handle through an out or ref parameter, Set calls attach callbacks or a server to it, Start and
 * Stop run it, and Close releases it, with the same int passed to each later call. Delegates
 * handed to any callback registration become native function pointers, so the caller must keep
 * each delegate referenced for as long as the library may invoke it.
 */
using System;
using System.Runtime.InteropServices;

namespace Platform.NORRIDOR.SDKImport
{
    class NetMediaAPI
    {
        /// <summary>
        /// The relative path is resolved by the Windows loader against the process's search paths,
        /// so the DLL must sit under platformSDK\norridor beside the executable or every call below
        /// throws DllNotFoundException on first use.
        /// </summary>
        const string _netMediaAPIFilePath = @"platformSDK\norridor\libnetmedia.dll";

        #region 声音通道等值
        /// <summary>
        /// Private constant, so code outside this class cannot reference it.
        /// </summary>
        const int NETMEDIA_AUDIO_MIC_CHANNEL = 98;
        #endregion

        #region 初始化相关
        /// <summary>
        /// The optional arguments are C# defaults compiled into each call site, so changing them
        /// here only affects code recompiled against this class. The library itself simply receives
        /// whatever values arrive.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_Initialize(int type,
            uint uiNetPoolSockCtxtNum = 128,
            uint uiNetPoolBufNum = 2000,
            uint thrd = 2);

        /// <summary>
        /// Takes no handle and returns nothing, so the caller gets no status from it.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern void NETMEDIA_UnInitialize();
        #endregion

        #region 实时音视频相关
        /// <summary>
        /// lpRealHandle is ref rather than out, so the caller's variable must be assigned before
        /// the call and the library's value is copied back into it. nMode crosses as the underlying
        /// integer of StreamTypes, and bTransmit as a four-byte Win32 BOOL by default.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_OpenRealPlay(
            [In, MarshalAs(UnmanagedType.LPStr)] string szDevIDNO,
            int nChn,
            StreamTypes nMode,
            int nCntMode,
            bool bTransmit,
            ref int lpRealHandle);

        /// <summary>
        /// Registers an FUNRealDataCB on a handle from NETMEDIA_OpenRealPlay. pUsr crosses as a raw
        /// pointer, so reaching a managed object from it needs something like GCHandle.ToIntPtr.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_SetRealDataCallBackEx(int lRealHandle, IntPtr pUsr, FUNRealDataCB realDataCallback);

        /// <summary>
        /// Same handle and pUsr rules as the data callback above, but takes an FUNRealDecCB, the
        /// delegate type NETMEDIA_PBSetRealDecCallBack also uses.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_SetRealDecCallBack(int lRealHandle, IntPtr pUsr, FUNRealDecCB realDataCallback);
       
        /// <summary>
        /// hWnd is a raw native window handle passed as IntPtr; bPriorRGB16 defaults to false at
        /// the call site and crosses as a four-byte BOOL.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_StartRealPlay(int lRealHandle, IntPtr hWnd, bool bPriorRGB16 = false);

        /// <summary>
        /// Counterpart of NETMEDIA_StartRealPlay, taking the same handle.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_StopRealPlay(int lRealHandle);
        #endregion 

        #region 实时音视频高级功能

        /// <summary>
        /// 注册视频解码之前置入的数据流处理回调函数（注意该函数与NETMEDIA_SetRealDataCallBackEx不同，SetRealDataCallBackEx置入的回调函数获取到的是
        /// 原始码流，未做流合并处理，属于错误数据流，一般情况下该函数不进行调用。如果用户开发时需要修改视频数据流，需要对这一块数据流进行处理，那么就用SetRealDecUsrDataCallBx
        /// 注册一个回调，系统会将该回调紧邻编码器之前置入数据流，如果注册回调执行内容较为耗时会影响到整个回放播放效率）
        /// lRealHandle：视频回放或查看的句柄
        /// pUsr：内部回调函数返回是携带的对象
        /// callback：回调函数
        /// </summary>
        /// <param name="lRealHandle"></param>
        /// <param name="pUsr"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_SetRealDecUsrDataCallBack(int lRealHandle, IntPtr pUsr, FUNDecUsrDataCB callback);

        /// <summary>
        /// 调用该接口可以改变调用库的工作模式如libnetmedia.dll，通过该函数可以改变库的工作模式，使得其工作在直连或转发两种模式下。默认情况下系统工作在直连模式下
        /// lRealHandle：视频回放或查看的句柄
        /// mode：工作模式。如果该参数为CLIENT模式，则调用该函数将当前使用的lRealHandle代表的视频查看句柄，调入转发模式。如果该参数为SERVER，则调用该函数将当前
        ///       使用的lRealHandle代表的视频查看句柄，调入直连模式。
        /// </summary>
        /// <param name="lRealHandle"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_SetStreamMode(int lRealHandle, StreamMode mode);
       
        /// <summary>
        /// 实时视频抓图成JPEG图片
        /// </summary>
        /// <param name="lRealHandle"></param>
        /// <param name="szJPEGFile"></param>
        /// <returns></returns>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_CaptureJPEG(int lRealHandle, [In, MarshalAs(UnmanagedType.LPStr)] string szJPEGFile);
       
        /// <summary>
        /// 实时视频抓图成BMP图片
        /// </summary>
        /// <param name="lRealHandle"></param>
        /// <param name="szBmpFile"></param>
        /// <returns></returns>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_CaptureBMP(int lRealHandle, [In, MarshalAs(UnmanagedType.LPStr)] string szBmpFile);
        
        /// <summary>
        /// 开关音频开关
        /// </summary>
        /// <param name="realHandle"></param>
        /// <param name="play"></param>
        /// <returns></returns>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_PlaySound(int realHandle, int play);
        
        /// <summary>
        /// 音频音量调整范围：在开启播放模式时，调整音频音量（音量值从0～100)
        /// </summary>
        /// <param name="realHandle"></param>
        /// <param name="volume"></param>
        /// <returns></returns>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_SetVolume(int realHandle, Int16 volume);
        
        /// <summary>
        /// 语音对讲时打开音频通道，使用中的realHandle如果需要进行语音对讲，需通过该接口，打开音频通道,同时需要配套使用NETMEDIA_TBOpenTalkback该函数才能工作。
        /// </summary>
        /// <param name="realHandle"></param>
        /// <returns></returns>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_RequireAudio(int realHandle);

        /// <summary>
        /// 获取lRealHandle对应的视频查看句柄的实时码流流量。该函数获取到的lpFlowRate类型以字节为单位。
        /// </summary>
        /// <param name="lRealHandle"></param>
        /// <param name="lpFlowRate"></param>
        /// <returns></returns>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_GetFlowRate(int lRealHandle, out int lpFlowRate);

        /// <summary>
        /// 云台控制接口
        /// </summary>
        /// <param name="lRealHandle"></param>
        /// <param name="nCommand"></param>
        /// <param name="nSpeed"></param>
        /// <param name="nParam"></param>
        /// <returns></returns>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_PtzCtrl(int lRealHandle, int nCommand, int nSpeed, int nParam);

        #endregion

        #region 实时音频

        /// <summary>
        /// Live audio counterpart of NETMEDIA_OpenRealPlay. Here nMode is a plain int instead of
        /// StreamTypes, and the handle comes back through out, so the caller's variable need not be
        /// assigned first.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_RAOpenRealAudio(
          [In, MarshalAs(UnmanagedType.LPStr)] string szDevIDNO,
          int nChn,
          int nMode,
          int nCntMode,
          bool bTransmit,
          out int lpRealHandle);

        /// <summary>
        /// szIP and szSession are converted to ANSI strings; usPort is an unsigned 16-bit value, so
        /// any port from 0 to 65535 fits.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_RASetRealServer(int lRealHandle,
           [In, MarshalAs(UnmanagedType.LPStr)] string szIP,
           UInt16 usPort,
           [In, MarshalAs(UnmanagedType.LPStr)] string szSession);

        /// <summary>
        /// Message callback for the audio handle, using FUNRealMsgCB, the same delegate type as the
        /// talkback, broadcast and playback message callbacks.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_RASetRAudioMsgCallBack(int lRealHandle, IntPtr pUsr, FUNRealMsgCB callback);

        /// <summary>
        /// Starts the audio handle returned by NETMEDIA_RAOpenRealAudio.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_RAStartRealAudio(int lRealHandle);

        /// <summary>
        /// Counterpart of NETMEDIA_RAStartRealAudio on the same handle.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_RAStopRealAudio(int lRealHandle);

        /// <summary>
        /// lPlay is an int flag rather than bool, so it crosses as is, with no BOOL conversion.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_RAPlaySound(int lRealHandle, int lPlay);

        /// <summary>
        /// wVolume is Int16, so values above 32767 cannot be passed; the live video and talkback
        /// volume calls use the same type.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_RASetVolume(int lRealHandle, Int16 wVolume);

        /// <summary>
        /// Closes the handle from NETMEDIA_RAOpenRealAudio, ending this group's open, set, start
        /// and stop sequence.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_RACloseRealAudio(int lRealHandle);
        #endregion

        #region 实时抓图
        /// <summary>
        /// 开始实时快照,这种方式抓拍，同时只能处理一路，要抓多路只能打开多路句柄进行同时抓拍。另外该快照方式依赖于发起实时视频的服务器设备到监控端设备之间的网络状况，如果网络状况恶化，可能会导致抓拍长时间不返回。所以实现功用时，建议启用计时器进行超时判断。不支持批量抓拍
        /// </summary>
        /// <param name="lpSnapshot"></param>
        /// <param name="szDevIDNO"></param>
        /// <param name="nChn"></param>
        /// <returns></returns>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_SNOpenSnapshot(out int lpSnapshot, [In, MarshalAs(UnmanagedType.LPStr)] string szDevIDNO, int nChn);

        /// <summary>
        /// //函数用法与NETMEDIA_SNOpenSnapshot基本相同，只是新增了一个无用参数ucResolution。
        /// </summary>
        /// <param name="lpSnapshot"></param>
        /// <param name="szDevIDNO"></param>
        /// <param name="nChn"></param>
        /// <param name="ucResolution"></param>
        /// <returns></returns>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_SNOpenSnapshotEx(out int lpSnapshot,
            [In, MarshalAs(UnmanagedType.LPStr)] string szDevIDNO,
            int nChn, byte ucResolution);

        /// <summary>
        /// Same server parameters as NETMEDIA_RASetRealServer, applied to a handle from
        /// NETMEDIA_SNOpenSnapshot or its Ex variant.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_SNSetRealServer(int lSnapshotHandle,
          [In, MarshalAs(UnmanagedType.LPStr)] string szIP,
          UInt16 usPort,
          [In, MarshalAs(UnmanagedType.LPStr)] string szSession);

        /// <summary>
        /// Snapshot messages use FUNMsgCB, unlike the FUNRealMsgCB taken by the audio, talkback and
        /// broadcast message registrations.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_SNSetSnapMsgCB(int lSnapshotHandle, IntPtr userData, FUNMsgCB callback);

        /// <summary>
        /// Snapshot data arrives through an FUNDataCB; userData plays the same role as pUsr in the
        /// other registrations.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_SNSetSnapDataCB(int lSnapshotHandle, IntPtr userData, FUNDataCB callback);

        /// <summary>
        /// Starts capture on a handle returned by either snapshot open call.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_SNStartSnapshot(int lSnapshotHandle);

        /// <summary>
        /// Counterpart of NETMEDIA_SNStartSnapshot on the same handle.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_SNStopSnapshot(int lSnapshotHandle);

        /// <summary>
        /// Closes the snapshot handle; every call in this group takes that same int.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_SNCloseSnapshot(int lSnapshotHandle);
        #endregion 

        #region 语音对讲
        /// <summary>
        /// Opens a talkback handle for one device and channel. Unlike the live video and audio
        /// opens it takes no mode or transmit flag, and it writes the handle through out.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_TBOpenTalkback([In, MarshalAs(UnmanagedType.LPStr)] string szDevIDNO,
            int nChn, int nCntMode, out int lpTalkbackHandle);

        /// <summary>
        /// Same server parameters as the other SetRealServer calls, here on a talkback handle.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_TBSetRealServer(int lTalkbackHandle,
            [In, MarshalAs(UnmanagedType.LPStr)] string szIP,
            UInt16 usPort,
            [In, MarshalAs(UnmanagedType.LPStr)] string szSession);

        /// <summary>
        /// Message callback on a talkback handle, with the FUNRealMsgCB delegate type.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_TBSetTalkbackMsgCallBack(int lTalkbackHandle,
            IntPtr pUsr,
            FUNRealMsgCB callback);

        /// <summary>
        /// Starts the handle from NETMEDIA_TBOpenTalkback.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_TBStartTalkback(int lTalkbackHandle);

        /// <summary>
        /// Counterpart of NETMEDIA_TBStartTalkback.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_TBStopTalkback(int lTalkbackHandle);

        /// <summary>
        /// lPlay is an int flag, as in NETMEDIA_RAPlaySound.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_TBPlaySound(int lTalkbackHandle, int lPlay);

        /// <summary>
        /// Volume is Int16, as in the audio and playback groups.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_TBSetVolume(int lTalkbackHandle, Int16 wVolume);

        /// <summary>
        /// Closes the talkback handle.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_TBCloseTalkback(int lTalkbackHandle);
        #endregion

        #region 语音广播
        /// <summary>
        /// Opens a broadcast handle without naming any device; targets are attached to it
        /// afterwards with NETMEDIA_BCAddDevice and removed with NETMEDIA_BCDelDevice.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_BCOpenBroadcast(out int lpBroadcastHandle);

        /// <summary>
        /// Server parameters as in the other groups, on a broadcast handle.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_BCSetRealServer(int lBroadcastHandle,
            [In, MarshalAs(UnmanagedType.LPStr)] string szIP,
            UInt16 usPort,
            [In, MarshalAs(UnmanagedType.LPStr)] string szSession);

        /// <summary>
        /// Message callback on a broadcast handle, again of type FUNRealMsgCB.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_BCSetBroadcastMsgCallBack(int lBroadcastHandle,
            IntPtr pUsr,
            FUNRealMsgCB callback);

        /// <summary>
        /// Starts the broadcast handle; its targets come from the add and delete calls below.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_BCStartBroadcast(int lBroadcastHandle);

        /// <summary>
        /// Counterpart of NETMEDIA_BCStartBroadcast.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_BCStopBroadcast(int lBroadcastHandle);

        /// <summary>
        /// Adds one device and channel per call, so several targets need several calls; szDevIDNO
        /// crosses as an ANSI string.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_BCAddDevice(int lBroadcastHandle,
            [In, MarshalAs(UnmanagedType.LPStr)] string szDevIDNO,
            int nChn);

        /// <summary>
        /// Removes a device and channel pair, given with the same values as were passed to
        /// NETMEDIA_BCAddDevice.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_BCDelDevice(int lBroadcastHandle,
            [In, MarshalAs(UnmanagedType.LPStr)] string szDevIDNO,
             int nChn);

        /// <summary>
        /// Closes the broadcast handle.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_BCCloseBroadcast(int lBroadcastHandle);

        #endregion

        #region GPS回放相关
        /// <summary>
        /// Opens a playback handle without naming a file; the file is supplied later to
        /// NETMEDIA_PBStartPlayback or NETMEDIA_PBStartDown.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_PBOpenPlayBack(out int playbackHD);

        /// <summary>
        /// Message callback of type FUNRealMsgCB; userData plays the role of pUsr in the other
        /// registrations.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_PBSetPlayMsgCallBack(int playbackHD,
            IntPtr userData, FUNRealMsgCB callback);

        /// <summary>
        /// Registers an FUNFrameDataCB on the playback handle.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_PBSetFrameDataCallBack(int lPlaybackHandle,
            IntPtr pUsr, FUNFrameDataCB callback);

        /// <summary>
        /// Registers an FUNGPSInfoCB on the playback handle.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_PBSetGPSInfoCallBack(int lPlaybackHandle,
            IntPtr pUsr, FUNGPSInfoCB callback);

        /// <summary>
        /// Same FUNRealDecCB delegate type as NETMEDIA_SetRealDecCallBack, here on a playback
        /// handle.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_PBSetRealDecCallBack(int lPlaybackHandle, IntPtr pUsr, FUNRealDecCB decCallback);

        /// <summary>
        /// The GPSFile_S is passed by reference. The range runs from nBegMinSecond to
        /// nEndMinSecond, bPlayOnlyIFrame and bPriorRGB16 cross as four-byte BOOLs, and hWnd is a
        /// raw window handle.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_PBStartPlayback(int lPlaybackHandle,
            ref GPSFile_S pFile,
            int nPlayChannel,
            int nBegMinSecond,
            int nEndMinSecond,
            bool bPlayOnlyIFrame,
            IntPtr hWnd,
            bool bPriorRGB16 = false);

        /// <summary>
        /// Stops playback on the handle from NETMEDIA_PBOpenPlayBack.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_PBStopPlayback(int playbackHD);

        /// <summary>
        /// open is an int flag, matching the other PlaySound calls.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_PBPlaySound(int playbackHD, int open);

        /// <summary>
        /// Int16 volume, the same type as the live video volume call.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_PBSetVolume(int playbackHD, Int16 volume);

        /// <summary>
        /// A single bool flag, marshalled as a four-byte BOOL, sets the pause state.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_PBPause(int playbackHD, bool pause);

        /// <summary>
        /// rate is a plain int, so passing an enum value such as one from AVDEC_PLAY_SPEED needs an
        /// explicit int cast.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_PBSetPlayRate(int playbackHD, int rate);

        /// <summary>
        /// Sets the position as an int; NETMEDIA_PBGetPlayTime returns a value of the same type.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_PBSetPlayTime(int playbackHD, int minSecond);

        /// <summary>
        /// The position comes back through out, so the caller's variable need not be assigned
        /// first.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_PBGetPlayTime(int playbackHD, out int minSecond);

        /// <summary>
        /// Takes one bool, like the bPlayOnlyIFrame argument of NETMEDIA_PBStartPlayback.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_PBSetPlayIFrame(int playbackHD, bool IFrame);

        /// <summary>
        /// file is converted to an ANSI string, so path characters outside the system code page may
        /// not survive the conversion.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_PBCaptureBMP(int playbackHD,
            [In, MarshalAs(UnmanagedType.LPStr)] string file);

        /// <summary>
        /// The flow rate comes back through out, as with NETMEDIA_GetFlowRate for live video.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_PBGetFlowRate(int playbackHD, out int lpFlowRate);

        /// <summary>
        /// Unlike NETMEDIA_PBStartPlayback, this call takes the file record as a raw IntPtr. The
        /// caller must place the record in unmanaged memory, for example with
        /// Marshal.StructureToPtr, and keep it valid during the call. pSaveFile is the ANSI target
        /// path, and bResumeDown defaults to false at the call site.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_PBStartDown(int lPlaybackHandle,
            IntPtr pFile,
            int nPlayChannel,
            int nBegMinSecond,
            int nEndMinSecond,
            bool bPlayOnlyIFrame,
            [In, MarshalAs(UnmanagedType.LPStr)] string pSaveFile,
            bool bResumeDown = false);

        /// <summary>
        /// The download position comes back through out.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_PBGetDownTime(int lPlaybackHandle, out int lpMinSecond);

        /// <summary>
        /// Stops a download started with NETMEDIA_PBStartDown on the same handle.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_PBStopDown(int playbackHD);

        /// <summary>
        /// Closes the playback handle, which is used by both playback and download.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_PBClosePlayback(int playbackHD);
        #endregion

        #region PC下载相关接口
        /// <summary>
        /// Opens a download handle; nAttribute is a GPS_File_Attribute passed by value and
        /// marshalled as its underlying integer.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_DFOpenDownFile(
            out int lpDownHandle, GPS_File_Attribute nAttribute);

        /// <summary>
        /// Message callback of type FUNMsgCB2, the same delegate type the search group uses for its
        /// messages.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_DFSetDFileMsgCB(int lDownHandle, IntPtr pUsr, FUNMsgCB2 callback);

        /// <summary>
        /// The flow rate comes back through out, as in the live and playback variants.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_DFGetFlowRate(int lDownHandle, out int lpFlowRate);

        /// <summary>
        /// GPSFile_S is passed by reference, as in NETMEDIA_PBStartPlayback; szDownFile is the ANSI
        /// path to write to.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_DFStartDownFile(int lDownHandle,
            ref GPSFile_S pFile, [In, MarshalAs(UnmanagedType.LPStr)] string szDownFile);

        /// <summary>
        /// Counterpart of NETMEDIA_DFStartDownFile.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_DFStopDownFile(int lDownHandle);

        /// <summary>
        /// Closes the download handle.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_DFCloseDownFile(int lDownHandle);
        #endregion

        #region 文件搜索相关接口

        /// <summary>
        /// Opens a search handle for one device; location and nAttributenFile are plain ints.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_SFOpenSrchFile(out int lpSearchHandle,
            [In, MarshalAs(UnmanagedType.LPStr)] string szDevIDNO,
            int location,
            int nAttributenFile);

        /// <summary>
        /// Message callback of type FUNMsgCB2, shared with the download group.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_SFSetSearchMsgCB(int lSearchHandle, IntPtr pUsr, FUNMsgCB2 callback);

        /// <summary>
        /// File callback for the search handle, of delegate type FUNFileCB.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_SFSetSearchFileCB(int lSearchHandle, IntPtr pUsr, FUNFileCB callback);

        /// <summary>
        /// Searches a single day, given as separate year, month and day ints with a begin and end
        /// time. nRecType is a plain int, and nAlarmType defaults to 0 at the call site.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_SFStartSearchFile(int lSearchHandle, int nYear,
            int nMonth,
            int nDay,
            int nRecType,
            int nChn,
            int nBegTime,
            int nEndTime,
            int nAlarmType = 0);

        /// <summary>
        /// Takes separate start and end dates, each with its own time, so one search can span
        /// several days. Here nRecType is typed as GPS_FILE_TYPE rather than int.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_SFStartSearchFileEx(int lSearchHandle,
            int nYearS,
            int nMonthS,
            int nDayS,
            int nBegTime,
            int nYearE,
            int nMonthE,
            int nDayE,
            int nEndTime,
            GPS_FILE_TYPE nRecType,
            int nChn,
            int nAlarmType = 0);
        /// <summary>
        /// Counterpart of both search start calls above.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_SFStopSearchFile(int lSearchHandle);

        /// <summary>
        /// Closes the search handle.
        /// </summary>
        [DllImport(_netMediaAPIFilePath, CallingConvention = CallingConvention.StdCall)]
        public static extern int NETMEDIA_SFCloseSearchFile(int lSearchHandle);
        #endregion
    }
}
