/*
 * Upload message codes 1 to 3; unlike downloads, there is no begin code.
 */
namespace Platform.NORRIDOR.SDKImport
{
    internal enum GPS_Upload_Msg
    {
        GPS_UPLOAD_MSG_FAILED = 1,
        GPS_UPLOAD_MSG_FINISHED = 2,
        GPS_UPLOAD_MSG_PROCESS = 3
    }
}
