namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    ///车辆图片标注顺序
    /// </summary>
    internal enum MAP_IMG_VEHICLE
    {
        /// <summary>
        /// The values are indexes into the marker image order, so they must stay 0 to 8 without
        /// gaps.
        /// </summary>
        MAP_IMG_VEHICLE_ONLINE = 0, //车辆在线
        MAP_IMG_VEHICLE_DISONLINE = 1, //车辆离线
        MAP_IMG_VEHICLE_STATIC = 2, //车辆静止
        MAP_IMG_VEHICLE_ALARM = 3, //车辆报警
        MAP_IMG_VEHICLE_PARKING = 4, //车辆停放
        MAP_IMG_VEHICLE_QIDIAN = 5, //起点
        MAP_IMG_VEHICLE_ZHONGDIAN = 6, //终点
        MAP_IMG_POSITION_MARKER = 7,  //车辆定位图片
        MAP_IMG_ALARM_MARKER = 8     //车辆报警图片 

    }
}
