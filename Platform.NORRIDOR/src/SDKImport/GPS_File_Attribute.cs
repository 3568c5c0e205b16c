/*
 * Mirrors the values of GPS_FILE_ATTRIBUTE; being a distinct type, converting needs a cast.
 */
namespace Platform.NORRIDOR.SDKImport
{
    internal enum GPS_File_Attribute
    {
        GPS_FILE_ATTRIBUTE_JPEG = 1,
        GPS_FILE_ATTRIBUTE_RECORD = 2,
        GPS_FILE_ATTRIBUTE_LOG = 4,
        GPS_FILE_ATTRIBUTE_AUDIO = 5  
    }
}
