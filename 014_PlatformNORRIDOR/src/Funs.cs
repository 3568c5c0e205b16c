using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Serialization;
using WELTEVIA.Fenrolia;
using WELTEVIA.Model.DevParam;
using VSBase;

namespace Platform.NORRIDOR
{
    class Funs
    {
        public static T PtrToStruct<T>(IntPtr ptr)
        {
            // Copies the native memory at ptr into a new managed T. T must have a layout the
            // marshaller can map, and ptr must point to at least the marshalled size of T.
            T aa = (T)Marshal.PtrToStructure(ptr, typeof(T));
            return aa;
        }

        /// <summary>
        /// Returns bits indexBegin through indexEnd of source, both inclusive, shifted down to bit
        /// 0. Example: source 0xB4 (binary 10110100), indexBegin 2, indexEnd 4 gives binary 101,
        /// which is 5.
        /// </summary>
        public static UInt32 GetData(UInt32 source, int indexBegin, int indexEnd)
        {
            try
            {
                UInt32 result = 0;
                // The shift drops the bits below indexBegin, so the loop only has to read the low
                // (indexEnd - indexBegin + 1) bits. C# takes a uint shift count modulo 32.
                UInt32 tempData = (UInt32)source >> indexBegin;
                // If indexEnd is less than indexBegin the loop never runs and the result is 0.
                for (int i = 0; i <= indexEnd - indexBegin; i++)
                {
                    // Reads bit i of the shifted value as 0 or 1. In C#, >> binds tighter than &,
                    // so this is (tempData >> i) & 1.
                    var value = tempData >> i & (UInt32)1;
                    // Adds 2^i for each set bit, which rebuilds the field value bit by bit.
                    result += (UInt32)Math.Pow(2, i) * value;
                }
                return result;
            }
            catch(Exception ex)
            {
                // Any exception is reported as 0, so a caller cannot tell a failure apart from a
                // field whose value is 0.
                return 0;
            }
        }

        /// <summary>
        /// TTX报警事件类型转VMP报警类型
        /// </summary>
        public static WELTEVIA.Fenrolia.EventType ParseEventType(SDKImport.GPS_EventType etNORRIDOR)
        {
            // Many device codes have no platform counterpart and fall to 默认, so this mapping loses
            // information. A round trip through ParseToNORRIDOREventType does not always give back the
            // starting code.
            switch (etNORRIDOR)
            {
                // GPS_ALARM_TYPE_ALL and every unlisted device code both become 默认.
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_ALL:
                    return WELTEVIA.Fenrolia.EventType.默认;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CUSTOM:
                    return WELTEVIA.Fenrolia.EventType.用户自定义;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_URGENCY_BUTTON:
                    return WELTEVIA.Fenrolia.EventType.紧急报警按钮被触发;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_SHAKE:
                    return WELTEVIA.Fenrolia.EventType.振动报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_VIDEO_LOST:
                    return WELTEVIA.Fenrolia.EventType.视频丢失;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_VIDEO_MASK:
                    return WELTEVIA.Fenrolia.EventType.视频遮挡;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DOOR_OPEN_LAWLESS:
                    return WELTEVIA.Fenrolia.EventType.车门异常打开;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_WRONG_PWD:
                    return WELTEVIA.Fenrolia.EventType.疑似恶意破坏报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_FIRE_LOWLESS:
                    return WELTEVIA.Fenrolia.EventType.消防通道阻塞;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_TEMPERATOR:
                    return WELTEVIA.Fenrolia.EventType.温度异常;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DISK_ERROR:
                    return WELTEVIA.Fenrolia.EventType.硬盘故障;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_OVERSPEED:
                    return WELTEVIA.Fenrolia.EventType.超速报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_BEYOND_BOUNDS:
                    return WELTEVIA.Fenrolia.EventType.超出报警设置的边界;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DOOR_ABNORMAL:
                    return WELTEVIA.Fenrolia.EventType.车门口异常报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_PARK_TOO_LONG:
                    return WELTEVIA.Fenrolia.EventType.停车时间过长;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_MOTION:
                    return WELTEVIA.Fenrolia.EventType.启动运动;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_ACC_ON:
                    return WELTEVIA.Fenrolia.EventType.ACC关;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DEV_ONLINE:
                    return WELTEVIA.Fenrolia.EventType.设备上线;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_GPS_SIGNAL_LOSS:
                    return WELTEVIA.Fenrolia.EventType.卫星定位丢失报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_1:
                    return WELTEVIA.Fenrolia.EventType.IO报警1;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_2:
                    return WELTEVIA.Fenrolia.EventType.IO报警2;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_3:
                    return WELTEVIA.Fenrolia.EventType.IO报警3;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_4:
                    return WELTEVIA.Fenrolia.EventType.IO报警4;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_5:
                    return WELTEVIA.Fenrolia.EventType.IO报警5;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_6:
                    return WELTEVIA.Fenrolia.EventType.IO报警6;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_7:
                    return WELTEVIA.Fenrolia.EventType.IO报警7;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_8:
                    return WELTEVIA.Fenrolia.EventType.IO报警8;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IN_FENCE:
                    return WELTEVIA.Fenrolia.EventType.ALARM_TYPE_IN_FENCE;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_OUT_FENCE:
                    return WELTEVIA.Fenrolia.EventType.ALARM_TYPE_OUT_FENCE;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IN_FENCE_OVER_SPEED:
                    return WELTEVIA.Fenrolia.EventType.ALARM_TYPE_IN_FENCE_OVER_SPEED;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_OUT_FENCE_OVER_SPEED:
                    return WELTEVIA.Fenrolia.EventType.ALARM_TYPE_OUT_FENCE_OVER_SPEED;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IN_FENCE_LOW_SPEED:
                    return WELTEVIA.Fenrolia.EventType.ALARM_TYPE_IN_FENCE_LOW_SPEED;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_OUT_FENCE_LOW_SPEED:
                    return WELTEVIA.Fenrolia.EventType.ALARM_TYPE_OUT_FENCE_LOW_SPEED;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IN_FENCE_STOP:
                    return WELTEVIA.Fenrolia.EventType.ALARM_TYPE_IN_FENCE_STOP;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_OUT_FENCE_STOP:
                    return WELTEVIA.Fenrolia.EventType.ALARM_TYPE_OUT_FENCE_STOP;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_FIRE:
                    return WELTEVIA.Fenrolia.EventType.默认;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_PANIC:
                    return WELTEVIA.Fenrolia.EventType.默认;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IMAGE_UPLOAD:
                    return WELTEVIA.Fenrolia.EventType.图片上传事件;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DISK1_NO_EXIST:
                    return WELTEVIA.Fenrolia.EventType.SD卡1不存在;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DISK2_NO_EXIST:
                    return WELTEVIA.Fenrolia.EventType.SD卡2不存在;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_9:
                    return WELTEVIA.Fenrolia.EventType.IO报警9;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_10:
                    return WELTEVIA.Fenrolia.EventType.IO报警10;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_11:
                    return WELTEVIA.Fenrolia.EventType.IO报警11;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_12:
                    return WELTEVIA.Fenrolia.EventType.IO报警12;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_GPS_UNENABLE:
                    return WELTEVIA.Fenrolia.EventType.GPS模块失效;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_REFUEL:
                    return WELTEVIA.Fenrolia.EventType.调度车辆添油;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_STILL_FUEL:
                    return WELTEVIA.Fenrolia.EventType.调度车辆漏油;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_FATIGUE:
                    return WELTEVIA.Fenrolia.EventType.疲劳驾驶;
                // Each device "END_" code maps to the platform's matching 恢复/结束/解除 type, so an
                // alarm and its recovery stay paired.
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_USEDEFINE:
                    return WELTEVIA.Fenrolia.EventType.恢复用户自定义;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_URGENCY_BUTTON:
                    return WELTEVIA.Fenrolia.EventType.恢复紧急报警按钮被触发;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_SHAKE:
                    return WELTEVIA.Fenrolia.EventType.恢复报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_VIDEO_LOST:
                    return WELTEVIA.Fenrolia.EventType.恢复视频丢失;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_VIDEO_MASK:
                    return WELTEVIA.Fenrolia.EventType.恢复视频遮挡;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_DOOR_OPEN_LAWLESS:
                    return WELTEVIA.Fenrolia.EventType.恢复车门异常打开;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_WRONG_PWD:
                    return WELTEVIA.Fenrolia.EventType.恢复疑似恶意破坏报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_FIRE_LOWLESS:
                    return WELTEVIA.Fenrolia.EventType.恢复消防通道阻塞;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_TEMPERATOR:
                    return WELTEVIA.Fenrolia.EventType.恢复温度异常;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_DISK_ERROR:
                    return WELTEVIA.Fenrolia.EventType.恢复硬盘故障;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_OVERSPEED:
                    return WELTEVIA.Fenrolia.EventType.恢复超速报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_BEYOND_BOUNDS:
                    return WELTEVIA.Fenrolia.EventType.恢复超出报警设置的边界;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_DOOR_ABNORMAL:
                    return WELTEVIA.Fenrolia.EventType.恢复车门口异常报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_PARK_TOO_LONG:
                    return WELTEVIA.Fenrolia.EventType.恢复停车时间过长;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_MOTION:
                    return WELTEVIA.Fenrolia.EventType.恢复启动运动;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_ACC_OFF:
                    return WELTEVIA.Fenrolia.EventType.ACC开;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DEV_DISONLINE:
                    return WELTEVIA.Fenrolia.EventType.设备下线;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_GPS_SIGNAL_LOSS:
                    return WELTEVIA.Fenrolia.EventType.恢复卫星定位丢失报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_1:
                    return WELTEVIA.Fenrolia.EventType.恢复IO报警1;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_2:
                    return WELTEVIA.Fenrolia.EventType.恢复IO报警2;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_3:
                    return WELTEVIA.Fenrolia.EventType.恢复IO报警3;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_4:
                    return WELTEVIA.Fenrolia.EventType.恢复IO报警4;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_5:
                    return WELTEVIA.Fenrolia.EventType.恢复IO报警5;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_6:
                    return WELTEVIA.Fenrolia.EventType.恢复IO报警6;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_7:
                    return WELTEVIA.Fenrolia.EventType.恢复IO报警7;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_8:
                    return WELTEVIA.Fenrolia.EventType.恢复IO报警8;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IN_FENCE:
                    return WELTEVIA.Fenrolia.EventType.ALARM_TYPE_END_IN_FENCE;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_OUT_FENCE:
                    return WELTEVIA.Fenrolia.EventType.ALARM_TYPE_END_OUT_FENCE;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IN_FENCE_OVER_SPEED:
                    return WELTEVIA.Fenrolia.EventType.ALARM_TYPE_END_IN_FENCE_OVER_SPEED;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_OUT_FENCE_OVER_SPEED:
                    return WELTEVIA.Fenrolia.EventType.ALARM_TYPE_END_OUT_FENCE_OVER_SPEED;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IN_FENCE_LOW_SPEED:
                    return WELTEVIA.Fenrolia.EventType.ALARM_TYPE_END_IN_FENCE_LOW_SPEED;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_OUT_FENCE_LOW_SPEED:
                    return WELTEVIA.Fenrolia.EventType.ALARM_TYPE_END_OUT_FENCE_LOW_SPEED;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IN_FENCE_STOP:
                    return WELTEVIA.Fenrolia.EventType.ALARM_TYPE_END_IN_FENCE_STOP;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_OUT_FENCE_STOP:
                    return WELTEVIA.Fenrolia.EventType.ALARM_TYPE_END_OUT_FENCE_STOP;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_GPS_UNENABLE:
                    return WELTEVIA.Fenrolia.EventType.恢复GPS模块失效;
                // Recovery of refuel and still-fuel maps to 默认, while the start codes map to
                // 调度车辆添油 and 调度车辆漏油.
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_REFUEL:
                    return WELTEVIA.Fenrolia.EventType.默认;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_STILL_FUEL:
                    return WELTEVIA.Fenrolia.EventType.默认;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_9:
                    return WELTEVIA.Fenrolia.EventType.恢复IO报警9;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_10:
                    return WELTEVIA.Fenrolia.EventType.恢复IO报警10;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_11:
                    return WELTEVIA.Fenrolia.EventType.恢复IO报警11;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_12:
                    return WELTEVIA.Fenrolia.EventType.恢复IO报警12;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_FATIGUE:
                    return WELTEVIA.Fenrolia.EventType.恢复疲劳驾驶;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_PARK:
                    return WELTEVIA.Fenrolia.EventType.停车;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_PARK_ACCON:
                    return WELTEVIA.Fenrolia.EventType.停车ACC开;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_NET_FLOW:
                    return WELTEVIA.Fenrolia.EventType.车载流量统计;
                // The event form and the alarm form of refuel and still-fuel map to the same
                // platform types as the alarm codes above.
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_REFUEL:
                    return WELTEVIA.Fenrolia.EventType.调度车辆添油;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_STILL_FUEL:
                    return WELTEVIA.Fenrolia.EventType.调度车辆漏油;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_OVERSPEED:
                    return WELTEVIA.Fenrolia.EventType.超速报警;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_FENCE_ACCESS:
                    return WELTEVIA.Fenrolia.EventType.进出区域;
                // Fence parking is reported as the in-fence stop alarm type.
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_FENCE_PARK:
                    return WELTEVIA.Fenrolia.EventType.ALARM_TYPE_IN_FENCE_STOP;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_FILE_UPLOAD:
                    return WELTEVIA.Fenrolia.EventType.文件上传完成事件;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_STATION_INFO:
                    return WELTEVIA.Fenrolia.EventType.下发站点数成功通知;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_SEA_STATUS:
                    return WELTEVIA.Fenrolia.EventType.默认;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_OVERSPEED_WARNING:
                    return WELTEVIA.Fenrolia.EventType.车速超速预警提示;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_LOWSPEED_WARNING:
                    return WELTEVIA.Fenrolia.EventType.车速低速预警提示;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_DRIVER:
                    return WELTEVIA.Fenrolia.EventType.司机身份验证结果推送;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_OVER_STATION:
                    return WELTEVIA.Fenrolia.EventType.超过站点限制;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_EXCEED_STATION:
                    return WELTEVIA.Fenrolia.EventType.未到指定站点;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_TASK_READ:
                    return WELTEVIA.Fenrolia.EventType.默认;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_TASK_REPLY:
                    return WELTEVIA.Fenrolia.EventType.默认;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_MOBILE_USEDEFINE:
                    return WELTEVIA.Fenrolia.EventType.默认;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_TALK_BACK_REQ:
                    return WELTEVIA.Fenrolia.EventType.语音对讲请求;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DEVICE_INFO_CHANGE:
                    return WELTEVIA.Fenrolia.EventType.配置状态改变;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_SNAPSHOT_FINISH:
                    return WELTEVIA.Fenrolia.EventType.图片抓拍完成通知;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DOWN_FINISH:
                    return WELTEVIA.Fenrolia.EventType.ALARM_TYPE_FILE_TRANS_LINK_DISCONNECT;
                // Both device-info-change codes map to 配置状态改变.
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DEVICE_INFO_CHANGE_EX:
                    return WELTEVIA.Fenrolia.EventType.配置状态改变;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_TRANS_PORT:
                    return WELTEVIA.Fenrolia.EventType.连接状态切换通知;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_NIGHT_DRIVING:
                    return WELTEVIA.Fenrolia.EventType.夜间驾驶;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_NIGHT_DRIVING:
                    return WELTEVIA.Fenrolia.EventType.恢复夜间驾驶;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_GATHERING:
                    return WELTEVIA.Fenrolia.EventType.默认;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_GATHERING:
                    return WELTEVIA.Fenrolia.EventType.默认;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_USP_CUT:
                    return WELTEVIA.Fenrolia.EventType.UPS断电告警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_USP_CUT:
                    return WELTEVIA.Fenrolia.EventType.恢复UPS断电告警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_HDD_HIGH_TEMPERATURE:
                    return WELTEVIA.Fenrolia.EventType.硬盘温度过高预警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_HDD_HIGH_TEMPERATURE:
                    return WELTEVIA.Fenrolia.EventType.恢复硬盘温度过高预警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_BEFORE_BOARD_OPENED:
                    return WELTEVIA.Fenrolia.EventType.机箱开锁告警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_BEFORE_BOARD_OPENED:
                    return WELTEVIA.Fenrolia.EventType.恢复机箱开锁告警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_TURN_OFF:
                    return WELTEVIA.Fenrolia.EventType.通知APP页面正在退出;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DISK_SPACE_WARNING:
                    return WELTEVIA.Fenrolia.EventType.存储空间告警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_DISK_SPACE_WARNING:
                    return WELTEVIA.Fenrolia.EventType.恢复存储空间告警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_GSENSOR:
                    return WELTEVIA.Fenrolia.EventType.设备姿态异常;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_GSENSOR:
                    return WELTEVIA.Fenrolia.EventType.恢复设备姿态异常;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_SIM_LOST:
                    return WELTEVIA.Fenrolia.EventType.对内IO报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_SIM_LOST:
                    return WELTEVIA.Fenrolia.EventType.恢复对内IO报警;
                // The area overspeed codes, both the plain and the CMS variants, fold into the
                // in-fence overspeed type.
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_AREA_OVERSPEED:
                    return WELTEVIA.Fenrolia.EventType.ALARM_TYPE_IN_FENCE_OVER_SPEED;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_WARNING:
                    return WELTEVIA.Fenrolia.EventType.默认;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_GNSS_MOD_ERR:
                    return WELTEVIA.Fenrolia.EventType.定位模块故障;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_GNSS_WIRE_MISS:
                    return WELTEVIA.Fenrolia.EventType.定位天线未接或断开;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_GNSS_WIRE_SHORTAGE:
                    return WELTEVIA.Fenrolia.EventType.定位天线短路;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_VOLTAGE_LOW:
                    return WELTEVIA.Fenrolia.EventType.终端主电源欠压;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_POWER_OFF:
                    return WELTEVIA.Fenrolia.EventType.终端主电电源掉电;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_LCD_ERR:
                    return WELTEVIA.Fenrolia.EventType.终端LCD或显示器故障;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_TTS_MOD_ERR:
                    return WELTEVIA.Fenrolia.EventType.终端TTS模块故障;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CAMERA_MOD_ERR:
                    return WELTEVIA.Fenrolia.EventType.摄像头故障;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DIRVE_TIMEOUT:
                    return WELTEVIA.Fenrolia.EventType.当日累计驾驶超时;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_AREA_INOUT:
                    return WELTEVIA.Fenrolia.EventType.区域进出报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_LINE_INOUT:
                    return WELTEVIA.Fenrolia.EventType.路线进出报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_LINE_DRIVE_TIME:
                    return WELTEVIA.Fenrolia.EventType.默认;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_LINE_DEVIATE:
                    return WELTEVIA.Fenrolia.EventType.路线偏离报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_VSS_ERR:
                    return WELTEVIA.Fenrolia.EventType.车辆VSS故障;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_OIL_ABNORMAL:
                    return WELTEVIA.Fenrolia.EventType.车辆油量异常;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_STOLEN:
                    return WELTEVIA.Fenrolia.EventType.车辆被盗;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_MOVE_LAWLESS:
                    return WELTEVIA.Fenrolia.EventType.车辆非法点火报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_COLLISION:
                    return WELTEVIA.Fenrolia.EventType.车辆碰撞侧翻报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_AREA_OVERSPEED:
                    return WELTEVIA.Fenrolia.EventType.ALARM_TYPE_END_IN_FENCE_OVER_SPEED;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_WARNING:
                    return WELTEVIA.Fenrolia.EventType.默认;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_GNSS_MOD_ERR:
                    return WELTEVIA.Fenrolia.EventType.恢复定位模块故障;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_GNSS_WIRE_MISS:
                    return WELTEVIA.Fenrolia.EventType.恢复定位天线未接或断开;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_GNSS_WIRE_SHORTAGE:
                    return WELTEVIA.Fenrolia.EventType.恢复定位天线短路;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_VOLTAGE_LOW:
                    return WELTEVIA.Fenrolia.EventType.恢复终端主电源欠压;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_POWER_OFF:
                    return WELTEVIA.Fenrolia.EventType.恢复终端主电电源掉电;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_LCD_ERR:
                    return WELTEVIA.Fenrolia.EventType.恢复终端LCD或显示器故障;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_TTS_MOD_ERR:
                    return WELTEVIA.Fenrolia.EventType.恢复终端TTS模块故障;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CAMERA_MOD_ERR:
                    return WELTEVIA.Fenrolia.EventType.恢复摄像头故障;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_DIRVE_TIMEOUT:
                    return WELTEVIA.Fenrolia.EventType.恢复当日累计驾驶超时;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_AREA_INOUT:
                    return WELTEVIA.Fenrolia.EventType.恢复区域进出报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_LINE_INOUT:
                    return WELTEVIA.Fenrolia.EventType.恢复路线进出报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_LINE_DRIVE_TIME:
                    return WELTEVIA.Fenrolia.EventType.默认;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_LINE_DEVIATE:
                    return WELTEVIA.Fenrolia.EventType.恢复路线偏离报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_VSS_ERR:
                    return WELTEVIA.Fenrolia.EventType.恢复车辆VSS故障;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_OIL_ABNORMAL:
                    return WELTEVIA.Fenrolia.EventType.恢复车辆油量异常;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_STOLEN:
                    return WELTEVIA.Fenrolia.EventType.恢复车辆被盗;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_MOVE_LAWLESS:
                    return WELTEVIA.Fenrolia.EventType.恢复车辆非法点火报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_COLLISION:
                    return WELTEVIA.Fenrolia.EventType.恢复车辆碰撞侧翻报警;
                // The CMS variants reuse the platform types of the matching non-CMS alarms, so the
                // platform cannot tell the two sources apart.
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_AREA_OVERSPEED:
                    return WELTEVIA.Fenrolia.EventType.ALARM_TYPE_IN_FENCE_OVER_SPEED;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_AREA_LOWSPEED:
                    return WELTEVIA.Fenrolia.EventType.ALARM_TYPE_IN_FENCE_LOW_SPEED;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_AREA_INOUT:
                    return WELTEVIA.Fenrolia.EventType.区域进出报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_LINE_INOUT:
                    return WELTEVIA.Fenrolia.EventType.路线进出报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_OVERSPEED:
                    return WELTEVIA.Fenrolia.EventType.超速报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_LOWSPEED:
                    return WELTEVIA.Fenrolia.EventType.低速报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_FATIGUE:
                    return WELTEVIA.Fenrolia.EventType.疲劳驾驶;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_PARK_TOO_LONG:
                    return WELTEVIA.Fenrolia.EventType.停车时间过长;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_AREA_POINT:
                    return WELTEVIA.Fenrolia.EventType.默认;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_LINE_OVERSPEED:
                    return WELTEVIA.Fenrolia.EventType.超速报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_LINE_LOWSPEED:
                    return WELTEVIA.Fenrolia.EventType.低速报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_ROAD_LVL_OVERSPEED:
                    return WELTEVIA.Fenrolia.EventType.超速报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_AREA_OVERSPEED:
                    return WELTEVIA.Fenrolia.EventType.ALARM_TYPE_END_IN_FENCE_OVER_SPEED;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_AREA_LOWSPEED:
                    return WELTEVIA.Fenrolia.EventType.ALARM_TYPE_END_IN_FENCE_LOW_SPEED;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_AREA_INOUT:
                    return WELTEVIA.Fenrolia.EventType.恢复区域进出报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_LINE_INOUT:
                    return WELTEVIA.Fenrolia.EventType.恢复路线进出报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_OVERSPEED:
                    return WELTEVIA.Fenrolia.EventType.恢复超速报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_LOWSPEED:
                    return WELTEVIA.Fenrolia.EventType.恢复低速报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_FATIGUE:
                    return WELTEVIA.Fenrolia.EventType.恢复疲劳驾驶;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_PARK_TOO_LONG:
                    return WELTEVIA.Fenrolia.EventType.恢复停车时间过长;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_AREA_POINT:
                    return WELTEVIA.Fenrolia.EventType.默认;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_LINE_OVERSPEED:
                    return WELTEVIA.Fenrolia.EventType.恢复超速报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_LINE_LOWSPEED:
                    return WELTEVIA.Fenrolia.EventType.恢复低速报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_ROAD_LVL_OVERSPEED:
                    return WELTEVIA.Fenrolia.EventType.恢复超速报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_TASK_FINISHED:
                    return WELTEVIA.Fenrolia.EventType.任务完成通知事件;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_URGENCY_BUTTON_5:
                    return WELTEVIA.Fenrolia.EventType.默认;
                case SDKImport.GPS_EventType.GPS_ALAMT_TYPE_SWIPE_CARD:
                    return WELTEVIA.Fenrolia.EventType.刷卡认证结果推送;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_FTP_TASK_NOTIFY:
                    return WELTEVIA.Fenrolia.EventType.主动下载文件完成;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_TPMS:
                    return WELTEVIA.Fenrolia.EventType.TPMS胎压预警通知;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_TPMS:
                    return WELTEVIA.Fenrolia.EventType.TPMS胎压预警恢复;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_FACE_WARNING:
                    return WELTEVIA.Fenrolia.EventType.人脸识别到非认证司机;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_FACE_WARNING:
                    return WELTEVIA.Fenrolia.EventType.人脸识别恢复正常;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CLOSE_EYE_WARNING:
                    return WELTEVIA.Fenrolia.EventType.疲劳未闭眼报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CLOSE_EYE_WARNING:
                    return WELTEVIA.Fenrolia.EventType.结束疲劳未闭眼;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_PHONE_WARNING:
                    return WELTEVIA.Fenrolia.EventType.打手机报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_PHONE_WARNING:
                    return WELTEVIA.Fenrolia.EventType.结束打手机;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_SMOKE_WARNING:
                    return WELTEVIA.Fenrolia.EventType.抽烟报警;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_SMOKE_WARNING:
                    return WELTEVIA.Fenrolia.EventType.结束抽烟;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DEVICE_UNLOCKED:
                    return WELTEVIA.Fenrolia.EventType.司机认证锁解锁;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DEVICE_LOCKED:
                    return WELTEVIA.Fenrolia.EventType.司机认证锁锁止;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_WATER_LEVEL_ABNORMAL_INCREASE:
                    return WELTEVIA.Fenrolia.EventType.默认;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_WATER_LEVEL_ABNORMAL_DECREASE:
                    return WELTEVIA.Fenrolia.EventType.默认;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_RAPID_ACCELERATION:
                    return WELTEVIA.Fenrolia.EventType.危险驾驶急加速;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_RAPID_ACCELERATION:
                    return WELTEVIA.Fenrolia.EventType.解除危险驾驶急加速;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_RAPID_DECELERATION:
                    return WELTEVIA.Fenrolia.EventType.危险驾驶急减速;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_RAPID_DECELERATION:
                    return WELTEVIA.Fenrolia.EventType.解除危险驾驶急减速;
                // Codes not listed above become 默认 rather than raising an error.
                default:
                    return WELTEVIA.Fenrolia.EventType.默认;

            }
        }

        /// <summary>
        /// VMP报警类型转TTX报警事件类型
        /// </summary>
        public static SDKImport.GPS_EventType ParseToNORRIDOREventType(WELTEVIA.Fenrolia.EventType et)
        {
            // Where several device codes share one platform type, this picks only one of them. For
            // example, 配置状态改变 always goes to GPS_ALARM_TYPE_DEVICE_INFO_CHANGE and never to the
            // _EX code.
            switch (et)
            {
                // 默认 and every unlisted platform type map to GPS_ALARM_TYPE_ALL.
                case WELTEVIA.Fenrolia.EventType.默认:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_ALL;
                case WELTEVIA.Fenrolia.EventType.用户自定义:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_CUSTOM;
                case WELTEVIA.Fenrolia.EventType.恢复用户自定义:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_USEDEFINE;
                case WELTEVIA.Fenrolia.EventType.紧急报警按钮被触发:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_URGENCY_BUTTON;
                case WELTEVIA.Fenrolia.EventType.恢复紧急报警按钮被触发:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_URGENCY_BUTTON;
                case WELTEVIA.Fenrolia.EventType.振动报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_SHAKE;
                case WELTEVIA.Fenrolia.EventType.恢复报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_SHAKE;
                case WELTEVIA.Fenrolia.EventType.视频丢失:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_VIDEO_LOST;
                case WELTEVIA.Fenrolia.EventType.恢复视频丢失:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_VIDEO_LOST;
                case WELTEVIA.Fenrolia.EventType.视频遮挡:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_VIDEO_MASK;
                case WELTEVIA.Fenrolia.EventType.恢复视频遮挡:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_VIDEO_MASK;
                case WELTEVIA.Fenrolia.EventType.车门异常打开:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_DOOR_OPEN_LAWLESS;
                case WELTEVIA.Fenrolia.EventType.恢复车门异常打开:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_DOOR_OPEN_LAWLESS;
                case WELTEVIA.Fenrolia.EventType.疑似恶意破坏报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_WRONG_PWD;
                case WELTEVIA.Fenrolia.EventType.恢复疑似恶意破坏报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_WRONG_PWD;
                case WELTEVIA.Fenrolia.EventType.消防通道阻塞:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_FIRE_LOWLESS;
                case WELTEVIA.Fenrolia.EventType.恢复消防通道阻塞:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_FIRE_LOWLESS;
                case WELTEVIA.Fenrolia.EventType.温度异常:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_TEMPERATOR;
                case WELTEVIA.Fenrolia.EventType.恢复温度异常:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_TEMPERATOR;
                case WELTEVIA.Fenrolia.EventType.硬盘故障:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_DISK_ERROR;
                case WELTEVIA.Fenrolia.EventType.恢复硬盘故障:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_DISK_ERROR;
                case WELTEVIA.Fenrolia.EventType.超速报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_OVERSPEED;
                case WELTEVIA.Fenrolia.EventType.恢复超速报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_OVERSPEED;
                case WELTEVIA.Fenrolia.EventType.超出报警设置的边界:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_BEYOND_BOUNDS;
                case WELTEVIA.Fenrolia.EventType.恢复超出报警设置的边界:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_BEYOND_BOUNDS;
                case WELTEVIA.Fenrolia.EventType.车门口异常报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_DOOR_ABNORMAL;
                case WELTEVIA.Fenrolia.EventType.恢复车门口异常报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_DOOR_ABNORMAL;
                case WELTEVIA.Fenrolia.EventType.停车时间过长:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_PARK_TOO_LONG;
                case WELTEVIA.Fenrolia.EventType.恢复停车时间过长:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_PARK_TOO_LONG;
                case WELTEVIA.Fenrolia.EventType.启动运动:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_MOTION;
                case WELTEVIA.Fenrolia.EventType.恢复启动运动:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_MOTION;
                case WELTEVIA.Fenrolia.EventType.ACC关:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_ACC_ON;
                case WELTEVIA.Fenrolia.EventType.卫星定位丢失报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_GPS_SIGNAL_LOSS;
                case WELTEVIA.Fenrolia.EventType.恢复卫星定位丢失报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_GPS_SIGNAL_LOSS;
                case WELTEVIA.Fenrolia.EventType.IO报警1:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_1;
                case WELTEVIA.Fenrolia.EventType.恢复IO报警1:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_1;
                case WELTEVIA.Fenrolia.EventType.IO报警2:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_2;
                case WELTEVIA.Fenrolia.EventType.恢复IO报警2:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_2;
                case WELTEVIA.Fenrolia.EventType.IO报警3:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_3;
                case WELTEVIA.Fenrolia.EventType.恢复IO报警3:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_3;
                case WELTEVIA.Fenrolia.EventType.IO报警4:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_4;
                case WELTEVIA.Fenrolia.EventType.恢复IO报警4:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_4;
                case WELTEVIA.Fenrolia.EventType.IO报警5:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_5;
                case WELTEVIA.Fenrolia.EventType.恢复IO报警5:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_5;
                case WELTEVIA.Fenrolia.EventType.IO报警6:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_6;
                case WELTEVIA.Fenrolia.EventType.恢复IO报警6:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_6;
                case WELTEVIA.Fenrolia.EventType.IO报警7:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_7;
                case WELTEVIA.Fenrolia.EventType.恢复IO报警7:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_7;
                case WELTEVIA.Fenrolia.EventType.IO报警8:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_8;
                case WELTEVIA.Fenrolia.EventType.恢复IO报警8:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_8;
                case WELTEVIA.Fenrolia.EventType.IO报警9:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_9;
                case WELTEVIA.Fenrolia.EventType.恢复IO报警9:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_9;
                case WELTEVIA.Fenrolia.EventType.IO报警10:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_10;
                case WELTEVIA.Fenrolia.EventType.恢复IO报警10:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_10;
                case WELTEVIA.Fenrolia.EventType.IO报警11:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_11;
                case WELTEVIA.Fenrolia.EventType.恢复IO报警11:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_11;
                case WELTEVIA.Fenrolia.EventType.IO报警12:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_12;
                case WELTEVIA.Fenrolia.EventType.恢复IO报警12:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_12;
                case WELTEVIA.Fenrolia.EventType.ALARM_TYPE_IN_FENCE:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IN_FENCE;
                case WELTEVIA.Fenrolia.EventType.ALARM_TYPE_END_IN_FENCE:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IN_FENCE;
                case WELTEVIA.Fenrolia.EventType.ALARM_TYPE_OUT_FENCE:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_OUT_FENCE;
                case WELTEVIA.Fenrolia.EventType.ALARM_TYPE_END_OUT_FENCE:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_OUT_FENCE;
                case WELTEVIA.Fenrolia.EventType.ALARM_TYPE_IN_FENCE_OVER_SPEED:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_AREA_OVERSPEED;
                case WELTEVIA.Fenrolia.EventType.ALARM_TYPE_END_IN_FENCE_OVER_SPEED:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_AREA_OVERSPEED;
                case WELTEVIA.Fenrolia.EventType.ALARM_TYPE_OUT_FENCE_OVER_SPEED:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_OUT_FENCE_OVER_SPEED;
                case WELTEVIA.Fenrolia.EventType.ALARM_TYPE_END_OUT_FENCE_OVER_SPEED:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_OUT_FENCE_OVER_SPEED;
                case WELTEVIA.Fenrolia.EventType.ALARM_TYPE_IN_FENCE_LOW_SPEED:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_AREA_LOWSPEED;
                case WELTEVIA.Fenrolia.EventType.ALARM_TYPE_END_IN_FENCE_LOW_SPEED:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_AREA_LOWSPEED;
                case WELTEVIA.Fenrolia.EventType.ALARM_TYPE_OUT_FENCE_LOW_SPEED:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_OUT_FENCE_LOW_SPEED;
                case WELTEVIA.Fenrolia.EventType.ALARM_TYPE_END_OUT_FENCE_LOW_SPEED:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_OUT_FENCE_LOW_SPEED;
                case WELTEVIA.Fenrolia.EventType.ALARM_TYPE_IN_FENCE_STOP:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IN_FENCE_STOP;
                case WELTEVIA.Fenrolia.EventType.ALARM_TYPE_END_IN_FENCE_STOP:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IN_FENCE_STOP;
                case WELTEVIA.Fenrolia.EventType.ALARM_TYPE_OUT_FENCE_STOP:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_OUT_FENCE_STOP;
                case WELTEVIA.Fenrolia.EventType.ALARM_TYPE_END_OUT_FENCE_STOP:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_OUT_FENCE_STOP;
                case WELTEVIA.Fenrolia.EventType.SD卡1不存在:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_DISK1_NO_EXIST;
                case WELTEVIA.Fenrolia.EventType.SD卡2不存在:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_DISK2_NO_EXIST;
                case WELTEVIA.Fenrolia.EventType.GPS模块失效:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_GPS_UNENABLE;
                case WELTEVIA.Fenrolia.EventType.调度车辆添油:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_REFUEL;
                case WELTEVIA.Fenrolia.EventType.调度车辆漏油:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_STILL_FUEL;
                case WELTEVIA.Fenrolia.EventType.疲劳驾驶:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_FATIGUE;
                case WELTEVIA.Fenrolia.EventType.恢复GPS模块失效:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_GPS_UNENABLE;
                case WELTEVIA.Fenrolia.EventType.恢复疲劳驾驶:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_FATIGUE;
                case WELTEVIA.Fenrolia.EventType.夜间驾驶:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_NIGHT_DRIVING;
                case WELTEVIA.Fenrolia.EventType.恢复夜间驾驶:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_NIGHT_DRIVING;
                case WELTEVIA.Fenrolia.EventType.UPS断电告警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_USP_CUT;
                case WELTEVIA.Fenrolia.EventType.恢复UPS断电告警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_USP_CUT;
                case WELTEVIA.Fenrolia.EventType.硬盘温度过高预警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_HDD_HIGH_TEMPERATURE;
                case WELTEVIA.Fenrolia.EventType.恢复硬盘温度过高预警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_HDD_HIGH_TEMPERATURE;
                case WELTEVIA.Fenrolia.EventType.机箱开锁告警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_BEFORE_BOARD_OPENED;
                case WELTEVIA.Fenrolia.EventType.恢复机箱开锁告警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_BEFORE_BOARD_OPENED;
                case WELTEVIA.Fenrolia.EventType.存储空间告警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_DISK_SPACE_WARNING;
                case WELTEVIA.Fenrolia.EventType.恢复存储空间告警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_DISK_SPACE_WARNING;
                case WELTEVIA.Fenrolia.EventType.设备姿态异常:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_GSENSOR;
                case WELTEVIA.Fenrolia.EventType.恢复设备姿态异常:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_GSENSOR;
                case WELTEVIA.Fenrolia.EventType.对内IO报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_SIM_LOST;
                case WELTEVIA.Fenrolia.EventType.恢复对内IO报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_SIM_LOST;
                case WELTEVIA.Fenrolia.EventType.定位模块故障:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_GNSS_MOD_ERR;
                case WELTEVIA.Fenrolia.EventType.定位天线未接或断开:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_GNSS_WIRE_MISS;
                case WELTEVIA.Fenrolia.EventType.定位天线短路:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_GNSS_WIRE_SHORTAGE;
                case WELTEVIA.Fenrolia.EventType.终端主电源欠压:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_VOLTAGE_LOW;
                case WELTEVIA.Fenrolia.EventType.终端主电电源掉电:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_POWER_OFF;
                case WELTEVIA.Fenrolia.EventType.恢复终端主电电源掉电:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_POWER_OFF;
                case WELTEVIA.Fenrolia.EventType.终端LCD或显示器故障:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_LCD_ERR;
                case WELTEVIA.Fenrolia.EventType.终端TTS模块故障:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_TTS_MOD_ERR;
                case WELTEVIA.Fenrolia.EventType.摄像头故障:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_CAMERA_MOD_ERR;
                case WELTEVIA.Fenrolia.EventType.当日累计驾驶超时:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_DIRVE_TIMEOUT;
                case WELTEVIA.Fenrolia.EventType.区域进出报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_AREA_INOUT;
                case WELTEVIA.Fenrolia.EventType.路线进出报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_LINE_INOUT;
                case WELTEVIA.Fenrolia.EventType.路线偏离报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_LINE_DEVIATE;
                case WELTEVIA.Fenrolia.EventType.车辆VSS故障:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_VSS_ERR;
                case WELTEVIA.Fenrolia.EventType.车辆油量异常:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_OIL_ABNORMAL;
                case WELTEVIA.Fenrolia.EventType.车辆被盗:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_STOLEN;
                case WELTEVIA.Fenrolia.EventType.车辆非法点火报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_MOVE_LAWLESS;
                case WELTEVIA.Fenrolia.EventType.车辆碰撞侧翻报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_COLLISION;
                case WELTEVIA.Fenrolia.EventType.恢复定位模块故障:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_GNSS_MOD_ERR;
                case WELTEVIA.Fenrolia.EventType.恢复定位天线未接或断开:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_GNSS_WIRE_MISS;
                case WELTEVIA.Fenrolia.EventType.恢复定位天线短路:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_GNSS_WIRE_SHORTAGE;
                case WELTEVIA.Fenrolia.EventType.恢复终端主电源欠压:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_VOLTAGE_LOW;
                case WELTEVIA.Fenrolia.EventType.恢复终端LCD或显示器故障:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_LCD_ERR;
                case WELTEVIA.Fenrolia.EventType.恢复终端TTS模块故障:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_TTS_MOD_ERR;
                case WELTEVIA.Fenrolia.EventType.恢复摄像头故障:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CAMERA_MOD_ERR;
                case WELTEVIA.Fenrolia.EventType.恢复当日累计驾驶超时:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_DIRVE_TIMEOUT;
                case WELTEVIA.Fenrolia.EventType.恢复区域进出报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_AREA_INOUT;
                case WELTEVIA.Fenrolia.EventType.恢复路线进出报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_LINE_INOUT;
                case WELTEVIA.Fenrolia.EventType.恢复路线偏离报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_LINE_DEVIATE;
                case WELTEVIA.Fenrolia.EventType.恢复车辆VSS故障:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_VSS_ERR;
                case WELTEVIA.Fenrolia.EventType.恢复车辆油量异常:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_OIL_ABNORMAL;
                case WELTEVIA.Fenrolia.EventType.恢复车辆被盗:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_STOLEN;
                case WELTEVIA.Fenrolia.EventType.恢复车辆非法点火报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_MOVE_LAWLESS;
                case WELTEVIA.Fenrolia.EventType.恢复车辆碰撞侧翻报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_COLLISION;
                case WELTEVIA.Fenrolia.EventType.停车:
                    return SDKImport.GPS_EventType.GPS_EVENT_TYPE_PARK;
                case WELTEVIA.Fenrolia.EventType.停车ACC开:
                    return SDKImport.GPS_EventType.GPS_EVENT_TYPE_PARK_ACCON;
                case WELTEVIA.Fenrolia.EventType.车载流量统计:
                    return SDKImport.GPS_EventType.GPS_EVENT_TYPE_NET_FLOW;
                case WELTEVIA.Fenrolia.EventType.进出区域:
                    return SDKImport.GPS_EventType.GPS_EVENT_TYPE_FENCE_ACCESS;
                case WELTEVIA.Fenrolia.EventType.下发站点数成功通知:
                    return SDKImport.GPS_EventType.GPS_EVENT_TYPE_STATION_INFO;
                case WELTEVIA.Fenrolia.EventType.车速超速预警提示:
                    return SDKImport.GPS_EventType.GPS_EVENT_TYPE_OVERSPEED_WARNING;
                case WELTEVIA.Fenrolia.EventType.车速低速预警提示:
                    return SDKImport.GPS_EventType.GPS_EVENT_TYPE_LOWSPEED_WARNING;
                case WELTEVIA.Fenrolia.EventType.司机身份验证结果推送:
                    return SDKImport.GPS_EventType.GPS_EVENT_TYPE_DRIVER;
                case WELTEVIA.Fenrolia.EventType.超过站点限制:
                    return SDKImport.GPS_EventType.GPS_EVENT_TYPE_OVER_STATION;
                case WELTEVIA.Fenrolia.EventType.未到指定站点:
                    return SDKImport.GPS_EventType.GPS_EVENT_TYPE_EXCEED_STATION;
                case WELTEVIA.Fenrolia.EventType.语音对讲请求:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_TALK_BACK_REQ;
                case WELTEVIA.Fenrolia.EventType.配置状态改变:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_DEVICE_INFO_CHANGE;
                case WELTEVIA.Fenrolia.EventType.图片抓拍完成通知:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_SNAPSHOT_FINISH;
                case WELTEVIA.Fenrolia.EventType.连接状态切换通知:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_TRANS_PORT;
                case WELTEVIA.Fenrolia.EventType.ALARM_TYPE_FILE_TRANS_LINK_DISCONNECT:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_DOWN_FINISH;
                case WELTEVIA.Fenrolia.EventType.通知APP页面正在退出:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_TURN_OFF;
                case WELTEVIA.Fenrolia.EventType.设备上线:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_DEV_ONLINE;
                case WELTEVIA.Fenrolia.EventType.设备下线:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_DEV_DISONLINE;
                case WELTEVIA.Fenrolia.EventType.图片上传事件:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IMAGE_UPLOAD;
                case WELTEVIA.Fenrolia.EventType.任务完成通知事件:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_TASK_FINISHED;
                case WELTEVIA.Fenrolia.EventType.刷卡认证结果推送:
                    return SDKImport.GPS_EventType.GPS_ALAMT_TYPE_SWIPE_CARD;
                case WELTEVIA.Fenrolia.EventType.主动下载文件完成:
                    return SDKImport.GPS_EventType.GPS_EVENT_TYPE_FTP_TASK_NOTIFY;
                // 设备关机 and 通知APP页面正在退出 both send GPS_ALARM_TYPE_TURN_OFF. In the other direction,
                // TURN_OFF only comes back as 通知APP页面正在退出.
                case WELTEVIA.Fenrolia.EventType.设备关机:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_TURN_OFF;
                case WELTEVIA.Fenrolia.EventType.TPMS胎压预警通知:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_TPMS;
                case WELTEVIA.Fenrolia.EventType.TPMS胎压预警恢复:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_TPMS;
                case WELTEVIA.Fenrolia.EventType.人脸识别到非认证司机:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_FACE_WARNING;
                case WELTEVIA.Fenrolia.EventType.人脸识别恢复正常:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_FACE_WARNING;
                case WELTEVIA.Fenrolia.EventType.疲劳未闭眼报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_CLOSE_EYE_WARNING;
                case WELTEVIA.Fenrolia.EventType.结束疲劳未闭眼:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CLOSE_EYE_WARNING;
                case WELTEVIA.Fenrolia.EventType.打手机报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_PHONE_WARNING;
                case WELTEVIA.Fenrolia.EventType.结束打手机:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_PHONE_WARNING;
                case WELTEVIA.Fenrolia.EventType.抽烟报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_SMOKE_WARNING;
                case WELTEVIA.Fenrolia.EventType.结束抽烟:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_SMOKE_WARNING;
                case WELTEVIA.Fenrolia.EventType.司机认证锁解锁:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_DEVICE_UNLOCKED;
                case WELTEVIA.Fenrolia.EventType.司机认证锁锁止:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_DEVICE_LOCKED;
                // The low-speed types have no device code here and are sent as GPS_ALARM_TYPE_ALL.
                case WELTEVIA.Fenrolia.EventType.低速报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_ALL;
                case WELTEVIA.Fenrolia.EventType.恢复低速报警:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_ALL;
                case WELTEVIA.Fenrolia.EventType.危险驾驶急加速:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_RAPID_ACCELERATION;
                case WELTEVIA.Fenrolia.EventType.解除危险驾驶急加速:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_RAPID_ACCELERATION;
                case WELTEVIA.Fenrolia.EventType.危险驾驶急减速:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_RAPID_DECELERATION;
                case WELTEVIA.Fenrolia.EventType.解除危险驾驶急减速:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_RAPID_DECELERATION;
                // Platform types without a device counterpart become GPS_ALARM_TYPE_ALL.
                default:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_ALL;
            }
        }

        /// <summary>
        /// 序列化对象到配置文件
        /// </summary>
        /// <typeparam name="T">配置对象类型</typeparam>
        /// <param name="t">配置对象</param>
        /// <param name="fileFullName">文件系统路径(测试可直接写在本地文件，配合F12调试)</param>
        public static void SaveToXml<T>(T t, string fileFullName) where T : ConfigItem
        {
            // The root element name is taken from the object itself, so each ConfigItem type
            // controls its own XML root.
            XMLParser.SaveToXml(fileFullName, t, t.XmlRootName);
        }

        /// <summary>
        /// 加载设备版本信息
        /// </summary>
        private static DPItemVersionInfo LoadVersionInfo(string file)
        {
            try
            {
                // Reads the file as text in the system's default ANSI code page, not as UTF-8.
                System.IO.FileStream fs = new System.IO.FileStream(file, FileMode.Open, FileAccess.Read);
                StreamReader sr = new StreamReader(fs, Encoding.Default);

                StringBuilder sbXml = new StringBuilder();
                string source;
                while ((source = sr.ReadLine()) != null)
                {
                    // Any line that contains <logo> is replaced as a whole by an empty <logo/>
                    // element. Whatever else was on that line is dropped, so the deserializer
                    // never sees the logo content.
                    if (source.Contains("<logo>"))
                    {
                        sbXml.AppendLine("<logo/>");
                    }
                    else
                    {
                        // All other lines are passed through unchanged, keeping the rest of the
                        // document intact.
                        sbXml.AppendLine(source);
                    }

                }
                fs.Close();
                sr.Close();

                // The edited text, not the file, is what gets deserialized.
                using (TextReader reader = new StringReader(sbXml.ToString()))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(DPItemVersionInfo));
                    return serializer.Deserialize(reader) as DPItemVersionInfo;
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing file, a read error or bad XML, yields null.
                // Callers must check for null.
                return null;
            }
        }

        /// <summary>
        /// 加载设备IO设置序列化对象
        /// </summary>
        private static DPItemIOSet LoadIOSet(string file)
        {
            try
            {
                //将XML里含<name>的行替换为<name/>，避免反序列化时的错误
                System.IO.FileStream fs = new System.IO.FileStream(file, FileMode.Open, FileAccess.Read);
                // Uses the same system ANSI code page as LoadVersionInfo.
                StreamReader sr = new StreamReader(fs, Encoding.Default);

                StringBuilder sbXml = new StringBuilder();
                string source;
                while ((source = sr.ReadLine()) != null)
                {
                    // The whole line is replaced, so a <name> value and anything after it on that
                    // line are lost. Every <name> in the document becomes empty.
                    if (source.Contains("<name>"))
                    {
                        sbXml.AppendLine("<name/>");
                    }
                    else
                    {
                        sbXml.AppendLine(source);
                    }

                }
                fs.Close();
                sr.Close();

                // Deserializes from the edited text, not from the file.
                using (TextReader reader = new StringReader(sbXml.ToString()))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(DPItemIOSet));
                    return serializer.Deserialize(reader) as DPItemIOSet;
                }
            }
            catch (Exception ex)
            {
                // Any failure yields null, the same as LoadVersionInfo.
                return null;
            }
        }
    }
}
