/*
 * Download progress message codes numbered 1 to 4; zero has no name.
 */
namespace Platform.NORRIDOR.SDKImport
{
    internal enum GPS_Download_MSG
    {
        GPS_DOWNLOAD_MSG_FAILED = 1,
        GPS_DOWNLOAD_MSG_BEGIN = 2,
        GPS_DOWNLOAD_MSG_FINISHED = 3,
        GPS_DOWNLOAD_MSG_PROCESS = 4
    }
}
