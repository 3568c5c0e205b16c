/*
 * Holds the connection and caching state for a device data service that implements IDataServer and
 * IHeartBeat for the NORRIDOR provider. The attributes register it as a shared MEF part, so a
 * container gives every importer the same instance and these fields are shared across them. Three
 * AutoResetEvent fields cover login, device-list download and vehicle-status retrieval; each
 * release lets one waiting thread through and then resets on its own. Callback delegates are kept
 * in fields, and in-flight uploads, configuration queries, track queries and net-flow tasks are
 * kept in dictionaries keyed by integer handles.
 */
namespace Platform.NORRIDOR
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Threading;
    using Platform.NORRIDOR.SDKImport;
    using Prism.Events;
    using WELTEVIA.DataCore.Alarm;
    using WELTEVIA.DataCore.Services;
    using WELTEVIA.Fenrolia;
    using WELTEVIA.Model;
    using VSBase;
    using Log = VSBase.Log;
    using WELTEVIA.FilePlayer;

    /// <summary>
    /// 设备数据服务
    /// </summary>
    [DataServerProvider(Provider = DeviceBrands.NORRIDOR, Version = DeviceVersions.NORRIDOR)]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal partial class DataService : IDataServer, IHeartBeat
    {
        #region fields
        /// <summary>
        /// Prism's event aggregator for publishing and subscribing to events between components
        /// that do not reference each other; it is never assigned here, so it stays null until set
        /// elsewhere in the partial class.
        /// </summary>
        private IEventAggregator _eventAggregator;
        private HiPerfTimer _hpTimer;

        /// <summary>
        /// 等待登录结果
        /// </summary>
        private AutoResetEvent _logInWaiter;
        /// <summary>
        /// 等待获取设备列表
        /// </summary>
        private AutoResetEvent _getDevListWaiter;
        /// <summary>
        /// 等待获取车辆状态
        /// </summary>
        private AutoResetEvent _getVehicleStatusWaiter;

        /// <summary>
        /// 存储车辆最后一次的状态信息
        /// </summary>
        List<GPSVehicleState_S> _vehicleStatusList;

        /// <summary>
        /// 设备列表
        /// </summary>
        private List<GPSDevInfo_S> _devs;
        /// <summary>
        /// 设备对应的车辆ID
        /// </summary>
        private List<GPSVehiDevRelation_S> _devRelations;
        /// <summary>
        /// 设备群组
        /// </summary>
        private List<GPSDEVGroup_S> _devGroups;
        /// <summary>
        /// 登录结果
        /// </summary>
        private LoginErrorCode _loginRs;

        #region 回调
        // 下载设备列表回调
        private FUNDownDevCBEx _downDevListCallback1;
        // 报警回调
        private FUNAlarmInfoCB _alarmEventCallback;
        // 车辆状态变更回调
        private FUNVehiStatusCB _vehicleStatusCallback;
        // 车辆轨迹回调
        private FUNVehiRunningCB _liveGPSCallback;
        // 车辆轨迹回调(6.6 新增)
        private FUNVehiTrackMsgCB _vehicleTrackMsgCallback;
        // 轨迹回放回调
        private FUNVehiTrackDataCB _vehicleTrackDataCallback;
        //轨迹数量回调
        private FUNTrackCountCB _vehicleTrackCountCallback;
        // 获取最近状态回调
        private FUNDownStatusCB _getVehicelStatusCallback;
        // 车辆详细信息(command response)
        private FUNMCMsgCB _getVehicleInfoCallback;
        // 设备更新回调
        private FUNMsgCB2 _devUpdateCallback;
        // 设备配置回调
        private FUNDataCB _devConfigCallback;
        // 设备配置命令回调
        private FUNMsgCB2 _devConfigMsgCallback;
        // 设备配置命令透明传输回调
        private FUNMCMsgCB _devConfigTransparentMsgCallback;
        // 设置命令回调
        private FUNMsgCB2 _devConfigSetCallback;
        // 更新文件回调
        private FUNMsgCB2 _fileUploadCallback;
        // 更新文件与平台交互回调
        private FUNMsgCB2 _upgrateFileUploadMsgCallback;
        // 更新文件与设备端交互回调
        private FUNMsgCB2 _upgrateFileSerToDevMsgCallback;
        // 配置文件上传回调
        private FUNMsgCB2 _setDevCfgFileCallback;
        // 登录回调
        private FUNLoginMsgCB _fUNLoginMsgCB;
        // 报警处理回调
        private FUNMCMsgCB _alarmHandleCallback;
        // 流量参数设置回调
        private FUNMCMsgCB _netFlowSetCallback;
        #endregion

        /// <summary>
        /// 是否成功获取设备
        /// </summary>
        private bool _isGetDeviceDataSuccess;
        /// <summary>
        /// 是否已经加载设备
        /// </summary>
        private bool _hadLoadDevices;
        /// <summary>
        /// 报警事件订阅句柄
        /// </summary>
        int _subEventHandle = 0;
        /// <summary>
        /// 车辆状态订阅句柄
        /// </summary>
        int _subscribeVehicleStatusHandle = 0;
        /// <summary>
        /// 实时GPS订阅句柄
        /// </summary>
        int _subLiveGPSHandle = 0;

        /// <summary>
        /// 忽略的报警类型
        /// </summary>
        private List<DeviceEventFilterItem> _eventsIgnore = null;

        /// <summary>
        /// 系统参数设置Buffer
        /// </summary>
        private Dictionary<int, byte[]> _devConfigBuffer = null;

        /// <summary>
        /// 系统参数设置Datalen
        /// </summary>
        private Dictionary<int, int> _devConfigDataLen = null;

        /// <summary>
        /// 当前通过平台升级的设备任务，key: setDevCfgFileCallbackhandle
        /// </summary>
        private Dictionary<int, UploadFileTask> _uploadFileToServerTasks = null;

        /// <summary>
        /// 通过平台升级的设备，key: 回调返回的通行句柄
        /// </summary>
        private Dictionary<int, WELTEVIA.Model.Device> _devUpgrateHandles = null;

        /// <summary>
        /// 正在查询的设备配置文件，key: handle
        /// </summary>
        private Dictionary<int, GetDeviceConfigTask> _devConfigGetTasks = null;//配置文件任务状态，queryHandle

        /// <summary>
        /// 正在查询的设备配置文件，key: handle
        /// </summary>
        private Dictionary<int, GetDeviceConfigTaskNORRIDOR> _devConfigGetTasksNORRIDOR = null;

        /// <summary>
        /// 获取到的车组信息
        /// </summary>
        private List<WELTEVIA.Model.Fleet> _fleets;

        /// <summary>
        /// Lists of WELTEVIA.Model objects, kept apart from the SDK-struct lists _devs,
        /// _devRelations and _devGroups. Code that changes one set may need to keep the other
        /// consistent, because both describe the same devices in different types.
        /// </summary>
        private List<WELTEVIA.Model.Device> _devices;
        private List<WELTEVIA.Model.Vehicle> _vehicles;
        private List<WELTEVIA.Model.Company> _companys;

        /// <summary>
        /// History-track query tasks keyed by an int handle, the same pattern as the upload and
        /// config dictionaries; it starts as null and holds nothing until it is assigned.
        /// </summary>
        private Dictionary<int, GPSTrackQueryTask> _gpsQueryTasks = null;//历史轨迹查询任务
        //屏蔽的设备

        private List<string> _devicesBlockEvent;
        /// <summary>
        /// 常规数据
        /// </summary>
        private Dictionary<int, NetflowInfoHandle> _netFlowTasks = null;

        /// <summary>
        /// Connection port with a literal starting value; the field is not readonly, so it can be
        /// reassigned before it is used.
        /// </summary>
        private int _port = 9600;//端口
        /// <summary>
        /// User name with a literal starting value; not readonly, so it can be replaced before it
        /// is used.
        /// </summary>
        private string _user = "admin";//用户名
        /// <summary>
        /// Password with a literal starting value; not readonly, so it can be replaced before it is
        /// used.
        /// </summary>
        private string _password = "admin";//密码
        #endregion
    }
}
