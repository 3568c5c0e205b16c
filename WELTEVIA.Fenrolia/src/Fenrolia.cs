using System;
using System.ComponentModel;

// ==========================================
// 车辆设备状态信息定义如下：
// 第1位：GPS模块状态(1有效，0无效)
// 第2位：ACC点火状态(0关，1开)
// 第3位：左转向状态(0关，1开)
// 第4位：右转向状态(0关，1开)
// 第5位：刹车状态(0关，1开)
// 第6位：GPS天线状态(0正常，1异常)
// 第7位：硬盘1状态(0正常，1异常)
// 第8位：硬盘2状态(0正常，1异常)
// 第9-11位：3G模块状态(3位编码转成1个十进制数，具体如下：010二进制，0表示无设备，即不存在，1表示无信号，2表示一格信号，3表示二格信号，4表示三格信号，5表示四格信号)
// 第12位：停车状态(0:行驶中，1:停车）
// 第13位：超速状态(0:正常，1:超速)
// 第14位：离站状态(0:进站，1:离站)
// 第15-16位：GPS定位状态(2位编码转成十进制，0表示GPS模块故障，1表示断线，2表示短路）
// 第17位：TTS模块状态(0:正常，1:异常)
// 第18位：进入指定区域(0:未进入，1:进入)
// 第19位：离开指定区域(0:未离开，则表示未离开，如果进过区域则表示还在区域里，1:离开)
// 第20位：离开线路报警(0:未离开，1:离开)
// 第21位：长时间未进行(0:未超限，1:已超限)
// 第22位：未按规定进出区域(0:未开始，1:开始)
// 第23位：未按规定进出线路(0:未开始，1:开始)
// 第24位：驾驶员情况(0驾驶员在位，1驾驶员未在位，2驾驶员未登记，3驾驶员切换中）
// 第25位：疲劳驾驶(0:无疲劳，1:疲劳驾驶)
// 第26位：日流量即将超标(0:未超标，1:超标)
// 第27位：日流量超标(0:未超标，1:超标)
// 第28位：月流量即将超标(0:未超标，1:超标)
// 第29位：月流量超标(0:未超标，1:超标)
// 第30位：急加速(0:正常，1:急加速)
// 第31位：急刹车(0:正常，1:急刹车)
// 第32位：备用
// ==========================================
namespace WELTEVIA.Fenrolia
{
    /// <summary>
    /// GNSSStatus
    /// </summary>
    public enum GNSSStatus
    {
        /// <summary>
        /// 模块故障
        /// </summary>
        ModuleBroken = 0,
        /// <summary>
        /// 断线
        /// </summary>
        NoSignalLine = 1,
        /// <summary>
        /// 短路
        /// </summary>
        SignalLineShortcut = 2,
    }

    /// <summary>
    /// G3模块状态
    /// </summary>
    public enum G3ModuleState
    {
        /// <summary>
		/// 不存在
		/// </summary>
        NotExists = 0,
        /// <summary>
		/// 无信号
		/// </summary>
        NoSignal = 1,
        /// <summary>
		///  一格信号
		/// </summary>
        SignalWeak = 2,
        /// <summary>
		///  二格信号
		/// </summary>
        SignalNormal = 3,
        /// <summary>
		///  三格信号
		/// </summary>
        SignalGood = 4,
        /// <summary>
		///  四格信号
		/// </summary>
        SignalGreat = 5,
        /// <summary>
        /// NORRIDOR 3G模块状态：未定义
        /// </summary>
        Undefined = 6,
        /// <summary>
        /// NORRIDOR 3G模块状态：未插SIM卡
        /// </summary>
        SIMNotInstall = 7,
        /// <summary>
        /// NORRIDOR 3G模块状态：SIM卡错误
        /// </summary>
        SIMError = 8,
        /// <summary>
        /// NORRIDOR 3G模块状态：3G模块错误
        /// </summary>
        G3ModuleError = 9,
    }

    /// <summary>
    /// 车辆状态定义
    /// </summary>
    public struct VehicleStatus
    {
        ///1有效，0无效
        public bool? GPSValid;
        ///0关，1开
        public bool? ACCOpen;
        ///0关，1开
        public bool? TurnLeft;
        ///0关，1开
        public bool? TurnRight;
        ///0关，1开
        public bool? Brake;
        ///0正常，1异常
        public bool? GPSLineExists;
        ///0正常，1异常
        public bool? DiskExists;
        ///0正常，1掉电
        public bool? DiskPowerOff;
        ///0正常，1异常
        public bool? Disk2Exists;
        ///0正常，1掉电
        public bool? Disk2PowerOff;
        ///  1表示无信号，2表示一格信号，3表示二格信号，4表示三格信号，5表示四格信号
        public G3ModuleState G3ModuleStatus;
        /// false行驶中，true停车
        public bool? Static;
        /// false正常，true超速
        public bool? Overspeed;
        /// false正常，true低速
        public bool? Lowspeed;
        /// 最低8位表示IO报警:
        /// Bit0 设备箱门到
        /// Bit1 紧急报警1
        /// Bit2 前门1有效
        /// Bit3 中关
        /// Bit4 后门1报警
        /// Bit5 近光灯
        /// Bit6 远光灯
        /// Bit7 保留(仅视频机)
        public int IOAlarm;
        /// 最低8位表示IO输出状态
        /// bit0    总电断油状态 (继电器状态)
        /// bit1    总电断电状态 (继电器状态)
        /// bit2    注销登录状态
        /// bit3    伪停状态
        /// bit4    当前熄火拍照上传标志
        /// bit5    确认拍照上传标志
        public int IOOutput;
        /// 最低8位表示视频丢失
        public int VideoLost;
        /// 最低16位表示录像状态:
        /// Bit0    主码流 - 通道1
        /// Bit1    主码流 - 通道2
        /// Bit2    主码流 - 通道3
        /// Bit3    主码流 - 通道4
        /// Bit4    主码流 - 通道5
        /// Bit5    主码流 - 通道6
        /// Bit6    主码流 - 通道7
        /// Bit7    主码流 - 通道8
        /// Bit8    辅码流 - 通道1
        /// Bit9    辅码流 - 通道2
        /// Bit10   辅码流 - 通道3
        /// Bit11   辅码流 - 通道4
        /// Bit12   辅码流 - 通道5
        /// Bit13   辅码流 - 通道6
        /// Bit14   辅码流 - 通道7
        /// Bit15   辅码流 - 通道8
        public int RecordStatus;
        /// GNSS status
        public GNSSStatus GNSS;
        /// TTS模块故障
        public bool? TTSBroken;
        /// 进入某个围栏
        public bool? EnterArea;
        /// 离开某个围栏
        public bool? LeaveArea;
        /// 偏离线路
        public bool? LeaveLineAlarm;
        /// 停车超时
        public bool? StopOvertime;
        /// 疲劳驾驶状态: false为无疲劳 true为疲劳
        public bool? DriveTired;
        /// 即将超限
        public bool? DayNetFlowPreAlarm;
        /// 日流量超限状态位:false为未超限, true为已超限,若IO()top 为1则不关注此状态
        public bool? DayNetFlowOver;
        /// 即将超限
        public bool? MonthNetFlowPreAlarm;
        /// 月流量超限状态位:false为未超限, true为已超限,若IO()top 为1则不关注此状态
        public bool? MonthNetFlowOver;
        /// 急剧加速，来自老协议备用bit
        public bool? RapidAcceleration;
        /// 急剧减速
        public bool? RapidDeceleration;
    }

    /// <summary>
    /// 车辆类型
    /// </summary>
    public enum VehicleTypes
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// 道路车辆
        /// </summary>
        RoadCar,
    }

    /// <summary>
    /// 设备状态值枚举
    /// </summary>
    public enum DeviceStates
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// 在线
        /// </summary>
        Online,
        /// <summary>
        /// 离线
        /// </summary>
        Offline,
        /// <summary>
        /// 报警
        /// </summary>
        Alarm,
        Network,
    }

    /// <summary>
    /// 报警事件类型
    /// </summary>
    public enum EventType
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,
        /// <summary>
		/// 2H文件，监控图片
		/// </summary>
		Custom = 1,
        /// <summary>
        /// 恢复正常
        /// </summary>
        Custom_R = -1,
        /// <summary>
		/// 2H文件，应急报警
		/// </summary>

		EmergencyButton = 2,
        /// <summary>
        /// 恢复正常
        /// </summary>
        EmergencyButton_R = -2,
        /// <summary>
		/// 2H文件，震动报警
		/// </summary>

		Shake = 3,
        /// <summary>
        /// 恢复正常
        /// </summary>
        Shake_R = -3,
        /// <summary>
		/// 2H文件，视频丢失
		/// </summary>

		VideoLost = 4,
        /// <summary>
        /// 恢复正常
        /// </summary>
        VideoLost_R = -4,
        /// <summary>
		/// 2H文件，视频遮挡
		/// </summary>

		VideoMask = 5,
        /// <summary>
        /// 恢复正常
        /// </summary>
        VideoMask_R = -5,
        /// <summary>
		/// 2H文件，非法开门
		/// </summary>

		DoorOpenIllegal = 6,
        /// <summary>
        /// 恢复正常
        /// </summary>
        DoorOpenIllegal_R = -6,
        /// <summary>
		/// 2H文件，密码错误
		/// </summary>

		PasswordWrong = 7,
        /// <summary>
        /// 恢复正常
        /// </summary>
        PasswordWrong_R = -7,
        /// <summary>
		/// 2H文件，非法启动
		/// </summary>

		StartUpIllegal = 8,
        /// <summary>
        /// 恢复正常
        /// </summary>
        StartUpIllegal_R = -8,
        /// <summary>
		/// 2H文件，温度过高
		/// </summary>

		Temperator = 9,
        /// <summary>
        /// 恢复正常
        /// </summary>
        Temperator_R = -9,
        /// <summary>
		/// 2H文件，硬盘异常报警
		/// </summary>

		DiskError = 10,
        /// <summary>
        /// 恢复正常
        /// </summary>
        DiskError_R = -10,
        /// <summary>
		/// 2H文件，超速报警
		/// </summary>

		OverSpeed = 11,
        /// <summary>
        /// 恢复正常
        /// </summary>
        OverSpeed_R = -11,
        /// <summary>
		/// 2H文件，传感器故障
		/// </summary>

		BeyoundBounds = 12,
        /// <summary>
        /// 恢复正常
        /// </summary>
        BeyoundBounds_R = -12,
        /// <summary>
		/// 2H文件，车门控制异常
		/// </summary>

		DoorControlExp = 13,
        /// <summary>
        /// 恢复正常
        /// </summary>
        DoorControlExp_R = -13,
        /// <summary>
		/// 2H文件，停车超时
		/// </summary>

		ParkTooLong = 14,
        /// <summary>
        /// 恢复正常
        /// </summary>
        ParkTooLong_R = -14,
        /// <summary>
		/// 2H文件，视频移动报警
		/// </summary>

		VideoMotion = 15,
        /// <summary>
        /// 恢复正常
        /// </summary>
        VideoMotion_R = -15,
        /// <summary>
		/// 2H文件，ACC开
		/// </summary>

		AccOn = 16,
        /// <summary>
        /// 2H文件，ACC关
        /// </summary>
        AccOff = 17,
        /// <summary>
		/// 2H文件，GPS信号丢失
		/// </summary>

		GPSSignalLost = 18,
        /// <summary>
        /// 恢复正常
        /// </summary>
        GPSSignalLost_R = -18,
        /// <summary>
		/// 2H文件，IO1报警
		/// </summary>

		IO1 = 19,
        /// <summary>
        /// 恢复正常
        /// </summary>
        IO1_R = -19,
        /// <summary>
		/// 2H文件，IO2报警
		/// </summary>

		IO2 = 20,
        /// <summary>
        /// 恢复正常
        /// </summary>
        IO2_R = -20,
        /// <summary>
		/// 2H文件，IO3报警
		/// </summary>

		IO3 = 21,
        /// <summary>
        /// 恢复正常
        /// </summary>
        IO3_R = -21,
        /// <summary>
		/// 2H文件，IO4报警
		/// </summary>

		IO4 = 22,
        /// <summary>
        /// 恢复正常
        /// </summary>
        IO4_R = -22,
        /// <summary>
		/// 2H文件，IO5报警
		/// </summary>

		IO5 = 23,
        /// <summary>
        /// 恢复正常
        /// </summary>
        IO5_R = -23,
        /// <summary>
		/// 2H文件，IO6报警
		/// </summary>

		IO6 = 24,
        /// <summary>
        /// 恢复正常
        /// </summary>
        IO6_R = -24,
        /// <summary>
		/// 2H文件，IO7报警
		/// </summary>

		IO7 = 25,
        /// <summary>
        /// 恢复正常
        /// </summary>
        IO7_R = -25,
        /// <summary>
		/// 2H文件，IO8报警
		/// </summary>

		IO8 = 26,
        /// <summary>
        /// 恢复正常
        /// </summary>
        IO8_R = -26,
        /// <summary>
		/// 2H文件，IO9报警
		/// </summary>

		IO9 = 27,
        /// <summary>
        /// 恢复正常
        /// </summary>
        IO9_R = -27,
        /// <summary>
		/// 2H文件，IO10报警
		/// </summary>
		IO10 = 28,
        /// <summary>
        /// 恢复正常
        /// </summary>
        IO10_R = -28,
        /// <summary>
		/// 2H文件，IO11报警
		/// </summary>
		IO11 = 29,
        /// <summary>
        /// 恢复正常
        /// </summary>
        IO11_R = -29,
        /// <summary>
		/// 2H文件，IO12报警
		/// </summary>
		IO12 = 30,
        /// <summary>
        /// 恢复正常
        /// </summary>
        IO12_R = -30,
        /// <summary>
		/// 2H文件，IO13报警
		/// </summary>
		IO13 = 31,
        /// <summary>
        /// 恢复正常
        /// </summary>
        IO13_R = -31,
        /// <summary>
		/// 2H文件，IO14报警
		/// </summary>
		IO14 = 32,
        /// <summary>
        /// 恢复正常
        /// </summary>
        IO14_R = -32,
        /// <summary>
		/// 2H文件，IO15报警
		/// </summary>
		IO15 = 33,
        /// <summary>
        /// 恢复正常
        /// </summary>
        IO15_R = -33,
        /// <summary>
		/// 2H文件，IO16报警
		/// </summary>
		IO16 = 34,
        /// <summary>
        /// 恢复正常
        /// </summary>
        IO16_R = -34,
        /// <summary>
		/// 2H文件，IO17报警
		/// </summary>
		IO17 = 35,
        /// <summary>
        /// 恢复正常
        /// </summary>
        IO17_R = -35,
        /// <summary>
		/// 2H文件，IO18报警
		/// </summary>
		IO18 = 36,
        /// <summary>
        /// 恢复正常
        /// </summary>
        IO18_R = -36,
        /// <summary>
		/// 2H文件，IO19报警
		/// </summary>
		IO19 = 37,
        /// <summary>
        /// 恢复正常
        /// </summary>
        IO19_R = -37,
        /// <summary>
		/// 2H文件，IO20报警
		/// </summary>
		IO20 = 38,
        /// <summary>
        /// 恢复正常
        /// </summary>
        IO20_R = -38,
        /// <summary>
		/// 2H文件，进围栏
		/// </summary>
		EntryFence = 39,
        /// <summary>
        /// 恢复正常
        /// </summary>
        EntryFence_R = -39,
        /// <summary>
		/// 2H文件，出围栏
		/// </summary>
		LeaveFence = 40,
        /// <summary>
        /// 恢复正常
        /// </summary>
        LeaveFence_R = -40,
        /// <summary>
		/// 2H文件，围栏内超速
		/// </summary>
		OverSpeedInFence = 41,
        /// <summary>
        /// 恢复正常
        /// </summary>
        OverSpeedInFence_R = -41,
        /// <summary>
		/// 2H文件，围栏外超速
		/// </summary>
		OverSpeedOutFence = 42,
        /// <summary>
        /// 恢复正常
        /// </summary>
        OverSpeedOutFence_R = -42,
        /// <summary>
		/// 2H文件，围栏内低速
		/// </summary>
		LowSpeedInFence = 43,
        /// <summary>
        /// 恢复正常
        /// </summary>
        LowSpeedInFence_R = -43,
        /// <summary>
		/// 2H文件，围栏外低速
		/// </summary>
		LowSpeedOutFence = 44,
        /// <summary>
        /// 恢复正常
        /// </summary>
        LowSpeedOutFence_R = -44,
        /// <summary>
		/// 2H文件，围栏内停车超时
		/// </summary>
		StopInFence = 45,
        /// <summary>
        /// 恢复正常
        /// </summary>
        StopInFence_R = -45,
        /// <summary>
		/// 2H文件，围栏外停车超时
		/// </summary>
		StopOutFence = 46,
        /// <summary>
        /// 恢复正常
        /// </summary>
        StopOutFence_R = -46,
        /// <summary>
		/// 2H文件，1号硬盘不存在
		/// </summary>
		Disk1NotExist = 51,
        /// <summary>
        /// 恢复正常
        /// </summary>
        Disk1NotExist_R = -51,
        /// <summary>
		/// 2H文件，2号硬盘不存在
		/// </summary>
		Disk2NotExist = 52,
        /// <summary>
        /// 恢复正常
        /// </summary>
        Disk2NotExist_R = -52,
        /// <summary>
		/// 2H文件，GPS数据无效
		/// </summary>
		GPSInvalid = 53,
        /// <summary>
        /// 恢复正常
        /// </summary>
        GPSInvalid_R = -53,
        /// <summary>
		/// 2H文件，连续驾驶时间过长
		/// </summary>
		DriveTired = 56,
        /// <summary>
        /// 恢复正常
        /// </summary>
        DriveTired_R = -56,
        /// <summary>
		/// 2H文件，夜间危险驾驶行为
		/// </summary>
		NightDriving = 57,
        /// <summary>
        /// 恢复正常
        /// </summary>
        NightDriving_R = -57,
        /// <summary>
		/// 2H文件，UPS被剪断
		/// </summary>
		UPSCut = 59,
        /// <summary>
        /// 恢复正常
        /// </summary>
        UPSCut_R = -59,
        /// <summary>
		/// 2H文件，硬盘高温报警
		/// </summary>
		HDDHighTemperature = 60,
        /// <summary>
        /// 恢复正常
        /// </summary>
        HDDHighTemperature_R = -60,
        /// <summary>
		/// 2H文件，机箱开启
		/// </summary>
		BoardOpened = 61,
        /// <summary>
        /// 恢复正常
        /// </summary>
        BoardOpened_R = -61,
        /// <summary>
		/// 2H文件，硬盘剩余空间不足
		/// </summary>
		DiskSpaceLow = 62,
        /// <summary>
        /// 恢复正常
        /// </summary>
        DiskSpaceLow_R = -62,
        /// <summary>
		/// 2H文件，碰撞报警
		/// </summary>
		GSensor = 63,
        /// <summary>
        /// 恢复正常
        /// </summary>
        GSensor_R = -63,
        /// <summary>
		/// 2H文件，SIM卡欠费报警
		/// </summary>
		SIMLost = 64,
        /// <summary>
        /// 恢复正常
        /// </summary>
        SIMLost_R = -64,
        /// <summary>
		/// 2H文件，GPS信号丢失
		/// </summary>
		PowerOffExp = 66,
        /// <summary>
        /// 恢复正常
        /// </summary>
        PowerOffExp_R = -66,
        /// <summary>
		/// 2H文件，疑似低速
		/// </summary>
		LowSpeed = 67,
        /// <summary>
        /// 恢复正常
        /// </summary>
        LowSpeed_R = -67,
        /// <summary>
		/// 2H文件，预超速提示
		/// </summary>
		OverSpeedWarning = 69,
        /// <summary>
        /// 2H文件，预低速警告
        /// </summary>
        LowSpeedWarning = 70,
        /// <summary>
        /// ftp任务下载通知
        /// </summary>
        FTPTaskNotify = 74,

        /// <summary>
        /// 2H文件，关闭报警
        /// </summary>
        TurnOffAlarm = 75,

        /// <summary>
        /// 胎压报警
        /// </summary>
        TPMS = 76,
        /// <summary>
        /// 回复正常
        /// </summary>
        TPMS_R = -76,

        /// <summary>
		/// 2H文件，变脸报警
		/// </summary>
		FaceWarning = 77,
        /// <summary>
        /// 2H文件，正常
        /// </summary>
        FaceWarning_R = -77,
        /// <summary>
		/// 2H文件，闭眼报警
		/// </summary>
		CloseEye = 78,
        /// <summary>
        /// 2H文件，正常
        /// </summary>
        CloseEye_R = -78,
        /// <summary>
		/// 2H文件，打电话报警
		/// </summary>
		PhoneWarning = 79,
        /// <summary>
        /// 2H文件，正常
        /// </summary>
        PhoneWarning_R = -79,
        /// <summary>
		/// 2H文件，吸烟报警
		/// </summary>
		SmokeWarning = 80,
        /// <summary>
        /// 2H文件，正常
        /// </summary>
        SmokeWarning_R = -80,
        /// <summary>
		/// 设备未锁定
		/// </summary>
		DeviceUnlock = 83,
        /// <summary>
        /// 设备已锁定
        /// </summary>
        DeviceLock = 84,
        /// <summary>
        /// 2H文件，急加速
        /// </summary>
        RapidAcceleration = 91,
        /// <summary>
        /// 2H文件，急加速恢复
        /// </summary>
        RapidAcceleration_R = -91,
        /// <summary>
        /// 2H文件，急减速
        /// </summary>
        RapidDeceleration = 92,
        /// <summary>
        /// 2H文件，急减速恢复
        /// </summary>
        RapidDeceleration_R = -92,
        /// <summary>
        /// 2H文件，GNSS模块故障
        /// </summary>
        GNSSError = 500,
        /// <summary>
        /// 2H文件，GNSS模块故障恢复
        /// </summary>
        GNSSError_R = -500,
        /// <summary>
        /// 2H文件，GPS天线断开
        /// </summary>
        GNSSWireLost = 501,
        /// <summary>
        /// 2H文件，GPS天线断开恢复
        /// </summary>
        GNSSWireLost_R = -501,
        /// <summary>
        /// 2H文件，GPS天线短路
        /// </summary>
        GNSSWireShortage = 502,
        /// <summary>
        /// 2H文件，GPS天线短路恢复
        /// </summary>
        GNSSWireShortage_R = -502,
        /// <summary>
        /// 2H文件，电源电压过低
        /// </summary>
        VoltageLow = 503,
        /// <summary>
        /// 2H文件，电源电压过低恢复
        /// </summary>
        VoltageLow_R = -503,
        /// <summary>
        /// 2H文件，LCD或LED显示器故障
        /// </summary>
        LCDError = 505,
        /// <summary>
        /// 2H文件，LCD或LED显示器故障恢复
        /// </summary>
        LCDError_R = -505,
        /// <summary>
        /// 2H文件，TTS模块故障
        /// </summary>
        TTSError = 506,
        /// <summary>
        /// 2H文件，TTS模块故障恢复
        /// </summary>
        TTSError_R = -506,
        /// <summary>
        /// 2H文件，摄像头故障
        /// </summary>
        CameraError = 507,
        /// <summary>
        /// 2H文件，摄像头故障恢复
        /// </summary>
        CameraError_R = -507,
        /// <summary>
        /// 2H文件，当天累计驾驶时间超过最大限值
        /// </summary>
        DriveTimeout = 508,
        /// <summary>
        /// 2H文件，当天累计驾驶时间超过最大限值恢复
        /// </summary>
        DriveTimeout_R = -508,
        /// <summary>
        /// 2H文件，超区域报警
        /// </summary>
        AreaInOut = 509,
        /// <summary>
        /// 2H文件，超区域报警恢复
        /// </summary>
        AreaInOut_R = -509,
        /// <summary>
        /// 2H文件，线路偏离报警
        /// </summary>
        LineInOut = 510,
        /// <summary>
        /// 2H文件，线路偏离报警恢复
        /// </summary>
        LineInOut_R = -510,
        /// <summary>
        /// 2H文件，路线行驶时间不足/过长报警
        /// </summary>
        LineDeviate = 511,
        /// <summary>
        /// 2H文件，路线行驶时间不足/过长报警恢复
        /// </summary>
        LineDeviate_R = -511,
        /// <summary>
        /// 2H文件，路线行驶偏离报警
        /// </summary>
        VSSError = 512,
        /// <summary>
        /// 2H文件，路线行驶偏离报警恢复
        /// </summary>
        VSSError_R = -512,
        /// <summary>
        /// 2H文件，车辆油量异常报警
        /// </summary>
        OilLevelExp = 513,
        /// <summary>
        /// 2H文件，车辆油量异常报警恢复
        /// </summary>
        OilLevelExp_R = -513,
        /// <summary>
        /// 2H文件，车辆被盗报警
        /// </summary>
        VehicleStole = 514,
        /// <summary>
        /// 2H文件，车辆被盗报警恢复
        /// </summary>
        VehicleStole_R = -514,
        /// <summary>
        /// 2H文件，车辆非法位移报警
        /// </summary>
        MoveIllegal = 515,
        /// <summary>
        /// 2H文件，车辆非法位移报警恢复
        /// </summary>
        MoveIllegal_R = -515,
        /// <summary>
        /// 2H文件，碰撞侧翻报警
        /// </summary>
        Collision = 516,
        /// <summary>
        /// 2H文件，碰撞侧翻报警恢复
        /// </summary>
        Collision_R = -516,
        /// <summary>
        /// NORRIDOR 平台事件：驾驶座车门打开
        /// </summary>
        DoorOpenDriverSeat = 600,
        /// <summary>
        /// NORRIDOR 平台事件：副驾驶座车门打开
        /// </summary>
        DoorOpenDeputyDriverSeat = 601,
        /// <summary>
        /// NORRIDOR 平台事件：后门打开
        /// </summary>
        RearDoorOpen = 602,
        /// <summary>
        /// NORRIDOR 平台事件：硬盘已格式化
        /// </summary>
        DiskFormatted = 603,
        /// <summary>
        /// NORRIDOR 平台事件：报警录像
        /// </summary>
        AlarmRecord = 5100,
        /// <summary>
        /// NORRIDOR 平台事件：实时视频停止
        /// </summary>
        SendLiveVideoStop = 5101,
        /// <summary>
        /// NORRIDOR 平台事件：CAN升级等待
        /// </summary>
        GPS_EV_UPDATECANAWAITING = 5102,
        /// <summary>
		/// 2H文件，停车
		/// </summary>

		Park = 5000,
        /// <summary>
        /// 2H文件，终端停车
        /// </summary>
        ParkAccOn = 5001,
        /// <summary>
        /// 2H文件，网络流量
        /// </summary>
        NetFlow = 5002,
        /// <summary>
        /// 2H文件，违规半径外进出
        /// </summary>
        FenceAccess = 5003,
        /// <summary>
        /// 2H文件，靠站
        /// </summary>
        StationCallOut = 5004,
        /// <summary>
        /// 2H文件，司机登录报警
        /// </summary>
        DriverInfo = 5007,
        /// <summary>
        /// 2H文件，测试
        /// </summary>
        OverStation = 5008,
        /// <summary>
        /// 2H文件，进出站
        /// </summary>
        ExceedStation = 5009,
        /// <summary>
        /// 2H文件，设备属性变更
        /// </summary>
        DeviceInfoChanged = 5011,
        /// <summary>
        /// 2H文件，视频文件完成
        /// </summary>
        ServerSnapFinished = 5012,
        /// <summary>
        /// 2H
        /// </summary>
        ServerDownloadFinished = 5013,
        /// <summary>
        /// 2H
        /// </summary>
        TransparentTransmission = 5014,
        /// <summary>
        /// 2H
        /// </summary>
        Shutdown = 5015,
        /// <summary>
        /// 2H
        /// </summary>
        DeviceOnline = 5016,
        /// <summary>
        /// 2H
        /// </summary>
        DeviceOffline = 5017,
        /// <summary>
        /// 2H
        /// </summary>
        ImageUploaded = 5019,
        /// <summary>
        /// 2H
        /// </summary>
        FuelFilling = 5020,
        /// <summary>
        /// 2H
        /// </summary>
        StillFuel = 5021,
        /// <summary>
        /// 2H
        /// </summary>
        FileUploadStart = 5022,
        /// <summary>
        /// 2H，超速告警
        /// </summary>
        OverspeedEvent = 5023,
        /// <summary>
        /// 2H多媒体，区域驻车报警
        /// </summary>
        FencePark = 5024,

        /// <summary>
        /// 2H多媒体，海事状态
        /// </summary>
        SeaStatus = 5025,
        /// <summary>
        /// 2H多媒体，任务已读
        /// </summary>
        TaskReaded = 5026,
        /// <summary>
        /// 2H多媒体，任务回复
        /// </summary>
        TadkReply = 5027,


        /// <summary>
        /// 设备对讲请求提示
        /// </summary>
        DeviceTalkbackRequest = 5028,

        /// <summary>
        /// 车辆刷卡信息
        /// </summary>
        SwipeCard = 5029,

        /// <summary>
        /// 调度任务完成
        /// </summary>
        DispatchTaskFinished = 5030,

        /// <summary>
        /// 客户端与服务器断开连接
        /// </summary>
        DisConnect = 5031,

        /// <summary>
        /// 客户端重连服务器成功
        /// </summary>
        ClientReconnectOk = 5032,

        /// <summary>
        /// H9视频文件上传完成
        /// </summary>
        VideoFileUplaodFinished = 10000,


        /// <summary>
        /// 未知事件
        /// </summary>
        H_UnknowEvent = 1000,
        /// <summary>
        /// 视频丢失
        /// </summary>
        H_VideoLost = 1001,
        /// <summary>
        /// 移动侦测
        /// </summary>
        H_MotionDetection = 1002,
        /// <summary>
        /// 视频遮挡
        /// </summary>
        H_VideoCover = 1003,
        /// <summary>
        /// IO报警
        /// </summary>
        H_IOAlarm = 1004,
        /// <summary>
        /// 紧急报警
        /// </summary>
        H_EmergencyAlarm = 1005,
        /// <summary>
        /// 低速报警
        /// </summary>
        H_LowSpeedAlarm = 1006,
        /// <summary>
        /// 超速报警
        /// </summary>
        H_OverSpeedAlarm = 1007,
        /// <summary>
        /// 低温报警
        /// </summary>
        H_LowTemperatureAlarm = 1008,
        /// <summary>
        /// 高温报警
        /// </summary>
        H_HighTemperatureAlarm = 1009,
        /// <summary>
        /// 湿度报警
        /// </summary>
        H_HumidityAlarm = 1010,
        /// <summary>
        /// 超时停车
        /// </summary>
        H_OverTimeParking = 1011,
        /// <summary>
        /// 震动报警
        /// </summary>
        H_ShockAlarm = 1012,
        /// <summary>
        /// 电子围栏
        /// </summary>
        H_ElectronicFence = 1013,
        /// <summary>
        /// 电子电路
        /// </summary>
        H_ElectronicCircuit = 1014,
        /// <summary>
        /// 异常开关门
        /// </summary>
        H_AbnormalDoorSwitch = 1015,
        /// <summary>
        /// 存储异常
        /// </summary>
        H_StorageException = 1016,
        /// <summary>
        /// 疲劳驾驶
        /// </summary>
        H_FatigueDriving = 1017,
        /// <summary>
        /// 油量异常
        /// </summary>
        H_OilAnomaly = 1018,
        /// <summary>
        /// 非法点火
        /// </summary>
        H_IllegalIgnition = 1019,
        /// <summary>
        /// GPS模块异常
        /// </summary>
        H_GPSModuleException = 1020,
        /// <summary>
        /// 前方控制盒被打开
        /// </summary>
        H_FrontPanelOpened = 1021,
        /// <summary>
        /// 刷卡事件
        /// </summary>
        H_SwipeCardEvent = 1022,
        /// <summary>
        /// iButton刷卡
        /// </summary>
        H_IBUTTON = 1023,
        /// <summary>
        /// 急加速
        /// </summary>
        H_HarshAcceleration = 1024,
        /// <summary>
        /// 急减速
        /// </summary>
        H_HarshDeceleration = 1025,
        /// <summary>
        /// 预警低速
        /// </summary>
        H_PreAlarmLowSpeed = 1026,
        /// <summary>
        /// 预警超速
        /// </summary>
        H_PreAlarmHighSpeed = 1027,
        /// <summary>
        /// 电源报警
        /// </summary>
        H_VoltageAlarm = 1028,
        /// <summary>
        /// 客流统计
        /// </summary>
        H_PeopleCounting = 1029,
        /// <summary>
        /// 主动安全报警
        /// </summary>
        H_ActiveSafetyAlarm = 1030,
        /// <summary>
        /// 点火
        /// </summary>
        EventType_AccOn = 1031,
        /// <summary>
        /// 怠速超时报警
        /// </summary>
        IDLE_SPEED = 1032,
        /// <summary>
        /// ADAS前向碰撞
        /// </summary>
        H_ALARM_EC_ADAS_FORWARD_COLLISION = 1101,
        /// <summary>
        /// ADAS车道偏离报警
        /// </summary>
        H_ALARM_EC_ADAS_LANE_DEPARTURE = 1102,
        /// <summary>
        /// ADAS车距过近报警
        /// </summary>
        H_ALARM_EC_ADAS_CAR_DISTANCE = 1103,
        /// <summary>
        /// ADAS行人碰撞报警
        /// </summary>
        H_ALARM_EC_ADAS_PEDESTRIAN_COLLISION = 1104,
        /// <summary>
        /// ADAS频繁变道报警
        /// </summary>
        H_ALARM_EC_ADAS_FREQUENT_LANE_CHANGE = 1105,
        /// <summary>
        /// ADAS道路标志超限报警
        /// </summary>
        H_ALARM_EC_ADAS_ROAD_SIGN_OVERRUN = 1106,
        /// <summary>
        /// ADAS加速度报警
        /// </summary>
        H_ALARM_EC_ADAS_ACCELERATION = 1107,
        /// <summary>
        /// ADAS加速度报警
        /// </summary>
        H_ALARM_EC_ADAS_ACCELERATED_DECELERATION = 1108,
        /// <summary>
        /// 道路标志识别报警
        /// </summary>
        H_ALARM_EC_ADAS_ROAD_SIGN_RECOGNITION = 1109,
        /// <summary>
        /// 前向碰撞预警 FCW
        /// </summary>
        H_ALARM_EC_ADAS_FORWARD_COLLISION_FCW = 1110,
        /// <summary>
        /// HMW
        /// </summary>
        H_ALARM_EC_ADAS_FORWARD_COLLISION_HMW = 1111,
        /// <summary>
        /// 左方车道偏离预警
        /// </summary>
        H_ALARM_EC_ADAS_LANE_DEPARTURE_LEFT = 1112,
        /// <summary>
        /// 右方车道偏离预警
        /// </summary>
        H_ALARM_EC_ADAS_LANE_DEPARTURE_RIGHT = 1113,
        /// <summary>
        /// 前飞客碰撞预警
        /// </summary>
        H_ALARM_EC_ADAS_FORWARD_COLLISION_VB = 1114,
        /// <summary>
        /// 嘲劳驾驶
        /// </summary>
        H_ALARM_EC_DMS_FATIGUE_DRIVING = 1115,
        /// <summary>
        /// 接打电话
        /// </summary>
        H_ALARM_EC_DMS_CALL = 1116,
        /// <summary>
        /// 抽烟
        /// </summary>
        H_ALARM_EC_DMS_SMOKES = 1117,
        /// <summary>
        /// 分心驾驶
        /// </summary>
        H_ALARM_EC_DMS_DISTRACTED_DRIVING = 1118,
        /// <summary>
        /// 驾驶员异常
        /// </summary>
        H_ALARM_EC_DMS_DRIVER_ABNORMALITY = 1119,
        /// <summary>
        /// 驾驶员变更
        /// </summary>
        H_ALARM_EC_DMS_DRIVER_CHANGE = 1120,
        /// <summary>
        /// 闭眼
        /// </summary>
        H_ALARM_EC_DMS_CLOSE_EYES = 1121,
        /// <summary>
        /// 打哈欠
        /// </summary>
        H_ALARM_EC_DMS_YAWN = 1122,
        /// <summary>
        /// 遮挡
        /// </summary>
        H_ALARM_EC_DMS_SHELTER = 1123,
        /// <summary>
        /// 左顾右盼
        /// </summary>
        H_ALARM_EC_DMS_LOOK_RIGHT_AND_LEFT = 1124,
        /// <summary>
        /// 未系安全带
        /// </summary>
        H_ALARM_EC_DMS_UNFASTENED_SEAT_BELT = 1125,
        /// <summary>
        /// 驾驶员离岗
        /// </summary>
        H_ALARM_EC_DMS_NO_DRIVER = 1126,
        /// <summary>
        /// 驾驶员喝水
        /// </summary>
        H_ALARM_EC_DMS_DRIVER_WATER = 1127,
        /// <summary>
        /// 驾驶员摘下口罩
        /// </summary>
        H_ALARM_EC_DMS_DRIVER_CHANGE_POSITION = 1128,
        /// <summary>
        /// 驾驶员回岗
        /// </summary>
        H_ALARM_EC_DMS_DRIVER_RETURN = 1129,
        /// <summary>
        /// 开启红外墨镜
        /// </summary>
        H_ALARM_EC_DMS_INFRARED_SUNGLASSES = 1130,
        /// <summary>
        /// 主司机身份核对成功
        /// </summary>
        H_ALARM_EC_DMS_DRIVER_IDENTITY_CHECKED_SUCCESS = 1131,
        /// <summary>
        /// 主司机身份核对失败
        /// </summary>
        H_ALARM_EC_DMS_DRIVER_IDENTITY_CHECKED_FAIL = 1132,
        /// <summary>
        /// 画面无人脸
        /// </summary>
        H_ALARM_EC_DMS_NO_FACE_DETECTION = 1133,
        /// <summary>
        /// 区域报警-许可进区域
        /// </summary>
        H_ALARM_EC_ALARM_DEFENCE_ENTER = 1200,
        /// <summary>
        /// 区域报警-许可离区域
        /// </summary>
        H_ALARM_EC_ALARM_DEFENCE_EXIT = 1201,
        /// <summary>
        /// 区域报警-超速报警开始
        /// </summary>
        H_ALARM_EC_ALARM_DEFENCE_OVERSPEED_START = 1202,
        /// <summary>
        /// 区域报警-超速预警开始
        /// </summary>
        H_ALARM_EC_ALARM_DEFENCE_OVERSPEED_WARNING_START = 1203,
        /// <summary>
        /// 区域报警-低速报警开始
        /// </summary>
        H_ALARM_EC_ALARM_DEFENCE_LOW_SPEED_START = 1204,
        /// <summary>
        /// 区域报警-低速警开始
        /// </summary>
        H_ALARM_EC_ALARM_DEFENCE_LOW_SPEED_WARNING_START = 1205,
        /// <summary>
        /// GPS 天线供电-正常
        /// </summary>
        H_ALARM_EC_GPS_ANTENNA_POWER_ON = 1033,
        /// <summary>
        /// GPS 天线供电-故障
        /// </summary>
        H_ALARM_EC_GPS_ANTENNA_POWER_DOWN = 1034,
        /// <summary>
        /// 报警输出
        /// </summary>
        H_ALARM_EC_DEVICE_IO_OUTPUT = 1035,
        /// <summary>
        /// CANBUS联网异常
        /// </summary>
        H_ALARM_EC_CANBUS_CONNECTION_EXCEPTION = 1036,
        /// <summary>
        /// 拖车告警
        /// </summary>
        H_ALARM_EC_DEVICE_TRAILER = 1037,
        /// <summary>
        /// 档位空档告警
        /// </summary>
        H_ALARM_EC_NEUTRAL_SLIDING = 1038,
        /// <summary>
        /// 档位空挡告警
        /// </summary>
        H_ALARM_EC_HIGH_SPEED = 1039,
        /// <summary>
        /// 未按规定开启装卸设备
        /// </summary>
        H_ALARM_EC_SAFE_LOADABLE = 1040,
        /// <summary>
        /// 行程起点或者行程结束
        /// </summary>
        H_ALARM_EC_START_OF_THE_TRIP = 1041,
        /// <summary>
        /// 在途行程
        /// </summary>
        H_ALARM_EC_DURING_THE_TRIP = 1042,
        /// <summary>
        /// 行程结束点
        /// </summary>
        H_ALARM_EC_END_OF_TRIP = 1043,
        /// <summary>
        /// GPS定位恢复
        /// </summary>
        H_ALARM_EC_GPS_LOCATION_RECOVERY = 1044,
        /// <summary>
		/// 区域驻车报警-驻车开始（预警）
		/// </summary>
        H_ALARM_EC_EZONE_DEFENCE_START_OF_STATIONARY_STOP = 1207,
        /// <summary>
        /// 区域驻车报警-驻车结束（告警）
        /// </summary>
        H_ALARM_EC_EZONE_DEFENCE_STOP_OF_STATIONARY_STOPT = 1208,
        /// <summary>
        /// 区域驻车报警-驻车超时
        /// </summary>
        H_ALARM_EC_EZONE_DEFENCE_OVERSTAYING = 1209,
        /// <summary>
        /// 加油
        /// </summary>
        H_ALARM_EC_OILING = 1210,
        /// <summary>
        /// 偷油
        /// </summary>
        H_ALARM_EC_STEAL_OIL = 1211,
        /// <summary>
        /// 需要放开一个A类报警，而异常碰撞告警统一放到报警平台
        /// </summary>
        H_ALARM_EC_ADAS_SAFE_DIST = 1100,
        /// <summary>
        /// 未戴口罩告警
        /// </summary>
        H_ALARM_EC_DMS_FACE_NOMASK = 1134,
        /// <summary>
        /// 里程漏计超限告警
        /// </summary>
        H_ALARM_EC_TRIP_NON_POSITION = 1146,
        /// <summary>
        /// 重力传感器碰撞
        /// </summary>
        H_ALARM_EC_GSENSOR_IMPACT = 1217,
        /// <summary>
        /// 重力传感器侧翻
        /// </summary>
        H_ALARM_EC_GSENSOR_ROLLER = 1218,
        /// <summary>
        /// Input1告警
        /// </summary>
        H_ALARM_EC_INPUT_1 = 1220,
        /// <summary>
        /// Input2告警
        /// </summary>
        H_ALARM_EC_INPUT_2 = 1221,
        /// <summary>
        /// Input3告警
        /// </summary>
        H_ALARM_EC_INPUT_3 = 1222,
        /// <summary>
        /// Input4告警
        /// </summary>
        H_ALARM_EC_INPUT_4 = 1223,
        /// <summary>
        /// Input5告警
        /// </summary>
        H_ALARM_EC_INPUT_5 = 1224,
        /// <summary>
        /// Input6告警
        /// </summary>
        H_ALARM_EC_INPUT_6 = 1225,
        /// <summary>
        /// Input7告警
        /// </summary>
        H_ALARM_EC_INPUT_7 = 1226,
        /// <summary>
        /// Input8告警
        /// </summary>
        H_ALARM_EC_INPUT_8 = 1227,

        /// <summary>
        /// Output1告警
        /// </summary>
        H_ALARM_EC_OUTPUT_1 = 1228,

        /// <summary>
        /// Output2告警
        /// </summary>
        H_ALARM_EC_OUTPUT_2 = 1229,

        /// <summary>
        /// 电压过低
        /// </summary>
        H_ALARM_EC_VOLTAGE_LOW = 1230,
        /// <summary>
        /// 电压过高
        /// </summary>
        H_ALARM_EC_VOLTAGE_HIGH = 1231,
        /// <summary>
        /// 报警终端掉电
        /// </summary>
        H_ALARM_EC_VOLTAGE_POWEROFF = 1232,
        /// <summary>
        /// 行程中报警终端供电恢复
        /// </summary>
        H_ALARM_EC_VOLTAGE_POWERON = 1233,
        /// <summary>
        /// 报警器电瓶电压告警
        /// </summary>
        H_ALARM_EC_VOLTAGE_OBC = 1234,
        /// <summary>
        /// 报警器切换到电瓶供电
        /// </summary>
        H_ALARM_EC_VOLTAGE_LOWDOWN = 1235,
        /// <summary>
        /// 报警器从电瓶过渡到外部供电
        /// </summary>
        H_ALARM_EC_VOLTAGE_STARTUP = 1236,
        /// <summary>
        /// 预警接近进围栏
        /// </summary>
        H_WARNINGDISTANCEOFENTRYAREA = 1215,
        /// <summary>
        /// 预警接近出围栏
        /// </summary>
        H_WARNINGDISTANCEOUTOFAREA = 1216,
        /// <summary>
        /// A类紧急模式-重力传感器
        /// </summary>
        H_ALARM_EC_HA_GSENSOR = 1212,
        /// <summary>
        /// B类紧急模式-重力传感器
        /// </summary>
        H_ALARM_EC_HB_GSENSOR = 1213,
        /// <summary>
        /// C类紧急模式-重力传感器
        /// </summary>
        H_ALARM_EC_HC_GSENSOR = 1214,
        //设备离线报警
        H_HC_ALARM_DEVICE_OFFLINE_VIDEO = 1145,
        /// <summary>
        /// 限速器启用（不计入报警）
        /// </summary>
        EVENT_SPEED_LIMIT_ENABLE = 1237,
        /// <summary>
        /// 限速器停用（不计入报警）
        /// </summary>
        EVENT_SPEED_LIMIT_DISABLE = 1238,
        /// <summary>
        /// 限速器离线（不计入报警）
        /// </summary>
        EVENT_SPEED_LIMIT_OFFLINE = 1239,
    }

    /// <summary>
    /// IO报警编号
    /// </summary>
    public enum H_IOAlarmNumber
    {
        /// <summary>
        /// The Description value is a resource key for the display text, not the text itself. The
        /// numbers have gaps: 7, 8 and 21 to 30 are unused.
        /// </summary>
        [Description("strEquipmentBoxOpen")]
        设备箱开 = 0,
        [Description("strEmergency")]
        紧急 = 1,
        [Description("strFrontDoor")]
        前门 = 2,
        [Description("strInDoor")]
        中门 = 3,
        [Description("strBackDoor")]
        后门 = 4,
        [Description("strDippedHeadlight")]
        近光灯 = 5,
        [Description("strHighBeam")]
        远光灯 = 6,
        [Description("strTurnRight")]
        右转 = 9,
        [Description("strTurnLeft")]
        左转 = 10,
        [Description("strTheBrake")]
        刹车 = 11,
        [Description("strAstern")]
        倒车 = 12,
        [Description("strKeep")]
        保留 = 13,
        [Description("strFrontDoorShut")]
        前门关 = 14,
        [Description("strDoorShut")]
        中门关 = 15,
        [Description("strBackDoorShut")]
        后门关 = 16,
        [Description("strTakeTheInitiativeToTalkBack")]
        主动对讲 = 17,
        [Description("strLifting")]
        举升 = 18,
        [Description("strAirtight")]
        密闭 = 19,
        [Description("strLoad")]
        载重 = 20,
        /// <summary>
        /// IBT2 is number 31, well apart from the other inputs.
        /// </summary>
        [Description("strIBT2")]
        IBT2 = 31,
    }

    /// <summary>
    /// 设备型号
    /// </summary>
    public enum DeviceTypes
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// 录像机
        /// </summary>
        DVR,
        /// <summary>
        /// MDVR
        /// </summary>
        MDVR,
        /// <summary>
        /// 手持终端
        /// </summary>
        Mobile,
        /// <summary>
        /// Implicitly 4, following Mobile.
        /// </summary>
        PAD,
        /// <summary>
        /// Selvero(HW)平台设备
        /// </summary>
        SelveroPlat,
    }

    /// <summary>
    /// 设备品牌
    /// </summary>
    public enum DeviceBrands
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// 宏为
        /// </summary>
        Selvero,
        /// <summary>
        /// 天迈信息
        /// </summary>
        NORRIDOR
    }

    /// <summary>
    /// 网络类型
    /// </summary>
    public enum NetTypes
    {
        /// <summary>
        /// 未知
        /// </summary>
        [Description("strUnknown")]
        Unknown = -1,
        /// <summary>
        /// 2G网络
        /// </summary>
        [Description("netType_3G")]
        G3 = 0,
        /// <summary>
        /// Wifi
        /// </summary>
        [Description("netType_Wifi")]
        Wifi,
        /// <summary>
        /// 有线网络
        /// </summary>
        [Description("netType_Wire")]
        Wire,

        /// <summary>
        /// G3, Wifi and Wire take 0, 1 and 2 implicitly. G4 is pinned to 3 so that it follows them.
        /// </summary>
        [Description("netType_4G")]
        G4 = 3,
        //光纤
        CableG = 4,
        /// <summary>
        /// CableG, WifiG, G5 and G2 have no Description, so no resource key can be looked up for
        /// them.
        /// </summary>
        WifiG = 5,
        G5 = 6,
        G2 = 7,
        Inside,
    }

    /// <summary>
    /// Command codes run from 0x01. No member has the value 0, so default(DeviceControlCommand) is
    /// not a named command.
    /// </summary>
    public enum DeviceControlCommand
    {
        /// <summary>
        /// 断油
        /// </summary>
        OilStop = 0x01,
        /// <summary>
        /// 恢复油路
        /// </summary>
        OilRestore = 0x02,
        /// <summary>
        /// 断电
        /// </summary>
        ElecStop = 0x03,
        /// <summary>
        /// 恢复供电
        /// </summary>
        ElecRestore = 0x04,
        /// <summary>
        /// 重启
        /// </summary>
        Reboot = 0x05,
        /// <summary>
        /// 重置
        /// </summary>
        Reset = 0x06,
        /// <summary>
        /// 休眠
        /// </summary>
        Sleep = 0x07,
        /// <summary>
        /// 唤醒
        /// </summary>
        Wake = 0x08,
        /// <summary>
        /// 开始录像控制
        /// </summary>
        StartRecord = 0x09,
        /// <summary>
        /// 停止录像控制
        /// </summary>
        StopRecord = 0x0A,
        /// <summary>
        /// 开始自动巡航
        /// </summary>
        StartCruise = 0x0B,
        /// <summary>
        /// 停止自动巡航
        /// </summary>
        StopCruise = 0x0C,
        /// <summary>
        /// 开关日志记录
        /// </summary>
        LogEnable = 0x0D,
        /// <summary>
        /// 格式化硬盘
        /// </summary>
        FormatDisk = 0x0E,
        /// <summary>
        /// 清空里程
        /// </summary>
        MileageClear = 0x0F,
        /// <summary>
        /// 水平翻转
        /// </summary>
        FlipHor = 0x10,
        /// <summary>
        /// 垂直翻转
        /// </summary>
        FlipVer = 0x11,
        /// <summary>
        /// 清除报警
        /// </summary>
        ClearAlarm = 0x12,

        /// <summary>
        /// None is 0x13, in the middle of the range, not 0. A check against None does not catch an
        /// unset value.
        /// </summary>
        None = 0x13,
        /// <summary>
        /// 设备抓拍1张图
        /// </summary>
        Snap = 0x14,
        /// <summary>
        /// 加速度清零
        /// </summary>
        Gsensor = 0x15,
        /// <summary>
        /// 对讲开始/结束, 视频上传开始/结束, 通道切换, 音频监听, 位置跟踪 (Selvero平台)
        /// </summary>
        StartTalkBack,
        StopTalkBack,
        StartVideo,
        StopVideo,
        ChangeChannel,
        AudioMonitor,
        TrackingLocation,
        /// <summary>
        /// NORRIDOR 信息点播
        /// </summary>
        InfoDemand,
    }

    /// <summary>
    /// Bit flags that can be combined. For example, EMail | SMS is 6. A value of 0 has no name.
    /// </summary>
    [Flags]
    public enum AlarmHandleWay
    {
        TextApply = 0x0001,
        EMail = 0x0002,
        SMS = 0x0004
    }

    //k3.nBrand
    public enum ServerVersions
    {
        /// <summary>
        /// Unknown is 0, so an unset value reads as Unknown.
        /// </summary>
        Unknown = 0,
        NORRIDOR_V6,
        NORRIDOR_V7,
        Selvero
    }

    //k3.nHwType
    public enum DeviceVersions
    {
        /// <summary>
        /// Unknown is 0. Local follows NORRIDOR at 3.
        /// </summary>
        Unknown = 0,
        Selvero,
        NORRIDOR,
        //系统内置
        Local,
    }

    public enum DeviceDataTransmissionType
    {
        /// <summary>
        /// Values are sparse. DriverSwapeCard is 0x92 (146), not adjacent to PeopleCounting = 2.
        /// </summary>
        Unknown = -1,
        DriverSwapeCard = 0x92,
        PeopleCounting = 2,
    }

    /// <summary>
    /// KM is 0, so the default unit is kilometres.
    /// </summary>
    public enum SpeedUnit
    {
        /// <summary>
        /// 公里
        /// </summary>
        [Description("strSpeedUnitKM")]
        KM,
        /// <summary>
        /// 英里
        /// </summary>
        [Description("strSpeedUnitMile")]
        Mile,
        /// <summary>
        /// 海里
        /// </summary>
        [Description("strSpeedUnitNauticalMile")]
        NauticalMile,
        /// <summary>
        /// 节
        /// </summary>
        [Description("strKNOT")]
        KNOT,
        /// <summary>
        /// 米/秒 (NORRIDOR)
        /// </summary>
        MetersPerSecond,
    }

    /// <summary>
    /// 坐标系类型
    /// </summary>
    public enum CoordinateTypes
    {
        /// <summary>
        /// None is 0. The named systems start at 1.
        /// </summary>
        None = 0,
        WGS84,
        Google,
        Bing,
        Baidu,
    }

    public enum ServerType
    {
        /// <summary>
        /// Unknown is -1, so MediaStream is 0 and default(ServerType) is MediaStream, not Unknown.
        /// </summary>
        Unknown = -1,
        MediaStream,
        Store,
        Gateway,
        Manager,
        Download,
        File
    }

    public enum GPSLocateMode
    {
        /// <summary>
        /// GPS is 0, so the default mode is GPS.
        /// </summary>
        GPS,
        Station,
        Wifi
    }

    public enum DiskType
    {
        /// <summary>
        /// The numbers stay explicit because they match the 1 to 3 disk codes. Descriptions are
        /// resource keys.
        /// </summary>
        [Description("strUnknown")]
        GPS_DISK_TYPE_UNKOWN = 0,           //未知
        [Description("diskType_sd")]
        GPS_DISK_TYPE_SD = 1,               //SD卡
        [Description("diskType_hdd")]
        GPS_DISK_TYPE_HDD = 2,              //机械硬盘
        [Description("diskType_ssd")]
        GPS_DISK_TYPE_SSD = 3,              //固态硬盘
        RAID1,
        RAID5,
    }

    /// <summary>
    /// 多媒体附件文件类型
    /// </summary>
    public enum FileExtensions
    {
        /// <summary>
        /// Unknown is 0. MP4 is 1 and AVI is 2.
        /// </summary>
        Unknown = 0,
        MP4,
        AVI
    }

    public enum HStorageErrorEnum
    {
        /// <summary>
        /// StorageLose is 0, so default(HStorageErrorEnum) reads as StorageLose rather than "no
        /// error".
        /// </summary>
        StorageLose,
        StorageDamage,
        StorageCannotoverWrite,
        StorageWriteblockFailed,
        StorageDiskFailure
    }

    public enum VehiclePurposes
    {
        Unknown = 0,
        /// <summary>
        /// 人车
        /// </summary>
        PassengerCar
    }


    public enum LogInMode
    {
        /// <summary>
        /// Server is 0 and is the default mode.
        /// </summary>
        Server,
        Player
    }

    /// <summary>
    /// 回放查询类型
    /// </summary>
    public enum PlaybackQueryType
    {
        /// <summary>
        /// Record and RecordFileList use the same Description key, so both show the same text.
        /// </summary>
        [Description("strQueryTypeRecord")]
        Record = 0,
        [Description("strQueryTypeTrack")]
        Track,
        [Description("strQueryTypeImage")]
        Image,
        [Description("strQueryTypeDeviceLog")]
        DeviceLog,
        [Description("strQueryTypeRecord")]
        RecordFileList,
        [Description("strAudio")]
        Audio,
        /// <summary>
        /// GPS下载列表
        /// </summary>
        TrackFileList,
        /// <summary>
        /// 下载
        /// </summary>
        Download,
        /// <summary>
        /// 轨迹+录像自定义查询 (Playback)
        /// </summary>
        Custom,
        /// <summary>
        /// 报警录像查询 (Playback)
        /// </summary>
        RecordAlarm,
    }

    /// <summary>
    /// 重复周期
    /// </summary>
    public enum RepeatType
    {
        /// <summary>
        /// EveryDay is 0 and is the default period.
        /// </summary>
        EveryDay = 0,
        EveryWeek,
        EveryMonth,
    }

    /// <summary>
    /// 数据模型类型
    /// </summary>
    public enum ModelTypes
    {
        /// <summary>
        /// Unknown has no Description. Values jump from 9 to 1000 for sub-items such as Camera, IO
        /// and NetFlowInfo.
        /// </summary>
        Unknown = 0,
        [Description("mt_device")]
        Device = 1,
        [Description("mt_vehicle")]
        Vehicle = 2,
        [Description("mt_fleet")]
        Fleet = 3,
        [Description("mt_user")]
        User = 4,
        [Description("mt_role")]
        Role = 5,
        [Description("mt_card")]
        Card = 6,
        [Description("mt_person")]
        Person = 7,
        [Description("mt_company")]
        Company = 8,
        [Description("mt_eventInfo")]
        EventInfo = 9,
        [Description("mt_camera")]
        Camera = 1000,
        [Description("mt_IO")]
        IO = 1001,
        [Description("mt_NetFlowInfo")]
        NetFlowInfo = 1002,
        /// <summary>
        /// Server has no Description, unlike the other named types.
        /// </summary>
        Server = 1003,
        COMMUN = 1004,
        FinderVehicle = 1005,
    }

    public enum WirelessType
    {
        /// <summary>
        /// Unknown is -1, so G2 is 0 and is the default. Descriptions other than "strUnknown" are
        /// literal display text, not resource keys.
        /// </summary>
        [Description("strUnknown")]
        Unknown = -1,
        [Description("2G")]
        G2,
        [Description("3G-EVDO")]
        G3EVDO,
        [Description("3G-WCDMA")]
        G3WCDMA,
        [Description("TD-WCDMA")]
        TDWCDMA,
        [Description("LTE")]
        LTE,
    }

    #region 车辆相关
    public enum Sexes
    {
        /// <summary>
        /// Unknown is 0, so an unset value is Unknown.
        /// </summary>
        [Description("strUnknown")]
        Unknown = 0,
        [Description("strMale")]
        Male,
        [Description("strFemale")]
        Female
    }

    public enum SIMState
    {
        /// <summary>
        /// Normal is 0, so an unset state reads as Normal.
        /// </summary>
        [Description("strNormal")]
        Normal = 0,
        [Description("strArrears")]
        Arrears,
    }
    #endregion

    #region 各个模块定义
    public enum ModuleTypes
    {
        /// <summary>
        /// None is 0x00, so default(ModuleTypes) is None. The others follow from 1.
        /// </summary>
        None = 0x00,
        Live,
        Playback,
        Report,
        Config,
        Player,
        Download,
        DataConfig,
        Alarm,
        Fence,
        Evidence,
        DashBoard
    }

    public enum DeviceUpgradeProcess
    {
        /// <summary>
        /// Values run 0 to 5 in this order. FileUploading is the default.
        /// </summary>
        FileUploading, FileUploadFailed, FileUploadSuccess, Upgrading, UpgradeFailed, UpgradeSuccess
    }

    #endregion

    #region 围栏定义
    public enum ElectronicFenceType
    {
        None = 0,
        /// <summary>
        /// Members are declared out of numeric order. PolyLine is pinned to 2 and Polygon to 1.
        /// </summary>
        [Description("strPolyLine")]
        PolyLine = 2,
        [Description("strPolygon")]
        Polygon = 1,
        [Description("strCircle")]
        Circle = 3,
        Rectangle,
    }

    #endregion

    #region 报警处理定义
    public enum AlarmTypeCustomNORRIDOR
    {
        /// <summary>
        /// Codes 1 to 50 are contiguous except for gaps at 33 to 39 and 48. The sensor codes start
        /// separately at 400.
        /// </summary>
        PlateNumSnap = 1,            //报警抓拍上报-车牌
        FaceRecognition = 2,        //报警抓拍上报-人脸
        NoLoad = 3,                       //空载
        VehicleLoad = 4,            //载车
        FenceACCSZeroSpeed = 5, //ACCZERO短信
        TTSReply = 6,               //TTS再次播放
        OffLinePAD = 7,             //强制推送目的地-掉线
        TaskFailedPAD = 8,    //强制推送目的地-TASK失败
        TaskFinishedPAD = 9,    //强制推送目的地-TASK完成
        AlarmAction = 10,            //已处理将报警合并
        ACCSpeedBelow5KMH = 11, //ACCOn且速度小于5km/h
        ACCSpeedBelow5KMHEnd = 12, //ACCOn且速度小于5km/h结束
        ZeroSpeedIO3 = 13,  //IO3有效且速度为0
        ZeroSpeedIO3End = 14,  //IO3有效且速度为0
        /// <summary>
        /// The 808 event report is given its own custom code 15 here rather than reusing code 68.
        /// </summary>
        EventReport808 = 15,        //808事件上报消息,由于前置机给过来的报警是68，所以要自己转8
        InfoDemand808 = 16,         //808信息点播上报消息
        ElectronicWaybill808 = 17,  //808电子运单上报消息
        CompressData = 18,          //报警数据压缩打包
        OfflineTask = 19,           //离线任务执行及上报
        MediaEvent = 20,            //多媒体事件
        PostQuery = 21,             //短信查岗

        /// <summary>
        /// Start and end of the emergency command are split into 22 and 23.
        /// </summary>
        CUSTOM_ALARM_TYPE_809_EVENT_RETURN_START_UP = 22,           //下发应急启动或结束
        CUSTOM_ALARM_TYPE_809_EVENT_RETURN_END=23,

        /// <summary>
        /// Start and end of the monitoring request are split into 24 and 25.
        /// </summary>
        CUSTOM_ALARM_TYPE_809_EVENT_MONITOR_START_UP_ASK = 24,   //下发临时监控询问消息
        CUSTOM_ALARM_TYPE_809_EVENT_MONITOR_END_ASK=25,

        CUSTOM_ALARM_TYPE_809_EVENT_APPLY_HISGNSSDATA_ASK = 26,       //上报历史GNSS补报请求消息
        CUSTOM_ALARM_TYPE_809_EVENT_CAR_INFO = 27,                    //下发车辆信息请求

        CUSTOM_ALARM_TYPE_809_PLATFORM_INFO = 28,                      //下发交通部平台下车辆

        CUSTOM_ALARM_TYPE_809_WARN_URGE_TODO = 29,                // P809 预警催办
        CUSTOM_ALARM_TYPE_809_WARN_INFORMTIPS = 30,    // P809 报警信息(重大)提示
        CUSTOM_ALARM_TYPE_809_WARN_EXG_INFO = 31,        // P809 报警敞亮提示
        CUSTOM_ALARM_TYPE_809_CONN_MSG_INFO = 32,            // P809 断开数据链路通知

        MediaInfoNotify = 40,   //H9多媒体信息通知
        QuestionAnswers = 41,   //车机答题
        BarcodeScan = 42,       //车机扫条码


        //平台信息文本
        CUSTOM_ALARM_TYPE_PLATFORM_TEXT = 43,

        //上报视频
        CUSTOM_ALARM_TYPE_REPORT_VIDEO = 44,
        //停止上报视频信息
        CUSTOM_ALARM_TYPE_STOP_REPORT_VIDEO = 45,
        //事件视频
        CUSTOM_ALARM_TYPE_EVENT_VIDEO = 46,

        //客流统计
        PeopleCount = 47,
        /// <summary>
        /// 液位上升
        /// </summary>
        WaterLevelIncrease = 49,
        /// <summary>
        /// 液位下降
        /// </summary>
        WaterLevelDecrease = 50,

        /// <summary>
        /// The 400 range is a separate block for analogue sensor alarms, kept apart from the 1 to
        /// 50 custom codes.
        /// </summary>
        GPS_ALARM_TYPE_SIMUL_INFRARED_HILLFIRE = 400,     // 火情传感器报警-模拟量
        GPS_ALARM_TYPE_SIMUL_ULTRAVIOLET_PHOTON = 401,     // 紫外光子数传感器报警-模拟量
        GPS_ALARM_TYPE_SIMUL_IO = 402,     // IO类型传感器报警-模拟量
        GPS_ALARM_TYPE_SIMUL_TEMPERATURE_OVERRUN = 403,     // 温度超限传感器报警-模拟量
        GPS_ALARM_TYPE_SIMUL_WIND_SPEED_DIRECTION = 404,     // 风速风向传感器报警-模拟量
        GPS_ALARM_TYPE_SIMUL_RAINFALL_OVERRUN = 405,     // 降雨量传感器报警-模拟量
    }
	#endregion
}
