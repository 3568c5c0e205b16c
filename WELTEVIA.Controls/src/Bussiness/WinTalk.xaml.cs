/*
 * Runs a topmost window that shows and toggles a talk session held by a shared IAudioService taken
 * from the service locator. The constructor wires Loaded before it resolves the service, which
 * works because Loaded fires only after construction. Loaded writes the description and starts the
 * wave animation if the service is already in Talk mode. The AudioModeChanged handler keeps the
 * description, Running and the animation in step as the mode moves between Talk and Listen, while
 * the talk button flips the mode itself. Minimizing sets _isMinToTitle and closes the window, and
 * Closing reads that flag to choose between Stop and MinToBackground.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using VSBase;
using System.ComponentModel;
using WELTEVIA.Infrastructure.Services;
using Microsoft.Practices.ServiceLocation;
using WELTEVIA.Infrastructure;
using WELTEVIA.Model;
using Log = VSBase.Log;

namespace WELTEVIA.Controls.Bussiness
{
    /// <summary>
    /// WinTalk.xaml 的交互逻辑
    /// </summary>
    public partial class WinTalk : Base.WindowEx
    {
        /// <summary>
        /// Resolved once in the constructor and may stay null; Loaded and the talk button check for
        /// that before use.
        /// </summary>
        IAudioService _audioService = null;
        /// <summary>
        /// Set only by a minimize in WinTalk_StateChanged; tells WinTalk_Closing that the close
        /// came from minimizing rather than from any other close.
        /// </summary>
        private bool _isMinToTitle = false;

        public WinTalk()
        {
            InitializeComponent();
            this.Topmost = true;
            this.ViewModel = new WinTalkViewModel();

            this.Loaded += (a, c) =>
            {
                // Without a service the window shows a fixed message and leaves Running at its
                // default false.
                if (this._audioService == null)
                {
                    this.ViewModel.Description = "未找到语音服务";
                    return;
                }

                //对讲状态
                if (_audioService.Mode == AudioMode.Talk)
                {
                    // Template parts are found by name with this window as the templated parent,
                    // so these names must match the windowControlTemplateBase resource; the title
                    // text is copied in and the template's minimize button is hidden.
                    System.Windows.Controls.ControlTemplate ct = (System.Windows.Controls.ControlTemplate)Application.Current.Resources["windowControlTemplateBase"];
                    System.Windows.Controls.TextBlock tb = ct.FindName("TitleContent", this) as System.Windows.Controls.TextBlock;
                    tb.Text = this.Title;
                    System.Windows.Controls.Grid title = ct.FindName("Title", this) as System.Windows.Controls.Grid;
                    Base.ButtonEx btnMin = ct.FindName("btnMin", this) as Base.ButtonEx;
                    btnMin.Visibility = Visibility.Collapsed;

                    // A device takes precedence over a channel, and a channel is shown as the DVR
                    // name followed by the channel name in brackets, so DVR 'Gate' with channel
                    // 'Cam1' fills the msgTalkingWith placeholder with 'Gate(Cam1)'. With neither
                    // set, Running is left unchanged.
                    if (_audioService.Device != null)
                    {
                        this.ViewModel.Description = string.Format(this.GetLangText("msgTalkingWith"), this._audioService.Device.Name);
                        this.ViewModel.Running = true;
                    }
                    else if (this._audioService.Channel != null)
                    {
                        this.ViewModel.Description = string.Format(this.GetLangText("msgTalkingWith"), this._audioService.Channel.DVR.Name + "(" + this._audioService.Channel.Name + ")");
                        this.ViewModel.Running = true;
                    }

                    Storyboard wavestoryboard = this.Resources["StoryboardWave"] as Storyboard;
                    wavestoryboard?.Begin();
                }
                else
                {
                    // Any other mode, Listen included, gets only a fixed message here; later
                    // changes come through AudioModeChanged.
                    this.ViewModel.Description = "语音服务的当前状态不是对讲。";
                }
            };

            this.Closing += WinTalk_Closing;
            this.StateChanged += WinTalk_StateChanged;

            this._audioService = ServiceLocator.Current.GetInstance<IAudioService>();
            if (this._audioService != null)
            {
                // AudioModeChanged may be raised off the UI thread, so every update is marshalled
                // through AppDispatcher. The shared service outlives the window, so the handler is
                // removed when the window has closed.
                Action<AudioMode> onAudioModeChanged = (a) =>
                {
                    AppDispatcher.BeginInvoke(() =>
                    {
                        // The mode argument is ignored and the service is read again when the
                        // queued action runs, so the view follows the latest mode rather than the
                        // one that raised the event.
                        if (this._audioService.Mode == AudioMode.Talk)
                        {
                            //设备对讲
                            if (this._audioService.Device != null)
                            {
                                this.ViewModel.Description = string.Format(this.GetLangText("msgTalkingWith"), this._audioService.Device.Name);
                                this.ViewModel.Running = true;
                            }
                            //通道对讲
                            else if (this._audioService.Channel != null)
                            {
                                this.ViewModel.Description = string.Format(this.GetLangText("msgTalkingWith"), this._audioService.Channel.DVR.Name + "(" + this._audioService.Channel.Name + ")");
                                this.ViewModel.Running = true;
                            }

                            Storyboard wavestoryboard = this.Resources["StoryboardWave"] as Storyboard;
                            wavestoryboard?.Begin();
                        }
                        else if (this._audioService.Mode == AudioMode.Listen)
                        {
                            
                            // Listen uses the same device-over-channel choice to invite a click to
                            // talk. Running goes false and the animation stops even when neither
                            // is set, and in that case the old description stays. Modes other than
                            // Talk and Listen change nothing.
                            if (this._audioService.Device != null)
                            {
                                this.ViewModel.Description = string.Format(this.GetLangText("msgClickToTalkingWith"), this._audioService.Device.Name);
                            }
                            else if (this._audioService.Channel != null)
                            {
                                this.ViewModel.Description = string.Format(this.GetLangText("msgClickToTalkingWith"), this._audioService.Channel.DVR.Name + "(" + this._audioService.Channel.Name + ")");
                            }
                            this.ViewModel.Running = false;
                            Storyboard wavestoryboard = this.Resources["StoryboardWave"] as Storyboard;
                            wavestoryboard?.Stop();
                        }
                    });
                };
                this._audioService.AudioModeChanged += onAudioModeChanged;
                this.Closed += (s, e) => this._audioService.AudioModeChanged -= onAudioModeChanged;
            }
        }

        /// <summary>
        /// Exceptions are logged and e.Cancel is never set, so the close always goes ahead. A
        /// normal close stops the session only in Talk mode, and a close caused by minimizing calls
        /// MinToBackground instead.
        /// </summary>
        private void WinTalk_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                if (_isMinToTitle == false)
                {
                    if (this._audioService != null && this._audioService.Mode == AudioMode.Talk)
                    {
                        this._audioService.Stop();
                    }
                }
                else
                {
                    //关闭前做的一些事情
                    _audioService.MinToBackground();
                }                
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Minimizing becomes a close. The flag must be set before Close because WinTalk_Closing
        /// runs inside Close and reads it to take the background branch.
        /// </summary>
        private void WinTalk_StateChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.WindowState == WindowState.Minimized)
                {
                    //最小化到任务区
                    this._isMinToTitle = true;
                    Storyboard storyboard = this.Resources["StoryboardWave"] as Storyboard;
                    storyboard?.Stop();
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        private WinTalkViewModel ViewModel
        {
            get { return this.DataContext as WinTalkViewModel; }
            set { this.DataContext = value; }
        }

        /// <summary>
        /// Toggles the session based on the service's own mode. Stopping resets the view whatever
        /// Stop returns. Starting calls Talk with the service's current device and channel, so it
        /// resumes toward the last target. The view is updated here directly, not through
        /// AudioModeChanged.
        /// </summary>
        private void btnTalk_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                if (this._audioService != null)
                {
                    if (this._audioService.Mode == AudioMode.Talk)
                    {
                        bool succeeded = this._audioService.Stop();
                        //停止对讲渲染动画
                        this.ViewModel.Running = false;
                        Storyboard storyboard = this.Resources["StoryboardWave"] as Storyboard;
                        storyboard?.Stop();
                    }
                    else
                    {
                        this._audioService.Talk(this._audioService.Device, this._audioService.Channel, false);
                        //开启对讲渲染动画
                        this.ViewModel.Running = true;
                        Storyboard storyboard = this.Resources["StoryboardWave"] as Storyboard;
                        storyboard?.Begin();
                    }

                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
    }
}
