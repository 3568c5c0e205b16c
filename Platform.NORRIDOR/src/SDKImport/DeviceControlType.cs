namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// Control type sent to a device by NETCLIENT_MCSendCtrl. DeviceControl casts a
    /// DeviceControlCommand straight to it, so its values are those of DeviceControlCommand;
    /// None (0x13) marks no command.
    /// </summary>
    internal enum DeviceControlType
    {
        None = 0x13
    }
}
