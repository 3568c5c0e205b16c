/*
 * Runs the playback module's screen. On first load it builds a device tree, a video cell grid, a
 * map panel and a one-item tree-node context menu, then reacts to aggregator events that report
 * query progress, play a record file, focus a device sent from elsewhere and change the query
 * type. A query's progress arrives as BeforeQuerying, which clears the calendar and cells and
 * prepares time-bar channels, then as Success, which fills the cells and calendar title, or as
 * ReQuryToContinue. The injected view model holds the selection these handlers read and raises
 * ContinueQuery so the view can ask before stopping active playback. Navigating away asks the same
 * question through Prism's confirmation interface.
 */
using Prism.Regions;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using WELTEVIA.Controls.Base;
using WELTEVIA.Controls.DeviceTree;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.Controls.Video;
using WELTEVIA.DataCore;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.LocalParam;
using static WELTEVIA.Infrastructure.Runtime;
using WELTEVIA.Model;
using WELTEVIA.Playback.Events;
using WELTEVIA.Playback.ViewModels;
using VSBase;
using VSBase.Log;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace WELTEVIA.Playback.Views
{
    /// <summary>
    /// Shell.xaml 的交互逻辑
    /// </summary>  
    [Export("ModulePlayback")]
    public partial class Shell : UserControl, IConfirmNavigationRequest
    {
        /// <summary>
        /// Prism region manager filled by MEF import; Shell_Loaded null-checks it before navigating
        /// the image region.
        /// </summary>
        [Import]
        IRegionManager _regionMng;

        /// <summary>
        /// Wires the calendar and storyboards, then subscribes to four aggregator events. The child
        /// controls are not built here but on the first Loaded, so until then _ucDeviceTree,
        /// _ucVideo and _ucMap are null, and most handlers check for that.
        /// </summary>
        public Shell()
        {
            InitializeComponent();

            Loaded += Shell_Loaded;
            resultCalendar.DaySelectedChanged += ResultCalendar_DaySelectedChanged;
            // Storyboards are looked up by resource key; a missing key gives null, which every
            // later ?.Begin call tolerates.
            _sbHideResultCalendar = Resources["StoryboardHideResultCalendar"] as Storyboard;
            _sbShowResultCalendar = Resources["StoryboardShowResultCalendar"] as Storyboard;

            // 查询记录结果
            EventAggregator.GetEvent<RecordQueryEvent>().Subscribe(e =>
            {
                try
                {
                    // Success and ReQuryToContinue queue their UI work on AppDispatcher with
                    // BeginInvoke and return at once, while BeforeQuerying runs BeforeQuery
                    // synchronously inside this handler.
                    if (e.Process == ErrorCodes.Success)
                    {
                        AppDispatcher.BeginInvoke(new Action(() =>
                        {
                            // A result with recordings shows the record-result entry. An empty
                            // result leaves the entry hidden and the calendar title and the video
                            // cells as BeforeQuery left them, so nothing is shown for a query with
                            // no recordings.
                            if (ViewModel.RecordInfos.Count > 0)
                            {
                                ViewModel.RecordResultEntryVisible = true;
                                resultCalendar.Title = ViewModel.SelectedDeviceText;
                                // Record and RecordFileList both load the record info into the
                                // cells with the selected query target as location; RecordFileList
                                // also opens the file list view.
                                if (e.QueryType == PlaybackQueryType.Record)
                                {
                                    _ucVideo.Location = ViewModel.QueryTargetItemSelected.Target;

                                    _ucVideo.ShowRecordInfo(ViewModel.DVRSelected, ViewModel.RecordInfos);
                                    _ucVideo.ViewModel.PlayToolTip = this.GetLangText("strPlay");
                                }
                                if (e.QueryType == PlaybackQueryType.RecordFileList)
                                {
                                    _ucVideo.Location = ViewModel.QueryTargetItemSelected.Target;

                                    _ucVideo.ShowRecordInfo(ViewModel.DVRSelected, ViewModel.RecordInfos);
                                    _ucVideo.ViewModel.PlayToolTip = this.GetLangText("strPlay");

                                    _ucVideo.ShowRecordFileList();
                                }
                            }
                        }));
                    }
                    else if (e.Process == ErrorCodes.BeforeQuerying)
                    {
                        this.BeforeQuery();
                    }
                    else if (e.Process == ErrorCodes.ReQuryToContinue)
                    {
                        // A continued query refreshes only the location and the play tooltip;
                        // record info already shown in the cells stays as it is.
                        AppDispatcher.BeginInvoke(new Action(() =>
                        {
                            _ucVideo.Location = ViewModel.QueryTargetItemSelected.Target;
                            _ucVideo.ViewModel.PlayToolTip = this.GetLangText("strPlay");
                        }));
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            });
            // 播放录像文件
            EventAggregator.GetEvent<PlayRecordFileEvent>().Subscribe(file =>
            {
                try
                {
                    // A null file or record info is ignored, as is a request that arrives before
                    // the first load has created the grid.
                    if (_ucVideo != null && null != file && null != file.RecordInfo)
                    {
                        _ucVideo.PlayRecordInfoAsync(file.RecordInfo);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            });
            // 设备搜索过来的导航
            EventAggregator.GetEvent<SelectDeviceAndQuery>().Subscribe(e =>
            {
                try
                {
                    // The request is stored before the null check, so a null request clears any
                    // stored one. Shell_Loaded replays the stored request, including its
                    // query-type switch; before the first load the tree is null, so only that
                    // replay takes effect.
                    _navigateArgs = e;
                    if (e == null)
                        return;
                    // Invoke blocks the publishing thread until the tree has moved its focus.
                    AppDispatcher.Invoke(new Action(() =>
                    {
                        if (e.Device != null)
                        {
                            _ucDeviceTree?.FocusVehicle(e.Device.Vehicle);
                        }
                        else if (e.Channel != null)
                        {
                            _ucDeviceTree?.FocusCamera(e.Channel);
                        }
                    }));
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            });
            // 查询类型变更
            EventAggregator.GetEvent<QueryTypeSelectedChangedEvent>().Subscribe(e =>
            {
                try
                {
                    // Every query-type change first resets to layout index 2 (video and map at
                    // 3:2), hides the view-mode selector and locks the first two query targets;
                    // each branch then re-enables what its type needs. The direct call applies the
                    // widths even when the index was already 2, a case in which no
                    // SelectionChanged is raised.
                    viewModeController.SelectedIndex = 2;
                    viewModeController_SelectionChanged(null,null);
                    viewModeController.Visibility = Visibility.Collapsed;
                    // QueryTargetItems must hold at least two items; with fewer, this throws and
                    // the rest of the change is skipped after logging.
                    ViewModel.QueryTargetItems[0].IsCanSelect = false;
                    ViewModel.QueryTargetItems[1].IsCanSelect = false;
                    if (e.QueryType == PlaybackQueryType.Record)
                    {
                        // Only Record shows the view-mode selector again and the GPS download
                        // button.
                        SwitchToRecordPage();
                        viewModeController.Visibility = Visibility.Visible;
                        if (_ucVideo != null)
                            _ucVideo.ViewModel.BtnDownloadGpsVisible = Visibility.Visible;
                    }
                    else if (e.QueryType == PlaybackQueryType.Track)
                    {
                        SwitchToTrackPage();
                    }
                    else if (e.QueryType == PlaybackQueryType.Image)
                    {
                        // Image and any type without its own branch just show the location
                        // selector, leaving the first two targets locked.
                        cbQueryLocation.Visibility = Visibility.Visible;
                        cbQueryLocation_lable.Visibility = Visibility.Visible;
                    }
                    else if ((e.QueryType == PlaybackQueryType.DeviceLog) || (e.QueryType == PlaybackQueryType.RecordAlarm))
                    {
                        // DeviceLog and RecordAlarm are the only types that unlock the first two
                        // query targets again.
                        cbQueryLocation.Visibility = Visibility.Visible;
                        cbQueryLocation_lable.Visibility = Visibility.Visible;
                        ViewModel.QueryTargetItems[0].IsCanSelect = true;
                        ViewModel.QueryTargetItems[1].IsCanSelect = true;
                    }
                    else
                    {
                        cbQueryLocation.Visibility = Visibility.Visible;
                        cbQueryLocation_lable.Visibility = Visibility.Visible;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            });
        }

        /// <summary>
        /// Child controls created once by Shell_Loaded and kept for the control's lifetime.
        /// </summary>
        UCDeviceTree _ucDeviceTree;
        UCMapPnl _ucMap;
        UCCellGrid _ucVideo;
        /// <summary>
        /// Created on first use by SwitchToTrackPage, not on load.
        /// </summary>
        UCTrackProfile _ucTrackDetail;
        Storyboard _sbShowResultCalendar;
        Storyboard _sbHideResultCalendar;
        ContextMenu _contextMenuTreeNode;
        /// <summary>
        /// Latest SelectDeviceAndQuery request; Shell_Loaded replays it, and nothing here resets it
        /// after that.
        /// </summary>
        SelectDeviceAndQueryArgs _navigateArgs;

        /// <summary>
        /// The setter stores the model in DataContext and the getter reads it back, so ViewModel is
        /// null whenever DataContext holds anything else. Handlers are attached to each model
        /// assigned; a replaced model keeps its handlers.
        /// </summary>
        [Import]
        ShellViewModel ViewModel
        {
            set
            {
                DataContext = value;
                if (value != null)
                {
                    value.ContinueQuery += ViewModel_ContinueQuery;
                    value.PropertyChanged += delegate (object s, System.ComponentModel.PropertyChangedEventArgs e)
                    {
                        // A new query type stops every cell and publishes BeforeQuerying, so the
                        // RecordQueryEvent handler above clears the previous results.
                        if (e.PropertyName == "QueryTypeItemSelected")
                        {
                            _ucVideo?.StopAll();
                            EventAggregator.GetEvent<RecordQueryEvent>().Publish(new RecordQueryEventArgs { Process = ErrorCodes.BeforeQuerying });
                        }
                        if (e.PropertyName == "IsSync" && _ucVideo != null)
                        {
                            _ucVideo.IsSync = ViewModel.IsSync;
                        }
                        // Both the query type and the query target set isSync's visibility, so
                        // whichever changed last decides: choosing Track and then target Terminal
                        // shows the sync box.
                        if(e.PropertyName == "QueryTypeItemSelected" && ViewModel.QueryTypeItemSelected.QueryType == PlaybackQueryType.Record)
                        {
                            isSync.Visibility = Visibility.Visible;
                        }
                        else if (e.PropertyName == "QueryTypeItemSelected" && ViewModel.QueryTypeItemSelected.QueryType != PlaybackQueryType.Record)
                        {
                            isSync.Visibility = Visibility.Collapsed;                          
                        }
                        if (e.PropertyName == "QueryTargetItemSelected" && ViewModel.QueryTargetItemSelected.Target == ResourceLocation.Terminal)
                        {
                            isSync.Visibility = Visibility.Visible;
                        }
                        else if (e.PropertyName == "QueryTargetItemSelected" && ViewModel.QueryTargetItemSelected.Target != ResourceLocation.Terminal)
                        {
                            isSync.Visibility = Visibility.Collapsed;
                        }
                    };
                    // Publishing the model's starting query type makes the constructor's
                    // QueryTypeSelectedChangedEvent handler lay the page out to match it.
                    if (value.QueryTypeItemSelected != null)
                    {
                        EventAggregator?.GetEvent<QueryTypeSelectedChangedEvent>().Publish(new QueryTypeSelectedChangedEventArg { QueryType = value.QueryTypeItemSelected.QueryType });
                    }
                }
            }
            get
            {
                return DataContext as ShellViewModel;
            }
        }

        /// <summary>
        /// Record layout: video column at 3 star, track chart collapsed with its row at 0 and a
        /// 28-pixel strip kept below, device and location selectors shown, map cleared. Failures
        /// are logged and leave the layout partly applied.
        /// </summary>
        void SwitchToRecordPage()
        {
            try
            {
                ccVideo.Visibility = Visibility.Visible;
                colVideo.Width = new GridLength(3, GridUnitType.Star);
                bdTrackChart1.Height = new GridLength(0);
                bdTrackChart2.Height = new GridLength(28, GridUnitType.Pixel);
                bdTrackChart.Visibility = Visibility.Collapsed;
                gridDeviceSelected.Visibility = Visibility.Visible;
                cbQueryLocation.Visibility = Visibility.Visible;
                cbQueryLocation_lable.Visibility = Visibility.Visible;
                _ucMap?.Clear();
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Track layout, the reverse of the record page: video column 0 star and hidden, chart row
        /// at 300 pixels, device and location selectors hidden. The track profile control is made
        /// once and kept in its host.
        /// </summary>
        void SwitchToTrackPage()
        {
            colVideo.Width = new GridLength(0, GridUnitType.Star);
            ccVideo.Visibility = Visibility.Collapsed;
            if (_ucTrackDetail == null)
            {
                _ucTrackDetail = new UCTrackProfile();
                ccTrackDetail.Content = _ucTrackDetail;
            }
            bdTrackChart1.Height = new GridLength(300, GridUnitType.Pixel);
            bdTrackChart2.Height = new GridLength(0);
            bdTrackChart.Visibility = Visibility.Visible;
            gridDeviceSelected.Visibility = Visibility.Collapsed;
            cbQueryLocation.Visibility = Visibility.Collapsed;
            cbQueryLocation_lable.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Construction is queued with Dispatcher.BeginInvoke, and the handler removes itself right
        /// away, so only the first Loaded builds anything; the null checks inside keep each control
        /// single as well.
        /// </summary>
        private void Shell_Loaded(object sender, RoutedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // True only when this call creates the tree; the replayed navigation then waits
                // 100 ms on a worker thread before sending the focus back to the UI thread.
                bool isFirstLoad = false;
                if (_ucDeviceTree == null)
                {
                    isFirstLoad = true;
                    _ucDeviceTree = new UCDeviceTree(true);
                    _ucDeviceTree.FleetNodeDragable = false;
                    _ucDeviceTree.NodeClick += _ucDeviceTree_NodeClick;
                    ccDeviceTree.Content = _ucDeviceTree;
                }

                if (_ucVideo == null)
                {
                    // One-cell sync-mode grid with playback controls and the channel list shown.
                    // It must exist before the map panel, whose UCMap.UCVideo is set to it below.
                    _ucVideo = new UCCellGrid();
                    _ucVideo.SyncMode = true;
                    _ucVideo.SetCellIcon(Icons.GetVectorIcon("icon_play1"));
                    _ucVideo.SetCellIconSize(32);
                    _ucVideo.SetCellIconBrush(Brushes.Cyan);
                    _ucVideo.CellEvent += _ucVideo_CellEvent;
                    _ucVideo.ViewModel.PlaybackControlUIVisible = Visibility.Visible;
                    _ucVideo.ViewModel.ChannelsListVisible = Visibility.Visible;
                    _ucVideo.WindowSplit(1);
                    ccVideo.Content = _ucVideo;
                }

                if (_ucMap == null)
                {
                    _ucMap = new UCMapPnl();
                    ccMap.Content = _ucMap;
                    _ucMap.UCMap.UCVideo = _ucVideo;
                }

                if (_contextMenuTreeNode == null)
                {
                    _contextMenuTreeNode = new ContextMenu();
                    // Each time the menu opens, its single item, Items[0], takes the label for the
                    // current query type; a type with no case here keeps the previous label.
                    _contextMenuTreeNode.Opened += (s, e1) =>
                    {
                        if (ViewModel.QueryTypeItemSelected.QueryType == PlaybackQueryType.Record)
                        {
                            (_contextMenuTreeNode.Items[0] as MenuItem).Header = this.GetLangText("strRecordQuery");
                            return;
                        }

                        if (ViewModel.QueryTypeItemSelected.QueryType == PlaybackQueryType.Track)
                        {
                            (_contextMenuTreeNode.Items[0] as MenuItem).Header = this.GetLangText("strTrackQuery");
                            return;
                        }

                        if (ViewModel.QueryTypeItemSelected.QueryType == PlaybackQueryType.Image)
                        {
                            (_contextMenuTreeNode.Items[0] as MenuItem).Header = this.GetLangText("strImageQuery");
                            return;
                        }

                        if (ViewModel.QueryTypeItemSelected.QueryType == PlaybackQueryType.DeviceLog)
                        {
                            (_contextMenuTreeNode.Items[0] as MenuItem).Header = this.GetLangText("strDeviceLogQuery");
                            return;
                        }
                    };
                    var menuiQuery = new MenuItem { Header = this.GetLangText("strRecordQuery") };
                    menuiQuery.Click += MenuiQuery_Click;
                    _contextMenuTreeNode.Items.Add(menuiQuery);
                }

                // Loads the /UCPBImage view into regionImagePB; skipped when no region manager was
                // imported.
                _regionMng?.RequestNavigate("regionImagePB", new Uri("/UCPBImage", UriKind.RelativeOrAbsolute));

                // Replays the stored SelectDeviceAndQuery request: focus the device or channel,
                // then switch to the record or track page for its query type.
                if (_navigateArgs != null)
                {
                    Task.Factory.StartNew(() =>
                    {
                        if (isFirstLoad)
                            Thread.Sleep(100);

                        AppDispatcher.Invoke(new Action(() =>
                        {
                            if (_navigateArgs.Device != null)
                            {
                                _ucDeviceTree.FocusVehicle(_navigateArgs.Device.Vehicle);
                            }
                            else if (_navigateArgs.Channel != null)
                            {
                                _ucDeviceTree.FocusCamera(_navigateArgs.Channel);
                            }

                            if (_navigateArgs.QueryType == PlaybackQueryType.Record)
                                SwitchToRecordPage();
                            else if (_navigateArgs.QueryType == PlaybackQueryType.Track)
                                SwitchToTrackPage();
                        }));
                    });
                }
            }));

            Loaded -= Shell_Loaded;
        }

        /// <summary>
        /// Decides whether a new query may go on. If any cell's PlayMode is not None and the stop
        /// prompt is enabled, the user chooses: Yes stops every cell and returns true, No returns
        /// false. With no active playback or the prompt disabled it returns true, and any exception
        /// also returns true.
        /// </summary>
        bool ViewModel_ContinueQuery()
        {
            try
            {
                if (_ucVideo.Cells.Find(c => c.ViewModel.PlayMode != PlayMode.None) != null
               && LocalParamManager.Config.Video.PlaybackStopTipEnable)
                {
                    var result = MessageTip.YesNo(this.GetLangText("msgStopPlaybackToContinue"));
                    if (result == DialogResult.No)
                    {
                        return false;
                    }
                    else
                    {
                        _ucVideo.StopAll();
                        return true;
                    }

                }
                else
                    return true;
            }
            catch (Exception)
            { return true; }
        }

        private void _ucVideo_CellEvent(object sender, CellEventArgs e)
        {
        }

        /// <summary>
        /// The command gets no parameter; the right-click that opened the menu has already set
        /// DVRSelected and ChannelSelected through _ucDeviceTree_NodeClick.
        /// </summary>
        private void MenuiQuery_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ViewModel.QueryRecordCommand.Execute(null);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void _ucDeviceTree_NodeClick(UIElement sender, TreeNode node, MouseButton button)
        {
            try
            {
                if (node == null)
                    return;

                if (button == MouseButton.Right)
                {
                    // The combo's SelectedIndex is compared with enum values, so the combo items
                    // must be in PlaybackQueryType order. Record opens the menu for any node,
                    // Track only for a device node.
                    if (cbQueryType.SelectedIndex == (int)PlaybackQueryType.Record)
                    {
                        _contextMenuTreeNode.Tag = node;
                        _contextMenuTreeNode.PlacementTarget = sender;
                        _contextMenuTreeNode.IsOpen = true;
                    }
                    else if (cbQueryType.SelectedIndex == (int)PlaybackQueryType.Track && node.ModelTypes == ModelTypes.Device)
                    {
                        _contextMenuTreeNode.Tag = node;
                        _contextMenuTreeNode.PlacementTarget = sender;
                        _contextMenuTreeNode.IsOpen = true;
                    }
                }

                // Left and right clicks both update the selection below, so a right-click sets the
                // device before the menu item is used.
                if (node.ModelTypes == ModelTypes.Device)
                {
                    var dvr = DataEntry.Instance.GetAll<Device>()
                        .FirstOrDefault(d => d.ID == node.ID);
                    ViewModel.DVRSelected = dvr;
                    ViewModel.ChannelSelected = null;
                }
                else if (node.ModelTypes == ModelTypes.Camera)
                {
                    // A camera node carries its device's ID and a channel index, e.g. ChannelIndex
                    // 2 selects the third channel of that device.
                    var dvr = DataEntry.Instance.GetAll<Device>()
                     .FirstOrDefault(d => d.ID == node.ID);
                    ViewModel.ChannelSelected = dvr.Channels[node.ChannelIndex];
                    ViewModel.DVRSelected = dvr;
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Picking a day hides the calendar and moves the time-bar pointer to the earliest section
        /// starting that day, or to midnight when it has none; sections at 14:00 and 09:30 put the
        /// pointer at 09:30.
        /// </summary>
        private void ResultCalendar_DaySelectedChanged(object sender, DaySelectedChangedEventArgs e)
        {
            try
            {
                btnRecordResult.IsChecked = false;
                _sbHideResultCalendar?.Begin();

                var sections = _ucVideo.GetAllTimeSections().FindAll(s => s.BeginTime.Date == e.DaySelected.Date.Date);
                if (sections.Count == 0)
                {
                    _ucVideo.TimeBarSetPointerValue(e.DaySelected.Date);
                }
                else
                {
                    var order = sections.OrderBy(d => d.BeginTime);
                    _ucVideo.TimeBarSetPointerValue(order.First().BeginTime);
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Same hiding as a day pick, without moving the time-bar pointer.
        /// </summary>
        private void resultCalendar_HidingRequest(object sender, EventArgs e)
        {
            try
            {
                btnRecordResult.IsChecked = false;
                _sbHideResultCalendar?.Begin();
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Resets the results for a new query: clears the calendar and the cells' record info,
        /// hides GPS download, then shows both download buttons only when the target is Terminal.
        /// If a query type and a device are selected, Record labels the time-bar channels from the
        /// device's channel count (4 channels give CH1 to CH4), and other types clear the map.
        /// </summary>
        private void BeforeQuery()
        {
            try
            {
                resultCalendar.Clear();
                _ucVideo?.ClearRecordInfo();

                if (_ucVideo != null)
                    _ucVideo.ViewModel.BtnDownloadGpsVisible = Visibility.Collapsed;

                // A null ViewModel or target yields null through ?., which is not Terminal, so
                // that case takes the first branch.
                if (ViewModel?.QueryTargetItemSelected?.Target != ResourceLocation.Terminal)
                {
                    _ucVideo.ViewModel.BtnDownloadVisible = Visibility.Collapsed;
                }
                else
                {
                    if (_ucVideo != null)
                    {
                        _ucVideo.ViewModel.BtnDownloadVisible = Visibility.Visible;
                        _ucVideo.ViewModel.BtnDownloadGpsVisible = Visibility.Visible;
                    }
                }

                if (ViewModel.QueryTypeItemSelected == null || ViewModel.DVRSelected == null)
                    return;

                if (ViewModel.QueryTypeItemSelected.QueryType == PlaybackQueryType.Record)
                {
                    List<string> channels = new List<string>();
                    // 查询录像文件时
                    for (int i = 0; i < ViewModel.DVRSelected.Channels.Count; i++)
                        channels.Add("CH" + (i + 1));

                    if (_ucVideo != null)
                        _ucVideo.InitTimeBarChannels(channels);
                }
                else
                    _ucMap?.Clear();
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// The toggle's new state picks the storyboard: checked shows the result calendar,
        /// unchecked hides it.
        /// </summary>
        private void btnRecordResult_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!btnRecordResult.IsChecked)
                {
                    _sbHideResultCalendar?.Begin();
                }
                else
                {
                    _sbShowResultCalendar?.Begin();
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Prism calls this before leaving the view, with the same prompt as
        /// ViewModel_ContinueQuery: No passes false and the view stays; Yes stops every cell and
        /// passes true. No active playback, no grid yet or a disabled prompt passes true directly.
        /// </summary>
        public void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
        {
            try
            {
                if (_ucVideo?.Cells.Find(c => c.ViewModel.PlayMode != PlayMode.None) != null
                  && LocalParamManager.Config.Video.PlaybackStopTipEnable)
                {
                    var result = MessageTip.YesNo(this.GetLangText("msgStopPlaybackToContinue"));
                    if (result == DialogResult.No)
                    {
                        continuationCallback.Invoke(false);
                        return;
                    }
                    else
                        _ucVideo.StopAll();
                }
                continuationCallback.Invoke(true);
            }
            catch (Exception)
            {
            }
        }


        public void OnNavigatedTo(NavigationContext navigationContext)
        {
        }

        /// <summary>
        /// Returning true makes Prism reuse this one instance for every navigation to the view.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        /// <summary>
        /// Index 0 shows only video, 1 only the map, 2 both at 3:2. The null guard covers calls
        /// made before the named columns are assigned.
        /// </summary>
        private void viewModeController_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(colVideo == null||colMap == null)
            {
                return;
            }
            if (viewModeController.SelectedIndex == 0)
            {
                colVideo.Width = new GridLength(1, GridUnitType.Star);
                colMap.Width = new GridLength(0, GridUnitType.Pixel);
            }
            else if (viewModeController.SelectedIndex == 1)
            {
                colVideo.Width = new GridLength(0, GridUnitType.Pixel);
                colMap.Width = new GridLength(1, GridUnitType.Star);
            }
            else if (viewModeController.SelectedIndex == 2)
            {
                colVideo.Width = new GridLength(3, GridUnitType.Star);
                colMap.Width = new GridLength(2, GridUnitType.Star);
            }
        }

        private void ButtonEx_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
