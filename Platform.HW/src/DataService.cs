using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Platform.HW.Models;
using Platform.HW.SDKImport;
using Prism.Events;

using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Configuration;
using System.Diagnostics;
using System.Dynamic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Alarm;
using WELTEVIA.DataCore.Config;
using WELTEVIA.DataCore.Events;
using WELTEVIA.DataCore.GPS;
using WELTEVIA.DataCore.Services;
using WELTEVIA.Fenrolia;
using CoordinateTypes = WELTEVIA.Fenrolia.CoordinateTypes;
using LatLng = WELTEVIA.Model.LatLng;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Model;
using WELTEVIA.Model.DataEx;
using WELTEVIA.Model.DevParam;
using WELTEVIA.Model.Dto.DefaultMapDto;
using VSBase;
using VSBase.Localization;
using VSBase.Log;
using GISCore;

namespace Platform.HW
{
    [DataServerProvider(Provider = DeviceBrands.Selvero, Version = DeviceVersions.Selvero)]
    [PartCreationPolicy(CreationPolicy.Shared)]
    class DataService : IDataServer, IHeartBeat
    {
        internal static IEventAggregator _eventAggregator = null;

        #region field
        internal static IDLoginResult _idLoginRs = null;
        List<Fleet> _fleets = new List<Fleet>();
        List<Device> _devices = new List<Device>();
        List<Vehicle> _vehicles = new List<Vehicle>();
        List<Company> _companys = new List<Company>();
        bool _logined;
        HWMessageProxy _msgProxy = new HWMessageProxy();
        Thread thread;

        public List<Server> _servers { get; set; }
        BroadcastService _broadcastService = new BroadcastService();

        internal static List<DeviceEventFilterItem> _eventsIgnore = new List<DeviceEventFilterItem>();
        public string Logo { get; set; } = @"image/logo_title.png";
        public Cultures Culture { get; set; }
        #endregion

        #region DataServerProvider
        public DataService()
        {
            _eventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            _msgProxy.OnMessageBefore += _msgProxy_OnMessageBefore;
            _servers = new List<Server>();
        }

        private bool _msgProxy_OnMessageBefore(string device)
        {
            //2. P 换装新版，设备未在线的情况下，也需要接收上线事件，后续这个载入逻辑可以在接收到标准登录上线事件的情况下勒令重新登录或重新加载设备树信息进行弥补
            if (Devices != null && Devices.Count(d => d.DeviceNo == device) > 0)
                return true;

            return false;
        }
        #endregion

        #region IDeviceDataProvider implment
        public DeviceBrands PluginBrand
        {
            get { return DeviceBrands.Selvero; }
        }

        public DeviceVersions PluginVersion
        {
            get { return DeviceVersions.Selvero; }
        }

        public string Address { get; set; }

        public int Port { get; set; }

        public string User { get; set; }

        public string Password { get; set; }

        public List<Device> Devices
        {
            get
            {
                return _devices;
            }
        }

        public Permission Permission { get; set; }

        public Configuration Config { get; set; }

        private void GetPageData(string url, Action<string> resultCallback)
        {
            try
            {
                int totalPage = -1;

                int pageIndex = -1;

                Dictionary<string, string> queryDic = new Dictionary<string, string>();
                queryDic.Add("pageNum", pageIndex.ToString());
                queryDic.Add("pageCount", totalPage.ToString());
                queryDic.Add("keyword", "");
                queryDic.Add("token", _idLoginRs.data.token);
                queryDic.Add("lang", Culture.ToString());
                string rsJson = null;

                int result = VSBase.Helper.HttpRQ(out rsJson, url, queryDic, true);

                if (result == 0)
                {
                    resultCallback(rsJson);

                    IDBaseList rsObj = VSBase.Helper.ParseJson<IDBaseList>(rsJson);
                    int totalCount = rsObj.data.totalNum;
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        public bool AddModel<T>(T t) where T : BaseModel, new()
        {
            return false;
        }

        public T GetModel<T>(string id) where T : BaseModel, new()
        {
            try
            {
                if (!_logined)
                    return null;

                return GetAll<T>().Find(c => c.ID == id);
            }
            catch (Exception exc)
            {
                Logger.Exp(exc);
                return null;
            }
        }

        public List<T> GetAll<T>() where T : BaseModel, new()
        {
            try
            {
                if (!_logined)
                    return new List<T>();

                List<T> rs = new List<T>();

                if (typeof(T) == typeof(Device))
                {
                    if (_devices.Count == 0)
                        GetAll<Vehicle>();

                    return _devices as List<T>;
                }
                else if (typeof(T) == typeof(Vehicle))
                {
                    if (_vehicles.Count == 0)
                    {
                        string url = $"http://{Address}:{Port}/vss/vehicle/findAll.action";
                        GetPageData(url, (rsJson) =>
                        {
                            try
                            {
                                IDDeviceList deviceDates = VSBase.Helper.ParseJson<IDDeviceList>(rsJson);

                                if (deviceDates != null)
                                {
                                    foreach (IDDeviceInfo item in deviceDates.data.dataList)
                                    {
                                        try
                                        {

                                            Device dev = new Device();
                                            dev.DeviceNo = item.deviceno;
                                            dev.Name = item.devicename;
                                            dev.ID = item.guid;
                                            dev.Description = item.remarks;
                                            dev.SIMNumber = item.sim;
                                            dev.AppVersion = "";
                                            dev.DeviceType = DeviceTypes.SelveroPlat;
                                            dev.Disks = new System.Collections.ObjectModel.ObservableCollection<DiskInfo>();
                                            dev.Fleet = GetModel<Fleet>(item.fleetid);
                                            dev.GPS = new GPSData();
                                            dev.GPS.LatLng = new LatLng() { Lat = item.latitude, Lng = item.longitude, Coor = CoordinateTypes.Google };
                                            DateTime tmp;
                                            DateTime.TryParse(item.dtu, out tmp);
                                            dev.GPS.Time = tmp; //!!后期字段不确定性
                                            dev.IOInputNumber = item.inputnumber;
                                            dev.IOOutputNum = item.outputnumber;
                                            dev.IP = "";
                                            dev.LastOfflineTime = DateTime.MinValue;
                                            dev.LastOnlineTime = DateTime.MinValue;
                                            dev.NetFlowInfo = new NetFlowInfo();
                                            dev.NetType = ConvertHW.ToNetTypeWELTEVIA((DevNetType)item.accessmode);//!!后期字段不确定性
                                            dev.Port = 0;
                                            dev.PTZEnable = false;
                                            dev.SIMState = SIMState.Normal;
                                            dev.SN = "";
                                            dev.FW = item.sharedobj1?.extra?.fw;

                                            if (item.accessmode != -1)//后期字段不确定性
                                                dev.State = DeviceStates.Online;
                                            else
                                                dev.State = DeviceStates.Offline;

                                            dev.Vehicle = null;               //该字段无用（无需代表设备实现）
                                            dev.WirelessType = WirelessType.Unknown;
                                            dev.IOName = item.ioName;
                                            dev.Icon = item.icon;
                                            dev.MediaSer = _servers.Find(s => s.ID == item.streamserverid);
                                            dev.StoreSer = _servers.Find(s => s.ID == item.storageserverid);
                                            dev.GatewaySer = _servers.Find(s => s.ID == item.gatewayserverid);
                                            dev.DoloadSer = _servers.Find(s => s.ID == item.wifidlserverid);
                                            dev.FileServer = _servers.Find(s => s.ID == item.fileserverid);
                                            dev.SensorGuid = item.oilSensorGuid;
                                            dev.DayUsed = item.dayUsed;
                                            dev.FlowLimitDay = item.flowLimitDay;
                                            dev.FlowLimitMonth = item.flowLimitMonth;
                                            dev.MonthUsed = item.monthUsed;
                                            dev.voiceFilePath = item.voiceFilePath;

                                            if (!string.IsNullOrWhiteSpace(dev.voiceFilePath))
                                                Task.Factory.StartNew(() =>
                                                {
                                                    DownloadAlarmMp3(dev.voiceFilePath);
                                                });

                                            //video 回放通道解析
                                            dev.Channels = new List<VideoChannel>();

                                            if (!string.IsNullOrWhiteSpace(item.channelname))
                                            {
                                                string[] channels = item.channelname.Split(';');

                                                if (channels.Length == item.videoencodernumber)
                                                {
                                                    for (int i = 0; i < item.videoencodernumber; i++)
                                                    {
                                                        if (channels[i] != "")
                                                            dev.Channels.Add(new VideoChannel() { DVR = dev, Name = channels[i], Number = i });
                                                    }
                                                }
                                            }

                                            _devices.Add(dev);

                                            Vehicle vehicle = new Vehicle();
                                            vehicle.Brand = "";
                                            vehicle.CarryingCapacity = 0;
                                            vehicle.ChassisNo = item.chassisno;
                                            vehicle.Color = "";
                                            vehicle.Description = item.remarks;
                                            vehicle.Device = dev;
                                            vehicle.Displacement = "";
                                            vehicle.Driver = null;
                                            vehicle.EngineNo = item.engineno;
                                            vehicle.Fleet = dev.Fleet;
                                            vehicle.GISLabel = "";
                                            vehicle.ID = item.guid; //车和设备都是同一个ID
                                            vehicle.IdentityNum = "";
                                            vehicle.ManufactureDate = DateTime.MinValue;
                                            vehicle.Name = item.devicename;
                                            vehicle.PlateNum = item.plateno;
                                            vehicle.Purpose = VehiclePurposes.PassengerCar; //?
                                            vehicle.SeatCount = 0;
                                            vehicle.Status = new VehicleStatus();
                                            vehicle.VehicleType = VehicleTypes.RoadCar; //?
                                            _vehicles.Add(vehicle);

                                            dev.Vehicle = vehicle;
                                        }
                                        catch (Exception eex)
                                        {
                                            Logger.Error("解析device数据出错：" + eex.Message);
                                            Logger.Exp(eex);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.Error("解析device数据出错：" + ex.Message);
                                Logger.Exp(ex);
                            }
                        });
                    }

                    return _vehicles as List<T>;
                }
                else if (typeof(T) == typeof(Fleet))
                {
                    //Vehicle车辆主键和Device设备主键一致都用的GUID
                    if (_fleets.Count == 0)
                    {
                        string url = $"http://{Address}:{Port}/vss/fleet/findAll.action";
                        GetPageData(url, (rsJson) =>
                        {
                            IDFleetList fleetDates = VSBase.Helper.ParseJson<IDFleetList>(rsJson);

                            if (fleetDates != null)
                            {
                                foreach (IDFleetInfo item in fleetDates.data.dataList)
                                {
                                    Fleet fleet = new Fleet();
                                    fleet.ID = item.guid;
                                    fleet.Name = item.fleetname;
                                    fleet.EMail = item.email;
                                    fleet.ParentID = item.parentid;
                                    fleet.Tel = item.tel;
                                    fleet.InCharge = item.contacts;
                                    _fleets.Add(fleet);
                                }
                            }
                        });
                    }

                    return _fleets as List<T>;
                }
                else if (typeof(T) == typeof(Company))
                {
                    //Fleet公司主键和Company公司主键是两回事
                    return _companys as List<T>;
                }
                else if (typeof(T) == typeof(Server))
                {
                    if (_servers.Count == 0)
                    {
                        string url = $"http://{Address}:{Port}/vss/server/findAll.action";
                        GetPageData(url, (rsJson) =>
                        {

                            IDServerList fleetDates = VSBase.Helper.ParseJson<IDServerList>(rsJson);

                            if (fleetDates != null && fleetDates.data != null)
                            {
                                foreach (IDServerInfo item in fleetDates.data.dataList)
                                {
                                    Server serv = new Server();
                                    serv.ID = item.guid;
                                    serv.NodeGuid = item.nodeGuid;
                                    serv.Name = item.servername;
                                    serv.Addr = item.addressinternet == null ? null : item.addressinternet.Split(':').Length == 2 ? item.addressinternet.Split(':')[0] : null;
                                    int port = 0;
                                    int.TryParse(item.addressinternet == null ? "0" : item.addressinternet.Split(':').Length == 2 ? item.addressinternet.Split(':')[1] : "0", out port);
                                    serv.Port = port;
                                    serv.SerType = ConvertHW.ToSerTypeWELTEVIA((SDKImport.ServerType)item.servertype);
                                    _servers.Add(serv);
                                }
                            }
                        });
                    }

                    return _servers as List<T>;
                }

                return rs;
            }
            catch (Exception exc)
            {
                Logger.Exp(exc);
                return new List<T>();
            }
        }

        public bool ChangePassword(string newPwd)
        {
            return false;
        }

        public bool CheckDeviceOnline(Device dev, out bool online)
        {
            online = false;

            try
            {
                //-- HW2.0协议没提供
                return false;
            }
            catch (Exception exc)
            {
                Logger.Exp(exc);
                return false;
            }
        }

        public bool DeviceControl(Device dev, DeviceControlCommand cmd, DeviceControlArgs args = null)
        {
            if (dev == null)
                throw new ArgumentNullException();

            int handle = Helper.GlobalHandle;

            M_NetWork network = new M_NetWork()
            {
                host = $"{dev.MediaSer.Addr}:{dev.MediaSer.Port}",
                recvTimeOut = "60",
                heartbeat = "20",
                retryCount = "0"
            };

            M_RQDP_get_All all = new M_RQDP_get_All()
            {
                network = network
            };

            string sessionID = $"vehicleControl_{ Guid.NewGuid().ToString("N")}_{handle}";

            string action = string.Empty;

            M_vehicle_Control_action control = new M_vehicle_Control_action()
            {
                deviceID = dev.DeviceNo,
                sessionID = sessionID
            };

            switch (cmd)
            {
                case DeviceControlCommand.StartRecord:
                    action = "6";//"1-开启视频上传，2-停止视频上传 3-手动开启视频录像，4-停止视频录像 5-开始监听音频 6-开始上传音频 7-位置跟踪间隔发送 8-紧急跟踪间隔发送 9-通道切换",
                    break;
                case DeviceControlCommand.StopRecord:
                    action = "5";
                    break;
                case DeviceControlCommand.StartTalkBack:
                    action = "8";
                    break;
                case DeviceControlCommand.StopTalkBack:
                    action = "7";
                    break;
                case DeviceControlCommand.StartVideo:
                    action = "1";
                    break;
                case DeviceControlCommand.StopVideo:
                    action = "2";
                    break;
                case DeviceControlCommand.ChangeChannel:
                    action = "9";
                    break;
                case DeviceControlCommand.AudioMonitor:
                    action = "11";
                    control.payload = new M_vehicle_Control_ChannelList();
                    control.payload.num = args?.DiskName;
                    break;
                case DeviceControlCommand.TrackingLocation:
                    action = "4";
                    break;
                default:
                    return false;
            }

            all.request = new M_RQDP_get_all_request()
            {
                action = "3009"
            };

            control.action = action;

            // The channel joins the payload that the command set (AudioMonitor's disk name).
            if (args != null && args.Channel != -1)
            {
                control.payload = new M_vehicle_Control_ChannelList()
                {
                    channelList = (args.Channel + 1).ToString(),
                    num = control.payload?.num
                };
            }

            all.request.payload = control;

            ErrorCodes e = MediaService.StartBussiness(all);

            if (e != ErrorCodes.Success)
            {
                return false;
            }

            return true;
        }

        public bool DeviceUpdate(out int handle, Device dev, string fileFullName, bool fromServer)
        {
            return MediaService.DeviceUpdate(out handle, dev, fileFullName, fromServer);
        }

        public NetFlowStatisticsConfig GetNetFlowConfig(Device dev)
        {
            return null;
        }

        public bool GetNetFlowInfoSync(Device dev, Action<Device, NetFlowInfo> action)
        {
            try
            {
                //HW不存在该设备状态信息
                return false;
            }
            catch (Exception exc)
            {
                Logger.Exp(exc);
            }

            return false;
        }

        public ServerVersions GetServerVersion()
        {
            return ServerVersions.Selvero;
        }

        public string GetDataConfigUrl(Cultures culture)
        {
            try
            {
                string cultureStr = Cultures.zh_CN.ToString();
                if (culture == Cultures.GlobalSetting)
                {
                    if (System.Globalization.CultureInfo.InstalledUICulture.Name ==
                        Cultures.en_US.ToString().Replace('_', '-').Replace('@', ' ').Trim())
                    {
                        cultureStr = Cultures.en_US.ToString();
                    }
                    else
                    {
                        cultureStr = Cultures.zh_CN.ToString();
                    }
                }
                else
                {
                    cultureStr = culture.ToString();
                }


                var uri = new Uri(
                    $"http://{Address}:{Port}/vss/selvero_management.html?u=" + ((int)LocalParamManager.Config.GIS.SpeedUnit + 1) + $"&pwd={GetPwdBase64()}&username={User}&pid={_idLoginRs.data.pid}" +
                    $"&lang={cultureStr}&tag=informationManagement&skin=" + ((LocalParamManager.Config.Normal.Theme == "默认") ? "default" : LocalParamManager.Config.Normal.Theme.ToLower()));


                return uri.AbsoluteUri;
            }
            catch (Exception e)
            {
                Logger.Exp(e);
            }

            return null;
        }

        public string GetReportUrl(Cultures culture)
        {

            string cultureStr = Cultures.zh_CN.ToString();
            if (culture == Cultures.GlobalSetting)
            {
                if (System.Globalization.CultureInfo.InstalledUICulture.Name ==
                    Cultures.en_US.ToString().Replace('_', '-').Replace('@', ' ').Trim())
                {
                    cultureStr = Cultures.en_US.ToString();
                }
                else
                {
                    cultureStr = Cultures.zh_CN.ToString();
                }
            }
            else
            {
                cultureStr = culture.ToString();
            }

            int maptype = 0;
            string mapKey = "";
            // 动态赋值地图Key
            switch (LocalParamManager.Config.GIS.MapProvider)
            {
                case MapProviders.Google:
                    mapKey = DataEntry.Instance.DataService.Config.AppSettings.Settings["googlekey"].Value;
                    maptype = 3;
                    break;
                case MapProviders.Baidu:
                    mapKey = DataEntry.Instance.DataService.Config.AppSettings.Settings["baidukey"].Value;
                    maptype = 1;
                    break;
                case MapProviders.Bing:
                    mapKey = DataEntry.Instance.DataService.Config.AppSettings.Settings["bingkey"].Value;
                    maptype = 2;
                    break;
                case MapProviders.GoogleUnauthorized:
                    mapKey = DataEntry.Instance.DataService.Config.AppSettings.Settings["googleUnauthorizedkey"].Value;
                    maptype = 5;
                    break;
                case MapProviders.Yandex:
                    mapKey = DataEntry.Instance.DataService.Config.AppSettings.Settings["yandexkey"].Value;
                    maptype = 6;
                    break;
                default:
                    mapKey = DataEntry.Instance.DataService.Config.AppSettings.Settings["googlekey"].Value; maptype = 4;
                    break;
            }
            var uri = new Uri(
                $"http://{Address}:{Port}/vss/selvero_report.html?u={(int)LocalParamManager.Config.GIS.SpeedUnit + 1}&pwd={GetPwdBase64()}&username={User}&pid={_idLoginRs.data.pid}&lang={cultureStr}&tag=report&skin="
                + ((LocalParamManager.Config.Normal.Theme == "默认" || LocalParamManager.Config.Normal.Theme == "") ? "default" : LocalParamManager.Config.Normal.Theme.ToLower()) + $"&maptype={maptype}&mapkey={mapKey}");


            return uri.AbsoluteUri;
        }

        public bool HandleAlarm(EventInfo alarm, AlarmHandling info)
        {
            try
            {
                Dictionary<string, string> queryDic = new Dictionary<string, string>();

                queryDic.Add("alarmID", info.EventInfoID);
                queryDic.Add("takeupUser", info.Handler.Name);
                queryDic.Add("takeupMemo", info.HandleContent);
                queryDic.Add("token", _idLoginRs.data.token);
                queryDic.Add("takeType", info.TakeType);

                var url = $"http://{Address}:{Port}/vss/alarm/disposeAlarmInfo.action";
                string rsJson;
                int result = VSBase.Helper.HttpRQ(out rsJson, url, queryDic, true);

                if ((Newtonsoft.Json.JsonConvert.DeserializeObject(rsJson) as Newtonsoft.Json.Linq.JObject)["status"].ToString() == "10000")
                    return true;
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Logger.Exp(e);
            }

            return false;
        }

        public bool Initialize()
        {
            return true;
        }

        public async Task<bool> LoadDeviceTreeData()
        {
            try
            {
              return await Task.Run(() => {
                    GetAll<Server>();
                    GetAll<Fleet>();
                    GetAll<Company>();
                    GetAll<Vehicle>();
                    return true;
                });
               
            }
            catch (Exception exc)
            {
                Logger.Exp(exc);
            }

            return false;
        }

        public Tuple<ErrorCodes, string> Login(string address, int port, string uid, string pwd)
        {
            try
            {
                Logger.APILog(TraceEventType.Verbose, "登录", $"address:{address} port:{port} userName:{uid}");

                this.Address = address;
                this.Port = port;
                this.User = uid;
                this.Password = pwd;

                //设备服务器id登录
                string rsJson = null;

                string url = $"http://{address}:{port}/vss/user/login.action";

                //拼接请求字符串(Post)
                Dictionary<string, string> queryDic = new Dictionary<string, string>();
                queryDic.Add("username", uid);
                queryDic.Add("password", pwd);
                queryDic.Add("tokentime", "-1");
                queryDic.Add("terminal", "1");
                queryDic.Add("lang", Culture.ToString());

                int result = VSBase.Helper.HttpRQ(out rsJson, url, queryDic, true);

                if (result == 0)
                {
                    Logger.APILog(TraceEventType.Verbose, "登录", "登录成功");

                    IDLoginResult rsObj = VSBase.Helper.ParseJson<IDLoginResult>(rsJson);


                    if (rsObj.status == (int)ErrorCodeData.Success)
                    {
                        this.Permission = VSBase.Helper.ParseJson<Permission>(rsObj.data.permission);
                        this.Logo = rsObj.data.logo;
                        _idLoginRs = rsObj;
                        _logined = true;

                        Task.Run(() =>
                        {
                            string wstr = "ws://" + this.Address + ":" + "36300" + "/ws";

                            _msgProxy.Connect(wstr, this.User, _idLoginRs.data.pid);

                        });

                        return Tuple.Create(ErrorCodes.Success, "");
                    }
                    else
                    {
                        return Tuple.Create(ErrorCodes.LogInFaild, rsObj.msg);
                    }
                }
                else
                {
                    Logger.APILog(TraceEventType.Error, "登录", "登录失败：" + result.ToString());
                    if (result == -1)
                        return (new Tuple<ErrorCodes, string>(ErrorCodes.NetOrServerError, ""));
                    return (new Tuple<ErrorCodes, string>(ErrorCodes.PTZPriorityTooHigh, ""));
                }
            }
            catch (Exception exc)
            {
                Logger.Exp(exc);
                return (new Tuple<ErrorCodes, string>(ErrorCodes.LogInFaild, ""));
            }
        }

        public void LoginOut()
        {
            try
            {
                string rsJson = null;

                string url = $"http://{Address}:{Port}/vss/user/logout.action";

                //拼接请求字符串(Post)
                Dictionary<string, string> queryDic = new Dictionary<string, string>();
                queryDic.Add("token", _idLoginRs.data.token);
                queryDic.Add("lang", Culture.ToString());

                int result = VSBase.Helper.HttpRQ(out rsJson, url, queryDic, true);
            }
            catch (Exception exc)
            {
                Logger.Exp(exc);
            }
        }

        /// <summary>
        /// 获取Logo URL地址
        /// </summary>
        public string LogoURL
        {
            get
            {
                return $"http://{this.Address}:{this.Port}/vss/{this.Logo}";
            }
        }

        public string getCulureStr()
        {
            string cultureStr = Cultures.zh_CN.ToString();
            if (Culture == Cultures.GlobalSetting)
            {
                if (System.Globalization.CultureInfo.InstalledUICulture.Name ==
                    Cultures.en_US.ToString().Replace('_', '-').Replace('@', ' ').Trim())
                {
                    cultureStr = Cultures.en_US.ToString();
                }
                else
                {
                    cultureStr = Cultures.zh_CN.ToString();
                }
            }
            else
            {
                cultureStr = Culture.ToString();
            }
            return cultureStr;
        }

        public bool QueryTrack(Device device, DateTime begin, DateTime end, double pointDistance, double pointTimespan, TrackQueryCallback callback)
        {
            var cultureStr = Cultures.zh_CN.ToString();
            if (device == null || callback == null || begin >= end)
            {
                Logger.Error("轨迹查询失败：参数有误");
                return false;
            }


            Task.Factory.StartNew((arg) =>
            {
                var objArr = arg as object[];
                var dev = objArr[0] as Device;
                var bTime = (DateTime)objArr[1];
                var eTime = (DateTime)objArr[2];
                var dp = double.Parse(objArr[3].ToString());
                var dt = double.Parse(objArr[4].ToString());
                var cb = (TrackQueryCallback)objArr[5];

                try
                {
                    string url = $"http://{Address}:{Port}/vss/track/getTrackAndAlarm.action";

                    Dictionary<string, string> queryDic = new Dictionary<string, string>();

                    queryDic.Add("pageNum", "-1");
                    queryDic.Add("pageCount", "-1");
                    queryDic.Add("deviceID", dev.DeviceNo);
                    queryDic.Add("beginTime", bTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    queryDic.Add("endTime", eTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    queryDic.Add("token", _idLoginRs.data.token);
                    queryDic.Add("lang", getCulureStr());
                    string rsJson = null;

                    int result = VSBase.Helper.HttpRQ(out rsJson, url, queryDic, true);

                    if (result == 0)
                    {
                        IDBase rsObj_base = VSBase.Helper.ParseJson<IDBase>(rsJson);
                        if (rsObj_base.status == (int)ErrorCodeData.Success)//如果相应成功则将返回到历史轨迹数据
                        {
                            IDGPSTrackResult rsObj = VSBase.Helper.ParseJson<IDGPSTrackResult>(rsJson);
                            if (rsObj == null || rsObj.data == null)
                            {
                                if (cb != null)
                                    cb.Invoke(dev, null, TrackQueryCallbackEventType.Finished);
                            }
                            else
                            {
                                foreach (IDGPSTrackResultData i in rsObj.data)
                                {
                                    GPSData gps = new GPSData();

                                    //string_value1 告警信息
                                    gps.IsAlarm = i.type == "2";
                                    gps.AlarmValue = i?.location.alarmValue;
                                    gps.AlarmType = i?.location.alarmType;
                                    gps.DeviceID = dev.ID;
                                    double temp = 0;
                                    if (double.TryParse(i.location.speed, out temp))
                                        gps.Speed = temp;

                                    int ttemp = 0;
                                    if (int.TryParse(i.location.direct, out ttemp))
                                        gps.Direction = ttemp;

                                    DateTime tmpDateTime = DateTime.MinValue;
                                    if (DateTime.TryParse(i.location.dtu, out tmpDateTime))
                                    {
                                        gps.Time = tmpDateTime;
                                    }
                                    else
                                    {
                                        Logger.Error("轨迹数据异常：gps时间格式错误(" + rsJson + ")");
                                        if (cb != null)
                                            cb.Invoke(dev, null, TrackQueryCallbackEventType.Failed);
                                        break;
                                    }

                                    double tempDouble1, tempDouble2;

                                    if (double.TryParse(i.location.latitude, out tempDouble1) &&
                                       double.TryParse(i.location.longitude, out tempDouble2))
                                    {
                                        gps.LatLng = new LatLng() { Lat = tempDouble1, Lng = tempDouble2, Coor = CoordinateTypes.Google };
                                    }
                                    else
                                    {
                                        Logger.Error("轨迹数据异常：经纬度数据格式错误(" + rsJson + ")");
                                        if (cb != null)
                                            cb.Invoke(dev, null, TrackQueryCallbackEventType.Failed);
                                        break;
                                    }

                                    if (cb != null)
                                        cb.Invoke(dev, gps, TrackQueryCallbackEventType.Transfering);
                                }
                                if (cb != null)
                                    cb.Invoke(dev, null, TrackQueryCallbackEventType.Finished);
                            }
                        }
                        else
                        {
                            if (cb != null)
                                cb.Invoke(dev, null, TrackQueryCallbackEventType.Failed);
                        }
                    }
                    else
                    {
                        //登录服务器失败(请求出错)
                        if (cb != null)
                            cb.Invoke(dev, null, TrackQueryCallbackEventType.Failed);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);

                    if (cb != null)
                        cb.Invoke(dev, null, TrackQueryCallbackEventType.Failed);
                }

                return;
            }, new object[] { device, begin, end, pointDistance, pointTimespan, callback });

            return true;
        }

        public bool SetDeviceConfig(Device dev, IConfig config, Action<Device, IConfig> callback = null)
        {
            return MediaService.SetDeviceParams(dev, config, callback);
        }

        public bool GetDeviceConfigAsync(Device dev, ConfigCatalog catalog, Action<Device, IConfig> callback)
        {
            if (catalog == ConfigCatalog.All)
            {
                foreach (ConfigCatalog item in Enum.GetValues(typeof(ConfigCatalog)))
                {
                    MediaService.GetDeviceParams(dev, item, callback);
                }

                return true;
            }

            return MediaService.GetDeviceParams(dev, catalog, callback);

        }

        public void SetEventsIgnore(IEnumerable<DeviceEventFilterItem> events)
        {
            _eventsIgnore = new List<DeviceEventFilterItem>(events);
        }


        public void SetDevicesEventBlock(IEnumerable<string> devices)
        {
        }

        public bool SetNetFlowConfig(Device dev, NetFlowStatisticsConfig config)
        {
            return false;
        }

        public bool SubscribeEvent()
        {
            return true;
        }

        public bool CancelSubscribeEvent()
        {
            //1. login out 时会取消一次警情监听登录，无需在此重复进行
            return false;
        }

        public bool UnInitialize()
        {

            return true;
        }

        public void UpdateDeviceStatusInfo(Device dev)
        {
        }

        public bool AddOrUpdateFence(string areaType, string areaName, DateTime beginTime, DateTime endTime, string description, string areaInfo)
        {

            try
            {
                string rsJson = null;

                string url = $"http://{Address}:{Port}/vss/area/insert.action";

                Dictionary<string, string> queryDic = new Dictionary<string, string>();

                queryDic.Add("token", _idLoginRs.data.token);
                queryDic.Add("areaType", areaType);// 2是子围栏
                queryDic.Add("areaName", areaName);
                queryDic.Add("beginTime", beginTime.ToString("HH:mm:ss"));
                queryDic.Add("endTime", endTime.ToString("HH:mm:ss"));
                queryDic.Add("description", description);
                queryDic.Add("areaInfo", areaInfo);

                int result = VSBase.Helper.HttpRQ(out rsJson, url, queryDic, true);
                if (result == 0)
                {
                    IDBase rsObj = VSBase.Helper.ParseJson<IDBase>(rsJson);

                    if (rsObj.status == (int)ErrorCodeData.Success)
                        return true;
                    else
                        throw new Exception(rsObj.msg);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }

            return false;
        }

        public void FindFence(int pageNum=-1, int pageCount=-1, string lang = "zh_CN")
        {
            try
            {
                string rsJson = null;

                string url = $"http://{Address}:{Port}/vss/area/findAll.action";

                Dictionary<string, string> queryDic = new Dictionary<string, string>();

                queryDic.Add("token", _idLoginRs.data.token);
                queryDic.Add("pageNum", pageNum.ToString());
                queryDic.Add("pageCount", pageCount.ToString());
                queryDic.Add("username", "");
                queryDic.Add("lang", lang);

                int result = VSBase.Helper.HttpRQ(out rsJson, url, queryDic, true);

                if (result == 0)
                {
                    IDBase rsObj = VSBase.Helper.ParseJson<IDBase>(rsJson);
                    if(rsObj.status == (int)ErrorCodeData.Success)
                        return ;
                    else
                        throw new Exception(rsObj.msg);
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        public string GetPwdBase64()
        {
            byte[] bytes_pwd = Encoding.Default.GetBytes(this.Password);
            return Convert.ToBase64String(bytes_pwd);
        }
        public string GetFenceUrl(Cultures culture)
        {
            string cultureStr = Cultures.zh_CN.ToString();
            if (culture == Cultures.GlobalSetting)
            {
                if (System.Globalization.CultureInfo.InstalledUICulture.Name ==
                    Cultures.en_US.ToString().Replace('_', '-').Replace('@', ' ').Trim())
                {
                    cultureStr = Cultures.en_US.ToString();
                }
                else
                {
                    cultureStr = Cultures.zh_CN.ToString();
                }
            }
            else
            {
                cultureStr = culture.ToString();
            }
            cultureStr = cultureStr.Replace("ru_RU", "RU");

            int maptype = 0;
	        string mapKey = "";
            // 动态赋值地图Key
            switch (LocalParamManager.Config.GIS.MapProvider)
            {
                case  MapProviders.Google:
                    mapKey = DataEntry.Instance.DataService.Config.AppSettings.Settings["googlekey"].Value;
                    maptype = 3;
                    break;
                case MapProviders.Baidu:
                    mapKey = DataEntry.Instance.DataService.Config.AppSettings.Settings["baidukey"].Value;
                    maptype = 1;
                    break;
                case MapProviders.Bing:
                    mapKey = DataEntry.Instance.DataService.Config.AppSettings.Settings["bingkey"].Value;
                    maptype = 2;
                    break;
	            case MapProviders.GoogleUnauthorized:
                    mapKey = DataEntry.Instance.DataService.Config.AppSettings.Settings["googleUnauthorizedkey"].Value;
		            maptype = 5;
		            break;
			    case MapProviders.Yandex:
                    mapKey = DataEntry.Instance.DataService.Config.AppSettings.Settings["yandexkey"].Value;
		            maptype = 6;
		            break;
                default:
			        mapKey = DataEntry.Instance.DataService.Config.AppSettings.Settings["googlekey"].Value; maptype = 4;
                    break;
            }

            var uri = new Uri(
                $"http://{Address}:{Port}/vss/selvero_fence.html?u={(int)LocalParamManager.Config.GIS.SpeedUnit + 1}&pwd={GetPwdBase64()}&username={User}&token={_idLoginRs.data.token}&pid={_idLoginRs.data.pid}&lang={cultureStr}&tag=fence" + $"&maptype={maptype}&mapkey={mapKey}");


            return uri.AbsoluteUri;
        }

        public bool DownLoadLogo(string ipaddress, int port)
        {
            string str = (this.LogoURL ?? "");
            HttpClient httpClient = new HttpClient();
            try
            {
                Uri uri = new Uri(Uri.EscapeUriString(str));
                byte[] array = httpClient.GetByteArrayAsync(uri).Result;

                FileStream fileStream = new FileStream(AppDomain.CurrentDomain.BaseDirectory + "\\Resources\\img\\logo.png", FileMode.Create);
                fileStream.Write(array, 0, array.Length);
                fileStream.Dispose();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// 暂时HW只提供到分钟级查询  
        /// beginDateTime 包含无误  endDateTime 不包含当前分钟，比如 16:05:30 - 16:09:40  16点9分这一分钟40s不记录
        /// </summary>
        /// <param name="id"></param>
        /// <param name="channelList">单个通道号 -1表示查询全部</param>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <param name="fileType"></param>
        /// <param name="location"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public bool QueryPic(string id, string channelList, DateTime begin, DateTime end, int fileType, int location, Action<object, TrackQueryCallbackEventType> action)
        {
            try
            {
                string rsJson = null;

                string url = $"http://{Address}:{Port}/vss/record/videoFileSearch.action";

                Dictionary<string, string> queryDic = new Dictionary<string, string>();

                queryDic.Add("deviceID", id);
                queryDic.Add("startTime", begin.ToString("yyyy-MM-dd HH:mm:ss"));
                queryDic.Add("endTime", end.ToString("yyyy-MM-dd HH:mm:ss"));
                queryDic.Add("fileType", (fileType + 2).ToString());//HW视频视频类型需要+2 (即时AVVideo,紧急AVAlarm) 主机类型是2AVVideo,3AVAlarm
                queryDic.Add("location", ((location > 1) ? (location - 1) : location).ToString()); //HW存储类型需要-1 0卡1，卡3（在上级获取设备下级录像的时候需要+1）
                queryDic.Add("channelList", channelList);
                queryDic.Add("token", _idLoginRs.data.token);
                queryDic.Add("lang", Culture.ToString());
                
                int result = VSBase.Helper.HttpRQ(out rsJson, url, queryDic, true);

                if (result == 0)
                {
                    IDBase rsObj_base = VSBase.Helper.ParseJson<IDBase>(rsJson);
                    if (rsObj_base.status == (int)ErrorCodeData.Success)//如果相应成功则将返回到历史轨迹数据
                    {
                        IDPicResult rsObj = VSBase.Helper.ParseJson<IDPicResult>(rsJson);
                        if (rsObj == null || rsObj.data == null)
                        {
                            if (action != null)
                                action.Invoke(null, TrackQueryCallbackEventType.Failed);
                        }
                        else
                        {
                            if (action != null)
                                action.Invoke(rsObj.data, TrackQueryCallbackEventType.Finished);
                        }
                    }else if (rsObj_base.status == 10025)
                    {
                        if (action != null)
                            action.Invoke(null, TrackQueryCallbackEventType.Finished);
                    }
                    else
                    {
                        if (action != null)
                            action.Invoke(null, TrackQueryCallbackEventType.Failed);
                    }
                }
                else
                {
                    if (action != null)
                        action.Invoke(null, TrackQueryCallbackEventType.Failed);
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);

                if (action != null)
                    action.Invoke(null, TrackQueryCallbackEventType.Failed);
            }

            return true;
        }

        public string DownLoadImage(string path,string deviceID,string fileSize,string fileType)
        {
            return $"http://{Address}:{Port}/vss/record/showImage.action?token={_idLoginRs.data.token}&fileName={path}&deviceID={deviceID}&fileSize="+ fileSize
                +"&fileType="+ fileType;                  
        }

        private void LoadFileReplaceStr(string path, string savePath, string value,string key= "_KEY_")
        {
            try
            {
                using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    Encoding encoding = Encoding.GetEncoding("utf-8");

                    StreamReader reader = new StreamReader(stream, encoding);
                    string result = reader.ReadToEnd().Replace(key, value);
                    stream.Close();
                    File.WriteAllText(savePath, result);
                }
            }
            catch
            {
            }
        }

        public void SetKeyValue(string value, int mapProvider)
        {
            MapProviders mapProviders = (MapProviders)mapProvider;
            string path = "";
            string savePath = "";
            string enPath = "";
            string zhPath = "";
            // 赋值地图Key
            switch (mapProviders)
            {
                case MapProviders.Baidu:
                    path = @"Resources\webgis\baidu\index.html";
                    savePath = (AppDomain.CurrentDomain.BaseDirectory + path);
                    enPath = savePath.Replace("index.html", "index_Base.html").Replace("index_zh-CN.html", "index_zh-CN_Base.html");
		            LoadFileReplaceStr(enPath, savePath, value);
                    break;
                case MapProviders.Google:
                    path = @"Resources\webgis\google\index.html";
                    savePath = (AppDomain.CurrentDomain.BaseDirectory + path);
                    enPath = savePath.Replace("index.html", "index_Base.html");
                    LoadFileReplaceStr(enPath, savePath, value);

                    zhPath = (@"Resources\webgis\google\index_zh-CN.html");
                    savePath = (AppDomain.CurrentDomain.BaseDirectory + zhPath);
                    enPath = enPath.Replace("index_zh-CN.html", "index_zh-CN_Base.html");
                    LoadFileReplaceStr(enPath, savePath, value);
                    break;
                default:
                    break;
            }
        }

        public Dictionary<string, string> GetAlarmColorConfig()
        {
            var url = $"http://{Address}:{Port}/vss/syssetting/getAlarmColorConfig.action";

            Dictionary<string, string> queryDic = new Dictionary<string, string>();
            Dictionary<string, string> resutl = new Dictionary<string, string>();
            queryDic.Add("lang", Culture.ToString());
            try
            {
                string rsJson = null;
                int result = VSBase.Helper.HttpRQ(out rsJson, url, queryDic, true);


                JToken response = JObject.Parse(rsJson);
                JContainer data = (JObject)response["data"];

                var obj = JsonConvert.DeserializeObject(data["configJson"].ToString()) as JObject;

                foreach (var item in obj.Properties())
                {
                    resutl.Add(item.Name, item.Value.ToString());

                }
                
                return resutl;

            }
            catch (Exception exc)
            {
                Logger.Exp(exc);
                return null;
            }
        }

        public bool GetMapKey(string ipaddress, int port)
        {
            var url = $"http://{Address}:" + $"{Port}/vss/server/getMapKey.action";



            Dictionary<string, string> queryDic = new Dictionary<string, string>();
            queryDic.Add("lang", Culture.ToString());
            try
            {
                string rsJson = null;
                int result = VSBase.Helper.HttpRQ(out rsJson, url, queryDic, true);
                if (result == 0)
                {
                    var t = VSBase.Helper.ParseJson<IDBase>(rsJson);
                    if (t?.status == (int)ErrorCodeData.Success)
                    {
                        IDMapKeyResult rsObj = VSBase.Helper.ParseJson<IDMapKeyResult>(rsJson);
                        Configuration dataConfig =
                            System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel
                                .None);

                        if (rsObj.data.googleMapKey?.Length > 0)
                        {
                            string key = rsObj.data.googleMapKey[0];
                            if (!string.IsNullOrWhiteSpace(key))
                            {
                                dataConfig.AppSettings.Settings["googlekey"].Value = key;
                                SetKeyValue(key, (int)MapProviders.Google);
                            }
                            else
                            {
                                dataConfig.AppSettings.Settings["googlekey"].Value = "";
                                SetKeyValue(key, (int)MapProviders.Google);
                            }
                        }
                        if (rsObj.data.baiduMapKey?.Length > 0)
                        {
                            string key = rsObj.data.baiduMapKey[0];
                            if (!string.IsNullOrWhiteSpace(key))
                            {
                                dataConfig.AppSettings.Settings["baidukey"].Value = key;
                                SetKeyValue(key, (int)MapProviders.Baidu);
                            }
                            else
                            {
                                dataConfig.AppSettings.Settings["baidukey"].Value = "";
                                SetKeyValue(key, (int)MapProviders.Baidu);
                            }
                        }
                        if (rsObj.data.openstreetMapKey?.Length > 0)
                        {
                            string key = rsObj.data.openstreetMapKey[0];

                            if (!string.IsNullOrWhiteSpace(key))
                            {
                                dataConfig.AppSettings.Settings["bingkey"].Value = key;
                            }
                            else
                            {
                                dataConfig.AppSettings.Settings["bingkey"].Value = "";
                            }
                        }

                        dataConfig.Save(ConfigurationSaveMode.Full);
                        ConfigurationManager.RefreshSection(dataConfig.AppSettings.SectionInformation.Name);
                        return true;
                    }
                }


                return false;

            }
            catch (Exception exc)
            {
                Logger.Exp(exc);
                return false;
            }
        }

        /// <summary>
        /// HW情报层目前还未查询GPS点
        /// </summary>
        /// <param name="id"></param>
        /// <param name="channelList">单个通道号 -1表示查询全部</param>
        /// <param name="begin"></param>
        /// <param name="end"></param> 
        /// <param name="fileType"></param>
        /// <param name="location"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public bool QueryFtpFiles(string id, string channelList, DateTime begin, DateTime end,  int fileType, int location, Action<object, TrackQueryCallbackEventType> action)
        {
            try
            {
                string rsJson = null;

                string url = $"http://{Address}:{Port}/vss/record/videoFileSearch.action";

                Dictionary<string, string> queryDic = new Dictionary<string, string>();

                queryDic.Add("deviceID", id);
                queryDic.Add("startTime", begin.ToString("yyyy-MM-dd HH:mm:ss"));
                queryDic.Add("endTime", end.ToString("yyyy-MM-dd HH:mm:ss"));
                queryDic.Add("fileType", (fileType).ToString());
                queryDic.Add("location", (location - 1).ToString()); //HW存储类型需要-1 0卡1，卡3（在上级获取设备下级录像的时候需要+1）
                queryDic.Add("channelList", channelList);
                queryDic.Add("token", _idLoginRs.data.token);
                queryDic.Add("lang", Culture.ToString());

                int result = VSBase.Helper.HttpRQ(out rsJson, url, queryDic, true);

                if (result == 0)
                {
                    IDBase rsObj_base = VSBase.Helper.ParseJson<IDBase>(rsJson);
                    if (rsObj_base.status == (int)ErrorCodeData.Success)//如果相应成功则将返回到历史轨迹数据
                    {
                        IDPicResult rsObj = VSBase.Helper.ParseJson<IDPicResult>(rsJson);
                        if (rsObj == null || rsObj.data == null)
                        {
                            if (action != null)
                                action.Invoke(null, TrackQueryCallbackEventType.Failed);
                        }
                        else
                        {
                            if (action != null)
                                action.Invoke(rsObj.data, TrackQueryCallbackEventType.Finished);
                        }
                    }
                    else
                    {
                        if (action != null)
                            action.Invoke(null, TrackQueryCallbackEventType.Failed);
                    }

                }
                else
                {
                    if (action != null)
                        action.Invoke(null, TrackQueryCallbackEventType.Failed);
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);

                if (action != null)
                    action.Invoke(null, TrackQueryCallbackEventType.Failed);
            }

            return true;
        }

        public string GetEvidenceUrl(Cultures culture)
        {
            string cultureStr = Cultures.zh_CN.ToString();
            if (culture == Cultures.GlobalSetting)
            {
                if (System.Globalization.CultureInfo.InstalledUICulture.Name ==
                    Cultures.en_US.ToString().Replace('_', '-').Replace('@', ' ').Trim())
                {
                    cultureStr = Cultures.en_US.ToString();
                }
                else
                {
                    cultureStr = Cultures.zh_CN.ToString();
                }
            }
            else
            {
                cultureStr = culture.ToString();
            }

            int maptype = 0;
            string mapKey = "";
            // 动态赋值地图Key
            switch (LocalParamManager.Config.GIS.MapProvider)
            {
                case MapProviders.Google:
                    mapKey = DataEntry.Instance.DataService.Config.AppSettings.Settings["googlekey"].Value;
                    maptype = 3;
                    break;
                case MapProviders.Baidu:
                    mapKey = DataEntry.Instance.DataService.Config.AppSettings.Settings["baidukey"].Value;
                    maptype = 1;
                    break;
                case MapProviders.Bing:
                    mapKey = DataEntry.Instance.DataService.Config.AppSettings.Settings["bingkey"].Value;
                    maptype = 2;
                    break;
                case MapProviders.GoogleUnauthorized:
                    mapKey = DataEntry.Instance.DataService.Config.AppSettings.Settings["googleUnauthorizedkey"].Value;
                    maptype = 5;
                    break;
                case MapProviders.Yandex:
                    mapKey = DataEntry.Instance.DataService.Config.AppSettings.Settings["yandexkey"].Value;
                    maptype = 6;
                    break;
                default:
                    mapKey = DataEntry.Instance.DataService.Config.AppSettings.Settings["googlekey"].Value; maptype = 4;
                    break;
            }
            var uri = new Uri(
                $"http://{Address}:{Port}/vss/selvero_evidence.html?p=pc&u={(int)LocalParamManager.Config.GIS.SpeedUnit + 1}&pwd={GetPwdBase64()}&username={User}&token={_idLoginRs.data.token}&pid={_idLoginRs.data.pid}&lang={cultureStr}&tag=fence" + $"&maptype={maptype}&mapkey={mapKey}");


            return uri.AbsoluteUri;


        }

        public bool UpdatePwd(string old, string pwd1, string pwd2)
        {
            string rsJson = null;

            string url = $"http://{Address}:{Port}/vss/user/changePassword.action";

            Dictionary<string, string> queryDic = new Dictionary<string, string>();

            queryDic.Add("oldPassword", old);
            queryDic.Add("newPassword", pwd1);
            queryDic.Add("token", _idLoginRs.data.token);
            queryDic.Add("lang", Culture.ToString());

            int result = VSBase.Helper.HttpRQ(out rsJson, url, queryDic, true);
            if (result == 0)
            {
                IDBase rsObj = VSBase.Helper.ParseJson<IDBase>(rsJson);

                if (rsObj.status == (int)ErrorCodeData.Success)
                    return true;
                else
                    throw new Exception(rsObj.msg);
            }

            return false;
        }

        public string GetDashBoardUrl(Cultures culture)
        {
            string cultureStr = Cultures.zh_CN.ToString();
            if (culture == Cultures.GlobalSetting)
            {
                if (System.Globalization.CultureInfo.InstalledUICulture.Name ==
                    Cultures.en_US.ToString().Replace('_', '-').Replace('@', ' ').Trim())
                {
                    cultureStr = Cultures.en_US.ToString();
                }
                else
                {
                    cultureStr = Cultures.zh_CN.ToString();
                }
            }
            else
            {
                cultureStr = culture.ToString();
            }


            var uri = new Uri(
                $"http://{Address}:{Port}/vss/selvero_dashboard.html?u={(int)LocalParamManager.Config.GIS.SpeedUnit + 1}&pwd={GetPwdBase64()}&username={User}&token={_idLoginRs.data.token}&pid={_idLoginRs.data.pid}&lang={cultureStr}&tag=dashboard");


            return uri.AbsoluteUri;
        }

        public string GetDeviceParamsUrl(Cultures culture, string deviceNo)
        {
            string cultureStr = Cultures.zh_CN.ToString();
            if (culture == Cultures.GlobalSetting)
            {
                if (System.Globalization.CultureInfo.InstalledUICulture.Name ==
                    Cultures.en_US.ToString().Replace('_', '-').Replace('@', ' ').Trim())
                {
                    cultureStr = Cultures.en_US.ToString();
                }
                else
                {
                    cultureStr = Cultures.zh_CN.ToString();
                }
            }
            else
            {
                cultureStr = culture.ToString();
            }

            var uri = new Uri(
                $"http://{Address}:{Port}/vss/device-parameter.html?u={(int)LocalParamManager.Config.GIS.SpeedUnit + 1}&pwd={GetPwdBase64()}&deviceID={deviceNo}&username={User}&token={_idLoginRs.data.token}&pid={_idLoginRs.data.pid}&lang={cultureStr}&tag=device-parameter");


            return uri.AbsoluteUri;
        }

        public string GetMessageUrl(Cultures culture)
        {
            string cultureStr = Cultures.zh_CN.ToString();
            if (culture == Cultures.GlobalSetting)
            {
                if (System.Globalization.CultureInfo.InstalledUICulture.Name ==
                    Cultures.en_US.ToString().Replace('_', '-').Replace('@', ' ').Trim())
                {
                    cultureStr = Cultures.en_US.ToString();
                }
                else
                {
                    cultureStr = Cultures.zh_CN.ToString();
                }
            }
            else
            {
                cultureStr = culture.ToString();
            }


            var uri = new Uri(
                $"http://{Address}:{Port}/vss/selvero_message.html?u={(int)LocalParamManager.Config.GIS.SpeedUnit + 1}&pwd={GetPwdBase64()}&username={User}&token={_idLoginRs.data.token}&pid={_idLoginRs.data.pid}&lang={cultureStr}&tag=message");


            return uri.AbsoluteUri;
        }

        public int GetMessageNoReadCount()
        {

                     var url = $"http://{Address}:{Port}/vss/message/findPage.action";

            Dictionary<string, string> queryDic = new Dictionary<string, string>();

            queryDic.Add("isRead", "0");
            queryDic.Add("startTime", "2020-02-25 00:00:00");

            queryDic.Add("token", _idLoginRs.data.token);
            queryDic.Add("lang", Culture.ToString());
            string rsJson = null;

            int result = VSBase.Helper.HttpRQ(out rsJson, url, queryDic, true);
            if (result == 0)
            {
                var t = VSBase.Helper.ParseJson<IDBase>(rsJson);
                if (t!=null && t.status == (int)ErrorCodeData.Success)
                    return rsJson.IndexOf("guid");
                else
                    throw new Exception(t?.msg ?? "");
            }

            return -1;
        }

        public List<WELTEVIA.Model.Dto.DataListItem> GetLocationList(string deviceId,DateTime beginDate,DateTime EndDateTime)
        {
            var url = $"http://{Address}:{Port}/vss/location/findAll.action";

            Dictionary<string, string> queryDic = new Dictionary<string, string>();

            queryDic.Add("pageNum", "-1");
            queryDic.Add("pageCount", "-1");
            queryDic.Add("deviceGuid", deviceId);
            queryDic.Add("deviceID", deviceId);
            queryDic.Add("beginTime", beginDate.ToString("yyyy-MM-dd HH:mm:ss"));
            queryDic.Add("endTime", EndDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
            queryDic.Add("keyword", "");
            queryDic.Add("scheme", "http");
            queryDic.Add("token", _idLoginRs.data.token);
            queryDic.Add("lang", Culture.ToString());
            string rsJson = null;

            int result = VSBase.Helper.HttpRQ(out rsJson, url, queryDic, true);
            if (result == 0)
            {
                var t = VSBase.Helper.ParseJson<WELTEVIA.Model.Dto.LocationDto>(rsJson);
                if (t?.status == (int)ErrorCodeData.Success)
                {
                    return t.data.dataList;
                }
                else
                    throw new Exception(t?.msg ?? "");
            }

            return null;
        }

        public List<WELTEVIA.Model.Dto.DefaultMapDto.ListItem> getSeletctMapKey()
        {
            var url = $"http://{Address}:{Port}/vss/server/seletctMapKey.action?enable=true";

            Dictionary<string, string> queryDic = new Dictionary<string, string>();

            queryDic.Add("token", _idLoginRs.data.token);
            queryDic.Add("lang", Culture.ToString());
            string rsJson = null;

            int result = VSBase.Helper.HttpRQ(out rsJson, url, queryDic, true);
            if (result == 0)
            {
                var t = VSBase.Helper.ParseJson<WELTEVIA.Model.Dto.DefaultMapDto.DefaultMapDto>(rsJson);
                if (t?.status == (int)ErrorCodeData.Success)
                {
                    return t.data.list;
                }
                else
                    throw new Exception(t?.msg ?? "");
            }

            return null;
        }

        public double[] GetMapDefaultLocaltion()
        {
            var url = $"http://{Address}:{Port}/vss/syssetting/getGlobalParamConfig.action";

            Dictionary<string, string> queryDic = new Dictionary<string, string>();
            queryDic.Add("configType", "2");
            queryDic.Add("token", _idLoginRs.data.token);
            queryDic.Add("lang", Culture.ToString());
            string rsJson = null;

            int result = VSBase.Helper.HttpRQ(out rsJson, url, queryDic, true);
            if (result == 0)
            {
                var t = VSBase.Helper.ParseJson<WELTEVIA.Model.Dto.DefaultMapDto.DefaultLocation>(rsJson);
                if (t?.status == (int)ErrorCodeData.Success)
                {
                    var gps  = t.data.ConfigJsonLocationData.gps?.Split(',');
                    if (gps == null) return new double[] {-1000, -1000};

                    if(gps.Length != 2) return new double[] { -1000, -1000 };

                    double v1,v2;
                    if (!double.TryParse(gps[0], out v1)) return new double[] { -1000, -1000 };
                    if (!double.TryParse(gps[1], out v2)) return new double[] { -1000, -1000 };

                    return new double[] { v1,v2 };
                }
                else
                    throw new Exception(t?.msg ?? "");

            }

            return new double[] { -1000, -1000 };
        }

        public void StartHeartBeat()
        {
            thread = new Thread(() => {

                while (true)
                {
                    string url = $"http://{Address}:{Port}/" + "vss/user/statusReporting.action";
                    Dictionary<string, string> queryDic = new Dictionary<string, string>();
                    queryDic.Add("token", _idLoginRs.data.token);
                    queryDic.Add("lang", Culture.ToString());
                    string rsJson = null;
                    VSBase.Helper.HttpRQ(out rsJson, url, queryDic, true);
                    Thread.Sleep(60 * 1000);//60s
                }
               
            });

            thread.Start();
        }

        public void StopHeartBeat()
        {
            thread?.Abort();
            thread?.DisableComObjectEagerCleanup();
        }

        public bool ServerVersionCheck()
        {
            string url = $"http://{Address}:{Port}/" + "vss/js/version.json";
            Dictionary<string, string> queryDic = new Dictionary<string, string>();
            queryDic.Add("configType", "2");

            queryDic.Add("token", _idLoginRs.data.token);
            queryDic.Add("lang", Culture.ToString());
            string rsJson = null;
            string cver = "1.8.6.230814".Replace(".", "");
            int result = VSBase.Helper.HttpRQ(out rsJson, url, queryDic, true);
            if (result == 0)
            {//成功
                var t = VSBase.Helper.ParseJson<WELTEVIA.Model.VersionCheck>(rsJson);
                if (t?.status == (int)ErrorCodeData.Success)
                {
                    int sver = 0;
                    int.TryParse(cver,out sver);
                    
                    if (sver < t.data.pc.lowVersion)
                    {
                        return false;
                    }

                    return true;
                }
                else
                {
                    return false;
                }                    

            }

            return false;
        }

        public string GetDeviceSendTxtUrl(Cultures culture, string deviceNo)
        {
            string cultureStr = Cultures.zh_CN.ToString();
            if (culture == Cultures.GlobalSetting)
            {
                if (System.Globalization.CultureInfo.InstalledUICulture.Name ==
                    Cultures.en_US.ToString().Replace('_', '-').Replace('@', ' ').Trim())
                {
                    cultureStr = Cultures.en_US.ToString();
                }
                else
                {
                    cultureStr = Cultures.zh_CN.ToString();
                }
            }
            else
            {
                cultureStr = culture.ToString();
            }

            var uri = new Uri(
                $"http://{Address}:{Port}/vss/selvero-send-txt.html?u={(int)LocalParamManager.Config.GIS.SpeedUnit + 1}&pwd={GetPwdBase64()}&deviceID={deviceNo}&username={User}&token={_idLoginRs.data.token}&pid={_idLoginRs.data.pid}&lang={cultureStr}&tag=device-parameter");


            return uri.AbsoluteUri;
        }

        public async Task<Stream> QueryTrackDownload(Device device, DateTime begin, DateTime end)
        {
            return await Task.Factory.StartNew((arg) =>
            {
                var objArr = arg as object[];
                var dev = objArr[0] as Device;
                var bTime = (DateTime)objArr[1];
                var eTime = (DateTime)objArr[2];

                string url = $"http://{Address}:" + $"{Port}/vss/location/exportLocation.action";

                //拼接请求字符串(Post)
                Dictionary<string, string> queryDic = new Dictionary<string, string>();
                queryDic.Add("pageNum", "-1");
                queryDic.Add("pageCount", "-1");
                queryDic.Add("deviceGuid", dev.DeviceNo);
                queryDic.Add("deviceID", dev.DeviceNo);
                queryDic.Add("beginTime", bTime.ToString("yyyy-MM-dd HH:mm:ss"));
                queryDic.Add("endTime", eTime.ToString("yyyy-MM-dd HH:mm:ss"));
                queryDic.Add("token", _idLoginRs.data.token);
                queryDic.Add("lang", Culture.ToString());
                var content = new FormUrlEncodedContent(queryDic);
                content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");

                HttpClient httpClient = new HttpClient();


                httpClient.DefaultRequestHeaders.Add("Accept-Encoding", "gzip, deflate");
                httpClient.DefaultRequestHeaders.Add("Accept",
                    "text/html,application/xhtml+xml,application/xml;q=0.9,image/avif,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");

                var response = httpClient.PostAsync(url, content).Result;

                if (response.Content.Headers.TryGetValues("Content-Encoding", out var contentEncoding))
                {
                    if (contentEncoding.Contains("deflate"))
                        return new DeflateStream(response.Content.ReadAsStreamAsync().Result, CompressionMode.Decompress);
                    return new GZipStream(response.Content.ReadAsStreamAsync().Result, CompressionMode.Decompress);
                }

                return response.Content.ReadAsStreamAsync().Result;
            }, new object[] { device, begin, end });

        }

        public bool DeviceFileTransfer(out int handle, Device dev, string fileFullName, bool fromServer)
        {
            return MediaService.DeviceFileTransfer(out handle, dev, fileFullName, fromServer);
        }

        public async Task<ErrorCodes> DownLoadHwAsync(string url, string path, object task)
        {
            try
            {
                (task as DownloadTask).DownloadHandle = Helper.GlobalHandle;
                using (var httpClient = new HttpClient())
                {
                    var response = await httpClient.GetAsync(url).ConfigureAwait(false);
                    long? total = response.Content.Headers.ContentLength;

                    using (var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                    {
                        FileInfo file = new FileInfo(path);
                        using (FileStream fs = file.Create())
                        {
                            byte[] buffer = new byte[40960]; //40Kbyte

                            int bufCount = 0;
                            int bytes;
                            while ((bytes = await stream.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false)) != 0)
                            {
                                bufCount += bytes;

                                int p = (int)(bufCount / (double?)total * 100);

                                Console.WriteLine("下载进度" + p);
                                if (p % 5 == 0)
                                {
                                    AppDispatcher.BeginInvoke(() => (task as DownloadTask).Progress = p);
                                }

                                if (p >= 100)
                                {
                                    _eventAggregator?.GetEvent<WELTEVIA.DataCore.Events.DownloadMsgEvent>().Publish(new WELTEVIA.DataCore.Events.DownloadMsgEventArgs
                                    {
                                        DownloadHandle = (task as DownloadTask).DownloadHandle,
                                        DownloadType = PlaybackQueryType.Download,
                                        MsgType = MsgType.Completed,
                                        ErrorMsg = ""
                                    });
                                }
                                fs.Write(buffer, 0, bytes);
                            }
                        }

                    }

                }

            }
            catch (Exception ex)
            {
                // A failed or unmeasurable transfer is reported to the task, as the completion is.
                Logger.Exp(ex);
                _eventAggregator?.GetEvent<WELTEVIA.DataCore.Events.DownloadMsgEvent>().Publish(new WELTEVIA.DataCore.Events.DownloadMsgEventArgs
                {
                    DownloadHandle = (task as DownloadTask).DownloadHandle,
                    DownloadType = PlaybackQueryType.Download,
                    MsgType = MsgType.Failed,
                    ErrorMsg = ex.Message
                });
                return ErrorCodes.Failed;
            }

            return ErrorCodes.Success;
        }



        public void DownloadAlarmMp3(string alarmFile)
        {
            string baseDir = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + "Resources\\MP3\\");
            string savePath;
            try
            {
                savePath = Path.GetFullPath(baseDir + string.Join("\\", alarmFile.Split(new char[] { '/' })));
            }
            catch (Exception)
            {
                Logger.Error("下载自定义声音失败 ");
                return;
            }

            if (!savePath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                Logger.Error("下载自定义声音失败 ");
                return;
            }

            string url = $"http://{Address}:{Port}" + alarmFile;

            DownloadFile(url, savePath);
        }

        public void DownloadFile(string url, string savePath)
        {
            try
            {
                using (var httpClient = new HttpClient())
                {

                    if (!Directory.Exists(Path.GetDirectoryName(savePath)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(savePath));
                    }

                    var array = httpClient.GetByteArrayAsync(url).Result;


                    FileStream fileStream = new FileStream(savePath, FileMode.Create);
                    fileStream.Write(array, 0, array.Length);
                    fileStream.Dispose();
                }
            }
            catch (Exception)
            {
                Logger.Error("下载自定义声音失败 ");
            }
        }

        public Dictionary<int, string> GetCustomAlarm()
        {
            var url = $"http://{Address}:{Port}/" + "vss/syssetting/getGlobalParamConfig.action";

            Dictionary<string, string> queryDic = new Dictionary<string, string>();
            queryDic.Add("configType", "5");

            queryDic.Add("token", _idLoginRs.data.token);
            queryDic.Add("lang", Culture.ToString());

            string rsJson = null;
            int result = VSBase.Helper.HttpRQ(out rsJson, url, queryDic, true);
            if (result == 0)
            {
                var obj = VSBase.Helper.ParseJson<WELTEVIA.Model.Dto.DefaultMapDto.CustomAlarmDto>(rsJson);
                if (obj?.status == (int)ErrorCodeData.Success)
                {
                    if (string.IsNullOrWhiteSpace(obj.data.configJson)) return null;

                    var temp = VSBase.Helper.ParseJson<Dictionary<int, string>>(obj.data.configJson);
                    Task.Factory.StartNew(() =>
                    {
                        foreach (var item in temp.Keys)
                        {
                            DownloadAlarmMp3(temp[item]);
                        }

                    });

                    return temp;
                }
                else
                {
                    throw new Exception(obj?.msg ?? "");
                }

            }

            return null;
        }


        public List<WELTEVIA.Model.Dto.ListItem> GetOilSensor()
        {
            var url = $"http://{Address}:{Port}/" + "vss/oilSensor/getList.action";

            var parm = new { pageNum = -1, pageCount = -1, token = _idLoginRs.data.token, lang = Culture.ToString() };

            try
            {
                string rsJson = null;
                int result = VSBase.Helper.HttpPost(out rsJson, url, parm);
                if (result == 0)
                {
                    var obj = VSBase.Helper.ParseJson<WELTEVIA.Model.Dto.OilSensorDto>(rsJson);
                    if(obj?.status == (int)ErrorCodeData.Success)
                    {
                        return obj.data?.list;
                    }
                   return null;
                }

                return null;

            }
            catch (Exception exc)
            {
                Logger.Exp(exc);
                return null;
            }
        }

        public string GetDeviceEvidenceUrl(Cultures culture, string deviceNo, string storageserverId, string alarmId)
        {

            string cultureStr = Cultures.zh_CN.ToString();
            if (culture == Cultures.GlobalSetting)
            {
                if (System.Globalization.CultureInfo.InstalledUICulture.Name ==
                    Cultures.en_US.ToString().Replace('_', '-').Replace('@', ' ').Trim())
                {
                    cultureStr = Cultures.en_US.ToString();
                }
                else
                {
                    cultureStr = Cultures.zh_CN.ToString();
                }
            }
            else
            {
                cultureStr = culture.ToString();
            }

            int maptype = 0;
            string mapKey = "";
            // 动态赋值地图Key
            switch (LocalParamManager.Config.GIS.MapProvider)
            {
                case MapProviders.Google:
                    mapKey = DataEntry.Instance.DataService.Config.AppSettings.Settings["googlekey"].Value;
                    maptype = 3;
                    break;
                case MapProviders.Baidu:
                    mapKey = DataEntry.Instance.DataService.Config.AppSettings.Settings["baidukey"].Value;
                    maptype = 1;
                    break;
                case MapProviders.Bing:
                    mapKey = DataEntry.Instance.DataService.Config.AppSettings.Settings["bingkey"].Value;
                    maptype = 2;
                    break;
                case MapProviders.GoogleUnauthorized:
                    mapKey = DataEntry.Instance.DataService.Config.AppSettings.Settings["googleUnauthorizedkey"].Value;
                    maptype = 5;
                    break;
                case MapProviders.Yandex:
                    mapKey = DataEntry.Instance.DataService.Config.AppSettings.Settings["yandexkey"].Value;
                    maptype = 6;
                    break;
                default:
                    mapKey = DataEntry.Instance.DataService.Config.AppSettings.Settings["googlekey"].Value; maptype = 4;
                    break;
            }
            var uri = new Uri(
                $"http://{Address}:{Port}/vss/selvero_evidence_detail_iframe.html?u={(int)LocalParamManager.Config.GIS.SpeedUnit + 1}&storageserverid={storageserverId}&id={alarmId}&pwd={GetPwdBase64()}&deviceno={deviceNo}&deviceID={deviceNo}&username={User}&token={_idLoginRs.data.token}&pid={_idLoginRs.data.pid}" +
                $"&lang={cultureStr}&tag=evidence" + $"&maptype={maptype}");

            return uri.AbsoluteUri;
        }

        public List<WELTEVIA.Model.Dto.DriverInfo> GetAllDrivers()
        {
            var url = $"http://{Address}:{Port}/" + "vss/driver/findGroup.action";

            var parm = new { 
                pageNum = -1,
                pageCount = -1,
                token = _idLoginRs.data.token,
                lang = Culture.ToString() };

            Dictionary<string, string> queryDic = new Dictionary<string, string>();

            try
            {
                string rsJson = null;
                int result = VSBase.Helper.HttpPost(out rsJson, url, parm);
                if (result == 0)
                {
                    var obj = VSBase.Helper.ParseJson<WELTEVIA.Model.Dto.DefaultDriverDto>(rsJson);
                    if (obj?.status == (int)ErrorCodeData.Success)
                    {
                        List<WELTEVIA.Model.Dto.DriverInfo> infoes = new List<WELTEVIA.Model.Dto.DriverInfo>();
                        obj.data?.ForEach(d=> {
                            d.TreeList?.ForEach(f => {
                                infoes.Add(f);
                            });
                        });

                        DriverInfos = infoes;
                        return infoes;
                    }
                    else
                    {
                        throw new Exception(obj?.msg ?? "");
                    }

                }

                return null;

            }
            catch (Exception exc)
            {
                Logger.Exp(exc);
                return null;
            }
        }

        public List<WELTEVIA.Model.Dto.DriverInfo> DriverInfos { get; private set; }
        #endregion
    }
}
