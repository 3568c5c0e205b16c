/*
 * Drives one video cell in a grid of players. It starts live view, remote recorded playback and
 * local-file playback into the native window handle of videoHost, and turns menu, button, drag and
 * mouse input into media-service play-control calls. The constructor binds view-model commands to
 * the handlers here and subscribes to a global playback-finished event and the file player's
 * PlayEnd event; both route back through PlayHandle and RecordInfoLastPlay. The state shared by
 * all of these is the _playHandle written by the media service, together with ViewModel.PlayMode
 * and PlayStatus. Most control methods check these before acting, and StopPlay resets them to -1,
 * None and Stop. Three System.Timers timers poll flow rate, playback position and tip expiry off
 * the UI thread and marshal their results back through the dispatcher.
 */
using Prism.Commands;
using System;
using System.IO;
using System.Linq;
using WELTEVIA.Controls.Base;
using WELTEVIA.DataCore.Media;
using System.Windows.Media;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.DataCore.Events;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Services;
using System.Timers;
using WELTEVIA.Model;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Infrastructure;
using System.Threading;
using System.Threading.Tasks;
using WELTEVIA.Controls.Events;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Controls.TipBox;
using Timer = System.Timers.Timer;
using Localization = WELTEVIA.Infrastructure.Localization;

namespace WELTEVIA.Controls.Video
{
    /// <summary>
    /// UCVideoCell.xaml 的交互逻辑
    /// </summary>
    public partial class UCVideoCell
    {

        #region 字段区
        /// <summary>
        /// Handle of the current playback session, written by StartLiveVideo, StartPlaybackByFile
        /// or the local-file result. A value of -1 means nothing is playing: StopPlay tests for a
        /// negative value and resets to -1. Event handlers compare incoming handles with it to pick
        /// out this cell's session.
        /// </summary>
        int _playHandle = -1;
        /// <summary>
        /// 是否双击
        /// </summary>
        bool _isDblClick = false;
        /// <summary>
        /// 视频条显示动画
        /// </summary>
        System.Windows.Media.Animation.Storyboard _sbVideoBarShowUp = null;
        /// <summary>
        /// 视频条消失动画
        /// </summary>
        System.Windows.Media.Animation.Storyboard _sbVideoBarHide = null;
        /// <summary>
        /// 菜单项
        /// </summary>
        ContextMenu _cellMenu = null;
        /// <summary>
        /// Context-menu items, created once by ShowCellContextMenu on the first right click and
        /// reused afterwards. Every later opening only changes their Visibility and Foreground.
        /// </summary>
        MenuItem _menuiClose, _menuiRecording, _menuiRecordingStop,
            _menuiCloseAll, _menuiCloseDeviceAll, _menuiMainStream, _menuiSubStream,
            _menuiTalk, _menuiListen, _menuiSmoothFirst, _menuiRealFirst;
        /// <summary>
        /// 码流类型
        /// </summary>
        BitStreamTypes _streamType = LocalParamManager.Config.Video.DefaultStreamType;
        /// <summary>
        /// 流类型
        /// </summary>
        VideoStreamMode _streamMode = LocalParamManager.Config.Video.DefaultStreamMode;
        /// <summary>
        /// 边框选中画刷
        /// </summary>
        Brush _borderBrushSelected = null;
        /// <summary>
        /// 边框正常画刷
        /// </summary>
        Brush _borderBrushNormal = null;
        /// <summary>
        /// 左键按下标识
        /// </summary>
        bool _leftMouseDowned = false;
        /// <summary>
        /// 播放速度
        /// </summary>
        int _playRate = 0;
        /// <summary>
        /// 音频服务对象
        /// </summary>
        IAudioService _audioService = null;
        /// <summary>
        /// 窗口缩放比例
        /// </summary>
        AspectRatios _aspectRatio = AspectRatios.Fill;
        /// <summary>
        /// 提示持续时间
        /// </summary>
        int _tipDurationSeconds = 3;
        #endregion 字段区

        #region 构造函数
        /// <summary>
        /// Creates the view model, points each command at a handler on this cell, prepares border
        /// brushes, mouse and drag handlers and the bar storyboards, and then subscribes to two
        /// media sources. Both subscriptions filter by this cell's handle, so many cells can listen
        /// to the same sources without reacting to each other.
        /// </summary>
        public UCVideoCell()
        {
            // Loads the XAML. It must run before videoHost or the this.Resources storyboards are
            // touched below.
            InitializeComponent();

            // The view model lives in DataContext, and the ViewModel property casts it back. The
            // command assignments below therefore land on the same object the bindings see.
            ViewModel = new UCVideoCellViewModel();
            //
            ViewModel.IconCommand = new DelegateCommand(OnIcon);
            ViewModel.StopAllCommand = new DelegateCommand(OnStopAll);
            ViewModel.SoundControlCommand = new DelegateCommand(OnSoundControl);
            ViewModel.VolumeControlCommand = new DelegateCommand<object>(OnVolumeControl);
            ViewModel.SnapLocalCommand = new DelegateCommand(OnSnapLocal);
            ViewModel.TalkCommand = new DelegateCommand(OnTalk);
            ViewModel.RecordLocalCommand = new DelegateCommand(OnRecordLocal);
            ViewModel.ListenCommand = new DelegateCommand(OnListen);
            ViewModel.MainStreamCommand = new DelegateCommand(OnMainStream);
            ViewModel.SubStreamCommand = new DelegateCommand(OnSubStream);
            ViewModel.RealStreamCommand = new DelegateCommand(OnRealStream);
            ViewModel.SmoothStreamCommand = new DelegateCommand(OnSmoothStream);
            ViewModel.PlayRecording = new DelegateCommand(OnPlayRecording);
            ViewModel.PlayRecordingStop = new DelegateCommand(PlayRecordingStop);
            ViewModel.PlayCommand = new DelegateCommand(OnPlay);
            ViewModel.StopPlayCommand = new DelegateCommand(OnStopPlay);
            ViewModel.FastForwardCommand = new DelegateCommand(OnFastForward);
            ViewModel.SlowForwardCommand = new DelegateCommand(OnSlowForward);
            // StepForwardCommand and FrameForwardCommand both run OnIFrameForward, so the two
            // buttons behave alike.
            ViewModel.StepForwardCommand = new DelegateCommand(OnIFrameForward);
            ViewModel.PlayIFrameCommand = new DelegateCommand(OnPlayIFrame);
            ViewModel.FrameBackCommand = new DelegateCommand(OnIFrameBack);
            ViewModel.FrameForwardCommand = new DelegateCommand(OnIFrameForward);
            //
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            //
            _borderBrushSelected = Application.Current.Resources["App.Hightlight"] as Brush;
            // Falls back to a fixed brush with full alpha when the application resources have no
            // App.Hightlight entry or that entry is not a Brush. The selected border brush is
            // therefore never null.
            if (_borderBrushSelected == null)
            {
                _borderBrushSelected = new SolidColorBrush(Color.FromArgb(0xff, 0x23, 0xAF, 0xFF));
            }
            // The normal border brush has an alpha of 0xaa, below full opacity, so it is partly
            // transparent over whatever lies behind the cell.
            _borderBrushNormal = new SolidColorBrush(Color.FromArgb(0xaa, 0x6e, 0x87, 0xb3));
            //
            this.MouseDoubleClick += UCVideoCell_MouseDoubleClick;
            // AllowDrop must be true for PreviewDrop to fire. Cell-to-cell swaps and device-tree
            // drops both arrive through UCVideoCell_PreviewDrop.
            this.AllowDrop = true;
            this.PreviewMouseMove += UCVideoCell_PreviewMouseMove;
            this.PreviewDrop += UCVideoCell_PreviewDrop;
            // Resizing matters only for the fixed aspect ratios, whose letterbox margins depend on
            // ActualWidth and ActualHeight.
            this.SizeChanged += UCVideoCell_SizeChanged;
            //
            _sbVideoBarShowUp = this.Resources["StoryboardBarShowUp"] as System.Windows.Media.Animation.Storyboard;
            // Because of the as-casts, either storyboard field is null if its resource key is
            // absent or holds another type.
            _sbVideoBarHide = this.Resources["StoryboardBarHide"] as System.Windows.Media.Animation.Storyboard;
            //
            _audioService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IAudioService>();
            if (_audioService != null)
            {
                _audioService.AudioModeChanged += (a) =>
                {

                };
            }
            //
            WELTEVIA.Infrastructure.Runtime.EventAggregator.GetEvent<PlaybackFinishedEvent>().Subscribe((e) =>
            {
                // The subscription uses ThreadOption.UIThread, so StopPlay can touch the view
                // model directly. Finished events carrying another cell's handle are ignored.
                if (e.PlayHandle == PlayHandle)
                {
                    StopPlay();
                }
            }, Prism.Events.ThreadOption.UIThread);
            //
            DataEntry.Instance.MediaService.FilePlayer.PlayEnd += (handle, recordInfo) =>
            {
                try
                {
                    // The file player can raise PlayEnd for any session. Only the end of this
                    // cell's handle and of the record last started through PlayRecordInfo is
                    // forwarded, so an end arriving for a record that has since been replaced does
                    // not reach subscribers.
                    if (_playHandle == handle && recordInfo == RecordInfoLastPlay)
                    {
                        // Invoke runs the PlayEnd subscribers synchronously on the UI thread, so
                        // they may update controls. Anything they throw is logged by the catch
                        // below.
                        VSBase.AppDispatcher.Invoke(() =>
                        {
                            PlayEnd?.Invoke(handle, this, recordInfo);
                        });
                    }
                }
                catch (Exception e)
                {
                    VSBase.Log.Logger.Exp(e);
                }
            };
        }

        /// <summary>
        /// Keeps the RecordVideoPlay subscription in step with the play mode. On each reported
        /// PlayMode change the cell first raises PlayModeChanged through CellEvent. It then
        /// attaches RPlaybackCellEvent for remote or local-file playback and detaches it for Live
        /// or None. Detaching a handler that is not attached does nothing, so a change from Live to
        /// None is harmless.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "PlayMode")
                {
                    CellEvent?.Invoke(this, new CellEventArgs() { Cell = this, EventType = CellEventType.PlayModeChanged });
                    if (ViewModel.PlayMode == PlayMode.PlaybackRemote || ViewModel.PlayMode == PlayMode.PlayLocalFile)
                    {
                        _mediaService.RecordVideoPlay += RPlaybackCellEvent;
                    }
                    else
                    {
                        _mediaService.RecordVideoPlay -= RPlaybackCellEvent;
                    }
                }
            }
            catch (Exception e3)
            {
                VSBase.Log.Logger.Exp(e3);
            }
        }
        /// <summary>
        /// 录播放事件回调
        /// </summary>
        /// <param name="playHandle"></param>
        /// <param name="playTime"></param>
        public void RPlaybackCellEvent(int playHandle, DateTime playTime, DateTime startTime, DateTime endTime)
        {
            // Only progress for this cell's handle is forwarded. playTime becomes the DateTime
            // argument of PlaybackProgressEvent, the double argument is always 0, and the start
            // and end times are not passed on.
            if (playHandle == PlayHandle)
            {
                PlaybackProgressEvent?.Invoke(this, playTime, 0);
            }
        }


        #endregion 构造函数
        #region 属性
        /// <summary>
        /// 视图模型实例
        /// </summary>
        public UCVideoCellViewModel ViewModel
        {
            // Reads straight from DataContext, so it returns null whenever DataContext holds
            // anything other than a UCVideoCellViewModel.
            get { return this.DataContext as UCVideoCellViewModel; }
            set { this.DataContext = value; }
        }
        /// <summary>
        /// 播放速度
        /// </summary>
        int PlayRate
        {
            get { return _playRate; }
            set
            {
                // PlayRate is a power-of-two exponent: positive values are faster and negative
                // values slower. The setter refreshes PlayRateDesc on every assignment so the
                // label always follows the rate.
                _playRate = value;
                if (value == 0)
                {
                    // Normal speed shows no rate label at all.
                    ViewModel.PlayRateDesc = null;
                }
                else if (value > 0)
                {
                    // For example, a value of 3 gives 2^3 and the text X8.
                    ViewModel.PlayRateDesc = "X" + Math.Pow(2, value).ToString();
                }
                else
                {
                    // For example, -2 gives X1/4. Math.Abs makes the exponent positive so the text
                    // reads as a fraction.
                    ViewModel.PlayRateDesc = "X1/" + Math.Pow(2, Math.Abs(value)).ToString();
                }
            }
        }
        /// <summary>
        /// 目标控件句柄
        /// </summary>
        public IntPtr CtrlHandle { get => videoHost.Handle; }
        /// <summary>
        /// 数据媒体服务
        /// </summary>
        IMediaService _mediaService { get => DataEntry.Instance.MediaService; }
        #endregion 属性

        #region 事件
        /// <summary>
        /// 单元事件
        /// </summary>
        public event EventHandler<CellEventArgs> CellEvent;
        /// <summary>
        /// 树节点拖动放置完成
        /// </summary>
        public event Action<UCVideoCell, DeviceTree.TreeNode> TreeNodeDroped;
        /// <summary>
        /// 录像回放进度事件
        /// </summary>
        public event Action<UCVideoCell, DateTime, double> PlaybackProgressEvent;
        /// <summary>
        /// 单元图标点击事件
        /// </summary>
        public event Action<UCVideoCell> CellIconClick;
        /// <summary>
        /// 录像播放结束事件
        /// </summary>
        public event Action<int, UCVideoCell, RecordInfo> PlayEnd;
        #endregion 事件
        #region Public Method
        /// <summary>
        /// 序号，即行列中的排序值
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 行序号
        /// </summary>
        public int RowIndex { get; set; }
        /// <summary>
        /// 列序号
        /// </summary>
        public int ColIndex { get; set; }
        /// <summary>
        /// 行跨
        /// </summary>
        public int RowSpanEx { get; set; }
        /// <summary>
        /// 列跨
        /// </summary>
        public int ColSpanEx { get; set; }

        /// <summary>
        /// 本地录像文件路径
        /// </summary>
        public string LocalFile { get; set; }
        /// <summary>
        /// 播放句柄
        /// </summary>
        public int PlayHandle
        {
            get { return _playHandle; }
            set { _playHandle = value; }
        }
        /// <summary>
        /// 拥有者
        /// </summary>
        public UCCellGrid Container { get; internal set; }
        /// <summary>
        /// 窗口缩放比例
        /// </summary>
        public AspectRatios AspectRatio
        {
            get { return _aspectRatio; }
            set
            {
                _aspectRatio = value;
                // Applies the new letterbox immediately. Later size changes recompute it through
                // UCVideoCell_SizeChanged.
                UpdateVideoWHR();
            }
        }
        /// <summary>
        /// 最近一次播放的录像信息
        /// </summary>
        public RecordInfo RecordInfoLastPlay { get; set; }
        /// <summary>
        /// 回退单帧
        /// </summary>
        public void OnIFrameBack()
        {
            try
            {
                // Frame stepping exists only for local files, so any other mode returns at once.
                if (ViewModel.PlayMode != PlayMode.PlayLocalFile)
                {
                    return;
                }
                try
                {
                    if (ViewModel.PlayMode != PlayMode.PlayLocalFile) return;
                    // Unlike OnIFrameForward, this does nothing when the file is not already
                    // playing.
                    if (ViewModel.PlayStatus != PlayStatus.Playing) return;
                    int curPos = 0;
                    // curPos only satisfies the out parameter of PlayControl and is not read
                    // afterwards.
                    var ec = _mediaService.PlayControl(PlayHandle, ViewModel.PlayMode, PlayControlCmd.IFrameBack, out curPos);
                    if (ec == ErrorCodes.Success)
                    {
                        // On success the status becomes IFrameForward, the same value the forward
                        // step sets. OnPlay later cancels that status with IFrameCancel.
                        ViewModel.PlayStatus = PlayStatus.IFrameForward;
                    }
                }
                catch (Exception ex)
                {
                    VSBase.Log.Logger.Exp(ex);
                }
            }
            catch (Exception e)
            {
                VSBase.Log.Logger.Exp(e);
            }
        }
        /// <summary>
        /// 前进单帧
        /// </summary>
        public void OnIFrameForward()
        {
            try
            {
                if (ViewModel.PlayMode != PlayMode.PlayLocalFile)
                {
                    return;
                }
                try
                {
                    if (ViewModel.PlayMode != PlayMode.PlayLocalFile) return;
                    // When the file is paused, fast, slow or in another stepping state, the first
                    // call only hands off to OnPlay. For example, OnPlay turns Pause into Playing
                    // through PauseResume, and the next call then sends IFrameForward. OnPlay logs
                    // and rethrows, and the catch below logs the rethrown exception again.
                    if (ViewModel.PlayStatus != PlayStatus.Playing)
                    {
                        OnPlay();
                        return;
                    }
                    int curPos;
                    // On success the status becomes IFrameForward, which OnPlay's I-frame case
                    // undoes with IFrameCancel.
                    var ec = _mediaService.PlayControl(PlayHandle, ViewModel.PlayMode, PlayControlCmd.IFrameForward, out curPos);
                    if (ec == ErrorCodes.Success)
                    {
                        ViewModel.PlayStatus = PlayStatus.IFrameForward;
                    }
                }
                catch (Exception ex)
                {
                    VSBase.Log.Logger.Exp(ex);
                }
            }
            catch (Exception e)
            {
                VSBase.Log.Logger.Exp(e);
            }
        }
        #endregion Public Method

        #region Private Method / Event Handle
        void OnIcon()
        {
            try
            {
                // Raises IconClick through CellEvent with Cell set. btnIcon_Click raises the
                // separate CellIconClick event instead.
                CellEvent?.Invoke(this, new CellEventArgs() { Cell = this, EventType = CellEventType.IconClick });
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 停止当前播放
        /// </summary>
        void OnStopPlay()
        {
            try
            {
                StopPlay();
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 关闭全部播放
        /// </summary>
        void OnStopAll()
        {
            try
            {
                // Only asks the owner to stop every cell. Cell is left unset in these arguments,
                // unlike most other CellEvent calls, so handlers must rely on the sender.
                CellEvent?.Invoke(this, new CellEventArgs() { EventType = CellEventType.StopAllRequest });
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 关闭与当前设备相同的播放
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnStopDeviceAllCommand(object sender, RoutedEventArgs e)
        {
            try
            {
                // Wired directly to the menu item's Click rather than to a view-model command. As
                // with StopAllRequest, the arguments carry no Cell, and the sender is this cell.
                CellEvent?.Invoke(this, new CellEventArgs() { EventType = CellEventType.StopDevice });
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 播放/暂停
        /// </summary>
        public void OnPlay()
        {
            try
            {
                int curPos = 0;
                ErrorCodes ec = ErrorCodes.Success;
                // Acts as a toggle between states. Stop does nothing, Pause resumes, and Playing
                // pauses. The fast, slow, single-frame and I-frame states are all cancelled back
                // to normal playing. Status and rate change only when the media service reports
                // Success, so a failed command leaves the cell in its previous state.
                switch (ViewModel.PlayStatus)
                {
                    case PlayStatus.Stop:
                        break;
                    case PlayStatus.Pause:
                        ec = _mediaService.PlayControl(PlayHandle, ViewModel.PlayMode, PlayControlCmd.PauseResume, out curPos);
                        if (ec == ErrorCodes.Success)
                        {
                            PlayRate = 0;
                            ViewModel.PlayStatus = PlayStatus.Playing;
                        }
                        break;
                    case PlayStatus.Playing:
                        ec = _mediaService.PlayControl(PlayHandle, ViewModel.PlayMode, PlayControlCmd.Pause, out curPos);
                        if (ec == ErrorCodes.Success)
                        {
                            PlayRate = 0;
                            ViewModel.PlayStatus = PlayStatus.Pause;
                        }
                        break;
                    case PlayStatus.FastForward:
                    case PlayStatus.SlowForward:
                        // Fast and slow speeds are cancelled with CancelOneFrame and an argument
                        // of 0, the same command the frame-step states use. PlayIFrame is cleared
                        // so the I-frame toggle starts from off.
                        ec = _mediaService.PlayControl(PlayHandle, ViewModel.PlayMode, PlayControlCmd.CancelOneFrame, out curPos, 0);
                        if (ec == ErrorCodes.Success)
                        {
                            PlayRate = 0;
                            ViewModel.PlayIFrame = false;
                            ViewModel.PlayStatus = PlayStatus.Playing;
                        }
                        break;
                    case PlayStatus.FrameForward:
                    case PlayStatus.FrameBack:
                        ec = _mediaService.PlayControl(PlayHandle, ViewModel.PlayMode, PlayControlCmd.CancelOneFrame, out curPos, 0);
                        if (ec == ErrorCodes.Success)
                        {
                            PlayRate = 0;
                            ViewModel.PlayIFrame = false;
                            ViewModel.PlayStatus = PlayStatus.Playing;
                        }
                        break;
                    case PlayStatus.IFrameForward:
                    case PlayStatus.IFrameBack:
                        // I-frame stepping needs its own IFrameCancel command rather than
                        // CancelOneFrame.
                        ec = _mediaService.PlayControl(PlayHandle, ViewModel.PlayMode, PlayControlCmd.IFrameCancel, out curPos, 0);
                        if (ec == ErrorCodes.Success)
                        {
                            PlayRate = 0;
                            ViewModel.PlayIFrame = false;
                            ViewModel.PlayStatus = PlayStatus.Playing;
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
                // Unlike the other handlers, OnPlay rethrows after logging. Callers such as
                // OnIFrameForward, or whatever invokes PlayCommand, therefore receive the
                // exception.
                throw;
            }
        }
        /// <summary>
        /// 声音控制
        /// </summary>
        void OnSoundControl()
        {
            try
            {
                ErrorCodes ec;
                // Flips sound on or off. Live uses LiveSoundControl with the negated Sounded flag,
                // while recorded playback sends CloseSound or OpenSound. Sounded is toggled only
                // after Success. OpenSound is raised through CellEvent only when sound has just
                // been turned on, never when it is turned off.
                switch (ViewModel.PlayMode)
                {
                    case PlayMode.None:
                        break;
                    case PlayMode.Live:
                        ec = _mediaService.LiveSoundControl(_playHandle, !ViewModel.Sounded);
                        if (ec == ErrorCodes.Success)
                        {
                            ViewModel.Sounded = !ViewModel.Sounded;
                            if (ViewModel.Sounded)
                            {
                                CellEvent?.Invoke(this, new CellEventArgs() { EventType = CellEventType.OpenSound });
                            }
                        }
                        break;
                    case PlayMode.PlaybackRemote:
                    case PlayMode.PlayLocalFile:
                        // curPos only receives the out value here and is not used.
                        int curPos = -1;
                        ec = _mediaService.PlayControl(_playHandle, ViewModel.PlayMode, ViewModel.Sounded ? PlayControlCmd.CloseSound : PlayControlCmd.OpenSound, out curPos);
                        if (ec == ErrorCodes.Success)
                        {
                            ViewModel.Sounded = !ViewModel.Sounded;
                            if (ViewModel.Sounded)
                            {
                                CellEvent?.Invoke(this, new CellEventArgs() { EventType = CellEventType.OpenSound });
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 本地抓拍
        /// </summary>
        void OnSnapLocal()
        {
            try
            {
                // Builds a .jpg name under the configured SnapPath, with the current time
                // formatted as yyyyMMddHHmmss. Snaps of the same source taken in different seconds
                // therefore get different names.
                string dir = LocalParamManager.Config.Video.SnapPath;
                string fileName = null;
                switch (ViewModel.PlayMode)
                {
                    case PlayMode.None:
                        return;
                    case PlayMode.Live:
                        fileName = string.Format("{0}-{1}-{2}.jpg", ViewModel.VideoChannel.DVR.Name, ViewModel.VideoChannel.Name, DateTime.Now.ToString("yyyyMMddHHmmss"));
                        break;
                    case PlayMode.PlaybackRemote:
                        // Playback names use the pb- prefix and the zero-based channel Number plus
                        // one, so a channel with Number 0 gives CH1.
                        fileName = string.Format("pb-{0}-{1}-{2}.jpg", ViewModel.DVR.Name, string.Concat("CH", (ViewModel.VideoChannel.Number + 1).ToString()), DateTime.Now.ToString("yyyyMMddHHmmss"));
                        break;
                    case PlayMode.PlayLocalFile:
                        // Local snaps reuse the played file's name without its extension. For
                        // example, a LocalFile named clip.mp4 gives clip, then the timestamp, then
                        // .jpg.
                        fileName = Path.GetFileNameWithoutExtension(LocalFile) + DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg";
                        break;
                    default:
                        break;
                }
                string tempPath = "";
                fileName = Path.Combine(dir, fileName);
                // tempPath is an out value from Snap that this method does not read. Only the
                // error code decides whether the success or the failure tip appears.
                var ec = _mediaService.Snap(_playHandle, ViewModel.PlayMode, fileName, out tempPath);
                if (ec != ErrorCodes.Success)
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgOperationFaild"));
                }
                else
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgOperationSuccess"));
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 对讲
        /// </summary>
        void OnTalk()
        {
            try
            {
                // Talk is live-only. The channel's Talking flag chooses between stopping the audio
                // service and starting a talk on this channel, so the same command toggles.
                if (ViewModel.PlayMode != PlayMode.Live) return;
                if (ViewModel.VideoChannel.Talking)
                {
                    _audioService.Stop();
                }
                else
                {
                    _audioService.Talk(null, ViewModel.VideoChannel, true);
                }

            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 旁听
        /// </summary>
        void OnListen()
        {
            try
            {
                if (ViewModel.PlayMode != PlayMode.Live) return;
                // Listening toggles the same way, driven by the channel's Listening flag.
                if (ViewModel.VideoChannel.Listening)
                {
                    _audioService.Stop();
                }
                else
                {
                    _audioService.Listen(null, ViewModel.VideoChannel, true);
                }

            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 本地录像
        /// </summary>
        void OnRecordLocal()
        {
            try
            {

            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 主码流
        /// </summary>
        void OnMainStream()
        {
            try
            {
                SetStreamType(BitStreamTypes.Main);
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 子码流
        /// </summary>
        void OnSubStream()
        {
            try
            {
                SetStreamType(BitStreamTypes.Sub);
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 实时优先
        /// </summary>
        void OnRealStream()
        {
            try
            {
                SetStreamMode(VideoStreamMode.Real);
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 停止录制
        /// </summary>
        void PlayRecordingStop()
        {
            try
            {
                // Guarded by IsRecording, so a stop request with no running recording does
                // nothing.
                if (!IsRecording) return;
                string tempPath = System.IO.Path.Combine(LocalParamManager.Config.Video.DownloadPath, ViewModel.VideoChannel.DVR.DeviceNo, ViewModel.VideoChannel.Name + "_" + System.DateTime.Now.ToFileTimeUtc().ToString() + ".mp4");
                RecordWhileBroadcasting(ViewModel.VideoChannel, tempPath, false);
                IsRecording = false;
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 播放录制
        /// </summary>
        void OnPlayRecording()
        {
            try
            {
                // IsRecording blocks a second start while a recording runs.
                // RecordWhileBroadcasting also sets the flag, and StopPlay clears it.
                if (IsRecording) return;
                // ToFileTimeUtc gives the current time as a count of 100-nanosecond ticks. This
                // keeps each start's file name distinct inside the folder named by the device's
                // DeviceNo.
                string tempPath = System.IO.Path.Combine(LocalParamManager.Config.Video.DownloadPath, ViewModel.VideoChannel.DVR.DeviceNo, ViewModel.VideoChannel.Name + "_" + System.DateTime.Now.ToFileTimeUtc().ToString() + ".mp4");
                RecordWhileBroadcasting(ViewModel.VideoChannel, tempPath);
                IsRecording = true;
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 平滑优先
        /// </summary>
        void OnSmoothStream()
        {
            try
            {
                SetStreamMode(VideoStreamMode.Smooth);
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 音量控制
        /// </summary>
        /// <param name="volume"></param>
        void OnVolumeControl(object volume)
        {
            try
            {
                // Live and local-file playback use the slider value, while remote playback only
                // toggles sound.
                switch (ViewModel.PlayMode)
                {
                    case PlayMode.None:
                        break;
                    case PlayMode.Live:
                    case PlayMode.PlayLocalFile:
                        int curPos = 0;
                        // The value is parsed through its string form and then truncated, so 37.8
                        // becomes 37. double.Parse uses the current culture.
                        int vol = (int)double.Parse(volume.ToString());
                        // Crossing zero keeps the sound flag in step with the slider. A positive
                        // value while muted opens sound, and zero while sounded closes it.
                        if (vol > 0 && !ViewModel.Sounded)
                        {
                            OnSoundControl();
                        }
                        else if (vol == 0 && ViewModel.Sounded)
                        {
                            OnSoundControl();
                        }
                        // Zero is never sent as a volume; closing the sound is how a zero takes
                        // effect.
                        if (vol > 0)
                        {
                            // Volume is stored only on Success, so after a failed call the old
                            // value stays shown.
                            var ec = _mediaService.PlayControl(PlayHandle, ViewModel.PlayMode, PlayControlCmd.SetVolume, out curPos, vol);
                            if (ec == ErrorCodes.Success)
                            {
                                ViewModel.Volume = vol;
                            }
                        }
                        break;
                    case PlayMode.PlaybackRemote:
                        // The slider value is not read here. Every call toggles sound and stores
                        // Volume as 1 or 0, whatever OnSoundControl achieved.
                        if (!ViewModel.Sounded)
                        {
                            OnSoundControl();
                            ViewModel.Volume = 1;
                        }
                        else
                        {
                            OnSoundControl();
                            ViewModel.Volume = 0;
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 快放
        /// </summary>
        public void OnFastForward()
        {
            try
            {
                // Speed control applies only to recorded playback, so None and Live return at
                // once.
                if (ViewModel.PlayMode == PlayMode.None || ViewModel.PlayMode == PlayMode.Live) return;
                int curPos = 0;
                // Each call raises the exponent by one and wraps after 4: 0 to 1 to 2 to 3 to 4 to
                // 0, which is X2, X4, X8, X16 and then normal. From a slow rate such as -2, one
                // call gives -1.
                if (PlayRate > 3)
                {
                    PlayRate = 0;
                }
                else
                {
                    PlayRate++;
                }
                //回放的状态为慢放
                if (ViewModel.PlayStatus == PlayStatus.FrameBack ||
                    ViewModel.PlayStatus == PlayStatus.FrameForward ||
                    ViewModel.PlayStatus == PlayStatus.IFrameForward)
                {
                    //取消ifame播放
                    var ec = _mediaService.PlayControl(PlayHandle, ViewModel.PlayMode, PlayControlCmd.CancelOneFrame, out curPos, 0);
                    // Frame-step states are cancelled first so the speed command applies to normal
                    // playback. A failed cancel is only logged, and the speed is still sent.
                    if (ec == ErrorCodes.Success)
                    {
                        ViewModel.PlayIFrame = false;
                    }
                    else
                    {
                        VSBase.Log.Logger.Error("快放前取消帧播放失败");
                    }
                }
                // The status is set to FastForward whatever code is returned, including right
                // after PlayRate has wrapped to 0.
                _mediaService.PlayControl(PlayHandle, ViewModel.PlayMode, PlayControlCmd.SetPlayForwardSpeed, out curPos, PlayRate);
                ViewModel.PlayStatus = PlayStatus.FastForward;
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 慢放
        /// </summary>
        public void OnSlowForward()
        {
            try
            {
                if (ViewModel.PlayMode == PlayMode.None || ViewModel.PlayMode == PlayMode.Live) return;
                int curPos = 0;
                // The slowest rate is -4, shown as X1/16. Further calls do nothing.
                if (PlayRate <= -4)
                {
                    return;
                }
                // From normal speed or any fast rate, the first call jumps straight to -1 (X1/2).
                // Later calls step on to -2, -3 and -4.
                if (PlayRate >= 0)
                {
                    PlayRate = -1;
                }
                else
                {
                    PlayRate -= 1;
                }
                //回放的状态为快放
                if (ViewModel.PlayStatus == PlayStatus.FrameBack || ViewModel.PlayStatus == PlayStatus.FrameForward)
                {
                    //取消ifame播放
                    var ec = _mediaService.PlayControl(PlayHandle, ViewModel.PlayMode, PlayControlCmd.CancelOneFrame, out curPos, 0);
                    if (ec == ErrorCodes.Success)
                    {
                    }
                    else
                    {
                        VSBase.Log.Logger.Error("慢放前取消帧播放失败");
                    }
                }

                // SetPlayForwardSpeed receives the negative exponent. The status is set to
                // SlowForward whatever code is returned.
                _mediaService.PlayControl(PlayHandle, ViewModel.PlayMode, PlayControlCmd.SetPlayForwardSpeed, out curPos, PlayRate);
                ViewModel.PlayStatus = PlayStatus.SlowForward;

            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 只看I帧
        /// </summary>
        internal void OnPlayIFrame()
        {
            try
            {
                if (ViewModel.PlayMode == PlayMode.None || ViewModel.PlayMode == PlayMode.Live) return;
                int curPos = 0;
                //回放的状态为慢放
                if (ViewModel.PlayStatus == PlayStatus.FrameBack || ViewModel.PlayStatus == PlayStatus.FastForward)
                {
                    var ec = _mediaService.PlayControl(PlayHandle, ViewModel.PlayMode, PlayControlCmd.CancelOneFrame, out curPos, 0);
                    if (ec == ErrorCodes.Success)
                    {
                        PlayRate = 0;
                    }
                    else
                    {
                        VSBase.Log.Logger.Error("快放前取消帧播放失败");
                    }
                }
                // curPos is reset because the cancel call above may have written to it.
                curPos = 0;
                // Passes 0 when I-frame-only playback is already on and 1 when it is off. A success
                // turns it off back to playing, or on with the status IFrameForward.
                int curType = ViewModel.PlayIFrame ? 0 : 1;
                var ec2 = _mediaService.PlayControl(PlayHandle, ViewModel.PlayMode, PlayControlCmd.PlayIFrame, out curPos, curType);
                if (ec2 == ErrorCodes.Success)
                {
                    ViewModel.PlayStatus = curType == 1 ? PlayStatus.IFrameForward : PlayStatus.Playing;
                    ViewModel.PlayIFrame = curType == 1;
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 播放单帧
        /// </summary>
        /// <param name="isForward"></param>
        /// <param name="isIFrame"></param>
        internal void OnPlayOneFrame(bool isForward, bool isIFrame)
        {
            try
            {
                if (ViewModel.PlayMode != PlayMode.PlayLocalFile) return;
                // Single-frame steps start only from normal playing or another single-frame state,
                // so stepping can repeat. Paused, fast, slow and I-frame states are refused.
                if (ViewModel.PlayStatus != PlayStatus.Playing &&
                    ViewModel.PlayStatus != PlayStatus.FrameForward &&
                    ViewModel.PlayStatus != PlayStatus.FrameBack)
                {
                    return;
                }
                int curPos = 0;
                // The extra object array hands both flags to the media service along with the
                // chosen forward or back command.
                var ec = _mediaService.PlayControl(PlayHandle, ViewModel.PlayMode, isForward ? PlayControlCmd.OneFrameForward : PlayControlCmd.OneFrameBack, out curPos, 0, new object[] { isForward, isIFrame });
                if (ec == ErrorCodes.Success)
                {
                    ViewModel.PlayStatus = isForward ? PlayStatus.FrameForward : PlayStatus.FrameBack;
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 关闭声音
        /// </summary>
        internal void CloseSound()
        {
            try
            {
                // Unlike OnSoundControl, this only ever turns sound off and does nothing when
                // Sounded is already false, so repeated calls are harmless. Exceptions are
                // swallowed without logging.
                switch (ViewModel.PlayMode)
                {
                    case PlayMode.None:
                        break;
                    case PlayMode.Live:
                        if (ViewModel.Sounded)
                        {
                            var ec = _mediaService.LiveSoundControl(_playHandle, false);
                            if (ec == ErrorCodes.Success)
                            {
                                ViewModel.Sounded = false;
                            }
                        }
                        break;
                    case PlayMode.PlaybackRemote:
                    case PlayMode.PlayLocalFile:
                        if (ViewModel.Sounded)
                        {
                            int curPos = -1;
                            var ec = _mediaService.PlayControl(_playHandle, ViewModel.PlayMode, PlayControlCmd.CloseSound, out curPos);
                            if (ec == ErrorCodes.Success)
                            {
                                ViewModel.Sounded = false;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// 录播放，视频定位
        /// </summary>
        /// <param name="dateTimeBegin"></param>
        /// <param name="seekTime"></param>
        internal void SeekVideo(DateTime dateTimeBegin, DateTime seekTime)
        {
            // Seeks only when the begin time is later than the seek time. The offset passed is the
            // whole seconds between the two, with fractions cut off by the int cast. For example,
            // begin 10:05:30 and seek 10:00:00 give 330. If seekTime is at or after dateTimeBegin,
            // nothing is sent.
            if (dateTimeBegin > seekTime)
            {
                int nSeekTime = (int)(dateTimeBegin - seekTime).TotalSeconds;
                _mediaService.PlayControl(PlayHandle, ViewModel.PlayMode, PlayControlCmd.Seek, out int curPos, nSeekTime, 0);
            }
        }
        private void UCVideoCell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Raised from the control's MouseDoubleClick; the owner decides what a double
                // click does.
                CellEvent?.Invoke(this, new CellEventArgs() { Cell = this, EventType = CellEventType.DoubleClick });
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        void UCVideoCell_PreviewDrop(object sender, DragEventArgs e)
        {
            try
            {
                Point p = e.GetPosition(this);
                // A drop at a point where hit testing finds no visual is ignored.
                HitTestResult hr = VisualTreeHelper.HitTest(this, p);
                if (hr == null)
                    return;
                // A cell dragged from imgVideo_PreviewMouseMove arrives as a DataObject holding a
                // UCVideoCell. Dropping it on a different cell of a known container swaps the two
                // cells' grid row, column and spans, their margins, and their order in
                // Container.Cells.
                UCVideoCell cellFrom = e.Data.GetData(typeof(UCVideoCell)) as UCVideoCell;
                if (cellFrom != null && cellFrom != this && Container != null)
                {
                    //交换数据
                    int fromRowIndex = cellFrom.RowIndex;
                    int fromColumnIndex = cellFrom.ColIndex;
                    int fromRowSpan = cellFrom.RowSpanEx;
                    int fromColumnSpan = cellFrom.ColSpanEx;
                    // The source's margin is copied here because the source takes this cell's
                    // margin before this cell receives the old one.
                    Thickness keep = cellFrom.Margin;
                    Grid.SetRow(cellFrom, RowIndex);
                    Grid.SetColumn(cellFrom, ColIndex);
                    Grid.SetRowSpan(cellFrom, RowSpanEx);
                    Grid.SetColumnSpan(cellFrom, ColSpanEx);
                    cellFrom.RowIndex = RowIndex;
                    cellFrom.ColIndex = ColIndex;
                    cellFrom.RowSpanEx = RowSpanEx;
                    cellFrom.ColSpanEx = ColSpanEx;
                    Grid.SetRow(this, fromRowIndex);
                    Grid.SetColumn(this, fromColumnIndex);
                    Grid.SetRowSpan(this, fromRowSpan);
                    Grid.SetColumnSpan(this, fromColumnSpan);
                    RowIndex = fromRowIndex;
                    ColIndex = fromColumnIndex;
                    RowSpanEx = fromRowSpan;
                    ColSpanEx = fromColumnSpan;
                    int fromIndex = Container.Cells.FindIndex(c => c == cellFrom);
                    int curIndex = Container.Cells.FindIndex(c => c == this);
                    //交换程序中的顺序
                    if (fromIndex < curIndex)
                    {
                        // Swaps by remove and insert. With fromIndex 1 and curIndex 4, removing
                        // index 4 and inserting this at 1 pushes cellFrom to 2. Removing index 2
                        // and inserting cellFrom at 4 then leaves this at 1 and cellFrom at 4.
                        Container.Cells.RemoveAt(curIndex);
                        Container.Cells.Insert(fromIndex, this);
                        Container.Cells.RemoveAt(fromIndex + 1);
                        Container.Cells.Insert(curIndex, cellFrom);
                    }
                    else if (fromIndex > curIndex)
                    {
                        // The mirror case: with fromIndex 4 and curIndex 1, the same four steps
                        // put cellFrom at 1 and this at 4.
                        Container.Cells.RemoveAt(fromIndex);
                        Container.Cells.Insert(curIndex, cellFrom);
                        Container.Cells.RemoveAt(curIndex + 1);
                        Container.Cells.Insert(fromIndex, this);
                    }
                    // Margins are swapped last, using the copy saved before the grid changes.
                    cellFrom.Margin = this.Margin;
                    this.Margin = keep;
                    return;
                }
                DeviceTree.TreeNode node = e.Data.GetData(typeof(DeviceTree.TreeNode)) as DeviceTree.TreeNode;
                if (node != null)
                {
                    // A camera node starts live view here on the channel at node.ChannelIndex of
                    // the device with the same ID, unless that channel reports VideoLost. Other
                    // node types are handed to TreeNodeDroped subscribers.
                    if (node.ModelTypes == WELTEVIA.Fenrolia.ModelTypes.Camera)
                    {
                        var dv = DataEntry.Instance.GetAll<Device>().FirstOrDefault((d) => d.ID == node.ID);
                        if (!dv.Channels[node.ChannelIndex].VideoLost)
                            StartLiveView(dv.Channels[node.ChannelIndex]);
                    }
                    else
                    {
                        TreeNodeDroped?.Invoke(this, node);
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        void UCVideoCell_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            try
            {

            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        void imgVideo_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // Starts a cell drag while the left button is held over a playing cell that has a
                // container. DoDragDrop blocks until the drop finishes. The DataObject carries
                // this cell so UCVideoCell_PreviewDrop can read it back by type.
                if (Container != null && e.LeftButton == MouseButtonState.Pressed && ViewModel.PlayMode != PlayMode.None)
                {
                    DataObject data = new DataObject(this);
                    DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 是否正在录像
        /// </summary>
        public bool IsRecording { get; set; } = false;
        /// <summary>
        /// 播放全局菜单实例
        /// </summary>
        void ShowCellContextMenu()
        {
            try
            {
                // The menu is built only once. Every opening afterwards collapses all items and
                // then shows the ones that fit the current play mode.
                if (_cellMenu == null)
                {
                    _cellMenu = new ContextMenu();
                    _menuiClose = new MenuItem()
                    {
                        Header = this.GetLangText("strClose"),
                        Command = ViewModel.StopPlayCommand
                    };
                    _menuiRecording = new MenuItem()
                    {
                        Header = this.GetLangText("strRecordingV"),
                        Command = ViewModel.PlayRecording
                    };
                    _menuiRecordingStop = new MenuItem()
                    {
                        Header = this.GetLangText("strRecordingStop"),
                        Command = ViewModel.PlayRecordingStop
                    };
                    _menuiCloseAll = new MenuItem()
                    {
                        Header = this.GetLangText("strCloseAll"),
                        Command = ViewModel.StopAllCommand
                    };
                    _menuiCloseDeviceAll = new MenuItem()
                    {
                        Header = this.GetLangText("strCloseDevice")
                    };
                    // Close-device has no command, so its Click goes directly to
                    // OnStopDeviceAllCommand.
                    _menuiCloseDeviceAll.Click += OnStopDeviceAllCommand;
                    _menuiMainStream = new MenuItem()
                    {
                        Header = this.GetLangText("strMainStream"),
                        Command = ViewModel.MainStreamCommand
                    };
                    _menuiSubStream = new MenuItem()
                    {
                        Header = this.GetLangText("strSubStream"),
                        Command = ViewModel.SubStreamCommand
                    };
                    _menuiTalk = new MenuItem()
                    {
                        Header = this.GetLangText("strTalk"),
                        Command = ViewModel.TalkCommand
                    };
                    _menuiListen = new MenuItem()
                    {
                        Header = this.GetLangText("strListen"),
                        Command = ViewModel.ListenCommand
                    };
                    _menuiSmoothFirst = new MenuItem()
                    {
                        Header = this.GetLangText("strSmoothFirst"),
                        Command = ViewModel.SmoothStreamCommand
                    };
                    _menuiRealFirst = new MenuItem()
                    {
                        Header = this.GetLangText("strQualityFirst"),
                        Command = ViewModel.RealStreamCommand
                    };
                    _cellMenu.Items.Add(_menuiClose);
                    _cellMenu.Items.Add(_menuiCloseAll);
                    _cellMenu.Items.Add(_menuiCloseDeviceAll);
                    _cellMenu.Items.Add(_menuiRecording);
                    _cellMenu.Items.Add(_menuiRecordingStop);
                    _cellMenu.Items.Add(_menuiMainStream);
                    _cellMenu.Items.Add(_menuiSubStream);
                    _cellMenu.Items.Add(_menuiTalk);
                    _cellMenu.Items.Add(_menuiListen);
                    _cellMenu.Items.Add(_menuiSmoothFirst);
                    _cellMenu.Items.Add(_menuiRealFirst);
                }
                foreach (FrameworkElement item in _cellMenu.Items)  //所有菜单都不可见
                {
                    item.Visibility = Visibility.Collapsed;
                }
                // Close all is always shown. Close is shown unless nothing is playing.
                _menuiCloseAll.Visibility = Visibility.Visible;
                _menuiClose.Visibility = Visibility.Visible;
                switch (ViewModel.PlayMode)
                {
                    case PlayMode.None:        //未播
                        _menuiClose.Visibility = Visibility.Collapsed;
                        break;
                    // Live shows every item. It marks the current choices with the App.Hightlight
                    // brush: recording when IsRecording is set, plus the active stream type and
                    // stream mode, while the others are black.
                    case PlayMode.Live:         //实时
                        _menuiClose.Visibility = Visibility.Visible;
                        _menuiRecording.Visibility = Visibility.Visible;
                        _menuiRecordingStop.Visibility = Visibility.Visible;
                        _menuiMainStream.Visibility = Visibility.Visible;
                        _menuiSubStream.Visibility = Visibility.Visible;
                        _menuiCloseDeviceAll.Visibility = Visibility.Visible;
                        _menuiTalk.Visibility = Visibility.Visible;
                        _menuiListen.Visibility = Visibility.Visible;
                        _menuiSmoothFirst.Visibility = Visibility.Visible;
                        _menuiRealFirst.Visibility = Visibility.Visible;

                        if (IsRecording)
                        {
                            _menuiRecording.Foreground = Brushes.Black;
                            _menuiRecording.Foreground = Application.Current.Resources["App.Hightlight"] as Brush;
                        }
                        else
                        {
                            _menuiRecording.Foreground = Brushes.Black;
                        }

                        // _streamType holds the type last applied by StartLiveView, so the
                        // highlight follows the running stream.
                        if (_streamType == BitStreamTypes.Main)
                        {
                            _menuiMainStream.Foreground = Application.Current.Resources["App.Hightlight"] as Brush;
                            _menuiSubStream.Foreground = Brushes.Black;
                        }
                        else
                        {
                            _menuiMainStream.Foreground = Brushes.Black;
                            _menuiSubStream.Foreground = Application.Current.Resources["App.Hightlight"] as Brush;
                        }

                        if (_streamMode == VideoStreamMode.Smooth)
                        {
                            _menuiSmoothFirst.Foreground = Application.Current.Resources["App.Hightlight"] as Brush;
                            _menuiRealFirst.Foreground = Brushes.Black;
                        }
                        else
                        {
                            _menuiSmoothFirst.Foreground = Brushes.Black;
                            _menuiRealFirst.Foreground = Application.Current.Resources["App.Hightlight"] as Brush;
                        }

                        break;
                    // Remote playback adds only the two recording items to close and close all.
                    case PlayMode.PlaybackRemote:     //录像
                        _menuiRecording.Visibility = Visibility.Visible;
                        _menuiRecordingStop.Visibility = Visibility.Visible;
                        if (IsRecording)
                        {
                            _menuiRecording.Foreground = Brushes.Black;
                            _menuiRecording.Foreground = Application.Current.Resources["App.Hightlight"] as Brush;
                        }
                        else
                        {
                            _menuiRecording.Foreground = Brushes.Black;
                        }
                        break;
                    // Local files keep just close and close all.
                    case PlayMode.PlayLocalFile: //录像文件
                        break;
                    default:
                        break;
                }
                _cellMenu.IsOpen = true;
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        void UCVideoCell_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Fill never depends on size, since its margin is always zero, so only the fixed
            // ratios are recomputed.
            if (_aspectRatio != AspectRatios.Fill)
            {
                UpdateVideoWHR();
            }
        }

        private void gridRoot_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Any button press raises MouseDown through CellEvent. A left double press also
                // sets _isDblClick.
                if (e.ClickCount == 2 && e.ChangedButton == MouseButton.Left)
                {
                    _isDblClick = true;
                }
                if (CellEvent != null)
                    CellEvent.Invoke(this, new CellEventArgs() { Cell = this, EventType = CellEventType.MouseDown });
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        private void gridRoot_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Releasing the right button opens this cell's context menu.
                if (e.ChangedButton == MouseButton.Right)
                {
                    ShowCellContextMenu();
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        private void txbStateTip_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // When the tip's Tag holds text starting with http, the text is passed to
                // Process.Start, which opens it with the system's default handler. UpdateStateTip
                // clears Tag each time it runs.
                if (txbStateTip.Tag != null)
                {
                    string url = txbStateTip.Tag.ToString();
                    if (url.StartsWith("http"))
                    {
                        System.Diagnostics.Process.Start(url);
                    }
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        private void InitVideoRender(FrameInfo info)
        {
        }


        private void MediaService_VideoDecoding(int playHD, FrameInfo frameInfo, IntPtr data, int len)
        {

        }

        private void UpdateVideoWHR()
        {
            try
            {
                // Letterboxes videoHost inside the cell using margins. When the cell is wider than
                // the target ratio, equal left and right margins are added; otherwise equal top
                // and bottom margins are added.
                switch (_aspectRatio)
                {
                    case AspectRatios.Fill:
                        videoHost.Margin = new Thickness();
                        break;
                    case AspectRatios.WH43:
                        if (ActualWidth / ActualHeight >= 4.00d / 3)
                        {
                            // Example: a 400 by 200 cell at 4:3. 2 is at least 1.333, so off =
                            // (400 - 266.67) / 2, about 66.67 on each side, leaving 266.67 by 200.
                            double off = (ActualWidth - ActualHeight * 4d / 3) / 2;
                            videoHost.Margin = new Thickness(off, 0, off, 0);
                        }
                        else
                        {
                            double off = (ActualHeight - ActualWidth * 3d / 4) / 2;
                            videoHost.Margin = new Thickness(0, off, 0, off);
                        }
                        break;
                    case AspectRatios.WH169:
                        if (ActualWidth / ActualHeight >= 16.00d / 9)
                        {
                            double off = (ActualWidth - ActualHeight * 16d / 9) / 2;
                            videoHost.Margin = new Thickness(off, 0, off, 0);
                        }
                        else
                        {
                            // Example: a 300 by 300 cell at 16:9. 1 is below 1.778, so off = (300
                            // - 168.75) / 2 = 65.625 above and below, leaving 300 by 168.75.
                            double off = (ActualHeight - ActualWidth * 9d / 16.00) / 2;
                            videoHost.Margin = new Thickness(0, off, 0, off);
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 更新提示
        /// </summary>
        /// <param name="tip"></param>
        public void UpdateStateTip(string tip)
        {
            // Runs through AppDispatcher.Invoke, so the tip is set before the method returns.
            // Cursor, tooltip and Tag are reset at the same time, so no earlier clickable link is
            // left behind.
            VSBase.AppDispatcher.Invoke((tip1) =>
            {
                txbStateTip.Cursor = Cursors.Arrow;
                txbStateTip.ToolTip = null;
                txbStateTip.Tag = null;
                ViewModel.StateTip = tip1;
            }, tip);
        }
        /// <summary>
        /// 更新提示
        /// </summary>
        void UpdateTimerTip(string tip)
        {
            try
            {
                // BeginInvoke queues the update without blocking the caller. The timestamp set
                // here is what the tip timer compares against, so each new tip restarts the
                // display period.
                VSBase.AppDispatcher.BeginInvoke(() =>
                {
                    ViewModel.TimerTip = tip;
                    _tipShowTime = DateTime.Now;
                    StartTimerForTip();
                });
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        #region 播放进度条
        Timer _timerPlaybackProgress;
        DateTime _playbackBegin, _playbackEnd;
        /// <summary>
        /// 开启进度条进度定时器
        /// </summary>
        void StartPlaybackProgressTimer()
        {
            try
            {
                // Created once and afterwards only enabled or disabled. The one-second Elapsed
                // handler runs on a pool thread, because the System.Timers.Timer has no
                // synchronizing object. It therefore reads PlayMode through the dispatcher before
                // using it.
                if (_timerPlaybackProgress == null)
                {
                    _timerPlaybackProgress = new Timer();
                    _timerPlaybackProgress.Interval = 1000;
                    _timerPlaybackProgress.AutoReset = true;
                    _timerPlaybackProgress.Elapsed += (a, e) =>
                    {
                        PlayMode playMode = PlayMode.None;
                        VSBase.AppDispatcher.Invoke(() =>
                        {
                            playMode = ViewModel.PlayMode;
                        });
                        if (playMode == PlayMode.PlaybackRemote || playMode == PlayMode.PlayLocalFile)
                        {
                            int curPos = 0;
                            // GetTimePlayed yields a count that is added as seconds to the
                            // record's Begin to give the shown position. For example, Begin
                            // 08:00:00 and 125 give 08:02:05.
                            _mediaService.PlayControl(PlayHandle, playMode, PlayControlCmd.GetTimePlayed, out curPos);
                            DateTime curTime = this.RecordInfoLastPlay.Begin.AddSeconds(curPos);
                            PlaybackProgressEvent?.Invoke(this, curTime, 0);
                        }
                        else
                        {
                            // Once the cell leaves recorded playback, the timer disables itself
                            // from its own tick.
                            StopPlaybackProgressTimer();
                        }
                    };
                }
                _timerPlaybackProgress.Enabled = true;
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        void StopPlaybackProgressTimer()
        {
            try
            {
                // Disabling keeps the timer object for the next start. Calling this before the
                // timer exists does nothing.
                if (_timerPlaybackProgress != null)
                {
                    _timerPlaybackProgress.Enabled = false;
                }

            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        #endregion
        #region 提示信息
        /// <summary>
        /// 提示显示时间
        /// </summary>
        DateTime _tipShowTime;
        /// <summary>
        /// 启动提示定时器
        /// </summary>
        Timer _timerForTip;
        /// <summary>
        /// 开启提示定时器
        /// </summary>
        void StartTimerForTip()
        {
            try
            {
                // Polls once a second and clears TimerTip once at least _tipDurationSeconds (3)
                // have passed since _tipShowTime. Depending on how the ticks fall, a tip stays up
                // for about three to four seconds.
                if (_timerForTip == null)
                {
                    _timerForTip = new Timer();
                    _timerForTip.Interval = 1000;
                    _timerForTip.Elapsed += (a, e) =>
                    {
                        if ((DateTime.Now - _tipShowTime).TotalSeconds >= _tipDurationSeconds)
                        {
                            // The clear and the stop run through BeginInvoke because the tick
                            // arrives on a pool thread.
                            VSBase.AppDispatcher.BeginInvoke(() =>
                            {
                                ViewModel.TimerTip = null;
                                StopTimerForTip();
                            });
                        }
                    };
                }
                // An already running timer is left alone; a new tip only moves _tipShowTime
                // forward.
                if (!_timerForTip.Enabled)
                {
                    _timerForTip.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        void StopTimerForTip()
        {
            try
            {
                if (_timerForTip != null)
                {
                    _timerForTip.Enabled = false;
                }

            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        #endregion
        #region 网速统计定时器
        Timer _timerForNetRate;


        void StartTimerForNetRate()
        {
            try
            {
                // Once a second, while a handle is set, the media service is asked for this
                // handle's flow rate. The number is shown with a kps suffix in live mode and
                // cleared in any other mode.
                if (_timerForNetRate == null)
                {
                    _timerForNetRate = new Timer();
                    _timerForNetRate.Interval = 1000;
                    _timerForNetRate.Elapsed += (a, e) =>
                    {
                        int rate = 0;
                        // A negative handle means nothing is playing, so the tick returns without
                        // touching the view model.
                        if (PlayHandle < 0) return;
                        _mediaService.GetVideoFlowRate(out rate, PlayHandle);
                        VSBase.AppDispatcher.Invoke(() =>
                        {
                            if (ViewModel.PlayMode == PlayMode.Live)
                            {
                                ViewModel.VideoFlowRate = rate.ToString() + "kps";
                            }
                            else
                            {
                                ViewModel.VideoFlowRate = null;
                            }
                        });
                    };
                }
                if (!_timerForNetRate.Enabled)
                {
                    _timerForNetRate.Enabled = true;
                }

            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        void StopTimerForNetRate()
        {
            try
            {
                // Stops the polling, then clears the rate text synchronously on the UI thread.
                if (_timerForNetRate != null)
                {
                    _timerForNetRate.Enabled = false;
                }
                VSBase.AppDispatcher.Invoke(() =>
                {
                    ViewModel.VideoFlowRate = null;
                });
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        #endregion
        /// <summary>
        /// 播放直播边录边播
        /// </summary>
        /// <param name="camera">设备</param>
        /// <param name="path">文件路径</param>
        /// <param name="isEnable">是否启用</param>
        public void RecordWhileBroadcasting(VideoChannel camera, string path, bool isEnable = true)
        {
            // The recording-path tip is shown only when starting. The media service receives the
            // play handle as a string. Only a start sets IsRecording here; callers that stop
            // recording clear the flag themselves.
            if (isEnable) MessageTip.ShowTipCenter(this.GetLangText("strRecordingPath") + " : " + path);
            _mediaService.RecordWhileBroadcasting(camera, _playHandle.ToString(), path, isEnable);
            if (isEnable)
            {
                IsRecording = true;
            }
        }
        /// <summary>
        /// 启动实时视频播放
        /// </summary>
        /// <param name="camera">通道</param>
        /// <param name="streamType">码流类型</param>
        /// <param name="streamMode">流类型</param>
        /// <returns></returns>
        public void StartLiveView(VideoChannel camera, BitStreamTypes streamType = BitStreamTypes.None, VideoStreamMode streamMode = VideoStreamMode.None)
        {
            try
            {
                // When videoHost has no native window handle yet, a background task polls the
                // handle through the dispatcher every 100 ms until it is non-zero. It then calls
                // StartLiveView again on the UI thread with the same camera and stream type and a
                // stream mode of None. The current call does not return here and carries on below.
                if (videoHost.Handle == IntPtr.Zero)
                {
                    Task.Factory.StartNew((e) =>
                    {
                        var handle = VSBase.AppDispatcher.Invoke<object, IntPtr>((obj) =>
                        {
                            return videoHost.Handle;
                        }, null);
                        while (handle == IntPtr.Zero)
                        {
                            Thread.Sleep(100);
                            handle = VSBase.AppDispatcher.Invoke<object, IntPtr>((obj) =>
                            {
                                return videoHost.Handle;
                            }, null);
                        }
                        VSBase.AppDispatcher.Invoke(() =>
                        {
                            StartLiveView((e as object[])[0] as VideoChannel, (BitStreamTypes)(e as object[])[1], VideoStreamMode.None);
                        });
                    }, new object[] { camera, streamType });
                }
                // Any session already running on this cell is stopped first, so a cell plays one
                // stream at a time.
                StopPlay();
                // A missing camera or DVR, or an offline device, shows a timed tip and leaves the
                // cell stopped.
                if (camera == null || camera.DVR == null)
                {
                    UpdateTimerTip(Localization.GetLanguageText("msgParamsInvalid"));
                    return;
                }
                if (camera.DVR.State == Fenrolia.DeviceStates.Offline)
                {
                    UpdateTimerTip(this.GetLangText("msgDeviceOffline"));
                    return;
                }
                // Stream type precedence: an explicit argument wins; otherwise the current
                // _streamType is kept; if that is None, the configured default is used; if that is
                // still None, Sub is used. For example, a call with None while _streamType is Main
                // keeps Main.
                if (streamType == BitStreamTypes.None)
                {
                    if (_streamType == BitStreamTypes.None)
                    {
                        _streamType = LocalParamManager.Config.Video.DefaultStreamType;
                        if (_streamType == BitStreamTypes.None)
                        {
                            _streamType = BitStreamTypes.Sub;
                        }
                    }
                }
                else
                {
                    _streamType = streamType;
                }
                // Stream mode follows the same order and ends with Smooth as the last fallback.
                if (streamMode == VideoStreamMode.None)
                {
                    if (_streamMode == VideoStreamMode.None)
                    {
                        _streamMode = LocalParamManager.Config.Video.DefaultStreamMode;
                        if (_streamMode == VideoStreamMode.None)
                        {
                            _streamMode = VideoStreamMode.Smooth;
                        }
                    }
                }
                else
                {
                    _streamMode = streamMode;
                }

                // StartLiveVideo writes the new handle straight into _playHandle, which the timers
                // and the later stop calls then use.
                var ec = _mediaService.StartLiveVideo(out _playHandle, camera, videoHost.Handle, _streamMode, _streamType);
                if (ec == ErrorCodes.Success)
                {
                    camera.IsPlaying = true;
                    ViewModel.VideoChannel = camera;
                    ViewModel.PlayTitle = string.Format("{0} - {1}", camera.DVR.Name, camera.Name);
                    // When the view model reports this change, ViewModel_PropertyChanged detaches
                    // the recorded-playback progress handler.
                    ViewModel.PlayMode = PlayMode.Live;
                    UpdateStateTip(Localization.GetLanguageText("msgBuffering"));
                    // The initial rate text uses KB/s, while the rate timer later writes its
                    // values with a kps suffix.
                    ViewModel.VideoFlowRate = "0KB/s";
                    StartTimerForNetRate();

                    // Publishing ChannelPlay with IsPlay true announces the channel. StopPlay
                    // publishes the matching IsPlay false.
                    WELTEVIA.Infrastructure.Runtime.EventAggregator.GetEvent<ChannelPlay>().Publish(new ChannelPlayEventArg()
                    {
                        IsPlay = true,
                        VideoChannel = camera
                    });
                }
                else
                {
                    UpdateTimerTip(Localization.GetLanguageText("msgOpenFaild"));
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        private void btnIcon_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Exceptions thrown by CellIconClick handlers are swallowed without logging.
                this.CellIconClick?.Invoke(this);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 回放录像文件
        /// </summary>
        /// <param name="recordInfo">录像文件信息</param>
        /// <param name="dateTimeBegin">开始时间</param>
        /// <returns></returns>
        public async Task<bool> PlayRecordInfo(RecordInfo recordInfo, DateTime dateTimeBegin, DateTime? seekTime = null)
        {
            // A null record shows a timed tip and returns false.
            if (recordInfo == null)
            {
                UpdateTimerTip(Localization.GetLanguageText("msgParamsInvalid"));
                return false;
            }
            //播放本地录像文件
            if (recordInfo.Location == ResourceLocation.Local)
            {
                try
                {
                    // For local files the current session is stopped and the record remembered
                    // before awaiting the file player. Its result pairs an error code with the new
                    // handle. A handle of -1 or less counts as failure even when the code is
                    // Success.
                    StopPlay();
                    RecordInfoLastPlay = recordInfo;
                    var result = await _mediaService.PlayLocalFileAsync(recordInfo, dateTimeBegin, videoHost.Handle);
                    var ec = result.Item1;
                    int curPos = result.Item2;
                    if (ec == ErrorCodes.Success && curPos > -1)
                    {
                        _playbackBegin = dateTimeBegin;
                        ViewModel.PlayMode = PlayMode.PlayLocalFile;
                        // The handle comes from Item2, so PlayHandle checks and stop calls target
                        // this file session.
                        _playHandle = curPos;
                        ViewModel.PlayStatus = PlayStatus.Playing;
                    }
                    else
                    {
                        // The tip includes the error code's name in brackets. This branch still
                        // returns true.
                        UpdateTimerTip(this.GetLangText("msgPlayFaild") + "[" + ec.ToString() + "]");
                    }
                }
                catch (Exception e)
                {
                    VSBase.Log.Logger.Exp(e);
                }
            }
            //服务器录像文件
            else
            {
                try
                {
                    // For server records, the record is stored before StopPlay. The device and
                    // channel lookup runs through the dispatcher and indexes Channels by
                    // recordInfo.ChannelNum directly. The title shows ChannelNum plus one, so
                    // ChannelNum 0 is displayed as CH1.
                    RecordInfoLastPlay = recordInfo;
                    StopPlay();
                    Device dvr = null;
                    VSBase.AppDispatcher.Invoke(() =>
                    {
                        dvr = DataEntry.Instance.GetModel<Device>(d => d.DeviceNo == recordInfo.DeviceNo);
                        ViewModel.DVR = dvr;
                        if (dvr != null)
                        {
                            ViewModel.VideoChannel = dvr.Channels[recordInfo.ChannelNum];
                        }
                    });
                    // Playback runs from dateTimeBegin to recordInfo.LastEnd, and the handle is
                    // written straight into _playHandle.
                    ErrorCodes ec = _mediaService.StartPlaybackByFile(out _playHandle, recordInfo, dateTimeBegin, recordInfo.LastEnd, videoHost.Handle);
                    VSBase.AppDispatcher.Invoke(() =>
                    {
                        // Both outcomes are applied on the UI thread. On success VideoDecoding is
                        // attached and PlayMode becomes PlaybackRemote. When the view model
                        // reports that change, ViewModel_PropertyChanged attaches
                        // RPlaybackCellEvent.
                        if (ec == ErrorCodes.Success)
                        {
                            _playbackBegin = dateTimeBegin;
                            _playbackEnd = recordInfo.End;
                            if (dvr != null)
                            {
                                ViewModel.PlayTitle = string.Format("{0} - {1}", dvr.Name, "CH" + (recordInfo.ChannelNum + 1).ToString());
                            }
                            ViewModel.PlayStatus = PlayStatus.Playing;
                            _mediaService.VideoDecoding += MediaService_VideoDecoding;
                            ViewModel.PlayMode = PlayMode.PlaybackRemote;
                            UpdateStateTip(Localization.GetLanguageText("msgBuffering"));
                        }
                        else
                        {
                            UpdateTimerTip(Localization.GetLanguageText("msgPlayFaild"));
                        }
                    });
                }
                catch (Exception e)
                {
                    VSBase.Log.Logger.Exp(e);
                    // Only an exception in the server branch returns false. A failed error code
                    // still ends with true after its tip.
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 通过SDK回放录像
        /// </summary>
        /// <param name="chs">通道</param>
        /// <param name="deviceNo">设备编号</param>
        /// <param name="seekTime">开始时间</param>
        /// <param name="intPtrs">播放窗口句柄</param>
        /// <returns></returns>
        public async Task<int> PlayRecordSync(string chs, string deviceNo, DateTime seekTime, IntPtr[] intPtrs)
        {
            // A null channel string, like an exception below, returns -1.
            if (chs == null)
            {
                UpdateTimerTip(Localization.GetLanguageText("msgParamsInvalid"));
                return -1;
            }
            try
            {
                // Plays a ten-minute window starting at seekTime into the given window handles.
                // The handle written by the call is returned without checking its error code. The
                // method awaits nothing, so it completes synchronously.
                _mediaService.StartPlaybackByFile(out _playHandle, chs, deviceNo, seekTime, seekTime.AddMinutes(10), intPtrs, true);
                PlayHandle = _playHandle;
                return PlayHandle;
            }
            catch (Exception e)
            {
                VSBase.Log.Logger.Exp(e);
                return -1;
            }
        }
        #region 播放控制
        public bool StopPlay()
        {
            // Always returns true. The state tip and IsRecording are reset before anything else,
            // even when nothing is playing.
            UpdateStateTip(null);
            IsRecording = false;
            // With no handle or no mode, the view is simply reset to idle.
            if (_playHandle < 0 || ViewModel.PlayMode == PlayMode.None)
            {
                ViewModel.PlayMode = PlayMode.None;
                ViewModel.PlayTitle = "";
                return true;
            }
            try
            {
                // A live stop keeps its title here, while the other modes clear it at once.
                if (ViewModel.PlayMode != PlayMode.Live)
                    ViewModel.PlayTitle = "";
                ViewModel.PlayStatus = PlayStatus.Stop;
                ViewModel.Sounded = false;
                switch (ViewModel.PlayMode)
                {
                    case PlayMode.Live:
                        // Live stop: the rate timer stops first, then the media service stops the
                        // stream. When the configuration records while broadcasting, the recording
                        // is ended with an empty path. Cleanup happens only on Success; on failure
                        // the mode and handle stay, so a later StopPlay sends the stop again.
                        StopTimerForNetRate();
                        var ec = _mediaService.StopPlay(_playHandle, PlayMode.Live);
                        if (LocalParamManager.Config.Video.RecordWhileBroadcasting)
                            RecordWhileBroadcasting(ViewModel.VideoChannel, "", false);
                        if (ec == ErrorCodes.Success)
                        {
                            if (ViewModel.VideoChannel != null)
                                ViewModel.VideoChannel.IsPlaying = false;
                            _mediaService.VideoDecoding -= MediaService_VideoDecoding;
                            ViewModel.PlayMode = PlayMode.None;
                            _playHandle = -1;
                            UpdateStateTip(null);
                            CellEvent?.Invoke(this, new CellEventArgs() { Cell = this, EventType = CellEventType.PlayStoped });

                            // Publishes ChannelPlay with IsPlay false for the channel, matching
                            // the publish in StartLiveView.
                            WELTEVIA.Infrastructure.Runtime.EventAggregator.GetEvent<ChannelPlay>().Publish(new ChannelPlayEventArg()
                            {
                                IsPlay = false,
                                VideoChannel = ViewModel.VideoChannel
                            });
                        }
                        break;
                    case PlayMode.PlaybackRemote:
                        // Remote playback: the progress timer stops and PlayMode becomes None
                        // before the stop call, so the cell leaves playback mode even if the call
                        // fails. Resetting the handle, rate, progress and title happens only on
                        // Success.
                        StopPlaybackProgressTimer();
                        ViewModel.PlayStatus = PlayStatus.Stop;
                        ViewModel.PlayMode = PlayMode.None;
                        var ec2 = _mediaService.StopPlay(_playHandle, PlayMode.PlaybackRemote);
                        if (ec2 == ErrorCodes.Success)
                        {
                            ViewModel.PlayStatus = PlayStatus.Stop;
                            PlayRate = 0;
                            ViewModel.Progress = 0;
                            if (ViewModel.VideoChannel != null)
                                ViewModel.VideoChannel.IsPlaying = false;
                            _mediaService.VideoDecoding -= MediaService_VideoDecoding;
                            ViewModel.PlayMode = PlayMode.None;
                            _playHandle = -1;
                            PlayRate = 0;
                            ViewModel.PlayTitle = "";
                            UpdateStateTip(null);
                            CellEvent?.Invoke(this, new CellEventArgs() { Cell = this, EventType = CellEventType.PlayStoped });
                        }
                        break;
                    case PlayMode.PlayLocalFile:
                        // Local file: the stop result is not checked, and the state is reset
                        // whenever the handle is non-negative.
                        if (PlayHandle >= 0)
                        {
                            _mediaService.StopPlay(PlayHandle, PlayMode.PlayLocalFile);
                            ViewModel.PlayMode = PlayMode.None;
                            ViewModel.Progress = 0;
                            ViewModel.PlayStatus = PlayStatus.Stop;
                            _playHandle = -1;
                            PlayRate = 0;
                            UpdateStateTip(null);
                            CellEvent?.Invoke(this, new CellEventArgs() { Cell = this, EventType = CellEventType.PlayStoped });
                        }
                        break;
                    default:
                        break;
                }
                return true;
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
            finally
            {
                // The finally clears the rate text on every path past the early-return check,
                // including exceptions.
                ViewModel.VideoFlowRate = null;
            }
            return true;
        }

        public void SetStreamMode(VideoStreamMode mode)
        {
            try
            {
                // Only a running live view can change mode. The call restarts StartLiveView with
                // the current stream type and the new mode, which stops and reopens the stream
                // even when the mode is unchanged.
                if (ViewModel.PlayMode != PlayMode.Live || ViewModel.VideoChannel == null)
                    return;
                StartLiveView(ViewModel.VideoChannel, _streamType, mode);
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 设置码流类型-主码流\子码流等
        /// </summary>
        public void SetStreamType(BitStreamTypes streamType)
        {
            try
            {
                // None is ignored, and so is the type already in use, so choosing the same type
                // causes no restart.
                if (streamType == BitStreamTypes.None)
                    return;
                if (ViewModel.PlayMode != PlayMode.Live || ViewModel.VideoChannel == null || streamType == _streamType)
                    return;
                // Restarts live view with the new type and the current mode; StartLiveView then
                // stores the type in _streamType.
                StartLiveView(ViewModel.VideoChannel, streamType, _streamMode);
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        #endregion 播放控制
        #endregion Private Method / Event Handle
    }

}
