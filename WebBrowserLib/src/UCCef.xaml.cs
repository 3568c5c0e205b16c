/*
 * A WPF user control that wraps the CefSharp browser bw and implements IWebBrowser. Calls into
 * JavaScript are built as text of the form name(arg1,arg2). String arguments are quoted and
 * escaped, bools are written in lower case, and other values use ToString. ExcuteJavascript fires
 * the call without waiting. ExcuteJavascript2 runs the evaluation on a worker task and blocks the
 * caller by polling until that task finishes. Script binding and developer tools are passed
 * straight through to bw.
 */
using CefSharp;
using CefSharp.Wpf;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Threading.Tasks;
namespace WebBrowserLib
{
    /// <summary>
    /// UCCef.xaml 的交互逻辑
    /// </summary>
    public partial class UCCef : UserControl, IWebBrowser
    {
        /// <summary>
        /// 事件，当前网页加载结束时发生
        /// </summary>
        public event EventHandler PageLoadCompleted;

        /// <summary>
        /// 事件，当前网页调用后台方法后发生
        /// </summary>
        public event EventHandler<ScriptEventArgs> JavascriptCallback;

        public UCCef()
        {
            InitializeComponent();
            // The handlers are set after InitializeComponent because bw is created by the XAML.
            bw.DownloadHandler = new DownloadHandler();
            bw.LifeSpanHandler = new LifeSpanHandler();
            bw.KeyboardHandler = new CEFKeyBoardHander();
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// 转义Js字符串中的特殊字符
        /// </summary>
        private static string EscapeJsString(string value)
        {
            // Backslashes are escaped first, so the backslashes added by the later replacements
            // are not doubled again; for example a'b becomes a\'b.
            return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        /// <summary>
        /// 执行Js方法
        /// </summary>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        public void ExcuteJavascript(string methodName, params object[] args)
        {
            // With null or no arguments the call becomes name().
            if (args == null || args.Length == 0)
                bw.ExecuteScriptAsync(methodName + "()");
            else
            {
                string theMethod = methodName + "(";
                foreach (object obj in args)
                {
                    // Example: ("x", true, 3) builds f('x',true,3).
                    if (obj.GetType() == typeof(string))
                    {
                        theMethod += "'" + EscapeJsString(obj.ToString()) + "',";
                    }
                    else if (obj.GetType() == typeof(bool))
                    {
                        // bool.ToString gives "True" or "False", which must be lowered to the
                        // JavaScript literals true and false.
                        theMethod += obj.ToString().ToLower() + ",";
                    }
                    else
                    {
                        theMethod += obj.ToString() + ",";
                    }
                }
                // Strips the comma left after the last argument.
                theMethod = theMethod.TrimEnd(',');
                theMethod += ")";
              
                // The result is not awaited or returned.
                bw.ExecuteScriptAsync(theMethod);
            }
        }

        /// <summary>
        /// 执行Js方法并接收返回值
        /// </summary>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public object ExcuteJavascript2(string methodName, params object[] args)
        {
            // These locals are captured by the task and read by the waiting loop below.
            object retVal = null;
            bool finished = false;
            Exception exp = null;

            //CefSharp在调用EvaluateScriptAsync时不能使用UI线程，所以需要启动一个新线程来执行

            Task.Run(async () =>
            {
                try
                {
                    if (args == null || args.Length == 0)
                    {
                        retVal = await bw.EvaluateScriptAsync(methodName + "()");
                    }
                    else
                    {
                        string theMethod = methodName + "(";
                        foreach (object obj in args)
                        {
                            if (obj.GetType() == typeof(string))
                            {
                                theMethod += "'" + EscapeJsString(obj.ToString()) + "',";
                            }
                            else if (obj.GetType() == typeof(bool))
                            {
                                theMethod += obj.ToString().ToLower() + ",";
                            }
                            else
                            {
                                theMethod += obj.ToString() + ",";
                            }
                        }
                        theMethod = theMethod.TrimEnd(',');
                        theMethod += ")";
                        retVal = await bw.EvaluateScriptAsync(theMethod);
                    }
                }
                catch(Exception ex)
                {
                    // The exception is kept so it can be rethrown on the calling thread.
                    exp = ex;
                }
                finally
                {
                    // Set in finally so the wait loop ends on both success and failure.
                    finished = true;
                }
            });

            //阻塞当前线程直到回调完成
            while (!finished)
            {
                // Checks every 10 ms and keeps the calling thread blocked until then.
                System.Threading.Thread.Sleep(10);
            }

            //从任务内部抛出异常
            if(exp != null)
            {
                throw exp;
            }

            var jsResult = retVal as JavascriptResponse;

            // A failed script and a script that returns null both give null here.
            if(jsResult == null || !jsResult.Success)
            {
                return null;
            }
            return jsResult.Result ;
        }

        /// <summary>
        /// 网页控件初始化
        /// </summary>
        public void Init()
        {
            
        }

        /// <summary>
        /// 导航至制定网页
        /// </summary>
        /// <param name="url"></param>
        public void Navigate(string url)
        {
            // Throws for relative or malformed URLs; AbsoluteUri is the normalized form that is
            // given to the browser.
            var uri = new Uri(url);
            bw.Address = uri.AbsoluteUri;
        }

        /// <summary>
        /// 将本地对象绑定到js对象
        /// </summary>
        public void BindingJSObj(object obj)
        {
            // Exposed to the page under the name jsObj; isAsync true means its methods return
            // promises in JavaScript.
            bw.JavascriptObjectRepository.Register("jsObj", obj, true, BindingOptions.DefaultBinder);
        }

        /// <summary>
        /// 打开调试控制台
        /// </summary>
        public void ShowDevTools()
        {
            // The same action as pressing F12 in the keyboard handler.
            bw.ShowDevTools();
        }
    }
}
