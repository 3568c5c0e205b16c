namespace WELTEVIA.DataCore
{
    /// <summary>
    /// Numeric codes returned by the platform server; values are fixed wire codes and are grouped
    /// in bands: 21-45 device, 61-66 file, 81-83 user, 101-110 server.
    /// </summary>
    public enum ErrorCodePlatform
    {
        OK = 0,                 /* 正确 */
        FALSE = 1,              /* 错误 */
        ERR_NORIGHT = 2,        /* 没有权限 */
        ERR_PARAM = 3,          /* 参数错误 */
        ERR_DB_ERR = 4,         /* 数据库错误 */
        ERR_NO_EXIST = 5,       /* 不存在 */
        ERR_UNKOWN = 6,         /* 未知 */
        ERR_NAME_EXIST = 7,     /* 名称已存在 */

        ERR_DEV_NO_EXIST = 21,        /* 设备ID不存在 */
        ERR_DEV_NO_RESP = 22,         /* 设备无响应 */
        ERR_DEV_DIS_ONLINE = 23,      /* 设备不在线 */
        ERR_DEV_DUEING = 24,          /* 设备被占用 */
        ERR_DEV_TRAN_MSVR_EMPTY = 25, /* 设备未配置转发服务器 */
        ERR_DEV_CNT_FAILED = 26,      /* 发送命令失败 */
        ERR_DEV_STO_POS_EMPTY = 27,   /* 设备无存储介质 */
        ERR_DEV_UP_UPGRADING = 28,    /* 正在升级 */
        ERR_DEV_UP_FILE_WRONG = 29,   /* 升级文件错误 */
        ERR_DEV_UP_VER_LOW = 30,      /* 设备版本号低 */
        ERR_DEV_UP_VERIFY_FAILED = 31,/* 验证失败 */
        ERR_DEV_CHN_NO_EXIST = 32,    /* 通道不存在 */
        ERR_DEV_SNAP_JPG = 33,        /* 抓拍失败 */
        ERR_DEV_DISK_FULL = 34,       /* 存储内容超限 */
        ERR_DEV_UP_VER_SAME = 35,     /* 升级文件版本一致 */
        ERR_DEV_UP_FILE_ERR = 36,     /* 升级文件错误 */
        ERR_DEV_UP_FILE_CRC = 37,     /* 升级文件校验错误 */
        ERR_DEV_UP_VER_FAILED = 38,   /* 升级文件版本验证失败 */
        ERR_DEV_UP_FAILED = 39,       /* 升级失败 */

        ERR_DEV_SESSION_LIMIT = 40,   /* MSAP会话超限 */
        ERR_DEV_SESSION_EXIST = 41,   /* MSAP会话已存在 */
        ERR_DEV_SESSION_END = 42,     /* 用户会话关闭 */
        ERR_DEV_USR_NO_EXIST = 43,    /* 用户不存在 */
        ERR_DEV_USR_FULL = 44,        /* 在线用户满 */
        ERR_DEV_NO_SUPPORT = 45,      /* 不支持 */

        ERR_FILE_EXT_ERR = 61,       /* 文件结束标志错 */
        ERR_FILE_NO_EXIST = 62,  /* 文件不存在 */
        /// <summary>
        /// Despite the ERR prefix, 63 reports a finished download and 64 one still in progress, not
        /// failures.
        /// </summary>
        ERR_FILE_DOWN_OK = 63,       /* 文件下载OK */
        ERR_FILE_DOWN_ING = 64,      /* 文件下载中 */
        ERR_FILE_EMPTY = 65,         /* 文件长度为0 */
        ERR_FILE_USED = 66,          /* 文件正在上传或下载 */

        ERR_USR_NO_EXIST = 81,       /* 用户不存在 */
        ERR_USR_PWD_ERROR = 82,      /* 用户密码错误 */
        ERR_USR_ACCOUNT_ERROR = 83,  /* 账户无效或禁用 */

        ERR_SVR_CNT_FD = 101,        /* 服务器描述符满 */
        ERR_SVR_DISK_FULL = 102,     /* 磁盘空间不足 */
        ERR_SVR_BUSY = 103,          /* 服务器忙 */
        ERR_SVR_CREATE_FILE = 104,   /* 创建文件失败 */
        ERR_SVR_SMSMOD_NO_WORK = 105,    /* Stream模块通信异常 */
        ERR_SVR_EMPTY = 106,         /* 内容为空*/
        ERR_SVR_DOWNING = 107,       /* 正在下载*/
        ERR_SVR_UPLOADING = 108,     /* 正在上传*/
        ERR_SVR_DISONLINE = 109,     /* 设备不在线*/
        ERR_SVR_DISCONNECT = 110,     /* 网络断开*/
    };
}
