using System.Runtime.InteropServices;
namespace WELTEVIA.FilePlayer.NORRIDOR.import
{
    /// <summary>
    /// 磁盘文件信息
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct AVFILEData_S
    {
        /// <summary>
        /// Must stay sequential with two 16-bit fields, so the struct size is 4 bytes to match the
        /// native layout.
        /// </summary>
        public ushort usDataType;		/// <SUMMARY> 数据盘符, 参照AVFILE_DATA_E	</SUMMARY>
        public ushort usDataLen;		/// <SUMMARY> 数据长度		</SUMMARY>
    }
    /// <summary>
    /// szFolder is an inline fixed 260-character buffer (MAX_PATH), so the struct size depends on
    /// it.
    /// </summary>
    struct AVFILEDay_S
    {
        public int nYear;//yyyy	如2009为2009
        public int nMonth;//m	1―12
        public int nDay;//d	1-31
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szFolder;
    }

}
