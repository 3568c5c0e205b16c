/*
 * Holds the bindable display and playback state of one video cell for the view to show. Each
 * property setter stores its value and then raises a change notification by name. There is no
 * equality check, so assigning the same value still notifies bindings. The constructor puts the
 * cell in the Stop status and loads its camera icon and icon brush, so Application.Current must be
 * set when it is built or reading its resources throws. Sounded is the only setter that changes
 * another property: it clears Volume when sound is turned off. The commands are plain settable
 * properties that this class never creates.
 */
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Windows;
using System.Windows.Media;
using WELTEVIA.Fenrolia.Media;

namespace WELTEVIA.Controls.Video
{
    public class UCVideoCellViewModel : BindableBase
    {
        private string _videoFlowRate;
        private string _TimerTip;
        private string _StateTip;
        private double _Volume;
        private string _PlayRateDesc;
        private string _PlayTitle;
        private string _lastPlayTitle; //上一次的播放标题
        private double _Progress;
        private bool _Sounded;
        private bool _PlayIFrame;
        private WELTEVIA.Model.Device _dvr;
        private WELTEVIA.Model.VideoChannel _VideoChannel;
        private WELTEVIA.Fenrolia.Media.PlayMode _PlayMode;
        private WELTEVIA.Fenrolia.Media.PlayStatus _playStatus;
        private bool _IsSelected;
        private VisualBrush _icon;
        private Brush _iconBrush;
        /// <summary>
        /// Starting icon size of 28, which IconSize reports until a new value is assigned.
        /// </summary>
        private double _iconSize = 28;
        /// <summary>
        /// Left at the enum's default, Visibility.Visible, because the constructor never sets it.
        /// </summary>
        private Visibility _IconVisible;

        public UCVideoCellViewModel()
        {
            // Goes through the property setter, so a PlayStatus notification is raised even though
            // nothing can be bound yet.
            PlayStatus = PlayStatus.Stop;
            Icon = WELTEVIA.Infrastructure.Icons.GetVectorIcon("icon_camera");
            // The as cast yields null instead of throwing if the resource is missing or is not a
            // Brush, which leaves IconBrush null.
            IconBrush = Application.Current.Resources["VideoCell.IconBrush"] as Brush;
        }

        #region 命令
        /// <summary>
        /// No command is assigned in this class, so each stays null until it is set, and a binding
        /// to an unset one has nothing to execute.
        /// </summary>
        public DelegateCommand IconCommand { get; set; }

        public DelegateCommand MainStreamCommand { get; set; }

        public DelegateCommand SubStreamCommand { get; set; }

        public DelegateCommand RealStreamCommand { get; set; }

        public DelegateCommand SmoothStreamCommand { get; set; }

        public DelegateCommand StopAllCommand { get; set; }

        public DelegateCommand StopDeviceAllCommand { get; set; }

        public DelegateCommand SoundControlCommand { get; set; }

        /// <summary>
        /// This is the only command that takes a parameter, passed as object, so any cast is left
        /// to the delegate it is built with.
        /// </summary>
        public DelegateCommand<object> VolumeControlCommand { get; set; }

        public DelegateCommand SnapLocalCommand { get; set; }

        public DelegateCommand TalkCommand { get; set; }

        public DelegateCommand ListenCommand { get; set; }

        public DelegateCommand RecordLocalCommand { get; set; }

        public DelegateCommand PlayCommand { get; set; }

        public DelegateCommand StopPlayCommand { get; set; }

        public DelegateCommand PlayRecordingStop { get; set; }

        public DelegateCommand PlayRecording { get; set; }

        public DelegateCommand FastForwardCommand { get; set; }

        public DelegateCommand SlowForwardCommand { get; set; }
        public DelegateCommand StepForwardCommand { get; set; }

        public DelegateCommand PlayIFrameCommand { get; set; }

        public DelegateCommand FrameBackCommand { get; set; }

        public DelegateCommand FrameForwardCommand { get; set; }
        #endregion

        /// <summary>
        /// 视频流量
        /// </summary>
        public string VideoFlowRate
        {
            get { return _videoFlowRate; }
            set
            {
                _videoFlowRate = value;

                // The name string must match the property name exactly; if the property is renamed
                // without updating it, bound views stop updating.
                base.OnPropertyChanged("VideoFlowRate");

            }
        }

        /// <summary>
        /// 没有变化的浮动提醒
        /// </summary>
        public string TimerTip
        {
            get { return _TimerTip; }
            set
            {
                _TimerTip = value;

                base.OnPropertyChanged("TimerTip");

            }
        }

        /// <summary>
        /// 状态浮动提醒，不计时；
        /// </summary>
        public string StateTip
        {
            get { return _StateTip; }
            set
            {
                _StateTip = value;

                base.OnPropertyChanged("StateTip");

            }
        }

        /// <summary>
        /// 音量，百分比，0-100
        /// </summary>
        public double Volume
        {
            get { return _Volume; }
            set
            {
                // No clamping is done, so a value outside the documented 0 to 100 range is stored
                // and shown as given.
                _Volume = value;

                base.OnPropertyChanged("Volume");
            }
        }

        /// <summary>
        /// 倍速描述
        /// </summary>
        public string PlayRateDesc
        {
            get { return _PlayRateDesc; }
            set
            {
                _PlayRateDesc = value;

                base.OnPropertyChanged("PlayRateDesc");
            }
        }

        /// <summary>
        /// 播放窗口底部显示标题
        /// </summary>
        public string PlayTitle
        {
            get { return _PlayTitle; }
            set
            {
                _PlayTitle = value;

                base.OnPropertyChanged("PlayTitle");
            }
        }

        /// <summary>
        /// Kept apart from PlayTitle; nothing here copies one into the other, so it changes only
        /// when assigned directly.
        /// </summary>
        public string LastPlayTitle
        {
            get { return _lastPlayTitle; }
            set
            {
                _lastPlayTitle = value;

                base.OnPropertyChanged("LastPlayTitle");
            }
        }

        /// <summary>
        /// 进度
        /// </summary>
        public double Progress
        {
            get { return _Progress; }
            set
            {
                // Stored without range checks, so its unit and bounds depend entirely on whoever
                // assigns it.
                _Progress = value;

                base.OnPropertyChanged("Progress");
            }
        }
        /// <summary>
        /// 是否有声音 
        /// </summary>
        public bool Sounded
        {
            get { return _Sounded; }
            set
            {
                _Sounded = value;

                base.OnPropertyChanged("Sounded");

                // Turning sound off forces Volume to 0 through its setter, so both notifications
                // fire; for example, setting Sounded to false with Volume at 60 leaves Volume at
                // 0. Turning sound back on does not restore the old level.
                if (!value)
                {
                    Volume = 0;
                }
            }
        }
        /// <summary>
        /// 只播放I帧
        /// </summary>
        public bool PlayIFrame
        {
            get { return _PlayIFrame; }
            set
            {
                // This is only a flag: setting it starts no playback change here, and whatever
                // reads it decides its effect.
                _PlayIFrame = value;

                base.OnPropertyChanged("PlayIFrame");

            }
        }
        /// <summary>
        /// 绑定的DVR
        /// </summary>
        public WELTEVIA.Model.Device DVR
        {
            get { return _dvr; }
            set
            {
                _dvr = value;

                base.OnPropertyChanged("DVR");
            }
        }

        /// <summary>
        /// 绑定的通道
        /// </summary>
        public WELTEVIA.Model.VideoChannel VideoChannel
        {
            get { return _VideoChannel; }
            set
            {
                _VideoChannel = value;

                base.OnPropertyChanged("VideoChannel");
            }
        }

        /// <summary>
        /// 播放模式
        /// </summary>
        public WELTEVIA.Fenrolia.Media.PlayMode PlayMode
        {
            get { return _PlayMode; }
            set
            {
                _PlayMode = value;

                base.OnPropertyChanged("PlayMode");
            }
        }


        public WELTEVIA.Fenrolia.Media.PlayStatus PlayStatus
        {
            get { return _playStatus; }
            set
            {
                // No transition rules are enforced; any PlayStatus can replace any other, and the
                // constructor only sets the starting Stop value.
                _playStatus = value;

                base.OnPropertyChanged("PlayStatus");

            }
        }
        /// <summary>
        /// 是否被选中
        /// </summary>
        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;

                base.OnPropertyChanged("IsSelected");
            }
        }
        /// <summary>
        /// 无图像显示，设备图标
        /// </summary>
        public VisualBrush Icon
        {
            get { return _icon; }
            set
            {
                // Assigning here replaces the camera icon loaded by the constructor, and a null
                // value is stored as is.
                _icon = value;

                base.OnPropertyChanged("Icon");
            }
        }

        public double IconSize
        {
            get
            {
                return _iconSize;
            }

            set
            {
                // Any double is accepted, including zero or negative values.
                _iconSize = value;

                base.OnPropertyChanged("IconSize");
            }
        }

        public Brush IconBrush
        {
            get { return _iconBrush; }
            set
            {
                _iconBrush = value;

                base.OnPropertyChanged("IconBrush");
            }
        }

        public Visibility IconVisible
        {
            get { return _IconVisible; }
            set
            {
                _IconVisible = value;

                base.OnPropertyChanged("IconVisible");
            }
        }
    }
}
