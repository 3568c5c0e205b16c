namespace Platform.NORRIDOR.SDKImport {
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Windows;

    /// <summary>
    /// Pack = 1 with CharSet.Ansi marshals each char as one byte, so there is no padding. The total
    /// is 1+1+2+4+4+4+2+1+1+2+1+1+8+8 = 40 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    struct TJ_BinEncode_GPS {
        /// <summary>
        /// 0有效状态，1无效状态,5卫星基站定位
        /// </summary>
        public char cGpsStatus;

        /// <summary>
        /// 速度单位
        /// </summary>
        public byte cSpeedUnit;

        /// <summary>
        /// 速度
        /// </summary>
        public ushort usSpeed;


        /// <summary>
        /// 纬度的度
        /// </summary>
        public byte cLatitudeDegree;

        /// <summary>
        /// 纬度的分
        /// </summary>
        public byte cLatitudeCent;

        /// <summary>
        /// 经度的度
        /// </summary>
        public byte cLongitudeDegree;

        /// <summary>
        /// 经度的分
        /// </summary>
        public byte cLongitudeCent;

        /// <summary>
        /// 纬度的秒
        /// </summary>
        public int lLatitudeSec;

        /// <summary>
        /// 经度的秒
        /// </summary>
        public int lLongitudeSec;

        /// <summary>
        /// GPS方位角
        /// </summary>
        public ushort usGpsAngle;

        /// <summary>
        /// 纬度方向
        /// </summary>
        public char cDirectionLatitude;

        /// <summary>
        /// 经度方向
        /// </summary>
        public char cDirectionLongitude;

        /// <summary>
        /// 高程
        /// </summary>
        public ushort usGpsAltitude;

        /// <summary>
        /// 卫星数目
        /// </summary>
        public byte cSatelliteCount;

        /// <summary>
        /// Field order and size fix the offset of the doubles. The two doubles start at byte 24.
        /// </summary>
        public byte positionMode;

        /// <summary>
        /// These doubles are separate fields from the degree, minute and second fields above.
        /// Nothing here derives one from the other.
        /// </summary>
        public double dLatitude;

        public double dLongitude;

    };
}
