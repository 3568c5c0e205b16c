/*
 * Track query type codes numbered 1 to 3; zero has no name.
 */
namespace Platform.NORRIDOR.SDKImport
{
    internal enum GPS_QUERY_TRACK_TYPE
    {
        GPS_QUERY_TRACK_TYPE_GPS = 1,
        GPS_QUERY_TRACK_TYPE_GPSARLMR = 2,
        GPS_QUERY_TRACK_TYPE_ALARM = 3
    }
}
