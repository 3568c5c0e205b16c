namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// What a device list download callback carries: a device, a group or a relation record, the
    /// end (success or failure), or other data.
    /// </summary>
    internal enum DEV_DOWN_Type
    {
        GPS_DEV_DOWN_DEV = 1,
        GPS_DEV_DOWN_GROUP,
        GPS_DEV_DOWN_RELATION,
        GPS_DEV_DOWN_FAILED,
        GPS_DEV_DOWN_SUC,
        GPS_DEV_DOWN_DATA
    }
}
