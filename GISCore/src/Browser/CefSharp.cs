/*
 * Wraps a UCCef browser control as this control's WPF content and bridges calls in both
 * directions. Host code calls Init, Navigate and the ExcuteJavascript methods, which are handed
 * straight to UCCef. Calls from page script arrive at the JSCallbackObj bound into the browser,
 * and each becomes a ScriptEventArgs with a command code and ordered parameters. OnJSCallback then
 * raises PageLoadCompleted for the page-loaded command and JavascriptCallback for every command.
 * The callback object is bound in the constructor, so it exists before Init or Navigate can run.
 */
using GISCore;
using GISCore.Browser;
using Microsoft.Maps.MapControl.WPF;
using Newtonsoft.Json;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using VSBase.Log;
using WebBrowserLib;

namespace GISCore.Browser {  
    public class CefSharp :ContentControl, IWebBrowser, IDisposable {

        #region private

        //与JS通信的对象
        private JSCallbackObj _jsObj = null;
        //Cef载入控件
        private UCCef _ucCef = null;

        #endregion

        #region ctor

        /// <summary>
        /// The callback object needs this instance to route events back, and it is bound to UCCef
        /// before any page can load, so script callbacks have a target from the start.
        /// </summary>
        public CefSharp() {
           _ucCef= new UCCef();
            _jsObj = new JSCallbackObj(this);
            _ucCef.BindingJSObj(_jsObj);
            this.Content = _ucCef;
        }

        #endregion

        #region event

        //在HTML文档载入完毕后触发
        public event EventHandler PageLoadCompleted;

        /// <summary>
        /// 与JS通信界面事件
        /// </summary>
        public event EventHandler<ScriptEventArgs> JavascriptCallback;

        #endregion

        #region route event
        //触发JS通信界面事件
        internal void OnJSCallback(ScriptEventArgs arg) {
            // PageLoadCompleted is raised only when it has subscribers and the command is
            // OnPageLoaded, and it passes null as its EventArgs; the same args still go to
            // JavascriptCallback below, so a handler on both events sees the page load twice.
            if (this.PageLoadCompleted != null) {
                if (arg.Command == (int)ScriptCommands.OnPageLoaded) {
                    this.PageLoadCompleted(this, null);
                }
            }
            this.JavascriptCallback?.Invoke(this, arg);
        }

        #endregion

        #region public 

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init() {            
            _ucCef.Init();
        }

        /// <summary>
        /// 执行JS方法
        /// </summary>
        /// <param name="methodName">方法名</param>
        /// <param name="args">参数</param>
        public void ExcuteJavascript(string methodName, params object[] args) {
            _ucCef.ExcuteJavascript(methodName, args);
        }

        /// <summary>
        /// Unlike ExcuteJavascript, this returns whatever UCCef hands back for the call.
        /// </summary>
        public object ExcuteJavascript2(string methodName, params object[] args) {
           return _ucCef.ExcuteJavascript2(methodName, args);
        }

        /// <summary>
        /// 加载地址
        /// </summary>
        /// <param name="url"></param>
        public void Navigate(string url) {
            _ucCef.Navigate(url);
        }

        /// <summary>
        /// IDispose
        /// 
        /// </summary>
        public void Dispose() {
            // Only the UCCef instance is disposed; event subscribers and the callback object stay
            // attached.
            _ucCef.Dispose();
        }

        #endregion

    }

    /// <summary>
    /// Its public methods are the entry points that page script calls through the binding; each
    /// packs its arguments into Params in a fixed order that JavascriptCallback handlers must index
    /// by position.
    /// </summary>
    public class JSCallbackObj {
        private CefSharp _cef = null;
        public JSCallbackObj(CefSharp cef) {
            this._cef = cef;
        }

        public void OnPageLoaded() {
            _cef.OnJSCallback(new ScriptEventArgs() { Command = (int)ScriptCommands.OnPageLoaded });
        }

        #region map event

        public void OnMapLoaded() {
            this._cef.OnJSCallback(new ScriptEventArgs() { Command = (int)ScriptCommands.OnMapLoaded });
        }

        /// <summary>
        /// Params holds longitude first, then latitude: a click at lng 116.4, lat 39.9 gives Params
        /// {116.4, 39.9}.
        /// </summary>
        public void OnMapClick(double lng, double lat) {
            this._cef.OnJSCallback(new ScriptEventArgs() {
                Command = (int)ScriptCommands.OnMapClick,
                Params = new object[] { lng, lat }
            });
        }

        public void OnMapRClick(double lng, double lat) {
            this._cef.OnJSCallback(new ScriptEventArgs() {
                Command = (int)ScriptCommands.OnMapRClick,
                Params = new object[] { lng, lat }
            });
        }

        #endregion

        #region infowindow event

        public void OnInfoWindowClosed() { }

        public void OnInfoWindowOpened(string id) { }

        #endregion 

        /// <summary>
        /// Params is {carId, cmd}, with cmd kept as an int.
        /// </summary>
        public void OnCarControl(string carId, int cmd) {
            this._cef.OnJSCallback(new ScriptEventArgs() {
                Command = (int)ScriptCommands.OnCarControl,
                Params = new object[]{
                        carId,
                        cmd
                    }
            });
        }
        
        #region marker event

        /// <summary>
        /// All four marker callbacks share the layout {marId, marType, lng, lat} and differ only in
        /// the command code.
        /// </summary>
        public void OnMarClick(string marId, string marType, double lng, double lat) {
            this._cef.OnJSCallback(new ScriptEventArgs() {
                Command = (int)ScriptCommands.OnMarkerClick,
                Params = new object[]{
                        marId,
                        marType,
                        lng,
                        lat
                    }
            });
        }

        public void OnMarDblClick(string marId, string marType, double lng, double lat) {
            this._cef.OnJSCallback(new ScriptEventArgs() {
                Command = (int)ScriptCommands.OnMarkerDblClick,
                Params = new object[]{
                        marId,
                        marType,
                        lng,
                        lat
                    }
            });
        }

        public void OnMarRClick(string marId, string marType, double lng, double lat) {
            this._cef.OnJSCallback(new ScriptEventArgs() {
                Command = (int)ScriptCommands.OnMarkerRightClick,
                Params = new object[]{
                        marId,
                        marType,
                        lng,
                        lat
                    }
            });
        }

        public void OnMarDragend(string marId, string marType, double lng, double lat) {
            this._cef.OnJSCallback(new ScriptEventArgs() {
                Command = (int)ScriptCommands.OnMarkerMarkerDragend,
                Params = new object[]{
                        marId,
                        marType,
                        lng,
                        lat
                    }
            });
        }
        #endregion

        /// <summary>
        /// The JSON text is forwarded unparsed, so handlers must deserialize Params[0] themselves.
        /// </summary>
        public void OnInfoBoxPlay(string json_data) {
            this._cef.OnJSCallback(new ScriptEventArgs() {
                Command = (int)ScriptCommands.OnInfoBoxPlay,
                Params = new object[] { json_data }
            });
        }

        /// <summary>
        /// 保存电子围栏坐标数组
        /// </summary>
        /// <param name="json_data"></param>
        public void SaveFencePath(string json_data) {
            // As with OnInfoBoxPlay, the fence path stays a raw JSON string in Params[0].
            this._cef.OnJSCallback(new ScriptEventArgs()
            {
                Command = (int)ScriptCommands.SaveFencePath,
                Params = new object[] { json_data }
            });
        }
    }
}
