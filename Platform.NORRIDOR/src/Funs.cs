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
            return (T)Marshal.PtrToStructure(ptr, typeof(T));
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
                    return WELTEVIA.Fenrolia.EventType.None;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CUSTOM:
                    return WELTEVIA.Fenrolia.EventType.Custom;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_URGENCY_BUTTON:
                    return WELTEVIA.Fenrolia.EventType.EmergencyButton;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_SHAKE:
                    return WELTEVIA.Fenrolia.EventType.Shake;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_VIDEO_LOST:
                    return WELTEVIA.Fenrolia.EventType.VideoLost;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_VIDEO_MASK:
                    return WELTEVIA.Fenrolia.EventType.VideoMask;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DOOR_OPEN_LAWLESS:
                    return WELTEVIA.Fenrolia.EventType.DoorOpenIllegal;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_WRONG_PWD:
                    return WELTEVIA.Fenrolia.EventType.PasswordWrong;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_FIRE_LOWLESS:
                    return WELTEVIA.Fenrolia.EventType.StartUpIllegal;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_TEMPERATOR:
                    return WELTEVIA.Fenrolia.EventType.Temperator;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DISK_ERROR:
                    return WELTEVIA.Fenrolia.EventType.DiskError;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_OVERSPEED:
                    return WELTEVIA.Fenrolia.EventType.OverSpeed;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_BEYOND_BOUNDS:
                    return WELTEVIA.Fenrolia.EventType.BeyoundBounds;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DOOR_ABNORMAL:
                    return WELTEVIA.Fenrolia.EventType.DoorControlExp;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_PARK_TOO_LONG:
                    return WELTEVIA.Fenrolia.EventType.ParkTooLong;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_MOTION:
                    return WELTEVIA.Fenrolia.EventType.VideoMotion;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_ACC_ON:
                    return WELTEVIA.Fenrolia.EventType.AccOff;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DEV_ONLINE:
                    return WELTEVIA.Fenrolia.EventType.DeviceOnline;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_GPS_SIGNAL_LOSS:
                    return WELTEVIA.Fenrolia.EventType.GPSSignalLost;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_1:
                    return WELTEVIA.Fenrolia.EventType.IO1;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_2:
                    return WELTEVIA.Fenrolia.EventType.IO2;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_3:
                    return WELTEVIA.Fenrolia.EventType.IO3;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_4:
                    return WELTEVIA.Fenrolia.EventType.IO4;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_5:
                    return WELTEVIA.Fenrolia.EventType.IO5;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_6:
                    return WELTEVIA.Fenrolia.EventType.IO6;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_7:
                    return WELTEVIA.Fenrolia.EventType.IO7;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_8:
                    return WELTEVIA.Fenrolia.EventType.IO8;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IN_FENCE:
                    return WELTEVIA.Fenrolia.EventType.EntryFence;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_OUT_FENCE:
                    return WELTEVIA.Fenrolia.EventType.LeaveFence;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IN_FENCE_OVER_SPEED:
                    return WELTEVIA.Fenrolia.EventType.OverSpeedInFence;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_OUT_FENCE_OVER_SPEED:
                    return WELTEVIA.Fenrolia.EventType.OverSpeedOutFence;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IN_FENCE_LOW_SPEED:
                    return WELTEVIA.Fenrolia.EventType.LowSpeedInFence;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_OUT_FENCE_LOW_SPEED:
                    return WELTEVIA.Fenrolia.EventType.LowSpeedOutFence;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IN_FENCE_STOP:
                    return WELTEVIA.Fenrolia.EventType.StopInFence;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_OUT_FENCE_STOP:
                    return WELTEVIA.Fenrolia.EventType.StopOutFence;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_FIRE:
                    return WELTEVIA.Fenrolia.EventType.None;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_PANIC:
                    return WELTEVIA.Fenrolia.EventType.None;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IMAGE_UPLOAD:
                    return WELTEVIA.Fenrolia.EventType.ImageUploaded;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DISK1_NO_EXIST:
                    return WELTEVIA.Fenrolia.EventType.Disk1NotExist;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DISK2_NO_EXIST:
                    return WELTEVIA.Fenrolia.EventType.Disk2NotExist;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_9:
                    return WELTEVIA.Fenrolia.EventType.IO9;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_10:
                    return WELTEVIA.Fenrolia.EventType.IO10;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_11:
                    return WELTEVIA.Fenrolia.EventType.IO11;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_12:
                    return WELTEVIA.Fenrolia.EventType.IO12;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_GPS_UNENABLE:
                    return WELTEVIA.Fenrolia.EventType.GPSInvalid;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_REFUEL:
                    return WELTEVIA.Fenrolia.EventType.FuelFilling;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_STILL_FUEL:
                    return WELTEVIA.Fenrolia.EventType.StillFuel;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_FATIGUE:
                    return WELTEVIA.Fenrolia.EventType.DriveTired;
                // Each device "END_" code maps to the platform's matching 恢复/结束/解除 type, so an
                // alarm and its recovery stay paired.
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_USEDEFINE:
                    return WELTEVIA.Fenrolia.EventType.Custom_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_URGENCY_BUTTON:
                    return WELTEVIA.Fenrolia.EventType.EmergencyButton_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_SHAKE:
                    return WELTEVIA.Fenrolia.EventType.Shake_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_VIDEO_LOST:
                    return WELTEVIA.Fenrolia.EventType.VideoLost_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_VIDEO_MASK:
                    return WELTEVIA.Fenrolia.EventType.VideoMask_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_DOOR_OPEN_LAWLESS:
                    return WELTEVIA.Fenrolia.EventType.DoorOpenIllegal_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_WRONG_PWD:
                    return WELTEVIA.Fenrolia.EventType.PasswordWrong_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_FIRE_LOWLESS:
                    return WELTEVIA.Fenrolia.EventType.StartUpIllegal_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_TEMPERATOR:
                    return WELTEVIA.Fenrolia.EventType.Temperator_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_DISK_ERROR:
                    return WELTEVIA.Fenrolia.EventType.DiskError_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_OVERSPEED:
                    return WELTEVIA.Fenrolia.EventType.OverSpeed_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_BEYOND_BOUNDS:
                    return WELTEVIA.Fenrolia.EventType.BeyoundBounds_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_DOOR_ABNORMAL:
                    return WELTEVIA.Fenrolia.EventType.DoorControlExp_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_PARK_TOO_LONG:
                    return WELTEVIA.Fenrolia.EventType.ParkTooLong_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_MOTION:
                    return WELTEVIA.Fenrolia.EventType.VideoMotion_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_ACC_OFF:
                    return WELTEVIA.Fenrolia.EventType.AccOn;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DEV_DISONLINE:
                    return WELTEVIA.Fenrolia.EventType.DeviceOffline;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_GPS_SIGNAL_LOSS:
                    return WELTEVIA.Fenrolia.EventType.GPSSignalLost_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_1:
                    return WELTEVIA.Fenrolia.EventType.IO1_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_2:
                    return WELTEVIA.Fenrolia.EventType.IO2_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_3:
                    return WELTEVIA.Fenrolia.EventType.IO3_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_4:
                    return WELTEVIA.Fenrolia.EventType.IO4_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_5:
                    return WELTEVIA.Fenrolia.EventType.IO5_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_6:
                    return WELTEVIA.Fenrolia.EventType.IO6_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_7:
                    return WELTEVIA.Fenrolia.EventType.IO7_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_8:
                    return WELTEVIA.Fenrolia.EventType.IO8_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IN_FENCE:
                    return WELTEVIA.Fenrolia.EventType.EntryFence_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_OUT_FENCE:
                    return WELTEVIA.Fenrolia.EventType.LeaveFence_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IN_FENCE_OVER_SPEED:
                    return WELTEVIA.Fenrolia.EventType.OverSpeedInFence_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_OUT_FENCE_OVER_SPEED:
                    return WELTEVIA.Fenrolia.EventType.OverSpeedOutFence_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IN_FENCE_LOW_SPEED:
                    return WELTEVIA.Fenrolia.EventType.LowSpeedInFence_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_OUT_FENCE_LOW_SPEED:
                    return WELTEVIA.Fenrolia.EventType.LowSpeedOutFence_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IN_FENCE_STOP:
                    return WELTEVIA.Fenrolia.EventType.StopInFence_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_OUT_FENCE_STOP:
                    return WELTEVIA.Fenrolia.EventType.StopOutFence_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_GPS_UNENABLE:
                    return WELTEVIA.Fenrolia.EventType.GPSInvalid_R;
                // Recovery of refuel and still-fuel maps to 默认, while the start codes map to
                // 调度车辆添油 and 调度车辆漏油.
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_REFUEL:
                    return WELTEVIA.Fenrolia.EventType.None;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_STILL_FUEL:
                    return WELTEVIA.Fenrolia.EventType.None;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_9:
                    return WELTEVIA.Fenrolia.EventType.IO9_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_10:
                    return WELTEVIA.Fenrolia.EventType.IO10_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_11:
                    return WELTEVIA.Fenrolia.EventType.IO11_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_12:
                    return WELTEVIA.Fenrolia.EventType.IO12_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_FATIGUE:
                    return WELTEVIA.Fenrolia.EventType.DriveTired_R;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_PARK:
                    return WELTEVIA.Fenrolia.EventType.Park;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_PARK_ACCON:
                    return WELTEVIA.Fenrolia.EventType.ParkAccOn;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_NET_FLOW:
                    return WELTEVIA.Fenrolia.EventType.NetFlow;
                // The event form and the alarm form of refuel and still-fuel map to the same
                // platform types as the alarm codes above.
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_REFUEL:
                    return WELTEVIA.Fenrolia.EventType.FuelFilling;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_STILL_FUEL:
                    return WELTEVIA.Fenrolia.EventType.StillFuel;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_OVERSPEED:
                    return WELTEVIA.Fenrolia.EventType.OverSpeed;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_FENCE_ACCESS:
                    return WELTEVIA.Fenrolia.EventType.FenceAccess;
                // Fence parking is reported as the in-fence stop alarm type.
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_FENCE_PARK:
                    return WELTEVIA.Fenrolia.EventType.StopInFence;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_FILE_UPLOAD:
                    return WELTEVIA.Fenrolia.EventType.VideoFileUplaodFinished;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_STATION_INFO:
                    return WELTEVIA.Fenrolia.EventType.StationCallOut;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_SEA_STATUS:
                    return WELTEVIA.Fenrolia.EventType.None;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_OVERSPEED_WARNING:
                    return WELTEVIA.Fenrolia.EventType.OverSpeedWarning;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_LOWSPEED_WARNING:
                    return WELTEVIA.Fenrolia.EventType.LowSpeedWarning;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_DRIVER:
                    return WELTEVIA.Fenrolia.EventType.DriverInfo;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_OVER_STATION:
                    return WELTEVIA.Fenrolia.EventType.ExceedStation;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_EXCEED_STATION:
                    return WELTEVIA.Fenrolia.EventType.OverStation;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_TASK_READ:
                    return WELTEVIA.Fenrolia.EventType.None;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_TASK_REPLY:
                    return WELTEVIA.Fenrolia.EventType.None;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_MOBILE_USEDEFINE:
                    return WELTEVIA.Fenrolia.EventType.None;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_TALK_BACK_REQ:
                    return WELTEVIA.Fenrolia.EventType.DeviceTalkbackRequest;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DEVICE_INFO_CHANGE:
                    return WELTEVIA.Fenrolia.EventType.DeviceInfoChanged;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_SNAPSHOT_FINISH:
                    return WELTEVIA.Fenrolia.EventType.ServerSnapFinished;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DOWN_FINISH:
                    return WELTEVIA.Fenrolia.EventType.ServerDownloadFinished;
                // Both device-info-change codes map to 配置状态改变.
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DEVICE_INFO_CHANGE_EX:
                    return WELTEVIA.Fenrolia.EventType.DeviceInfoChanged;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_TRANS_PORT:
                    return WELTEVIA.Fenrolia.EventType.TransparentTransmission;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_NIGHT_DRIVING:
                    return WELTEVIA.Fenrolia.EventType.NightDriving;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_NIGHT_DRIVING:
                    return WELTEVIA.Fenrolia.EventType.NightDriving_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_GATHERING:
                    return WELTEVIA.Fenrolia.EventType.None;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_GATHERING:
                    return WELTEVIA.Fenrolia.EventType.None;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_USP_CUT:
                    return WELTEVIA.Fenrolia.EventType.UPSCut;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_USP_CUT:
                    return WELTEVIA.Fenrolia.EventType.UPSCut_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_HDD_HIGH_TEMPERATURE:
                    return WELTEVIA.Fenrolia.EventType.HDDHighTemperature;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_HDD_HIGH_TEMPERATURE:
                    return WELTEVIA.Fenrolia.EventType.HDDHighTemperature_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_BEFORE_BOARD_OPENED:
                    return WELTEVIA.Fenrolia.EventType.BoardOpened;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_BEFORE_BOARD_OPENED:
                    return WELTEVIA.Fenrolia.EventType.BoardOpened_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_TURN_OFF:
                    return WELTEVIA.Fenrolia.EventType.TurnOffAlarm;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DISK_SPACE_WARNING:
                    return WELTEVIA.Fenrolia.EventType.DiskSpaceLow;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_DISK_SPACE_WARNING:
                    return WELTEVIA.Fenrolia.EventType.DiskSpaceLow_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_GSENSOR:
                    return WELTEVIA.Fenrolia.EventType.GSensor;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_GSENSOR:
                    return WELTEVIA.Fenrolia.EventType.GSensor_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_SIM_LOST:
                    return WELTEVIA.Fenrolia.EventType.SIMLost;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_SIM_LOST:
                    return WELTEVIA.Fenrolia.EventType.SIMLost_R;
                // The area overspeed codes, both the plain and the CMS variants, fold into the
                // in-fence overspeed type.
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_AREA_OVERSPEED:
                    return WELTEVIA.Fenrolia.EventType.OverSpeedInFence;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_WARNING:
                    return WELTEVIA.Fenrolia.EventType.None;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_GNSS_MOD_ERR:
                    return WELTEVIA.Fenrolia.EventType.GNSSError;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_GNSS_WIRE_MISS:
                    return WELTEVIA.Fenrolia.EventType.GNSSWireLost;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_GNSS_WIRE_SHORTAGE:
                    return WELTEVIA.Fenrolia.EventType.GNSSWireShortage;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_VOLTAGE_LOW:
                    return WELTEVIA.Fenrolia.EventType.VoltageLow;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_POWER_OFF:
                    return WELTEVIA.Fenrolia.EventType.PowerOffExp;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_LCD_ERR:
                    return WELTEVIA.Fenrolia.EventType.LCDError;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_TTS_MOD_ERR:
                    return WELTEVIA.Fenrolia.EventType.TTSError;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CAMERA_MOD_ERR:
                    return WELTEVIA.Fenrolia.EventType.CameraError;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DIRVE_TIMEOUT:
                    return WELTEVIA.Fenrolia.EventType.DriveTimeout;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_AREA_INOUT:
                    return WELTEVIA.Fenrolia.EventType.AreaInOut;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_LINE_INOUT:
                    return WELTEVIA.Fenrolia.EventType.LineInOut;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_LINE_DRIVE_TIME:
                    return WELTEVIA.Fenrolia.EventType.None;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_LINE_DEVIATE:
                    return WELTEVIA.Fenrolia.EventType.LineDeviate;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_VSS_ERR:
                    return WELTEVIA.Fenrolia.EventType.VSSError;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_OIL_ABNORMAL:
                    return WELTEVIA.Fenrolia.EventType.OilLevelExp;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_STOLEN:
                    return WELTEVIA.Fenrolia.EventType.VehicleStole;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_MOVE_LAWLESS:
                    return WELTEVIA.Fenrolia.EventType.MoveIllegal;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_COLLISION:
                    return WELTEVIA.Fenrolia.EventType.Collision;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_AREA_OVERSPEED:
                    return WELTEVIA.Fenrolia.EventType.OverSpeedInFence_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_WARNING:
                    return WELTEVIA.Fenrolia.EventType.None;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_GNSS_MOD_ERR:
                    return WELTEVIA.Fenrolia.EventType.GNSSError_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_GNSS_WIRE_MISS:
                    return WELTEVIA.Fenrolia.EventType.GNSSWireLost_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_GNSS_WIRE_SHORTAGE:
                    return WELTEVIA.Fenrolia.EventType.GNSSWireShortage_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_VOLTAGE_LOW:
                    return WELTEVIA.Fenrolia.EventType.VoltageLow_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_POWER_OFF:
                    return WELTEVIA.Fenrolia.EventType.PowerOffExp_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_LCD_ERR:
                    return WELTEVIA.Fenrolia.EventType.LCDError_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_TTS_MOD_ERR:
                    return WELTEVIA.Fenrolia.EventType.TTSError_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CAMERA_MOD_ERR:
                    return WELTEVIA.Fenrolia.EventType.CameraError_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_DIRVE_TIMEOUT:
                    return WELTEVIA.Fenrolia.EventType.DriveTimeout_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_AREA_INOUT:
                    return WELTEVIA.Fenrolia.EventType.AreaInOut_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_LINE_INOUT:
                    return WELTEVIA.Fenrolia.EventType.LineInOut_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_LINE_DRIVE_TIME:
                    return WELTEVIA.Fenrolia.EventType.None;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_LINE_DEVIATE:
                    return WELTEVIA.Fenrolia.EventType.LineDeviate_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_VSS_ERR:
                    return WELTEVIA.Fenrolia.EventType.VSSError_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_OIL_ABNORMAL:
                    return WELTEVIA.Fenrolia.EventType.OilLevelExp_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_STOLEN:
                    return WELTEVIA.Fenrolia.EventType.VehicleStole_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_MOVE_LAWLESS:
                    return WELTEVIA.Fenrolia.EventType.MoveIllegal_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_COLLISION:
                    return WELTEVIA.Fenrolia.EventType.Collision_R;
                // The CMS variants reuse the platform types of the matching non-CMS alarms, so the
                // platform cannot tell the two sources apart.
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_AREA_OVERSPEED:
                    return WELTEVIA.Fenrolia.EventType.OverSpeedInFence;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_AREA_LOWSPEED:
                    return WELTEVIA.Fenrolia.EventType.LowSpeedInFence;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_AREA_INOUT:
                    return WELTEVIA.Fenrolia.EventType.AreaInOut;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_LINE_INOUT:
                    return WELTEVIA.Fenrolia.EventType.LineInOut;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_OVERSPEED:
                    return WELTEVIA.Fenrolia.EventType.OverSpeed;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_LOWSPEED:
                    return WELTEVIA.Fenrolia.EventType.LowSpeed;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_FATIGUE:
                    return WELTEVIA.Fenrolia.EventType.DriveTired;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_PARK_TOO_LONG:
                    return WELTEVIA.Fenrolia.EventType.ParkTooLong;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_AREA_POINT:
                    return WELTEVIA.Fenrolia.EventType.None;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_LINE_OVERSPEED:
                    return WELTEVIA.Fenrolia.EventType.OverSpeed;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_LINE_LOWSPEED:
                    return WELTEVIA.Fenrolia.EventType.LowSpeed;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_ROAD_LVL_OVERSPEED:
                    return WELTEVIA.Fenrolia.EventType.OverSpeed;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_AREA_OVERSPEED:
                    return WELTEVIA.Fenrolia.EventType.OverSpeedInFence_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_AREA_LOWSPEED:
                    return WELTEVIA.Fenrolia.EventType.LowSpeedInFence_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_AREA_INOUT:
                    return WELTEVIA.Fenrolia.EventType.AreaInOut_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_LINE_INOUT:
                    return WELTEVIA.Fenrolia.EventType.LineInOut_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_OVERSPEED:
                    return WELTEVIA.Fenrolia.EventType.OverSpeed_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_LOWSPEED:
                    return WELTEVIA.Fenrolia.EventType.LowSpeed_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_FATIGUE:
                    return WELTEVIA.Fenrolia.EventType.DriveTired_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_PARK_TOO_LONG:
                    return WELTEVIA.Fenrolia.EventType.ParkTooLong_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_AREA_POINT:
                    return WELTEVIA.Fenrolia.EventType.None;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_LINE_OVERSPEED:
                    return WELTEVIA.Fenrolia.EventType.OverSpeed_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_LINE_LOWSPEED:
                    return WELTEVIA.Fenrolia.EventType.LowSpeed_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_ROAD_LVL_OVERSPEED:
                    return WELTEVIA.Fenrolia.EventType.OverSpeed_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_TASK_FINISHED:
                    return WELTEVIA.Fenrolia.EventType.DispatchTaskFinished;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_URGENCY_BUTTON_5:
                    return WELTEVIA.Fenrolia.EventType.None;
                case SDKImport.GPS_EventType.GPS_ALAMT_TYPE_SWIPE_CARD:
                    return WELTEVIA.Fenrolia.EventType.SwipeCard;
                case SDKImport.GPS_EventType.GPS_EVENT_TYPE_FTP_TASK_NOTIFY:
                    return WELTEVIA.Fenrolia.EventType.FTPTaskNotify;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_TPMS:
                    return WELTEVIA.Fenrolia.EventType.TPMS;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_TPMS:
                    return WELTEVIA.Fenrolia.EventType.TPMS_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_FACE_WARNING:
                    return WELTEVIA.Fenrolia.EventType.FaceWarning;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_FACE_WARNING:
                    return WELTEVIA.Fenrolia.EventType.FaceWarning_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_CLOSE_EYE_WARNING:
                    return WELTEVIA.Fenrolia.EventType.CloseEye;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CLOSE_EYE_WARNING:
                    return WELTEVIA.Fenrolia.EventType.CloseEye_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_PHONE_WARNING:
                    return WELTEVIA.Fenrolia.EventType.PhoneWarning;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_PHONE_WARNING:
                    return WELTEVIA.Fenrolia.EventType.PhoneWarning_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_SMOKE_WARNING:
                    return WELTEVIA.Fenrolia.EventType.SmokeWarning;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_SMOKE_WARNING:
                    return WELTEVIA.Fenrolia.EventType.SmokeWarning_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DEVICE_UNLOCKED:
                    return WELTEVIA.Fenrolia.EventType.DeviceUnlock;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_DEVICE_LOCKED:
                    return WELTEVIA.Fenrolia.EventType.DeviceLock;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_WATER_LEVEL_ABNORMAL_INCREASE:
                    return WELTEVIA.Fenrolia.EventType.None;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_WATER_LEVEL_ABNORMAL_DECREASE:
                    return WELTEVIA.Fenrolia.EventType.None;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_RAPID_ACCELERATION:
                    return WELTEVIA.Fenrolia.EventType.RapidAcceleration;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_RAPID_ACCELERATION:
                    return WELTEVIA.Fenrolia.EventType.RapidAcceleration_R;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_RAPID_DECELERATION:
                    return WELTEVIA.Fenrolia.EventType.RapidDeceleration;
                case SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_RAPID_DECELERATION:
                    return WELTEVIA.Fenrolia.EventType.RapidDeceleration_R;
                // Codes not listed above become 默认 rather than raising an error.
                default:
                    return WELTEVIA.Fenrolia.EventType.None;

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
                case WELTEVIA.Fenrolia.EventType.None:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_ALL;
                case WELTEVIA.Fenrolia.EventType.Custom:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_CUSTOM;
                case WELTEVIA.Fenrolia.EventType.Custom_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_USEDEFINE;
                case WELTEVIA.Fenrolia.EventType.EmergencyButton:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_URGENCY_BUTTON;
                case WELTEVIA.Fenrolia.EventType.EmergencyButton_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_URGENCY_BUTTON;
                case WELTEVIA.Fenrolia.EventType.Shake:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_SHAKE;
                case WELTEVIA.Fenrolia.EventType.Shake_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_SHAKE;
                case WELTEVIA.Fenrolia.EventType.VideoLost:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_VIDEO_LOST;
                case WELTEVIA.Fenrolia.EventType.VideoLost_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_VIDEO_LOST;
                case WELTEVIA.Fenrolia.EventType.VideoMask:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_VIDEO_MASK;
                case WELTEVIA.Fenrolia.EventType.VideoMask_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_VIDEO_MASK;
                case WELTEVIA.Fenrolia.EventType.DoorOpenIllegal:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_DOOR_OPEN_LAWLESS;
                case WELTEVIA.Fenrolia.EventType.DoorOpenIllegal_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_DOOR_OPEN_LAWLESS;
                case WELTEVIA.Fenrolia.EventType.PasswordWrong:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_WRONG_PWD;
                case WELTEVIA.Fenrolia.EventType.PasswordWrong_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_WRONG_PWD;
                case WELTEVIA.Fenrolia.EventType.StartUpIllegal:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_FIRE_LOWLESS;
                case WELTEVIA.Fenrolia.EventType.StartUpIllegal_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_FIRE_LOWLESS;
                case WELTEVIA.Fenrolia.EventType.Temperator:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_TEMPERATOR;
                case WELTEVIA.Fenrolia.EventType.Temperator_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_TEMPERATOR;
                case WELTEVIA.Fenrolia.EventType.DiskError:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_DISK_ERROR;
                case WELTEVIA.Fenrolia.EventType.DiskError_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_DISK_ERROR;
                case WELTEVIA.Fenrolia.EventType.OverSpeed:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_OVERSPEED;
                case WELTEVIA.Fenrolia.EventType.OverSpeed_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_OVERSPEED;
                case WELTEVIA.Fenrolia.EventType.BeyoundBounds:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_BEYOND_BOUNDS;
                case WELTEVIA.Fenrolia.EventType.BeyoundBounds_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_BEYOND_BOUNDS;
                case WELTEVIA.Fenrolia.EventType.DoorControlExp:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_DOOR_ABNORMAL;
                case WELTEVIA.Fenrolia.EventType.DoorControlExp_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_DOOR_ABNORMAL;
                case WELTEVIA.Fenrolia.EventType.ParkTooLong:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_PARK_TOO_LONG;
                case WELTEVIA.Fenrolia.EventType.ParkTooLong_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_PARK_TOO_LONG;
                case WELTEVIA.Fenrolia.EventType.VideoMotion:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_MOTION;
                case WELTEVIA.Fenrolia.EventType.VideoMotion_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_MOTION;
                case WELTEVIA.Fenrolia.EventType.AccOff:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_ACC_ON;
                case WELTEVIA.Fenrolia.EventType.GPSSignalLost:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_GPS_SIGNAL_LOSS;
                case WELTEVIA.Fenrolia.EventType.GPSSignalLost_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_GPS_SIGNAL_LOSS;
                case WELTEVIA.Fenrolia.EventType.IO1:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_1;
                case WELTEVIA.Fenrolia.EventType.IO1_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_1;
                case WELTEVIA.Fenrolia.EventType.IO2:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_2;
                case WELTEVIA.Fenrolia.EventType.IO2_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_2;
                case WELTEVIA.Fenrolia.EventType.IO3:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_3;
                case WELTEVIA.Fenrolia.EventType.IO3_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_3;
                case WELTEVIA.Fenrolia.EventType.IO4:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_4;
                case WELTEVIA.Fenrolia.EventType.IO4_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_4;
                case WELTEVIA.Fenrolia.EventType.IO5:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_5;
                case WELTEVIA.Fenrolia.EventType.IO5_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_5;
                case WELTEVIA.Fenrolia.EventType.IO6:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_6;
                case WELTEVIA.Fenrolia.EventType.IO6_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_6;
                case WELTEVIA.Fenrolia.EventType.IO7:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_7;
                case WELTEVIA.Fenrolia.EventType.IO7_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_7;
                case WELTEVIA.Fenrolia.EventType.IO8:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_8;
                case WELTEVIA.Fenrolia.EventType.IO8_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_8;
                case WELTEVIA.Fenrolia.EventType.IO9:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_9;
                case WELTEVIA.Fenrolia.EventType.IO9_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_9;
                case WELTEVIA.Fenrolia.EventType.IO10:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_10;
                case WELTEVIA.Fenrolia.EventType.IO10_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_10;
                case WELTEVIA.Fenrolia.EventType.IO11:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_11;
                case WELTEVIA.Fenrolia.EventType.IO11_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_11;
                case WELTEVIA.Fenrolia.EventType.IO12:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IO_12;
                case WELTEVIA.Fenrolia.EventType.IO12_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IO_12;
                case WELTEVIA.Fenrolia.EventType.EntryFence:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IN_FENCE;
                case WELTEVIA.Fenrolia.EventType.EntryFence_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IN_FENCE;
                case WELTEVIA.Fenrolia.EventType.LeaveFence:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_OUT_FENCE;
                case WELTEVIA.Fenrolia.EventType.LeaveFence_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_OUT_FENCE;
                case WELTEVIA.Fenrolia.EventType.OverSpeedInFence:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_AREA_OVERSPEED;
                case WELTEVIA.Fenrolia.EventType.OverSpeedInFence_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_AREA_OVERSPEED;
                case WELTEVIA.Fenrolia.EventType.OverSpeedOutFence:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_OUT_FENCE_OVER_SPEED;
                case WELTEVIA.Fenrolia.EventType.OverSpeedOutFence_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_OUT_FENCE_OVER_SPEED;
                case WELTEVIA.Fenrolia.EventType.LowSpeedInFence:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_CMS_AREA_LOWSPEED;
                case WELTEVIA.Fenrolia.EventType.LowSpeedInFence_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CMS_AREA_LOWSPEED;
                case WELTEVIA.Fenrolia.EventType.LowSpeedOutFence:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_OUT_FENCE_LOW_SPEED;
                case WELTEVIA.Fenrolia.EventType.LowSpeedOutFence_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_OUT_FENCE_LOW_SPEED;
                case WELTEVIA.Fenrolia.EventType.StopInFence:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IN_FENCE_STOP;
                case WELTEVIA.Fenrolia.EventType.StopInFence_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_IN_FENCE_STOP;
                case WELTEVIA.Fenrolia.EventType.StopOutFence:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_OUT_FENCE_STOP;
                case WELTEVIA.Fenrolia.EventType.StopOutFence_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_OUT_FENCE_STOP;
                case WELTEVIA.Fenrolia.EventType.Disk1NotExist:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_DISK1_NO_EXIST;
                case WELTEVIA.Fenrolia.EventType.Disk2NotExist:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_DISK2_NO_EXIST;
                case WELTEVIA.Fenrolia.EventType.GPSInvalid:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_GPS_UNENABLE;
                case WELTEVIA.Fenrolia.EventType.FuelFilling:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_REFUEL;
                case WELTEVIA.Fenrolia.EventType.StillFuel:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_STILL_FUEL;
                case WELTEVIA.Fenrolia.EventType.DriveTired:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_FATIGUE;
                case WELTEVIA.Fenrolia.EventType.GPSInvalid_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_GPS_UNENABLE;
                case WELTEVIA.Fenrolia.EventType.DriveTired_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_FATIGUE;
                case WELTEVIA.Fenrolia.EventType.NightDriving:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_NIGHT_DRIVING;
                case WELTEVIA.Fenrolia.EventType.NightDriving_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_NIGHT_DRIVING;
                case WELTEVIA.Fenrolia.EventType.UPSCut:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_USP_CUT;
                case WELTEVIA.Fenrolia.EventType.UPSCut_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_USP_CUT;
                case WELTEVIA.Fenrolia.EventType.HDDHighTemperature:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_HDD_HIGH_TEMPERATURE;
                case WELTEVIA.Fenrolia.EventType.HDDHighTemperature_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_HDD_HIGH_TEMPERATURE;
                case WELTEVIA.Fenrolia.EventType.BoardOpened:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_BEFORE_BOARD_OPENED;
                case WELTEVIA.Fenrolia.EventType.BoardOpened_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_BEFORE_BOARD_OPENED;
                case WELTEVIA.Fenrolia.EventType.DiskSpaceLow:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_DISK_SPACE_WARNING;
                case WELTEVIA.Fenrolia.EventType.DiskSpaceLow_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_DISK_SPACE_WARNING;
                case WELTEVIA.Fenrolia.EventType.GSensor:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_GSENSOR;
                case WELTEVIA.Fenrolia.EventType.GSensor_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_GSENSOR;
                case WELTEVIA.Fenrolia.EventType.SIMLost:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_SIM_LOST;
                case WELTEVIA.Fenrolia.EventType.SIMLost_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_SIM_LOST;
                case WELTEVIA.Fenrolia.EventType.GNSSError:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_GNSS_MOD_ERR;
                case WELTEVIA.Fenrolia.EventType.GNSSWireLost:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_GNSS_WIRE_MISS;
                case WELTEVIA.Fenrolia.EventType.GNSSWireShortage:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_GNSS_WIRE_SHORTAGE;
                case WELTEVIA.Fenrolia.EventType.VoltageLow:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_VOLTAGE_LOW;
                case WELTEVIA.Fenrolia.EventType.PowerOffExp:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_POWER_OFF;
                case WELTEVIA.Fenrolia.EventType.PowerOffExp_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_POWER_OFF;
                case WELTEVIA.Fenrolia.EventType.LCDError:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_LCD_ERR;
                case WELTEVIA.Fenrolia.EventType.TTSError:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_TTS_MOD_ERR;
                case WELTEVIA.Fenrolia.EventType.CameraError:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_CAMERA_MOD_ERR;
                case WELTEVIA.Fenrolia.EventType.DriveTimeout:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_DIRVE_TIMEOUT;
                case WELTEVIA.Fenrolia.EventType.AreaInOut:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_AREA_INOUT;
                case WELTEVIA.Fenrolia.EventType.LineInOut:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_LINE_INOUT;
                case WELTEVIA.Fenrolia.EventType.LineDeviate:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_LINE_DEVIATE;
                case WELTEVIA.Fenrolia.EventType.VSSError:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_VSS_ERR;
                case WELTEVIA.Fenrolia.EventType.OilLevelExp:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_OIL_ABNORMAL;
                case WELTEVIA.Fenrolia.EventType.VehicleStole:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_STOLEN;
                case WELTEVIA.Fenrolia.EventType.MoveIllegal:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_MOVE_LAWLESS;
                case WELTEVIA.Fenrolia.EventType.Collision:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_COLLISION;
                case WELTEVIA.Fenrolia.EventType.GNSSError_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_GNSS_MOD_ERR;
                case WELTEVIA.Fenrolia.EventType.GNSSWireLost_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_GNSS_WIRE_MISS;
                case WELTEVIA.Fenrolia.EventType.GNSSWireShortage_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_GNSS_WIRE_SHORTAGE;
                case WELTEVIA.Fenrolia.EventType.VoltageLow_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_VOLTAGE_LOW;
                case WELTEVIA.Fenrolia.EventType.LCDError_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_LCD_ERR;
                case WELTEVIA.Fenrolia.EventType.TTSError_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_TTS_MOD_ERR;
                case WELTEVIA.Fenrolia.EventType.CameraError_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CAMERA_MOD_ERR;
                case WELTEVIA.Fenrolia.EventType.DriveTimeout_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_DIRVE_TIMEOUT;
                case WELTEVIA.Fenrolia.EventType.AreaInOut_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_AREA_INOUT;
                case WELTEVIA.Fenrolia.EventType.LineInOut_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_LINE_INOUT;
                case WELTEVIA.Fenrolia.EventType.LineDeviate_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_LINE_DEVIATE;
                case WELTEVIA.Fenrolia.EventType.VSSError_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_VSS_ERR;
                case WELTEVIA.Fenrolia.EventType.OilLevelExp_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_OIL_ABNORMAL;
                case WELTEVIA.Fenrolia.EventType.VehicleStole_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_STOLEN;
                case WELTEVIA.Fenrolia.EventType.MoveIllegal_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_MOVE_LAWLESS;
                case WELTEVIA.Fenrolia.EventType.Collision_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_COLLISION;
                case WELTEVIA.Fenrolia.EventType.Park:
                    return SDKImport.GPS_EventType.GPS_EVENT_TYPE_PARK;
                case WELTEVIA.Fenrolia.EventType.ParkAccOn:
                    return SDKImport.GPS_EventType.GPS_EVENT_TYPE_PARK_ACCON;
                case WELTEVIA.Fenrolia.EventType.NetFlow:
                    return SDKImport.GPS_EventType.GPS_EVENT_TYPE_NET_FLOW;
                case WELTEVIA.Fenrolia.EventType.FenceAccess:
                    return SDKImport.GPS_EventType.GPS_EVENT_TYPE_FENCE_ACCESS;
                case WELTEVIA.Fenrolia.EventType.StationCallOut:
                    return SDKImport.GPS_EventType.GPS_EVENT_TYPE_STATION_INFO;
                case WELTEVIA.Fenrolia.EventType.OverSpeedWarning:
                    return SDKImport.GPS_EventType.GPS_EVENT_TYPE_OVERSPEED_WARNING;
                case WELTEVIA.Fenrolia.EventType.LowSpeedWarning:
                    return SDKImport.GPS_EventType.GPS_EVENT_TYPE_LOWSPEED_WARNING;
                case WELTEVIA.Fenrolia.EventType.DriverInfo:
                    return SDKImport.GPS_EventType.GPS_EVENT_TYPE_DRIVER;
                case WELTEVIA.Fenrolia.EventType.ExceedStation:
                    return SDKImport.GPS_EventType.GPS_EVENT_TYPE_OVER_STATION;
                case WELTEVIA.Fenrolia.EventType.OverStation:
                    return SDKImport.GPS_EventType.GPS_EVENT_TYPE_EXCEED_STATION;
                case WELTEVIA.Fenrolia.EventType.DeviceTalkbackRequest:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_TALK_BACK_REQ;
                case WELTEVIA.Fenrolia.EventType.DeviceInfoChanged:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_DEVICE_INFO_CHANGE;
                case WELTEVIA.Fenrolia.EventType.ServerSnapFinished:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_SNAPSHOT_FINISH;
                case WELTEVIA.Fenrolia.EventType.TransparentTransmission:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_TRANS_PORT;
                case WELTEVIA.Fenrolia.EventType.ServerDownloadFinished:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_DOWN_FINISH;
                case WELTEVIA.Fenrolia.EventType.TurnOffAlarm:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_TURN_OFF;
                case WELTEVIA.Fenrolia.EventType.DeviceOnline:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_DEV_ONLINE;
                case WELTEVIA.Fenrolia.EventType.DeviceOffline:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_DEV_DISONLINE;
                case WELTEVIA.Fenrolia.EventType.ImageUploaded:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_IMAGE_UPLOAD;
                case WELTEVIA.Fenrolia.EventType.DispatchTaskFinished:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_TASK_FINISHED;
                case WELTEVIA.Fenrolia.EventType.SwipeCard:
                    return SDKImport.GPS_EventType.GPS_ALAMT_TYPE_SWIPE_CARD;
                case WELTEVIA.Fenrolia.EventType.FTPTaskNotify:
                    return SDKImport.GPS_EventType.GPS_EVENT_TYPE_FTP_TASK_NOTIFY;
                // 设备关机 and 通知APP页面正在退出 both send GPS_ALARM_TYPE_TURN_OFF. In the other direction,
                // TURN_OFF only comes back as 通知APP页面正在退出.
                case WELTEVIA.Fenrolia.EventType.Shutdown:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_TURN_OFF;
                case WELTEVIA.Fenrolia.EventType.TPMS:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_TPMS;
                case WELTEVIA.Fenrolia.EventType.TPMS_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_TPMS;
                case WELTEVIA.Fenrolia.EventType.FaceWarning:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_FACE_WARNING;
                case WELTEVIA.Fenrolia.EventType.FaceWarning_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_FACE_WARNING;
                case WELTEVIA.Fenrolia.EventType.CloseEye:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_CLOSE_EYE_WARNING;
                case WELTEVIA.Fenrolia.EventType.CloseEye_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_CLOSE_EYE_WARNING;
                case WELTEVIA.Fenrolia.EventType.PhoneWarning:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_PHONE_WARNING;
                case WELTEVIA.Fenrolia.EventType.PhoneWarning_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_PHONE_WARNING;
                case WELTEVIA.Fenrolia.EventType.SmokeWarning:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_SMOKE_WARNING;
                case WELTEVIA.Fenrolia.EventType.SmokeWarning_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_SMOKE_WARNING;
                case WELTEVIA.Fenrolia.EventType.DeviceUnlock:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_DEVICE_UNLOCKED;
                case WELTEVIA.Fenrolia.EventType.DeviceLock:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_DEVICE_LOCKED;
                // The low-speed types have no device code here and are sent as GPS_ALARM_TYPE_ALL.
                case WELTEVIA.Fenrolia.EventType.LowSpeed:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_ALL;
                case WELTEVIA.Fenrolia.EventType.LowSpeed_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_ALL;
                case WELTEVIA.Fenrolia.EventType.RapidAcceleration:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_RAPID_ACCELERATION;
                case WELTEVIA.Fenrolia.EventType.RapidAcceleration_R:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_END_RAPID_ACCELERATION;
                case WELTEVIA.Fenrolia.EventType.RapidDeceleration:
                    return SDKImport.GPS_EventType.GPS_ALARM_TYPE_RAPID_DECELERATION;
                case WELTEVIA.Fenrolia.EventType.RapidDeceleration_R:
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
        /// 从配置文件反序列化对象：版本信息和IO设置先去掉会打断反序列化的行(见LoadVersionInfo、LoadIOSet)，
        /// 其余按类型自己的XmlRoot读取。文件缺失或内容无效时返回null。
        /// </summary>
        /// <typeparam name="T">配置对象类型</typeparam>
        /// <param name="fileFullName">文件系统路径</param>
        public static T LoadFromXml<T>(string fileFullName) where T : ConfigItem
        {
            if (typeof(T) == typeof(DPItemVersionInfo))
                return LoadVersionInfo(fileFullName) as T;
            if (typeof(T) == typeof(DPItemIOSet))
                return LoadIOSet(fileFullName) as T;
            try
            {
                using (FileStream fs = new FileStream(fileFullName, FileMode.Open, FileAccess.Read))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    return serializer.Deserialize(fs) as T;
                }
            }
            catch (Exception ex)
            {
                return null;
            }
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
