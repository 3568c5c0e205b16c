/*
 * Defines the data shapes that pass between this program, a native SDK and a platform's HTTP and
 * WebSocket services. The SDKImport part holds native error codes, server and network enums, a
 * marshalling struct and two callback delegates whose signatures must match what the native side
 * calls. The Models part is almost entirely plain classes whose public fields mirror JSON keys,
 * grouped into response envelopes (status, msg, data), paged lists, permissions, device and fleet
 * records, and WebSocket messages tagged by an action code string. The only behaviour is one
 * computed property that parses a JSON string held in a field. Renaming a field changes the JSON
 * key it binds to.
 */
using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Newtonsoft.Json;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Security.Cryptography;

namespace Platform.HW {
    namespace SDKImport {
        /// <summary>
        /// Only success is zero. The rest start at 0x00012001 and count up implicitly, so
        /// e_error_code_invalid_parameter is 0x00012002 and e_error_code_not_exist_session_id is
        /// 0x00012005. The last two are pinned explicitly, so inserting a member in the implicit
        /// run shifts every later implicit value.
        /// </summary>
        internal enum ErrorCode {
            e_error_code_succeed = 0x0000,
            e_error_code_initialize_not_execute = 0x00012001,
            e_error_code_invalid_parameter,
            e_error_code_unconnect_host,
            e_error_code_exist_same_session_id,
            e_error_code_not_exist_session_id,
            e_error_code_unsupport = 0x00012ffe,
            e_error_code_unknow = 0x00012fff,
        };
        /// <summary>
        /// Success is pinned at 10000 and every later member counts up by one; the blank lines
        /// don't break the run. So UserOrPwdErr is 10001, DevNotExists 10006, TokenErr 10023 and
        /// AudioCHNumAndNameNotMatch 10034. Inserting or reordering a member renumbers everything
        /// after it, which would misread codes coming from the service.
        /// </summary>
        internal enum ErrorCodeData {
            Success = 10000,
        
            UserOrPwdErr,
            ValidCodeErr,
            ServerErr,
            UnLogined,
            ParamErr,

            DevNotExists,
            OperationFailed,
            VehicleNotExists,
            FleetNotExists,
            DriverNotExists,
            RoleNotExists,
            AccountNotExists,
            ServerNotExists,
            RegionNotExists,
            RegionDevNotExists,
            AccountExists,
            AccountDisable,
            NoPower,

            AutoDownloadPlanNotExists,
            AlarmAutoDownloadPlanNotExists,
            AlarmAutoDownloadFileInfoNotExists,
            VideoAutoDownloadFileInfoNotExists,

            TokenErr,
            RecordNotExists,
            NoData,
            InvalidParam,
            OldPwdErr,
            UpdateServerConfigFaild,
            DeviceExisted,
            TalkChannelOver,
            OutputChannelOver,
            InputChannelOver,
            AudioChannelOver,
            AudioCHNumAndNameNotMatch
        }

        /// <summary>
        /// Values are pinned 1 through 6. IDServerInfo.servertype is declared int rather than this
        /// enum, so comparing needs a cast. Any int casts without error, even one outside 1–6.
        /// </summary>
        public enum ServerType {
            Manager = 1,
            Gateway = 2,
            Store = 3,
            Media = 4,
            DownLoad = 5,
            FileServer = 6
        }
        /// <summary>
        /// Offline is the only negative value. G2 is pinned at 3 and the rest count up from there,
        /// so G3 is 4, G4 5, G5 6, WifiG 7 and CableG 8.
        /// </summary>
        public enum DevNetType {
            Offline = -1,
            None = 0,
            Cable = 1,
            Wifi = 2,
            G2 = 3,
            G3,
            G4,
            G5,
            WifiG,
            CableG
        }
        /// <summary>
        /// It is passed to native code, so its field order and types form the layout the native
        /// side reads. C# structs default to sequential layout, so reordering, adding or retyping a
        /// field changes the memory layout. The delegate fields are marshalled as function
        /// pointers. The delegate instances must stay referenced on the managed side for as long as
        /// native code may call them, or the garbage collector can reclaim them.
        /// </summary>
        internal struct s_work_parameter {
            public int _size;
            /// <summary>
            /// An IntPtr is not tracked by the garbage collector, so whatever memory it addresses
            /// must be allocated and freed separately from this struct.
            /// </summary>
            public IntPtr _xmlStreamData;
            public callback_common_respond callbackCommon;
            /// <summary>
            /// The C# long type is 64 bits on every platform. Each callback has its own pair of
            /// userdata fields, declared next to it.
            /// </summary>
            public long _commonRespondUserdata1;
            public long _commonRespondUserdata2;
            public callback_media_data callbackMediaData;
            public long _mediaDataUserdata1;
            public long _mediaDataUserdata2;
        }
        /// <summary>
        /// Both strings are marshalled as null-terminated ANSI strings on each call from native
        /// code. The length arrives as a separate int rather than being measured from the string.
        /// </summary>
        internal delegate void callback_common_respond(
           [MarshalAs(UnmanagedType.LPStr)]string _sessionID, [MarshalAs(UnmanagedType.LPStr)]string _jsonData, int _jsonLength, long userdata1, long userdata2);

        /// <summary>
        /// The parameters give a session, a data type, a channel, a 64-bit timestamp and a buffer
        /// with its length, plus two userdata longs. The buffer parameter is declared as an LPStr
        /// string like the session ID.
        /// </summary>
        internal delegate void callback_media_data(
            [MarshalAs(UnmanagedType.LPStr)]string _sessionID, int _dataType, int _channel, long _timestamp, [MarshalAs(UnmanagedType.LPStr)] string _dataBuffer, int _dataLength, long userdata1, long userdata2);
    }

    namespace Models {
        //获取WIFI信息Wifi.GetWifiInfo
        public class dp_wifi : M_DPBase {
            /// <summary>
            /// Every setting is held as a string, including isOpen and Dhcp, so the values are
            /// compared as text rather than parsed as flags or numbers.
            /// </summary>
            public string isOpen;
            public string EncSw;
            public string AuthMode;
            public string Encrypt;
            public string Purpose;
            public string Dhcp;
            public string SSID;
            public string Pwd;
            public string IpAddr;
            public string SubNet;
            public string GateWay;
        }

        //文件播放
        public class TaiDLT_setting {
            /// <summary>
            /// Starting from an empty string means an untouched instance serializes this member as
            /// "" rather than null.
            /// </summary>
            public string TaiDLT = "";
        }

        //ID基类
        [Serializable]
        public class IDBase {
            public int status;//不为0为失败
            /// <summary>
            /// Every envelope type below derives from IDBase and adds only its own data member, so
            /// status and msg are read the same way for every response.
            /// </summary>
            public string msg;
        }
        //登录返回
        [Serializable]
        public class IDLoginResult : IDBase {
            /// <summary>
            /// A missing "data" key leaves this null after deserialization, so callers should check
            /// status before reading data.
            /// </summary>
            public IDLoginResultData data;
        }
        [Serializable]
        public class IDLoginResultData {
            /// <summary>
            /// The username, pid and token members match by name the members of WSRQLoginData, the
            /// payload of the WebSocket login message.
            /// </summary>
            public string guid;
            public string username;
            public string password;
            public string creator;
            public string createtime;
            public string modifytime;
            public string roleid;
            public string isenable;
            public string configinfo;
            public string basicsinfo;
            public string rolename;
            /// <summary>
            /// The permission arrives as one raw string. IDPermission below is a typed shape for
            /// permissions, and nothing in these classes converts between the two.
            /// </summary>
            public string permission;
            public string pid;
            public string token;
            public string logo;
        }

        //用户权限
        [Serializable]
        public class IDPermission {
            /// <summary>
            /// 地图与车辆位置权限
            /// </summary>
            public string location;
            /// <summary>
            /// 实时预览权限
            /// </summary>
            public string realtimevideo;
            /// <summary>
            /// 历史轨迹查询
            /// </summary>
            public string track;

            /// <summary>
            /// 历史回放、文件下载权限
            /// </summary>
            public string playback;

            /// <summary>
            /// 报表统计权限
            /// </summary>
            public IDPermissionReport report;

            /// <summary>
            /// 信息管理权限
            /// </summary>
            public IDPermissionInformationManagement informationManagement;

            /// <summary>
            /// 系统权限
            /// </summary>
            public IDPermissionOther other;

            /// <summary>
            /// 数据看板权限
            /// </summary>
            public IDPermissionBoard board;
        }
        /// <summary>
        /// Each report permission is a separate string flag and is read independently of the
        /// others.
        /// </summary>
        [Serializable]
        public class IDPermissionReport {
            /// <summary>
            /// 上下线权限
            /// </summary>
            public string onofflineReport;
            /// <summary>
            /// 里程权限
            /// </summary>
            public string mileageReport;
            /// <summary>
            /// 报警权限
            /// </summary>
            public string alarmReport;
        }
        /// <summary>
        /// Each area gets its own subclass of IDDataEidtPermission, so every one carries the same
        /// four add/delete/query/update ints.
        /// </summary>
        [Serializable]
        public class IDPermissionInformationManagement {
            /// <summary>
            /// 车辆管理
            /// </summary>
            public IDPermissionInformationManagement_Vehicle vehicleManagement;
            /// <summary>
            /// 车队管理
            /// </summary>
            public IDPermissionInformationManagement_Fleet fleetManagement;
            /// <summary>
            /// 驾驶员管理
            /// </summary>
            public IDPermissionInformationManagement_Driver driverManagement;
            /// <summary>
            /// 用户管理
            /// </summary>
            public IDPermissionInformationManagement_User userManagement;
            /// <summary>
            /// 角色管理
            /// </summary>
            public IDPermissionInformationManagement_Role roleManagement;
            /// <summary>
            /// 服务器管理
            /// </summary>
            public IDPermissionInformationManagement_Server serverManagement;

            /// <summary>
            /// Unlike its siblings, this member carries no summary. It uses the same four-int
            /// permission shape as the others.
            /// </summary>
            public IDPermissionInformationManagement_AutoDownloadPlan autoDownloadManagement;
        }

        /// <summary>
        /// The four operations are ints, not bools. Their values are stored as they arrive, and
        /// their meaning is set by the service.
        /// </summary>
        [Serializable]
        public class IDDataEidtPermission {
            /// <summary>
            /// 添加
            /// </summary>
            public int add;

            /// <summary>
            /// 删除
            /// </summary>
            public int delete;

            /// <summary>
            /// 查询
            /// </summary>
            public int query;

            /// <summary>
            /// 修改
            /// </summary>
            public int update;
        }

        #region 信息管理权限

        /// <summary>
        /// These subclasses add no members. They exist so each management area has its own type
        /// while sharing the four operation fields.
        /// </summary>
        [Serializable]
        public class IDPermissionInformationManagement_Vehicle : IDDataEidtPermission {
        }
        [Serializable]
        public class IDPermissionInformationManagement_Fleet : IDDataEidtPermission {
        }
        [Serializable]
        public class IDPermissionInformationManagement_Driver : IDDataEidtPermission {
        }
        [Serializable]
        public class IDPermissionInformationManagement_User : IDDataEidtPermission {
        }
        [Serializable]
        public class IDPermissionInformationManagement_Role : IDDataEidtPermission {
        }
        [Serializable]
        public class IDPermissionInformationManagement_Server : IDDataEidtPermission {
        }
        [Serializable]
        public class IDPermissionInformationManagement_AutoDownloadPlan : IDDataEidtPermission {
        }
        #endregion

        /// <summary>
        /// Both flags are strings, like the report flags, not the ints used for data-edit
        /// permissions.
        /// </summary>
        [Serializable]
        public class IDPermissionOther {
            /// <summary>
            /// 登录
            /// </summary>
            public string login;

            /// <summary>
            /// 密码修改
            /// </summary>
            public string changePassword;
        }

        /// <summary>
        /// Each dashboard permission is a separate string flag.
        /// </summary>
        [Serializable]
        public class IDPermissionBoard {
            /// <summary>
            /// 用户看报
            /// </summary>
            public string userBoard;

            /// <summary>
            /// 设备看板
            /// </summary>
            public string deviceBoard;

            /// <summary>
            /// 车队看板
            /// </summary>
            public string fleetBoard;

            /// <summary>
            /// 报警看板
            /// </summary>
            public string alarmBoard;
        }

        //查询专用
        public class IDListData {
            /// <summary>
            /// These paging counters are plain ints filled from the response. Nothing here checks
            /// that they agree with each other or with the number of items in dataList.
            /// </summary>
            public int totalCount;
            public int pageCount;
            public int fromCount;
            public int toCount;
            public int totalNum;
            public int pageNum;
        }

        public class IDBaseList : IDBase {
            /// <summary>
            /// This envelope carries only the paging counters and no list. The typed list envelopes
            /// below derive their data classes from IDListData instead.
            /// </summary>
            public IDListData data;
        }

        //设备列表
        [Serializable]
        public class IDDeviceList : IDBase {
            public IDDeviceListData data;
        }
        [Serializable]
        public class IDDeviceListData : IDListData {
            /// <summary>
            /// The list sits beside the inherited paging counters. It stays null if the response
            /// has no dataList key.
            /// </summary>
            public List<IDDeviceInfo> dataList;
        }

        //设备信息
        public class extra {
            /// <summary>
            /// The same shape is reused by WSDeviceOnlineOffline_payload.extra.
            /// </summary>
            public string fw { get; set; }
        }

        /// <summary>
        /// This is the target type for IDDeviceInfo.sharedobj1. Its property names match the keys
        /// in the sharedobj sample, including the nested extra object.
        /// </summary>
        public class Shared {
            public string appVersion { get; set; }
            public string deviceType { get; set; }
            public extra extra { get; set; }

        }
        [Serializable]
        public class IDDeviceInfo {
            public string guid;
            public string deviceno;
            public string ioName;
            public string devicename;
            public string devicetype;
            public string channelname;
            public string sim;
            public string streamserverid;
            public string storageserverid;
            public string gatewayserverid;
            public string wifidlserverid;
            public string fileserverid;
            public string fleetid;
            public string driverid;
            public string engineno;
            public string chassisno;
            public string plateno;
            public string identiyno;
            public string vehicletype;
            public string isshared;
            public string oilSensorGuid;
            /// <summary>
            /// This holds JSON text as a plain string, not a nested object. Use sharedobj1 for the
            /// parsed form.
            /// </summary>
            public string sharedobj;     //sharedobj: '{"appVersion":"v1.0.0","deviceType":"HiSilicon Hi3516CV300","extra":{"fw":"v4.0.2 build20180611"}}
            public string remarks;
            public string createtime;
            public string modifytime;

            public string streamservername;
            public string storageservername;
            public string gatewayservername;
            public string fleetname;
            public string drivername;

            public string imei;
            public string imsi;
            public string phone;

            #region 分享状态与服务器的映像关系
            public string deviceguid;
            public int videoencodernumber;
            public int speakernumber;
            public int inputnumber;
            public int outputnumber;
            public int accessmode;
            public string addressinternet;
            public double longitude;
            public double latitude;
            public double altitude;
            public string dtu;
            /// <summary>
            /// The four traffic values are doubles. The sample values in the trailing comments,
            /// such as 5368709120 and 214748364800, exceed int's maximum of 2147483647.
            /// </summary>
            public double flowLimitDay;    //day_limited":5368709120		
            public double dayUsed;         //day_used":5368709120
            public double flowLimitMonth;  //month_limited":214748364800}
            public double monthUsed;       //month_used
            #endregion
            public string icon;

            /// <summary>
            /// The getter parses sharedobj again on each read and returns a new Shared instance
            /// each time, so changes to the returned object are not written back. With the sample
            /// in the sharedobj comment, appVersion becomes "v1.0.0" and extra.fw becomes "v4.0.2
            /// build20180611". Null, empty or whitespace text returns null. Malformed JSON throws
            /// from Newtonsoft. Because it is a public readable property, Newtonsoft also writes it
            /// when serializing an IDDeviceInfo, but it is never filled when reading one.
            /// </summary>
            public Shared sharedobj1 {
                get {
                    if (!string.IsNullOrWhiteSpace(sharedobj)) {
                        return JsonConvert.DeserializeObject<Shared>(sharedobj);
                    }

                    return null;
                }
            }

            /// <summary>
            /// This is a property rather than a field like most members. Newtonsoft binds both the
            /// same way.
            /// </summary>
            public string voiceFilePath { get; set; } //语音对讲文件
        }

        //车队列表
        [Serializable]
        public class IDFleetList : IDBase {
            /// <summary>
            /// This follows the same envelope pattern as the device list: status and msg come from
            /// IDBase, and paging comes from IDListData in the data member.
            /// </summary>
            public IDFleetListData data;
        }
        [Serializable]
        public class IDFleetListData : IDListData {
            public List<IDFleetInfo> dataList;
        }

        //车队信息
        [Serializable]
        public class IDFleetInfo {
            /// <summary>
            /// Like the device records, fleet records use guid as their string identifier, with
            /// timestamps kept as strings.
            /// </summary>
            public string guid;
            public string fleetname;
            public string parentid;
            public string contacts;
            public string tel;
            public string email;
            public string createtime;
            public string modifytime;
            public string parentfleetname;

        }

        //服务器列表
        [Serializable]
        public class IDServerList : IDBase {
            /// <summary>
            /// This uses the same envelope and paging layout as the device and fleet lists.
            /// </summary>
            public IDServerListData data;
        }
        [Serializable]
        public class IDServerListData : IDListData {
            public List<IDServerInfo> dataList;
        }

        //服务器信息
        [Serializable]
        public class IDServerInfo {
            public string guid;
            public string servername;
            /// <summary>
            /// This is the only numeric member of the record. Compare it against ServerType values
            /// after a cast.
            /// </summary>
            public int servertype;
            public string addressinternet;
            public string addressintranet;
            public string addresswifi;
            public string createtime;
            public string modifytime;
            public string other;
            /// <summary>
            /// This is an auto-property among plain fields. Serialization treats both kinds alike.
            /// </summary>
            public string nodeGuid { get; set; }
        }

        [Serializable]
        public class IDMapKeyResult : IDBase {
            public IDMapKeyResultDate data;
        }

        /// <summary>
        /// Each map provider has its own key array. A provider missing from the response leaves its
        /// array null rather than empty.
        /// </summary>
        public class IDMapKeyResultDate {
            public string[] baiduMapKey { get; set; }
            public string[] openstreetMapKey { get; set; }
            public string[] googleMapKey { get; set; }
        }

        //录像文件和图片
        [Serializable]
        public class IDPicResult : IDBase {
            /// <summary>
            /// Unlike the list envelopes, data here wraps a files list without any paging counters.
            /// </summary>
            public IDPicResultFiles data;
        }
        public class IDPicResultFiles {
            public List<IDPicResultData> files;
        }
        public class IDPicResultData {
            public string deviceID;
            public string channel;
            public string duration;
            public string size;
            public string type;
            /// <summary>
            /// start and stop are DateTime, unlike the string timestamps elsewhere. Newtonsoft must
            /// parse them from the JSON text, and text it cannot read as a date makes
            /// deserialization throw.
            /// </summary>
            public DateTime start;
            public DateTime stop;
            public string path;
            public string alarmType;
            public string alarmTypeDecode;
            public string downUrl;
        }

        //历史轨迹
        [Serializable]
        public class IDGPSTrackResult : IDBase {
            /// <summary>
            /// data is a bare list rather than a wrapper with paging, so the whole track comes in
            /// one response.
            /// </summary>
            public List<IDGPSTrackResultData> data;
        }
        /// <summary>
        /// Each point can carry location, mileage and alarm sub-objects. Any key absent from a
        /// point leaves that member null.
        /// </summary>
        public class IDGPSTrackResultData {
            public string type;
            public string deviceID;
            public IDGPSTrackResultDataLocation location;
            public IDGPSTrackResultDataMileage mileage;
            public IDGPSTrackResultDataAlarm alarm;
        }
        public class IDGPSTrackResultDataAlarm {
            public string guid { get; set; }
            public string deviceguid { get; set; }
            public string deviceno { get; set; }
            public string alarmtype { get; set; }
            public string alarmvalue { get; set; }
            public string createtime { get; set; }
            public string alarmGps { get; set; }
            public string speed { get; set; }
            public string takeuptime { get; set; }
            /// <summary>
            /// alarmState and isLater are the only int members. Every other alarm value, including
            /// speed and times, stays a string.
            /// </summary>
            public int alarmState { get; set; }
            public string drivername { get; set; }
            public string reportTime { get; set; }
            public int isLater { get; set; }
            public string takeupUser { get; set; }
            public string takeupMemo { get; set; }
        }

        /// <summary>
        /// Coordinates here are strings, whereas IDDeviceInfo holds longitude and latitude as
        /// doubles. Converting between the two needs explicit parsing.
        /// </summary>
        public class IDGPSTrackResultDataLocation {

            public string satellites;
            public string direct;
            public string speed;
            public string altitude;
            public string longitude;
            public string latitude;
            public string precision;
            public string dtu;
            public string mode;
            public string alarmType;
            public string alarmValue;
        }

        public class IDGPSTrackResultDataMileage {
            public string todayDay;
            public string total;
        }

        //webscoket base
        [Serializable]
        public class WSAction {
            /// <summary>
            /// It holds only the action code. Since Newtonsoft ignores unknown JSON members by
            /// default, any WebSocket message can be read into it to get its code.
            /// </summary>
            public string action;
        }

        //webscoket 登录
        public class WSRQLogin {
            /// <summary>
            /// The default "80000" equals WSMsgType.Connect, so a new instance is already tagged as
            /// the connect message.
            /// </summary>
            public string action = "80000";
            public WSRQLoginData payload;
        }

        public class WSRQLoginData {
            public string username;
            public string pid;
            /// <summary>
            /// The token defaults to an empty string, so it is sent as "" rather than null when
            /// left unset.
            /// </summary>
            public string token = "";
        }

        public class WSLoginRs {
            public string action;
            public WSLoginRsData payload;
        }

        public class WSLoginRsData {
            public string result;
            public string msg;
        }

        //请求设备状态
        public class WSRQtDevStatus {
            /// <summary>
            /// The default "80001" equals WSMsgType.RequestDevStatus, and the payload defaults to
            /// an empty string.
            /// </summary>
            public string action = "80001";
            public string payload = "";
        }

        /// <summary>
        /// Same action code with a typed payload. The generic and non-generic forms are distinct
        /// types, so both names can coexist.
        /// </summary>
        public class WSRQtDevStatus<T> {
            public string action = "80001";
            public T payload;
        }

        //心跳包
        public class WSRQtDevheartbeat {
            /// <summary>
            /// Unlike the other outgoing messages, it has no action member, only the username.
            /// </summary>
            public string username = "";
        }

        //设备状态返回
        public class WSDevStatus {
            /// <summary>
            /// Matches the message shape for WSMsgType.DevStatus. payload holds the per-device
            /// snapshot.
            /// </summary>
            public string action;
            public WSDevStatusData payload;
        }

        public class WSDevStatusData {
            public string deviceID;
            public DevStatus_location location;
            public DevStatus_alarm alarm;
            public DevStatus_module module;
            public DevStatus_mileage mileage;
            /// <summary>
            /// The basic and mobile members reuse the alarm-event classes, so both message kinds
            /// share those shapes.
            /// </summary>
            public WSAlarmEvent_basic basic;
            public WSAlarmEvent_mobile mobile;
            public DevStatus_fuel fuel;
            public Driver driver;
            /// <summary>
            /// Storage entries use DevStatus_storage, which has a name member. The alarm event's
            /// WSAlarmEvent_storage does not.
            /// </summary>
            public List<DevStatus_storage> storage { get; set; }
        }
        public class Driver {
            public string id;
            public string name;
        }

        public class DevStatus_fuel {
            /// <summary>
            /// cost and free are doubles here, while WSAlarmEvent_fuel.cost is a string. The same
            /// reading is typed differently in the two messages.
            /// </summary>
            public double cost;
            public double free;
        }

        public class DevStatus_location {
            public string mode;
            public string dtu;
            public string direct;
            public string satellites;
            public string speed;
            public string altitude;
            public string precision;
            public string longitude;
            public string latitude;
        }

        /// <summary>
        /// It has the same seven string members as WSAlarmEvent_alarm but is a separate type, so
        /// the two cannot be assigned to each other.
        /// </summary>
        public class DevStatus_alarm {
            public string videoLost;
            public string motionDection;
            public string videoMask;
            public string input;
            public string overSpeed;
            public string lowSpeed;
            public string urgency;
        }

        public class DevStatus_mileage {
            public string todayDay;
            public string total;
        }

        public class DevStatus_module {
            public string mobile;
            public string location;
            public string wifi;
            public string gsensor;
            public string record;
        }
        public class DevStatus_storage {
            public string name {get;set;}
            public string index { get; set; }
            public string status { get; set; }
            public string total { get; set; }
            public string free { get; set; }
        }

        //报警事件
        public class WSAlarmEvent {
            public string action;
            public WSAlarmEventData payload;
        }

        /// <summary>
        /// eventType is a string. EventTypeHW gives named values, and converting needs parsing the
        /// text as an int and then casting.
        /// </summary>
        public class WSAlarmEventData {
            public string eventType;
            public string deviceID;
            public string alarmID;
            public DevStatus_location location;
            public WSAlarmEvent_gsensor gsensor;
            public WSAlarmEvent_basic basic;
            public WSAlarmEvent_module module;
            public WSAlarmEvent_fuel fuel;
            public WSAlarmEvent_mobile mobile;
            public WSAlarmEvent_wifi wifi;
            public List<WSAlarmEvent_storage> storage;
            public WSAlarmEvent_alarm alarm;
            public WSAlarmEvent_temp temp;
            public WSAlarmEvent_mileage mileage;
            /// <summary>
            /// This nested member is named payload inside the outer message's payload, so the JSON
            /// holds payload.payload.
            /// </summary>
            public WSAlarmEvent_payload payload;
            public WSAlarmEvent_linkage linkage;
        }

        /// <summary>
        /// Each member's value equals the number in its name, 0 through 6.
        /// </summary>
        public enum Linkage {
            bit0,
            bit1,
            bit2,
            bit3,
            bit4,
            bit5,
            bit6
        }

        /// <summary>
        /// Both parts are auto-properties. Their inner values are strings, including openVideoChs
        /// and channels.
        /// </summary>
        public class WSAlarmEvent_linkage {
            public WSAlarmEvent_linkage_client client { get; set; }
            public WSAlarmEvent_linkage_down down { get; set; }
        }
        public class WSAlarmEvent_linkage_client {
            public string lockMap { get; set; }
            public string openSound { get; set; }
            public string openVideoChs { get; set; }
        }
        public class WSAlarmEvent_linkage_down {
            public string channels { get; set; }
        }
        /// <summary>
        /// Axis readings and flags are all strings.
        /// </summary>
        public class WSAlarmEvent_gsensor {
            public string x;
            public string y;
            public string z;
            public string tilt;
            public string hit;
        }

        public class WSAlarmEvent_basic {
            public string key;
            public string brake;
            public string left;
            public string right;
            public string forword;
        }

        public class WSAlarmEvent_module {
            public string mobile;
            public string location;
            public string wifi;
            public string gsensor;
            public string record;
        }

        /// <summary>
        /// cost is a string here, unlike the double in DevStatus_fuel.
        /// </summary>
        public class WSAlarmEvent_fuel {
            public string cost;
        }

        public class WSAlarmEvent_mobile {
            public string type;
            public string strength;
        }

        public class WSAlarmEvent_wifi {
            public string strength;
            public string ip;
            public string mask;
            public string gateway;
            public string ssid;
        }

        /// <summary>
        /// It lacks the name member that DevStatus_storage has. Otherwise the members match.
        /// </summary>
        public class WSAlarmEvent_storage {
            public string index;
            public string status;
            public string total;
            public string free;
        }

        public class WSAlarmEvent_alarm {
            public string videoLost;
            public string motionDection;
            public string videoMask;
            public string input;
            public string overSpeed;
            public string lowSpeed;
            public string urgency;

        }

        /// <summary>
        /// The member names are the binding keys. outsidHumidity must stay spelled as it is to keep
        /// matching the incoming key.
        /// </summary>
        public class WSAlarmEvent_temp {
            public string insideTemp;
            public string outsideTemp;
            public string engineerTemp;
            public string deviceTemp;
            public string insideHumidity;
            public string outsidHumidity;

        }

        public class WSAlarmEvent_mileage {
            public string todayDay;
            public string total;
        }

        /// <summary>
        /// The members carry the short JSON key names as they stand, and renaming them stops the
        /// binding. det nests a WSAlarmEvent_Event_detail.
        /// </summary>
        public class WSAlarmEvent_payload {
            public string dtu;
            public string ec;
            public string et;
            public string pa;
            public string st;
            public WSAlarmEvent_Event_detail det;
        }

        public class WSAlarmEvent_Event_detail {
            public string ch;
            public string dt;
            public string num;
            public string st;
        }

        //在线\离线
        public class WSDeviceOnlineOffline {
            /// <summary>
            /// Matches the message shape for WSMsgType.DevOnlineOffline.
            /// </summary>
            public string action;
            public WSDeviceOnlineOffline_payload payload;
        }

        public class WSDeviceOnlineOffline_payload {
            public string deviceID;
            /// <summary>
            /// accessMode is an int, as is accessmode in IDDeviceInfo. extra reuses the same shape
            /// as IDDeviceInfo's parsed sharedobj.
            /// </summary>
            public int accessMode;
            public extra extra;
        }

        /// <summary>
        /// The codes are public const strings, so any assembly that uses them embeds the value at
        /// compile time and must be rebuilt if a code changes. Connect and RequestDevStatus match
        /// the defaults in WSRQLogin and WSRQtDevStatus.
        /// </summary>
        public struct WSMsgType {
            //01.客户端连接业务
            public const string Connect = "80000";
            //02.请求设备状态
            public const string RequestDevStatus = "80001";
            //03.取消请求设备状态
            public const string RequestCancelDevStatus = "80002";
            //04.设备状态返回
            public const string DevStatus = "80003";
            //05.报警事件
            public const string AlarmEvent = "80004";
            //06.在线离线状态
            public const string DevOnlineOffline = "80005";
            //07.消息
            public const string Message = "80007";
            //08.Heartbeat
            public const string Heartbeat = "80009";
        }

        #region 命令
        /// <summary>
        /// These are internal string constants for media and device requests. Requests use the 3000
        /// range and the 4000 range is named for information and progress entries. The 50000 range
        /// sits under the region marked as deprecated.
        /// </summary>
        internal struct M_Action {
            #region 流媒体相关
            /// <summary>
            /// 实时视频请求
            /// </summary>
            public const string Live = "3000";

            /// <summary>
            /// 实时音频请求
            /// </summary>
            public const string Audio = "3001";

            /// <summary>
            /// 历史音视频文件查询请求
            /// </summary>
            public const string FileQuery = "3002";

            /// <summary>
            /// 历史音视频回放请求
            /// </summary>
            public const string Playback = "3003";

            /// <summary>
            /// 双向对讲请求
            /// </summary>
            public const string COM = "3004";

            /// <summary>
            /// 文件传输请求
            /// </summary>
            public const string FileTransfer = "3005";

            /// <summary>
            /// 音视频回放控制请求
            /// </summary>
            public const string PlaybackControl = "3006";

            /// <summary>
            /// 设备配置相关参数请求
            /// </summary>
            public const string DeviceParam = "3007";

            /// <summary>
            /// 录像下载请求
            /// </summary>
            public const string RecordDownload = "3008";

            /// <summary>
            /// 手机APP类设备对车辆的操作
            /// </summary>
            public const string VehicleControl = "3009";

            /// <summary>
            /// 文件信息
            /// </summary>
            public const string FileInfo = "4000";

            /// <summary>
            /// 历史音视频回放设备状态信息
            /// </summary>
            public const string PlaybackDevStatusInfo = "4001";

            /// <summary>
            /// 文件传输进度
            /// </summary>
            public const string FileTransferProgress = "4002";

            /// <summary>
            /// 媒体信息
            /// </summary>
            public const string MediaInfo = "4003";

            /// <summary>
            /// 设备配置参数查询引用	
            /// </summary>
            public const string DeviceParamRef = "4004";
            #endregion

            #region SDK对接相关(弃用)
            /// <summary>
            /// 流媒体控制	
            /// </summary>
            public const string StreamControl = "50000";

            /// <summary>
            /// 播放进度回调	
            /// </summary>
            public const string PlayProgress = "50001";

            /// <summary>
            /// 码流速率回调	
            /// </summary>
            public const string CodeStreamRateCallback = "50002";

            /// <summary>
            /// 设备 -> EC文件下载进度回调	
            /// </summary>
            public const string DownloadProgress = "50003";
            #endregion
        }
        #endregion

        #region 数据结构
        /// <summary>
        /// UnknowEvent is 0 and VideoLost is pinned at 1. Every later member counts up by one, so
        /// FatigueDriving is 17 and AreaWarning is 31. Inserting a member renumbers all that
        /// follow.
        /// </summary>
        public enum EventTypeHW {
            UnknowEvent = 0,
            VideoLost = 1,
            VideoMove,
            VideoCover,
            IOAlarm,
            EmergencyAlarm,
            LowSpeedAlarm,
            OverSpeedAlarm,
            LowTemperatureAlarm,
            HighTemperatureAlarm,
            HumidityAlarm,
            OverTimeParking,
            ShockAlarm,
            ElectronicFence,
            ElectronicCircuit,
            AbnormalDoorSwitch,
            StorageException,
            FatigueDriving,
            OilAnomaly,
            IllegalIgnition,
            GPSModuleException,
            FrontPanelOpened,
            SwipeCardEvent,
            IBUTTON,
            HarshAcceleration,
            HarshDeceleration,
            PreAlarmLowSpeed,
            PreAlarmHighSpeed,
            VoltageAlarm,
            PeopleCounting,
            ActiveSafetyAlarm,
            AreaWarning
        }

        /// <summary>
        /// CaptureNormal and CaptureAlarm count on from 1 to 3 and 4. The explicit 5, 6 and 7 keep
        /// the run, and FileTransfer jumps to 254.
        /// </summary>
        public enum FileType {
            Unknown = 0,
            NormalVideo = 1,
            AlarmVideo,
            CaptureNormal,
            CaptureAlarm,
            UpgradeFile = 5,
            LogFile = 6,
            ConfigFile = 7,
            FileTransfer = 254
        }
        #endregion

        #region 消息回应
        /// <summary>
        /// This shares its name with the internal SDKImport.ErrorCode, so code that imports both
        /// namespaces must qualify which one it means. Each member carries a DescriptionAttribute
        /// with an identifier such as strSuccess. Reading it back needs reflection over the enum
        /// member, and a member added without one yields no attribute.
        /// </summary>
        [Serializable()]
        public enum ErrorCode {
            [Description("strSuccess")]
            Success = 0x0000,
            [Description("strInvalidParameter")]
            InvalidParameter = 0x0001,
            [Description("strInvalidCommand")]
            InvalidCommand,
            [Description("strInvalidService")]
            InvalidService,
            [Description("strServiceNotStarted")]
            ServiceNotStarted,
            [Description("strObjectDoesNotExist")]
            ObjectDoesNotExist,
            [Description("strWaitingTimeout")]
            WaitingTimeout,
            /// <summary>
            /// Implicit numbering continues from InvalidParameter at 1, so ConnectFailed is 7 and
            /// DeviceOffline is 9.
            /// </summary>
            [Description("msgConnectFailed")]
            ConnectFailed,
            [Description("strFileOpenFailed")]
            FileOpenFailed,
            [Description("ErrorCodePlatform_ERR_DEV_DIS_ONLINE")]
            DeviceOffline,
            [Description("strDeviceBusy")]
            DeviceBusy,
            [Description("strNetworkAnomaly")]
            NetworkAnomaly,
            [Description("strFailedToObtainDiskMediaBlockInformation")]
            FailedToObtainDiskMediaBlockInformation,
            [Description("strFailedToReadDiskMediaBlock")]
            FailedToReadDiskMediaBlock,
            [Description("strFailedToReadDiskTargetFile")]
            FailedToReadDiskTargetFile,
            /// <summary>
            /// Numbering jumps from FailedToReadDiskTargetFile at 14 to 0xFE, which is 254. Unknown
            /// is 0xFF, which is 255, so both fit in a byte.
            /// </summary>
            [Description("strNotSupport")]
            NotSupport = 0xFE,
            [Description("strUnknown")]
            Unknown = 0xFF
        }
        #endregion
    }
}
