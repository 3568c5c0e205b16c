/*
 * Wraps a map page hosted in a web browser behind an abstract map API. Each public operation
 * converts its coordinates with the subclass's AdjustLngLat and its zoom percentages with
 * PercentToZoom, then calls a named JavaScript function through RunJs or RunJSWithRs. The expected
 * order is constructor, Init, then LoadMap. The page then reports OnPageLoaded through the browser
 * callback, which sets IsPageLoaded and sends map_load with the stored initial center and zoom.
 * Until that flag is set, every script call is dropped and queries return their empty value.
 * Script callbacks also track the open info window and are forwarded to CommandFromMap, and a
 * shared timer blinks the markers that are put in the flashing state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WebBrowserLib;
using WELTEVIA.DataCore;
using System.Windows;
using VSBase;
using Log = VSBase.Log;
using System.Timers;
using GISCore.Overlay;

namespace GISCore
{
    /// <summary>
    /// Subclasses supply the provider, the coordinate type, the coordinate adjustment and the zoom
    /// mapping in both directions; every other operation is virtual, so a provider can replace
    /// single script calls.
    /// </summary>
    public abstract class IMap
    {
        public abstract MapProviders MapProvider { get; }
        public abstract CoordinateTypes CoordinateType { get; }
        protected WebBrowserLib.IWebBrowser _webBrowser = null;
        /// <summary>
        /// Initial center and zoom percent that OnPageLoaded sends; LoadMap overwrites both before
        /// it navigates.
        /// </summary>
        protected LatLng _latLngInit = new LatLng();
        protected int _zoomInit = 50;
        public IMap(WebBrowserTypes wb)
        {
            // The browser comes from Factory by type and is subscribed at once, so callbacks
            // raised during navigation reach the handler.
            _webBrowser = Factory.GetWebBrowser(wb);
            _webBrowser.JavascriptCallback += _webBrowser_JavascriptCallback;
        }
        /// <summary>
        /// Set by VehicleFllow; null means no vehicle is being followed.
        /// </summary>
        public string VehicleIDLocked { get; protected set; }
        /// <summary>
        /// Updated from script callbacks: it is set to the id when the page reports an opened info
        /// window and cleared to null when one closes.
        /// </summary>
        public string InfoWindowIDOpened { get; set; }

        /// <summary>
        /// Converts the caller's coordinates into the map's own; it is applied to every position
        /// before that position is sent to script.
        /// </summary>
        protected abstract LatLng AdjustLngLat(LatLng latLng);
        /// <summary>
        /// Maps a 0-100 zoom percentage to the provider's zoom level; ZoomToPercent goes the other
        /// way, and the pair need not give back the same value after a round trip.
        /// </summary>
        protected abstract int PercentToZoom(int percent);
        protected abstract int ZoomToPercent(int zoom);

        /// <summary>
        /// Last mode passed to MapSetMode; MapGetMode returns it without asking the page.
        /// </summary>
        protected MapModes MapMode
        {
            get;set;
        }

        #region 事件处理
        /// <summary>
        /// Order matters on page load: the flag is set before PageLoaded is raised and before
        /// OnPageLoaded calls map_load, because RunJs does nothing while IsPageLoaded is false.
        /// </summary>
        protected virtual void _webBrowser_JavascriptCallback(object sender, WebBrowserLib.ScriptEventArgs e)
        {
            if (e.Command == (int)ScriptCommands.OnPageLoaded)
            {
                IsPageLoaded = true;
                PageLoaded?.Invoke(this, null);
                OnPageLoaded();
            }
            else if(e.Command == (int)ScriptCommands.OnMapLoaded)
            {
                IsMapLoaded = true;
                MapLoaded?.Invoke(this, null);
            }
            else if(e.Command == (int)ScriptCommands.OnInfoWindowOpened)
            {
                // The first script parameter is taken as the info window id; the cast expects
                // Params to be an object array with at least one element.
                InfoWindowIDOpened = (e.Params as object[])[0].ToString();
            }
            else if(e.Command == (int)ScriptCommands.OnInfoWindowClosed)
            {
                InfoWindowIDOpened = null;
            }
            // Every command is forwarded, including the ones handled above; an exception thrown by
            // a subscriber is logged instead of going back into the browser callback.
            try
            {
                CommandFromMap?.Invoke(this, e);
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }

        }
        /// <summary>
        /// 页面加载完成时初始化
        /// </summary>
        protected virtual void OnPageLoaded()
        {
            // The stored center is adjusted and the percent converted here, when the page has
            // loaded, so LoadMap only needs to record them.
            var loc = AdjustLngLat(_latLngInit);
            RunJs("map_load", loc.Lng, loc.Lat, PercentToZoom(_zoomInit));
        }
        #endregion

        /// <summary>
        /// 页面加载完成或者控件初始化完成
        /// </summary>
        public virtual event EventHandler PageLoaded;
        /// <summary>
        /// 地图控件初始化完成
        /// </summary>
        public virtual event EventHandler MapLoaded;
        /// <summary>
        /// Raised for every script command, after the built-in handling in
        /// _webBrowser_JavascriptCallback.
        /// </summary>
        public virtual event CommandFromMapEventHandle CommandFromMap;

        #region Properties
        /// <summary>
        /// 控件初始化
        /// </summary>
        public bool IsInited { get; protected set; }
        /// <summary>
        /// 地图载入状态
        /// </summary>
        public bool IsMapLoaded { get; protected set; }
        /// <summary>
        /// 页面加载状态
        /// </summary>
        public bool IsPageLoaded { get; protected set; }

        public virtual object UI
        {
            // Returns the browser instance created in the constructor, typed as object.
            get { return _webBrowser; }
        }
        #endregion

        #region 初始化控件
        /// <summary>
        /// 初始化地图显示的控件
        /// </summary>
        /// <returns></returns>
        public virtual bool Init()
        {
            // LoadMap checks IsInited; it is set only after the browser's own Init returns without
            // throwing.
            _webBrowser.Init();
            IsInited = true;
            return true;
        }
        public virtual void Release()
        {
            _webBrowser.Dispose();
        }
        #endregion

        #region 载入地图
        /// <summary>
        /// 载入地图
        /// </summary>
        /// <param name="uri">网页页面uri</param>
        /// <param name="latLng">默认中心坐标</param>
        /// <param name="zoom">默认缩放</param>
        /// <returns></returns>
        public virtual bool LoadMap(string uri, LatLng latLng, int zoom)
        {
            // Returns false without navigating when Init has not run.
            if (!IsInited)
                return false;
            // The caller's LatLng instance is stored, not copied, so the zero defaults below also
            // change the caller's object.
            _latLngInit = latLng;
            // A zero coordinate counts as unset and is replaced with 113 for longitude or 22 for
            // latitude, each on its own. LatLng setters ignore out-of-range values, so an invalid
            // input that left a coordinate at 0 is defaulted too. Example: (Lng 0, Lat 30) becomes
            // (113, 30).
            if (_latLngInit.Lng == 0)
            {
                _latLngInit.Lng = 113;
            }
            if (_latLngInit.Lat == 0)
            {
                _latLngInit.Lat = 22;
            }
            // A zero or negative zoom percent falls back to 50; with the Baidu mapping that is
            // level 11.
            _zoomInit = zoom <= 0 ? 50 : zoom;
            // Navigating only starts the load; map_load is sent later, from OnPageLoaded.
            _webBrowser.Navigate(uri);
            return true;
        }
        #endregion

        #region 地图透视图操作
        /// <summary>
        /// 平滑地移动设备到指定坐标
        /// </summary>
        /// <param name="latLng"></param>
        /// <param name="zoom"></param>
        public virtual void MapPanTo(LatLng latLng, int zoom = 0)
        {
            try
            {
                var loc = AdjustLngLat(latLng);
                // A zoom of 0 (the default) or below pans without changing the zoom; a positive
                // value is converted and sent as a third argument.
                if (zoom > 0)
                {
                    RunJs("map_panTo", loc.Lng, loc.Lat, PercentToZoom(zoom));
                }
                else
                {
                    RunJs("map_panTo", loc.Lng, loc.Lat);
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 设置缩放级别，比例尺会自动调整
        /// </summary>
        /// <param name="zoom"></param>
        public virtual void MapSetZoom(int zoom)
        {
            // The provider converts the percent; Baidu maps 30 to (int)4.8 + 3 = 7.
            RunJs("map_setZoom", PercentToZoom(zoom));
        }
        /// <summary>
        /// 获取当前缩放比例
        /// </summary>
        /// <returns></returns>
        public virtual int MapGetZoom()
        {
            // Passing null makes the params array itself null. A null result, meaning the page is
            // not loaded or the script call threw, gives 0; otherwise the script's zoom level is
            // parsed as an integer and converted back to a percent.
            var ret = RunJSWithRs("map_getZoom", null);
            if (ret == null)
                return 0;
            return ZoomToPercent(int.Parse(ret.ToString()));
        }
        /// <summary>
        /// 放大地图
        /// </summary>
        public virtual void MapZoomIn()
        {
            // Steps by 10 percent through a round trip. With Baidu, level 11 reads as 57, and 67
            // converts to (int)10.72 + 3 = 13, so one step can move more than one level.
            MapSetZoom(MapGetZoom() + 10);
        }
        public virtual void MapZoomOut()
        {
            // With Baidu, at level 3 this reads 15, and 5 converts back to level 3, so zooming out
            // stops there.
            MapSetZoom(MapGetZoom() - 10);
        }
        /// <summary>
        /// 定位到某个城市
        /// </summary>
        /// <param name="city">城市名称</param>
        /// <param name="zoom">缩放比例</param>
        public virtual void MapLocateToCity(string city, int zoom = 0)
        {
            // A zoom of 0 is still converted, so with Baidu it is sent as level 3; unlike in
            // MapPanTo, it does not mean keep the current zoom.
            zoom = PercentToZoom(zoom);
            RunJs("map_panToCity", city, zoom);
        }
        #endregion
        #region 地图容器
        /// <summary>
        /// 获取当前地图中心的经纬度信息
        /// </summary>
        /// <param name="latLng"></param>
        /// <returns></returns>
        public virtual bool MapGetCenter(ref LatLng latLng)
        {
            try
            {
                // The script is expected to return text of the form lng,lat in the map's own
                // coordinate system; AdjustLngLat is not reversed, so the result is tagged with
                // this provider's CoordinateType.
                var ret = RunJSWithRs("map_getCenter");
                if (ret == null)
                {
                    return false;
                }
                string[] latlngitems = ret.ToString().Split(',');
                // The caller's variable is replaced before parsing, so a parse failure leaves it
                // pointing at a new LatLng with zero coordinates while false is returned.
                latLng = new LatLng();
                latLng.Lng = double.Parse(latlngitems[0]);
                latLng.Lat = double.Parse(latlngitems[1]);
                latLng.CoordinateType = CoordinateType;
                return true;
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
                return false;
            }
        }
        /// <summary>
        /// 判断当前可见区域内是否有给定的坐标
        /// </summary>
        /// <param name="latLng"></param>
        /// <returns></returns>
        public virtual bool MapContainsPoint(LatLng latLng)
        {
            var loc = AdjustLngLat(latLng);
            var ret = RunJSWithRs("map_containsPoint", loc.Lng, loc.Lat);
            // A null result (page not loaded or script error) reads as not contained; any other
            // result is cast directly to bool.
            if (ret == null)
                return false;
            return (bool)ret;
        }
        /// <summary>
        /// 显示窗口
        /// </summary>
        /// <param name="id">窗口标识</param>
        /// <param name="position">开窗位置</param>
        /// <param name="htmlText">主体内容Html，优先级高</param>
        /// <param name="title">主体内容时没有使用，标题</param>
        /// <param name="ui">主体内容，优先级低</param>
        public virtual void MapShowInfoWindow(string id, LatLng position, string htmlText, string title, FrameworkElement ui)
        {
            try
            {
                // Errors while converting the position are logged, and the window is then not
                // shown.
                var loc = AdjustLngLat(position);
                RunJs("map_showInfoWindow", id, loc.Lng, loc.Lat, htmlText, title);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="id"></param>
        public virtual void ClearInfoWindow(string id)
        {
            try
            {
                RunJs("map_clearInfoWindow", id);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 移动窗口
        /// </summary>
        /// <param name="id">窗口标识</param>
        /// <param name="position">移动位置</param>
        public virtual void MapMoveInfoWindow(string id, LatLng position)
        {
            try
            {
                var loc = AdjustLngLat(position);
                RunJs("map_infoWindowSetPosition",id, loc.Lng, loc.Lat);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 修改窗口内容
        /// </summary>
        /// <param name="id">窗口标识</param>
        /// <param name="content">内容:html标记</param>
        public virtual void MapSetInfoWindowContent(string id, string content)
        {
            try
            {
                RunJs("map_infoWindowSetContent", id, content);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        #endregion

        #region 地图操作模式
        /// <summary>
        /// 设置操作模式
        /// </summary>
        /// <param name="mode"></param>
        public virtual void MapSetMode(MapModes mode)
        {
            // The mode is stored before the switch, so MapGetMode reports it even for values that
            // send no script call.
            MapMode = mode;
            switch (mode)
            {
                case MapModes.None:
                    // Each mode is sent to the page as a fixed string name.
                    RunJs("map_setMode", "none");
                    break;
                case MapModes.PlaceMarker:
                    RunJs("map_setMode", "placeMarker");
                    break;
                case MapModes.DrawPolyline:
                    RunJs("map_setMode", "drawPolyline");
                    break;
                case MapModes.DrawPolygon:
                    RunJs("map_setMode", "drawPolygon");
                    break;
                case MapModes.DrawCircle:
                    RunJs("map_setMode", "drawCircle");
                    break;
                case MapModes.DrawRect:
                    break;
                case MapModes.DistanceMeasure:
                    RunJs("map_setMode", "distanceMeasure");
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 获取操作模式
        /// </summary>
        /// <returns></returns>
        public virtual MapModes MapGetMode()
        {
            return MapMode;
        }
        #endregion

        #region 地图展示类型
        /// <summary>
        /// 设置地图展示类型
        /// </summary>
        /// <param name="type"></param>
        public virtual void MapSetMapType(MapType type)
        {
            try
            {
                // Enum values not listed keep the initial "0", the same code as Road; Satellite
                // sends "2" and SatelliteWithRoad sends "1".
                string mt = "0";
                switch (type)
                {
                    case MapType.Road:
                        mt = "0";
                        break;
                    case MapType.Satellite:
                        mt = "2";
                        break;
                    case MapType.SatelliteWithRoad:
                        mt = "1";
                        break;
                    default:
                        break;
                }
                RunJs("map_setMapType", mt);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        #endregion

        #region 将经纬度转换为视图显示坐标（可用于浮动窗口显示）
        /// <summary>
        /// 将经纬度转换为视图显示坐标（可用于浮动窗口显示）
        /// </summary>
        /// <param name="latLng"></param>
        /// <returns></returns>
        public virtual Point MapLatLngToViewPortPoint(LatLng latLng)
        {
            Point point = new Point();
            return point;
        }
        #endregion
        #region 车辆标记相关

        /// <summary>
        /// 添加车辆标记
        /// </summary>
        /// <param name="vehicle"></param>
        public virtual void VehicleAdd(Vehicle vehicle)
        {
            try
            {
                // Reads GUID, Name, Location, VehicleType, State and Direction, and sends the
                // enums as their integer values. A null vehicle or location is logged instead of
                // thrown.
                var loc = AdjustLngLat(vehicle.Location);
                RunJs("car_add", vehicle.GUID, vehicle.Name, loc.Lng, loc.Lat, (int)vehicle.VehicleType, (int)vehicle.State, vehicle.Direction);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 移除车辆标记
        /// </summary>
        /// <param name="vehicleID"></param>
        public virtual void VehicleRemove(string vehicleID)
        {
            try
            {
                RunJs("car_remove", vehicleID);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 移动到某个经纬度位置
        /// </summary>
        /// <param name="vehicleID"></param>
        /// <param name="latLng"></param>
        public virtual void VehicleMove(string vehicleID, LatLng latLng)
        {
            try
            {
                var loc = AdjustLngLat(latLng);
                RunJs("car_move", vehicleID, loc.Lng, loc.Lat);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 设置车辆状态
        /// </summary>
        /// <param name="vehicleID"></param>
        /// <param name="state"></param>
        public virtual void VehicleSetState(string vehicleID, VehicleState state)
        {
            try
            {
                // The state is sent as its integer value, with the same numbering VehicleAdd uses.
                RunJs("car_setState", vehicleID, (int)state);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 设置车辆方向，以正北为起点顺时针方向
        /// </summary>
        /// <param name="vehicleID"></param>
        /// <param name="direction">角度[0~360)</param>
        public virtual void VehicleSetDirection(string vehicleID, int direction)
        {
            try
            {
                // The direction is passed through unchanged; no check against [0, 360) is made
                // here.
                RunJs("car_setDirection", vehicleID, direction);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 设置标题
        /// </summary>
        /// <param name="vehicleID"></param>
        /// <param name="title"></param>
        public virtual void VehicleSetLabel(string vehicleID, string title)
        {
            try
            {
                RunJs("car_setTitle", vehicleID, title);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 跟随某个车辆行驶
        /// 传null表示不跟踪
        /// </summary>
        /// <param name="vehicleID"></param>
        public virtual void VehicleFllow(string vehicleID)
        {
            try
            {
                // The id is recorded before the script call, so VehicleIDLocked changes even if
                // the page has not loaded yet. Null is sent as an empty string to stop following.
                VehicleIDLocked = vehicleID;
                RunJs("car_follow", vehicleID??"");
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 确保车辆可见
        /// </summary>
        /// <param name="vehicleID"></param>
        public virtual void VehicleEnsureVisible(string vehicleID)
        {
            try
            {
                RunJs("car_ensureVisible", vehicleID);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 车辆聚合启用/关闭
        /// </summary>
        /// <param name="enable"></param>
        public virtual void VehicleSetClusterEnable(bool enable)
        {
            RunJs("car_setClusterEnable", enable);
        }
        #endregion

        #region marker类
        /// <summary>
        /// 增加标记
        /// </summary>
        /// <param name="marker"></param>
        public virtual void MarkerAdd(Marker marker)
        {

            // This method has no try/catch, unlike the vehicle methods, so a null marker or
            // another failure here reaches the caller.
            var loc = AdjustLngLat(marker.LatLng);
            int width = marker.Width;
            int height = marker.Height;
            string imageFile = marker.ImageFile;
            // A blank ImageFile switches to the bundled default image and forces a size of 20 by
            // 28, ignoring the marker's Width and Height; a marker with its own image keeps its
            // size, which is 20 by 20 by default.
            if (string.IsNullOrWhiteSpace(marker.ImageFile))
            {
                imageFile = "images/mar.png";
                width = 20;
                height = 28;
            }
            // mar_add takes its arguments by position; CanEdit is sent as the string "true" or
            // "false", while the other flags are booleans.
            RunJs("mar_add", marker.GUID, marker.MarkerType, loc.Lng, loc.Lat, imageFile, "",
                width, height, "center", marker.CanEdit ? "true" : "false",
                true,
                marker.Text, marker.WithTrack);
        }

        /// <summary>
        /// 移除标记
        /// </summary>
        /// <param name="id"></param>
        public virtual void MarkerRemove(string id)
        {
            RunJs("mar_remove", id);
        }
        /// <summary>
        /// 设置标记文本
        /// </summary>
        /// <param name="id"></param>
        /// <param name="text"></param>
        public virtual void MarkerSetLabel(string id, string text)
        {
            RunJs("mar_setLabel", id, text);
        }
        /// <summary>
        /// 设置标记文本可见
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isvisible"></param>
        public virtual void MarkerSetLabelVisible(string id, bool isvisible)
        {
            try
            {
                RunJs("mar_setLabelVisible", id, isvisible);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 移动标记到某个位置
        /// </summary>
        /// <param name="latLng"></param>
        public virtual void MarkerMoveTo(string id, LatLng latLng)
        {
            try
            {
                // A blank id or a null position returns silently before any conversion.
                if (string.IsNullOrWhiteSpace(id) || latLng == null)
                    return;
                var loc = AdjustLngLat(latLng);
                RunJs("mar_setPosition", id, loc.Lng, loc.Lat);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 设置标记图像
        /// </summary>
        public virtual void MarkerSetImage(string id, string imageFileFullName)
        {
            RunJs("mar_setIcon", id, imageFileFullName);
        }

        public virtual void MarkerSetState(string id, MapElementStates state)
        {
            switch (state)
            {
                case MapElementStates.Normal:
                    // Normal and Hidden take the id out of the blink list first, so the timer
                    // stops touching it and the visibility set here stays.
                    _elementsFlashing.Remove(id);
                    MarkerSetVisible(id, true);
                    break;
                case MapElementStates.Hidden:
                    _elementsFlashing.Remove(id);
                    MarkerSetVisible(id, false);
                    break;
                case MapElementStates.Flashing:
                    // The Contains check keeps each id in the list at most once, so one tick
                    // toggles it once.
                    if(!_elementsFlashing.Contains(id))
                    {
                        _elementsFlashing.Add(id);
                    }
                    TimerElementFlashingControl(true);
                    break;
                case MapElementStates.Selected:
                    // Selected and UnSelected leave the blink list alone, so a flashing marker
                    // keeps blinking and the next tick can override the visibility set here.
                    MarkerSetVisible(id, true);
                    break;
                case MapElementStates.UnSelected:
                    MarkerSetVisible(id, false);
                    break;
                default:
                    break;
            }
        }

        public virtual void MarkerSetVisible(string id, bool visible)
        {
            RunJs("mar_setVisible", id, visible);
        }

        #endregion

        #region 电子围栏
        /// <summary>
        /// 添加电子围栏
        /// </summary>
        /// <param name="Name">围栏名称</param>
        /// <param name="type">围栏类型，0=矩形，1=圆形，2=多边形</param>
        public virtual void AddElectronicFence(string Name, int type)
        {
            RunJs("add_fence", type);
        }
        /// <summary>
        /// 保存电子围栏
        /// </summary>
        public virtual void AddElectronicFence()
        {
            // This overload takes no parameters and sends save_fence_path, while the two-argument
            // one sends add_fence.
            RunJs("save_fence_path");
        }
        /// <summary>
        /// 清除电子围栏
        /// </summary>
        public virtual void ClearElectronicFence()
        {
            RunJs("clear_fence");
        }
        /// <summary>
        /// 编辑电子围栏
        /// </summary>
        /// <param name="type">围栏类型，0=矩形，1=圆形，2=多边形</param>
        public virtual void EditElectronicFence(int type)
        {
            RunJs("edit_fence", type);
        }
        #endregion

        #region 线路绘制
        /// <summary>
        /// 添加一条线路
        /// </summary>
        /// <param name="lineID"></param>
        public virtual void PolylineAdd(string lineID, string name)
        {
            try
            {
                // Uses a fixed style that matches PolylineMap's defaults: blue, opacity 0.6, width
                // 5.
                RunJs("polyline_add", lineID, name, "blue", 0.6, 5);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 添加一条线路
        /// </summary>
        /// <param name="line"></param>
        public virtual void PolylineAdd(PolylineMap line)
        {
            try
            {
                // Opacity is stored as a percent and scaled to 0-1 here, so 60 becomes 0.6. The
                // Points list is not sent; points go over one by one through PolylineAddPoint.
                RunJs("polyline_add", line.GUID, line.Name, line.Color, line.Opacity/100.0, line.Width);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 添加线路点
        /// </summary>
        /// <param name="lineID"></param>
        /// <param name="pointID"></param>
        /// <param name="latLng"></param>
        public virtual void PolylineAddPoint(string lineID, string pointID, LatLng latLng)
        {
            var loc = AdjustLngLat(latLng);
            RunJs("polyline_addPoint", lineID, loc.Lng, loc.Lat, pointID, false, "", false,"");
        }

        /// <summary>
        /// 界面中清除一条线路
        /// </summary>
        /// <param name="lineID"></param>
        public virtual void PolylineRemove(string lineID)
        {
            RunJs("polyline_remove", lineID);
        }
        /// <summary>
        /// 界面中清除所有线路
        /// </summary>
        public virtual void PolylineClear()
        {
            RunJs("polyline_clear");
        }
        #endregion

        #region 报警点
        public virtual void AlarmMarkerAdd(string id, LatLng location, string tooltip = null)
        {
            var loc = AdjustLngLat(location);
            RunJs("AlarmMarker_Add", id, loc.Lng, loc.Lat);
        }
        public virtual void AlarmMarkerRemove(string id)
        {
            RunJs("AlarmMarker_Remove", id);
        }
        public virtual void AlarmMarkerClear()
        {
            RunJs("AlarmMarker_Clear");
        }

        #endregion

        #region 事发地点
        /// <summary>
        /// 增加事发地点
        /// </summary>
        /// <param name="id"></param>
        /// <param name="loc"></param>
        /// <param name="tooltip"></param>
        public virtual void EventSourceAdd(string id, LatLng loc, string tooltip = null)
        {
            var latLng = AdjustLngLat(loc);
            RunJs("EventSource_Add", id, latLng.Lng, latLng.Lat);
        }

        /// <summary>
        /// 清除所有事发地点
        /// </summary>
        public virtual void EventSourceClear()
        {
            RunJs("EventSource_Clear");
        }
        public virtual void EventSourceRemove(string id)
        {
            RunJs("EventSource_Remove", id);
        }

        #endregion

        #region 反向地理编码
        /// <summary>
        /// 反向地理编码
        /// WGS84经N纬格式坐标转换为详细的地址信息
        /// </summary>
        /// <param name="latlng">WGS84经N纬N格式坐标</param>
        /// <returns></returns>
        public virtual string ReverseGeocoding(LatLng latlng)
        {
            // Fallback text with the coordinates as "lng,lat", formatted with the current culture;
            // providers such as Baidu also return it when their lookup gives nothing.
            return string.Format("{0},{1}", latlng.Lng, latlng.Lat);
        }
        public virtual void StartReverseGeocoding(LatLng latlng, Action<string> callback)
        {
            if (callback == null)
                return;
            // Calls back synchronously on the caller's thread with the same text; a null callback
            // returns without doing anything.
            callback.Invoke(string.Format("{0},{1}", latlng.Lng, latlng.Lat));
        }
        /// <summary>
        /// 异步反向地理编码
        /// WGS84经N纬格式坐标转换为详细的地址信息
        /// </summary>
        /// <param name="latlng">WGS84经N纬格式坐标</param>
        /// <param name="callback">回调函数</param>
        /// <param name="userData">回调函数参数</param>
        /// <returns></returns>
        public virtual bool ReverseGeocodingAsync(LatLng latlng, Action<string,object> callback,object userData)
        {
            // The base version finishes before it returns: the callback runs synchronously and the
            // method always returns true.
            if (callback != null)
            {
                callback.Invoke(string.Format("{0},{1}", latlng.Lng, latlng.Lat), userData);
            }
            return true;
        }
        #endregion

        #region 定时器和元素闪动
        /// <summary>
        /// The timer and the flashing list are shared between MarkerSetState, on the caller's
        /// thread, and the Elapsed handler, which System.Timers.Timer runs on a thread-pool thread.
        /// </summary>
        protected Timer _timerElementFlashing = null;
        /// <summary>
        /// Phase of the blink: true means the markers were last shown, so the next tick hides them.
        /// </summary>
        protected bool _isVisibleForFlashing = true;
        protected List<string> _elementsFlashing = new List<string>();
        protected void TimerElementFlashingControl(bool start)
        {
            if (start)
            {
                if (_timerElementFlashing == null)
                {
                    // Each phase lasts 300 ms, so a full hide-and-show cycle takes 600 ms.
                    _timerElementFlashing = new Timer(300);
                    _timerElementFlashing.Elapsed += _timerElementFlashing_Elapsed;
                }
                if(!_timerElementFlashing.Enabled)
                {
                    _timerElementFlashing.Enabled = true;
                    _timerElementFlashing.Start();
                }
            }
            else
            {
                if (_timerElementFlashing != null && _timerElementFlashing.Enabled)
                {
                    _timerElementFlashing.Enabled = false;
                }
            }
        }

        private void _timerElementFlashing_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The timer is disabled first so ticks cannot overlap while markers are toggled. The
            // finally block enables it again only while ids remain, which is how the timer stops
            // after the last id is removed.
            _timerElementFlashing.Enabled = false;
            try
            {
                if (_isVisibleForFlashing)
                {
                    for (int i = 0; i < _elementsFlashing.Count; i++)
                    {
                        MarkerSetVisible(_elementsFlashing[i], false);
                    }
                }
                else
                {
                    for (int i = 0; i < _elementsFlashing.Count; i++)
                    {
                        MarkerSetVisible(_elementsFlashing[i], true);
                    }
                }
                // The flag flips once after every id is toggled, so all flashing markers share one
                // phase.
                _isVisibleForFlashing = !_isVisibleForFlashing;
            }
            catch (Exception )
            {
            }
            finally
            {
                if(_elementsFlashing.Count>0)
                {
                    _timerElementFlashing.Enabled = true;
                }
            }
        }
        #endregion
        #region js调用封装
        /// <summary>
        /// 执行js的函数
        /// </summary>
        /// <param name="method"></param>
        /// <param name="args"></param>
        protected void RunJs(string method, params object[] args)
        {
            try
            {
                // Calls made before the page reports OnPageLoaded are dropped silently, and any
                // exception from the browser is swallowed, so callers get no sign of failure.
                if (!IsPageLoaded)
                    return;
                // Echoes the call to the console as method('a','b').
                System.Console.WriteLine(method+"('"+string.Join("','",args)+"')");
                _webBrowser.ExcuteJavascript(method, args);
            }
            catch (Exception)
            {
            }
        }
        protected object RunJSWithRs(string method, params object[] args)
        {
            try
            {
                if (!IsPageLoaded)
                    return null;
                // Returns whatever the browser hands back; callers treat null as no result.
                return _webBrowser.ExcuteJavascript2(method, args);
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
    }
}
