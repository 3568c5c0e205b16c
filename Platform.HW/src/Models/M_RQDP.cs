/*
 * Defines the JSON shapes for settings-write requests, one result envelope and the setting blocks
 * they carry, serialized with Newtonsoft.Json from public fields. Each write request nests four
 * levels: an M_RQ subclass holds network and request, the request holds payload and action, the
 * payload holds deviceID, sessionID and setting, and the setting class has one field whose name
 * becomes the block's JSON key. Every request class defaults action to "3007", so the groups
 * differ only in the setting class and the type of its single field. Every setting block derives
 * from M_DPBase and inherits its "--version" key, and all leaf values are strings.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Platform.HW.Models
{
    /// <summary>
    /// Top-level clock write. The other twenty request groups below repeat this outer class,
    /// request, payload and setting layout and differ only in the setting block's type and key.
    /// </summary>
    public class M_RQDP_set_clock : M_RQ
    {
        /// <summary>
        /// Written as the "network" key beside "request". Its contents come from M_NetWork, which
        /// this file does not define.
        /// </summary>
        public M_NetWork network;
        public M_RQDP_set_clock_request request;
    }

    /// <summary>
    /// A new instance starts with action "3007" and a null payload, so the caller must assign
    /// payload before serializing.
    /// </summary>
    public class M_RQDP_set_clock_request
    {
        public M_RQDP_set_clock_payload payload;
        /// <summary>
        /// The field initializer runs only when an instance is constructed. When Newtonsoft
        /// deserializes JSON that contains "action", the JSON value replaces "3007".
        /// </summary>
        public string action = "3007";
    }

    /// <summary>
    /// deviceID and sessionID are plain strings written as given. No value here is checked or
    /// filled in automatically.
    /// </summary>
    public class M_RQDP_set_clock_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_set_clock_setting setting;
    }

    /// <summary>
    /// This wrapper exists only so the JSON reads "setting": { "CLOCK": { ... } }. Renaming the
    /// field changes the key in the output.
    /// </summary>
    public class M_RQDP_set_clock_setting
    {
        /// <summary>
        /// Serialized under the key "CLOCK" exactly as spelled. The dp_Clock value adds its own
        /// "--version" key.
        /// </summary>
        public dp_Clock CLOCK;
    }

    /// <summary>
    /// Dial-up write. Its class names use "dailup", but the key written under setting is "DIALUP".
    /// </summary>
    public class M_RQDP_set_dailup : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_set_dailup_request request;
    }

    public class M_RQDP_set_dailup_request
    {
        public M_RQDP_set_dailup_payload payload;
        public string action = "3007";
    }

    public class M_RQDP_set_dailup_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_set_dailup_setting setting;
    }

    public class M_RQDP_set_dailup_setting
    {
        /// <summary>
        /// The field name DIALUP, not the type name dp_dailup, decides the JSON key.
        /// </summary>
        public dp_dailup DIALUP;
    }

    /// <summary>
    /// Disk alarm write. The key in the JSON is "DiskAbnormal", which differs from the class name.
    /// </summary>
    public class M_RQDP_set_diskExpAlarm : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_set_diskExpAlarm_request request;
    }

    public class M_RQDP_set_diskExpAlarm_request
    {
        public M_RQDP_set_diskExpAlarm_payload payload;
        public string action = "3007";
    }

    public class M_RQDP_set_diskExpAlarm_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_set_diskExpAlarm_setting setting;
    }

    public class M_RQDP_set_diskExpAlarm_setting
    {
        /// <summary>
        /// Holds four fixed disk slots, disk0 to disk3, inside dp_diskExpAlarm.
        /// </summary>
        public dp_diskExpAlarm DiskAbnormal;
    }

    /// <summary>
    /// Display write. The setting carries a dp_live block under the key "DISPLAY".
    /// </summary>
    public class M_RQDP_set_display : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_set_display_request request;
    }

    public class M_RQDP_set_display_request
    {
        public M_RQDP_set_display_payload payload;
        public string action = "3007";
    }

    public class M_RQDP_set_display_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_set_display_setting setting;
    }

    public class M_RQDP_set_display_setting
    {
        /// <summary>
        /// The key is "DISPLAY", although the type is dp_live.
        /// </summary>
        public dp_live DISPLAY;
    }

    public class M_RQDP_set_gsensor : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_set_gsensor_request request;
    }

    public class M_RQDP_set_gsensor_request
    {
        public M_RQDP_set_gsensor_payload payload;
        public string action = "3007";
    }

    public class M_RQDP_set_gsensor_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_set_gsensor_setting setting;
    }

    public class M_RQDP_set_gsensor_setting
    {
        public dp_gsensor GSENSOR;
    }

    /// <summary>
    /// IO write. Inputs and outputs travel together in one IOSET block.
    /// </summary>
    public class M_RQDP_set_io : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_set_io_request request;
    }
    public class M_RQDP_set_io_request
    {
        public M_RQDP_set_io_payload payload;
        public string action = "3007";
    }
    public class M_RQDP_set_io_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_set_io_setting setting;
    }
    public class M_RQDP_set_io_setting
    {
        /// <summary>
        /// Written as "IOSET". dp_IO splits this block into input and output channel groups.
        /// </summary>
        public dp_IO IOSET;
    }

    /// <summary>
    /// Base-settings write. The block goes under the key "JTBASE".
    /// </summary>
    public class M_RQDP_set_base :M_RQ
    {
        public M_NetWork network;
        public M_RQDP_set_base_request request;
    }

    public class M_RQDP_set_base_request
    {
        public M_RQDP_set_base_payload payload;
        public string action = "3007";
    }

    public class M_RQDP_set_base_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_set_base_setting setting;
    }

    public class M_RQDP_set_base_setting
    {
        /// <summary>
        /// The key "JTBASE" is spelled as the field name. dp_baseSetting supplies the values.
        /// </summary>
        public dp_baseSetting JTBASE;
    }

    /// <summary>
    /// Wired network write, sent as a dp_wire block under "LOCAL".
    /// </summary>
    public class M_RQDP_set_local : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_set_local_request request;
    }

    public class M_RQDP_set_local_request
    {
        public M_RQDP_set_local_payload payload;
        public string action = "3007";
    }

    public class M_RQDP_set_local_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_set_local_setting setting;
    }

    public class M_RQDP_set_local_setting
    {
        /// <summary>
        /// Key "LOCAL". The type dp_wire holds address fields as strings.
        /// </summary>
        public dp_wire LOCAL;
    }

    /// <summary>
    /// Motion write. It has sixteen per-channel entries under "MOTIONDETECT".
    /// </summary>
    public class M_RQDP_set_motion : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_set_motion_request request;
    }

    public class M_RQDP_set_motion_request
    {
        public M_RQDP_set_motion_payload payload;
        public string action = "3007";
    }

    public class M_RQDP_set_motion_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_set_motion_setting setting;
    }

    public class M_RQDP_set_motion_setting
    {
        /// <summary>
        /// Written as "MOTIONDETECT".
        /// </summary>
        public dp_motion MOTIONDETECT;
    }

    /// <summary>
    /// OSD write. It has eight region slots under "OSD".
    /// </summary>
    public class M_RQDP_set_osd : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_set_osd_request request;
    }

    public class M_RQDP_set_osd_request
    {
        public M_RQDP_set_osd_payload payload;
        public string action = "3007";
    }

    public class M_RQDP_set_osd_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_set_osd_setting setting;
    }

    public class M_RQDP_set_osd_setting
    {
        /// <summary>
        /// Written as "OSD".
        /// </summary>
        public dp_OSD OSD;
    }

    /// <summary>
    /// Power write under the key "POWER".
    /// </summary>
    public class M_RQDP_set_power :M_RQ
    {
        public M_NetWork network;
        public M_RQDP_set_power_request request;
    }

    public class M_RQDP_set_power_request
    {
        public M_RQDP_set_power_payload payload;
        public string action = "3007";
    }

    public class M_RQDP_set_power_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_set_power_setting setting;
    }

    public class M_RQDP_set_power_setting
    {
        /// <summary>
        /// Written as "POWER". dp_power carries timing strings plus seven weekly plan entries.
        /// </summary>
        public dp_power POWER;
    }

    /// <summary>
    /// PTZ write. It has sixteen channel entries under "PTZ".
    /// </summary>
    public class M_RQDP_set_ptz : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_set_ptz_request request;
    }


    public class M_RQDP_set_ptz_request
    {
        public M_RQDP_set_ptz_payload payload;
        public string action = "3007";
    }

    public class M_RQDP_set_ptz_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_set_ptz_setting setting;
    }

    public class M_RQDP_set_ptz_setting
    {
        /// <summary>
        /// Written as "PTZ".
        /// </summary>
        public dp_ptz PTZ;
    }

    /// <summary>
    /// Record write. It is the deepest block in this file and is carried under "RECORD".
    /// </summary>
    public class M_RQDP_set_record : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_set_record_request request;
    }

    public class M_RQDP_set_record_request
    {
        public M_RQDP_set_record_payload payload;
        public string action = "3007";
    }

    public class M_RQDP_set_record_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_set_record_setting setting;
    }

    public class M_RQDP_set_record_setting
    {
        /// <summary>
        /// Written as "RECORD".
        /// </summary>
        public dp_record RECORD;
    }

    /// <summary>
    /// Serial port write. The dp_com block goes under "RSBASE".
    /// </summary>
    public class M_RQDP_set_com :M_RQ
    {
        public M_NetWork network;
        public M_RQDP_set_com_request request;
    }

    public class M_RQDP_set_com_request
    {
        public M_RQDP_set_com_payload payload;
        public string action = "3007";
    }

    public class M_RQDP_set_com_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_set_com_setting setting;
    }

    public class M_RQDP_set_com_setting
    {
        /// <summary>
        /// The key is "RSBASE", not the type name dp_com.
        /// </summary>
        public dp_com RSBASE;
    }

    /// <summary>
    /// Server write. It has four server slots under "SERVER".
    /// </summary>
    public class M_RQDP_set_server : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_set_server_request request;
    }

    public class M_RQDP_set_server_request
    {
        public M_RQDP_set_server_payload payload;
        public string action = "3007";
    }

    public class M_RQDP_set_server_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_set_server_setting setting;
    }

    public class M_RQDP_set_server_setting
    {
        /// <summary>
        /// Written as "SERVER".
        /// </summary>
        public dp_server SERVER;
    }

    /// <summary>
    /// Speed write. It carries seven alarm blocks under "SPEED".
    /// </summary>
    public class M_RQDP_set_speed: M_RQ
    {
        public M_NetWork network;
        public M_RQDP_set_speed_request request;
    }

    public class M_RQDP_set_speed_request
    {
        public M_RQDP_set_speed_payload payload;
        public string action = "3007";
    }

    public class M_RQDP_set_speed_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_set_speed_setting setting;
    }

    public class M_RQDP_set_speed_setting
    {
        /// <summary>
        /// Written as "SPEED".
        /// </summary>
        public dp_speed SPEED;
    }

    /// <summary>
    /// Storage write under "STORE".
    /// </summary>
    public class M_RQDP_set_store : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_set_store_request request;
    }

    public class M_RQDP_set_store_request
    {
        public M_RQDP_set_store_payload payload;
        public string action = "3007";
    }

    public class M_RQDP_set_store_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_set_store_setting setting;
    }

    public class M_RQDP_set_store_setting
    {
        /// <summary>
        /// Written as "STORE".
        /// </summary>
        public dp_store STORE;
    }

    /// <summary>
    /// Temperature write with low and high alarms under "TEMP".
    /// </summary>
    public class M_RQDP_set_temp :M_RQ
    {
        public M_NetWork network;
        public M_RQDP_set_temp_request request;
    }

    public class M_RQDP_set_temp_request
    {
        public M_RQDP_set_temp_payload payload;
        public string action = "3007";
    }

    public class M_RQDP_set_temp_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_set_temp_setting setting;
    }

    public class M_RQDP_set_temp_setting
    {
        /// <summary>
        /// Written as "TEMP".
        /// </summary>
        public dp_temp TEMP;
    }
    /// <summary>
    /// Upgrade write. The dp_devUpgrade block goes under "UPGRADE".
    /// </summary>
    public class M_RQDP_set_upgrade : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_set_upgrade_request request;
    }

    public class M_RQDP_set_upgrade_request
    {
        public M_RQDP_set_upgrade_payload payload;
        public string action = "3007";
    }

    public class M_RQDP_set_upgrade_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_set_upgrade_setting setting;
    }

    public class M_RQDP_set_upgrade_setting
    {
        /// <summary>
        /// Written as "UPGRADE".
        /// </summary>
        public dp_devUpgrade UPGRADE;
    }

    /// <summary>
    /// Video-loss write. The key "VideoLostAlm" is mixed case and is written exactly as spelled.
    /// </summary>
    public class M_RQDP_set_videoLost : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_set_videoLost_request request;
    }

    public class M_RQDP_set_videoLost_request
    {
        public M_RQDP_set_videoLost_payload payload;
        public string action = "3007";
    }

    public class M_RQDP_set_videoLost_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_set_videoLost_setting setting;
    }

    public class M_RQDP_set_videoLost_setting
    {
        /// <summary>
        /// Written as "VideoLostAlm", with sixteen channel entries.
        /// </summary>
        public dp_videoLost VideoLostAlm;
    }

    /// <summary>
    /// Video output write. A dp_videoDisplay block goes under "VIDEOOUT".
    /// </summary>
    public class M_RQDP_set_videoOut : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_set_videoOut_request request;
    }

    public class M_RQDP_set_videoOut_request
    {
        public M_RQDP_set_videoOut_payload payload;
        public string action = "3007";
    }

    public class M_RQDP_set_videoOut_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_set_videoOut_setting setting;
    }

    public class M_RQDP_set_videoOut_setting
    {
        /// <summary>
        /// Written as "VIDEOOUT".
        /// </summary>
        public dp_videoDisplay VIDEOOUT;
    }

    /// <summary>
    /// Voltage write. A dp_vol block goes under "VOLTAGE".
    /// </summary>
    public class M_RQDP_set_voltage : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_set_voltage_request request;
    }

    public class M_RQDP_set_voltage_request
    {
        public M_RQDP_set_voltage_payload payload;
        public string action = "3007";
    }

    public class M_RQDP_set_voltage_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_set_voltage_setting setting;
    }

    public class M_RQDP_set_voltage_setting
    {
        /// <summary>
        /// Written as "VOLTAGE".
        /// </summary>
        public dp_vol VOLTAGE;
    }

    /// <summary>
    /// Wi-Fi write. Its block type dp_wifi is not defined in this file.
    /// </summary>
    public class M_RQDP_set_wifi : M_RQ
    {
        public M_NetWork network;
        public M_RQDP_set_wifi_request request;
    }

    public class M_RQDP_set_wifi_request
    {
        public M_RQDP_set_wifi_payload payload;
        public string action = "3007";
    }

    public class M_RQDP_set_wifi_payload
    {
        public string deviceID;
        public string sessionID;
        public M_RQDP_set_wifi_setting setting;
    }

    public class M_RQDP_set_wifi_setting
    {
        /// <summary>
        /// Written as "WIFI". The fields of dp_wifi come from that type.
        /// </summary>
        public dp_wifi WIFI;
    }

    /// <summary>
    /// Result envelope with action, error and payload as top-level keys. It is marked
    /// [Serializable] for .NET serializers, and Newtonsoft does not need the attribute.
    /// </summary>
    [Serializable]
    public class M_DP_GetResult
    {
        public string action;
        /// <summary>
        /// A string, so any error value arrives as text and callers compare or parse it themselves.
        /// </summary>
        public string error;
        /// <summary>
        /// Typed as object, so Newtonsoft fills it with a JToken such as a JObject rather than a
        /// dp_ class. The caller must convert it, for example with ToObject&lt;T&gt;(), to reach
        /// the fields.
        /// </summary>
        public object payload;
    }

    #region
    /// <summary>
    /// Base class for every setting block in this file, and also for dp_OSD_region. It gives each
    /// of them a "--version" key.
    /// </summary>
    public class M_DPBase
    {
        /// <summary>
        /// JsonProperty maps the field to "--version", a key no C# identifier can spell. Newtonsoft
        /// uses that name for both writing and reading.
        /// </summary>
        [DataMember]
        [JsonProperty(PropertyName = "--version")]
        public string verssion;
    }

    /// <summary>
    /// Clock block. Every value, including switches, is a string, so a value such as "1" goes out
    /// quoted rather than as a JSON number.
    /// </summary>
    public class dp_Clock : M_DPBase
    {
        public string @switch;
        public string timezone;
        public string ntpserver;
        public string Datetype;
        public string buzzerswitch;
        public string Oprtimeout;
    }

    /// <summary>
    /// Dial-up block. Credentials sit beside the other fields as plain strings, with no extra
    /// handling here.
    /// </summary>
    public class dp_dailup : M_DPBase
    {
        public string @switch;
        public string type;
        public string apn;
        public string servercode;
        public string user;
        public string passwd;
        public string SmsService;
    }

    /// <summary>
    /// Four fixed disk slots, disk0 to disk3. With default settings Newtonsoft writes any unset
    /// slot as null.
    /// </summary>
    public class dp_diskExpAlarm : M_DPBase
    {
        public dp_diskExpAlarm_disk disk0;
        public dp_diskExpAlarm_disk disk1;
        public dp_diskExpAlarm_disk disk2;
        public dp_diskExpAlarm_disk disk3;
    }

    /// <summary>
    /// Unlike the other alarm shapes, this one has interval, spells holdTime with a capital T, and
    /// has no record field. When writing, the key is "holdTime" exactly.
    /// </summary>
    public class dp_diskExpAlarm_disk
    {
        public string enable;
        public string interval;
        public string delay;
        public string holdTime;
        public string linkage;
    }

    /// <summary>
    /// DisplayType plus sixteen fixed channels, chn0 to chn15. Channels are fields rather than an
    /// array, so the JSON is an object keyed "chn0" and so on, never a list.
    /// </summary>
    public class dp_live : M_DPBase
    {
        /// <summary>
        /// Applies to the whole display block, unlike the per-channel settings in dp_live_ch.
        /// </summary>
        public string DisplayType;
        public dp_live_ch chn0;
        public dp_live_ch chn1;
        public dp_live_ch chn2;
        public dp_live_ch chn3;
        public dp_live_ch chn4;
        public dp_live_ch chn5;
        public dp_live_ch chn6;
        public dp_live_ch chn7;
        public dp_live_ch chn8;
        public dp_live_ch chn9;
        public dp_live_ch chn10;
        public dp_live_ch chn11;
        public dp_live_ch chn12;
        public dp_live_ch chn13;
        public dp_live_ch chn14;
        public dp_live_ch chn15;
    }

    /// <summary>
    /// Per-channel display values. Brior, Coght and Colntrast are written exactly under those
    /// names, so renaming them changes the keys.
    /// </summary>
    public class dp_live_ch
    {
        public string Brior;
        public string Coght;
        public string Colntrast;
        public string Saturation;
        public string DisPos;
        public string Preview;
        public string ChnName;
    }

    /// <summary>
    /// G-sensor block with five alarm sub-blocks: x, y, z, hit and tilt. Each sub-block uses the
    /// shared six-field alarm layout.
    /// </summary>
    public class dp_gsensor : M_DPBase
    {
        public string @switch;
        public string unit;
        public string brakedirect;
        public string correctx;
        public string correcty;
        /// <summary>
        /// Each axis and event alarm is a separate dp_gsensor_alarm object, so each can be enabled
        /// with its own limit.
        /// </summary>
        public dp_gsensor_alarm xalarm;
        public dp_gsensor_alarm yalarm;
        public dp_gsensor_alarm zalarm;
        public dp_gsensor_alarm hitalarm;
        public dp_gsensor_alarm tiltalarm;
    }

    /// <summary>
    /// Same six fields (enable, limit, delay, record, holdtime, linkage) as dp_speedAlarm,
    /// dp_temp_alarm and dp_vol_alarm, but kept as a separate type.
    /// </summary>
    public class dp_gsensor_alarm
    {
        public string enable;
        public string limit;
        public string delay;
        public string @record;
        public string holdtime;
        public string linkage;
    }

    /// <summary>
    /// Groups sixteen input channels and eight output channels. Both groups use dp_alarmLinkItem
    /// entries.
    /// </summary>
    public class dp_IO : M_DPBase
    {
        public dp_inputchs input;
        public dp_outputchs output;
    }

    /// <summary>
    /// Sixteen input slots, chn0 to chn15.
    /// </summary>
    public class dp_inputchs
    {
        public dp_alarmLinkItem chn0;
        public dp_alarmLinkItem chn1;
        public dp_alarmLinkItem chn2;
        public dp_alarmLinkItem chn3;
        public dp_alarmLinkItem chn4;
        public dp_alarmLinkItem chn5;
        public dp_alarmLinkItem chn6;
        public dp_alarmLinkItem chn7;
        public dp_alarmLinkItem chn8;
        public dp_alarmLinkItem chn9;
        public dp_alarmLinkItem chn10;
        public dp_alarmLinkItem chn11;
        public dp_alarmLinkItem chn12;
        public dp_alarmLinkItem chn13;
        public dp_alarmLinkItem chn14;
        public dp_alarmLinkItem chn15;
    }

    /// <summary>
    /// Only eight output slots, chn0 to chn7, half the input count. A ninth output has no field to
    /// land in.
    /// </summary>
    public class dp_outputchs
    {
        public dp_alarmLinkItem chn0;
        public dp_alarmLinkItem chn1;
        public dp_alarmLinkItem chn2;
        public dp_alarmLinkItem chn3;
        public dp_alarmLinkItem chn4;
        public dp_alarmLinkItem chn5;
        public dp_alarmLinkItem chn6;
        public dp_alarmLinkItem chn7;
    }

    /// <summary>
    /// The six shared alarm fields plus PreviewChn. It is reused for both inputs and outputs.
    /// </summary>
    public class dp_alarmLinkItem
    {
        public string enable;
        public string limit;
        public string delay;
        public string @record;
        public string holdtime;
        public string linkage;
        public string PreviewChn;

    }

    /// <summary>
    /// Base identity block sent under "JTBASE". Devid and TerminalId are separate fields and are
    /// both written.
    /// </summary>
    public class dp_baseSetting : M_DPBase
    {
        public string province;
        public string city;
        public string manufacturer;
		public string Devid;
        public string phonenum;
        public string model;
        public string TerminalId;
        public string color;
        public string license;
        /// <summary>
        /// protocol1 and protocol2 are independent string slots and are written as two keys.
        /// </summary>
        public string protocol1;
        public string protocol2;
        public string gpsInterval;
    }

    /// <summary>
    /// Wired network block. ip, mask, gw, dns, mac and linkType are strings, so no address format
    /// is enforced in this class.
    /// </summary>
    public class dp_wire : M_DPBase
    {
        public string ip;
        public string mask;
        public string gw;
        public string dns;
        public string mac;
        public string linkType;
    }

    /// <summary>
    /// Sixteen fixed motion channels, chn0 to chn15.
    /// </summary>
    public class dp_motion : M_DPBase
    {
        public dp_motion_ch chn0;
        public dp_motion_ch chn1;
        public dp_motion_ch chn2;
        public dp_motion_ch chn3;
        public dp_motion_ch chn4;
        public dp_motion_ch chn5;
        public dp_motion_ch chn6;
        public dp_motion_ch chn7;
        public dp_motion_ch chn8;
        public dp_motion_ch chn9;
        public dp_motion_ch chn10;
        public dp_motion_ch chn11;
        public dp_motion_ch chn12;
        public dp_motion_ch chn13;
        public dp_motion_ch chn14;
        public dp_motion_ch chn15;
    }

    /// <summary>
    /// Each channel nests an alarm block and a Rect block. The chn field repeats the channel as a
    /// value inside its own entry.
    /// </summary>
    public class dp_motion_ch
    {
        public string chn;
        public string Sensitivity;
        /// <summary>
        /// The six shared alarm fields plus PreviewChn, in the same layout as dp_alarmLinkItem.
        /// </summary>
        public dp_motion_alarm alarm;
        public dp_motion_rect Rect;
    }

    public class dp_motion_alarm
    {
        public string enable;
        public string limit;
        public string delay;
        public string @record;
        public string holdtime;
        public string linkage;
        public string PreviewChn;
    }

    /// <summary>
    /// Area given as origin (sx, sy) plus width and height, all as strings. The same four names
    /// appear in dp_OSD_region.
    /// </summary>
    public class dp_motion_rect
    {
        public string sx;
        public string sy;
        public string width;
        public string height;
    }

    /// <summary>
    /// Eight fixed region slots, region0 to region7.
    /// </summary>
    public class dp_OSD : M_DPBase
    {
        public dp_OSD_region region0;
        public dp_OSD_region region1;
        public dp_OSD_region region2;
        public dp_OSD_region region3;
        public dp_OSD_region region4;
        public dp_OSD_region region5;
        public dp_OSD_region region6;
        public dp_OSD_region region7;
    }

    /// <summary>
    /// Derives from M_DPBase, so every region also carries its own "--version" key inside the OSD
    /// block.
    /// </summary>
    public class dp_OSD_region : M_DPBase
    {
        public string sx;
        public string sy;
        public string width;
        public string height;
        public string type;
        public string text;
    }

    /// <summary>
    /// Power block with on and off timing strings, reboot fields, and seven plan entries week0 to
    /// week6.
    /// </summary>
    public class dp_power : M_DPBase
    {
        public string @switch;
        public string delay;
        public string ScreenOffTime;
        public string PowerOnTime;
        public string PowerOffTime;
        public string AccPoweroffRecEnable;
        public string AccOffRecTime;
        public string TimeRebootEn;
        public string RebootTime;
        /// <summary>
        /// One dp_power_plan per weekN field, seven in all. Each holds four time strings.
        /// </summary>
        public dp_power_plan week0;
        public dp_power_plan week1;
        public dp_power_plan week2;
        public dp_power_plan week3;
        public dp_power_plan week4;
        public dp_power_plan week5;
        public dp_power_plan week6;
    }

    /// <summary>
    /// Four time slots, time0 to time3, all free-form strings.
    /// </summary>
    public class dp_power_plan
    {
            public string time0;
            public string time1;
            public string time2;
            public string time3;
    }

    /// <summary>
    /// Sixteen fixed PTZ channels.
    /// </summary>
    public class dp_ptz : M_DPBase
    {
        public dp_ptz_ch chn0;
        public dp_ptz_ch chn1;
        public dp_ptz_ch chn2;
        public dp_ptz_ch chn3;
        public dp_ptz_ch chn4;
        public dp_ptz_ch chn5;
        public dp_ptz_ch chn6;
        public dp_ptz_ch chn7;
        public dp_ptz_ch chn8;
        public dp_ptz_ch chn9;
        public dp_ptz_ch chn10;
        public dp_ptz_ch chn11;
        public dp_ptz_ch chn12;
        public dp_ptz_ch chn13;
        public dp_ptz_ch chn14;
        public dp_ptz_ch chn15;
    }

    /// <summary>
    /// The field Perset is written under that exact key.
    /// </summary>
    public class dp_ptz_ch
    {
        public string Protocol;
        public string Number;
        public string  Perset;
    }

    /// <summary>
    /// Record block. It has scalar options, a schedule (RecTimers), main and sub channel groups of
    /// sixteen each, and an IPC group of eight.
    /// </summary>
    public class dp_record : M_DPBase
    {
        public string SysNorm;
        public string RecMode;
        public string AutoCover;
        public string AOVolume;
        public string AudioType;
        public string PackTime;
        public string CameraType;
        /// <summary>
        /// Eight schedule entries, time0 to time7. Each allows two start and end windows.
        /// </summary>
        public dp_record_times RecTimers;
        /// <summary>
        /// MainChn and SubChn share dp_record_chs, so both have the same sixteen channels and
        /// per-channel fields.
        /// </summary>
        public dp_record_chs MainChn;
        public dp_record_chs SubChn;
        /// <summary>
        /// Only eight IPC slots, versus sixteen in MainChn and SubChn.
        /// </summary>
        public dp_record_ipcchn IPCChn;
    }

    public class dp_record_times
    {
        public dp_record_timeItem time0;
        public dp_record_timeItem time1;
        public dp_record_timeItem time2;
        public dp_record_timeItem time3;
        public dp_record_timeItem time4;
        public dp_record_timeItem time5;
        public dp_record_timeItem time6;
        public dp_record_timeItem time7;
    }

    /// <summary>
    /// Two windows per entry: start1 to end1 and start2 to end2.
    /// </summary>
    public class dp_record_timeItem
    {
        public string   start1;
        public string   end1;
        public string   start2;
        public string   end2;
    }

    public class dp_record_chs
    {
        public dp_record_ch chn0;
        public dp_record_ch chn1;
        public dp_record_ch chn2;
        public dp_record_ch chn3;
        public dp_record_ch chn4;
        public dp_record_ch chn5;
        public dp_record_ch chn6;
        public dp_record_ch chn7;
        public dp_record_ch chn8;
        public dp_record_ch chn9;
        public dp_record_ch chn10;
        public dp_record_ch chn11;
        public dp_record_ch chn12;
        public dp_record_ch chn13;
        public dp_record_ch chn14;
        public dp_record_ch chn15;
    }

    /// <summary>
    /// Per-stream encoding values such as FrameRate, Bitrate and Gop, all sent as strings.
    /// </summary>
    public class dp_record_ch
    {
        public string isRec;
        public string FrameRate;
        public string Resolution;
        public string Quality;
        public string HaveAudio;
        public string Bitrate;
        public string PicLevel;
        public string Gop;
        public string Mirror;
    }


    public class dp_record_ipcchn
    {
        public dp_record_ipc  chn0;
        public dp_record_ipc  chn1;
        public dp_record_ipc  chn2;
        public dp_record_ipc  chn3;
        public dp_record_ipc  chn4;
        public dp_record_ipc  chn5;
        public dp_record_ipc  chn6;
        public dp_record_ipc  chn7;
    }

    /// <summary>
    /// One IPC camera entry. Credentials and two RTSP URL slots are plain strings, with no extra
    /// handling in this class.
    /// </summary>
    public class dp_record_ipc
    {
        public string isOpen;
        public string DevType;
        public string Protocol;
        public string ChlNo;
        public string CameraPort;
        public string CameraIP;
        public string UserName;
        public string UserPwd;
        public string ipcAddr;
        public string rtspUrl_0;
        public string rtspUrl_1 ;
    }


    /// <summary>
    /// Two serial port slots, rs0 and rs1.
    /// </summary>
    public class dp_com : M_DPBase
    {
        public dp_com_ch rs0;
        public dp_com_ch rs1;
    }

    /// <summary>
    /// Line settings (baudrate, databit, stopbit, parity) plus func, all as strings.
    /// </summary>
    public class dp_com_ch
    {
        public string baudrate;
        public string databit;
        public string stopbit;
        public string parity;
        public string func;
    }

    /// <summary>
    /// Four server slots, server0 to server3.
    /// </summary>
    public class dp_server :M_DPBase
    {
        public dp_serverItem server0;
        public dp_serverItem server1;
        public dp_serverItem server2;
        public dp_serverItem server3;
    }

    /// <summary>
    /// Each slot has a main and a backup endpoint, each with an address, a port and a UDP port.
    /// </summary>
    public class dp_serverItem
    {
        public string enable;
        public string conntype;
        public string mainip;
        public string mainport;
        public string mainudpport;
        public string bakip;
        public string bakport;
        public string bakudpport;
    }

    /// <summary>
    /// Speed block with source and unit settings plus seven alarm sub-blocks, from stop through
    /// harsh acceleration.
    /// </summary>
    public class dp_speed: M_DPBase
    {
        public string source;
        public string unit;
        public string pulse;
        public string posmode;
        public dp_speedAlarm stopalarm;
        public dp_speedAlarm lowprealarm;
        public dp_speedAlarm lowalarm;
        public dp_speedAlarm highprealarm;
        public dp_speedAlarm highalarm;
        public dp_speedAlarm harshbraking;
        public dp_speedAlarm harshacc;
    }

    /// <summary>
    /// Same six-field alarm layout as the other alarm classes.
    /// </summary>
    public class dp_speedAlarm
    {
            public string enable;
            public string limit;
            public string delay;
            public string @record;
            public string holdtime;
            public string linkage;
    }

    /// <summary>
    /// Storage block. stdpart and priblksize share one type, so both have six disk slots.
    /// </summary>
    public class dp_store : M_DPBase
    {
        public string prerecord;
        public string delayrecord;
        public string protectEnable;
        public string protectday;
        public string sendEnable;
        /// <summary>
        /// Six disk slots, disk0 to disk5, compared with four in dp_diskExpAlarm.
        /// </summary>
        public dp_store_diskInfo diskinfo;
        public dp_store_diskParts stdpart;
        public dp_store_diskParts priblksize;
    }

    public class dp_store_diskInfo
    {
        public string disk0;
        public string disk1;
        public string disk2;
        public string disk3;
        public string disk4;
        public string disk5;
    }

    /// <summary>
    /// Six string slots, disk0 to disk5, reused by two differently named fields in dp_store.
    /// </summary>
    public class dp_store_diskParts
    {
        public string disk0;
        public string disk1;
        public string disk2;
        public string disk3;
        public string disk4;
        public string disk5;
    }

    /// <summary>
    /// Temperature block with a unit and separate low (lalarm) and high (halarm) alarms.
    /// </summary>
    public class dp_temp : M_DPBase
    {
        public string unit;
        public dp_temp_alarm lalarm;
        public dp_temp_alarm halarm;
    }

    /// <summary>
    /// Same six-field alarm layout as dp_vol_alarm.
    /// </summary>
    public class dp_temp_alarm
    {
        public string enable;
        public string limit;
        public string delay;
        public string @record;
        public string holdtime;
        public string linkage;
    }

    /// <summary>
    /// Upgrade endpoint block with ip, port, user and passwd as plain strings.
    /// </summary>
    public class dp_devUpgrade : M_DPBase
    {
        public string ip;
        public string port;
        public string user;
        public string passwd;
    }

    /// <summary>
    /// Sixteen fixed video-loss channels.
    /// </summary>
    public class dp_videoLost : M_DPBase
    {
        public dp_videoLost_ch chn0;
        public dp_videoLost_ch chn1;
        public dp_videoLost_ch chn2;
        public dp_videoLost_ch chn3;
        public dp_videoLost_ch chn4;
        public dp_videoLost_ch chn5;
        public dp_videoLost_ch chn6;
        public dp_videoLost_ch chn7;
        public dp_videoLost_ch chn8;
        public dp_videoLost_ch chn9;
        public dp_videoLost_ch chn10;
        public dp_videoLost_ch chn11;
        public dp_videoLost_ch chn12;
        public dp_videoLost_ch chn13;
        public dp_videoLost_ch chn14;
        public dp_videoLost_ch chn15;
    }

    /// <summary>
    /// Has no record field, unlike the other alarm shapes, and so writes five keys.
    /// </summary>
    public class dp_videoLost_ch
    {
        public string enable;
        public string limit;
        public string delay;
        public string holdtime;
        public string linkage;
    }

    /// <summary>
    /// Video output block. The chn field is a single string, not a per-channel group.
    /// </summary>
    public class dp_videoDisplay: M_DPBase
    {
        public string mode;
        public string chn;
        public string ShowNum;
        public string LoopTime;
    }

    /// <summary>
    /// Voltage block with powerdelay plus low and high alarms.
    /// </summary>
    public class dp_vol : M_DPBase
    {
        public string powerdelay;
        public dp_vol_alarm lalarm;
        public dp_vol_alarm halarm;
    }

    /// <summary>
    /// Same six-field alarm layout as dp_temp_alarm, kept as its own type.
    /// </summary>
    public class dp_vol_alarm
    {
        public string enable;
        public string limit;
        public string delay;
        public string @record;
        public string holdtime;
        public string linkage;
    }
    #endregion

}
