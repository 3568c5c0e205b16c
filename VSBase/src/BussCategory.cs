namespace VSBase
{
    /// <summary>
    /// 业务类型：请求 payload 的 "bussType" 字段值（以数字字符串发送；
    /// 1 实时视频、2/3 回放、9 广播由调用处直接写出）
    /// </summary>
    public static class BussCategory
    {
        public const int RecognizeTarget = 10;
        public const int StructuralVideoAnalyze = 11;
        public const int HumanTargetDetectResult = 12;
        public const int HumanTargetDetectInfo = 13;
        /// <summary>疫情</summary>
        public const int VirusResult = 14;
        public const int AsynTimeQueueFind = 15;
        public const int AsynTimeQueueStart = 16;
        /// <summary>
        /// Values 17 to 25 are bussType values named after request codes. ToJson picks 17 for
        /// action 3005, and 18 to 25 for action 3006 by payload.action.
        /// </summary>
        public const int CMSG_CMD_MAP_AREA_OP_REQ = 17;
        public const int CMSG_CMD_PLAY_STOP_REQ = 18;
        public const int CMSG_CMD_PLAY_PAUSE_REQ = 19;
        public const int CMSG_CMD_PLAY_SEEK_REQ = 20;
        public const int CMSG_CMD_PLAY_RATIO_REQ = 21;
        public const int CMSG_CMD_PLAY_GET_STATUS_REQ = 22;
        public const int CMSG_CMD_PLAY_FINDBEGIN_REQ = 23;
        public const int CMSG_CMD_PLAY_FINDEND_REQ = 24;
        public const int CMSG_CMD_PLAY_ZOOMULTI_REQ = 25;
        /// <summary>
        /// ToJson sends the AsyncOpt values for action 3009, chosen by payload.action.
        /// </summary>
        public const int CameraMovingDetect = 26;
        public const int EditClosePolicy = 27;
        public const int AsyncOpt2day = 28;
        public const int AsyncOpt3day = 29;
        public const int AsyncOpt1Month = 30;
        public const int AsyncOpt2Month = 31;
        public const int AsyncOpt3Month = 32;
        public const int AsyncOpt1Year = 33;
        public const int AsyncOpt2Year = 34;
        public const int AsyncOpt3Year = 35;
    }

    /// <summary>
    /// 分析任务的文件类型：请求 payload 的 "fileType" 字段值（9 为疫情，由调用处直接写出）
    /// </summary>
    public static class AnalyzeTaskType
    {
        public const int TargetImage = 6;
        public const int VideoStructuralAnalyze = 7;
        public const int HumanTargetDetect = 8;
    }

    /// <summary>
    /// 请求的 action 码
    /// </summary>
    public static class ConstHelper
    {
        /// <summary>
        /// Compared as strings with request.action in ToJson; they must stay const to serve as
        /// switch case labels.
        /// </summary>
        public const string CMSG_MCTD_INFOFIND_REQ = "3004";
        public const string CMSG_CMD_MAP_AREA_OP_REQ = "3005";
        public const string CMSG_CMD_PLAY_REQ = "3006";
    }
}
