using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Threading.Tasks;
using WELTEVIA.Fenrolia;
using WELTEVIA.Model;
using VSBase.Localization;
using WELTEVIA.Model.DevParam;
using WELTEVIA.DataCore.GPS;
using WELTEVIA.DataCore.Alarm;
using WELTEVIA.Model.Dto;
using WELTEVIA.DataCore.Config;

namespace WELTEVIA.DataCore.Services
{
    /// <summary>
    ///     提供SDK 服务器， 抽象接口
    /// </summary>
    public interface IDataServer : IHeartBeat
    {
        /// <summary>
        ///     服务器品牌
        /// </summary>
        DeviceBrands PluginBrand { get; }

        /// <summary>
        /// 服务器版本
        /// </summary>
        DeviceVersions PluginVersion { get; }

        /// <summary>
        ///     配置数据
        /// </summary>
        Configuration Config { get; set; }

        /// <summary>
        /// 当前用户权限列表
        /// </summary>
        Permission Permission { get; set; }

        /// <summary>
        /// 当前用户能看到的设备列表
        /// </summary>
        List<Device> Devices { get; }

        /// <summary>
        /// 当前语言
        /// </summary>
        Cultures Culture { get; set; }

        /// <summary>
        /// 当前服务器地址
        /// </summary>
        string Address { get; }

        /// <summary>
        ///     端口
        /// </summary>
        int Port { get; }

        /// <summary>
        ///     登录账户
        /// </summary>
        string User { get; }

        /// <summary>
        ///     登录密码
        /// </summary>
        string Password { get; }


        /// <summary>
        ///     初始化
        /// </summary>
        /// <returns></returns>
        bool Initialize();

        /// <summary>
        ///     反初始化
        /// </summary>
        /// <returns></returns>
        bool UnInitialize();

        /// <summary>
        ///     登录到指定服务器
        /// </summary>
        Tuple<ErrorCodes, string> Login(string address, int port, string uid, string pwd);

        /// <summary>
        ///     加载设备树，用户权限等信息
        /// </summary>
        /// <returns></returns>
        Task<bool> LoadDeviceTreeData();

        /// <summary>
        /// 服务器端版本检查
        /// </summary>
        /// <returns></returns>
        ServerVersions GetServerVersion();

        /// <summary>
        /// 获取数据配置的URL
        /// </summary>
        /// <param name="culture"></param>
        /// <returns></returns>
        string GetDataConfigUrl(Cultures culture);
        /// <summary>
        /// 获取报表的URL
        /// </summary>
        /// <param name="culture"></param>
        /// <returns></returns>
        string GetReportUrl(Cultures culture);
        /// <summary>
        /// 获取取证的URL
        /// </summary>
        /// <param name="culture"></param>
        /// <returns></returns>
        string GetEvidenceUrl(Cultures culture);
        /// <summary>
        /// 获取首页的URL
        /// </summary>
        /// <param name="culture"></param>
        /// <returns></returns>
        string GetDashBoardUrl(Cultures culture);
        /// <summary>
        /// 获取围栏报警的URL
        /// </summary>
        /// <param name="culture"></param>
        /// <returns></returns>
        string GetFenceUrl(Cultures culture);
        /// <summary>
        /// 获取消息的URL
        /// </summary>
        /// <param name="culture"></param>
        /// <returns></returns>
        string GetMessageUrl(Cultures culture);
        /// <summary>
        /// 获取设备参数里配置显示的URL
        /// </summary>
        /// <param name="culture"></param>
        /// <returns></returns>
        string GetDeviceParamsUrl(Cultures culture,string deviceNo);
        /// <summary>
        /// Builds a page link for one device, taking the same inputs as GetDeviceParamsUrl: the
        /// culture picks the page language and deviceNo picks the device. Like the other URL
        /// getters it returns the link as a string, so the caller opens it and does not receive any
        /// page content from this call.
        /// </summary>
        string GetDeviceSendTxtUrl(Cultures culture, string deviceNo);
        /// <summary>
        /// 获取设备证据（报警附件）页面的URL
        /// </summary>
        string GetDeviceEvidenceUrl(Cultures culture, string deviceNo, string storageserverId, string alarmId);
        /// <summary>
        /// 平台Logo的URL
        /// </summary>
        string LogoURL { get; }
        /// <summary>
        /// 注销登录（更改用户登录状态）
        /// </summary>
        void LoginOut();
        /// <summary>
        /// 按链接异步下载文件到 path，task 为下载任务，其下载句柄由插件填入
        /// </summary>
        Task<ErrorCodes> DownLoadHwAsync(string url, string path, object task);
        /// <summary>
        /// 获取全部司机
        /// </summary>
        List<DriverInfo> GetAllDrivers();
        /// <summary>
        /// 获取消息未读信息
        /// </summary>
        /// <returns></returns>
        int GetMessageNoReadCount();

        /// <summary>
        ///     订阅实时事件
        /// </summary>
        /// <returns></returns>
        bool SubscribeEvent();

        /// <summary>
        ///     取消订阅
        /// </summary>
        /// <returns></returns>
        bool CancelSubscribeEvent();

        /// <summary>
        /// 主动更新设备状态和GPS信号强度
        /// </summary>
        /// <returns></returns>
        void UpdateDeviceStatusInfo(Device dev);

        /// <summary>
        /// 添加到本地
        /// </summary>
        /// <returns></returns>
        bool AddModel<T>(T t) where T : BaseModel, new();

        /// <summary>
        /// 从本地查询
        /// </summary>
        /// <returns></returns>
        T GetModel<T>(string id) where T : BaseModel, new();

        /// <summary>
        /// 从本地查询
        /// </summary>
        /// <returns></returns>
        List<T> GetAll<T>() where T : BaseModel, new();

        /// <summary>
        /// 查询轨迹，很重量级的操作，建议异步调用。
        /// 某些场景， 需要触发热键操作，触发命令或者获取数据需要一定时间。  那么会直接返回NULL
        /// 用户可以通过监听数据已到达消息，获取返回的结果
        /// 
        /// </summary>
        /// <param name="device"></param>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <param name="pointDistance"></param>
        /// <param name="pointTimespan"></param>
        /// <returns></returns>
        bool QueryTrack(Device device, DateTime begin, DateTime end, double pointDistance, double pointTimespan, TrackQueryCallback callback);

        /// <summary>
        /// 下载轨迹数据为Excel文档
        /// </summary>
        /// <param name="device"></param>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        Task<Stream> QueryTrackDownload(Device device, DateTime begin, DateTime end);

        /// <summary>
        /// 查图片
        /// </summary>
        /// <returns></returns>
        bool QueryPic(string id, string channelList, DateTime begin, DateTime end, int fileType, int location, Action<object, TrackQueryCallbackEventType> action);
        /// <summary>
        /// 报警查询
        /// </summary>
        /// <param name="id"></param>
        /// <param name="channelList"></param>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <param name="fileType"></param>
        /// <param name="location"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        bool QueryFtpFiles(string id, string channelList, DateTime begin, DateTime end, int fileType, int location, Action<object, TrackQueryCallbackEventType> action);

        /// <summary>
        /// 下载图片
        /// </summary>
        /// <param name="path">url</param>
        /// <param name="deviceID"></param>
        /// <param name="fileSize"></param>
        /// <param name="fileType"></param>
        /// <returns></returns>
        string DownLoadImage(string path, string deviceID, string fileSize,string fileType);

        /// <summary>
        /// 处理报警
        /// </summary>
        /// <returns></returns>
        bool HandleAlarm(EventInfo alarm, AlarmHandling info);

        /// <summary>
        ///     设备控制
        /// </summary>
        /// <param name="dev"></param>
        /// <param name="cmd"></param>
        /// <returns></returns>
        bool DeviceControl(Device dev, DeviceControlCommand cmd, DeviceControlArgs args = null);

        /// <summary>
        /// 更改密码
        /// </summary>
        /// <param name="newPwd"></param>
        /// <returns></returns>
        bool ChangePassword(string newPwd);

        /// <summary>
        ///     查询设备在线状态 （用户重启监控客户端后， 监控端和服务器是长连接状态的，  需要通过查询方式确定从新获取设备在线和否）
        /// </summary>
        /// <param name="dev"></param>
        /// <param name="online"></param>
        /// <returns></returns>
        bool CheckDeviceOnline(Device dev , out bool online);

        /// <summary>
        /// 实时上行流量配置
        /// </summary>
        /// <param name="dev"></param>
        /// <param name="config"></param>
        /// <returns></returns>
        bool SetNetFlowConfig(Device dev, NetFlowStatisticsConfig config);

        /// <summary>
        /// 读取实时上行流量配置
        /// </summary>
        /// <param name="dev"></param>
        /// <returns></returns>
        NetFlowStatisticsConfig GetNetFlowConfig(Device dev);

        /// <summary>
        /// 获取实时上行流量状态
        /// 上行流量状态查询实现同步方式调用，因为 事件推送方式不可以频繁推送， 因此为了支持对列统计，在此处应实现为同步操作
        /// </summary>
        /// <param name="dev"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        bool GetNetFlowInfoSync(Device dev, Action<Device, NetFlowInfo> callback);

        /// <summary>
        ///     设备远程升级
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="dev"></param>
        /// <param name="fileFullName"></param>
        /// <param name="fromServer">默认时由服务器推送文件；或者是由设备主动获取</param>
        /// <returns></returns>
        bool DeviceUpdate(out int handle, Device dev, string fileFullName, bool fromServer);

        /// <summary>
        ///     文件传输
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="dev"></param>
        /// <param name="fileFullName"></param>
        /// <param name="fromServer">默认时由服务器推送文件；或者是由设备主动获取</param>
        /// <returns></returns>
        bool DeviceFileTransfer(out int handle, Device dev, string fileFullName, bool fromServer);

        /// <summary>
        /// 设置设备业务参数
        /// </summary>
        /// <param name="dev"></param>
        /// <param name="config">参数 ---这个参数有自己的类型来区分配置参数集合，该类型中包含这这个类型的编码信息</param>
        /// <param name="callback"></param>
        /// <returns></returns>
        bool SetDeviceConfig(Device dev, IConfig config,Action<Device,IConfig> callback=null);

        /// <summary>
        /// 获取设备业务参数
        /// </summary>
        /// <param name="dev"></param>
        /// <param name="catalog"></param>
        /// <param name="callback">回调不处理参数内容，只负责把参数数据交给设置、读取参数的代码处理</param>
        /// <returns></returns>
        bool GetDeviceConfigAsync(Device dev, ConfigCatalog catalog, Action<Device, IConfig> callback);

        /// <summary>
        /// 设置日关设备事件过滤
        /// </summary>
        /// <param name="events"></param>
        void SetEventsIgnore(IEnumerable<DeviceEventFilterItem> events);

        /// <summary>
        /// 最终接收到的事件从此处过滤一遍
        /// </summary>
        /// <param name="devices"></param>
        void SetDevicesEventBlock(IEnumerable<string> devices);

        //MapKey
        bool DownLoadLogo(string ipaddress, int port);
        /// <summary>
        /// Takes the server address and port as arguments rather than reading the Address and Port
        /// properties, so it can be called against a given host whether or not Login has set those
        /// properties. The bool result only says whether the call succeeded; the key itself is not
        /// returned here.
        /// </summary>
        bool GetMapKey(string ipaddress, int port);

        //围栏
        bool AddOrUpdateFence(string areaType, string areaName, DateTime beginTime, DateTime endTime, string description, string areaInfo);
        /// <summary>
        /// Returns nothing, so the caller cannot read the fences from this call's result. The
        /// paging arguments default to -1 when left out. The language is passed as a plain string
        /// in the "zh_CN" form, not as the Cultures enum used by the URL getters, so a caller
        /// holding a Cultures value must convert it to this string form before calling.
        /// </summary>
        void FindFence(int pageNum = -1, int pageCount = -1, string lang = "zh_CN");

        //获取报警颜色配置
        Dictionary<string, string> GetAlarmColorConfig();

        //修改密码
        bool UpdatePwd(string old, string pwd1, string pwd2);

        /// <summary>
        /// 获取设备定位列表
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="beginDate"></param>
        /// <param name="EndDateTime"></param>
        /// <returns></returns>
        List<DataListItem> GetLocationList(string deviceId, DateTime beginDate, DateTime EndDateTime);

        //更新KeyValue
        void SetKeyValue(string value,int i);
        /// <summary>
        /// Gives only a pass or fail answer. GetServerVersion, by contrast, returns the
        /// ServerVersions value itself, so use that method when the caller needs to branch on which
        /// server version it is talking to.
        /// </summary>
        bool ServerVersionCheck();

        /// <summary>
        /// 获取MapKey
        /// </summary>
        /// <returns></returns>
        List<WELTEVIA.Model.Dto.DefaultMapDto.ListItem> getSeletctMapKey();

        /// <summary>
        /// 获取缺省视角点位和缩放因子
        /// </summary>
        /// <returns></returns>
        double[] GetMapDefaultLocaltion();

        /// <summary>
        /// 获取用户自定义报警
        /// </summary>
        /// <returns></returns>
        Dictionary<int, string> GetCustomAlarm();

        /// <summary>
        /// 主动获取视频端地址
        /// </summary>
        List<Server> _servers { get; set; }

        /// <summary>
        /// 油量传感器
        /// </summary>
        /// <returns></returns>
        List<ListItem> GetOilSensor();
    }
}
