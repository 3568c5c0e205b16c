/*
 * Server version codes 0 to 2; zero is also the enum's default value.
 */
namespace Platform.NORRIDOR.SDKImport
{
    internal enum GPS_SVR_VERSION
    {
        GPS_SVR_VERSION_DEFUALT = 0, // 默认版本
        GPS_SVR_VERSION_DJWL = 1,
        GPS_SVR_VERSION_JT808 = 2 // jt808项目
    }
}
