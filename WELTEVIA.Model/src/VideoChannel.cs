/*
 * Bindable state of one video channel of an on-board device, reported as ModelType Camera through
 * BaseModel. It holds the channel number, the owning DVR Device, playback, talk and listen state
 * with their handles, a recording flag, and indicator flags for video loss, motion, masking,
 * input, speed and urgency alarms. Three notification styles are mixed. Most setters call
 * OnPropertyChanged on every assignment, the indicator flags use SetProperty, and DevRecording and
 * VideoLost notify through AppDispatcher.BeginInvoke.
 */
using System;
using WELTEVIA.Fenrolia;
using VSBase;

namespace WELTEVIA.Model
{
    //视频通道 
    public class VideoChannel : BaseModel
    {
        public override ModelTypes ModelType => ModelTypes.Camera;

        private int _number;
        /// <summary>
        /// 通道号
        /// </summary>
        public int Number
        {
            get { return _number; }
            set
            {
                _number = value;
                OnPropertyChanged("Number");
            }
        }

        private Device _dvr;
        /// <summary>
        /// 车载终端
        /// </summary>
        public Device DVR
        {
            get { return _dvr; }
            set
            {
                _dvr = value;
                OnPropertyChanged("DVR");
            }
        }




        private bool _isPlaying;
        /// <summary>
        /// 是否正在播放
        /// </summary>
        public bool IsPlaying
        {
            get { return _isPlaying; }
            set
            {
                _isPlaying = value;
                OnPropertyChanged("IsPlaying");
            }
        }




        /// <summary>
        /// TalkHandle starts at -1 and ListenHandle at 0. TalkHandle's setter raises no
        /// notification.
        /// </summary>
        private int _talkHandle = -1;

        private bool _talking;
        /// <summary>
        /// 正在对讲
        /// </summary>
        public bool Talking
        {
            get { return _talking; }
            set
            {
                _talking = value;
                OnPropertyChanged("Talking");
            }
        }


        private bool _listening;
        /// <summary>
        /// 音频监听
        /// </summary>
        public bool Listening
        {
            get { return _listening; }
            set
            {
                _listening = value;
                OnPropertyChanged("Listening");
            }
        }

        private bool _devRecording;
        /// <summary>
        /// 正在录像
        /// </summary>
        public bool DevRecording
        {
            get { return _devRecording; }
            set
            {
                _devRecording = value;
                // Vehicle's Status setter writes this flag for each channel from its RecordStatus
                // bits. The field is updated before the dispatcher call, so reads see the new
                // value at once.
                AppDispatcher.BeginInvoke((Action)(() => OnPropertyChanged("DevRecording")));
            }
        }


        private int _listenHandle;

        /// <summary>
        /// 音频监听句柄
        /// </summary>
        public int ListenHandle
        {
            get { return _listenHandle; }
            set
            {
                _listenHandle = value;
                OnPropertyChanged("ListenHandle");
            }
        }

        /// <summary>
        /// 对讲句柄
        /// </summary>
        public int TalkHandle
        {
            get { return _talkHandle; }
            set { _talkHandle = value; }
        }

        private bool _ptzSupport;
        /// <summary>
        /// PTZ支持
        /// </summary>
        public bool PTZSupport
        {
            get { return _ptzSupport; }
            set
            {
                _ptzSupport = value;
                OnPropertyChanged("PTZSupport");
            }
        }

        private bool _videoLost;
        /// <summary>
        /// 视频丢失
        /// </summary>
        public bool VideoLost
        {
            get { return _videoLost; }
            set
            {
                _videoLost = value;
                // Follows the same dispatcher pattern as DevRecording.
                AppDispatcher.BeginInvoke((Action) (() => OnPropertyChanged("VideoLost")));
            }  
        }
        //视频丢失，遮挡，移动侦测，以及速度超过或低于一定值得时候图标的显示与隐藏（用bool控制）
        private bool _isMotion;
        /// <summary>
        /// 移动侦测
        /// </summary>
        public bool IsMotion
        {
            get { return _isMotion; }
            // SetProperty compares the old and new values and notifies only on a real change, so
            // assigning true twice raises one notification.
            set { SetProperty(ref _isMotion, value); }
        }

        private bool _isVideoMask;
        /// <summary>
        /// 视频遮挡
        /// </summary>
        public bool IsVideoMask
        {
            get { return _isVideoMask; }
            set { SetProperty(ref _isVideoMask, value); }
        }

        private bool _isInput;
        /// <summary>
        /// 输入点侦测
        /// </summary>
        public bool IsInput
        {
            get { return _isInput; }
            set { SetProperty(ref _isInput, value); }
        }


       

        private bool _isOverSpeed;
        /// <summary>
        /// 超速报警
        /// </summary>
        public bool IsOverSpeed
        {
            get { return _isOverSpeed; }
            set { SetProperty(ref _isOverSpeed, value); }
        }


        private bool _isLowSpeed;
        /// <summary>
        /// 低速报警
        /// </summary>
        public bool IsLowSpeed
        {
            get { return _isLowSpeed; }
            set{SetProperty(ref _isLowSpeed,value);}
        }

        private bool _isUrgency;
        /// <summary>
        /// 紧急报警
        /// </summary>
        public bool IsUrgency
        {
            get { return _isUrgency; }
            set
            {
                SetProperty(ref _isUrgency, value);
            }
        }

    }
}
