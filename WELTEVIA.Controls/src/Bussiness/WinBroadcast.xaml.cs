namespace WELTEVIA.Controls.Bussiness
{
    using Prism.Commands;
    using Prism.Mvvm;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;
    using System.Windows.Input;
    using System.Windows.Media;
    using WELTEVIA.Controls;
    using WELTEVIA.Controls.Base;
    using WELTEVIA.Controls.DeviceTree;
    using WELTEVIA.Controls.TipBox;
    using WELTEVIA.Infrastructure;
    using static WELTEVIA.Infrastructure.Runtime;
    using WELTEVIA.Infrastructure.Services;
    using VSBase;
    using VSBase.Log;

    /// <summary>
    /// WinBroadcast.xaml 的交互逻辑
    /// </summary>
    public partial class WinBroadcast : WindowEx
    {
        IAudioService _audioService = null;
        bool _isMinToTitle = false;
        UCDeviceTree _ucTree = null;
        public WinBroadcast()
        {
            InitializeComponent();
            this.ViewModel = new WinBroadcastViewModel();
            // The audio service is resolved at the end of the constructor, which runs before
            // Loaded fires, so it is available here.
            this.Loaded += (a, c) =>
            {
                if (_audioService != null)
                {
                    // The shared service outlives the window, so the handler is removed when the
                    // window has closed.
                    Action<AudioMode> onAudioModeChanged = (d) =>
                    {
                        if (_audioService.Mode == AudioMode.Broadcast)
                        {
                            ViewModel.Description = this.GetLangText("strBroadcasting");
                            ViewModel.Running = true;
                        }
                        else
                        {
                            ViewModel.Description = this.GetLangText("strClickToStartBroadcasting");
                            ViewModel.Running = false;
                        }
                    };
                    _audioService.AudioModeChanged += onAudioModeChanged;
                    this.Closed += (s, e) => _audioService.AudioModeChanged -= onAudioModeChanged;
                    // Shows the current mode immediately, since the change event only fires on
                    // later transitions.
                    if (_audioService.Mode == AudioMode.Broadcast)
                    {
                        ViewModel.Description = this.GetLangText("strBroadcasting");
                        ViewModel.Running = true;
                    }
                    else
                    {
                        ViewModel.Description = this.GetLangText("strClickToStartBroadcasting");
                        ViewModel.Running = false;
                    }
                }
                // This loop runs outside the null check above, so a null audio service throws
                // here. Vehicles are assumed to be non-null.
                foreach (var d in _audioService.BroadcastDevices)
                {
                    ViewModel.Devices.Add(new DeviceItem
                    {
                        Device = d,
                        Text = d.Vehicle.Name,
                    });
                }
                // The tree is created once and reused, but it is rebuilt on every load.
                if (_ucTree == null)
                {
                    _ucTree = new UCDeviceTree(true);
                    _ucTree.NodeCheckedChanged += _ucTree_NodeCheckedChanged;
                    _ucTree.ShowChannel = false;
                    _ucTree.ShowCheckBoxDevice = true;
                    _ucTree.ShowCheckBoxDeviceGroup = true;
                    _ucTree.FleetNodeDragable = true;
                    _ucTree.VehicleNodeDragable = true;
                    _ucTree.ChannelNodeDragable = false;
                    ccTree.Content = _ucTree;
                }
                _ucTree.BuildTree();
            };
            this.Closing += (a, c) =>
            {
                try
                {
                    // A normal close stops an active broadcast. A minimize-triggered close keeps
                    // audio running in the background instead.
                    if (_isMinToTitle == false)
                    {
                        if (_audioService != null && _audioService.Mode == AudioMode.Broadcast)
                        {
                            _audioService.Stop();
                        }
                    }
                    else
                    {
                        _audioService.MinToBackground();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            };
            this.StateChanged += (a, c) =>
            {
                // Minimizing is turned into a close, with the flag set so that Closing keeps the
                // broadcast alive.
                if (this.WindowState == WindowState.Minimized)
                {
                    _isMinToTitle = true;
                    this.Close();
                }
            };
            _audioService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IAudioService>();
        }

        private void _ucTree_NodeCheckedChanged(object sender, Controls.DeviceTree.TreeNode e)
        {
            try
            {

            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private WinBroadcastViewModel ViewModel
        {
            get
            {
                return this.DataContext as WinBroadcastViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }

        private void btnBroadcast_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The broadcast targets the devices listed here, as the user left the list.
                if (ViewModel.Devices.Count == 0)
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgNoDeviceSelected"));
                    return;
                }
                if (_audioService != null)
                {
                    if (_audioService.Mode == AudioMode.Broadcast)
                    {
                        // Stopping re-enables the tree and starting disables it, so the device
                        // selection cannot change during a broadcast.
                        var ret = _audioService.Stop();
                        ViewModel.Running = false;
                        _ucTree.IsEnabled = true;
                    }
                    else
                    {
                        _audioService.Broadcast(ViewModel.Devices.Select(d => d.Device).ToList(), false);
                        ViewModel.Running = true;
                        _ucTree.IsEnabled = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void ListBoxEx_Drop(object sender, System.Windows.DragEventArgs e)
        {
            try
            {
                var TreeNode = e.Data.GetData(typeof(WELTEVIA.Controls.DeviceTree.TreeNode)) as WELTEVIA.Controls.DeviceTree.TreeNode;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
    }

    /// <summary>
    /// 显示的通行状态
    /// </summary>
    public class WinBroadcastViewModel : BindableBase
    {
        DeviceItem _deviceSelected;
        string _description;
        /// <summary>
        /// 是否正在广播
        /// </summary>
        bool _running;
        System.Windows.Media.Brush _broadcastButtonBrush;
        string _tip;
        System.Windows.Visibility _minButtonVisible = Visibility.Collapsed;

        ObservableCollection<DeviceItem> _devices = new ObservableCollection<DeviceItem>();
        /// <summary>
        /// 广播列表
        /// </summary>
        public ObservableCollection<DeviceItem> Devices
        {
            get
            {
                return _devices;
            }

            set
            {
                _devices = value;
            }
        }

        public WinBroadcastViewModel()
        {
            DeleteCommand = new DelegateCommand(this.OnDelete);
            ClearCommand = new DelegateCommand(this.OnClear);
        }

        public ICommand DeleteCommand { get; set; }
        public ICommand ClearCommand { get; set; }

        /// <summary>
        /// 是否正在广播
        /// </summary>
        public bool Running
        {
            get
            {
                return _running;
            }

            // Setting Running also updates the button colour (red when running), the tooltip text
            // and the minimize button's visibility, so the view needs only this one flag.
            set
            {
                _running = value;
                this.OnPropertyChanged("Running");
                this.BroadcastButtonBrush = value ? System.Windows.Media.Brushes.Red : System.Windows.Media.Brushes.RoyalBlue;
                this.Tip = value ? this.GetLangText("strStopBroadcast") : this.GetLangText("strStartBroadcast");
                this.MinButtonVisible = this.Running ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public System.Windows.Media.Brush BroadcastButtonBrush
        {
            get
            {
                return _broadcastButtonBrush;
            }

            set
            {
                _broadcastButtonBrush = value;
                this.OnPropertyChanged("BroadcastButtonBrush");
            }
        }

        public string Tip
        {
            get
            {
                return _tip;
            }

            set
            {
                _tip = value;
                this.OnPropertyChanged("Tip");
            }
        }


        /// <summary>
        /// 是否可以点击最小化按钮
        /// </summary>
        public System.Windows.Visibility MinButtonVisible
        {
            get
            {
                return _minButtonVisible;
            }

            set
            {
                _minButtonVisible = value;
                this.OnPropertyChanged("MinButtonVisible");
            }
        }

        public DeviceItem DeviceSelected
        {
            get
            {
                return _deviceSelected;
            }
            set
            {
                _deviceSelected = value;
                this.OnPropertyChanged("DeviceSelected");
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }

            set
            {
                _description = value;
                this.OnPropertyChanged("Description");
            }
        }

        private void OnDelete()
        {
            try
            {
                // A null selection is ignored, so Delete does nothing when no item is selected.
                if (this.DeviceSelected == null) return;
                Devices.Remove(this.DeviceSelected);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }


        private void OnClear()
        {
            try
            {
                this.Devices.Clear();
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
    }
}
