namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// 网络类型
    /// </summary>
    internal enum NetTypes
    {
        /// <summary>
        /// 使用tcp协议通信
        /// </summary>
        TCP = 0,
        /// <summary>
        /// 使用udp协议通信
        /// </summary>
        UDP = 1
    }
}
