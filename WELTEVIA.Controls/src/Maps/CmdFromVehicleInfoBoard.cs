namespace WELTEVIA.Controls.Maps
{
    /// <summary>
    /// 地图上车辆信息弹框发出的操作命令；网页弹框以数字传回，OpenVideo 为 0
    /// </summary>
    public enum CmdFromVehicleInfoBoard
    {
        /// <summary>
        /// Values count from 0 in this order, and the pages send them as numbers.
        /// </summary>
        OpenVideo,
        Talk,
        Listen,
        Snap,
        RecordPlayback,
        TrackPlayback,
        MapPlayBack
    }
}
