/*
 * Normal and alarm file type codes plus a -1 value named ALL.
 */
namespace Platform.NORRIDOR.SDKImport
{
    internal enum GPS_FILE_TYPE
    {
        GPS_FILE_TYPE_NORMAL = 0,
        GPS_FILE_TYPE_ALARM = 1,
        GPS_FILE_TYPE_ALL = -1
    }
}
