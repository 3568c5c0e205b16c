/*
 * Device type codes starting at 1; no member maps to zero.
 */
namespace Platform.NORRIDOR.SDKImport
{
    internal enum GPS_DEV_TYPE
    {
        GPS_DEV_TYPE_MDVR = 1,
        GPS_DEV_TYPE_MOBILE = 2,
        GPS_DEV_TYPE_DVR = 3,
        GPS_DEV_TYPE_PAD = 4
    }
}
