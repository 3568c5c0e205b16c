using System;
using System.Runtime.InteropServices;

namespace Platform.HW.SDKImport
{
    class SDKMediaNet
    {
        /// <summary>
        /// The path has no leading backslash and no drive, so it is relative to the application's
        /// folder. Where the DLL is found depends on how the loader resolves it, and every import
        /// below shares this one constant.
        /// </summary>
        private const string _netClientAPIFilePath = @"plugins\platformSDK\selvero\SelveroMediaClientNetwork.dll";
        /// <summary>
        /// 初始化媒体库内核模块
        /// 返回值说明：ec_success(0), ec_failed(1), ec_illegal_state(2), ec_illegal_argument(3)
        /// </summary>          
        [DllImport(_netClientAPIFilePath, 
            CallingConvention = CallingConvention.Cdecl)]
        public static extern ErrorCode HMediaClient_Network_Initialize(IntPtr _setting);

        /// <summary>
        /// 终止媒体库内核模块
        /// 返回值说明：ec_success(0), ec_failed(1), ec_illegal_state(2), ec_illegal_argument(3)
        /// </summary> 
        [DllImport(_netClientAPIFilePath,
            CallingConvention = CallingConvention.Cdecl)]
        public static extern ErrorCode HMediaClient_Network_Uninitialize();

        /// <summary>
        /// 接受国标子业务请求的功能，并输出会话sessionID
        /// 返回值说明：ec_success(0), ec_failed(1), ec_illegal_state(2), ec_illegal_argument(3) 
        /// 该接口成功后，调用者会收到异步信息 M_CommonCallback
        /// </summary>
        [DllImport(_netClientAPIFilePath,CharSet =CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl)]
        public static extern ErrorCode HMediaClient_Network_ExecuteBusiness(IntPtr _json);

        /// <summary>
        /// 停止指定的国标子业务
        /// 返回值说明：ec_success(0), ec_failed(1), ec_illegal_state(2), ec_illegal_argument(3)
        /// </summary> 
        [DllImport(_netClientAPIFilePath, 
            CallingConvention = CallingConvention.Cdecl)]
        public static extern ErrorCode HMediaClient_Network_StopBusiness(string _sessionID);

        /// <summary>
        /// 发送第三方的数据
        /// 返回值说明：ec_success(0), ec_failed(1), ec_illegal_state(2), ec_illegal_argument(3)
        /// </summary> 
        [DllImport(_netClientAPIFilePath,
            CallingConvention = CallingConvention.Cdecl)]
        public static extern ErrorCode HMediaClient_Network_SendMediaData(string _sessionID, IntPtr _bufferData, int _bufferLength);
    }
}
