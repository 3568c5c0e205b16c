/*
 * Declares the managed entry points into one native client library through P/Invoke. They cover
 * directory-server login, session and version queries, device lists and status, vehicle status,
 * alarm, running and track streams, configuration download and upload, file upload and device
 * upgrade, and message-channel requests. Most features are grouped around an int handle: an Open
 * call writes it through an out or ref parameter, and callback setters, Start, Stop and Close take
 * it back. Results return as int codes and through delegate callbacks passed together with a
 * caller-chosen IntPtr. The class holds no state besides the library path constant.
 */
namespace Platform.NORRIDOR.SDKImport
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// Contains only static extern methods and a const, so there is nothing to construct. The
    /// runtime binds each EntryPoint lazily on its first call, so a missing DLL or export raises
    /// DllNotFoundException or EntryPointNotFoundException at that call rather than when the class
    /// loads. No import sets CharSet or CallingConvention, so strings use the default ANSI
    /// marshalling and calls use the platform default convention, which the native exports must
    /// match.
    /// </summary>
    internal class NetClientAPI
    {
        /// <summary>
        /// The path is relative and includes a folder, so the DLL is only found when the process's
        /// resolution base contains this folder. Every import below depends on this one constant.
        /// </summary>
        private const string _netClientAPIFilePath = @"platformSDK\norridor\libnetclient.dll";

        /// <summary>
        /// The default of 1 is copied into each calling site at compile time, so a caller built
        /// against an earlier default keeps that value until it is rebuilt.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_Initialize")]
        public static extern int NETCLIENT_Initialize(int bPriorRGB16 = 1);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_UnInitialize")]
        public static extern void NETCLIENT_UnInitialize();
        /// <summary>
        /// count is passed by value as a 32-bit int, with no range check on the managed side.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_SetRecntCount")]
        public static extern void NETCLIENT_SetRecntCount(int count);
        /// <summary>
        /// A delegate handed to native code as a callback is kept alive only by managed references.
        /// If the library invokes it after this call returns, the caller must store the delegate,
        /// for example in a field, for as long as the registration lasts. Otherwise the garbage
        /// collector may collect it and the next invocation fails. The same rule applies to every
        /// callback parameter in this class.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_RegLoginMsg")]
        public static extern int NETCLIENT_RegLoginMsg(IntPtr pUsr, FUNLoginMsgCB callback);
        /// <summary>
        /// The four strings are converted to ANSI copies for the duration of the call, so
        /// characters outside the current code page do not survive. usPort is unsigned 16-bit,
        /// which covers ports 0 to 65535.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_LoginDirSvr")]
        public static extern int NETCLIENT_LoginDirSvr(string pSvrIP, ushort usPort, string szCompany, string szUsr, string szPwd, int nType);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_LogoutDirSvr")]
        public static extern int NETCLIENT_LogoutDirSvr();
        /// <summary>
        /// The marshaller sizes the native buffer for pSvrIP from the StringBuilder's Capacity and
        /// copies the text back after the call, so nIPLen should not exceed that Capacity; for
        /// example, a StringBuilder(64) pairs with nIPLen 64. pSession is raw unmanaged memory of
        /// nSessionLen bytes that the caller allocates, reads and frees itself.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_GetDirSvr")]
        public static extern int NETCLIENT_GetDirSvr(StringBuilder pSvrIP, uint nIPLen, ref ushort pPort, IntPtr pSession, uint nSessionLen);
        /// <summary>
        /// The same ANSI string and ushort port conversions as the directory-server login apply to
        /// this address and port.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_SetUserSvrInfo")]
        public static extern int NETCLIENT_SetUserSvrInfo(string pSvrIP, ushort usPort);
        /// <summary>
        /// A byte[] is blittable, so the array is pinned and passed as a pointer to its first
        /// element, and the library can write straight into it. sessionLen should equal
        /// session.Length, for example new byte[64] with 64, because the library receives no other
        /// size.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_GetSession")]
        public static extern int NETCLIENT_GetSession(byte[] session, int sessionLen);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_GetSvrVersion")]
        public static extern int NETCLIENT_GetSvrVersion();
        /// <summary>
        /// Combines a request and its callback in one call: out handle receives the value the
        /// library writes, and FUNMCMsgCB is passed alongside. Most MC methods below share this
        /// shape with a trailing out handle.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_MCChangeUsrPwd")]
        public static extern int NETCLIENT_MCChangeUsrPwd(string szOld, string szNew, IntPtr pUsr, FUNMCMsgCB callback, out int handle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DEVDeviceChangeCB")]
        public static extern int NETCLIENT_DEVDeviceChangeCB(IntPtr pUsr, FUNDeviceChangeCB callback);

        //设备状态
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DEVOpenDevDownEx")]
        public static extern int NETCLIENT_DEVOpenDevDownEx(out int lpHandle);
        /// <summary>
        /// bool marshals by default as a 4-byte Win32 BOOL, so true arrives as 1 and false as 0.
        /// The default of true is compiled into each caller.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DEVSetCharEx")]
        public static extern int NETCLIENT_DEVSetCharEx(int lHandle, bool bUtf8 = true);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DEVRegDevDownCBEx")]
        public static extern int NETCLIENT_DEVRegDevDownCBEx(int lHandle, IntPtr pUsr, FUNDownDevCBEx callback);
        /// <summary>
        /// nMgrType and nDevType are passed through as plain ints; no enum restricts their values
        /// on this side.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DEVStartDevDownEx")]
        public static extern int NETCLIENT_DEVStartDevDownEx(int lHandle, int nMgrType, int nDevType);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DEVStopDevDownEx")]
        public static extern int NETCLIENT_DEVStopDevDownEx(int lHandle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DEVCloseDevDownEx")]
        public static extern int NETCLIENT_DEVCloseDevDownEx(int lHandle);
        /// <summary>
        /// This Open takes ref int, whereas NETCLIENT_DEVOpenDevDownEx takes out int. With ref, the
        /// caller must initialise the variable and its current value is passed in; with out, no
        /// value goes in. In both cases whatever the library writes is copied back.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DEVOpenDevStatusDown")]
        public static extern int NETCLIENT_DEVOpenDevStatusDown(ref int lpHandle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DEVRegDevStatusCB")]
        public static extern int NETCLIENT_DEVRegDevStatusCB(int lHandle, IntPtr pUsr, FUNDownStatusCB callback);
        /// <summary>
        /// The non-Ex and Ex registrations take different delegate types, FUNDownStatusCB and
        /// FUNDownStatusCBEx, for the same kind of handle. Each delegate must match the native
        /// signature that its export expects.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DEVRegDevStatusCBEx")]
        public static extern int NETCLIENT_DEVRegDevStatusCBEx(int lHandle, IntPtr pUsr, FUNDownStatusCBEx callback);
        /// <summary>
        /// An IntPtr carries no length, so nCount is the only size the library receives. The memory
        /// at pDevice must hold at least nCount entries in the layout the library expects and must
        /// stay valid for at least the duration of the call.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DEVSetStatusDevice")]
        public static extern int NETCLIENT_DEVSetStatusDevice(int lHandle, IntPtr pDevice, int nCount);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DEVStartDevStatusDown")]
        public static extern int NETCLIENT_DEVStartDevStatusDown(int lHandle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DEVStopDevStatusDown")]
        public static extern int NETCLIENT_DEVStopDevStatusDown(int lHandle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DEVCloseDevStatusDown")]
        public static extern int NETCLIENT_DEVCloseDevStatusDown(int lHandle);
        /// <summary>
        /// Vehicle status uses the same handle shape as device status: Open, set the callback and
        /// the devices, then Start, Stop and Close. Its ref int again needs an initialised
        /// variable.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VSOpenVehiStatus")]
        public static extern int NETCLIENT_VSOpenVehiStatus(ref int lpVSHandle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VSSetStatusCB")]
        public static extern int NETCLIENT_VSSetStatusCB(int lVSHandle, IntPtr pUsr, FUNVehiStatusCB callback);
        /// <summary>
        /// The pointer-plus-count rule of NETCLIENT_DEVSetStatusDevice applies here to pDevice and
        /// nCount.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VSSetStatusDevice")]
        public static extern int NETCLIENT_VSSetStatusDevice(int lVSHandle, IntPtr pDevice, int nCount);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VSStartVSChan")]
        public static extern int NETCLIENT_VSStartVSChan(int lVSHandle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VSStopVSChan")]
        public static extern int NETCLIENT_VSStopVSChan(int lVSHandle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VSCloseVehiStatus")]
        public static extern int NETCLIENT_VSCloseVehiStatus(int lVSHandle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VAOpenVehiAlarm")]
        public static extern int NETCLIENT_VAOpenVehiAlarm(ref int lpVAHandle);
        /// <summary>
        /// Alarm devices are passed the same way, as unmanaged memory sized only by nCount.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VASetAlarmDevice")]
        public static extern int NETCLIENT_VASetAlarmDevice(int lVAHandle, IntPtr pDevice, int nCount);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VASetAlarmInfoCB")]
        public static extern int NETCLIENT_VASetAlarmInfoCB(int lVAHandle, IntPtr pUsr, FUNAlarmInfoCB callback);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VAStartVAChan")]
        public static extern int NETCLIENT_VAStartVAChan(int lVAHandle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VAStopVAChan")]
        public static extern int NETCLIENT_VAStopVAChan(int lVAHandle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VACloseVehiAlarm")]
        public static extern int NETCLIENT_VACloseVehiAlarm(int lVAHandle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VROpenVehiRun")]
        public static extern int NETCLIENT_VROpenVehiRun(ref int lpVSHandle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VRSetRunningCB")]
        public static extern int NETCLIENT_VRSetRunningCB(int lVSHandle, IntPtr pUsr, FUNVehiRunningCB callback);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VRStartVRChan")]
        public static extern int NETCLIENT_VRStartVRChan(int lVSHandle);
        /// <summary>
        /// The status and alarm groups take a block of devices, but running data adds devices one
        /// at a time, by numeric id plus an ANSI id string. Removal through NETCLIENT_VRDelDevice
        /// needs only the numeric id.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VRAddDevice")]
        public static extern int NETCLIENT_VRAddDevice(int lVRHandle, int nDevID, string szDevIDNO);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VRDelDevice")]
        public static extern int NETCLIENT_VRDelDevice(int lVSHandle, int nDevID);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VRStopVRChan")]
        public static extern int NETCLIENT_VRStopVRChan(int lVSHandle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VRCloseVehiRun")]
        public static extern int NETCLIENT_VRCloseVehiRun(int lVSHandle);

        //MSG
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_MCStartWork")]
        public static extern int NETCLIENT_MCStartWork();
        /// <summary>
        /// Takes no handle and no arguments, so its int result is the only feedback from the call.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_MCStopWork")]
        public static extern int NETCLIENT_MCStopWork();

        //App Information
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DOWNOpenAppInfo")]
        public static extern int NETCLIENT_DOWNOpenAppInfo(ref int handle);
        /// <summary>
        /// The callback setter names its user pointer pUser rather than pUsr, but it is the same
        /// kind of caller-chosen IntPtr passed next to the delegate.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DOWNRegAppInfoCB")]
        public static extern int NETCLIENT_DOWNRegAppInfoCB(int handle, IntPtr pUser, FUNDownAppInfoCB callback);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DOWNStartAppInfo")]
        public static extern int NETCLIENT_DOWNStartAppInfo(int handle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DOWNStopAppInfo")]
        public static extern int NETCLIENT_DOWNStopAppInfo(int handle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DOWNCloseAppInfo")]
        public static extern int NETCLIENT_DOWNCloseAppInfo(int handle);

        //查询位置信息 回放
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VTOpenVehiTrack")]
        public static extern int NETCLIENT_VTOpenVehiTrack(out int lpVTrackHandle);
        /// <summary>
        /// One track handle can carry four separate callbacks (message, data, count and device
        /// count), each set by its own call on the same handle.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VTSetVTrackMsgCB")]
        public static extern int NETCLIENT_VTSetVTrackMsgCB(int lVTrackHandle, IntPtr pUsr, FUNVehiTrackMsgCB callback);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VTSetVTrackDataCB")]
        public static extern int NETCLIENT_VTSetVTrackDataCB(int lVTrackHandle, IntPtr pUsr, FUNVehiTrackDataCB callback);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VTSetVTrackCountCB")]
        public static extern int NETCLIENT_VTSetVTrackCountCB(int lVTrackHandle, IntPtr pUsr, FUNTrackCountCB callback);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VTSetVTrackDevCountCB")]
        public static extern int NETCLIENT_VTSetVTrackDevCountCB(int lVTrackHandle, IntPtr pUsr, FUNTrackDevCountCB callback);
        /// <summary>
        /// ref SystemTime passes a pointer to the caller's struct, so its managed layout must match
        /// the native time structure field for field. The GPS_QUERY_TRACK_TYPE value is passed as
        /// its underlying integer, szDevIDNO is converted to ANSI, and nDistance and nParkTime go
        /// through as plain ints.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VTStartVehiTrack")]
        public static extern int NETCLIENT_VTStartVehiTrack(int lVTrackHandle, string szDevIDNO, ref SystemTime pBegTime, ref SystemTime pEndTime, GPS_QUERY_TRACK_TYPE nType, int nDistance, int nParkTime);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VTStopVehiTrack")]
        public static extern int NETCLIENT_VTStopVehiTrack(int lVTrackHandle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_VTCloseVehiTrack")]
        public static extern int NETCLIENT_VTCloseVehiTrack(int lVTrackHandle);

        //设备报警处理
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_MCSetDevHandleAlarm")]
        public static extern int NETCLIENT_MCSetDevHandleAlarm(IntPtr pDevHandleAlarm, IntPtr userData, FUNMCMsgCB callback, out int handle);
        /// <summary>
        /// The device id and both credentials are sent as temporary ANSI copies; the managed
        /// strings are not changed by the call.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_MCSendCtrl")]
        public static extern int NETCLIENT_MCSendCtrl(string szDevIDNO, int nCtrlType, string szUsr, string szPwd);

        //设备在线
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_CheckOnline")]
        public static extern int NETCLIENT_CheckOnline(string szDevIDNO, string server, ushort port);

        //获取设备状态
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_MCReadDevStatus")]
        public static extern int NETCLIENT_MCReadDevStatus(string szDevIDNO, IntPtr pUsr, FUNMCMsgCB callback);

        //远程下载配置
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DLOpenGetDevCfg")]
        public static extern int NETCLIENT_DLOpenGetDevCfg(out int lpGetDevCfg, string szDevIDNO);
        /// <summary>
        /// Configuration download splits delivery into two callbacks on one handle: FUNMsgCB2 set
        /// here, and FUNDataCB set by the next import.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DLSetGetDCfgMsgCB")]
        public static extern int NETCLIENT_DLSetGetDCfgMsgCB(int lGetDevCfg, IntPtr userData, FUNMsgCB2 callback);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DLSetGetDCfgDataCB")]
        public static extern int NETCLIENT_DLSetGetDCfgDataCB(int lGetDevCfg, IntPtr userData, FUNDataCB callback);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DLStartGetDevCfg")]
        public static extern int NETCLIENT_DLStartGetDevCfg(int lGetDevCfg);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DLStopGetDevCfg")]
        public static extern int NETCLIENT_DLStopGetDevCfg(int lGetDevCfg);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DLCloseGetDevCfg")]
        public static extern int NETCLIENT_DLCloseGetDevCfg(int lGetDevCfg);
        /// <summary>
        /// pConfig is unmanaged memory passed with no size argument, and lpHandle receives the
        /// value the library writes.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_MCTransparentConfigEx")]
        public static extern int NETCLIENT_MCTransparentConfigEx(string szDevIDNO, int nType, IntPtr pConfig, IntPtr pUsr, FUNMCMsgCB callback, out int lpHandle);

        //远程上传配置
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_ULOpenSetDevCfg")]
        public static extern int NETCLIENT_ULOpenSetDevCfg(out int lpSetDevCfg, string szDevIDNO, int nSvrID, string szFile);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_ULSetSetDCfgMsgCB")]
        public static extern int NETCLIENT_ULSetSetDCfgMsgCB(int lSetDevCfg, IntPtr pUsr, FUNMsgCB2 callback);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_ULStartSetDevCfg")]
        public static extern int NETCLIENT_ULStartSetDevCfg(int lSetDevCfg);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_ULStopSetDevCfg")]
        public static extern int NETCLIENT_ULStopSetDevCfg(int lSetDevCfg);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_ULCloseSetDevCfg")]
        public static extern int NETCLIENT_ULCloseSetDevCfg(int lSetDevCfg);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_ULOpenFile2SvrMD5Ex")]
        public static extern int NETCLIENT_ULOpenFile2SvrMD5Ex(out int lHandle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_ULOpenFile2SvrMD5")]
        public static extern int NETCLIENT_ULOpenFile2SvrMD5(out int lHandle, string szSrcFile, int nFileType);
        /// <summary>
        /// The ANSI variant takes a string, while the W variant marshals a StringBuilder as a
        /// UTF-16 buffer, which keeps characters the ANSI code page cannot represent. The same
        /// ANSI/W pairing recurs for file info, device parameter files and upgrade files below.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_ULOpenFile2SvrMD5W")]
        public static extern int NETCLIENT_ULOpenFile2SvrMD5W(out int lHandle, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder wszSrcFile, int nFileType);
        /// <summary>
        /// pFileInfo is unmanaged memory passed without a size argument.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_ULSetFileInfoMD5Ex")]
        public static extern int NETCLIENT_ULSetFileInfoMD5Ex(int lUploadHandle, string szSrcFile, IntPtr pFileInfo);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_ULSetFileInfoMD5ExW")]
        public static extern int NETCLIENT_ULSetFileInfoMD5ExW(int lUploadHandle, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder wszSrcFile, IntPtr pFileInfo);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_ULSetUploadMsgCB")]
        public static extern int NETCLIENT_ULSetUploadMsgCB(int lUploadHandle, IntPtr pUsr, FUNMsgCB2 callback);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_ULStartUpload")]
        public static extern int NETCLIENT_ULStartUpload(int lUploadHandle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_ULStopUpload")]
        public static extern int NETCLIENT_ULStopUpload(int lUploadHandle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_ULCloseUpload")]
        public static extern int NETCLIENT_ULCloseUpload(int lUploadHandle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_ULOpenDevParamFile")]
        public static extern int NETCLIENT_ULOpenDevParamFile(out int lHandle, string szSrcFile);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_ULOpenDevParamFileW")]
        public static extern int NETCLIENT_ULOpenDevParamFileW(out int lHandle, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder filename);
        /// <summary>
        /// out GPSDEVUpgradeFile_S makes the marshaller copy the struct the library fills back into
        /// the caller's variable, so its managed layout must match the native one.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_ULOpenDevUpgradeFile")]
        public static extern int NETCLIENT_ULOpenDevUpgradeFile(out int lHandle, out GPSDEVUpgradeFile_S pFile, string szSrcFile);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_ULOpenDevUpgradeFileW")]
        public static extern int NETCLIENT_ULOpenDevUpgradeFileW(out int lHandle, out GPSDEVUpgradeFile_S pFile, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder wszSrcFile);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_GetDevUpgradeFileInfo")]
        public static extern int NETCLIENT_GetDevUpgradeFileInfo(string szFile, IntPtr pFileInfo);
        /// <summary>
        /// Here the wide path is a string marked LPWStr, not a StringBuilder, so it is passed in
        /// only and nothing is copied back.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_GetDevUpgradeFileInfoW")]
        public static extern int NETCLIENT_GetDevUpgradeFileInfoW([MarshalAs(UnmanagedType.LPWStr)] string wszFile, IntPtr pFileInfo);
        /// <summary>
        /// pDestFile has no length argument, so the caller's buffer must be at least as large as
        /// what the library writes. lpSvrID is filled through out.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_ULGetDestFileName")]
        public static extern int NETCLIENT_ULGetDestFileName(int lUploadHandle, out int lpSvrID, IntPtr pDestFile);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_ULGetDestFileID")]
        public static extern int NETCLIENT_ULGetDestFileID(int lUploadHandle, out int lpFileID);

        //远程升级
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DUOpenDevUploadFile")]
        public static extern int NETCLIENT_DUOpenDevUploadFile(out int lHandle, string szDevIDNO, int nFileType,
            string cReserve, int nSvrID, string szSvrFile);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DUSetDevUploadFileMsgCB")]
        public static extern int NETCLIENT_DUSetDevUploadFileMsgCB(int lUploadHandle, IntPtr pUsr, FUNMsgCB2 callback);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DUStartDevUploadFile")]
        public static extern int NETCLIENT_DUStartDevUploadFile(int lUploadHandle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DUStopDevUploadFile")]
        public static extern int NETCLIENT_DUStopDevUploadFile(int lUploadHandle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DUCloseDevUploadFile")]
        public static extern int NETCLIENT_DUCloseDevUploadFile(int lUploadHandle);
        /// <summary>
        /// pFile is raw unmanaged memory, not a GPSDEVUpgradeFile_S struct parameter as in
        /// NETCLIENT_ULOpenDevUpgradeFile.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DUOpenDevUpgrade")]
        public static extern int NETCLIENT_DUOpenDevUpgrade(out int lHandle, string szDevIDNO, IntPtr pFile, int nSvrID, string szUpFile);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DUSetDevUpMsgCB")]
        public static extern int NETCLIENT_DUSetDevUpMsgCB(int lUploadHandle, IntPtr pUsr, FUNMsgCB2 callback);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DUStartDevUpgrade")]
        public static extern int NETCLIENT_DUStartDevUpgrade(int lUploadHandle);
        /// <summary>
        /// The managed name and EntryPoint both use the exported spelling "Ugprade". Renaming
        /// either one breaks the lookup at call time.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DUStopDevUgprade")]
        public static extern int NETCLIENT_DUStopDevUgprade(int lUploadHandle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DUCloseDevUpgrade")]
        public static extern int NETCLIENT_DUCloseDevUpgrade(int lUploadHandle);

        //读取/设置摄像头的移动侦测参数
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_MCReadMotionParam")]
        public static extern int NETCLIENT_MCReadMotionParam(string szDevIDNO, int nChannel, IntPtr pUsr, FUNMCMsgCB callback, out int lpHandle);
        /// <summary>
        /// pMotion is an unmanaged parameter block for one channel, selected by nChannel.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_MCSetMotionParam")]
        public static extern int NETCLIENT_MCSetMotionParam(string szDevIDNO, int nChannel, IntPtr pMotion, IntPtr pUsr, FUNMCMsgCB callback, out int lpHandle);

        //GPRS流量统计/映射：设备SDK使用
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_MCReadNetFlowStatistics")]
        public static extern int NETCLIENT_MCReadNetFlowStatistics(string szDevIDNO, IntPtr pUsr, FUNMCMsgCB callback, out int lpHandle);
        /// <summary>
        /// pNetParam is unmanaged memory passed without a size, like the other parameter blocks in
        /// this class.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_MCSetNetFlowParam")]
        public static extern int NETCLIENT_MCSetNetFlowParam(string szDevIDNO, IntPtr pNetParam, IntPtr pUsr, FUNMCMsgCB callback, out int lpHandle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_MCClearNetFlowStatistics")]
        public static extern int NETCLIENT_MCClearNetFlowStatistics(string szDevIDNO, IntPtr pUsr, FUNMCMsgCB callback, out int lpHandle);
        /// <summary>
        /// nMBFlow is the flow amount in megabytes, as the name states.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_MCAdjustNetFlowStatistics")]
        public static extern int NETCLIENT_MCAdjustNetFlowStatistics(string szDevIDNO, int nMBFlow, IntPtr pUsr, FUNMCMsgCB callback, out int lpHandle);

        //设备布撤防状态实时主动上报：设备SDK使用
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DEVOpenArmShieldDown")]
        public static extern int NETCLIENT_DEVOpenArmShieldDown(out int lpHandle);
        /// <summary>
        /// This registers the arm/disarm callback before NETCLIENT_DEVStartArmShieldDown so that no
        /// early reports are lost.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DEVRegArmShieldDownCB")]
        public static extern int NETCLIENT_DEVRegArmShieldDownCB(int lHandle, IntPtr pUsr, FUNDownArmShieldCB callback);
        /// <summary>
        /// Start, Stop and Close for arm/disarm reporting all take the handle written by
        /// NETCLIENT_DEVOpenArmShieldDown.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DEVStartArmShieldDown")]
        public static extern int NETCLIENT_DEVStartArmShieldDown(int lHandle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DEVStopArmShieldDown")]
        public static extern int NETCLIENT_DEVStopArmShieldDown(int lHandle);
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_DEVCloseArmShieldDown")]
        public static extern int NETCLIENT_DEVCloseArmShieldDown(int lHandle);
        /// <summary>
        /// pAlarm points to nCount entries in unmanaged memory.
        /// </summary>
        [DllImport(_netClientAPIFilePath, EntryPoint = "NETCLIENT_MCSetUsrAlarmShield")]
        public static extern int NETCLIENT_MCSetUsrAlarmShield(IntPtr pAlarm, int nCount, IntPtr pUsr, FUNMCMsgCB callback, out int lpHandle);

    }
}
