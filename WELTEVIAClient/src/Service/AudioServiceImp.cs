/*
 * Holds the client's single active audio session, which is talkback, listening or broadcast,
 * together with its device, channel and media-service handle. Talk, Listen and Broadcast each
 * first call Stop to end whatever is running. They then store their targets, make the
 * media-service start call that fills _audioHandle, set Mode and optionally open a modal window.
 * Stop picks the media-service stop call from the current mode, clears the channel's Listening and
 * Talking flags and resets Mode to None. Every Mode assignment raises AudioModeChanged, so when
 * Stop succeeds a switch raises None before the new mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using WELTEVIA.Controls.Bussiness;
using WELTEVIA.DataCore;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.Events;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Model;
using Prism.Events;
using VSBase;

namespace WELTEVIAClient.Service
{
    /// <summary>
    /// Shared creation policy, so within a container one instance holds the session state for all
    /// importers.
    /// </summary>
    [Export(typeof(IAudioService)), PartCreationPolicy(CreationPolicy.Shared)]
    class AudioServiceImp : IAudioService
    {
        [ImportingConstructor]
        public AudioServiceImp(IEventAggregator eg)
        {
            this._eg = eg;
        }

        public event Action<AudioMode> AudioModeChanged;

        /// <summary>
        /// 广播设备
        /// </summary>
        public List<Device> BroadcastDevices { get { return this._devices; } }

        /// <summary>
        /// 正在音频交互的设备
        /// </summary>
        public Device Device { get { return this._device; } }

        /// <summary>
        /// 正在音频交互的通道
        /// </summary>
        public VideoChannel Channel { get { return this._channel; } }

        /// <summary>
        /// 当前音频模式
        /// </summary>
        public AudioMode Mode {
            get { return this._mode;  }
            // AudioModeChanged is raised on every assignment, even when the value does not change.
            set
            {
                this._mode = value;
                AudioModeChanged?.Invoke(this._mode);
                switch (value)
                {
                    case AudioMode.None:
                        break;
                    case AudioMode.Talk:
                        break;
                    case AudioMode.Listen:
                        break;
                    case AudioMode.Broadcast:
                        break;
                }
            }
        }

        /// <summary>
        /// Browadcast
        /// </summary>
        public bool Broadcast(List<Device> devs, bool showUI = true)
        {
            try
            {
                // Mode is set before StartBroadcast here, whereas Listen and Talk set it only
                // after their start call returns.
                this.Stop();
                this._devices = devs;
                this.Mode = AudioMode.Broadcast;
                // The media service writes the handle that Stop later passes to StopBroadcast.
                DataEntry.Instance.MediaService.StartBroadcast(out this._audioHandle, devs);
                if(showUI)
                {
                    // ShowUI opens no window for Broadcast mode, so showUI has no visible effect
                    // in this method.
                    this.ShowUI();
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
                return false;
            }
        }

        /// <summary>
        /// Listening
        /// </summary>
        public bool Listen(Device dev, VideoChannel ch, bool showUI = true)
        {
            try
            {
                this.Stop();
                this._device = dev;
                this._channel = ch;
                // A null channel falls back to the device's first channel; dev must then be
                // non-null with at least one channel, otherwise the exception is logged and false
                // is returned.
                if(ch == null)
                {
                    this._channel = dev.Channels[0];
                }
                DataEntry.Instance.MediaService.StartAudioListen(out this._audioHandle, this._channel);
                this.Mode = AudioMode.Listen;
                // This flag is cleared again by Stop.
                this._channel.Listening = true;
                if (showUI)
                {
                    this.ShowUI();
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
                return false;
            }
        }

        /// <summary>
        /// 显示界面
        /// </summary>
        public void ShowUI()
        {
            try
            {
                // Only Talk and Listen open a window, and each is modal, so this call blocks until
                // the user closes it.
                switch (this.Mode)
                {
                    case AudioMode.None:
                        break;
                    case AudioMode.Talk:
                        var win1 = new WinTalk();
                        win1.ShowDialog();
                        break;
                    case AudioMode.Listen:
                        var win2 = new WinListening();
                        win2.ShowDialog();
                        break;
                    case AudioMode.Broadcast:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// ShowBroadcastUI
        /// </summary>
        public void ShowBroadcastUI(Device devs)
        {
            // Opens the broadcast window modally, whatever the current Mode.
            try
            {
                var win = new WinBroadcast();
                win.ShowDialog();
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 语音音视频交互或者广播的，最小化设置
        /// </summary>
        public void MinToBackground()
        {
            try
            {
                String msg = null;
                // For Talk, Listen and Broadcast the message is the localized click-here-to-return
                // prompt followed by the mode's name; None returns without publishing anything.
                switch (this.Mode)
                {
                    case AudioMode.None:
                        return;
                    case AudioMode.Talk:
                        msg = $"{this.GetLangText("strClickHereBackTo")}{this.GetLangText("strTalk")}";
                        break;
                    case AudioMode.Listen:
                        msg = $"{this.GetLangText("strClickHereBackTo")}{this.GetLangText("strListen")}";
                        break;
                    case AudioMode.Broadcast:
                        msg = $"{this.GetLangText("strClickHereBackTo")}{this.GetLangText("strBroadcast")}";
                        break;
                }
                // Publishes a visible Talking-type title message offering a way back; nothing here
                // stops the running session.
                Runtime.EventAggregator.GetEvent<ShowAppTitleMessageEvent>().Publish(
                    new AppTitleMessageEventArg
                    {
                        Message = msg,
                        MessageType = AppTitleMessageType.Talking,
                        Visible = true,
                        UserData = null
                    }
                );
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 停止
        /// </summary>
        public bool Stop()
        {
            try
            {
                // The stored _mode picks the stop call that matches the start call, using the
                // handle saved then; None skips the media service.
                switch (this._mode)
                {
                    case AudioMode.Talk:
                        DataEntry.Instance.MediaService.StopTalkback(this._audioHandle);
                        break;
                    case AudioMode.Listen:
                        DataEntry.Instance.MediaService.StopAudioListen(this._audioHandle);
                        break;
                    case AudioMode.Broadcast:
                        DataEntry.Instance.MediaService.StopBroadcast(this._audioHandle);
                        break;
                    case AudioMode.None:
                        break;
                }
                // Both flags are reset whatever mode was active, because Talk and Listen each set
                // one of them on the channel.
                if (this._channel != null)
                {
                    this._channel.Listening = false;
                    this._channel.Talking = false;
                }
                // Resetting to None raises AudioModeChanged even when nothing was running.
                this.Mode = AudioMode.None;
                return true;
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
                return false;
            }
        }

        /// <summary>
        /// 开始对讲
        /// </summary>
        public bool Talk(Device dev, VideoChannel ch, bool showUI = true)
        {
            try
            {
                // _device and _channel are assigned before validation, so a rejected call still
                // leaves them set to the arguments.
                this.Stop();
                this._device = dev;
                this._channel = ch;
                // Rejects the call when both are null; when only ch is null, the device's first
                // channel is used, and a device with no channels is rejected with a logged error.
                if(dev == null && ch == null)
                {
                    Log.Logger.Error($"对讲失败，数据为null");
                    return false;
                }
                if(ch == null && dev.Channels.Count == 0)
                {
                    Log.Logger.Error($"对讲失败，通道为null，设备的通道数量为0");
                    return false;
                }
                VideoChannel channel = ch;
                if(channel == null)
                    channel = dev.Channels[0];
                this._channel = channel;
                // The talkback handle is kept for StopTalkback.
                DataEntry.Instance.MediaService.StartTalkback(out this._audioHandle, channel);
                this.Mode = AudioMode.Talk;
                channel.Talking = true;
                if(showUI)
                {
                    this.ShowUI();
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
                return false;
            }
        }

        /// <summary>
        /// Starts as None so the first Stop skips the media service.
        /// </summary>
        AudioMode _mode = WELTEVIA.Infrastructure.AudioMode.None;
        List<Device> _devices = new List<Device>();
        IEventAggregator _eg;
        Device _device;
        VideoChannel _channel;
        /// <summary>
        /// Filled by each media-service start call and handed back to the matching stop call; Stop
        /// does not reset it.
        /// </summary>
        Int32 _audioHandle;
    }
}
