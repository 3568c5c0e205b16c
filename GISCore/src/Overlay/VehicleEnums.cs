namespace GISCore.Overlay
{
    /// <summary>
    /// 车辆状态
    /// </summary>
    public enum VehicleState
    {
        /// <summary>
        /// 在线、实时
        /// </summary>
        Online,
        /// <summary>
        /// 离线、过期
        /// </summary>
        Offline,
        /// <summary>
        /// 报警
        /// </summary>
        Alarm
    }

    /// <summary>
    /// 车辆类型
    /// </summary>
    public enum VehicleType
    {
        /// <summary>
        /// 小车
        /// </summary>
        Car,
        /// <summary>
        /// 卡车
        /// </summary>
        Truck,
        /// <summary>
        /// 客车
        /// </summary>
        Bus,
        /// <summary>
        /// 校车
        /// </summary>
        Schoolbus,
        /// <summary>
        /// 船
        /// </summary>
        Ship,
        /// <summary>
        /// 人
        /// </summary>
        Person
    }

}
