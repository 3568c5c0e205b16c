/*
 * Declares plain data classes with public fields and no logic; they describe the requests sent to
 * the media network module and the callbacks it returns. Most request types nest the same way: an
 * outer object derived from M_RQ holds an M_NetWork block and a request object. The request holds
 * an action code plus a payload with the session, device and command fields. Several request
 * classes preset the action code in a field initializer, so a caller only fills the payload. Reply
 * classes follow the same action, error and payload layout. The 3007 device-parameter requests
 * repeat one pattern per setting group, and a generic payload lets any setting class go in the
 * shared request slot.
 */
using System;
using System.Collections.Generic;

namespace Platform.HW.Models
{
    /// <summary>
    /// Has no members; request classes derive from it so that calling code can hold or pass any of
    /// them through one base type.
    /// </summary>
    [Serializable]
    public class M_RQ
    {

    }
    [Serializable]
    public class M_CommonCallback
    {
        /// <summary>
        /// The only field, and the one every reply layout in this file shares, so this class can
        /// read the code of any reply whatever its payload.
        /// </summary>
        public string action;
    }
    [Serializable]
    public class M_NetWork
    {
        public string host;//服务端的ip和端口
        /// <summary>
        /// All three defaults are text, not numbers, so they are written as quoted strings. An
        /// object left as constructed sends 25, 60 and 0, and only host has no default and must be
        /// filled.
        /// </summary>
        public string heartbeat = "25";//心跳间隔
        public string recvTimeOut = "60";//接受数据超时
        public string retryCount = "0";//重试次数
    }

    /// <summary>
    /// 告知服务器断开录像视频媒体流传输国标3006
    /// </summary>
    [Serializable]
    public class M_RecordWhileBroadcasting : M_RQ
    {
        public string render;
        public M_NetWork network;
        public M_RecordWhileBroadcasting_request request;
    }
    [Serializable]
    public class M_RecordWhileBroadcasting_request
    {
        /// <summary>
        /// Has no initializer, unlike the playback and audio requests, so the caller must set the
        /// code. The sound flag below starts as true unless it is cleared.
        /// </summary>
        public string action;
        public M_RecordWhileBroadcasting_Payload payload;
        //国标3006 控制实时视频流
        public bool sound = true;
    }
    [Serializable]
    public class M_RecordWhileBroadcasting_Payload
    {
        public string sessionID;
        public M_RecordWhileBroadcasting_Payload_record record;
    }

    public class M_RecordWhileBroadcasting_Payload_record
    {
        /// <summary>
        /// Holds the same two fields as M_RQStreamControl_payload_record, but enable is a bool here
        /// and a string there, so one cannot be assigned to the other without converting.
        /// </summary>
        public bool enable;
        public string path;
    }
    /// <summary>
    /// 1001 实时视频
    /// </summary>
    [Serializable]
    public class M_RQLiveVideo: M_RQ
    {
        public string render;
        public M_NetWork network;
        public M_RQLive_request request;
    }

    [Serializable]
    public class M_RQLive_request
    {
        /// <summary>
        /// Has no default code, so the live-video caller must supply it before sending.
        /// </summary>
        public string action;
        public M_RQLive_Payload payload;
    }
    [Serializable]
    public class M_RQLive_Payload
    {
        public string sessionID;
        public string deviceID;
        public string stream;
        public string channel;
        /// <summary>
        /// The buffer time is text, and its default of 3000 is larger than the 2500 preset for
        /// playback.
        /// </summary>
        public string bufferTimeMs = "3000";
    }
    /// <summary>
    /// 查询视频文件--3002
    /// </summary>
    public class M_RQVideoQuery : M_RQ
    {
        /// <summary>
        /// This request carries no render field, unlike the live-video and playback requests.
        /// </summary>
        public M_NetWork network;
        public M_RQVideoQuery_request request;
    }
    public class M_RQVideoQuery_request
    {
        public string action;
        public M_RQVideoQuery_request_payload payload;
    }
    public class M_RQVideoQuery_request_payload
    {
        public string sessionID;//唯一id
        public string deviceID;//设备id
        public string startTime;//格式：YYYY-MM-DD HH:mm:ss
        public string stopTime;//yyyy-MM-dd HH:mm:ss
        /// <summary>
        /// A single string, not a list, so the caller decides how several channels are joined into
        /// it.
        /// </summary>
        public string channelList;
        /// <summary>
        /// The codes are sent as text, so 3 for all files is written as "3", not the number 3.
        /// </summary>
        public string fileType;//文件类型 0时间文件 1报警文件 2事件文件 3所有文件
    }
    [Serializable]
    public class M_CommonCallbackVideoQuery
    {
        public string action;//3002
        public string error;//业务执行返回值，⾮0时表示错误
        public M_CommonCallbackVideoQuery_payload payload;
    }
    public class M_CommonCallbackVideoQuery_payload
    {
        /// <summary>
        /// No initializer creates this list, so code that reads the files must handle null when a
        /// reply carries none.
        /// </summary>
        public List<M_VideoQueryResultFileInfo> files;
    }
    public class M_VideoQueryResultFileInfo
    {
        public string deviceID;
        public string channel;
        public string duration;
        public string size;
        public string type;
        public string start;
        public string stop;
        public string path;
    }
    /// <summary>
    /// 回放下载发送消息
    /// 播放下载有两种模式：
    //1.摄像头把视频推送给客户端，可以播放下载，调用该接口时会收到2014 3004
    //video/download内容，所以 1, 2,4, 3008调用该接口都是会收到2014 3004 video/download的内容主体
    //2.客户端调用gateway里多媒体服务端的http接口获取视频，监控平台里只重新play/file接口，可参考文档2.5.1.3的视频回放gateway流程图
    /// </summary>
    public class M_RQVideoDownload : M_RQ
    {
        public M_NetWork network;
        public M_RQVideoDownload_request request;
        /// <summary>
        /// A path field exists both here and on the request object. They are separate fields, and
        /// setting one does not fill the other.
        /// </summary>
        public string path;
    }
    public class M_RQVideoDownload_request
    {
        /// <summary>
        /// Preset to 3008, so a new request only needs its payload filled.
        /// </summary>
        public string action = "3008";//方法
        public M_RQVideoDownload_request_payload payload;
        public string path;
    }
    public class M_RQVideoDownload_request_payload
    {
        public string sessionID;//唯一id
        public string deviceID;//设备id
        public string channel;//通道
        public string startTime;//格式：YYYY-MM-DD HH:mm:ss
        public string stopTime;//yyyy-MM-dd HH:mm:ss
        public string fileName;//视频文件名
        /// <summary>
        /// Start, pause, resume and stop are all sent with the same payload layout and only this
        /// code changes, so the session and file fields must stay the same across those calls.
        /// </summary>
        public string actionType;//视频下载行为 0.停止下载 1.开始下载 2.下载暂停 3.下载继续
        public string frameList;//需要跳过的帧下标,开始下载时传0
    }
    [Serializable]
    public class M_MsgVideoDownloadProgress
    {
        public string action;//3004
        /// <summary>
        /// Typed as ErrorCode rather than string, unlike the error fields of the other callbacks,
        /// so the reply value is read as the same enum that the SDK functions return.
        /// </summary>
        public ErrorCode error;//业务执行返回值，⾮0时表示错误
        public M_MsgVideoDownloadProgress_payload payload;
    }
    public class M_MsgVideoDownloadProgress_payload
    {
        public string startTime;
        public string stopTime;
        public string currentTime;
        /// <summary>
        /// Text, so "25" must be parsed before any arithmetic, for example before comparing it with
        /// 100 to detect completion.
        /// </summary>
        public string percent;//进度百分比
    }
    /// <summary>
    /// 3003 视频回放--回放文件
    /// </summary>
    public class M_RQPlayback : M_RQ
    {
        public string render;
        public M_NetWork network;
        public M_RQPlayback_request request;
    }
    public class M_RQPlayback_request
    {
        /// <summary>
        /// Preset to 3003, the same code named in the class summary, so the caller only builds the
        /// payload.
        /// </summary>
        public string action = "3003";//国标命令
        public M_RQPlayback_Payload payload;
    }
    public class M_RQPlayback_Payload
    {
        public string sessionID;//唯一id
        public string deviceID;//设备id
        public string channel;//通道
        public string startTime;//格式：YYYY-MM-DD HH:mm:ss
        public string stopTime;//yyyy-MM-dd HH:mm:ss
        /// <summary>
        /// Defaults to an empty string rather than null, so the field exists even when the caller
        /// never sets it.
        /// </summary>
        public string fileName = "";//视频文件名
        /// <summary>
        /// An int here but a string in M_RQPlaybackControl_payload, so an offset copied from one to
        /// the other must be converted.
        /// </summary>
        public int offset;//当telecontrol=1时有效，单位秒
        /// <summary>
        /// A bool defaults to false, so the usual case of rendering at once must be set to true
        /// explicitly.
        /// </summary>
        public bool isAsyncPlay;//开始（第一次）播放是否立即渲染播放器，大部分情况为true
        /// <summary>
        /// Text, and its default of 2500 differs from the 3000 preset for live video.
        /// </summary>
        public string bufferTimeMs = "2500";//渲染缓冲时间,播放器渲染缓冲时间，单位ms，大部分为2500
        public string actionType="";//type param  h264 view play file
    }
    [Serializable]
    public class M_MsgPlaybackProgress
    {
        public string action;//3004
        public M_MsgPlaybackProgress_payload payload;
    }
    public class M_MsgPlaybackProgress_payload
    {
        public string startTime;//格式：YYYY-MM-DD HH:mm:ss
        public string stopTime;//yyyy-MM-dd HH:mm:ss
        public string currentTime;//当前播放时间
    }
    /// <summary>
    /// 回放控制
    /// </summary>
    public class M_RQPlaybackControl : M_RQ
    {
        /// <summary>
        /// The only request here with no network block, so it holds just the request, and the
        /// sessionID inside it names the stream to control.
        /// </summary>
        public M_RQPlaybackControl_request request;
    }
    public class M_RQPlaybackControl_request
    {
        /// <summary>
        /// Preset to 3006, the same code used by M_RecordWhileBroadcasting, so the two requests
        /// differ only in how their payloads are shaped.
        /// </summary>
        public string action = "3006";//国标命令
        public M_RQPlaybackControl_payload payload;
    }
    public class M_RQPlaybackControl_payload
    {
        /// <summary>
        /// A second action field one level below the request's 3006 code. The outer code selects
        /// the command group, and this one carries the sub-command together with offset.
        /// </summary>
        public string action;
        public string sessionID;
        public string offset;//telecontrol = 3时说明年月日，扩展 定位回放，offset 单位秒， telecontrol=3时，offset为2022-12-12 time
        public string fileName = "";
    }
    /// <summary>
    /// 音频对讲 3001
    /// </summary>
    public class M_RQAudio : M_RQ
    {
        public M_NetWork network;
        public M_RQAudio_request request;
    }
    public class M_RQAudio_request
    {
        /// <summary>
        /// Preset to 3001, and workMode and bussType below are text codes that the caller sets per
        /// call.
        /// </summary>
        public string action = "3001";//国标命令
        public M_RQAudio_Payload payload;
    }
    public class M_RQAudio_Payload
    {
        public string sessionID;//唯一id
        public string deviceID;//设备id
        public string channel;//通道
        public string workMode;//工作模式 0为上行对讲；1为下行对讲；2为上传语音数据 
        //3.为下行语音
        public string bussType;// 业务类型 0.开启对讲 1.断开对讲 2.开启对讲P2P模式 3.关闭对讲P2P模式
    }
    /// <summary>
    /// 50000 流控制
    /// </summary>
    public class M_RQStreamControl : M_RQ
    {
        public M_NetWork network;
        public M_RQStreamControl_request request;
    }
    public class M_RQStreamControl_request
    {
        /// <summary>
        /// Preset to 50000. The operation itself goes in the payload's own action field, with the
        /// PTZ and record objects beside it.
        /// </summary>
        public string action = "50000";//国标命令
        public M_RQStreamControl_payload payload;
    }
    public class M_RQStreamControl_payload
    {
        public string sessionID;
        public string action;
        /// <summary>
        /// This field is also named payload, so PTZ values sit at request.payload.payload, one
        /// level deeper than the other fields.
        /// </summary>
        public M_RQStreamControl_payload_PTZ payload;
        public M_RQStreamControl_payload_record record;
        /// <summary>
        /// These three default to empty strings rather than null, so they are present even when a
        /// call uses only PTZ or record.
        /// </summary>
        public string sound = "";
        public string deviceID = "";
        public string snapshot = "";
    }
    public class M_RQStreamControl_payload_PTZ
    {
        public string channel;
        public string action;
        public string xspeed;
        public string yspeed;
        public string preset;
    }
    public class M_RQStreamControl_payload_record
    {
        /// <summary>
        /// Text rather than bool, unlike M_RecordWhileBroadcasting_Payload_record.enable.
        /// </summary>
        public string enable;
        public string path;
    }
    [Serializable]
    public class M_CodeRateData
    {
        public string action;
        public string error;
        public M_CodeRateData_payload payload;
    }
    public class M_CodeRateData_payload
    {
        /// <summary>
        /// The rate comes back as text and must be parsed before it can be shown or compared as a
        /// number.
        /// </summary>
        public string bps;
    }
    /// <summary>
    /// 3005 拍照
    /// </summary>
    public class M_RQFileTransfer : M_RQ
    {
        public M_NetWork network;
        public M_RQFileTransfer_request request;
        /// <summary>
        /// Defaults to an empty string, and unlike the video-download request, the request object
        /// here carries no path of its own.
        /// </summary>
        public string path = "";
    }
    public class M_RQFileTransfer_request
    {
        //0=截图
        public string action = "3005";//国标命令
        public M_RQFileTransfer_payload payload;
    }
    public class M_RQFileTransfer_payload
    {
        public string deviceID;
        public string sessionID;
        public string fileName;
        public string fileType;//文件类型--SNAPSHOT截图 FILE视频回放文件 HWFILE专有视频文件
        /// <summary>
        /// Defaults to "1", so a request left as constructed asks for the first of the listed
        /// operations.
        /// </summary>
        public string action = "1";// --操作指令:1载截图或视频文件 2获取视频文件 3获取全部视频列表 4开始下载特殊文件 5停⽌下载特殊⽂件6获取特殊⽂件信息
        public string fileSize = "";
    }
    [Serializable]
    public class M_CommonCallbackFileTransfer
    {
        public string action;//3005
        public string error;
        public M_CommonCallbackFileTransfer_payload payload;
    }
    public class M_CommonCallbackFileTransfer_payload
    {
        public string totalBytes;
        /// <summary>
        /// Both counts are text. Progress comes from parsing both and dividing current by total:
        /// 512 of 2048 bytes gives 25 percent. A total of "0" must be handled before dividing.
        /// </summary>
        public string currentBytes;
    }

    /// <summary>
    /// 3008 查询设备参数
    /// </summary>
    public class M_RQDP_get_All : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_get_all_request request;
    }
    public class M_RQDP_get_all_request
    {
        /// <summary>
        /// Preset to 3007, the code shared by every device-parameter request in this file,
        /// including the set request.
        /// </summary>
        public string action = "3007";//国标命令
        /// <summary>
        /// Declared as the base type, so the non-generic, generic and vehicle-control payloads can
        /// all be assigned. A serializer that writes by declared type would emit only deviceID and
        /// sessionID.
        /// </summary>
        public M_RQDP_get_all_payloadBase payload;//ApplicationSettingConfig json 字符串
    }
    /// <summary>
    /// 设备信息配置同步
    /// </summary>
    public class M_RQDP_get_all_payload : M_RQDP_get_all_payloadBase
    {
        /// <summary>
        /// The fixed-type variant, whose setting is always the full group list from
        /// M_RQDP_get_all_setting.
        /// </summary>
        public M_RQDP_get_all_setting setting;
    }
    public class M_RQDP_get_all_payloadBase
    {
        public string deviceID;
        public string sessionID;
    }
    //设置数据
    public class M_RQDP_get_all_payload<T> : M_RQDP_get_all_payloadBase
    {
        /// <summary>
        /// Holds whatever setting class the caller chooses, such as one of the single-group classes
        /// below.
        /// </summary>
        public T setting;
        /// <summary>
        /// Activator.CreateInstance needs T to have a public parameterless constructor. For
        /// M_RQDP_get_ADAS_setting this yields ss at its default and sc already built with ADAS set
        /// to "". A T with no such constructor, string for example, throws here.
        /// </summary>
        public M_RQDP_get_all_payload()
        {
            this.setting = (T)System.Activator.CreateInstance(typeof(T));
        }

        /// <summary>
        /// A plain cast: an object of another type throws InvalidCastException, and null is kept as
        /// null when T is a reference type.
        /// </summary>
        public M_RQDP_get_all_payload(object obj)
        {
            this.setting = (T)obj;
        }
    }
    //车机控制
    public class M_vehicle_Control_action : M_RQDP_get_all_payloadBase
    {
        /// <summary>
        /// Derives from the payload base, so this object can go in the shared request payload slot.
        /// Its own nested payload carries the channel list and a count, both as text.
        /// </summary>
        public string action;
        public M_vehicle_Control_ChannelList payload;
    }
    public class M_vehicle_Control_ChannelList
    {
        public string channelList;
        public string num;
    }
    //setting 设置 规则1
    public class M_RQDP_get_all_setting
    {
        /// <summary>
        /// Every group defaults to an empty string. The field names, including the mixed-case
        /// DiskAbnormal and VideoLostAlm, are the keys that get written, so their exact spelling
        /// and case matter.
        /// </summary>
        public string CLOCK = "";
        public string DIALUP = "";
        public string DiskAbnormal = "";
        public string DISPLAY = "";
        public string GSENSOR = "";
        public string IOSET = "";
        public string JTBASE = "";
        public string LOCAL = "";
        public string MOTIONDETECT = "";
        public string OSD = "";
        public string POWER = "";
        public string PTZ = "";
        public string RECORD = "";
        public string RSBASE = "";
        public string SERVER = "";
        public string SPEED = "";
        public string STORE = "";
        public string TEMP = "";
        public string UPGRADE = "";
        public string VideoLostAlm = "";
        public string VIDEOOUT = "";
        public string VOLTAGE = "";
        public string WIFI = "";
    }
    /// <summary>
    /// The first of 23 single-group request sets, one per field of M_RQDP_get_all_setting. Each set
    /// repeats the outer request, the 3007 request, a payload with deviceID and sessionID, and a
    /// setting class with one empty field.
    /// </summary>
    public class M_RQDP_get_clock : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_get_clock_request request;
    }
    public class M_RQDP_get_clock_request
    {
        public string action = "3007";//国标命令
        public M_RQDP_get_clock_payload payload;//ApplicationSettingConfig json 字符串
    }
    public class M_RQDP_get_clock_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_get_clock_setting setting;
    }
    //设备信息
    public class M_RQDP_get_clock_setting
    {
        /// <summary>
        /// This key must match the CLOCK field of the full setting classes, as each single-group
        /// key below matches its own field there.
        /// </summary>
        public string CLOCK = "";
    }

    public class M_RQDP_get_dialup : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_get_dialup_request request;
    }
    public class M_RQDP_get_dialup_request
    {
        public string action = "3007";//国标命令
        public M_RQDP_get_dialup_payload payload;//ApplicationSettingConfig json 字符串
    }
    public class M_RQDP_get_dialup_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_get_dialup_setting setting;
    }
    //设备信息
    public class M_RQDP_get_dialup_setting
    {
        public string DIALUP = "";
    }

    public class M_RQDP_get_diskAbnormal : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_get_diskAbnormal_request request;
    }
    public class M_RQDP_get_diskAbnormal_request
    {
        public string action = "3007";//国标命令
        public M_RQDP_get_diskAbnormal_payload payload;//ApplicationSettingConfig json 字符串
    }
    public class M_RQDP_get_diskAbnormal_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_get_diskAbnormal_setting setting;
    }
    //设备信息
    public class M_RQDP_get_diskAbnormal_setting
    {
        /// <summary>
        /// Keeps the mixed case DiskAbnormal used in the full setting classes, unlike most group
        /// keys, which are upper case.
        /// </summary>
        public string DiskAbnormal = "";
    }

    public class M_RQDP_get_display : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_get_display_request request;
    }
    public class M_RQDP_get_display_request
    {
        public string action = "3007";//国标命令
        public M_RQDP_get_display_payload payload;//ApplicationSettingConfig json 字符串
    }
    public class M_RQDP_get_display_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_get_display_setting setting;
    }
    //设备信息
    public class M_RQDP_get_display_setting
    {
        public string DISPLAY = "";
    }

    public class M_RQDP_get_gsensor : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_get_gsensor_request request;
    }
    public class M_RQDP_get_gsensor_request
    {
        public string action = "3007";//国标命令
        public M_RQDP_get_gsensor_payload payload;//ApplicationSettingConfig json 字符串
    }
    public class M_RQDP_get_gsensor_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_get_gsensor_setting setting;
    }
    //设备信息
    public class M_RQDP_get_gsensor_setting
    {
        public string GSENSOR = "";
    }

    public class M_RQDP_get_ioSet : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_get_ioSet_request request;
    }
    public class M_RQDP_get_ioSet_request
    {
        public string action = "3007";//国标命令
        public M_RQDP_get_ioSet_payload payload;//ApplicationSettingConfig json 字符串
    }
    public class M_RQDP_get_ioSet_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_get_ioSet_setting setting;
    }
    //设备信息
    public class M_RQDP_get_ioSet_setting
    {
        public string IOSET = "";
    }

    public class M_RQDP_get_jtBase : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_get_jtBase_request request;
    }
    public class M_RQDP_get_jtBase_request
    {
        public string action = "3007";//国标命令
        public M_RQDP_get_jtBase_payload payload;//ApplicationSettingConfig json 字符串
    }
    public class M_RQDP_get_jtBase_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_get_jtBase_setting setting;
    }
    //设备信息
    public class M_RQDP_get_jtBase_setting
    {
        public string JTBASE = "";
    }

    public class M_RQDP_get_local : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_get_local_request request;
    }
    public class M_RQDP_get_local_request
    {
        public string action = "3007";//国标命令
        public M_RQDP_get_local_payload payload;//ApplicationSettingConfig json 字符串
    }
    public class M_RQDP_get_local_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_get_local_setting setting;
    }
    //设备信息
    public class M_RQDP_get_local_setting
    {
        public string LOCAL = "";
    }

    public class M_RQDP_get_motionDetect : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_get_motionDetect_request request;
    }
    public class M_RQDP_get_motionDetect_request
    {
        public string action = "3007";//国标命令
        public M_RQDP_get_motionDetect_payload payload;//ApplicationSettingConfig json 字符串
    }
    public class M_RQDP_get_motionDetect_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_get_motionDetect_setting setting;
    }
    //设备信息
    public class M_RQDP_get_motionDetect_setting
    {
        public string MOTIONDETECT = "";
    }

    public class M_RQDP_get_osd : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_get_osd_request request;
    }
    public class M_RQDP_get_osd_request
    {
        public string action = "3007";//国标命令
        public M_RQDP_get_osd_payload payload;//ApplicationSettingConfig json 字符串
    }
    public class M_RQDP_get_osd_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_get_osd_setting setting;
    }
    //设备信息
    public class M_RQDP_get_osd_setting
    {
        public string OSD = "";
    }

    public class M_RQDP_get_power : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_get_power_request request;
    }
    public class M_RQDP_get_power_request
    {
        public string action = "3007";//国标命令
        public M_RQDP_get_power_payload payload;//ApplicationSettingConfig json 字符串
    }
    public class M_RQDP_get_power_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_get_power_setting setting;
    }
    //设备信息
    public class M_RQDP_get_power_setting
    {
        public string POWER = "";
    }

    public class M_RQDP_get_ptz : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_get_ptz_request request;
    }
    public class M_RQDP_get_ptz_request
    {
        public string action = "3007";//国标命令
        public M_RQDP_get_ptz_payload payload;//ApplicationSettingConfig json 字符串
    }
    public class M_RQDP_get_ptz_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_get_ptz_setting setting;
    }
    //设备信息
    public class M_RQDP_get_ptz_setting
    {
        public string PTZ = "";
    }

    public class M_RQDP_get_record : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_get_record_request request;
    }
    public class M_RQDP_get_record_request
    {
        public string action = "3007";//国标命令
        public M_RQDP_get_record_payload payload;//ApplicationSettingConfig json 字符串
    }
    public class M_RQDP_get_record_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_get_record_setting setting;
    }
    //设备信息
    public class M_RQDP_get_record_setting
    {
        /// <summary>
        /// The key is RECORD here, while the record objects in the stream-control and broadcast
        /// payloads are separate types that carry enable and path.
        /// </summary>
        public string RECORD = "";
    }

    public class M_RQDP_get_rsbase : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_get_rsbase_request request;
    }
    public class M_RQDP_get_rsbase_request
    {
        public string action = "3007";//国标命令
        public M_RQDP_get_rsbase_payload payload;//ApplicationSettingConfig json 字符串
    }
    public class M_RQDP_get_rsbase_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_get_rsbase_setting setting;
    }
    //设备信息
    public class M_RQDP_get_rsbase_setting
    {
        public string RSBASE = "";
    }

    public class M_RQDP_get_server : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_get_server_request request;
    }
    public class M_RQDP_get_server_request
    {
        public string action = "3007";//国标命令
        public M_RQDP_get_server_payload payload;//ApplicationSettingConfig json 字符串
    }
    public class M_RQDP_get_server_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_get_server_setting setting;
    }
    //设备信息
    public class M_RQDP_get_server_setting
    {
        public string SERVER = "";
    }

    public class M_RQDP_get_speed : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_get_speed_request request;
    }
    public class M_RQDP_get_speed_request
    {
        public string action = "3007";//国标命令
        public M_RQDP_get_speed_payload payload;//ApplicationSettingConfig json 字符串
    }
    public class M_RQDP_get_speed_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_get_speed_setting setting;
    }
    //设备信息
    public class M_RQDP_get_speed_setting
    {
        public string SPEED = "";
    }

    public class M_RQDP_get_store : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_get_store_request request;
    }
    public class M_RQDP_get_store_request
    {
        public string action = "3007";//国标命令
        public M_RQDP_get_store_payload payload;//ApplicationSettingConfig json 字符串
    }
    public class M_RQDP_get_store_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_get_store_setting setting;
    }
    //设备信息
    public class M_RQDP_get_store_setting
    {
        public string STORE = "";
    }

    public class M_RQDP_get_temp : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_get_temp_request request;
    }
    public class M_RQDP_get_temp_request
    {
        public string action = "3007";//国标命令
        public M_RQDP_get_temp_payload payload;//ApplicationSettingConfig json 字符串
    }
    public class M_RQDP_get_temp_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_get_temp_setting setting;
    }
    //设备信息
    public class M_RQDP_get_temp_setting
    {
        public string TEMP = "";
    }

    public class M_RQDP_get_upgrade : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_get_upgrade_request request;
    }
    public class M_RQDP_get_upgrade_request
    {
        public string action = "3007";//国标命令
        public M_RQDP_get_upgrade_payload payload;//ApplicationSettingConfig json 字符串
    }
    public class M_RQDP_get_upgrade_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_get_upgrade_setting setting;
    }
    //设备信息
    public class M_RQDP_get_upgrade_setting
    {
        public string UPGRADE = "";
    }

    public class M_RQDP_get_videoLost : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_get_videoLost_request request;
    }
    public class M_RQDP_get_videoLost_request
    {
        public string action = "3007";//国标命令
        public M_RQDP_get_videoLost_payload payload;//ApplicationSettingConfig json 字符串
    }
    public class M_RQDP_get_videoLost_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_get_videoLost_setting setting;
    }
    //设备信息
    public class M_RQDP_get_videoLost_setting
    {
        /// <summary>
        /// The group is named videoLost in its class names, but its key is VideoLostAlm, as in the
        /// full setting classes.
        /// </summary>
        public string VideoLostAlm = "";
    }

    public class M_RQDP_get_videoOut : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_get_videoOut_request request;
    }
    public class M_RQDP_get_videoOut_request
    {
        public string action = "3007";//国标命令
        public M_RQDP_get_videoOut_payload payload;//ApplicationSettingConfig json 字符串
    }
    public class M_RQDP_get_videoOut_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_get_videoOut_setting setting;
    }
    //设备信息
    public class M_RQDP_get_videoOut_setting
    {
        public string VIDEOOUT = "";
    }

    public class M_RQDP_get_voltage : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_get_voltage_request request;
    }
    public class M_RQDP_get_voltage_request
    {
        public string action = "3007";//国标命令
        public M_RQDP_get_voltage_payload payload;//ApplicationSettingConfig json 字符串
    }
    public class M_RQDP_get_voltage_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_get_voltage_setting setting;
    }
    //设备信息
    public class M_RQDP_get_voltage_setting
    {
        public string VOLTAGE = "";
    }

    public class M_RQDP_get_wifi : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_get_wifi_request request;
    }
    public class M_RQDP_get_wifi_request
    {
        public string action = "3007";//国标命令
        public M_RQDP_get_wifi_payload payload;//ApplicationSettingConfig json 字符串
    }
    public class M_RQDP_get_wifi_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_get_wifi_setting setting;
    }
    //设备信息
    public class M_RQDP_get_wifi_setting
    {
        /// <summary>
        /// WIFI ends the 23-group list that M_RQDP_get_all_setting and M_RQDP_set_all_setting
        /// share.
        /// </summary>
        public string WIFI = "";
    }
    //设备信息
    public class M_RQDP_get_VERSIONINFO_setting
    {
        /// <summary>
        /// VERSIONINFO is not among the full-setting fields, so this group can only be carried
        /// through the generic payload.
        /// </summary>
        public string VERSIONINFO = "";
    }
    //设备信息
    public class M_RQDP_get_UserDefineSelvero_setting
    {
        public string USERDEFINEHOWEN = "";
    }
    public class M_RQDP_get_AIAuth_setting
    {
        public string ss = "wewe1212";
        /// <summary>
        /// Typed as object with an empty-string default, so any value can replace it, and it has no
        /// fixed shape here.
        /// </summary>
        public object sc = "";
    }
    public class GpsAngle_setting
    {
        public string ss = "wewe1212";
        /// <summary>
        /// The same gpsAngleConfig key is a plain string here but a nested object in
        /// M_RQDP_get_GpsAngle_setting, so the two classes produce differently shaped values.
        /// </summary>
        public string gpsAngleConfig = "";
    }
    public class M_RQDP_get_GpsAngle_setting
    {
        public string ss = "wewe1212";
        /// <summary>
        /// Created by the initializer, so a new instance already holds on and dg as empty strings
        /// and act as "1".
        /// </summary>
        public M_RQDP_get_GpsAngleConfig gpsAngleConfig = new M_RQDP_get_GpsAngleConfig();
    }
    public class M_RQDP_get_GpsAngleConfig
    {
        public string on = "";
        public string dg = "";
        /// <summary>
        /// The only field in this group with a non-empty default.
        /// </summary>
        public string act = "1";
    }
    public class M_RQDP_get_DMS_setting
    {
        public string ss = "wewe1212";
        /// <summary>
        /// Built by the initializer with DMS set to "", so sc is never null on a new instance.
        /// </summary>
        public DMS_setting sc = new DMS_setting() { DMS = "" };
    }
    //ADAS_setting
    public class M_RQDP_get_ADAS_setting
    {
        public string ss = "wewe1212";
        public ADAS_setting sc = new ADAS_setting() { ADAS = "" };
    }
    public class ADAS_setting
    {
        /// <summary>
        /// An auto-property rather than a public field, unlike the other setting classes, which
        /// only matters to a serializer that skips properties.
        /// </summary>
        public string ADAS { get; set; }
    }
    public class DMS_setting
    {
        public string DMS { get; set; }
    }
    /// <summary>
    /// 设置
    /// </summary>
    public class M_RQDP_set_All : M_RQ
    {
        /// <summary>
        /// Uses the same outer, request and payload layout as M_RQDP_get_All, and its request
        /// action is also preset to 3007.
        /// </summary>
        public M_NetWork network;
        public M_RQDP_set_all_request request;
    }
    public class M_RQDP_set_all_request
    {
        public string action = "3007";//国标命令
        public M_RQDP_set_all_payload payload;//ApplicationSettingConfig json 字符串
    }
    public class M_RQDP_set_all_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_set_all_setting setting;
    }
    //设备信息
    public class M_RQDP_set_all_setting
    {
        /// <summary>
        /// Repeats the 23 fields of M_RQDP_get_all_setting, in the same order and with the same
        /// empty defaults. A new group has to be added to both classes and to its own single-group
        /// set.
        /// </summary>
        public string CLOCK = "";
        public string DIALUP = "";
        public string DiskAbnormal = "";
        public string DISPLAY = "";
        public string GSENSOR = "";
        public string IOSET = "";
        public string JTBASE = "";
        public string LOCAL = "";
        public string MOTIONDETECT = "";
        public string OSD = "";
        public string POWER = "";
        public string PTZ = "";
        public string RECORD = "";
        public string RSBASE = "";
        public string SERVER = "";
        public string SPEED = "";
        public string STORE = "";
        public string TEMP = "";
        public string UPGRADE = "";
        public string VideoLostAlm = "";
        public string VIDEOOUT = "";
        public string VOLTAGE = "";
        public string WIFI = "";
    }
}
