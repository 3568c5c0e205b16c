/*
 * Turns toolbar button commands into VideoToolBarEvents for the live view's video panes, and
 * tracks whether the selected device supports PTZ. Each command wraps its parameter in a
 * VideoToolBarEventArgs with only the matching field set and hands it to Publish. A
 * DeviceNodeSelectedEvent subscription made in the constructor keeps PTZEnable current for
 * binding.
 */
using System;
using System.ComponentModel.Composition;
using Prism.Commands;
using Prism.Mvvm;
using WELTEVIA.Controls.Video;
using WELTEVIA.Live.Events;
using VSBase.Log;

namespace WELTEVIA.Live.ViewModels
{
    /// <summary>
    /// 视频工具栏：把按钮命令作为 VideoToolBarEvents 发给实时监控界面的视频窗格。
    /// </summary>
    [Export]
    public class UCToolBarViewModel : BindableBase
    {
        public UCToolBarViewModel()
        {
            // 窗格分割：参数为窗格数（如 "4"）。
            WindowSplitCommand = new DelegateCommand<object>(n =>
            {
                // Convert.ToInt32 turns the string "4" into 4 and null into 0; text that is not a
                // number throws here, before Publish and its try are reached.
                Publish(new VideoToolBarEventArgs
                {
                    Command = ToolBarCommandType.VideoSplit,
                    VideoWindowCount = Convert.ToInt32(n)
                });
            });

            // 画面比例：参数为 AspectRatios。
            AspectRatioCommand = new DelegateCommand<object>(r =>
            {
                // The parameter must arrive as an AspectRatios value, because this cast does not
                // parse text such as "Fill".
                Publish(new VideoToolBarEventArgs
                {
                    Command = ToolBarCommandType.ChangeVideoAspectRatios,
                    VideoWH = (AspectRatios)r
                });
            });

            // 音量：参数为 0-100。
            VolumeControlCommand = new DelegateCommand<object>(v =>
            {
                // The parameter is passed on as it came, with no conversion or range check.
                Publish(new VideoToolBarEventArgs
                {
                    Command = ToolBarCommandType.Volume,
                    Volume = v
                });
            });

            // 设备树上点选的设备是否支持云台。
            WELTEVIA.Infrastructure.Runtime.EventAggregator?.GetEvent<DeviceNodeSelectedEvent>().Subscribe(e =>
            {
                try
                {
                    // A channel node finds its device through Channel.DVR, so selecting a channel
                    // of device D uses D's PTZEnable. Nodes with neither DVR nor Channel give
                    // null, so PTZEnable becomes false.
                    var dvr = e == null ? null : (e.DVR ?? e.Channel?.DVR);
                    PTZEnable = dvr != null && dvr.PTZEnable;
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            });
        }

        /// <summary>
        /// Prism calls publisher-thread subscribers during Publish, so their exceptions land here
        /// and are logged rather than reaching the command. EventAggregator is not null-checked
        /// here, so a null aggregator is logged as an exception too.
        /// </summary>
        private void Publish(VideoToolBarEventArgs args)
        {
            try
            {
                WELTEVIA.Infrastructure.Runtime.EventAggregator.GetEvent<VideoToolBarEvents>().Publish(args);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        public DelegateCommand<object> WindowSplitCommand { get; private set; }

        public DelegateCommand<object> AspectRatioCommand { get; private set; }

        public DelegateCommand<object> VolumeControlCommand { get; private set; }

        bool _ptzEnable;
        /// <summary>
        /// 云台按钮是否可用
        /// </summary>
        public bool PTZEnable
        {
            get { return _ptzEnable; }
            set
            {
                _ptzEnable = value;
                this.OnPropertyChanged("PTZEnable");
            }
        }
    }
}
