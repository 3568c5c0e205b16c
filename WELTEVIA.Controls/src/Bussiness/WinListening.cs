/*
 * Code-behind for a voice listening window that mirrors the state of the shared IAudioService in
 * its view model and wave animation. The service is resolved from the ServiceLocator at the end of
 * the constructor, after the Loaded, Closing and StateChanged handlers are attached. Both the
 * Loaded handler and the AudioModeChanged handler describe the target from the service's Device
 * or, failing that, its Channel. Minimizing the window sets _isMinToTitle and closes it, and
 * Closing then calls MinToBackground instead of Stop. btnListen_Click toggles between stopping and
 * listening again with the service's current Device and Channel.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using Microsoft.Practices.ServiceLocation;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Model;
using VSBase;
using WELTEVIA.Controls.Base;
using System.Windows.Controls;
using System.ComponentModel;
using Log = VSBase.Log;

namespace WELTEVIA.Controls.Bussiness
{
    /// <summary>
    /// WinListening.xaml 的交互逻辑
    /// </summary>
    public partial class WinListening : WindowEx
    {
        /// <summary>
        /// Null if the locator returns no IAudioService; the Loaded, mode-change and button
        /// handlers check for that before use.
        /// </summary>
        private IAudioService _audioService = null;
        /// <summary>
        /// Set only when the window is minimized. It tells Closing to move audio to the background
        /// instead of stopping it.
        /// </summary>
        private bool _isMinToTitle = false;

        /// <summary>
        /// 构造语音对讲窗口。
        /// </summary>
        public WinListening()
        {
            this.InitializeComponent();
            this.ViewModel = new WinListeningViewModel();
            Topmost = true;
            this.Loaded += (a, c) =>
            {
                //加载视图            
                if (_audioService == null)
                {
                    // Loaded fires after the constructor has finished, so _audioService has
                    // already been resolved by the time this check runs.
                    ViewModel.Description = "未找到语音服务";
                    return;
                }
                if (_audioService.Mode == AudioMode.Listen)
                {
                    // Title bar elements are looked up by name in the shared window template
                    // applied to this window. The title text is copied in and the minimize button
                    // is hidden while in listen mode.
                    ControlTemplate window = (ControlTemplate)Application.Current.Resources["windowControlTemplateBase"];
                    TextBlock Title_Content = (TextBlock)window.FindName("TitleContent", this);
                    Title_Content.Text = this.Title;
                    Grid Title = (Grid)window.FindName("Title", this);
                    ButtonEx btnMin = (ButtonEx)window.FindName("btnMin", this);
                    btnMin.Visibility = Visibility.Collapsed;

                    // Device takes precedence over Channel. If both are null, Description and
                    // Running stay as they were, but the wave animation still starts.
                    if (_audioService.Device != null)
                    {
                        ViewModel.Description = string.Format(this.GetLangText("msgListeningTo"), _audioService.Device.Name);
                        ViewModel.Running = true;
                    }
                    else if (_audioService.Channel != null)
                    {
                        ViewModel.Description = string.Format(this.GetLangText("msgListeningTo"), $"{_audioService.Channel.DVR.Name}({_audioService.Channel.Name})");
                        ViewModel.Running = true;
                    }
                    (Resources["StoryboardWave"] as Storyboard)?.Begin();
                }
                else ViewModel.Description = "语音服务的当前状态不是对讲。";
            };
            //添加事件方法
            this.Closing += (a, c) =>
            {
                try
                {
                    // A plain close stops listening, but only when the service is in Listen mode.
                    // A close caused by minimizing hands the audio to the background instead.
                    if (!_isMinToTitle)
                    {
                        //关闭时需要处理
                        if (_audioService != null)
                        {
                            if (_audioService.Mode == AudioMode.Listen)
                                _audioService.Stop();
                        }
                    }
                    else _audioService.MinToBackground();

                }
                catch (Exception err)
                {
                    Log.Logger.Exp(err);
                }
            };
            this.StateChanged += (a, c) =>
            {
                // Minimizing is turned into a close: the animation stops, and the flag makes
                // Closing call MinToBackground.
                if (this.WindowState == WindowState.Minimized)
                {
                    (Resources["StoryboardWave"] as Storyboard)?.Stop();
                    _isMinToTitle = true;
                    Close();
                }
            };
            //获取语音服务
            _audioService = ServiceLocator.Current.GetInstance<IAudioService>();
            //订阅更改事件
            if (_audioService != null)
            {
                // Mode changes may be raised off the UI thread, so the UI updates are marshalled
                // through AppDispatcher. The shared service outlives the window, so the handler is
                // removed when the window has closed.
                Action<AudioMode> onAudioModeChanged = (a) =>
                {
                    // The handler ignores its argument and reads the service's current Mode when
                    // the dispatched call runs.
                    AppDispatcher.BeginInvoke(() =>
                    {
                        // Listen mode shows "listening to" and sets Running true. None mode shows
                        // "click to listen to" and sets Running false. Other modes change nothing.
                        if (_audioService.Mode == AudioMode.Listen)
                        {
                            if (_audioService.Device != null)
                            {
                                ViewModel.Description = string.Format(this.GetLangText("msgListeningTo"), _audioService.Device.Name);
                                ViewModel.Running = true;
                            }
                            else if (_audioService.Channel != null)
                            {
                                ViewModel.Description = string.Format(this.GetLangText("msgListeningTo"), $"{_audioService.Channel.DVR.Name}({_audioService.Channel.Name})");
                                ViewModel.Running = true;
                            }
                            (Resources["StoryboardWave"] as Storyboard)?.Begin();
                        }
                        else if (_audioService.Mode == AudioMode.None)
                        {
                            if (_audioService.Device != null)
                            {
                                ViewModel.Description = string.Format(this.GetLangText("msgClickToListeningTo"), _audioService.Device.Name);
                            }
                            else if (_audioService.Channel != null)
                            {
                                ViewModel.Description = string.Format(this.GetLangText("msgClickToListeningTo"), $"{_audioService.Channel.DVR.Name}({_audioService.Channel.Name})");
                            }
                            ViewModel.Running = false;
                            (Resources["StoryboardWave"] as Storyboard)?.Stop();
                        }
                    });
                };
                _audioService.AudioModeChanged += onAudioModeChanged;
                // Unsubscribing on Closed stops the service from calling into this window after it
                // is gone.
                Closed += (s, e) => _audioService.AudioModeChanged -= onAudioModeChanged;
            }
        }

        /// <summary>
        /// The view model lives in DataContext; the getter yields null if DataContext holds any
        /// other type.
        /// </summary>
        private WinListeningViewModel ViewModel
        {
            get { return DataContext as WinListeningViewModel; }
            set { DataContext = value; }
        }

        private void btnListen_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_audioService != null)
                {
                    // Toggles listening. Stopping clears Running and the animation. Otherwise it
                    // listens again using the Device and Channel the service already holds.
                    if (_audioService.Mode == AudioMode.Listen)
                    {
                        var res = _audioService.Stop();

                        ViewModel.Running = false;
                        (Resources["StoryboardWave"] as Storyboard)?.Stop();
                    }
                    else
                    {
                        _audioService.Listen(_audioService.Device, _audioService.Channel, false);
                        ViewModel.Running = true;
                        (Resources["StoryboardWave"] as Storyboard)?.Begin();
                    }
                }
            }
            catch (Exception err)
            {
                Log.Logger.Exp(err);
            }
        }
    }
}
