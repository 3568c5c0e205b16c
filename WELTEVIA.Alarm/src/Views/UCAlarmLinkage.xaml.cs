/*
 * Shows the linked video and map for an alarm using the imported AlarmDetailViewModel. On load, it
 * opens a live-view grid for each channel listed in the event's OpenVideoChs. If the event has
 * LockMap set, it also creates a map that pans to the vehicle and adds a marker once the map
 * reports loaded. Unloading stops all video.
 */
using System;
using WELTEVIA.Controls.Video;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using WELTEVIA.Model;
using WELTEVIA.Alarm.ViewModels;
using GISCore;
using WELTEVIA.Controls.Maps;
using VSBase;
using VSBase.Log;
using WELTEVIA.Infrastructure;
using WELTEVIA.Fenrolia;
using static VSBase.Helper;
using GISCore.Overlay;


namespace WELTEVIA.Alarm.Views
{
    /// <summary>
    /// UCAlarmLinkage.xaml 的交互逻辑
    /// </summary>
    [Export("UCAlarmLinkage")]
    public partial class UCAlarmLinkage : UserControl
    {
        /// <summary>
        /// Both fields are created only in the Loaded handler when needed and stay null otherwise,
        /// which is why the unload handler uses ?.
        /// </summary>
        UCCellGrid _ucVideo;
        UCMap _ucMap;

        public UCAlarmLinkage()
        {
            InitializeComponent();
            this.Loaded += UCAlarmLinkage_Loaded;
            this.Unloaded += UCAlarmLinkage_Unloaded;
        }

        private void UCAlarmLinkage_Unloaded(object sender, RoutedEventArgs e)
        {
            _ucVideo?.StopAll();
        }

        /// <summary>
        /// MEF sets this import to the view model, stored as the DataContext, so the XAML bindings
        /// and the code below share one instance.
        /// </summary>
        [Import]
        AlarmDetailViewModel ViewModel
        {
            get { return DataContext as AlarmDetailViewModel; }
            set { DataContext = value; }
        }

        private void UCAlarmLinkage_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // A null EventInfo throws here; the exception is caught and logged below, and both
                // panels keep their XAML visibility.
                if (!string.IsNullOrWhiteSpace(ViewModel.EventInfo.OpenVideoChs))
                {
                    _ucVideo = new UCCellGrid();
                    // Grid size follows the entry count after splitting on ',' and ';': 1 gives 1
                    // cell, 2–4 give 4, 5–6 give 6, and more give 9. Entries that fail to parse
                    // below still count.
                    var count = ViewModel.EventInfo.OpenVideoChs.Split(',', ';').Length;
                    if (count == 1) _ucVideo.WindowSplit(1);
                    else if (count <= 4) _ucVideo.WindowSplit(4);
                    else if (count <= 6) _ucVideo.WindowSplit(6);
                    else _ucVideo.WindowSplit(9);
                    _ucVideo.ViewModel.PlaybackControlUIVisible = Visibility.Visible;
                    _ucVideo.ViewModel.ChannelsListVisible = Visibility.Visible;
                    _ucVideo.ViewModel.BtnWindowSplitVisible = Visibility.Collapsed;
                    _ucVideo.TimeBarCollapsed();
                    _ucVideo.SetCtrlBar( Visibility.Collapsed);
                    ccVideo.Content = _ucVideo;
                    var chs = new List<string>();
                    foreach (var ch in ViewModel.EventInfo.OpenVideoChs.Split(',', ';'))
                    {
                        // An entry "ch3" becomes "CH3", then "3", and opens zero-based channel 2
                        // labeled "CH3" on the time bar. Entries without a number are skipped.
                        if (int.TryParse(ch.ToUpper().Replace("CH", ""),out int chn))
                        {
                            _ucVideo.StartLiveView(new VideoChannel() { ID = Guid.NewGuid().ToString(), DVR = ViewModel.DVR, Number = chn - 1, Name = ch, IsPlaying= true, DevRecording = true });
                            chs.Add("CH" + chn.ToString());
                        }
                    }
                    _ucVideo.InitTimeBarChannels(chs);
                    ccVideo.Visibility = Visibility.Visible;
                }
                else
                {
                    ccVideo.Visibility = Visibility.Hidden;
                }

                // The map is built only for events with LockMap true. The pan and marker wait for
                // its MapLoaded event.
                if (ViewModel.EventInfo?.LockMap == true)
                {
                    _ucMap = new UCMap(false);
                    ccMap.Content = _ucMap;
                    _ucMap.Map.MapLoaded += Map_MapLoaded;
                    _ucMap.Map.PageLoaded += Map_PageLoaded;
                    ccMap.Visibility = Visibility.Visible;
                }
                else
                {
                    ccMap.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void Map_PageLoaded(object sender, EventArgs e)
        {
            
        }

        private void Map_MapLoaded(object sender, EventArgs e)
        {
            // This is queued on the dispatcher and reads the view model's device position,
            // heading, DVR icon and driver name.
            AppDispatcher.BeginInvoke(() =>
            {
                _ucMap.Map.MapPanTo(new GISCore.LatLng { CoordinateType = GISCore.CoordinateTypes.Baidu, Lat = ViewModel.Lat, Lng = ViewModel.Lng }, 70);


                VehicleType vehicleType = default(VehicleType);
                // Only two icon codes map to Car or Truck; any other code keeps the enum's default
                // value.
                if (ViewModel.DVR.Icon == "xe6a0")
                    vehicleType = VehicleType.Car;
                else if (ViewModel.DVR.Icon == "xe688")
                    vehicleType = VehicleType.Truck;

                // The marker is always added in the Offline state and labeled with the driver's
                // name.
                _ucMap.Map.VehicleAdd(new GISCore.Overlay.Vehicle
                {
                    GUID = Guid.NewGuid().ToString(),
                    Location = new GISCore.LatLng { CoordinateType = GISCore.CoordinateTypes.Baidu, Lat = ViewModel.Lat, Lng = ViewModel.Lng },
                    State = VehicleState.Offline,
                    VehicleType = vehicleType,
                    Name = ViewModel.DriverName,
                    Icon = ViewModel.DVR.Icon,
                    Direction = ViewModel.Direction
                });
            });
        }
    }
}
