namespace WELTEVIA.Config
{
    /// <summary>
    /// The configuration shell's menu entries; a menu button's CommandParameter holds the number
    /// of the page it opens.
    /// </summary>
    public enum MenuType
    {
        SystemSetting,
        BasicData,
        AlarmSetting,
        DeviceParamSetting,
        DeviceUpdate,
        ServerMng,
        About
    }
}
