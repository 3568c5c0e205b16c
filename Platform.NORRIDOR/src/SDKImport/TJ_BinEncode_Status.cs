/*
 * Device status record: two status bytes, a 2-byte reserved field, then 32-bit voltages, I/O
 * state, two analogue values, a pulse count and two temperatures. Pack = 1 gives a 40-byte layout
 * with no padding.
 */
namespace Platform.NORRIDOR.SDKImport {
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Windows;

    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    struct TJ_BinEncode_Status {
        public byte AccStatus;

        public byte PowerState;

        /// <summary>
        /// With CharSet.Ansi this inline string takes 2 bytes at offsets 2 to 3, so AccVoltage
        /// starts at offset 4.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string reserve;

        /// <summary>
        /// ACC电压
        /// </summary>
        public uint AccVoltage;

        /// <summary>
        ///电源电压
        /// </summary>
        public uint PowerVoltage;

        /// <summary>
        /// 备电电池电压
        /// </summary>
        public uint BatteryVoltage;

        /// <summary>
        /// IO状态
        /// </summary>
        public uint IOState;

        /// <summary>
        /// Inline array of two uints, taking 8 bytes at offsets 20 to 27; Pulse follows at 28 and
        /// the two temperatures at 32 and 36.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        /// <summary>
        /// 模拟量状态
        /// </summary>
        public uint[] Analogue;

        /// <summary>
        /// 脉冲
        /// </summary>
        public uint Pulse;

        /// <summary>
        /// 温度
        /// </summary>
        public int HddTemperature;

        public int BoardTemperature;
    }
}
