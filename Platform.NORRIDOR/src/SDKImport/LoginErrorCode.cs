/*
 * Contiguous login result codes 0 to 12; zero is GPS_LOGIN_SUC, so comparing against zero
 * separates it from the other twelve.
 */
namespace Platform.NORRIDOR.SDKImport
{
    internal enum LoginErrorCode
    {
        GPS_LOGIN_SUC = 0,
        GPS_LOGIN_FAILED = 1,
        GPS_LOGIN_DISCNT = 2,
        GPS_LOGIN_NAME_ERR = 3,
        GPS_LOGIN_PWD_ERR = 4,
        GPS_LOGIN_FULL_ERR = 5,
        GPS_LOGIN_VER_ERR = 6,
        GPS_LOGIN_USR_CHANGE = 7,
        GPS_LOGIN_USR_DEL = 8,
        GPS_LOGIN_EXPIRED = 9,
        GPS_LOGIN_SERVER_EMPTY = 10,
        GPS_LOGIN_PRIVILEGE_CHANGE = 11,
        GPS_LOGIN_SVR_CONFIG_CHANGE = 12
    }
}
