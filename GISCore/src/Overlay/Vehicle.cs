/*
 * Plain data for one vehicle marker. IMap.VehicleAdd reads GUID, Name, Location, VehicleType,
 * State and Direction, and the remaining fields hold their values as strings.
 */
namespace GISCore.Overlay
{
    public class Vehicle:OverlayBase
    {
        /// <summary>
        /// 车辆图标类型
        /// </summary>
        public VehicleType VehicleType { get; set; }
        /// <summary>
        /// 车辆状态
        /// </summary>
        public VehicleState State { get; set; }
        /// <summary>
        /// 行驶方向(角度0~360)
        /// </summary>
        public int Direction { get; set; }
        /// <summary>
        /// 车辆位置坐标
        /// </summary>
        public LatLng Location { get; set; }
        /// <summary>
        /// 组名
        /// </summary>
        public string GroupName { get; set; }
        public string Speed { get; set; }
        public string Address { get; set; }
        public string DvrType { get; set; }
        public string DvrNo { get; set; }
        public string GPSTime { get; set; }
        public string Icon { get; set; }
    }
}
