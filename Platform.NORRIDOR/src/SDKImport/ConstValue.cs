/*
 * Defines integer const limits for device ID length, channel count, old and new IO counts,
 * temperature sensors and disk status entries.
 */
namespace Platform.NORRIDOR.SDKImport
{
    class ConstValue
    {
        #region # 常数定义

        public const int GPS_DEV_ID_LEN = 32;	//终端ID长度
        public const int GPS_MAX_DEV_CHN_NUM = 12;	//终端最大通道数
        public const int GPS_MAX_DEV_IO_NUM_OLD = 8;
        public const int GPS_MAX_DEV_IO_NUM_NEW = 12;

        //温度传感器最大数量
        public const int GPS_MAX_TEMP_SENSOR_NUM = 4;
        //磁盘状态最大数量
        public const int GPS_DISK_INFO_COUNT = 8;
        #endregion
    }
}
