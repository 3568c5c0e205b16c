using System;
using System.Windows.Controls;
using System.Security;

namespace WebBrowserLib
{
    /// <summary>
    /// 浏览器封装
    /// </summary>
    public class WebBrowserMicrosoft : ContentControl, IWebBrowser

    {
        protected WebBrowser _webBrowser = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public WebBrowserMicrosoft() : base()
        {

        }

       /// <summary>
        /// 事件，控件初始化完成后
        /// </summary>
        protected event EventHandler AfterControlInited;
    
     

        /// <summary>
        /// 导航至指定网页
        /// </summary>
        /// <param name="url"></param>
        public void Navigate(string url)
        {
            // Init must run first, because _webBrowser is null until then.
            _webBrowser.Navigate(url);
        }

          #region IWebBrowser 接口实现

    
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // Creates and hosts the control lazily. Calling Init again replaces the previous
            // browser instance.
            _webBrowser = new WebBrowser();
            this.Content = _webBrowser;
            if (AfterControlInited != null)
            {
                // Passes null as the event args, so handlers must not read them.
                this.AfterControlInited(this, null);
            }
        }

        /// <summary>
        /// 事件，页面加载完成后发生
        /// </summary>
        public event EventHandler PageLoadCompleted;

        /// <summary>
        /// 事件，当网页调用后台方法后发生
        /// </summary>
        public virtual event EventHandler<ScriptEventArgs> JavascriptCallback;

        /// <summary>
        /// 执行Js方法
        /// </summary>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        public void ExcuteJavascript(string methodName, params object[] args)
        {
            // Off the UI thread the call is queued on the dispatcher and not waited for. The
            // result is discarded.
            if (!_webBrowser.Dispatcher.CheckAccess())
            {
                Func<string, object[], Object> t = ExcuteJavascript2;
                _webBrowser.Dispatcher.BeginInvoke(t, methodName, args);
                return;
            }
            ExcuteJavascript2(methodName, args);
        }

        /// <summary>
        /// 执行Js方法并返回数值
        /// </summary>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public Object ExcuteJavascript2(string methodName, params object[] args)
        {
            // When called off the UI thread, the call is run on the dispatcher and waited for, and
            // the script result is returned.
            if (!_webBrowser.Dispatcher.CheckAccess())
            {
                Func<string, object[], Object> t = ExcuteJavascript2;
                return _webBrowser.Dispatcher.Invoke(t, methodName, args);
            }
            // An empty argument list uses the overload with no arguments. Arguments are passed as
            // objects, with no string building.
            if (args == null || args.Length == 0)
                return _webBrowser.InvokeScript(methodName);
            else
                return _webBrowser.InvokeScript(methodName, args);
        }


        public void Dispose() { }
      
        #endregion
    }
}
