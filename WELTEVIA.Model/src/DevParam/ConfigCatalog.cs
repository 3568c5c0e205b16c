namespace WELTEVIA.Model.DevParam
{
    /// <summary>
    /// Enum values are numbered by position, so insert new members only at the end to keep stored
    /// numbers valid.
    /// </summary>
    public enum ConfigCatalog
    {
        /// <summary>
        /// None and All are not tied to any one settings type.
        /// </summary>
        None,
        All,
        Account,
        Clock,
        DiskAlarm,
        Display,
        DST,
        Encode,
        GSensor,
        IOSet,
        UserDefineSelvero,
        Base,
        Language,
        DialUp,
        NetLocal,
        MotionDetect,
        OSD,
        Power,
        ProductInfo,
        PTZ,
        Record,
        RsBase,
        Server,
        Speed,
        Store,
        Temp,
        NORRIDOR,
        Upgrade,
        USRDF,
        VersionInfo,
        VideoLost,
        VideoOut,
        Voltage,
        Wifi,
        TaiDLT,
        AiAuth,
        DMS,
        ADAS,
        GpsAngle,
        // Selvero settings groups sent under the TaiDLT key: IO开出, 外设接入, 定位器, 日志优化, 汇报, 人脸下发
        IOOutput,
        Peripheral,
        Locator,
        LogOptimize,
        Report,
        FaceIssue,
        jtStatus,
        jtStatusEx,
        /// <summary>
        /// The PTZ definition that the NORRIDOR plug-in saves as ptz.xml.
        /// </summary>
        PTZDefine
    }
}
