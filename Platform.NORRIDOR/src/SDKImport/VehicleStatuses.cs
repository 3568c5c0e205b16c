/*
 * Four 32-bit status words, each member naming a bit or bit field of one word. Most members are
 * single bits tested by masking. A few are multi-bit fields: a mask member (Disk1Status,
 * G3ModuleStatus, Disk2Status, GPSSource, GPSCoord) is ANDed with the word, and the result is
 * compared with that field's value members. No enum is marked [Flags], so ToString on a combined
 * value gives a number, not names.
 */
namespace Platform.NORRIDOR.SDKImport {
    enum VehicleStatus0 : uint {
        GPSValid = 1 << 0,
        Acc = 1 << 1,
        TurnLeft = 1 << 2,
        TurnRight = 1 << 3,
        Break = 1 << 4,
        TurnTo = 1 << 5,
        TurnBack = 1 << 6,
        GPSLine = 1 << 7,
        /// <summary>
        /// Two-bit field at bits 8 to 9. Mask with this member, then compare with _Exists (0x100)
        /// or _PowerOff (0x200); a masked 0x300 matches neither.
        /// </summary>
        Disk1Status = 3 << 8,
        Disk1Status_Exists = 1 << 8,
        Disk1Status_PowerOff = 2 << 8,
        /// <summary>
        /// Three-bit field at bits 10 to 12 holding a count from 1 to 5, not separate flags.
        /// SignalNormal is 3 &lt;&lt; 10 = 0xC00, which contains the NoSignal and SignalWeak bits,
        /// so test with (value &amp; G3ModuleStatus) == member rather than HasFlag.
        /// </summary>
        G3ModuleStatus = 7 << 10,
        G3ModuleStatus_NoSignal = 1 << 10,
        G3ModuleStatus_SignalWeak = 2 << 10,
        G3ModuleStatus_SignalNormal = 3 << 10,
        G3ModuleStatus_SignalGood = 4 << 10,
        G3ModuleStatus_SignalVerygood = 5 << 10,
        Stop = 1 << 13,
        OverSpeed = 1 << 14,
        GPSUploadReplenish = 1 << 15,
        LowSpeed = 1 << 16,
        Bit17 = 1 << 17,
        Bit18 = 1 << 18,
        Bit19 = 1 << 19,
        IO1Alarm = 1 << 20,
        IO2Alarm = 1 << 21,
        IO3Alarm = 1 << 22,
        IO4Alarm = 1 << 23,
        IO5Alarm = 1 << 24,
        IO6Alarm = 1 << 25,
        IO7Alarm = 1 << 26,
        IO8Alarm = 1 << 27,
        /// <summary>
        /// Disk2 is its own bit, 28; the second disk's two-bit status field sits above it at bits
        /// 29 to 30.
        /// </summary>
        Disk2 = 1 << 28,
        Disk2Status = 3 << 29,
        Disk2Status_Exists = 1 << 29,
        Disk2Status_PowerOff = 2 << 29,
        /// <summary>
        /// 1u is required here: 1 &lt;&lt; 31 is a negative int constant that cannot convert to
        /// uint. The value is 0x80000000.
        /// </summary>
        DiskValid = 1u << 31,
    }

    /// <summary>
    /// Second status word; every bit from 0 to 31 has a member.
    /// </summary>
    enum VehicleStatus1: uint {
        AreaEntry = 1 << 0,
        AreaOut = 1 << 1,
        AreaHighSpeed = 1 << 2,
        AreaLowSpeed = 1 << 3,
        AreaOutsizeHightSpeed = 1 << 4,
        AreaOutsizeLowSpeed = 1 << 5,
        AreaStopAlarm = 1 << 6,
        AreaOutsizeStopAlarm = 1 << 7,
        DayFlowPreAlarm = 1 << 8,
        DayFlowOver = 1 << 9,
        MonthFlowPreAlarm = 1 << 10,
        MonthFlowOver = 1 << 11,
        BatteryBackup = 1 << 12,
        DoorOpen = 1 << 13,
        VehicleAlarmSetUp = 1 << 14,
        BatteryLow = 1 << 15,
        BatteryError = 1 << 16,
        Bit19 = 1 << 17,
        Bit18 = 1 << 18,
        VehicleLoadFull = 1 << 19,
        VehicleWorkingStop = 1 << 20,
        LngLatEncrypt = 1 << 21,
        OilwayBroke = 1 << 22,
        ElectricCircuitBroke = 1 << 23,
        DoorLocked = 1 << 24,
        AreaOverSpeedP = 1 << 25,
        AreaLowSpeedP = 1 << 26,
        AreaEntryP = 1 << 27,
        LineOffsetP = 1 << 28,
        TimeSectionOverspeedP = 1 << 29,
        TimeSectionLowspeedP =1 << 30,
        /// <summary>
        /// Uses the same 1u form as DiskValid so that bit 31 compiles as 0x80000000.
        /// </summary>
        DriveTiredP = 1u << 31
     }

    enum VehicleStatus2 : uint {
        CH1VideoLost = 1 << 0,
        CH2VideoLost = 1 << 1,
        CH3VideoLost = 1 << 2,
        CH4VideoLost = 1 << 3,
        CH5VideoLost = 1 << 4,
        CH6VideoLost = 1 << 5,
        CH7VideoLost = 1 << 6,
        CH8VideoLost = 1 << 7,
        CH1Recording = 1 << 8,
        CH2Recording = 1 << 9,
        CH3Recording = 1 << 10,
        CH4Recording = 1 << 11,
        CH5Recording = 1 << 12,
        CH6Recording = 1 << 13,
        CH7Recording = 1 << 14,
        CH8Recording = 1 << 15,
        Input9State = 1 << 16,
        Input10State = 1 << 17,
        Input11State = 1 << 18,
        Input12State = 1 << 19,
        Input13State = 1 << 20,
        Input14State = 1 << 21,
        Input15State = 1 << 22,
        Input16State = 1 << 23,
        Output1State = 1 << 24,
        Output2State = 1 << 25,
        Output3State = 1 << 26,
        Output4State = 1 << 27,
        /// <summary>
        /// Two-bit source field at bits 28 to 29. A masked 0 matches no named source, and bits 30
        /// to 31 of this word have no member.
        /// </summary>
        GPSSource = 3 << 28,
        GPSSource_baseStation = 1 << 28,
        GPSSource_wifi = 1 << 29,
    }

    enum VehicleStatus3 : uint {
        /// <summary>
        /// Mask for bits 0 to 2, whose members are one bit each rather than a count. For example, a
        /// raw low nibble of 4 gives (value &amp; GPSCoord) == GPSCoord_baidu, while a masked value
        /// with two bits set matches no member.
        /// </summary>
        GPSCoord = 7,
        GPSCoord_wsg84 = 1 << 0,
        GPSCoord_huoxing = 1 << 1,
        GPSCoord_baidu = 1 << 2,
        /// <summary>
        /// Single flags continue upward from bit 3; bits 30 to 31 of this word have no member.
        /// </summary>
        EmergentAlarm = 1 << 3,
        AreaOverspeedAlarm = 1 << 4,
        DriveTiredAlarm = 1 << 5,
        PreAlarm = 1 << 6,
        GNSSModuleError = 1 << 7,
        GNSSLineUninstall = 1 << 8,
        GNSSShort = 1 << 9,
        LCDError = 1 << 10,
        TTSModuleError = 1 << 11,
        CameraError = 1 << 12,
        DriveOvertime = 1 << 13,
        StopOvertime = 1 << 14,
        AreaInOut = 1 << 15,
        LineInOut = 1 << 16,
        LineSectionDriveTimeExp = 1 << 17,
        LineOffsetAlarm = 1 << 18,
        VSSError = 1 << 19,
        OilValueExp = 1 << 20,
        VehicleStoled = 1 << 21,
        VehicleStartIllegal = 1 << 22,
        VehicleMoveIllegal = 1 << 23,
        VehicleTurnOverAlarm = 1 << 24,
        StopOvertimeP = 1 << 25,
        KeyPointMonitoringAlarmP = 1 << 26,
        LineOverspeedAlarmP = 1 << 27,
        LineLowspeedAlarmP = 1 << 28,
        RoadOverspeedAlarmP = 1 << 29,
    }
}
