using Prism.Mvvm;
using System.Collections.Generic;
using WELTEVIA.Model;

namespace WELTEVIA.Infrastructure.Services
{
    /// <summary>
    /// 音频服务。
    /// 可以在后台播放音频流、挂起音频、结束音频。
    /// </summary>
    public interface IAudioService 
    {
        /// <summary>
        /// The service keeps a reference to every handler until the handler is removed.
        /// </summary>
        event System.Action<AudioMode> AudioModeChanged;

        /// <summary>
        /// 广播的设备列表
        /// </summary>
        List<Device> BroadcastDevices { get; }

        /// <summary>
        /// 当前采集音频的设备。
        /// </summary>
        Device Device { get; }

        /// <summary>
        /// 当前采集音频的通道。
        /// </summary>
        VideoChannel Channel { get; }

        /// <summary>
        /// 音频模块当前的播放模式。
        /// </summary>
        AudioMode Mode { get; }

        /// <summary>
        /// 开始播放指定设备的音频对讲
        /// </summary>
        /// <param name="dev"></param>
        /// <param name="showUI"></param>
        bool Talk(Device dev, VideoChannel ch, bool showUI = true);

        /// <summary>
        /// 开始播放指定设备的音频
        /// </summary>
        /// <param name="dev"></param>
        /// <param name="showUI"></param>
        bool Listen(Device dev, VideoChannel ch, bool showUI = true);


        /// <summary>
        /// 广播
        /// </summary>
        bool Broadcast(List<Device> devs, bool showUI = true);

        /// <summary>
        /// 结束
        /// </summary>
        bool Stop();

        /// <summary>
        /// 显示界面
        /// </summary>
        void ShowUI();

        /// <summary>
        /// Takes a single Device, unlike Broadcast, which takes a list.
        /// </summary>
        void ShowBroadcastUI(Device devs);

        /// <summary>
        /// 最小化到后台
        /// </summary>
        void MinToBackground();
    }
}
