using System;
using System.Windows;

namespace WebBrowserLib
{
    /// <summary>
    /// Web浏览器接口
    /// </summary>
    public interface IWebBrowser : IDisposable
    {
        /// <summary>
        /// 事件，页面加载完成后发生
        /// </summary>
        event EventHandler PageLoadCompleted;

        /// <summary>
        /// 事件，当网页调用后台方法后发生
        /// </summary>
        event EventHandler<ScriptEventArgs> JavascriptCallback;

        /// <summary>
        /// 初始化
        /// </summary>
        void Init();

        /// <summary>
        /// 导航至指定网页
        /// </summary>
        /// <param name="url"></param>
        void Navigate(string url);

        /// <summary>
        /// 执行Js方法
        /// </summary>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        void ExcuteJavascript(string methodName, params object[] args);

        /// <summary>
        /// 执行Js方法并返回数值
        /// </summary>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        Object ExcuteJavascript2(string methodName, params object[] args);
    }
}
