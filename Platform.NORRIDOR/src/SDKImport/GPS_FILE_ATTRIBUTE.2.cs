/*
 * File attribute codes; the values skip 3, going from 2 to 4.
 */
namespace Platform.NORRIDOR.SDKImport
{
    internal enum GPS_FILE_ATTRIBUTE
    {
        GPS_FILE_ATTRIBUTE_JPEG = 1,
        GPS_FILE_ATTRIBUTE_RECORD = 2,
        GPS_FILE_ATTRIBUTE_LOG = 4,
        GPS_FILE_ATTRIBUTE_AUDIO = 5  
    }
}
