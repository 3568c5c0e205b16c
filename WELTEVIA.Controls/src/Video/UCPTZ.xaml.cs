/*
 * Drives a camera's pan-tilt-zoom head from a live-video view. Clicks, toggles and preset buttons
 * become PTZCommand values, which are sent through the media service with the current handle,
 * speed, preset number and channel. The host must set LiveVideoHandle to a positive value and
 * assign VideoChannel before anything is sent, because CanControl gates every command on them.
 * Directional and add/sub buttons send a command and then a Stop about 200 ms later from a
 * background task, so each press gives a short nudge. The 128 PresetItem entries track which
 * preset numbers are stored, and mouse-over animations recolor the path-shaped buttons.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Prism.Mvvm;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Model;
using VSBase;
using Log = VSBase.Log;

namespace WELTEVIA.Controls.Video
{
    /// <summary>
    /// UCPTZ.xaml 的交互逻辑
    /// </summary>
    public partial class UCPTZ : UserControl
    {
        /// <summary>
        /// Taken once in the constructor. It may be null, in which case CanControl blocks all
        /// commands.
        /// </summary>
        WELTEVIA.DataCore.Services.IMediaService _mediaService = null;
        public UCPTZ()
        {
            InitializeComponent();
            // Bindings in the XAML resolve against this control's own dependency properties.
            DataContext = this;

            // A fresh collection per instance, so controls do not share the single default
            // collection held in the property metadata.
            Presets = new ObservableCollection<PresetItem>();
            // Numbers run from 1 to 128, so a preset's Number minus one is its index in Presets;
            // preset 5 sits at index 4.
            for (int i = 0; i < 128; i++)
            {
                Presets.Add(new PresetItem { Number = i + 1 });
            }
            _mediaService = WELTEVIA.DataCore.DataEntry.Instance.MediaService;
            // -1 fails the LiveVideoHandle > 0 check, so nothing is sent until the host supplies a
            // real handle.
            LiveVideoHandle = -1;
            // Passed as text with every command, so the default 20 goes out as "20".
            PTZSpeed = 20;
        }

        //
        // 摘要:
        //     预置位
        public static readonly DependencyProperty PresetsProperty = DependencyProperty.Register(
          "Presets", typeof(ObservableCollection<PresetItem>), typeof(UCPTZ), new PropertyMetadata(new ObservableCollection<PresetItem>()));
        public ObservableCollection<PresetItem> Presets
        {
            get { return (ObservableCollection<PresetItem>)GetValue(PresetsProperty); }
            set { SetValue(PresetsProperty, value); }
        }

        //
        // 摘要:
        //     预置位
        public static readonly DependencyProperty PresetSelectedProperty = DependencyProperty.Register(
          "PresetSelected", typeof(PresetItem), typeof(UCPTZ), new PropertyMetadata(null));
        public PresetItem PresetSelected
        {
            get { return (PresetItem)GetValue(PresetSelectedProperty); }
            set
            {
                SetValue(PresetSelectedProperty, value);
                if (value != null)
                {
                    // Keeps _presetIndex in step with the selection when it is set through this
                    // property. IndexOf gives -1 for an item that is not in Presets.
                    _presetIndex = Presets.IndexOf(value);
                }
            }
        }

        //
        // 摘要:
        //     速度
        public static readonly DependencyProperty PTZSpeedProperty = DependencyProperty.Register(
          "PTZSpeed", typeof(double), typeof(UCPTZ), new PropertyMetadata(0.0));
        public double PTZSpeed
        {
            get { return (double)GetValue(PTZSpeedProperty); }
            set { SetValue(PTZSpeedProperty, value); }
        }

        //
        // 摘要:
        //     预置位文本
        public static readonly DependencyProperty PresetTextProperty = DependencyProperty.Register(
          "PresetText", typeof(string), typeof(UCPTZ), new PropertyMetadata(""));
        public string PresetText
        {
            get { return (string)GetValue(PresetTextProperty); }
            set { SetValue(PresetTextProperty, value); }
        }

        int _presetIndex = -1;

        public int LiveVideoHandle { get; set; }

        public VideoChannel VideoChannel { get; set; }

        /// <summary>
        /// A zero handle also counts as not ready; only strictly positive handles are used.
        /// </summary>
        bool CanControl()
        {
            return
                _mediaService != null &&
                LiveVideoHandle > 0 &&
                VideoChannel != null;
        }

        private void PTZButton_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                // Fades the hovered path's fill to OrangeRed over 150 ms. The sender must be a
                // Path whose Fill is a SolidColorBrush, otherwise the animation cannot resolve its
                // target and the error is logged.
                var animation = new Storyboard();
                var colorAnimation = new ColorAnimationUsingKeyFrames();
                var colorKeyFrame = new EasingColorKeyFrame() { KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(150)), Value = Colors.OrangeRed };
                colorAnimation.KeyFrames.Add(colorKeyFrame);
                Storyboard.SetTarget(colorAnimation, sender as Path);
                Storyboard.SetTargetProperty(colorAnimation, new PropertyPath("(Shape.Fill).(SolidColorBrush.Color)"));
                animation.Children.Add(colorAnimation);
                animation.Begin();
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        private void PTZButton_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                Storyboard animation = new Storyboard();
                ColorAnimationUsingKeyFrames colorAnimation = new ColorAnimationUsingKeyFrames();
                // Returns the fill to the App.Hightlight resource color as it is at the moment the
                // mouse leaves. A missing resource, or one that is not a SolidColorBrush, throws
                // and is logged.
                EasingColorKeyFrame colorKeyFrame = new EasingColorKeyFrame()
                {
                    KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(150)),
                    Value = (Application.Current.Resources["App.Hightlight"] as SolidColorBrush).Color
                };
                colorAnimation.KeyFrames.Add(colorKeyFrame);
                Storyboard.SetTarget(colorAnimation, sender as Path);
                Storyboard.SetTargetProperty(colorAnimation, new PropertyPath("(Shape.Fill).(SolidColorBrush.Color)"));
                animation.Children.Add(colorAnimation);
                animation.Begin();
            }
            catch(Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Sends PTZCommand.Stop with zero speed and zero preset. It runs on a background thread
        /// and does not call CanControl itself, so it relies on the caller having checked.
        /// </summary>
        void Stop()
        {
            _mediaService.PTZControl(LiveVideoHandle, PTZCommand.Stop, "0", "0", VideoChannel.Number.ToString(), VideoChannel.DVR);
        }

        // Button_Click
        private void Path_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Path path = sender as Path;
                // Opacity is set before the CanControl check, so the visual press happens even
                // when no camera is ready.
                path.Opacity = 1;
                if (!CanControl()) return;
                if (path.Tag != null)
                {
                    int cmd;
                    // The Tag holds the numeric PTZCommand value; a missing or non-numeric Tag
                    // sends nothing.
                    if (int.TryParse(path.Tag.ToString(), out cmd))
                    {
                        PTZCommand action = (PTZCommand)cmd;
                        _mediaService.PTZControl(
                            LiveVideoHandle, action, PTZSpeed.ToString(),
                            PresetSelected == null ? "0" : PresetSelected.Number.ToString(),
                            VideoChannel.Number.ToString(), VideoChannel.DVR);
                        // The movement runs for about 200 ms and is then stopped from a
                        // thread-pool task, so holding the button down does not keep the camera
                        // moving.
                        Task.Factory.StartNew(() =>
                            {
                                System.Threading.Thread.Sleep(200);
                                Stop();
                            });
                    }
                }
            }
            catch(Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        // Button_Click
        private void Path_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Release does nothing, because the stop is already scheduled by the press handler.
            try
            {
                
            }
            catch(Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        // Event_Click
        private void btnAddSub_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!CanControl()) return;
                // Uses the same tag-to-command scheme as the path buttons.
                Base.ButtonEx btn = sender as Base.ButtonEx;
                if (btn.Tag != null)
                {
                    int cmd;
                    if (int.TryParse(btn.Tag.ToString(), out cmd))
                    {
                        PTZCommand action = (PTZCommand)cmd;
                        _mediaService.PTZControl(
                            LiveVideoHandle, action, PTZSpeed.ToString(),
                            PresetSelected == null ? "0" : PresetSelected.Number.ToString(),
                            VideoChannel.Number.ToString(), VideoChannel.DVR);
                    }
                    // Scheduled whenever Tag is non-null, so a Tag that does not parse still sends
                    // a Stop after 200 ms.
                    Task.Factory.StartNew(() =>
                        {
                            System.Threading.Thread.Sleep(200);
                            Stop();
                        });
                }
            }
            catch(Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        private void btnSetPreset_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!CanControl()) return;
                PTZCommand action = PTZCommand.PresetSet;
                if (PresetSelected != null)
                {
                    // Derives the index from Number rather than from the list position, so preset
                    // 5 updates Presets[4]. A Presets list shorter than Number throws, and the
                    // error is logged.
                    _presetIndex = PresetSelected.Number - 1;
                    _mediaService.PTZControl(LiveVideoHandle, action, PTZSpeed.ToString(), PresetSelected.Number.ToString(), VideoChannel.Number.ToString(), VideoChannel.DVR);
                    var p = Presets[_presetIndex];
                    // The typed PresetText becomes the preset's name and Seted marks it as stored;
                    // both local changes follow the call to the media service.
                    p.Name = PresetText;
                    p.Seted = true;
                }
            }
            catch(Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        void btnDelPreset_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!CanControl()) return;
                PTZCommand action = PTZCommand.PresetDel;
                if (PresetSelected != null)
                {
                    _presetIndex = PresetSelected.Number - 1;
                    _mediaService.PTZControl(LiveVideoHandle, action, PTZSpeed.ToString(), PresetSelected.Number.ToString(), VideoChannel.Number.ToString(), VideoChannel.DVR);
                    var p = Presets[_presetIndex];
                    // Clears only the stored flag; the name stays on the entry.
                    p.Seted = false;
                }
            }
            catch(Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        //
        // 摘要:
        //     灯光按钮事件
        private void Light_StateChanged(object sender, EventArgs e)
        {
            try
            {
                if (!CanControl()) return;
                Base.SwitchButton button = sender as Base.SwitchButton;
                // The switch's new IsOn state picks the on or off command, and the selected preset
                // number, or "0", is sent with it.
                PTZCommand action = button.IsOn ? PTZCommand.LightOn : PTZCommand.LightOff;
                _mediaService.PTZControl(
                    LiveVideoHandle, action, PTZSpeed.ToString(),
                    PresetSelected == null ? "0" : PresetSelected.Number.ToString(),
                    VideoChannel.Number.ToString(), VideoChannel.DVR);
            }
            catch(Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        //
        // 摘要:
        //     雨刷按钮事件
        private void wiper_StateChanged(object sender, EventArgs e)
        {
            try
            {
                if (!CanControl()) return;
                Base.SwitchButton button = sender as Base.SwitchButton;
                // Uses the same on/off mapping as the light switch, here for the wiper.
                PTZCommand action = button.IsOn ? PTZCommand.WiperOn : PTZCommand.WiperOff;
                _mediaService.PTZControl(
                    LiveVideoHandle, action, PTZSpeed.ToString(),
                    PresetSelected == null ? "0" : PresetSelected.Number.ToString(),
                    VideoChannel.Number.ToString(), VideoChannel.DVR);
            }
            catch(Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        //
        // 摘要:
        //     巡航按钮事件
        private void cruise_StateChanged(object sender, EventArgs e)
        {
            try
            {
                if (!CanControl()) return;
                Base.SwitchButton button = sender as Base.SwitchButton;
                // Uses the same on/off mapping, here for cruise, and sends the selected preset
                // number the same way as the other switches.
                PTZCommand action = button.IsOn ? PTZCommand.CruiseOn : PTZCommand.CruiseOFF;
                _mediaService.PTZControl(
                    LiveVideoHandle, action, PTZSpeed.ToString(),
                    PresetSelected == null ? "0" : PresetSelected.Number.ToString(),
                    VideoChannel.Number.ToString(), VideoChannel.DVR);
            }
            catch(Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        // 摘要:
        //     预置位执行
        private void ButtonGo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!CanControl()) return;
                PTZCommand action = PTZCommand.PresetGo;
                if (PresetSelected != null)
                {
                    // Records the recalled preset as the current one before sending PresetGo.
                    _presetIndex = PresetSelected.Number - 1;
                    // Recalling a preset leaves it set on the camera, so its Seted flag stays.
                    _mediaService.PTZControl(LiveVideoHandle, action, PTZSpeed.ToString(), PresetSelected.Number.ToString(), VideoChannel.Number.ToString(), VideoChannel.DVR);
                }
            }
            catch(Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
    }


    //
    // 摘要:
    //     预置位条目
    public class PresetItem : BindableBase
    {
        private int _number;
        private string _name;
        /// <summary>
        /// Set to true by btnSetPreset_Click and to false by btnDelPreset_Click in UCPTZ.
        /// </summary>
        private bool _seted;

        //
        // 摘要:
        //     位置编号
        public int Number
        {
            get { return _number; }
            set
            {
                _number = value;
                OnPropertyChanged("Number");
            }
        }
        //
        // 摘要:
        //     名称
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }
        //
        // 摘要:
        //     是否已设置
        public bool Seted
        {
            get { return _seted; }
            set
            {
                _seted = value;
                OnPropertyChanged("Seted");
            }
        }
    }
}
