/*
 * Result codes for real-time media messages, stored as int. SUCCESS is 0 and each other member has
 * its own negative value from -1 to -17 with no gaps, so a value names exactly one message and is
 * compared for equality rather than combined as bits.
 */
namespace Platform.NORRIDOR.SDKImport {
    enum REAL_MSG_TYPE : int {
        NETMEDIA_REAL_MSG_SUCCESS = 0,
        NETMEDIA_REAL_MSG_CNT_DS_FD = -1,
        NETMEDIA_REAL_MSG_USR_NORIGHT = -2,
        NETMEDIA_REAL_MSG_MS_EMPTY = -3,
        NETMEDIA_REAL_MSG_CNT_MS_FD = -4,
        NETMEDIA_REAL_MSG_CNT_MS_SUC = -5,
        NETMEDIA_REAL_MSG_CNT_DEV_FD = -6,
        NETMEDIA_REAL_MSG_CNT_DEV_SUC = -7,
        NETMEDIA_REAL_MSG_MS_DISCONNECT = -8,
        NETMEDIA_REAL_MSG_USR_FULL_ERROR = -9,
        NETMEDIA_REAL_MSG_USR_ERROR = -10,
        NETMEDIA_REAL_MSG_UNKNOW = -11,
        NETMEDIA_REAL_MSG_FINISHED = -12,
        NETMEDIA_REAL_MSG_SESSION_END = -13,
        NETMEDIA_REAL_MSG_DEV_USED = -14,
        NETMEDIA_REAL_MSG_DEV_OFFLINE = -15,
        NETMEDIA_REAL_MSG_PLAY_FINISHED = -16,
        NETMEDIA_REAL_DEV_NO_SUPPORT = -17,
    }
}
