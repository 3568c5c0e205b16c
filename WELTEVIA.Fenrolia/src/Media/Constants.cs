using System;
using System.ComponentModel;

namespace WELTEVIA.Fenrolia.Media
{
    /// <summary>
    /// All is 0, the default of an unset field. Its name and description suggest a filter covering
    /// both other types rather than a type of its own.
    /// </summary>
    public enum RecordType
    {
        /// <summary>
        /// 全部
        /// </summary>
        [Description("strRecordTypeAll")]
        All = 0,
        /// <summary>
        /// 常规
        /// </summary>
        [Description("strRecordTypeNormal")]
        Normal = 1,
        /// <summary>
        /// 报警
        /// </summary>
        [Description("strRecordTypeAlarm")]
        Alarm = 2
    }

    /// <summary>
    /// 资源所在位置
    /// </summary>
    public enum ResourceLocation
    {
        /// <summary>
        /// HD
        /// </summary>
        [Description("strResourceLocationHD")]
        HD = 0,
        /// <summary>
        /// 终端本地
        /// </summary>
        [Description("strResourceLocationTerminal")]
        Terminal = 1,
        /// <summary>
        /// 本地
        /// </summary>
        [Description("strResourceLocationLocal")]
        Local = 2,
        /// <summary>
        /// 存储服务器（已废弃，使用FTP代替）
        /// </summary>
        [Description("strResourceLocationStoreServer")]
        [Obsolete]
        StoreServer = 3,
        /// <summary>
        /// 下载服务器
        /// </summary>
        [Description("strResourceLocationDownloadServer")]
        DownloadServer = 4,
        /// <summary>
        /// 存储服务器
        /// </summary>
        [Description("strResourceLocationStoreServer")]
        FTP = 5,
        /// <summary>
        /// 视频服务器
        /// </summary>
        [Description("strResourceLocationVideoServer")]
        VideoServer = 6,
        /// <summary>
        /// 国标平台录像
        /// </summary>
        GBPlatformRecord = 7,
        /// <summary>
        /// 国标平台关键帧
        /// </summary>
        GBPlatformKeyFrame = 8,
        /// <summary>
        /// 其他域录像
        /// </summary>
        OtherDomainRecord = 9,
        /// <summary>
        /// 全部位置 (Playback)
        /// </summary>
        All = 10,
    }
    /// <summary>
    /// None is 0, so an unset or default field reads as no mode chosen rather than one of the three
    /// priorities.
    /// </summary>
    public enum VideoStreamMode
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,

        /// <summary>
        /// 画质优先
        /// </summary>
        Quality = 1,

        /// <summary>
        /// 实时优先 
        /// </summary>
        Real = 2,

        /// <summary>
        /// 流畅优先
        /// </summary>
        Smooth = 3
    }
    /// <summary>
    /// PTZ command
    /// </summary>
    public enum PTZCommand
    {
        /// <summary>
        /// 针对球机等自动方式下的停止控制
        /// </summary>
        Stop = 0,
        /// <summary>
        /// 上
        /// </summary>
        Up = 1,
        /// <summary>
        /// 下
        /// </summary>
        Down = 2,
        /// <summary>
        /// 左
        /// </summary>
        Left = 3,
        /// <summary>
        /// 右
        /// </summary>
        Right = 4,
        /// <summary>
        /// 右上
        /// </summary>
        RightUp = 5,
        /// <summary>
        /// 右下
        /// </summary>
        RightDown = 6,
        /// <summary>
        /// 左下
        /// </summary>
        LeftDown = 7,
        /// <summary>
        /// 左上
        /// </summary>
        LeftUp = 8,

        /// <summary>
        /// 焦距＋
        /// </summary>
        FocusIn = 16,
        /// <summary>
        /// 焦距－
        /// </summary>
        FocusOut = 17,

        /// <summary>
        /// 光圈＋
        /// </summary>
        IRISIn = 12,
        /// <summary>
        /// 光圈－
        /// </summary>
        IRISOut = 13,

        /// <summary>
        /// 变倍＋
        /// </summary>
        ZoomIn = 14,
        /// <summary>
        /// 变倍－
        /// </summary>
        ZoomOut = 15,

        /// <summary>
        /// 灯光控制-开
        /// </summary>
        LightOn = 23,
        /// <summary>
        /// 灯光控制-关
        /// </summary>
        LightOff = 24,

        /// <summary>
        /// 雨刷控制开
        /// </summary>
        WiperOn = 19,
        /// <summary>
        /// 雨刷控制关
        /// </summary>
        WiperOff = 20,

        /// <summary>
        /// 巡航开
        /// </summary>
        CruiseOn = 21,
        /// <summary>
        /// 巡航关
        /// </summary>
        CruiseOFF = 22,


        /// <summary>
        /// 预置点设置（摄像头转动至该点，并调用本命令）
        /// </summary>
        PresetSet = 10,
        /// <summary>
        /// 预置点调用
        /// </summary>
        PresetGo = 9,
        /// <summary>
        /// 预置点删除
        /// </summary>
        PresetDel = 11
    }
    /// <summary>
    /// Members carry implicit values counted from 0 in declaration order. Inserting or reordering a
    /// member shifts the number of every member after it, so new commands belong at the end.
    /// </summary>
    public enum PlayControlCmd
    {
        OpenSound = 0, // 打开声音播放
        CloseSound, // 关闭声音播放
        SetVolume, // 设置音量
        GetVolume, // 获取音量
        Pause, // 暂停播放
        Stop, // 停止播放
        PauseResume, // 暂停后恢复/继续播放
        /// <summary>
        /// With 32 as the one-times value, double speed would be 64 if the scale is linear. The
        /// shown code does not fix the scale.
        /// </summary>
        SetPlayForwardSpeed, // 设置快放速度, 一倍速时传入 32
        SetPlayBackSpeed, // 设置慢放速度, 一倍速时传入 32
        /// <summary>
        /// The rule on relative seconds and file playback also applies to the next two commands.
        /// </summary>
        SetTimePlayed, // 设置拖动播放起始时间  传入要设置的值, 单位秒, 相对文件开始时间  （对文件播放无效）
        GetTimePlayed, // 获取当前已经播放了的时间 得到的值, 单位秒, 相对文件开始时间，当前恢复录放，暂停，停止等状态时返回 0   （对文件播放无效）
        GetPlayStamp, // 得到当前已播放时间戳 （UTC） 得到的值, 当前播放时间戳  （对文件播放无效）
        PlayIFrame, // 单帧,仅仅针对回放
        OneFrameForward, // 前进一帧
        OneFrameBack, // 后退一帧
        CancelOneFrame, // 退出单帧播放
        IFrameForward, // I 帧进
        IFrameBack, // I 帧退
        IFrameCancel, // 退出 I 帧播放
        /// <summary>
        /// Seek has the implicit value 19.
        /// </summary>
        Seek,
        /// <summary>
        /// 刷新
        /// </summary>
        Refresh,
        /// <summary>
        /// 设置窗口数
        /// </summary>
        SetWindowCount,
        /// <summary>
        /// 下载大小
        /// </summary>
        GetDownloadSize,
    }
    /// <summary>
    /// None is 0, so a default field means nothing is playing. The other modes are numbered
    /// explicitly and keep their values if members are reordered.
    /// </summary>
    public enum PlayMode
    {
        None = 0,
        Live = 1,
        PlaybackRemote = 2,
        PlayLocalFile = 3
    }
    /// <summary>
    /// Each value is a base-2 exponent of the speed. Fast4 = 2 gives 2^2 = 4 times, Slow8 = -3
    /// gives 2^-3 = 1/8, and Normal = 0 gives 1. The range runs from -4 to 4, and the sign
    /// separates slow from fast.
    /// </summary>
    public enum PlayRate
    {
        /// <summary>
        /// 1/16倍速度慢放
        /// </summary>
        Slow16 = -4,
        /// <summary>
        /// 1/8倍速度慢放
        /// </summary>
        Slow8 = -3,
        /// <summary>
        ///  1/4倍速度慢放
        /// </summary>
        Slow4 = -2,
        /// <summary>
        /// 1/2倍速度慢放
        /// </summary>
        Slow2 = -1,
        /// <summary>
        /// 正常速度播放
        /// </summary>
        Normal = 0,
        /// <summary>
        /// 2倍速度快放
        /// </summary>
        Fast2 = 1,
        /// <summary>
        /// 4倍速度快放
        /// </summary>
        Fast4 = 2,
        /// <summary>
        /// 8倍速度快放
        /// </summary>
        Fast8 = 3,
        /// <summary>
        /// 16倍速度快放
        /// </summary>
        Fast16 = 4
    }
    /// <summary>
    /// Values run from 0 in declaration order, so reordering changes the stored numbers. BeforePlay
    /// sits after Playing numerically even though it happens before it. Any ordered comparison on
    /// these values does not follow the order of playback.
    /// </summary>
    public enum PlayStatus
    {
        /// <summary>
        /// 停止状态。
        /// </summary>
        Stop = 0, // 停止状态。
        /// <summary>
        /// 暂停状态。
        /// </summary>
        Pause, // 暂停状态。
        /// <summary>
        /// 表示正在播放的状态。
        /// </summary>
        Playing, // 表示正在播放的状态。
        /// <summary>
        /// 表示正在缓冲的状态。
        /// </summary>
        BeforePlay, // 表示正在缓冲的状态。
        /// <summary>
        /// 表示当前在单帧播放,并且是单帧向前走。
        /// </summary>
        FrameForward, // 表示当前在单帧播放，并且是单帧向前走。
        /// <summary>
        /// 表示当前在单帧播放,并且是单帧向后退。
        /// </summary>
        FrameBack, // 表示当前在单帧播放，并且是单帧向后退。
        /// <summary>
        /// 表示是正在倍速快放。
        /// </summary>
        FastForward, // 表示是正在倍速快放。
        /// <summary>
        /// 表示是正在倍速慢放。
        /// </summary>
        SlowForward, // 表示是正在倍速慢放。
        /// <summary>
        /// 表示 I 帧向前播放的状态。
        /// </summary>
        IFrameForward, // 表示 I 帧向前播放的状态。
        /// <summary>
        /// 表示 I 帧向后退的状态。
        /// </summary>
        IFrameBack, // 表示 I 帧向后退的状态。
    }
}
