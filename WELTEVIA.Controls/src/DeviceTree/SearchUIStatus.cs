namespace WELTEVIA.Controls.DeviceTree
{
    /// <summary>
    /// 搜索框状态
    /// </summary>
    public enum SearchUIStatus
    {
        /// <summary>
        /// 未搜索，不显示搜索结果区
        /// </summary>
        None,
        /// <summary>
        /// 开始搜索，关键字为空
        /// </summary>
        KeywordEmpty,
        /// <summary>
        /// 已输入关键字
        /// </summary>
        Keyword,
        /// <summary>
        /// 搜索中
        /// </summary>
        Searching,
        /// <summary>
        /// 搜索完成
        /// </summary>
        Searched
    }

    /// <summary>
    /// 设备树显示的设备范围
    /// </summary>
    public enum SearchUIDeviceStatus
    {
        All,
        Online
    }
}
