namespace Platform.NORRIDOR.SDKImport
{
    /// <summary>
    /// 正常返回的结果
    /// </summary>
    internal enum NormalResult
    {
        /// <summary>
        /// 成功
        /// </summary>
        OK = 0,
        /// <summary>
        /// 失败
        /// </summary>
        Failed = 1,
    }
}
