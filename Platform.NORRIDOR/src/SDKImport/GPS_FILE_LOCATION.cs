/*
 * Storage location codes for files, numbered 1 to 4 with no zero member.
 */
namespace Platform.NORRIDOR.SDKImport
{
    internal enum GPS_FILE_LOCATION
    {
        GPS_FILE_LOCATION_DEVICE = 1,
        GPS_FILE_LOCATION_STOSVR = 2,
        GPS_FILE_LOCATION_LOCAL = 3,
        GPS_FILE_LOCATION_DOWNSVR = 4
    }
}
