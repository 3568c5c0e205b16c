/*
 * Hosts a provider-specific web map from GISCore inside a WPF user control and keeps vehicle
 * markers, info windows, track polylines and a small live-video strip in step with application
 * events. The constructor picks a culture, creates the IMap through the factory and subscribes to
 * device location, device state, alarm and focus events, all of which end in AddVehicle,
 * UpdateVehicle, CenterVehicle or UpdateInfoWindow. On first load the control builds a provider
 * URL and loads the map page. From then on the page calls back through CommandFromMap with script
 * commands that open info windows, run vehicle actions or start playback. The shared
 * _vehiclesOnMap list records which vehicles already have markers, so updates can tell whether a
 * vehicle still needs adding. Map.InfoWindowIDOpened holds the vehicle ID of the open info window,
 * so event handlers can decide whether to refresh it.
 */
using GISCore;
using GISCore.Overlay;
using Microsoft.Practices.ServiceLocation;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using WELTEVIA.Controls.Base;
using WELTEVIA.Controls.DeviceTree;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.Controls.Video;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Events;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Model;
using VSBase;
using VSBase.Localization;
using WebBrowserLib;
using Logger = VSBase.Log.Logger;
using Vehicle = WELTEVIA.Model.Vehicle;
using Helper = WELTEVIA.Infrastructure.Helper;
using CoordinateTypes = GISCore.CoordinateTypes;
using LatLng = GISCore.LatLng;

namespace WELTEVIA.Controls.Maps
{
    /// <summary>
    /// 地图界面
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UCMap : UserControl
    {
        /// <summary>
        /// ShowTrack appends every point of each accepted track here, and no method in this class
        /// removes them, so the list grows with each track shown.
        /// </summary>
        public List<GPSData> GPSDatas = new List<GPSData>();
        #region 私有变量

        /// <summary>
        /// 地图控制菜单动画
        /// </summary>
        Storyboard _sbOptionExpand;
        Storyboard _sbOptionDisExpand;
        /// <summary>
        /// The toolbar expand and collapse storyboards are started by btnMenu_Click through
        /// null-conditional calls. If a resource key is missing, the 'as' cast leaves the field
        /// null and the animation is simply skipped.
        /// </summary>
        Storyboard _sbMenuExpand;
        Storyboard _sbMenuCollapse;

        /// <summary>
        /// 地图接口
        /// </summary>
        IMap _map = null;
        /// <summary>
        /// 界面上显示的车辆
        /// </summary>
        static object LockerVehicleListOnMap=new object();
        /// <summary>
        /// Vehicles whose markers have been added to the map, matched by vehicle ID in most
        /// lookups. The guarding LockerVehicleListOnMap is static, so every UCMap instance contends
        /// for the same lock even though each instance has its own list. The export uses the
        /// NonShared policy, so several instances can exist.
        /// </summary>
        List<Vehicle> _vehiclesOnMap = new List<Vehicle>();
        /// <summary>
        /// 视频Ucc
        /// </summary>
        UCCellGrid _ucVideo=null;

        /// <summary>
        /// 车辆聚合是否开启
        /// </summary>
        bool vehicleClusterEnable = false;

        /// <summary>
        /// Bing地图车辆信息弹框
        /// </summary>
        UCVehicleInfoOnMap _ucInfoWindowBing = null;

        #endregion

        #region 构架

        /// <summary>
        /// MEF builds the control through this parameterless constructor, because the export is
        /// marked NonShared and ImportingConstructor. Each import therefore gets a fresh map and a
        /// fresh set of event subscriptions.
        /// </summary>
        [ImportingConstructor]
        public UCMap()
        {
            // InitializeComponent has to run before the Resources lookups below and before the
            // named elements (cc, ccVideo, ucWaiting, btnMenu) are used by later handlers.
            InitializeComponent();
            // The map page is loaded from UCMap_Loaded rather than here, because the map's UI is
            // placed into the cc content control only once the control is in the visual tree.
            this.Loaded += UCMap_Loaded;

            // Every instance subscribes to application exit, so each one releases its own map when
            // the application shuts down.
            Application.Current.Exit += Current_Exit;

            //数据绑定上下文
            ViewModel = new UCMapViewModel();
            //地图控制菜单
            _sbOptionDisExpand = this.Resources["StoryboardDisExpand"] as Storyboard;
            _sbOptionExpand = this.Resources["StoryboardOptionExpand"] as Storyboard;
            _sbMenuCollapse = this.Resources["StoryboardToolBarCollapse"] as Storyboard;
            _sbMenuExpand = this.Resources["StoryboardToolBarExpand"] as Storyboard;

            // Fallback culture name, used when reading the configured culture throws.
            string localName = "en-US";
            try
            {
                var languageCulture = LocalParamManager.Config.Normal.Culture;
                // A GlobalSetting culture defers to the installed OS UI culture. Any other enum
                // name is turned into a culture tag: underscores become hyphens, '@' becomes a
                // space and the ends are trimmed. For example, zh_CN becomes "zh-CN".
                localName = languageCulture == Cultures.GlobalSetting ? System.Globalization.CultureInfo.InstalledUICulture.Name : languageCulture.ToString().Replace('_', '-').Replace('@', ' ').Trim();
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }

            // The factory may return null. In that case no command handler is attached, but later
            // methods such as btnMapModeRoad_Click and AddVehicle still call _map and rely on
            // their own exception logging.
            _map = GISCore.Factory.GetWebGIS(LocalParamManager.Config.GIS.MapProvider, WebBrowserTypes.IEWPF, localName);
            if (_map != null)
            {
                _map.CommandFromMap += _map_CommandFromMap;
            }

            // Location updates take one of three paths. A vehicle already on the map is moved
            // through UpdateVehicle. An unknown vehicle is fetched and added only when both
            // AutoAddVehicleEnable and the AutoLoadVehicleToMap setting are true. In every other
            // case the update is ignored.
            Runtime.EventAggregator.
                GetEvent<DeviceLocationChangedEvent>().
                Subscribe(e =>
                {
                    try
                    {
                        //更新界面车位置
                        if (e.Device != null)
                        {
                            // Matches by device ID, because the event carries only the device.
                            // This read of _vehiclesOnMap is not taken under
                            // LockerVehicleListOnMap.
                            var vehicle = _vehiclesOnMap.Find(v => v.Device.ID == e.Device.ID);
                            if (vehicle == null)
                            {
                                if (AutoAddVehicleEnable && LocalParamManager.Config.GIS.AutoLoadVehicleToMap)
                                {
                                    vehicle = DataEntry.Instance.GetModel<Vehicle>(v => v.Device.ID == e.Device.ID);
                                    if (vehicle != null)
                                    {
                                        this.AddVehicle(vehicle);
                                    }
                                    // The return also skips the info-window refresh below. A newly
                                    // added vehicle cannot have an open info window yet, because
                                    // windows are opened only from clicks on existing markers.
                                    return;
                                }
                            }
                            else
                            {
                                this.UpdateVehicle(vehicle);
                            }
                            // Info windows are opened with the vehicle ID as their key (see the
                            // OnMarkerClick branch), so this comparison tells whether the open
                            // window belongs to this vehicle.
                            if (vehicle != null && vehicle.ID == Map.InfoWindowIDOpened)
                            {
                                UpdateInfoWindow();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        VSBase.Log.Logger.Exp(ex);
                    }
                });

            //事件状态更新
            Runtime.EventAggregator.
                GetEvent<DeviceStateInfoChangedEvent>().
                Subscribe(e =>
                {
                    try
                    {
                        // State events without a device are logged and dropped, because both the
                        // lookup and the window check below dereference e.Device.
                        if (e == null || e.Device == null)
                        {
                            Logger.Error("地图处理设备状态更新事件出错：数据无效");
                            return;
                        }

                        // Matches with == on the Device objects instead of by ID as the location
                        // handler does. The state event never adds vehicles; it only refreshes
                        // ones already shown.
                        var vehicle = this._vehiclesOnMap.Find(v => v.Device == e.Device);
                        if (vehicle == null)
                            return;
                        this.UpdateVehicle(vehicle);
                        // Reads the vehicle ID through e.Device.Vehicle, so a device whose Vehicle
                        // is null throws here, and the catch below logs it.
                        if (e.Device.Vehicle.ID == Map.InfoWindowIDOpened)
                        {
                            UpdateInfoWindow();
                        }
                    }
                    catch (Exception ex)
                    {
                        VSBase.Log.Logger.Exp(ex);
                    }
                });

            //更新报警状态
            var alarmService = ServiceLocator.Current.GetInstance<IAlarmService>();
            // The alarm service is resolved through the service locator. AlarmService_Alarming is
            // attached only when the service is registered.
            if (alarmService != null)
            {
                alarmService.Alarming += AlarmService_Alarming;
            }

            //聚焦车辆事件
            Runtime.EventAggregator.GetEvent<FocusVehicleEvent>().Subscribe(e =>
            {
                try
                {
                    // Focus requests with no vehicle are ignored. CenterVehicle then checks that
                    // the vehicle is on the map and has a non-zero position.
                    if (e == null || e.Vehicle == null)
                        return;
                    this.CenterVehicle(e.Vehicle);
                }
                catch (Exception ex)
                {
                    VSBase.Log.Logger.Exp(ex);
                }
            });
        }

        /// <summary>
        /// Releases the web map on application exit. A failure is logged so shutdown carries on.
        /// </summary>
        private void Current_Exit(object sender, ExitEventArgs e)
        {
            try
            {
                if (_map != null)
                {
                    _map.Release();
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// An externally supplied video grid used only for time-based playback (PlayByTimeAsync).
        /// It is separate from _ucVideo, which OpenVideo creates for live view. Its getter is
        /// private, so outside code can assign it but not read it back.
        /// </summary>
        public UCCellGrid UCVideo { private get; set; }

        #endregion

        #region Map

        /// <summary>
        /// Read-only access to the map created in the constructor; null if the factory returned
        /// none.
        /// </summary>
        public GISCore.IMap Map
        {
            get { return _map; }
        }

        #endregion

        #region Data Part

        /// <summary>
        /// UI绑定的数据
        /// </summary>
        UCMapViewModel ViewModel
        {
            // The view model lives in DataContext, so replacing DataContext with another type
            // makes this property return null.
            get { return this.DataContext as UCMapViewModel; }
            set { this.DataContext = value; }
        }

        #endregion

        #region UI Part

        /// <summary>
        /// 车辆信息弹框操作响应
        /// </summary>
        public event Action<Vehicle, CmdFromVehicleInfoBoard> CmdFromVehicleInfoBoardOnMap;

        /// <summary>
        /// 设备位置更新时是否自动添加车辆到地图
        /// </summary>
        public bool AutoAddVehicleEnable { get; set; }

        /// <summary>
        /// 是否地图场景
        /// </summary>
        public bool IsMapScence { get; set; }

        /// <summary>
        /// 更新当前正在显示的弹框
        /// </summary>
        void UpdateInfoWindow()
        {
            // Refreshes the open info window in place, with one path per provider. Bing re-renders
            // the WPF control built on marker click. The other providers rebuild the HTML from the
            // latest vehicle data and push it to the page.
            try
            {
                // Returns early when no info window is open. An empty or whitespace ID counts as
                // none.
                if (string.IsNullOrWhiteSpace(this.Map.InfoWindowIDOpened))
                    return;

                if (Map.MapProvider == MapProviders.Bing)
                {
                    // _ucInfoWindowBing is assigned only in the OnMarkerClick branch, so on Bing
                    // this relies on a marker having been clicked first.
                    this._ucInfoWindowBing.UpdateUI();
                }
                else
                {
                    // The open window's ID is a vehicle ID, so it can be used directly as the
                    // model key.
                    var vehicle = DataEntry.Instance.GetModel<Vehicle>(this.Map.InfoWindowIDOpened);
                    if (vehicle != null)
                    {
                        var content = CreateHTMLText(vehicle);
                        Map.MapSetInfoWindowContent(this.Map.InfoWindowIDOpened, content);
                    }
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 创建车辆信息弹框内容
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        string CreateHTMLText(GPSData data)
        {
            // Builds a small HTML bubble for a single recorded GPS point: its time, its mileage
            // and a playback button. The button's onclick passes the same formatted time string to
            // onInfoBoxPlay. That comes back as the OnInfoBoxPlay script command, where
            // Convert.ToDateTime parses the string back into a DateTime.
            StringBuilder sb = new StringBuilder();
            sb.Append("<div class=\"Map-bubble-body\">");
            sb.Append($"        <p>{this.GetLangText("strTime")}：{data.Time.ToString("yyyy/MM/dd HH:mm:ss")}</p>");
            // Mileage is converted from kilometres by ConvertSpeedToLocal and followed by the unit
            // text of the configured GIS speed unit, so it is shown in the user's chosen units.
            sb.Append($"        <p>{this.GetLangText("strMileage")}：{Helper.ConvertSpeedToLocal(SpeedUnit.KM,data.Mileage, false)+Helper.GetMilageUnitText(LocalParamManager.Config.GIS.SpeedUnit)}</p>");
            sb.Append("    </div>");
            sb.Append("    <div class=\"Map_bubble_footer\">");
            sb.Append("        <ul>");
            // In C#, \\' emits a backslash followed by a quote, so the HTML holds \' around the
            // time argument inside the onclick script.
            sb.Append($"<li><img src=\"/vss/js/webgis/baidu/images/playback.png\"  onclick=\"onInfoBoxPlay(\\'{data.Time.ToString("yyyy/MM/dd HH:mm:ss")}\\');\"  style=\"cursor: pointer; \" /></li>");
            sb.Append("        </ul>");
            sb.Append("    </div>");
            return sb.ToString();
        }

        /// <summary>
        /// 创建车辆信息弹框内容
        /// </summary>
        /// <param name="vehicle"></param>
        /// <returns></returns>
        string CreateHTMLText(Vehicle vehicle)
        {
            try
            {
                // Builds the vehicle bubble's network text. For a 4G device whose wireless type is
                // known, the wireless type's description is appended in parentheses after the
                // localized network description. Otherwise only the localized network description
                // is shown.
                string netType = "";
                //和对讲一样，要求终端上报4G或者限制4G
                if(vehicle.Device.NetType == NetTypes.G4 || vehicle.Device.NetType == NetTypes.G4)
                {
                    if (vehicle.Device.WirelessType != WELTEVIA.Fenrolia.WirelessType.Unknown)
                        netType = $"{this.GetLangText(VSBase.Helper.GetEnumDesc(vehicle.Device.NetType))}({VSBase.Helper.GetEnumDesc(vehicle.Device.WirelessType)})";
                    else
                        netType = $"{this.GetLangText(VSBase.Helper.GetEnumDesc(vehicle.Device.NetType))}";
                }
                else
                {
                    netType = this.GetLangText(VSBase.Helper.GetEnumDesc(vehicle.Device.NetType));
                }

                // The address is HTML-encoded because it goes straight into the bubble markup. The
                // device number and the driver certificate code are encoded the same way below.
                string address = System.Net.WebUtility.HtmlEncode(vehicle.Device.GPS.Address);

                StringBuilder sb = new StringBuilder();

                sb.Append("<div class=\"Map-bubble-body\">");
                sb.Append($"        <p>{this.GetLangText("strDevice")}：{System.Net.WebUtility.HtmlEncode(vehicle.Device.DeviceNo)}({vehicle.Device.DeviceType.ToString()})</p>");
                sb.Append($"        <p>{this.GetLangText("strNet")}：{netType}</p>");
                sb.Append($"        <p class=\"VehicleInfoWindow_InfoItem\">{this.GetLangText("strState")}：{Helper.GetVehicleStatusDesc(vehicle, true)}</p>");
                sb.Append($"        <p>{this.GetLangText("strAlarm")}：{Helper.GetVehicleAlarmDesc(vehicle)}</p>");
                sb.Append($"        <p class=\"VehicleInfoWindow_InfoItem\">{this.GetLangText("strChannel")}：{Helper.GetChannelStatus(vehicle.Device)}</p>");
                sb.Append($"        <p>{this.GetLangText("strTime")}：{vehicle.Device.GPS.Time.ToString("yyyy/MM/dd HH:mm:ss")}</p>");
                sb.Append($"        <p class=\"VehicleInfoWindow_InfoItem\">{this.GetLangText("strLocation")}：{address}</p>");
                sb.Append($"        <p>{this.GetLangText("strMileage")}：{Helper.ConvertSpeedToLocal(SpeedUnit.KM,vehicle.Device.GPS.Mileage, false)+Helper.GetMilageUnitText(LocalParamManager.Config.GIS.SpeedUnit)}</p>");
                // Driver?.QualificationCertificateCode yields null for a vehicle without a driver,
                // so the parentheses are left empty instead of the method throwing.
                sb.Append($"        <p class=\"VehicleInfoWindow_InfoItem\">{this.GetLangText("strDriverInfo")}：{this.GetLangText("strDriverQualificationCertNo")}({System.Net.WebUtility.HtmlEncode(vehicle.Driver?.QualificationCertificateCode)})</p>");
                sb.Append($"        <p>{this.GetLangText("strDiskCapacity")}：{vehicle.Device.GetDiskDescription(this.GetLangText("strResourceLocationHD"), this.GetLangText("strTOTALSPACE"), this.GetLangText("strFREESPACE"))}</p>");
                sb.Append("    </div>");
                sb.Append("    <div class=\"Map_bubble_footer\">");
                sb.Append("        <ul>");
                // Each action button calls onCarControl with the vehicle ID and the integer value
                // of a CmdFromVehicleInfoBoard member. The OnCarControl branch of
                // _map_CommandFromMap parses them back with int.Parse and a cast, so these numbers
                // must stay in step with that enum.
                sb.Append($"            <li><img src=\"/vss/js/webgis/baidu/images/camera.png\" onclick=\"onCarControl(\\'{vehicle.ID}\\',{(int)CmdFromVehicleInfoBoard.OpenVideo});\" style=\"cursor: pointer; \" /></li>");
                sb.Append($"            <li><img src=\"/vss/js/webgis/baidu/images/mic.png\"  onclick=\"onCarControl(\\'{vehicle.ID}\\',{(int)CmdFromVehicleInfoBoard.Talk});\"  style=\"cursor: pointer; \" /></li>");
                sb.Append($"            <li><img src=\"/vss/js/webgis/baidu/images/listen.png\"  onclick=\"onCarControl(\\'{vehicle.ID}\\',{(int)CmdFromVehicleInfoBoard.Listen});\"  style=\"cursor: pointer; \" /></li>");
                // The record and track playback buttons appear only when the playback permission's
                // video flag is 1. A null playback section compares as not equal, so both buttons
                // are hidden.
                if (DataEntry.Instance.GetPermission().playback?.video == 1)
                {
                    sb.Append($"            <li><img src=\"/vss/js/webgis/baidu/images/playback.png\"  onclick=\"onCarControl(\\'{vehicle.ID}\\',{(int)CmdFromVehicleInfoBoard.RecordPlayback});\"  style=\"cursor: pointer; \" /></li>");
                    sb.Append($"            <li><img src=\"/vss/js/webgis/baidu/images/track.png\"  onclick=\"onCarControl(\\'{vehicle.ID}\\',{(int)CmdFromVehicleInfoBoard.TrackPlayback});\"  style=\"cursor: pointer; \" /></li>");
                }
                sb.Append("        </ul>");
                sb.Append("    </div>");

                return sb.ToString();
            }
            catch (Exception ex)
            {
                // On any exception the message text itself becomes the bubble content, so the
                // window shows the error instead of staying empty.
                return ex.Message;
            }
        }

        /// <summary>
        /// 收到故障报警后，更新信息弹框
        /// </summary>
        /// <param name="obj"></param>
        private void AlarmService_Alarming(WELTEVIA.Model.EventInfo obj)
        {
            // Only an alarm for the vehicle whose info window is open triggers a refresh of both
            // that window and its marker; alarms for other vehicles are ignored here. A null
            // Device or Vehicle throws inside the try, and the catch discards it without logging.
            try
            {
                //更新报警状态
                if (obj.Device.Vehicle.ID == Map.InfoWindowIDOpened)
                {
                    //车辆信息弹框刷新
                    UpdateInfoWindow();
                    //刷新地图车辆状态
                    UpdateVehicle(obj.Device.Vehicle);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 延时刷新地图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UCMap_Loaded(object sender, RoutedEventArgs e)
        {
            // BeginInvoke defers map loading until the dispatcher has finished the Loaded pass.
            // The IsInited check keeps an already initialized map from being loaded a second time.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_map != null && !_map.IsInited)
                {
                    string relativePath = "";//url路径
                    System.Configuration.Configuration config = DataEntry.Instance.DataService.Config;
                    // Each provider contributes a query string holding its API key and type, read
                    // from the data service's AppSettings. The googlekey, baidukey and yandexkey
                    // entries must exist, because a missing entry makes the indexer return null
                    // and .Value then throws inside the dispatched action. Transit reuses the
                    // Google key and type.
                    switch (LocalParamManager.Config.GIS.MapProvider)
                    {
                        case MapProviders.Google:
                            relativePath = "key=" + config.AppSettings.Settings["googlekey"].Value + "&type=google";
                            break;
                        case MapProviders.Baidu:
                            relativePath = "key=" + config.AppSettings.Settings["baidukey"].Value + "&type=baidu";
                            break;
                        case MapProviders.Bing:
                            // Bing is given a relative resource path instead of key/type
                            // parameters. Like every other case, it is still appended after '?' in
                            // the URL below.
                            relativePath = @"Resources\webgis\bing\index.html";
                            break;
                        case MapProviders.Gaode:
                            relativePath = "key=&type=";
                            break;
                        case MapProviders.Transit:
                            relativePath = "key=" + config.AppSettings.Settings["googlekey"].Value + "&type=google";
                            break;
                        case MapProviders.Yandex:
                            relativePath = "key=" + config.AppSettings.Settings["yandexkey"].Value + "&type=yandex";
                            break;
                    }
                    // The map page is served by the data service at its configured address and
                    // port, with the provider-specific string as the query part.
                    string url = $"http://{DataEntry.Instance.DataService.Address}:{DataEntry.Instance.DataService.Port}/vss/syssetting/updateMapHtml.action?{relativePath}";
                    //初始化地图
                    _map.Init();
                    //加载地图
                    _map.LoadMap(url, new GISCore.LatLng() { Lat = LocalParamManager.Config.GIS.LatLng.Lat, Lng = LocalParamManager.Config.GIS.LatLng.Lng, CoordinateType = (CoordinateTypes)LocalParamManager.Config.GIS.LatLng.Coor }, LocalParamManager.Config.GIS.Zoom);
                    // Clearing the content first detaches any previous child before the map's
                    // browser UI is set as the new content.
                    cc.Content = null;
                    cc.Content = _map.UI;

                    // Only the first instance to load publishes its map to Runtime.Map. Later
                    // instances keep their map local.
                    if (Runtime.Map == null)
                    {
                        Runtime.Map = _map;
                    }
                }
            }));

            // Unsubscribes right after scheduling, so a later reload of the control does not queue
            // another map load.
            this.Loaded -= UCMap_Loaded;
        }


        /// <summary>
        /// 接收地图发来的操作
        /// </summary>
        /// <param name="args"></param>
        private void _map_CommandFromMap(GISCore.IMap sender, WebBrowserLib.ScriptEventArgs args)
        {
            try
            {
                // All script commands are handled through AppDispatcher.Invoke, so the WPF
                // elements and storyboards they touch are reached through the dispatcher.
                AppDispatcher.Invoke(() =>
                    {
                        //地图选项入场入场
                        if (args.Command == (int)ScriptCommands.OnMapLoaded)
                        {
                            // OnMapLoaded is the page's signal that the map is ready. The waiting
                            // indicator is stopped and hidden, and the option-entry animation
                            // plays if its resource exists.
                            ucWaiting.Stop();
                            ucWaiting.Visibility = Visibility.Collapsed;
                            Storyboard sbShowOptions = this.Resources["StoryboardShowOptionEntry"] as Storyboard;
                            if (sbShowOptions != null)
                                sbShowOptions.Begin();
                        }
                        else if (args.Command == (int)ScriptCommands.OnMarkerClick)
                        {
                            // Marker clicks send an object array of id, object type, type ID and
                            // type name. Only id and object type are used, and only "vehicle"
                            // markers are handled.
                            string id = ((object[])args.Params)[0].ToString();
                            string objType = ((object[])args.Params)[1].ToString();
                            string typeID = ((object[])args.Params)[2].ToString();
                            string typeName = ((object[])args.Params)[3].ToString();
                            if (objType == "vehicle")
                            {
                                Vehicle vehicle = DataEntry.Instance.GetModel<Vehicle>(v => v.ID == id);
                                if (vehicle != null)
                                {
                                    if (vehicle.Device == null)
                                    {
                                        Logger.Error("点击地图车辆出错：找不到车辆关联的设备，车辆id：" + id);
                                    }
                                    else
                                    {
                                        string strInfo = null;
                                        if (this._map.MapProvider == MapProviders.Bing)
                                        {
                                            // On Bing the window content is a fresh
                                            // UCVehicleInfoOnMap for each click, wired to
                                            // infoWindowBing_CmdRequest. This is why strInfo stays
                                            // null in that case; other providers get the HTML
                                            // string and a null control.
                                            this._ucInfoWindowBing = new UCVehicleInfoOnMap();
                                            this._ucInfoWindowBing.ViewModel.CmdRequest += infoWindowBing_CmdRequest;
                                            this._ucInfoWindowBing.SetVehicle(vehicle);
                                        }
                                        else
                                        {
                                            strInfo = CreateHTMLText(vehicle);
                                        }

                                        // Asks the data service to refresh the device's status
                                        // before the window is shown.
                                        DataEntry.Instance.DataService.UpdateDeviceStatusInfo(vehicle.Device);

                                        this._map.MapShowInfoWindow(vehicle.ID, new LatLng() { CoordinateType = (CoordinateTypes)vehicle.Device.GPS.LatLng.Coor, Lat = vehicle.Device.GPS.LatLng.Lat, Lng = vehicle.Device.GPS.LatLng.Lng }, strInfo, vehicle.Name, this._ucInfoWindowBing);
                                        // Records the open window's vehicle ID. The location,
                                        // state and alarm handlers compare against this value to
                                        // decide whether to refresh the window.
                                        Map.InfoWindowIDOpened = vehicle.ID;
                                    }
                                }
                            }
                        }
                        else if (args.Command == (int)ScriptCommands.SelectedVehicle)
                        {
                            //车辆工具
                        }
                        else if (args.Command == (int)ScriptCommands.OnCarControl)
                        {
                            //车辆操作：进入Mdvr回放页
                            string vehID = ((object[])args.Params)[0].ToString();
                            // OnCarControl parameters are the vehicle ID and the command number as
                            // strings, both produced by the onCarControl buttons in
                            // CreateHTMLText.
                            string cmd = ((object[])args.Params)[1].ToString();

                            // A non-numeric command makes int.Parse throw a FormatException. A
                            // numeric one is cast to the enum without a range check.
                            CmdFromVehicleInfoBoard cmdFromVehicleInfoBoard = (CmdFromVehicleInfoBoard)int.Parse(cmd);
                            var vehicle = DataEntry.Instance.GetModel<Vehicle>(vehID);
                            if (vehicle == null)
                            {
                                Logger.Error("操作地图上车辆失败，无法匹配车辆数据");
                                return;
                            }

                            // Live video opens inside this control only in full screen or when
                            // IsMapScence is set. Otherwise the OpenVideo command is passed on
                            // through CmdFromVehicleInfoBoardOnMap for the host to handle.
                            if (cmdFromVehicleInfoBoard == CmdFromVehicleInfoBoard.OpenVideo && (this._isFullScr || IsMapScence))
                            {
                                this.OpenVideo(vehicle.Device.Channels);
                            }
                            else
                            {
                                //录像回放与视频回放要退出全屏
                                if (cmdFromVehicleInfoBoard == CmdFromVehicleInfoBoard.RecordPlayback || cmdFromVehicleInfoBoard == CmdFromVehicleInfoBoard.TrackPlayback)
                                {
                                    // Full screen is left before navigating, so the playback
                                    // module is not hidden behind the full-screen map.
                                    if (this._isFullScr)
                                    {
                                        FullScreenHelper.ExitFull(this);
                                    }

                                    var mm = ServiceLocator.Current.GetInstance<IModuleManager>();
                                    // Without a module manager the method returns before raising
                                    // CmdFromVehicleInfoBoardOnMap, so playback commands reach
                                    // listeners only after navigation succeeds.
                                    if (mm == null)
                                        return;

                                    // Record playback maps to PlaybackQueryType.Record, and track
                                    // playback maps to PlaybackQueryType.Track.
                                    mm.NavigateToModule(ModuleTypes.Playback,
                                        new PlaybackModuleNavigateArgs()
                                        {
                                            Device = vehicle.Device,
                                            QueryType = cmdFromVehicleInfoBoard == CmdFromVehicleInfoBoard.RecordPlayback ? PlaybackQueryType.Record : PlaybackQueryType.Track
                                        });
                                }

                                // Listeners receive every non-local command, including the
                                // playback commands that were just navigated.
                                this.CmdFromVehicleInfoBoardOnMap?.Invoke(vehicle, cmdFromVehicleInfoBoard);
                            }
                        }
                        else if (args.Command == (int)ScriptCommands.OnInfoBoxPlay)
                        {
                            //回放
                            DateTime dt = Convert.ToDateTime(((object[])args.Params)[0]);
                            // The time string comes from the single-point bubble's button.
                            // Playback runs only if a host has assigned UCVideo.
                            this.UCVideo?.PlayByTimeAsync(dt);
                        }
                    });
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 车辆信息弹框响应
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        private void infoWindowBing_CmdRequest(Vehicle arg1, CmdFromVehicleInfoBoard arg2)
        {
            try
            {
                // Handles commands from the Bing WPF info window and mirrors the HTML path for
                // OpenVideo: video opens locally in full screen or the map scene, and the method
                // returns without raising the event.
                if (arg2 == CmdFromVehicleInfoBoard.OpenVideo)
                {
                    if (this._isFullScr || IsMapScence)
                    {
                        OpenVideo(arg1.Device.Channels);
                        return;
                    }
                }
                if (arg2 == CmdFromVehicleInfoBoard.MapPlayBack)
                {
                    // MapPlayBack starts time-based playback at the vehicle's ManufactureDate.
                    // Unlike the HTML OnCarControl path, this path does not navigate to the
                    // playback module for record or track commands.
                    this.UCVideo?.PlayByTimeAsync(arg1.ManufactureDate);
                }

                // Raised for every command not handled locally above, including MapPlayBack.
                CmdFromVehicleInfoBoardOnMap?.Invoke(arg1, arg2);
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 播放资源拖入地图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_PreviewDrop(object sender, DragEventArgs e)
        {
            try
            {
                Point pt = e.GetPosition(this);
                HitTestResult result = VisualTreeHelper.HitTest(this, pt);
                if (result == null) return;
                var node = e.Data.GetData(typeof(TreeNode)) as TreeNode;
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 道路地图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMapModeRoad_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // _map is used without a null check here; a missing map throws and is logged.
                this._map.MapSetMapType(MapType.Road);
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 卫星地图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMapModeSatellite_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this._map == null)
                    return;

                // Satellite mode is refused for Bing under the zh_CN culture, and a localized tip
                // is shown instead.
                if (Map.MapProvider == MapProviders.Bing && LocalParamManager.Config.Normal.Culture == Cultures.zh_CN)
                {
                    MessageTip.ShowTipCenter(this.GetLangText("strBingAerialModeNotSupportedCN"));
                    return;
                }

                this._map.MapSetMapType(MapType.Satellite);
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 车辆聚合
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCulsterEnable_Click(object sender, RoutedEventArgs e)
        {
            // The flag starts false, so the first click turns clustering on. Each click toggles it
            // and pushes the new state to the map.
            vehicleClusterEnable = !vehicleClusterEnable;
            _map.VehicleSetClusterEnable(vehicleClusterEnable);
        }

        /// <summary>
        /// 是否全屏
        /// </summary>
        private bool _isFullScr = false;
        /// <summary>
        /// 全屏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFullScr_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The flag is set only after FullScreenHelper returns. If entering or leaving full
                // screen throws, the flag keeps its previous value.
                if (!this._isFullScr)
                {
                    FullScreenHelper.Full(this);
                    this._isFullScr = true;
                }
                else
                {
                    FullScreenHelper.ExitFull(this);
                    this._isFullScr = false;
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 菜单展开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The button's checked state decides the direction, so the animation follows the
                // toggle and not a separately tracked flag.
                if (btnMenu.IsChecked)
                {
                    this._sbMenuExpand?.Begin();
                }
                else
                {
                    _sbMenuCollapse?.Begin();
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        #endregion

        #region Video Related

        void _ucVideo_CellEvent(object sender, CellEventArgs e)
        {
            try
            {
                // A stop-all request from the video grid only hides the video host; it does not
                // stop the cells.
                if (e.EventType == CellEventType.StopAllRequest)
                {
                    ccVideo.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        #endregion

        #region Map Operations

        /// <summary>
        /// 添加车辆
        /// </summary>
        /// <param name="vehicle"></param>
        public void AddVehicle(Vehicle vehicle)
        {
            // Adds a marker for the vehicle, or refreshes it when it is already shown. Vehicles
            // without a Device, or whose position is exactly 0,0, are silently skipped, so they
            // are neither drawn nor tracked in _vehiclesOnMap.
            try
            {
                if (vehicle == null)
                    return;

                Vehicle old = null;
                lock (LockerVehicleListOnMap)
                {
                    old = this._vehiclesOnMap.Find(v => v.ID == vehicle.ID);
                }
                // An already tracked vehicle goes through UpdateVehicle, which moves its marker
                // and resets its label and state.
                if (old != null)
                {
                    //已经显示
                    UpdateVehicle(old);
                    return;
                }


                if (vehicle.Device != null)
                {
                    //判断位置是否有效
                    if (vehicle.Device.GPS.LatLng.Lat == 0 && vehicle.Device.GPS.LatLng.Lng == 0)
                        return;

                    // New markers map the device's coordinate type as UpdateVehicle does.
                    var latlng = new LatLng() { Lng = vehicle.Device.GPS.LatLng.Lng, Lat = vehicle.Device.GPS.LatLng.Lat, CoordinateType = MapCoordinateType(vehicle.Device.GPS.LatLng.Coor) };
                    // The overlay marker is keyed by the vehicle ID. RemoveVehicle, UpdateVehicle
                    // and the info-window calls all address it by that ID.
                    var v1 = new GISCore.Overlay.Vehicle()
                    {
                        GUID = vehicle.ID,
                        Location = latlng,
                        Name = vehicle.Name
                    };
                    // Icon strings equal to one of two literal values select Car or Truck. Any
                    // other icon leaves VehicleType at its default.
                    if (vehicle.Device.Icon == "xe6a0")
                    {
                        v1.VehicleType = GISCore.Overlay.VehicleType.Car;
                    }
                    else if (vehicle.Device.Icon == "xe688")
                    {
                        v1.VehicleType = GISCore.Overlay.VehicleType.Truck;
                    }

                    if (LocalParamManager.Config.GIS.VehicleConfig.TitleWithTime)
                    {
                        // The first label formats time with the culture from CulturesHelper.
                        // UpdateVehicle later uses the fixed "dd/MM HH:mm:ss" pattern, so the
                        // label's time format can change after the first update.
                        v1.Name = v1.Name + " [" + vehicle.Device.GPS.Time.ToString(new System.Globalization.CultureInfo(CulturesHelper.Cultures)) + "]";
                    }
                    if (LocalParamManager.Config.GIS.VehicleConfig.TitleWithSpeed)
                    {
                        // Speed is converted from the device's own speed unit. For example, with
                        // both settings enabled, "Bus 7" becomes "Bus 7 [time] [speed] [mileage]".
                        string strSpeed = Helper.ConvertSpeedToLocal(vehicle.Device.GPS.SpeedUnit, vehicle.Device.GPS.Speed, true);
                        v1.Name = v1.Name + " [" + strSpeed + "]";
                    }
                    if (LocalParamManager.Config.GIS.VehicleConfig.TitleWithSpeed)
                    {
                        // Mileage is appended unconverted, followed by the unit text of the
                        // device's speed unit. It is governed by the same TitleWithSpeed setting
                        // as the speed.
                        string strMileage = vehicle.Device.GPS.Mileage.ToString()+Helper.GetMilageUnitText(vehicle.Device.GPS.SpeedUnit);
                        v1.Name = v1.Name + " [" + strMileage + "]";
                    }


                    // Device states other than Online and Alarm are all shown as Offline.
                    if (vehicle.Device.State == DeviceStates.Online)
                    {
                        v1.State = VehicleState.Online;
                    }
                    else if (vehicle.Device.State == DeviceStates.Alarm)
                    {
                        v1.State = VehicleState.Alarm;
                    }
                    else
                    {
                        v1.State = VehicleState.Offline;
                    }
                    // A missing address is filled before the marker is added. Under Google the
                    // model is given a "lng,lat" string (Lng 113.5, Lat 22.3 gives "113.5,22.3").
                    // Other providers start an asynchronous address lookup.
                    if (String.IsNullOrWhiteSpace(vehicle.Device.GPS.Address))
                    {
                        if (LocalParamManager.Config.GIS.MapProvider == MapProviders.Google)
                        {
                            vehicle.Device.GPS.Address = vehicle.Device.GPS.LatLng.Lng.ToString() + "," + vehicle.Device.GPS.LatLng.Lat.ToString();
                        }
                        else
                        {
                            Helper.UpdateDeviceAddressAsync(vehicle.Device);
                        }
                    }

                    _map.VehicleAdd(v1);

                    // Auto-centering pans with 0 as the second argument. Zooming also requires
                    // AutoZoomVehicleAdded and a positive AutoZoomPercentVehicleAdded, whose value
                    // is passed directly as the zoom argument.
                    if (LocalParamManager.Config.GIS.AutoCenterVehicleAdded)
                    {
                        this._map.MapPanTo(latlng, 0);
                        if (LocalParamManager.Config.GIS.AutoZoomVehicleAdded && LocalParamManager.Config.GIS.AutoZoomPercentVehicleAdded > 0 && LocalParamManager.Config.GIS.AutoZoomPercentVehicleAdded > 0)
                        {
                            this._map.MapSetZoom(LocalParamManager.Config.GIS.AutoZoomPercentVehicleAdded);
                        }
                    }

                    // The vehicle is recorded only after the marker has been added. If anything
                    // before this throws, the vehicle stays untracked and is added again on its
                    // next update.
                    lock (LockerVehicleListOnMap)
                    {
                        this._vehiclesOnMap.Add(vehicle);
                    }
                    // Other modules learn of the addition through AddVehicleEvent, published only
                    // after the list has been updated.
                    Runtime.EventAggregator.GetEvent<AddVehicleEvent>().Publish(new VehicleEventArgs() { Vehicle = vehicle });
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 移除车辆
        /// </summary>
        /// <param name="vehicleID"></param>
        public void RemoveVehicle(string vehicleID)
        {
            // The marker is removed by ID even when the vehicle is not in the list. The list entry
            // is then looked up under the lock and removed after the lock is released.
            try
            {
                Vehicle vehicle = null;
                lock (LockerVehicleListOnMap)
                {
                    if (_map != null)
                    {
                        _map.VehicleRemove(vehicleID);
                    }
                    vehicle = this._vehiclesOnMap.Find(v => v.ID == vehicleID);
                }
                if (vehicle != null)
                {
                    this._vehiclesOnMap.Remove(vehicle);
                }
                // RemoveVehicleEvent is published only for vehicles that were actually tracked, so
                // removing an unknown ID stays silent.
                if (vehicle!= null)
                {
                    Runtime.EventAggregator.GetEvent<RemoveVehicleEvent>().Publish(new VehicleEventArgs() { Vehicle = vehicle});
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 清除全部车辆
        /// </summary>
        public void ClearVehicles()
        {
            try
            {
                // Walks backwards because each RemoveVehicle call deletes an entry from this list.
                // With three vehicles the loop visits indices 2, 1 and 0, and no index shifts
                // under it.
                for (int i = this._vehiclesOnMap.Count - 1; i >= 0; i--)
                {
                    RemoveVehicle(this._vehiclesOnMap[i].ID);
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// The map's coordinate type for a device position's type. None (INVALID) and Bing are
        /// drawn as WGS84.
        /// </summary>
        private static CoordinateTypes MapCoordinateType(WELTEVIA.Fenrolia.CoordinateTypes coor)
        {
            // Google and Baidu keep their own types. Every other value, including none and Bing,
            // is drawn as WGS84, as the summary states.
            switch (coor)
            {
                case WELTEVIA.Fenrolia.CoordinateTypes.Google:
                    return CoordinateTypes.Google;
                case WELTEVIA.Fenrolia.CoordinateTypes.Baidu:
                    return CoordinateTypes.Baidu;
                default:
                    return CoordinateTypes.WGS84;
            }
        }

        /// <summary>
        /// 更新车辆
        /// </summary>
        /// <param name="vehicle"></param>
        public void UpdateVehicle(Vehicle vehicle)
        {
            try
            {
                // A missing map, vehicle or device is logged and ignored, because every later step
                // dereferences them.
                if (this._map == null || vehicle == null || vehicle.Device == null)
                {
                    Logger.Error("WELTEVIA.Controls.UpdateVehicle出错：数据无效");
                    return;
                }
                //如果位置数据无效，返回
                if (vehicle.Device.GPS.LatLng.Lat == 0 && vehicle.Device.GPS.LatLng.Lng == 0)
                {
                    // A position of exactly 0,0 is treated as no fix. It is logged and the marker
                    // stays where it was.
                    VSBase.Log.Logger.Error("更新车辆地图位置失败：经纬度无效");
                    return;
                }

                //未添加则添加
                lock (LockerVehicleListOnMap)
                {
                    // A vehicle not yet on the map is added instead of moved. AddVehicle takes the
                    // same lock again on this thread, which C# Monitor locks allow because they
                    // are reentrant.
                    if (this._vehiclesOnMap.Find(v => v.ID == vehicle.ID) == null)
                    {
                        this.AddVehicle(vehicle);
                        return;
                    }
                }

                // The marker updates run through AppDispatcher with the vehicle passed as the
                // argument. The body reads the captured vehicle rather than the parameter v.
                AppDispatcher.Invoke<Vehicle>(v =>
                {
                    //更新车辆位置
                    CoordinateTypes coor = MapCoordinateType(vehicle.Device.GPS.LatLng.Coor);
                    // Moves the marker and the info window to the same converted coordinates, so
                    // an open window stays attached to its vehicle.
                    _map.VehicleMove(vehicle.ID, new GISCore.LatLng() { Lat = vehicle.Device.GPS.LatLng.Lat, Lng = vehicle.Device.GPS.LatLng.Lng, CoordinateType = coor });
                    //更新车辆信息弹框位置
                    _map.MapMoveInfoWindow(vehicle.ID, new GISCore.LatLng() { Lat = vehicle.Device.GPS.LatLng.Lat, Lng = vehicle.Device.GPS.LatLng.Lng, CoordinateType = coor });
                    //设置方向
                    _map.VehicleSetDirection(vehicle.ID, vehicle.Device.GPS.Direction);
                    //根据设置更新地图车辆状态
                    string strLabel = null;
                    // A non-blank GISLabel replaces the whole built label. Only otherwise is the
                    // name extended with time, speed and mileage according to the settings.
                    if (string.IsNullOrWhiteSpace(vehicle.GISLabel))
                    {
                        strLabel = vehicle.Name;
                        if (LocalParamManager.Config.GIS.VehicleConfig.TitleWithTime)
                        {
                            strLabel = strLabel + " [" + vehicle.Device.GPS.Time.ToString("dd/MM HH:mm:ss") + "]";
                        }
                        if (LocalParamManager.Config.GIS.VehicleConfig.TitleWithSpeed)
                        {
                            string strSpeed = Helper.ConvertSpeedToLocal(vehicle.Device.GPS.SpeedUnit, vehicle.Device.GPS.Speed, true);
                            strLabel = strLabel + " [" + strSpeed + "]";
                        }
                        // Mileage, like speed, is added under the TitleWithSpeed setting.
                        if (LocalParamManager.Config.GIS.VehicleConfig.TitleWithSpeed)
                        {
                            string strMileage = vehicle.Device.GPS.Mileage.ToString()+Helper.GetMilageUnitText(vehicle.Device.GPS.SpeedUnit);
                            strLabel = strLabel + " [" + strMileage + "]";
                        }
                    }
                    else
                    {
                        strLabel = vehicle.GISLabel;
                    }
                    _map.VehicleSetLabel(vehicle.ID, strLabel);

                    // The same three-way state mapping as AddVehicle: only Online and Alarm keep
                    // their meaning, and everything else is Offline.
                    VehicleState vehicleState = VehicleState.Offline;
                    if (vehicle.Device.State == DeviceStates.Online)
                    {
                        vehicleState = VehicleState.Online;
                    }
                    else if (vehicle.Device.State == DeviceStates.Alarm)
                    {
                        vehicleState = VehicleState.Alarm;
                    }
                    else
                    {
                        vehicleState = VehicleState.Offline;
                    }
                    _map.VehicleSetState(vehicle.ID, vehicleState);
                }, vehicle);
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 跟踪车辆，抓住车辆直到取消抓取
        /// </summary>
        /// <param name="vehicle"></param>
        public void FollowVehicle(Vehicle vehicle)
        {
            // Following is limited to vehicles already on the map. The map centers on the vehicle
            // first and then tracks it by ID.
            try
            {
                if (vehicle == null) return;

                //检查车辆是否是界面上添加的车辆
                if (this._vehiclesOnMap.Find(v => v.ID == vehicle.ID) == null)
                {
                    return;
                }

                CenterVehicle(vehicle);
                _map.VehicleFllow(vehicle.ID);
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 让地图中心移动到车辆
        /// </summary>
        /// <param name="vehicle"></param>
        public void CenterVehicle(Vehicle vehicle)
        {
            // Centering needs a device, a marker on this map and a position other than exactly
            // 0,0. Any failed check returns without panning.
            try
            {
                if (vehicle == null) return;
                if (vehicle.Device == null) return;

                //检查车辆是否是界面上添加的车辆
                if (this._vehiclesOnMap.Find(v => v.ID == vehicle.ID) == null)
                {
                    return;
                }

                //检查GPS有效性
                if (vehicle.Device.GPS.LatLng.Lng == 0 && vehicle.Device.GPS.LatLng.Lat == 0)
                    return;



                //移动中心点到当前车辆处
                this._map.MapPanTo(new LatLng() { CoordinateType = (CoordinateTypes)vehicle.Device.GPS.LatLng.Coor, Lat = vehicle.Device.GPS.LatLng.Lat, Lng = vehicle.Device.GPS.LatLng.Lng }, 0);
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 确保车辆在可视区域
        /// </summary>
        /// <param name="vehicle"></param>
        public void EnsureVehicleVisible(Vehicle vehicle)
        {
            // Same preconditions as CenterVehicle, but VehicleEnsureVisible is left to decide how
            // to bring the marker into view.
            try
            {
                if (vehicle == null) return;
                if (vehicle.Device == null) return;

                //检查车辆是否是界面上添加的车辆
                if (this._vehiclesOnMap.Find(v => v.ID == vehicle.ID) == null)
                {
                    return;
                }

                //检查GPS有效性
                if (vehicle.Device.GPS.LatLng.Lng == 0 && vehicle.Device.GPS.LatLng.Lat == 0)
                    return;



                //确保车辆可见
                this._map.VehicleEnsureVisible(vehicle.ID);
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// IDs of the tracks drawn by ShowTrack. ClearTrack removes each recorded ID and then
        /// replaces the list.
        /// </summary>
        List<String> oldPolyline = new List<string>();
        /// <summary>
        /// 显示轨迹图
        /// </summary>
        /// <param name="trackId">轨迹ID</param>
        /// <param name="trackName">轨迹名称</param>
        /// <param name="points">轨迹点</param>
        public bool ShowTrack(string trackId, string trackName, List<GPSData> points)
        {
            try
            {
                // A polyline needs at least two points. Null or shorter input is logged and
                // reported as false.
                if (points == null || points.Count < 2)
                {
                    VSBase.Log.Logger.Error("显示轨迹失败：轨迹点少于2个");
                    return false;
                }
                // Points are appended to GPSDatas before anything is drawn, so they stay there
                // even if drawing later throws.
                GPSDatas.AddRange(points);

                Map.PolylineAdd(trackId, trackName);
                oldPolyline.Add(trackId);

                // Each point is keyed by its index as a string: "0", "1", "2" and so on.
                int i = 0;
                foreach (var pt in points)
                {
                    // Point coordinate types are passed by casting the stored numeric value, not
                    // through MapCoordinateType.
                    Map.PolylineAddPoint(trackId, i.ToString(), new LatLng() { CoordinateType = (CoordinateTypes)pt.LatLng.Coor, Lat = pt.LatLng.Lat, Lng = pt.LatLng.Lng });
                    i++;
                }

                //定位
                var first = points.Find(p => p.LatLng.Lat != 0 && p.LatLng.Lng != 0);
                if (first != null)
                {
                    // Pans with WGS84 whatever the point's stored coordinate type, passing 50 as
                    // the second argument.
                    Map.MapPanTo(new LatLng() { CoordinateType = CoordinateTypes.WGS84, Lat = first.LatLng.Lat, Lng = first.LatLng.Lng }, 50);
                }

                return true;
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
                VSBase.Log.Logger.Error("显示轨迹异常：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Removes one polyline from the map but leaves its ID in oldPolyline, so a later
        /// ClearTrack issues PolylineRemove for that ID again.
        /// </summary>
        public void RemoveTrack(string trackID)
        {
            try
            {
                this.Map.PolylineRemove(trackID);
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 清除所有轨迹图
        /// </summary>
        public void ClearTrack()
        {
            try
            {
                foreach (var item in oldPolyline)
                {
                    // Exceptions are caught outside the loop, so a failure on one polyline stops
                    // the remaining removals and leaves the list unreset.
                    this.Map.PolylineRemove(item);
                } 
                oldPolyline = new List<string>();
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 打开视频
        /// </summary>
        /// <param name="chs"></param>
        public void OpenVideo(List<VideoChannel> chs)
        {
            try
            {
                // A null or empty channel list leaves the video area untouched.
                if (chs == null || chs.Count == 0)
                    return;
                // The grid is created once, with double-click maximizing disabled and CellEvent
                // wired so a stop-all request hides the host. Later calls reuse it.
                if (this._ucVideo == null)
                {
                    this._ucVideo = new UCCellGrid();
                    this._ucVideo.DoubleClickCellToMaxEnable = false;
                    this._ucVideo.CellEvent += _ucVideo_CellEvent;
                    this.ccVideo.Content = this._ucVideo;
                }
                this.ccVideo.Visibility = Visibility.Visible;
                // At least four columns in one row. Two channels give four columns with cells 0
                // and 1 playing; six channels give six columns.
                int max = chs.Count < 4 ? 4 : chs.Count;
                CellLayoutConfig config = new CellLayoutConfig() { Col = max, Row = 1 };
                this._ucVideo.WindowSplit(config);
                for (int i = 0; i < chs.Count; i++)
                {
                    // Each channel starts real-time live view with BitStreamTypes.None in the cell
                    // at the same index.
                    this._ucVideo.Cells[i].StartLiveView(chs[i], BitStreamTypes.None, VideoStreamMode.Real);
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 停止所有视频
        /// </summary>
        public void StopAllVideo()
        {
            try
            {
                // Stops all cells, if a grid exists, and then queues the hiding of the host on the
                // dispatcher, so the host may still be visible briefly after this returns.
                this._ucVideo?.StopAll();
                AppDispatcher.BeginInvoke(() =>
                    {
                        ccVideo.Visibility = Visibility.Collapsed;
                    });
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 显示GPS点信息
        /// </summary>
        /// <param name="gps">gps数据</param>
        /// <param name="mark">显示的信息框的id</param>
        public void ShowGPSPointInfo(GPSData gps, string mark)
        {
            try
            {
                // The GPS point's device is looked up by DeviceID. Points with no matching device
                // are logged and not shown.
                if (gps == null) return;
                var device = DataEntry.Instance.GetModel<Device>(d => d.ID == gps.DeviceID);
                if (device == null)
                {
                    VSBase.Log.Logger.Error("显示gps点信息失败：找不到gps.DeviceID对应的设备");
                    return;
                }


                UCGPSInfo control = null;
                string content = null;
                // As with vehicle windows, Bing gets a UCGPSInfo control and a null HTML string.
                // Other providers get markup and a null control.
                if (_map.MapProvider == MapProviders.Bing)
                {
                    control = new UCGPSInfo();
                    control.Init(gps);
                }
                else
                {
                    StringBuilder sb = new StringBuilder();

                    sb.Append("<div class=\"Map-bubble-body\">");
                    // Device name and number are HTML-encoded. The device type enum is written
                    // directly.
                    sb.Append($"        <p>{this.GetLangText("strDevice")}：{System.Net.WebUtility.HtmlEncode(device.Name)}({device.DeviceType.ToString()} {System.Net.WebUtility.HtmlEncode(device.DeviceNo)})</p>");
                    // The state line shows the point's raw AlarmValue.
                    sb.Append($"        <p>{this.GetLangText("strState")}：{gps.AlarmValue}</p>");
                    sb.Append($"        <p>{this.GetLangText("strTime")}：{gps.Time.ToString("yyyy/MM/dd HH:mm:ss")}</p>");
                    sb.Append($"        <p>{this.GetLangText("strLocation")}：{System.Net.WebUtility.HtmlEncode(gps.Address)}</p>");
                    sb.Append("    </div>");
                    sb.Append("    <div class=\"Map_bubble_footer\">");

                    content = sb.ToString();
                }
                //显示
                _map.MapShowInfoWindow(mark, new LatLng() { CoordinateType = (CoordinateTypes)gps.LatLng.Coor, Lat = gps.LatLng.Lat, Lng = gps.LatLng.Lng }, content, device.Vehicle.Name, control);
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        #endregion
    }
}
