namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// Result codes of the SDK calls: GPS_OK is success; GPS_ERR_DEV_DIS_ONLINE answers an online
    /// check for a device that is offline. Other codes are shown by number.
    /// </summary>
    internal enum ErrorCodeNORRIDOR
    {
        GPS_OK = 0,
        GPS_ERR_DEV_DIS_ONLINE = 1
    }
}
