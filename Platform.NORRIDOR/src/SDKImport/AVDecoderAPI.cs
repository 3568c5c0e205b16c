/*
 * Declares P/Invoke bindings into one native decoder library, each static extern method mapped by
 * EntryPoint to a same-named export. Two kinds of handle flow through them: AVDEC_Initialize and
 * AVDEC_GetDecHandle return an IntPtr decoder handle, and AVDEC_OpenPlayHandle takes that handle
 * and writes an int play handle through its out parameter. Playback, sound, window, capture, seek
 * and callback functions take the int play handle, while AVDEC_UnInitialize, AVDEC_SetWaterEable
 * and the two record-name builders take the IntPtr. A decoder handle must therefore exist before a
 * play handle can be opened, and AVDEC_ClosePlayHandle and AVDEC_UnInitialize each take a
 * different one of the two kinds.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// Every member is static, so the class only groups declarations and holds no per-instance
    /// state. None of the imports sets CharSet or CallingConvention, so strings are marshalled as
    /// ANSI, bool as a four-byte Win32 BOOL, and calls use the platform default convention. A
    /// StringBuilder passed to AVDEC_MakeRecName or AVDEC_MakeRecNameEx must already have the
    /// Capacity the native side writes into. The marshaller does not keep a delegate given to
    /// AVDEC_SetDecCallBack or AVDEC_SetEndCallBack alive after the call returns, so the caller has
    /// to hold a reference for as long as the native side may call back.
    /// </summary>
    class AVDecoderAPI
    {
        /// <summary>
        /// Every DllImport below names this constant, so changing the library's location or file
        /// name means editing only this line; the path is relative, with each backslash escaped.
        /// </summary>
        private const string _avDecoderAPIFilePath = "platformSDK\\norridor\\libavdecoder.dll";

        /// <summary>
        /// Nothing here converts or checks the returned IntPtr; it is handed on as-is, and the int
        /// status codes returned by the other imports are likewise left to callers to interpret.
        /// nType is passed straight through as a 32-bit int.
        /// </summary>
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_Initialize")]
        public static extern IntPtr AVDEC_Initialize(int nType);

        //取得解码器对象句柄，最大支持16个解码器对象
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_GetDecHandle")]
        public static extern IntPtr AVDEC_GetDecHandle();


        //解码器反初始化
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_UnInitialize")]
        public static extern int AVDEC_UnInitialize(IntPtr hDec);



        //启用或关闭水印
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_SetWaterEable")]
        public static extern int AVDEC_SetWaterEable(IntPtr hDec, bool bEnable);




        //播放声音
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_PlaySound")]
        public static extern int AVDEC_PlaySound(int lHandle);

        //停止声音
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_StopSound")]
        public static extern int AVDEC_StopSound(int lHandle);

        //设置声音，音量，取值范围从[0-0XFFFF]
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_SetVolume")]
        public static extern int AVDEC_SetVolume(int lHandle, short nVolume);


        //抓取图片
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_CaptureBMP")]
        public static extern int AVDEC_CaptureBMP(int lHandle, string szBMPFile);

        //抓取图片
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_CaptureJPEG")]
        public static extern int AVDEC_CaptureJPEG(int lHandle, string szJPGFile);

        //设置播放回调
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_SetDecCallBack")]
        public static extern int AVDEC_SetDecCallBack(int lHandle, IntPtr pUsr, DecCBFun callback);

        //获取当前播放时间戳
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_GetPlayStamp")]
        public static extern int AVDEC_GetPlayStamp(int lHandle, out UInt64 u64Stamp);


        //打开播放通道
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_OpenPlayHandle")]
        public static extern int AVDEC_OpenPlayHandle(IntPtr hDec, out int lpHandle);
        //关闭播放通道
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_ClosePlayHandle")]
        public static extern int AVDEC_ClosePlayHandle(int lpHandle);


        //设置播放窗口
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_SetPlayWnd")]
        public static extern int AVDEC_SetPlayWnd(int lHandle, IntPtr hWnd);
        //扩大播放窗口
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_SetPlayWndEx")]
        public static extern int AVDEC_SetPlayWndEx(int lHandle, IntPtr hWnd, ref RECT pstDisplayRect, bool bEnable);

        //调整视图
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_AdjustedWndRect")]
        public static extern int AVDEC_AdjustedWndRect(int lHandle);


        //打开录像文件
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_OpenFile")]
        public static extern int AVDEC_OpenFile(int lHandle, string szFile, bool bPriorRGB16 = false);

        //关闭文件
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_CloseFile")]
        public static extern int AVDEC_CloseFile(int lHandle);

        //获取文件信息
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_GetFileInfo")]
        public static extern int AVDEC_GetFileInfo(int lHandle, out IDECFileInfo_S pFileInfo);

        //开始播放
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_Play")]
        public static extern int AVDEC_Play(int lHandle);

        //停止播放
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_Stop")]
        public static extern int AVDEC_Stop(int lHandle);

        //暂停播放功能,nPause为非0时暂停
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_Pause")]
        public static extern int AVDEC_Pause(int lHandle, int nPause);

        //单步播放
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_OneByOne")]
        public static extern int AVDEC_OneByOne(int lHandle);

        //如果在暂定状态，则可以调用该方法调整播放I帧
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_PlayOneIFrame")]
        public static extern int AVDEC_PlayOneIFrame(int lHandle, bool bBackward);

        //改变播放速度
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_SetPlayRate")]
        public static extern int AVDEC_SetPlayRate(int lHandle, int Rate);

        //获取回放文件当前播放时间
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_GetPlayTime")]
        public static extern int AVDEC_GetPlayTime(int lHandle, out int lpMinSecond);

        //设置回放文件播放时间
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_SetPlayTime")]
        public static extern int AVDEC_SetPlayTime(int lHandle, int nMinSecond);

        //设置结束回调函数
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_SetEndCallBack")]
        public static extern int AVDEC_SetEndCallBack(int lHandle, IntPtr pUsr, EndCBFun msgCallback);

        //生成录像名称
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_MakeRecName")]
        public static extern int AVDEC_MakeRecName(IntPtr hDec, ref SystemTime lpBeg, ref SystemTime lpEnd, int nChn, int nRecType, StringBuilder szName);

        //生成录像名称，变种（加入车牌、报警信息）
        [DllImport(_avDecoderAPIFilePath, EntryPoint = "AVDEC_MakeRecNameEx")]
        public static extern int AVDEC_MakeRecNameEx(IntPtr hDec, string szPlate, string szAlarmString, ref SystemTime lpBeg, ref SystemTime lpEnd, int nChn, int nRecType, StringBuilder szName);

    }
}
