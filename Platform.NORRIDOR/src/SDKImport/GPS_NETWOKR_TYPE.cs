/*
 * Network type codes numbered 0 to 3, with 3G as the zero default.
 */
namespace Platform.NORRIDOR.SDKImport
{
    internal enum GPS_NETWOKR_TYPE
    {
        GPS_NETWOKR_TYPE_3G = 0,
        GPS_NETWOKR_TYPE_WIFI = 1,
        GPS_NETWORK_TYPE_NET = 2,
        GPS_NETWORK_TYPE_4G = 3
    }
}
