namespace WELTEVIA.Fenrolia.ForDevice
{
    /// <summary>
    /// 设备上报的详细事件。与 EventType 是两个枚举，数值相同：按 (int) 比较时，
    /// 每个成员等于平台插件为该事件填入 EventInfo.EventType 的值。
    /// </summary>
    public enum DeviceEventType
    {
        /// <summary>
        /// ADAS 附件上传完成（EventInfoFileUpload），即 EventType.FileUploadStart
        /// </summary>
        DetailEventAdasFileUploadFinished = EventType.FileUploadStart,

        /// <summary>
        /// 证据文件上传完成（EventInfoFileUpload）；NORRIDOR 插件以 EventType.DiskError 上报
        /// </summary>
        DetailEventEvidenceFileUploadFinished = EventType.DiskError,

        /// <summary>
        /// 司机信息变更（EventInfoDriverInfo），即 EventType.DriverInfo
        /// </summary>
        DetailEventDriverInfoChanged = EventType.DriverInfo,

        /// <summary>
        /// 服务器抓拍完成（EventInfoServerSnapFinished），即 EventType.ServerSnapFinished
        /// </summary>
        DetailEventServerSnapFinished = EventType.ServerSnapFinished,

        /// <summary>
        /// 透传数据（EventInfoDataTransmission），即 EventType.TransparentTransmission
        /// </summary>
        DetailEventDataTransmission = EventType.TransparentTransmission,
    }
}
