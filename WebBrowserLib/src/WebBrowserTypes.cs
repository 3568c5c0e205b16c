namespace WebBrowserLib
{
    /// <summary>
    /// Web浏览器类型
    /// </summary>
    public enum WebBrowserTypes
    {
        /// <summary>
        /// 微软IE浏览器WPF交互
        /// </summary>
        IEWPF,
        /// <summary>
        /// 微软IE浏览器WinForm交互
        /// </summary>
        IEWinform,
        /// <summary>
        /// Awesomium浏览器
        /// </summary>
        Awe,
        /// <summary>
        /// CEF浏览器
        /// </summary>
        CefSharp
    }

  
}
