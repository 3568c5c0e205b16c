/*
 * Binds the libavplay native library through P/Invoke and collects the numeric constants its calls
 * take. Init is the only path to the private AVPLAY_Initialize, and a static flag makes every call
 * after the first return early. For playback, AVPLAY_OpenFileEx yields an int handle that the
 * playback, sound, capture and callback calls take as lHandle. Conversion has its own handle from
 * AVPLAY_OpenConvertEx, which the convert calls take. SystemTime carries the time range passed to
 * AVPLAY_SeparationFile and can turn a value back into a DateTime.
 */
using System;
using System.Runtime.InteropServices;

namespace WELTEVIA.FilePlayer.NORRIDOR.import
{
    class SDKPlay
    {
        /// <summary>
        /// The path is relative and includes subfolders rather than being a bare library name.
        /// Every import here uses it without a CallingConvention, so the default Winapi convention
        /// applies (StdCall on 32-bit Windows).
        /// </summary>
        private const string dllFile = "playersdk\\norridor\\libavplay.dll";

        /// <summary>
        /// There are two rate bands: -6 to 6 with 0 as AVPLAY_RATE_NORMAL, and 11 to 19 for the EX
        /// band, whose maximum is private to this class.
        /// </summary>
        private const int AVPLAY_RATE_EX_MAX = 19;
        public const int AVPLAY_RATE_EX_MIN = 11;
        public const int AVPLAY_RATE_MAX = 6;
        public const int AVPLAY_RATE_MIN = -6;
        // 进入下一速度的EX档位
        public const int AVPLAY_FAST_RATE = 1;
        public const int AVPLAY_RATE_NORMAL = 0;
        /// <summary>
        /// Shares the value 6 with AVPLAY_RATE_MAX, so the library sees the top normal rate and the
        /// I-frame rate as the same number.
        /// </summary>
        public const int AVPLAY_RATE_IFRM = AVPLAY_RATE_MAX;

        public const int AVPLAY_ALL_FILE = -1;

        //AVPLAY_FileEnd(int lHandle, int nFile, int nEventType)回调参数,0文件尾,1文件头
        public const int AVPLAY_END_TAIL = 0;
        public const int AVPLAY_END_HEAD = 1;

        // 文件转化回调事件类别
        public const int AVPLAY_CONVERT_MSG_POS = 0;	// 当前播放位置
        public const int AVPLAY_CONVERT_MSG_END = 1;	// 结束

        // 播放时模式
        public const int AVPLAY_PLAY_MODE_NORMAL = 0;	// 普通模式
        public const int AVPLAY_PLAY_MODE_EFFICIENT = 1;//高效模式

        // 单帧播放模式
        public const int AVPLAY_PLAY_FRAME_NORMAL = 0;
        public const int AVPLAY_PLAY_FRAME_BACKWARD = 1;//往后单帧
        public const int AVPLAY_PLAY_FRAME_FORWARD = 2;//往前单帧

        public const int AVPLAY_ZOOM_MAX = 8;	// 最大放大倍数
        public const int AVPLAY_ZOOM_MIN = 1;	// 最小放大倍数
        public const int AVPLAY_ZOOM_MULTIPLE = 1000;//x,y倍数

        // 马赛克倍数
        public const int AVPLAY_MASAIC_ULTIOPLE = 1000;

        // 分割类型
        public const int AVPLAY_SPLITSCREEN_LEFT = 1;	// 左分
        /// <summary>
        /// The split-screen values 1, 2, 4 and 8 are each a distinct single bit.
        /// </summary>
        public const int AVPLAY_SPLITSCREEN_RIGHT = 2;		// 右分
        public const int AVPLAY_SPLITSCREEN_TOP = 4;		// 上分
        public const int AVPLAY_SPLITSCREEN_BOTTOM = 8;		// 下分

        /// <summary>
        /// Set only by Init. Because the field is static, every caller in the process shares it.
        /// </summary>
        private static bool _inited;
        #region Core

        /// <summary>
        /// Private, so the library is initialised only through Init.
        /// </summary>
        [DllImport(dllFile, EntryPoint = "AVPLAY_Initialize")]
        private static extern int AVPLAY_Initialize();
        [DllImport(dllFile, EntryPoint = "AVPLAY_UnInitialize")]
        public static extern int AVPLAY_UnInitialize();
        [DllImport(dllFile, EntryPoint = "AVPLAY_SetDDrawParam")]
        public static extern int AVPLAY_SetDDrawParam(bool bPriorRGB16);
        [DllImport(dllFile, EntryPoint = "AVPLAY_SetVideoParam")]
        public static extern int AVPLAY_SetVideoParam(bool bWaterMark);
        /// <summary>
        /// String parameters in these imports use the DllImport default of ANSI marshaling, and
        /// bool parameters marshal as 4-byte Win32 BOOL values.
        /// </summary>
        [DllImport(dllFile, EntryPoint = "AVPLAY_CheckFileName")]
        public static extern int AVPLAY_CheckFileName(string szFileName, nint pFactory);
        #endregion

        #region 数据查找
        // 查找接口
        [DllImport(dllFile, EntryPoint = "AVPLAY_CheckFolder")]
        public static extern int AVPLAY_CheckFolder(string szFolder, nint AVFILEPassword_S, int nPwdNum, bool bCheckPwd, nint AVFILEFactory_S, nint AVFILETerminal_S, nint AVFILEIOName_S);
        /// <summary>
        /// The search calls report results through a FUNSearchCB delegate alongside an opaque pUsr
        /// pointer. The delegate must stay referenced from managed code while the library may still
        /// call it, or the garbage collector can reclaim it.
        /// </summary>
        [DllImport(dllFile, EntryPoint = "AVPLAY_SearchDay")]
        public static extern int AVPLAY_SearchDay(string szFolder, nint pFactory, nint pUsr, FUNSearchCB callback);
        [DllImport(dllFile, EntryPoint = "AVPLAY_SearchFile")]
        public static extern int AVPLAY_SearchFile(string szFolder, nint pFactory, nint pUsr, FUNSearchCB callback);
        [DllImport(dllFile, EntryPoint = "AVPLAY_SearchEvent")]
        public static extern int AVPLAY_SearchEvent(string szFolder, nint pFactory, nint pUsr, FUNSearchCB callback);
        #endregion

        #region 播放控制
        /// <summary>
        /// The handle comes back through lpHandle. The other playback calls here take it as
        /// lHandle, and AVPLAY_CloseFile closes it.
        /// </summary>
        [DllImport(dllFile, EntryPoint = "AVPLAY_OpenFileEx")]
        public static extern int AVPLAY_OpenFileEx(nint pFactory, string szMulFile, string szChannel, string szPlayWnd, int nNum, out int lpHandle);
        [DllImport(dllFile, EntryPoint = "AVPLAY_CloseFile")]
        public static extern int AVPLAY_CloseFile(int lHandle);
        [DllImport(dllFile, EntryPoint = "AVPLAY_SetMsgInitDraw")]
        public static extern int AVPLAY_SetMsgInitDraw(int lHandle, nint hWnd, UInt32 uiMsg);
        [DllImport(dllFile, EntryPoint = "AVPLAY_GetVideoSize")]
        public static extern int AVPLAY_GetVideoSize(int lHandle, int nFile, out int pWidth, out int pHeight);
        /// <summary>
        /// Output parameters such as pFileInfo, pTerminal and pIOName are raw pointers, so the
        /// caller allocates the unmanaged memory, copies the result out and frees it.
        /// </summary>
        [DllImport(dllFile, EntryPoint = "AVPLAY_GetFileInfo")]
        public static extern int AVPLAY_GetFileInfo(int lHandle, nint pFileInfo);
        [DllImport(dllFile, EntryPoint = "AVPLAY_GetFileInfoEx")]
        public static extern int AVPLAY_GetFileInfoEx(int lHandle, nint szFileInfo);
        [DllImport(dllFile, EntryPoint = "AVPLAY_GetTerminalInfo")]
        public static extern int AVPLAY_GetTerminalInfo(int lHandle, nint pTerminal);
        [DllImport(dllFile, EntryPoint = "AVPLAY_GetIOName")]
        public static extern int AVPLAY_GetIOName(int lHandle, nint pIOName);
        /// <summary>
        /// AVPLAY_SetPlayTime takes lMinSecond by value, but here the time is written through a
        /// pointer that the caller supplies.
        /// </summary>
        [DllImport(dllFile, EntryPoint = "AVPLAY_GetPlayTime")]
        public static extern int AVPLAY_GetPlayTime(int lHandle, nint lpMinSecond);
        [DllImport(dllFile, EntryPoint = "AVPLAY_SetPlayTime")]
        public static extern int AVPLAY_SetPlayTime(int lHandle, int lMinSecond);
        [DllImport(dllFile, EntryPoint = "AVPLAY_AdjustedWnd")]
        public static extern int AVPLAY_AdjustedWnd(int lHandle);// OnSize 时回调

        [DllImport(dllFile, EntryPoint = "AVPLAY_Play")]
        public static extern int AVPLAY_Play(int lHandle);
        [DllImport(dllFile, EntryPoint = "AVPLAY_Stop")]
        public static extern int AVPLAY_Stop(int lHandle);
        [DllImport(dllFile, EntryPoint = "AVPLAY_Pause")]
        public static extern int AVPLAY_Pause(int lHandle, int nPause);
        /// <summary>
        /// The bool return is marshaled from a 4-byte BOOL by default, so any non-zero native value
        /// reads as true.
        /// </summary>
        [DllImport(dllFile, EntryPoint = "AVPLAY_IsPause")]
        public static extern bool AVPLAY_IsPause(int lHandle);
        [DllImport(dllFile, EntryPoint = "AVPLAY_PlayOneByOne")]
        public static extern int AVPLAY_PlayOneByOne(int lHandle);
        [DllImport(dllFile, EntryPoint = "AVPLAY_SetPlayRate")]
        public static extern int AVPLAY_SetPlayRate(int lHandle, int Rate);
        [DllImport(dllFile, EntryPoint = "AVPLAY_SetSplitScreenSound")]
        public static extern int AVPLAY_SetSplitScreenSound(int lHandle, int nFile, int nSoundChn);
        [DllImport(dllFile, EntryPoint = "AVPLAY_PlayFirstFrame")]
        public static extern int AVPLAY_PlayFirstFrame(int lHandle);
        [DllImport(dllFile, EntryPoint = "AVPLAY_ShowOSDText")]
        public static extern int AVPLAY_ShowOSDText(int lHandle, int nFile, int nOsdIndex, string szText, int nLeft, int nTop, int nPos, UInt32 clr);

        /// <summary>
        /// Keep the BFrameCBFun delegate referenced for as long as the library may invoke it; a
        /// collected delegate leaves the native side with a dangling function pointer.
        /// </summary>
        [DllImport(dllFile, EntryPoint = "AVPLAY_SetBFrameCallBack")]
        public static extern int AVPLAY_SetBFrameCallBack(int lHandle, nint pUsr, BFrameCBFun callback);

        /// <summary>
        /// The same lifetime rule applies to the EndCBFun delegate.
        /// </summary>
        [DllImport(dllFile, EntryPoint = "AVPLAY_SetEndCallBack")]
        public static extern int AVPLAY_SetEndCallBack(int lHandle, nint pUsr, EndCBFun callback);
        #endregion

        #region 高级属性
        [DllImport(dllFile, EntryPoint = "AVPLAY_ReadFirstGPSInfo")]
        public static extern int AVPLAY_ReadFirstGPSInfo(int lHandle, int nFile, int nFindFrmCount, nint pGPSInfo);
        [DllImport(dllFile, EntryPoint = "AVPLAY_SetMirrorMode")]
        public static extern int AVPLAY_SetMirrorMode(int lHandle, int nFile, int nMode);
        [DllImport(dllFile, EntryPoint = "AVPLAY_SetPlayMode")]
        public static extern int AVPLAY_SetPlayMode(int lHandle, int nFile, int nPlayMode);

        [DllImport(dllFile, EntryPoint = "AVPLAY_SetZoom")]
        public static extern int AVPLAY_SetZoom(int lHandle, int nFile, int x, int y, int nZoom);

        // 在设置马赛克，先调用AVPLAY_SetFrameMode假设为AVPLAY_PLAY_MODE_FRAME模式，才能设置马赛克，画面暂停
        // 然后调用AVPLAY_FramForward单帧播放必有效果，再调用AVPLAY_SetFrameMode假设为AVPLAY_PLAY_MODE_NORMAL普通播放模式
        // 而且回放后，不能再设置马赛克
        // 设置完马赛克后，直接播放是播放不了的
        [DllImport(dllFile, EntryPoint = "AVPLAY_SetMosaics")]
        public static extern int AVPLAY_SetMosaics(int lHandle, int nFile, RECT rcMosaics);
        [DllImport(dllFile, EntryPoint = "AVPLAY_SetFrameMode")]
        public static extern int AVPLAY_SetFrameMode(int lHandle, FrameMode nFrameMode);


        [DllImport(dllFile, EntryPoint = "AVPLAY_SetRClickPt")]
        public static extern int AVPLAY_SetRClickPt(int lHandle, int nFile, POINT ptRClick);
        [DllImport(dllFile, EntryPoint = "AVPLAY_UpdateMosaics")]
        public static extern int AVPLAY_UpdateMosaics(int lHandle, int nFile, bool bMode);
        [DllImport(dllFile, EntryPoint = "AVPLAY_ReadInfoFrame")]
        public static extern int AVPLAY_ReadInfoFrame(int lHandle);
        [DllImport(dllFile, EntryPoint = "AVPLAY_SetMinPlayRate")]
        public static extern int AVPLAY_SetMinPlayRate(int lHandle, int nMinPlayRate);
        [DllImport(dllFile, EntryPoint = "AVPLAY_PlayOneFrame")]
        public static extern int AVPLAY_PlayOneFrame(int lHandle, bool bBack, bool bIFrame);
        [DllImport(dllFile, EntryPoint = "AVPLAY_SetOffsetStart")]
        public static extern int AVPLAY_SetOffsetStart(int lHandle, int nFile, bool bIsOffset, POINT ptStart);
        [DllImport(dllFile, EntryPoint = "AVPLAY_SetOffsetEnd")]
        public static extern int AVPLAY_SetOffsetEnd(int lHandle, int nFile, POINT ptEnd);

        [DllImport(dllFile, EntryPoint = "AVPLAY_SplitScreen")]
        public static extern int AVPLAY_SplitScreen(int lHandle, int nFile, int nMode);
        [DllImport(dllFile, EntryPoint = "AVPLAY_PlaySound")]
        public static extern int AVPLAY_PlaySound(int lHandle, int nFile);
        [DllImport(dllFile, EntryPoint = "AVPLAY_StopSound")]
        public static extern int AVPLAY_StopSound(int lHandle);
        [DllImport(dllFile, EntryPoint = "AVPLAY_SetVolume")]
        public static extern int AVPLAY_SetVolume(int lHandle, UInt32 nVolume);

        [DllImport(dllFile, EntryPoint = "AVPLAY_SetPlayRect")]
        public static extern int AVPLAY_SetPlayRect(int lHandle, int nFile, RECT lpRect);
        /// <summary>
        /// The same delegate lifetime rule applies to DecCBFun here and to DisplayCBFun below.
        /// </summary>
        [DllImport(dllFile, EntryPoint = "AVPLAY_SetDecCallBack")]
        public static extern int AVPLAY_SetDecCallBack(int lHandle, nint pUsr, DecCBFun callback);
        [DllImport(dllFile, EntryPoint = "AVPLAY_SetDisplayCallBack")]
        public static extern int AVPLAY_SetDisplayCallBack(int lHandle, nint pUsr, DisplayCBFun callback);
        /// <summary>
        /// Writes a snapshot of the given file index to the path passed, in BMP or JPEG format
        /// depending on the function called.
        /// </summary>
        [DllImport(dllFile, EntryPoint = "AVPLAY_CaptureBMP")]
        public static extern int AVPLAY_CaptureBMP(int lHandle, int nFile, string szBMPFile);
        [DllImport(dllFile, EntryPoint = "AVPLAY_CaptureJPEG")]
        public static extern int AVPLAY_CaptureJPEG(int lHandle, int nFile, string szJPGFile);

        // 先打开文件来获取长，宽，再创建d3d和ddraw，再开始转换，或着先创建d3d或ddraw，再打开文件，再开始转换
        // 要推送视频只要调用开始转化函数，通过callback的回传指针voi视频数据进行发送和音频数据进行混合
        // 不推送视频，也不需要设置ddraw和d3d，只要调用开始转化函数，视频文件将生成
        [DllImport(dllFile, EntryPoint = "AVPLAY_OpenConvertEx")]
        public static extern int AVPLAY_OpenConvertEx(string pFactory, string szMulFile, string szChannel, int nNum, bool bEncMp4, int nAudioFile, string pPwd, int nPwdNum, out int pWidth, out int pHeight, out int lpConvertHandle);

        /// <summary>
        /// Keep the ConvertCBFun delegate referenced for as long as the conversion may still call
        /// back.
        /// </summary>
        [DllImport(dllFile, EntryPoint = "AVPLAY_SetConvertCallBack")]
        public static extern int AVPLAY_SetConvertCallBack(int lConvertHandle, nint pUsr, ConvertCBFun callback);

        // 单个avi转为mp4，将会丢失文件最后一个数据包
        // 文件转化
        [DllImport(dllFile, EntryPoint = "AVPLAY_StartConvert")]
        public static extern int AVPLAY_StartConvert(int lConvertHandle, int lBegMinSecond, int lEndMinSecond, string lpszOutput, int iTowFrameDifTime);
        /// <summary>
        /// AVPLAY_StopConvert and AVPLAY_CloseConvert both take the handle returned by
        /// AVPLAY_OpenConvertEx.
        /// </summary>
        [DllImport(dllFile, EntryPoint = "AVPLAY_StopConvert")]
        public static extern int AVPLAY_StopConvert(int lConvertHandle);
        [DllImport(dllFile, EntryPoint = "AVPLAY_CloseConvert")]
        public static extern int AVPLAY_CloseConvert(int lConvertHandle);

        // 库调用函数时要用try catch 才能避免崩溃
        // 库函数操作过程管理 多录像文件check进入一个event，上层调用check后继续调用openfile 再AVPLAY_GetFileInfo获取详细信息 开始播放
        // 在新消息下，判断是否有新的事件，没有就继续播放，如果新消息需要点击则要提示
        [DllImport(dllFile, EntryPoint = "AVPLAY_CopyFile")]
        public static extern int AVPLAY_CopyFile(nint ptrAVFILEFactory_S, string szExistringFileName, string szNewFileName, bool bFailIfExists);

        /// <summary>
        /// The time range goes in as two SystemTime values by value. The new name is a raw pointer
        /// plus nNewFileNameLen rather than a marshaled string, so that memory is the caller's to
        /// allocate and free.
        /// </summary>
        [DllImport(dllFile, EntryPoint = "AVPLAY_SeparationFile")]
        public static extern int AVPLAY_SeparationFile(nint pFactory, string szExistringFileName, string szNewFileFolder, SystemTime startTime, SystemTime endTime, nint szNewFileName, int nNewFileNameLen);

        #endregion
        /// <summary>
        /// The flag is set before the native call, so if AVPLAY_Initialize throws, for example
        /// because the DLL cannot be loaded, later calls still return early. The int result of the
        /// call is ignored.
        /// </summary>
        public static void Init()
        {
            if (_inited) return;
            _inited = true;
            AVPLAY_Initialize();
        }
    }

    /// <summary>
    /// Field order and widths match the Win32 SYSTEMTIME layout: eight 16-bit values, 16 bytes in
    /// total.
    /// </summary>
    public struct SystemTime
    {
        public ushort wYear;
        public ushort wMonth;
        public ushort wDayOfWeek;
        public ushort wDay;
        public ushort wHour;
        public ushort wMinute;
        public ushort wSecond;
        public ushort wMilliseconds;

        /// <summary>
        /// Builds text such as "2017-2-3 11:30:0" from 2017, 2, 3, 11, 30, 0, parses it with the
        /// current culture's rules, then adds wMilliseconds (500 gives 11:30:00.500). wDayOfWeek is
        /// ignored. If parsing fails, the result is default(DateTime), which is 0001-01-01
        /// 00:00:00.
        /// </summary>
        public DateTime GetDateTime()
        {
            DateTime dt;
            if (DateTime.TryParse(string.Format(string.Format("{0}-{1}-{2} {3}:{4}:{5}", this.wYear, this.wMonth, this.wDay, this.wHour, this.wMinute, this.wSecond)), out dt))
            {
                dt = dt.AddMilliseconds(this.wMilliseconds);
            }
            return dt;
        }
    }

}
