/*
 * Lets script running in a WebBrowserMicrosoft-based browser call into .NET and turns those calls
 * into one event. A COM-visible helper is installed as the page's scripting object, and each
 * helper method forwards to the same-named IEWPF method. That method raises JavascriptCallback
 * with a numeric Command code and the call's string arguments in Params. The helper is created in
 * the constructor but attached only when the base class raises AfterControlInited. Subscribers
 * should switch on Command: codes 1 to 3 and 5 to 18 are raised here, and code 4 is not.
 */
using System;
using System.Security;
using System.Windows;
using System.Runtime.InteropServices;

using WebBrowserLib;


namespace GISCore
{
    class IEWPF : WebBrowserLib.WebBrowserMicrosoft
    {
        /// <summary>
        /// Created once per instance and kept, so the same helper is attached when the control
        /// initializes.
        /// </summary>
        ObjectForScriptingHelper _objForScript = null;

        public IEWPF()
        {
            // The subscription is made before anything else so the helper is attached whenever the
            // base class signals that its control is ready.
            base.AfterControlInited += new EventHandler(IE_AfterControlInited);
            _objForScript = new ObjectForScriptingHelper(this);
        }

        void IE_AfterControlInited(object sender, EventArgs e)
        {
            // The assignment uses _webBrowser, so it runs from AfterControlInited rather than from
            // the constructor; before it runs, script calls have no .NET target.
            _webBrowser.ObjectForScripting = _objForScript;
        }

        /// <summary>
        /// If nothing is subscribed, every On method below does nothing, and script callbacks are
        /// silently dropped.
        /// </summary>
        public override event EventHandler<ScriptEventArgs> JavascriptCallback;

        #region 公开方法

        /// <summary>
        /// Command 1 and command 2 below carry no Params, so handlers should check Command before
        /// reading Params.
        /// </summary>
        public void OnPageLoaded()
        {
            if (JavascriptCallback != null)
            {
                JavascriptCallback(this, new ScriptEventArgs() { Command = 1 });
            }
        }

        public void OnMapLoaded()
        {
            if (JavascriptCallback != null)
            {
                JavascriptCallback(this, new ScriptEventArgs() { Command = 2 });
            }
        }
        
        /// <summary>
        /// Longitude and latitude arrive as strings and are passed in the order lng, lat without
        /// parsing; a handler must convert them itself.
        /// </summary>
        public void OnMapClick(string lng, string lat)
        {
            if (JavascriptCallback != null)
            {
                JavascriptCallback(this, new ScriptEventArgs()
                {
                    Command = 3,
                    Params = new object[] { lng, lat }
                });
            }
        }

        /// <summary>
        /// Command 5 uses the same two-item [lng, lat] layout as a click, so one handler can parse
        /// both.
        /// </summary>
        public void OnMapMouseMove(string lng, string lat)
        {
            if (JavascriptCallback != null)
            {
                JavascriptCallback(this, new ScriptEventArgs()
                {
                    Command = 5,
                    Params = new object[] { lng, lat }
                });
            }
        }

        /// <summary>
        /// Command 6 passes the three strings in the order cmd, objID, objType.
        /// </summary>
        public void OnOrderFromMap(string cmd, string objID, string objType)
        {
            if (JavascriptCallback != null)
            {
                JavascriptCallback(this, new ScriptEventArgs()
                {
                    Command = 6,
                    Params = new object[] { cmd, objID, objType }
                });
            }
        }

        /// <summary>
        /// Command 7 carries [drawMode, id].
        /// </summary>
        public void OnStopDraw(string drawMode, string id)
        {
            if (JavascriptCallback != null)
            {
                JavascriptCallback(this, new ScriptEventArgs()
                {
                    Command = 7,
                    Params = new object[] { drawMode, id }
                });
            }
        }

        /// <summary>
        /// Commands 8 to 11 share the layout [marID, marType, lng, lat], so only Command tells a
        /// click, double-click, right-click and drag end apart.
        /// </summary>
        public void OnMarkerClick(string marID, string marType, string lng, string lat)
        {
            if (JavascriptCallback != null)
            {
                JavascriptCallback(this, new ScriptEventArgs()
                {
                    Command = 8,
                    Params = new object[] { marID, marType, lng, lat }
                });
            }
        }

        public void OnMarkerDblClick(string marID, string marType, string lng, string lat)
        {
            if (JavascriptCallback != null)
            {
                JavascriptCallback(this, new ScriptEventArgs()
                {
                    Command = 9,
                    Params = new object[] { marID, marType, lng, lat }
                });
            }
        }

        public void OnMarkerRightClick(string marID, string marType, string lng, string lat)
        {
            if (JavascriptCallback != null)
            {
                JavascriptCallback(this, new ScriptEventArgs()
                {
                    Command = 10,
                    Params = new object[] { marID, marType, lng, lat }
                });
            }
        }

        public void OnMarkerMarkerDragend(string marID, string marType, string lng, string lat)
        {
            if (JavascriptCallback != null)
            {
                JavascriptCallback(this, new ScriptEventArgs()
                {
                    Command = 11,
                    Params = new object[] { marID, marType, lng, lat }
                });
            }
        }

        /// <summary>
        /// Commands 12 to 14 each carry a one-item array holding only circleID.
        /// </summary>
        public void OnCircleRClick(string circleID)
        {
            if (JavascriptCallback != null)
            {
                JavascriptCallback(this, new ScriptEventArgs()
                {
                    Command = 12,
                    Params = new object[] { circleID }
                });
            }
        }

        public void OnCircleRadiusChanged(string circleID)
        {
            if (JavascriptCallback != null)
            {
                JavascriptCallback(this, new ScriptEventArgs()
                {
                    Command = 13,
                    Params = new object[] { circleID }
                });
            }
        }

        public void OnCircleCenterChanged(string circleID)
        {
            if (JavascriptCallback != null)
            {
                JavascriptCallback(this, new ScriptEventArgs()
                {
                    Command = 14,
                    Params = new object[] { circleID }
                });
            }
        }

        /// <summary>
        /// success is passed on as a string and is not converted to a bool.
        /// </summary>
        public void OnConvertCompleted(string lng, string lat, string success)
        {
            if (JavascriptCallback != null)
            {
                JavascriptCallback(this, new ScriptEventArgs()
                {
                    Command = 15,
                    Params = new object[] { lng, lat, success }
                });
            }
        }

        /// <summary>
        /// Command 16 carries [carID, cmd].
        /// </summary>
        public void OnCarControl(string carID, string cmd)
        {
            if (JavascriptCallback != null)
            {
                JavascriptCallback(this, new ScriptEventArgs()
                {
                    Command = 16,
                    Params = new object[] { carID, cmd }
                });
            }
        }

        /// <summary>
        /// Command 17 passes the window id, but command 18 passes none.
        /// </summary>
        public void OnInfoWindowOpened(string winId)
        {
            if (JavascriptCallback != null)
            {
                JavascriptCallback(this, new ScriptEventArgs()
                {
                    Command = 17,
                    Params = new object[] { winId }
                });
            }
        }

        /// <summary>
        /// Params is set to null explicitly, so a handler that indexes Params for command 18
        /// throws.
        /// </summary>
        public void OnInfoWindowClosed()
        {
            if (JavascriptCallback != null)
            {
                JavascriptCallback(this, new ScriptEventArgs()
                {
                    Command = 18,
                    Params = null
                });
            }
        }

        #endregion
    }

    /// <summary>
    /// ComVisible is needed so the browser's script engine can call this object's public methods.
    /// Each method only forwards to the owning IEWPF, which decides the Command code.
    /// </summary>
    [ComVisible(true)]
    public class ObjectForScriptingHelper
    {
        /// <summary>
        /// Set once by the constructor and never changed.
        /// </summary>
        IEWPF _owner;

        /// <summary>
        /// Internal, so only code in this assembly can create the helper and pass its owner.
        /// </summary>
        internal ObjectForScriptingHelper(IEWPF main)
        {
            _owner = main;
        }

        public void OnPageLoaded()
        {
            _owner.OnPageLoaded();
        }

        public void OnMapLoaded()
        {
            _owner.OnMapLoaded();
        }

        public void OnMapClick(string lng, string lat)
        {
            _owner.OnMapClick(lng, lat);
        }

        public void OnMapMouseMove(string lng, string lat)
        {
            _owner.OnMapMouseMove(lng, lat);
        }

        public void OnOrderFromMap(string cmd, string objID, string objType)
        {
            _owner.OnOrderFromMap(cmd, objID, objType);
        }

        public void OnStopDraw(string drawMode, string id)
        {
            _owner.OnStopDraw(drawMode, id);
        }

        public void OnMarkerClick(string marID, string marType, string lng, string lat)
        {
            _owner.OnMarkerClick(marID, marType, lng, lat);
        }

        public void OnMarkerDblClick(string marID, string marType, string lng, string lat)
        {
            _owner.OnMarkerDblClick(marID, marType, lng, lat);
        }

        public void OnMarkerRightClick(string marID, string marType, string lng, string lat)
        {
            _owner.OnMarkerRightClick(marID, marType, lng, lat);
        }

        public void OnMarkerMarkerDragend(string marID, string marType, string lng, string lat)
        {
            _owner.OnMarkerMarkerDragend(marID, marType, lng, lat);
        }

        public void OnCircleRClick(string circleID)
        {
            _owner.OnCircleRClick(circleID);
        }

        public void OnCircleRadiusChanged(string circleID)
        {
            _owner.OnCircleRadiusChanged(circleID);
        }

        public void OnCircleCenterChanged(string circleID)
        {
            _owner.OnCircleCenterChanged(circleID);
        }

        public void OnConvertCompleted(string lng, string lat, string success)
        {
            _owner.OnConvertCompleted(lng, lat, success);
        }

        public void OnCarControl(string carID, string cmd)
        {
            _owner.OnCarControl(carID, cmd);
        }

        public void OnInfoWindowOpened(string winId)
        {
            _owner.OnInfoWindowOpened(winId);
        }

        public void OnInfoWindowClosed()
        {
            _owner.OnInfoWindowClosed();
        }
    }
}
