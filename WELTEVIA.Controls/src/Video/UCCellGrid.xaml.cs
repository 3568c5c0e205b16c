/*
 * Hosts a grid of video cells for live view and recorded playback, with a time bar of recording
 * sections and a record list beneath it. Record data arrives through ShowRecordInfo and
 * InitTimeBarChannels and becomes sections on the time bar. Clicks, double-clicks or drag
 * selections on that bar become PlayByTimeAsync calls or open modal download and export windows.
 * WindowSplit builds the cell layout from rows, columns and merged blocks, and the selected or
 * maximized cell decides where the animated corner marker goes. Cells report back through
 * cell_CellEvent, which acts on their events and forwards them as CellEvent. LastTime, fed by
 * playback progress, decides whether a new time is reached by seeking or needs a full restart.
 */
using Prism.Events;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using TimeBarVs;
using WELTEVIA.Controls.Bussiness;
using WELTEVIA.Controls.DeviceTree;
using WELTEVIA.Controls.Events;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.DataCore;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Model;
using VSBase;
using VSBase.Log;
using Localization = WELTEVIA.Infrastructure.Localization;

namespace WELTEVIA.Controls.Video
{
    /// <summary>
    /// UCCellGrid.xaml 的交互逻辑
    /// </summary>
    public partial class UCCellGrid : UserControl
    {
        #region 成员变量
        /// <summary>
        /// Started by UpdateCurrentCellMarker each time the marker moves; it stays null if the
        /// resource is missing, and that step is then skipped.
        /// </summary>
        private Storyboard _sbSelectedMar = null;//选择标记动画

        private Storyboard _sbShowPlayBar = null;

        private Storyboard _sbHidePlayBar = null;

        /// <summary>
        /// Upper bound checked by WindowSplit(CellLayoutConfig): a layout needing more windows is
        /// refused with false, so a 10x10 layout (100 windows) is accepted while 11x11 (121) is
        /// not.
        /// </summary>
        private int _maxWinCount = 100; //最大窗口数量
        #endregion


        #region 属性
        /// <summary>
        /// Number of windows placed by the last successful WindowSplit; PlayByTimeAsync compares it
        /// with the channel count, and the cell-index overload of PlayRecordInfoAsync uses it as
        /// its upper bound.
        /// </summary>
        public int CurrentWinCount { get; private set; } = 0;
        /// <summary>
        /// Every cell created for the layout, in placement order: row by row, with a merged block
        /// taking one entry at its top-left position. A cell's index here is the position used by
        /// SelecteCell(int), the indexer and the index-based playback overload.
        /// </summary>
        public List<UCVideoCell> Cells { get; } = new List<UCVideoCell>();

        #endregion

        #region 构造
        /// <summary>
        /// Last playback time reported by any cell. Null means no known position, which makes
        /// PlayByTimeAsync restart playback instead of seeking.
        /// </summary>
        private DateTime? LastTime = null;
        /// <summary>
        /// Backing value of Location; its setter also toggles the view model's play button.
        /// </summary>
        ResourceLocation _location = ResourceLocation.Local;
        /// <summary>
        /// Builds the time bar in code and places it into ccTimeBar rather than declaring it in
        /// XAML. Also wires the view model, the full-screen helper, the record list, the hot keys
        /// and the shared record-list play event.
        /// </summary>
        public UCCellGrid()
        {
            InitializeComponent();

            Loaded += UCPlayerGrid_Loaded;

            SizeChanged += UCCellGrid_SizeChanged;

            // These storyboards come from the control's own XAML resources, so InitializeComponent
            // has to run before these lookups.
            _sbSelectedMar = Resources["StoryboardSelectedMar"] as Storyboard;

            _sbHidePlayBar = Resources["StoryboardBarHide"] as Storyboard;
            _sbShowPlayBar = Resources["StoryboardBarShowUp"] as Storyboard;

            // Assigning ViewModel replaces DataContext, so XAML bindings resolve against this new
            // instance; CellGrid gives the view model a reference back to this control.
            ViewModel = new UCCellGridViewModel();
            ViewModel.CellGrid = this;
            // Toggling a channel rebuilds only that channel's row on the time bar: its sections
            // are cleared and, when checked, re-added from RecordInfos. The record list is then
            // refreshed from all channels that are still checked.
            ViewModel.ChannelCheckedChanged += (chIndex, isChecked) =>
            {
                //清空时间条区域
                _timeBar.ClearSections(chIndex);

                if (isChecked)
                {
                    FilterRecordsByChannel(chIndex);
                }

                FilterRecordsByChannelsSelected();
            };

            ViewModel.PropertyChanged += (s, e) =>
            {
                try
                {
                    // Picking a layout item re-splits the grid to its cell count, closes the
                    // layout drop-down by unchecking its button and copies the item's icon onto
                    // that button.
                    if (e.PropertyName == nameof(ViewModel.CellLayoutItemSelected))
                    {
                        if (ViewModel.CellLayoutItemSelected != null)
                        {
                            WindowSplit(ViewModel.CellLayoutItemSelected.CellsCount);
                            btnWindowSplit.IsChecked = false;
                            btnWindowSplit.VectorIcon = (System.Windows.Media.VisualBrush)ViewModel.CellLayoutItemSelected.Icon;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("分屏操作出错");
                    Logger.Exp(ex);
                }
            };

            // A second handler on the same event forwards each toggle outward as a
            // ChannelCheckedChanged CellEvent carrying the channel number and its new state.
            ViewModel.ChannelCheckedChanged += (chNum, isChecked) =>
            {
                try
                {
                    CellEvent?.Invoke(this, new CellEventArgs() { CHNumber = chNum, EventType = CellEventType.ChannelCheckedChanged, IsChecked = isChecked });
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            };

            // FullScreenHelper raises these events for any element, so each handler acts only when
            // the element is this control's gridVideo.
            FullScreenHelper.ExitFullScr += (e) =>
            {
                if (e == gridVideo)
                {
                    IsFullScr = false;

                    // The marker is recomputed after a short pause and on the UI thread, because
                    // its corner positions are read from the grid's ActualWidth and ActualHeight,
                    // which change when full screen ends.
                    Task.Run(() =>
                    {
                        System.Threading.Thread.Sleep(50);
                        AppDispatcher.BeginInvoke(() =>
                        {
                            UpdateCurrentCellMarker();
                        });
                    });
                }
            };

            FullScreenHelper.AfterFullScr += (e) =>
            {
                if (e == gridVideo)
                {

                    // Copies gridVideo's background onto the window that now hosts it, if
                    // GetWindow finds one.
                    var win = System.Windows.Window.GetWindow(gridVideo);
                    if (win != null)
                    {
                        win.Background = gridVideo.Background;
                    }

                    IsFullScr = true;
                    AppDispatcher.BeginInvoke(() =>
                    {
                        UpdateCurrentCellMarker();
                    });

                }
            };

            // Double-click maximizing is on by default. Focusable lets the control take keyboard
            // focus for the PreviewKeyUp hot keys, and CreateCell moves focus here on each cell's
            // mouse-down.
            DoubleClickCellToMaxEnable = true;
            Focusable = true;

            // Only the inner TimeBar is kept in _timeBar; the UCTimeBar wrapper is what gets shown
            // in ccTimeBar.
            var uc = new TimeBarVs.UCTimeBar();
            _timeBar = uc.TimeBar;
            _timeBar.TimeUnit = !PlayBeginOnLoad.HasValue ? ScaleUnit.Month : ScaleUnit.Hour;
            _timeBar.TimePointerVisible = true;
            _timeBar.BrushSectionAreaBackground = Brushes.White;
            _timeBar.PenMouseTimeLine = new System.Windows.Media.Pen(new SolidColorBrush(System.Windows.Media.Color.FromArgb(170, 0, 0, 0)), 1);
            _timeBar.PenTimePointer= new System.Windows.Media.Pen(new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xCC, 0, 0, 0)), 1);
            _timeBar.PenChannelBackgoundLine = new System.Windows.Media.Pen(new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 204, 204, 204)), 1);
            _timeBar.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 221, 221, 221));
            _timeBar.PenMainUnit= new System.Windows.Media.Pen(new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 55, 55, 55)), 2);
            _timeBar.PenSubUnit= new System.Windows.Media.Pen(new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 55, 55,55)), 1);
            _timeBar.BrushChannelTitle= new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 55, 55, 55));

            _timeBar.DoubleClick += TimeBar_DoubleClick;
            _timeBar.Click += _timeBar_Click;
            ccTimeBar.Content = uc;
            // Month labels on the scale are the twelve localized month-name texts, in calendar
            // order.
            _timeBar.MonthNames = new string[] { "".GetLangText("strJan"),
                "".GetLangText("strFeb"),
                "".GetLangText("strMar"),
                "".GetLangText("strApr"),
                "".GetLangText("strMay"),
                "".GetLangText("strJun"),
                "".GetLangText("strJul"),
                "".GetLangText("strAug"),
                "".GetLangText("strSept"),
                "".GetLangText("strOct"),
                "".GetLangText("strNov"),
                "".GetLangText("strDec") };

            _timeBar.DragSelectionFinished += TimeBar_DragSelectionFinished;
            _timeBar.ClipToBounds = true;
            // The first resize of the time bar is the earliest point where its ActualWidth is
            // known, so initial positioning happens there once. The first section is panned to the
            // middle, and the pointer goes to the middle or to PlayBeginOnLoad when that was set.
            _timeBar.SizeChanged += (ts, te) =>
            {
                if (!_timeBarSecPosInited)
                {
                    _timeBarSecPosInited = true;
                    TimeSection sec = _timeBar.GetFirstSection();
                    if (sec != null)
                    {
                        _timeBar.PanTo(_timeBar.ActualWidth / 2, sec.BeginTime);
                    }

                    if (!PlayBeginOnLoad.HasValue)
                    {
                        _timeBar.SetPointerPos(_timeBar.ActualWidth / 2);
                    }
                    else
                    {
                        _timeBar.SetPointerPos(PlayBeginOnLoad.Value);
                    }
                }
            };

            this._ucRecordList = new UCRecordList();
            ccRecordFileList.Content = _ucRecordList;

            // Escape always leaves full screen. Other keys are matched against the configured hot
            // keys, each needing an exact modifier match as well as the key, and only the first
            // matching entry in the listed order runs.
            this.PreviewKeyUp += (s, e) => 
            {
                try
                {
                    if (e.Key == Key.Escape)
                    {
                        ExitFullScr();
                        return;
                    }

                    PlayHotKeys hotkeys = LocalParamManager.Config.Player.HotKeys;
                    if (hotkeys == null)
                    {
                        return;
                    }

                    if (hotkeys.Play!=null && Keyboard.Modifiers == hotkeys.Play.ModifierKey && e.Key == hotkeys.Play.Key)
                    {
                        this.Play();
                    }
                    else if (hotkeys.Stop!=null && Keyboard.Modifiers == hotkeys.Stop.ModifierKey && e.Key == hotkeys.Stop.Key)
                    {
                        this.StopAll();
                    }
                    else if (hotkeys.FastForward!=null && Keyboard.Modifiers == hotkeys.FastForward.ModifierKey && e.Key == hotkeys.FastForward.Key)
                    {
                        this.FastPlay();
                    }
                    else if (hotkeys.SlowForward!=null &&Keyboard.Modifiers == hotkeys.SlowForward.ModifierKey && e.Key == hotkeys.SlowForward.Key)
                    {
                        this.SlowPlay();
                    }
                    else if (hotkeys.FrameForward!=null && Keyboard.Modifiers == hotkeys.FrameForward.ModifierKey && e.Key == hotkeys.FrameForward.Key)
                    {
                        this.StepForward();
                    }
                    else if (hotkeys.FrameBack!=null && Keyboard.Modifiers == hotkeys.FrameBack.ModifierKey && e.Key == hotkeys.FrameBack.Key)
                    {
                        this.StepBack();
                    }
                    else if(hotkeys.ExportSelect!=null && Keyboard.Modifiers == hotkeys.ExportSelect.ModifierKey && e.Key == hotkeys.ExportSelect.Key)
                    {
                        // ExportSelect works as a two-press range pick, using DateTime.MinValue to
                        // mean not set. The first press stores the pointer time as begin, the
                        // second stores end, passes both to ExportRecords and clears them for the
                        // next pair.
                        if(_dateTimeExportBegin == DateTime.MinValue)
                        {
                            _dateTimeExportBegin = this._timeBar.GetPointerValue();
                        }
                        else if (_dateTimeExportEnd == DateTime.MinValue)
                        {
                            _dateTimeExportEnd = this._timeBar.GetPointerValue();
                            ExportRecords(_dateTimeExportBegin, _dateTimeExportEnd);
                            _dateTimeExportBegin = DateTime.MinValue;
                            _dateTimeExportEnd = DateTime.MinValue;
                        }
                    }
                }
                catch (Exception)
                {
                    
                }
            };

            //接收录像列表中双击列表项,直接播放录像
            if (RecordFileListRequestPlayEvent.singleToken!=null)
            {
                // The subscription token lives in a static field, so creating another grid removes
                // the previous grid's subscription. Only the newest instance answers record-list
                // play requests.
                Runtime.EventAggregator.GetEvent<RecordFileListRequestPlayEvent>().Unsubscribe(RecordFileListRequestPlayEvent.singleToken);
            }
            RecordFileListRequestPlayEvent.singleToken = Runtime.EventAggregator.GetEvent<RecordFileListRequestPlayEvent>().Subscribe(async (e) => 
            {
                try
                {
                    // Paths with an .avi extension (compared case-sensitively) go through
                    // UCFlow.OpenDialog for CurrentDevice and play inside its callback; other
                    // files play at once. Both paths show a working tip while PlayRecordInfoAsync
                    // runs.
                    if (System.IO.Path.GetExtension(e.RecordInfo.FilePath) == ".avi")
                    {
                        UCFlow.OpenDialog(CurrentDevice, async () =>
                        {
                            TipBox.MessageTip.ShowWorkingTip(this.GetLangText("msgRecordFileOpening"));
                            await PlayRecordInfoAsync(e.RecordInfo);
                            TipBox.MessageTip.CloseWorkingTip();
                        });                     
                        return;
                    }

                    TipBox.MessageTip.ShowWorkingTip(this.GetLangText("msgRecordFileOpening"));
                    var rs = await PlayRecordInfoAsync(e.RecordInfo);
                    TipBox.MessageTip.CloseWorkingTip();
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            });
        }

        /// <summary>
        /// 时间条项目单击
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="channel"></param>
        /// <param name="sections"></param>
        /// <param name="arg3"></param>
        private void _timeBar_Click(object arg1, Channel channel, List<TimeSection> sections, DateTime arg3)
        {
            try
            {
                //有视频播放时，不改变ViewModel的RecordDataTimeText
                bool isPlaying = Cells.Find(c => c.ViewModel.PlayMode != PlayMode.None) != null;
                // While any cell is playing, a click leaves both the pointer and
                // RecordDateTimeSelected alone. Otherwise the pointer jumps to the clicked time
                // and the text shows it. When the click hit a section carrying a RecordInfo, the
                // text is prefixed with the 1-based channel, so channel index 2 gives "CH3"
                // followed by the time.
                if (!isPlaying)
                {
                    TimeSection tSection = sections.Count > 0 ? sections[0] : null;
                    _timeBar.TimePointerVisible = true;
                    _timeBar.SetPointerPos(arg3);

                    if (sections!=null && tSection!=null && tSection.Tag != null)
                    {
                        var rec = tSection.Tag as RecordInfo;
                        var rs = string.Format("CH{0} {1}", rec.ChannelNum + 1, arg3.ToString());
                        ViewModel.RecordDateTimeSelected = rs;
                    }
                    else
                    {
                        ViewModel.RecordDateTimeSelected = arg3.ToString();
                    }                    
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        #endregion

        #region 外部属性
        /// <summary>
        /// When set, PlayByTimeAsync plays sections found at the requested time through one
        /// synchronized multi-channel call instead of one call per cell.
        /// </summary>
        public bool IsSync { get; set; }

        /// <summary>
        /// 隐藏控制条
        /// </summary>
        public void SetCtrlBar(Visibility visibility)
        {
            ctrlBar.Visibility = visibility;
        }

        public void TimeBarCollapsed()
        {
            ccTimeBar.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 显示录像列表
        /// </summary>
        public void ShowRecordFileList()
        {
            btnShowRecordFileList.IsChecked = true;
        }

        /// <summary>
        /// 加载后开始播放的时间
        /// </summary>
        public DateTime? PlayBeginOnLoad { get; set; }
        #endregion

        #region 外部事件
        /// <summary>
        /// 窗口事件
        /// </summary>
        public event EventHandler<CellEventArgs> CellEvent;

        /// <summary>
        /// 回放进度改变事件
        /// </summary>
        public event Action<UCVideoCell, DateTime, double> PlaybackProgressEvent;

        /// <summary>
        /// 窗格图标点击事件
        /// </summary>
        public event Action<UCVideoCell> CellIconClick;

        /// <summary>
        /// 窗格被选中发生改变事件
        /// </summary>
        public event EventHandler<CellSelectedChangedEventArgs> CellSelectedChanged;

        /// <summary>
        /// 回放结束事件
        /// </summary>
        public event Action<int, UCVideoCell, RecordInfo> PlaybackEnd;

        /// <summary>
        /// Returns null instead of throwing for an index outside Cells.
        /// </summary>
        public UCVideoCell this[int index]
        {
            get
            {
                if (index < 0 || index > Cells.Count - 1)
                {
                    return null;
                }
                else
                    return Cells[index];
            }
        }

        /// <summary>
        /// 窗格布局
        /// </summary>
        public CellLayoutConfig CellsLayoutConfig { get; private set; }

        /// <summary>
        /// 视图模型
        /// </summary>
        public UCCellGridViewModel ViewModel
        {
            get
            {
                // Read back from DataContext, so it is null if DataContext is later set to
                // anything other than a UCCellGridViewModel.
                return DataContext as UCCellGridViewModel;
            }
            set
            {
                DataContext = value;
            }
        }
        #endregion

        #region 成员属性

        /// <summary>
        /// 当前窗口
        /// </summary>
        public UCVideoCell CellSelected
        {
            get
            {
                // Proxies the view model's selection; SelecteCell is the path that also updates
                // IsSelected flags, the marker and CellSelectedChanged.
                return ViewModel.CellSelected;
            }
            set
            {
                ViewModel.CellSelected = value;
            }
        }

        /// <summary>
        /// 全屏
        /// </summary>
        public bool IsFullScr { get; set; }

        /// <summary>
        /// 双击格子最大化
        /// </summary>
        public bool DoubleClickCellToMaxEnable { get; set; }

        /// <summary>
        /// 本地回放？
        /// </summary>
        public bool IsLocalPlayback { get; set; }

        /// <summary>
        /// SyncMode switches Play, Stop, FastPlay and the other transport methods between acting on
        /// every cell and acting only on CellSelected; PlayByTimeAsync turns it on after every play
        /// it starts.
        /// </summary>
        public bool SyncMode { get => ViewModel.SyncMode; set => ViewModel.SyncMode = value; }

        /// <summary>
        /// The device whose records are loaded; PlayByTimeAsync splits to its channel count, and
        /// download windows receive it as a parameter.
        /// </summary>
        public WELTEVIA.Model.Device CurrentDevice { get => ViewModel.CurrentDevice; set => ViewModel.CurrentDevice = value; }
        #endregion

        #region 录像文件,声明成员变量

        //标记是否初始化
        private bool _timeBarSecPosInited = false;

        /// <summary>
        /// Guards the idle-stop background task so that repeated Loaded events start it only once.
        /// </summary>
        private bool _inited = false;

        /// <summary>
        /// Created in the constructor; every time-bar call in this control goes through this
        /// instance.
        /// </summary>
        private TimeBar _timeBar = null;

        private UCRecordList _ucRecordList = null;

        /// <summary>
        /// Begin and end of the hot-key export range; MinValue marks an unset end of the pair.
        /// </summary>
        private DateTime _dateTimeExportBegin = DateTime.MinValue;

        private DateTime _dateTimeExportEnd = DateTime.MinValue;
        #endregion

        #region TimeBar事件
        //时间条的双击事件，播放时间块中的录像
        private async void TimeBar_DoubleClick(object sender, Channel channel, List<TimeSection> sections, DateTime timeClick)
        {
            try
            {
                // Double-clicking the bar plays from the clicked time through UCFlow.OpenDialog
                // for CurrentDevice. The clicked channel and sections are not used, because
                // PlayByTimeAsync chooses channels from the checked channel list.
                UCFlow.OpenDialog(CurrentDevice, async () =>
                {
                    TipBox.MessageTip.ShowWorkingTip(this.GetLangText("msgRecordFileOpening"));
                    await this.PlayByTimeAsync(timeClick);
                    TipBox.MessageTip.CloseWorkingTip();
                });
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 选择下载录像文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimeBar_DragSelectionFinished(object sender, RectSelectionEventArgs e)
        {
            try
            {
                // Only one mode is handled per drag, checked in this order: AVI export, download,
                // GPS download, export. On success the drag mode is switched off and that mode's
                // button is unchecked. On an empty result both stay on, so the user can drag
                // again.
                if (ViewModel.BtnExportAVIChecked)
                {
                    _timeBar.ClearRectSelections();
                    if (e.Selections.Count == 0)
                    {
                        TipBox.MessageTip.ShowTipCenter(this.GetLangText("msgNoRecordInSelection"));
                    }
                    else
                    {
                        _timeBar.DragSelectionEnable = false;
                        ViewModel.BtnExportAVIChecked = false;

                        // Export modes use only the sections the drag rectangle actually hit,
                        // taking the RecordInfo stored in each section's Tag.
                        List<RecordInfo> recordInfos = new List<RecordInfo>();
                        foreach (var item in e.Selections)
                        {
                            recordInfos.Add(item.Section.Tag as RecordInfo);
                        }

                        NavigationParameters parameters = new NavigationParameters();
                        parameters.Add("recordFiles", recordInfos);
                        Runtime.WindowService.Show("UCVideoToAVI", new WindowArgs() { IsModal = true, SizeToContent = SizeToContent.Manual, Title = this.GetLangText("strRecordList") }, parameters);
                    }
                }
                else if (ViewModel.BtnDownloadChecked)
                {
                    _timeBar.ClearRectSelections();
                    var beginTime = e.Begin;
                    var endTime = e.End;

                    //本通道或多选内存在的录像
                    var recordInfos = ViewModel.RecordInfos.Where(s =>
                    {
                        if (s.Begin < beginTime && beginTime < s.End)
                        {
                            return true;
                        }
                        else if (s.Begin < endTime && endTime < s.End)
                        {
                            return true;
                        }
                        else if (beginTime < s.Begin && s.Begin < endTime)
                        {
                            return true;
                        }
                        else if (beginTime < s.End && s.End < endTime)
                        {
                            return true;
                        }

                        return false;
                    }).OrderBy(s => s.ChannelNum).ToList();

                    if (recordInfos != null && recordInfos.Count() == 0)
                    {
                        TipBox.MessageTip.ShowTipCenter(this.GetLangText("msgNoRecordInSelection"));
                    }
                    else
                    {
                        _timeBar.DragSelectionEnable = false;
                        ViewModel.BtnDownloadChecked = false;

                        // The download window gets the matching records ordered by channel, the
                        // device, the current Location and the selected channel descriptions.
                        NavigationParameters parameters = new NavigationParameters();
                        parameters.Add("records", recordInfos);
                        parameters.Add("device", ViewModel.CurrentDevice);
                        parameters.Add("location", this.Location);
                        parameters.Add("ChannelsDescSelected", ViewModel.ChannelsDescSelected);
                        Runtime.WindowService.Show("UCVideoSectionsDownload", new WindowArgs() { IsModal = true, Width = 800, Height = 600, SizeToContent = SizeToContent.Manual, Title = this.GetLangText("strRecordList") }, parameters);
                    }
                }
                else if (ViewModel.BtnDownloadGpsChecked)
                {
                    _timeBar.ClearRectSelections();
                    var beginTime = e.Begin;
                    var endTime = e.End;

                    //本通道或多选内存在的录像
                    var recordInfos = ViewModel.RecordInfos.Where(s =>
                    {
                        if (s.Begin < beginTime && beginTime < s.End)
                        {
                            return true;
                        }
                        else if (s.Begin < endTime && endTime < s.End)
                        {
                            return true;
                        }
                        else if (beginTime < s.Begin && s.Begin < endTime)
                        {
                            return true;
                        }
                        else if (beginTime < s.End && s.End < endTime)
                        {
                            return true;
                        }

                        return false;
                    }).OrderBy(s => s.ChannelNum).ToList();

                    if (recordInfos != null && recordInfos.Count() == 0)
                    {
                        TipBox.MessageTip.ShowTipCenter(this.GetLangText("msgNoRecordInSelection"));
                    }
                    else
                    {
                        _timeBar.DragSelectionEnable = false;
                        ViewModel.BtnDownloadGpsChecked = false;

                        NavigationParameters parameters = new NavigationParameters();
                        parameters.Add("DateTime", e.Begin);
                        parameters.Add("device", ViewModel.CurrentDevice);
                        parameters.Add("BeginDateTime", e.Begin);
                        parameters.Add("EndDateTime", e.End);
                        parameters.Add("records", recordInfos);
                        Runtime.WindowService.Show("UCVideoSectionsGpsDownload", new WindowArgs() { IsModal = true, Width = 800, Height = 600, SizeToContent = SizeToContent.Manual, Title = this.GetLangText("strVideoGpsDownload") }, parameters);
                    }
                }
                else if (ViewModel.BtnExportChecked)
                {
                    _timeBar.ClearRectSelections();

                    if (e.Selections.Count == 0)
                    {
                        TipBox.MessageTip.ShowTipCenter(this.GetLangText("msgNoRecordInSelection"));
                    }
                    else
                    {
                        _timeBar.DragSelectionEnable = false;
                        ViewModel.BtnExportChecked = false;

                        List<RecordInfo> recordInfos = new List<RecordInfo>();
                        foreach (var item in e.Selections)
                        {
                            recordInfos.Add(item.Section.Tag as RecordInfo);
                        }

                        NavigationParameters parameters = new NavigationParameters();
                        parameters.Add("recordFiles", recordInfos);
                        Runtime.WindowService.Show("UCVideoExport", new WindowArgs() { IsModal = true, Width = 800, Height = 600, Title = this.GetLangText("strRecordExport"), SizeToContent = SizeToContent.Manual }, parameters);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        #endregion       

        #region 布局/录像/播放录像/控制

        /// <summary>
        /// 按时间同步播放
        /// </summary>
        /// <param name="playBegin"></param>
        /// <returns></returns>
        public async Task PlayByTimeAsync(DateTime playBegin)
        {
            try
            {
                // MinValue is treated as "no time" and ignored.
                if (playBegin == DateTime.MinValue)
                {
                    return;
                }

                // Any drawn play track is cleared before either path is taken.
                _timeBar.ClearPlayTrack();
                // A later time on local resources, while a playback position is known, is reached
                // by seeking every cell forward from LastTime without restarting. Going backwards,
                // remote resources or no known position fall through to a full restart.
                if (LastTime.HasValue && LastTime < playBegin && Location == ResourceLocation.Local)
                {
                    DateTime dateCurrent = LastTime.Value;
                    foreach (var item in Cells)
                    {
                        item.SeekVideo(playBegin, dateCurrent);
                    }
                }
                else
                {
                    // Full restart: stop everything and undo maximize. The window count is then
                    // made to match the device's channel count, or the time bar's channel count
                    // when no device is set.
                    this.StopAll();
                    this.CancelMax();

                    if (this.ViewModel.CurrentDevice != null)
                    {
                        if (this.CurrentWinCount != this.ViewModel.CurrentDevice.Channels.Count)
                        {
                            this.WindowSplit(this.ViewModel.CurrentDevice.Channels.Count);
                            this.UpdateLayout();
                        }
                    }
                    else
                    {
                        if (this.CurrentWinCount != this._timeBar.Channels.Count)
                        {
                            this.WindowSplit(this._timeBar.Channels.Count);
                            this.UpdateLayout();
                        }
                    }

                    // Sections from any channel whose span contains the requested time.
                    var secs = this._timeBar.GetSectionContainsDateTime(playBegin);
                    //选中要播放的通道
                    var chs = GetChannelsSelected();
                    // With no channel checked, a tip is shown and the method ends without moving
                    // the pointer or setting SyncMode.
                    if(chs.Count == 0)
                    {
                        TipBox.MessageTip.ShowTipCenter("No channel selected.");
                        return;
                    }

                    // With no section at the requested time, each checked channel plays its
                    // earliest record beginning after that time, in the cell whose index equals
                    // the channel number. The pointer then moves to the earliest such begin among
                    // all loaded records. Asking for 09:00 when records start at 09:20 on CH1 and
                    // 09:40 on CH2 puts the pointer at 09:20.
                    if (secs.Count == 0)
                    {
                        var records = ViewModel.RecordInfos.Where(s => s.Begin > playBegin).OrderBy(s => s.Begin);

                        // Nothing starting later means nothing to play; the method returns before
                        // SyncMode or the pointer change.
                        if (records.Count() < 1)
                        {
                            return;
                        }

                        //按顺序遍历每个通道，播放和指定时间节点最近的录像文件
                        var recordInfos = new List<RecordInfo>();
                        foreach (var item in chs)
                        {
                            RecordInfo record = records.FirstOrDefault(s => item == s.ChannelNum);
                            if (record != null)
                            {
                                var rs = await PlayRecordInfoAsync(record, record.Begin, record.ChannelNum);
                            }
                        }

                        playBegin = records.FirstOrDefault().Begin;
                    }
                    else
                    {
                        //获得选中通道的section
                        System.Collections.Generic.List<TimeBarVs.TimeSection> secsSelected = secs.FindAll(s => chs.Contains(s.CH.Index));

                        var recordInfos = new List<RecordInfo>();

                        // Unsynchronized: the n-th matching section plays in Cells[n], so cell
                        // position follows section order, not channel number. Checked channels 0
                        // and 2 fill cells 0 and 1.
                        if (!IsSync)
                        {
                            for (int i = 0; i < secsSelected.Count; i++)
                            {
                                TimeBarVs.TimeSection section = secsSelected[i];
                                RecordInfo record = section.Tag as RecordInfo;

                                if (record != null)
                                {
                                    recordInfos.Add(record);
                                    var rs = await PlayRecordInfoAsync(record, playBegin, Cells[i]);
                                }
                            }
                        }
                        else
                        {
                            // Synchronized: one call plays all matching sections. They are given
                            // as a 1-based channel list, such as "1;3" for channels 0 and 2,
                            // together with the device number of the first section's record.
                            var deiceNo = (secsSelected.FirstOrDefault().Tag as RecordInfo).DeviceNo;

                            var rs = await this.PlayRecordInfoAsync(string.Join(";",
                                secsSelected.Select(d => (d.Tag as RecordInfo).ChannelNum + 1).ToList()),
                                 deiceNo, playBegin);
                        }
                    }
                }

                // Set after either path so that later transport commands act on all cells.
                SyncMode = true;
                //更新指针
                this._timeBar.TimePointerVisible = true;
                this._timeBar.SetPointerPos(playBegin);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void UCCellGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The marker is positioned from the grid's actual size, so any resize has to move it.
            UpdateCurrentCellMarker();
        }

        private void UCPlayerGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Selection comes first so the marker has a cell. If no layout exists yet, a 3x3
            // default is applied and the first cell is selected again, because the earlier call
            // found Cells empty and did nothing.
            SelecteCell(0);

            if (CurrentWinCount == 0)
            {
                WindowSplit(CellLayoutPrefabs.CreateWins(3, 3));
                SelecteCell(0);
            }

            if (!_inited)
            {
                _inited = true;

                //启动后台作业，参数配置停止播放
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        while (!Runtime.ExitApp)
                        {
                            if (LocalParamManager.Config.Video.CloseVideoIdle)
                            {
                                long idel = VSBase.Helper.GetIdleTick();
                                int closeVideoIdleSeconds = LocalParamManager.Config.Video.CloseVideoIdleSeconds;

                                if ((idel / 1000) >= closeVideoIdleSeconds)
                                {
                                    AppDispatcher.BeginInvoke(() =>
                                    {
                                        //停止播放的Cell
                                        var cellsToStop = this.Cells.FindAll(c => c.ViewModel.PlayMode == PlayMode.Live || c.ViewModel.PlayMode == PlayMode.PlaybackRemote);
                                        foreach (var item in cellsToStop)
                                        {
                                            item.StopPlay();
                                        }

                                        // Clearing LastTime makes the next PlayByTimeAsync restart
                                        // rather than seek from a position that no longer plays.
                                        LastTime = null;
                                    });
                                }
                            }

                            System.Threading.Thread.Sleep(10 * 1000);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Exp(ex);
                    }
                });
            }

            // Playback from PlayBeginOnLoad is queued from a pool thread after 500 ms and then
            // dispatched to the UI thread. The pointer is forced back to PlayBeginOnLoad
            // afterwards, overriding any later record begin that PlayByTimeAsync moved it to.
            if (PlayBeginOnLoad.HasValue)
            {
                this.StopAll();//修复NX下视频播放启动过快的问题
                Task.Run(() =>
                {
                    System.Threading.Thread.Sleep(500);
                    AppDispatcher.BeginInvoke(async () =>
                    {
                        await this.PlayByTimeAsync(this.PlayBeginOnLoad.Value);
                        _timeBar.SetPointerPos(this.PlayBeginOnLoad.Value);
                    });
                });
            }
        }

        /// <summary>
        /// 创建窗格
        /// </summary>
        private UCVideoCell CreateCell()
        {
            try
            {
                // Each new cell is wired to this grid's handlers and given the icon settings
                // stored by SetCellIconVisible, SetCellIcon, SetCellIconSize and SetCellIconBrush.
                // Cells created by later layouts therefore match the ones already shown. A failure
                // yields null, which WindowSplit skips.
                var cell = new UCVideoCell();
                cell.ViewModel.IconVisible = _cellIconVisible;
                cell.TreeNodeDroped += Cell_TreeNodeDroped;
                cell.CellEvent += cell_CellEvent;
                cell.PlaybackProgressEvent += Cell_PlaybackProgressEvent;
                cell.Container = this;
                cell.CellIconClick += c => { CellIconClick?.Invoke(c); };
                // Focus moves to the grid on any press inside a cell, so the hot keys keep working
                // after clicking video.
                cell.PreviewMouseDown += (s, e) => { this.Focus(); };
                // When a cell's playback ends, the timeline channel of the ended record is
                // searched. The first section starting at or after the record's end plays
                // in the same cell.
                cell.PlayEnd += async (playHandle, sender, record) => 
                {
                    try
                    {
                        this.PlaybackEnd?.Invoke(playHandle, sender, record);
                        // Time-bar channels are indexed by the record's ChannelNum, so row order
                        // has to follow channel numbers. PlaybackEnd listeners are notified before
                        // the next record starts in the same cell.
                        var nextSection = _timeBar.Channels[record.ChannelNum].Sections.Find(s => s.BeginTime >= record.End);
                        if (nextSection != null)
                        {
                            var nextRecord = nextSection.Tag as RecordInfo;
                            if (nextRecord != null)
                            {
                                await sender.PlayRecordInfo(nextRecord, nextRecord.Begin);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Exp(ex);
                    }
                };

                // The defaults (null icon, zero size, null brush) leave the cell's own values in
                // place.
                if (_cellIcon != null)
                {
                    cell.ViewModel.Icon = _cellIcon;
                }

                if (_cellIconSize > 0)
                {
                    cell.ViewModel.IconSize = _cellIconSize;
                }

                if (_cellIconBrush != null)
                {
                    cell.ViewModel.IconBrush = _cellIconBrush;
                }

                return cell;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return null;
            }
        }

        private void ExportRecords(DateTime begin, DateTime end)
        {
            try
            {
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 播放进度事件
        /// </summary>
        /// <param name="videoCell"></param>
        /// <param name="currentTimePlay"></param>
        /// <param name="percent"></param>
        private void Cell_PlaybackProgressEvent(UCVideoCell videoCell, DateTime currentTimePlay, double percent)
        {
            try
            {
                PlaybackProgressEvent?.Invoke(videoCell, currentTimePlay, percent);

                // Kept as the seek origin for PlayByTimeAsync; with several cells playing,
                // whichever reported last wins.
                LastTime = currentTimePlay;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void Cell_TreeNodeDroped(UCVideoCell cell, TreeNode node)
        {
            try
            {
                // Only device nodes are handled; any other node type, or a null cell or node, is
                // ignored.
                if (node == null || cell == null)
                    return;

                if (node.ModelTypes == ModelTypes.Device)
                {
                    // Channels are filled into consecutive cells starting at the drop target,
                    // skipping channels with VideoLost and stopping at the last cell. Dropping a
                    // four-channel device on cell 7 of 9 fills cells 7 and 8 with channels 0 and
                    // 1, and the rest are dropped.
                    var device = DataCore.DataEntry.Instance.GetAll<Device>().FirstOrDefault(d => d.ID == node.ID);
                    var num = cell.Index;
                    for (int i = 0; i < device.Channels.Count; i++)
                    {
                        if (device.Channels[i].VideoLost)
                        {
                            continue;
                        }
                        else
                        {
                            Cells[num].StartLiveView(device.Channels[i]);
                            num++;
                            if (num >= Cells.Count)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// cell播放事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void cell_CellEvent(object sender, CellEventArgs e)
        {
            try
            {
                var cell = sender as UCVideoCell;

                // Stops every playing cell whose channel belongs to the same device as the
                // requesting cell.
                if (e.EventType == CellEventType.StopDevice)
                {
                    StopAll(cell.ViewModel.VideoChannel.DVR.DeviceNo);
                }
                else if (e.EventType == CellEventType.StopAllRequest)
                {
                    StopAll();
                }
                else if (e.EventType == CellEventType.PlayStoped)
                {
                    // The pointer is hidden only when the stopped cell is the selected one.
                    if (cell == CellSelected)
                    {
                        _timeBar.TimePointerVisible = false;
                    }

                    // LastTime is kept while any cell still plays, so the remaining cells can
                    // still be seeked.
                    if (Cells.Count(d => d.ViewModel.PlayMode != PlayMode.None) == 0)
                        LastTime = null;

                    _timeBar.ClearPlayTrack();
                }
                else if (e.EventType == CellEventType.SelectDownloadSection)
                {
                    // The drag then reaches TimeBar_DragSelectionFinished, which picks the action
                    // from the checked view-model button.
                    _timeBar.DragSelectionEnable = true;
                }
                else if (e.EventType == CellEventType.ChannelCheckedChanged)
                {
                        // A toggle from a cell only rebuilds that channel's row on the time bar;
                        // unlike the view-model handler, the record list is not refreshed here.
                        _timeBar.ClearSections(e.CHNumber);
                    if (e.IsChecked)
                    {
                        FilterRecordsByChannel(e.CHNumber);
                    }
                }
                else if (e.EventType == CellEventType.MouseDown)
                {
                    SelecteCell(sender as UCVideoCell);
                }
                else if (e.EventType == CellEventType.DoubleClick)
                {
                    // With a cell already maximized, any double-click restores the layout.
                    // Otherwise, in the Live module a cell whose channel is not playing starts
                    // live view through UCFlow.OpenDialog, and any other cell is maximized.
                    if (this.DoubleClickCellToMaxEnable)
                    {
                        if (this._cellMax == null)
                        {
                            UCVideoCell videoCell = sender as UCVideoCell;
                            if (Runtime.ModuleManager.CurrentModule == ModuleTypes.Live && videoCell.ViewModel.VideoChannel != null && !videoCell.ViewModel.VideoChannel.IsPlaying)
                            {
                                UCFlow.OpenDialog(videoCell.ViewModel.VideoChannel.DVR, () =>
                                {
                                    videoCell.StartLiveView(videoCell.ViewModel.VideoChannel);
                                });
                            }
                            else
                            {
                                MaxCell(videoCell);
                            }
                        }
                        else
                        {
                            CancelMax();
                        }
                    }
                }
                else if (e.EventType == CellEventType.ButtonStopClick)
                {
                        StopAll();
                }
                else if (e.EventType == CellEventType.RequestPlayback)
                {
                    // Requesting playback without a time uses the pointer. If it sits inside a
                    // section, play starts there. Otherwise play starts at the first section
                    // beginning to its right, and if none exists it wraps to the earliest section.
                    var secs = _timeBar.GetAllSections();

                    if (secs.Count == 0)
                        return;

                    // Sorting by begin makes Find return the earliest matching section, and makes
                    // secs[0] the earliest overall.
                    secs.Sort(new Comparison<TimeSection>((x, y) =>
                    {
                        return x.BeginTime.CompareTo(y.BeginTime);
                    }));

                    var secAtTimeline = secs.Find(s => s.BeginTime <= _timeBar.GetPointerValue() && s.EndTime >= _timeBar.GetPointerValue());

                    if (secAtTimeline != null)
                    {
                        await PlayByTimeAsync(_timeBar.GetPointerValue());
                    }
                    else
                    {
                        var secRight = secs.Find(s => s.BeginTime > _timeBar.GetPointerValue());
                        if (secRight != null)
                        {
                            _timeBar.SetPointerValue(secRight.BeginTime);
                            await PlayByTimeAsync(secRight.BeginTime);
                        }
                        else
                        {
                            _timeBar.SetPointerValue(secs[0].BeginTime);
                            await PlayByTimeAsync(secs[0].BeginTime);
                        }
                    }
                }
                else if (e.EventType == CellEventType.OpenSound)
                {
                    // Opening sound in one cell closes it in all others, so only one cell is
                    // audible at a time.
                    foreach (var item in Cells)
                    {
                        if (item == cell)
                        {
                            continue;
                        }
                        else
                            item.CloseSound();
                    }
                }

                // Every event, handled or not, is forwarded afterwards to CellEvent listeners,
                // with the cell as sender.
                CellEvent?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }        
        #region 动画
        /// <summary>
        /// Moves the four corner markers over 300 ms to frame the selected cell, or to the grid's
        /// corners while a cell is maximized. Positions assume equal rows and columns across the
        /// grid's actual size.
        /// </summary>
        private void UpdateCurrentCellMarker()
        {
            try
            {
                if (_sbSelectedMar != null)
                {
                    (_sbSelectedMar as Storyboard).Begin();
                }

                var duration = 300;
                if (this._cellMax != null)
                {
                    this.DoTranslate(translateTransformLeftUp, 0, 0, duration);
                    this.DoTranslate(translateTransformRightUp, grid.ActualWidth, 0, duration);
                    this.DoTranslate(translateTransformLeftBottom, 0, grid.ActualHeight, 300);
                    this.DoTranslate(translateTransformRightBottom, grid.ActualWidth, grid.ActualHeight, 300);
                    return;
                }

                // With no selection the markers stay where they are.
                if (CellSelected == null)
                {
                    return;
                }

                leftUp.Margin = new Thickness(0);

                // With a 900-wide grid of 3 columns, a cell at column 1 spanning 2 gives a left x
                // of 300 and a right x of 900. Top and left corners are then pulled in by 1 and
                // right and bottom corners pushed out by 3.
                var lux = grid.ActualWidth / CellsLayoutConfig.Col * CellSelected.ColIndex;
                var luy = grid.ActualHeight / CellsLayoutConfig.Row * CellSelected.RowIndex;

                var rux = grid.ActualWidth / CellsLayoutConfig.Col * (CellSelected.ColIndex + CellSelected.ColSpanEx);
                var ruy = luy;

                var lbx = lux;
                var lby = grid.ActualHeight / CellsLayoutConfig.Row * (CellSelected.RowIndex + CellSelected.RowSpanEx);

                var rbx = rux;
                var rby = lby;
                DoTranslate(translateTransformLeftUp, lux - 1, luy - 1, duration);
                DoTranslate(translateTransformRightUp, rux + 3, ruy - 1, duration);
                DoTranslate(translateTransformLeftBottom, lbx - 1, lby + 3, duration);
                DoTranslate(translateTransformRightBottom, rbx + 3, rby + 3, duration);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Animates X and Y separately to the target over the given milliseconds, on a spline that
        /// rises steeply and levels off. With no From value, each animation starts at the
        /// transform's current value, so a new call during a move continues from where the marker
        /// is.
        /// </summary>
        private void DoTranslate(TranslateTransform trans, double x, double y, double duration)
        {
            var dAniX = new DoubleAnimationUsingKeyFrames();
            var skfX = new SplineDoubleKeyFrame(x, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(duration))
                , new KeySpline()
                {
                    ControlPoint1 = new System.Windows.Point() { X = 0, Y = 0.66 },
                    ControlPoint2 = new System.Windows.Point() { X = 0, Y = 1 }
                });
            dAniX.KeyFrames.Add(skfX);

            var dAniY = new DoubleAnimationUsingKeyFrames();
            var skfY = new SplineDoubleKeyFrame(y, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(duration))
                , new KeySpline()
                {
                    ControlPoint1 = new System.Windows.Point() { X = 0, Y = 0.66 },
                    ControlPoint2 = new System.Windows.Point() { X = 0, Y = 1 }
                });
            dAniY.KeyFrames.Add(skfY);

            trans.BeginAnimation(TranslateTransform.XProperty, dAniX);
            trans.BeginAnimation(TranslateTransform.YProperty, dAniY);
        }
        #endregion //动画

        #region 窗格最大化

        /// <summary>
        /// The maximized cell, or null. The double-click handler, UpdateCurrentCellMarker and
        /// CancelMax all consult it.
        /// </summary>
        private UCVideoCell _cellMax = null;

        /// <summary>
        /// 取消窗格最大化
        /// </summary>
        private void CancelMax()
        {
            // Restores the cell to the row, column and spans that WindowSplit recorded on it, then
            // makes every cell visible again.
            if (_cellMax == null)
                return;

            Grid.SetRow(_cellMax, _cellMax.RowIndex);
            Grid.SetColumn(_cellMax, _cellMax.ColIndex);
            Grid.SetColumnSpan(_cellMax, _cellMax.ColSpanEx);
            Grid.SetRowSpan(_cellMax, _cellMax.RowSpanEx);
            Panel.SetZIndex(_cellMax, 0);
            _cellMax = null;

            foreach (var c in Cells)
            {
                c.Visibility = Visibility.Visible;
            }

            UpdateCurrentCellMarker();
        }

        private void MaxCell(UCVideoCell sender)
        {
            _cellMax = sender;
            if (_cellMax != null)
            {
                Grid.SetRow(_cellMax, 0);
                Grid.SetColumn(_cellMax, 0);
                // A span of 1000 exceeds the rows and columns of any layout the window cap allows,
                // and Grid limits spans to what exists, so the cell covers the whole grid. The
                // high ZIndex keeps it above its collapsed siblings.
                Grid.SetColumnSpan(_cellMax, 1000);
                Grid.SetRowSpan(_cellMax, 1000);
                Panel.SetZIndex(_cellMax, 10000);

                foreach (var c in Cells)
                {
                    if (c == _cellMax)
                    {
                        continue;
                    }

                    c.Visibility = Visibility.Collapsed;
                }

                UpdateCurrentCellMarker();
            }
        }
        #endregion //窗格最大化
        #endregion //布局/录像/播放录像/控制

        #region 帮助方法
        private void FilterRecordsByChannel(int chIndex)
        {
            // Feeds one channel's records to the time bar; the row itself is cleared by the caller
            // beforehand.
            IEnumerable<RecordInfo> rs = ViewModel.RecordInfos.Where(f => f.ChannelNum == chIndex);
            ShowRecordsOnTimeBar(rs);
        }

        private void FilterRecordsByChannelsSelected()
        {
            var channels = GetChannelsSelected();
            // Refreshes the record list to the records of every checked channel.
            IEnumerable<RecordInfo> rs = ViewModel.RecordInfos.Where(r => channels.Contains(r.ChannelNum));
            _ucRecordList?.ShowRecordInfo(rs);
        }

        /// <summary>
        /// Adds one section per record from a pool thread, coloured red for alarm records and blue
        /// otherwise. If any records were given, the bar is then panned on the UI thread to centre
        /// the first section, but only once the bar has a width.
        /// </summary>
        private async void ShowRecordsOnTimeBar(IEnumerable<RecordInfo> recordInfos)
        {
            await Task.Run(() =>
            {
                try
                {
                    foreach (var item in recordInfos)
                    {
                        _timeBar.AddSection(new TimeSection()
                        {
                            BeginTime = item.Begin,
                            EndTime = item.End,
                            Tag = item,
                            Background = item.RecordType == RecordType.Alarm ? Brushes.Red : Brushes.RoyalBlue,
                        }, item.ChannelNum, false);
                    }

                    if (recordInfos.Any())
                    {
                        AppDispatcher.BeginInvoke(() =>
                        {
                            if (this._timeBar.ActualWidth > 0)
                            {
                                this._timeBar.PanTo(_timeBar.ActualWidth / 2, _timeBar.GetFirstSection().BeginTime);//首个录像文件居中
                            }
                        });
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            });
        }
        #endregion //辅助方法

        #region 成员事件

        /// <summary>
        /// 音量控制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sliderVolume_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (CellSelected != null)
                {
                    // The volume is applied only when the mouse is released, and only to the
                    // selected cell.
                    CellSelected.ViewModel.VolumeControlCommand.Execute((sender as Slider).Value);
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }        

        /// <summary>
        /// 下载录像按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDownload_Click(object sender, RoutedEventArgs e)
        {
            // Each mode button only turns drag selection on or off; TimeBar_DragSelectionFinished
            // chooses the action from the view model's checked flags.
            _timeBar.DragSelectionEnable = btnDownload.IsChecked;
        }


        /// <summary>
        /// 合成录像按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            _timeBar.DragSelectionEnable = btnExport.IsChecked;
        }

        /// <summary>
        /// 下载AVI按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExportAVI_Click(object sender, RoutedEventArgs e)
        {
            _timeBar.DragSelectionEnable = btnExportAVI.IsChecked;
        }

        /// <summary>
        /// 全屏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFullScr_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FullScr();
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        #endregion //成员事件
        #region 成员方法


        /// <summary>
        /// 启动实时预览,ucCell.ViewModel.Connected = true
        /// 开始预览设备上的摄像机
        /// </summary>
        /// <param name="cam"></param>
        /// <returns></returns>
        public bool StartLiveView(VideoChannel cam)
        {
            try
            {
                // A channel already playing somewhere is not opened twice; that cell is selected
                // instead and the call reports success.
                var find = Cells.FirstOrDefault(s => s.ViewModel?.VideoChannel?.ID == cam.ID && s.ViewModel?.VideoChannel?.IsPlaying == true);
                if (find != null)
                {
                    SelecteCell(find);
                    return true;
                }

                // The first idle cell in layout order takes the channel. With no idle cell the
                // call returns false and nothing starts.
                var cellFree = Cells.Find(c => c.ViewModel.PlayMode == PlayMode.None);
                if (cellFree != null)
                {
                    cellFree.StartLiveView(cam);
                }

                if (cellFree == null)
                {
                    return false;
                }

                // Reselecting a cell that was already selected refreshes the marker and raises
                // CellSelectedChanged for it.
                if (cellFree.ViewModel.IsSelected)
                {
                    SelecteCell(cellFree);
                }

                // The recording goes under the configured download path, in a folder named by
                // device number. The file name is the channel name, an underscore and the current
                // UTC file time, with an .mp4 extension.
                if (LocalParamManager.Config.Video.RecordWhileBroadcasting)
                {
                    cellFree.RecordWhileBroadcasting(cam,
                                System.IO.Path.Combine(LocalParamManager.Config.Video.DownloadPath, cam.DVR.DeviceNo,
                               cam.Name + "_" + DateTime.Now.ToFileTimeUtc().ToString() + ".mp4"), true);
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return false;
            }
        }

        /// <summary>
        /// 播放本地或远端录像文件
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public async Task<bool> PlayRecordInfoAsync(RecordInfo file, DateTime? begin = null, UCVideoCell cell = null)
        {
            try
            {
                if (file == null)
                    return false;

                // Target cell: the given cell, else the first idle cell, else the selected cell.
                var cellFree = cell ?? this.Cells.Find(c => c.ViewModel.PlayMode == PlayMode.None);
                if (cellFree != null)
                {
                    await cellFree.PlayRecordInfo(file, begin ?? file.Begin);
                }
                else
                {
                    UCVideoCell cellSelected = this.Cells.Find(c => c.ViewModel.IsSelected == true);
                    if (cellSelected != null)
                    {
                        await cellSelected.PlayRecordInfo(file, begin ?? file.Begin);
                    }
                }

                // Returns true whenever no exception occurs, including when neither an idle nor a
                // selected cell was found.
                return true;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return false;
            }
        }

        /// <summary>
        /// 回放多个设备中通道录像
        /// </summary>
        /// <param name="chs"></param>
        /// <param name="deviceNo"></param>
        /// <param name="begin"></param>
        /// <returns></returns>
        public async Task<bool> PlayRecordInfoAsync(string chs, string deviceNo, DateTime begin)
        {
            try
            {
                // Channels are assigned to cells from the first cell onward, whatever those cells
                // were showing; each is stopped first.
                var frees = Cells.ToList();
                var deice = DataEntry.Instance.GetModel<Device>(d => d.DeviceNo == deviceNo);

                // The channel string is 1-based and separated by semicolons, so "1;3" puts device
                // channel index 0 into cell 0 and index 2 into cell 1, titled "<device> - CH1" and
                // "<device> - CH3".
                string[] ch = chs.Split(';');

                for (int i = 0; i < ch.Length; i++)
                {
                    frees[i].StopPlay();
                    frees[i].ViewModel.VideoChannel = deice.Channels[int.Parse(ch[i]) - 1];
                    frees[i].ViewModel.PlayTitle = string.Format("{0} - {1}", deice.Name, "CH" + ch[i]);
                    frees[i].ViewModel.PlayStatus = PlayStatus.Pause;
                    frees[i].ViewModel.PlayMode = PlayMode.PlaybackRemote;
                }

                // The handles of all cells in the grid, not only the assigned ones, go to the
                // synchronized call.
                var cellFree = frees.Select(d => d.CtrlHandle).ToArray();

                int hc = -1;
                if (cellFree != null)
                {
                    // One synchronized call on the first cell returns a single play handle, which
                    // every assigned cell then shares.
                    hc = await frees[0].PlayRecordSync(chs, deviceNo, begin, cellFree);
                }

                // Titles, paused status and remote-playback mode are applied again after the call,
                // together with the shared handle and a buffering tip.
                for (int i = 0; i < ch.Length; i++)
                {
                    frees[i].ViewModel.PlayTitle = string.Format("{0} - {1}", deice.Name, "CH" + ch[i]);
                    frees[i].ViewModel.PlayStatus = PlayStatus.Pause;
                    frees[i].ViewModel.PlayMode = PlayMode.PlaybackRemote;
                    frees[i].PlayHandle = hc;
                    frees[i].UpdateStateTip(Localization.GetLanguageText("msgBuffering"));
                }

                return true;
            }
            catch(Exception ex)
            {
                Logger.Exp(ex);

                return false;
            }
        }

        /// <summary>
        /// 播放本地或远端录像文件
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public async Task<bool> PlayRecordInfoAsync(RecordInfo file, DateTime playBegin, int cellIndex)
        {
            try
            {
                if (file == null)
                    return false;

                // The index is checked against CurrentWinCount, the windows actually placed,
                // rather than Cells.Count.
                if (cellIndex < 0 || cellIndex > CurrentWinCount - 1)
                    return false;

                UCVideoCell cell = this.Cells[cellIndex];
                if (cell != null)
                {
                    await cell.PlayRecordInfo(file, playBegin);
                }
                else
                {
                    UCVideoCell cellSelected = this.Cells.Find(c => c.ViewModel.IsSelected == true);
                    if (cellSelected != null)
                    {
                        await cellSelected.PlayRecordInfo(file, playBegin);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return false;
            }
        }

        public void PlayRecordInfos(List<RecordInfo> files, DateTime playBegin)
        {
            // Stops everything, splits to the file count and hands the first N cell handles to one
            // local multi-file play call. Three files give a 2x2 layout, with the fourth cell left
            // unused.
            StopAll();

            WindowSplit(files.Count);
            List<IntPtr> cellFree = new List<IntPtr>();
            for (int i = 0; i < files.Count; i++)
            {
                cellFree.Add(Cells[i].CtrlHandle);
            }

            ErrorCodes rs = DataEntry.Instance.MediaService.PlayLocalFiles(out int hc, files, playBegin, cellFree);
        }

        /// <summary>
        /// 视频窗口布局设置
        /// </summary>
        /// <param name="cfg">窗口布局</param>
        public bool WindowSplit(WELTEVIA.Infrastructure.LocalParam.CellLayoutConfig cfg)
        {
            try
            {
                // A missing config, or zero rows or columns, is rejected before any cell is
                // touched.
                if (cfg == null || cfg.Col == 0 || cfg.Row == 0)
                    return false;

                var gridCount = cfg.Row * cfg.Col;
                var blockCount = cfg.Blocks.Count;
                var blockPlaceCount = 0;

                for (int i = 0; i < cfg.Blocks.Count; i++)
                {
                    blockPlaceCount += cfg.Blocks[i].Items.Count;
                }

                // A merged block replaces all its positions with one window. A 3x3 grid with one
                // block covering four positions needs 9 - 4 + 1 = 6 windows.
                var windowNum = gridCount - blockPlaceCount + cfg.Blocks.Count;
                if (windowNum > _maxWinCount)
                {
                    return false;
                }

                // Existing cells are reused, so cells that keep their index keep their playback
                // across layouts; only the missing ones are created.
                for (int i = Cells.Count; i < windowNum; i++)
                {
                    var win = CreateCell();

                    if (win == null)
                        continue;

                    Cells.Add(win);
                }


                // Surplus cells at the end are stopped and removed; the index steps back after
                // each removal so the next entry is not skipped.
                for (int i = windowNum; i < Cells.Count; i++)
                {
                    Cells[i].StopPlay();
                    Cells.RemoveAt(i);
                    i--;
                }

                int currentWinCountOld = CurrentWinCount;
                CellsLayoutConfig = cfg;
                // All placements are rebuilt from scratch, including the row and column
                // definitions.
                grid.Children.Clear();
                grid.ColumnDefinitions.Clear();
                grid.RowDefinitions.Clear();

                int currentWindow = 0;

                for (int i = 0; i < cfg.Row; i++)
                {
                    grid.RowDefinitions.Add(new RowDefinition());
                }

                for (int i = 0; i < cfg.Col; i++)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition());
                }

                // Positions are visited row by row. Each free position takes the next cell, and a
                // block takes one cell at the first of its positions reached.
                for (int i = 0; i < cfg.Row; i++)
                {
                    for (int j = 0; j < cfg.Col; j++)
                    {
                        CellBlock block = null;
                        for (int k = 0; k < cfg.Blocks.Count; k++)
                        {
                            for (int m = 0; m < cfg.Blocks[k].Items.Count; m++)
                            {
                                var pos = cfg.Blocks[k].Items[m];
                                if (j == pos.X && i == pos.Y)
                                {
                                    block = cfg.Blocks[k];
                                    break;
                                }
                            }
                            if (block != null)
                            {
                                break;
                            }
                        }

                        var cell = Cells[currentWindow];

                        if (block == null)
                        {
                            grid.Children.Add(cell);
                            Grid.SetRow(cell, i);
                            Grid.SetColumn(cell, j);
                            Grid.SetRowSpan(cell, 1);
                            Grid.SetColumnSpan(cell, 1);
                            cell.RowIndex = i;
                            cell.ColIndex = j;
                            cell.RowSpanEx = 1;
                            cell.ColSpanEx = 1;
                        }
                        else
                        {
                            // Spans come from the block's first and last items, which have to be
                            // its top-left and bottom-right positions. Items
                            // (1,0),(2,0),(1,1),(2,1) give a column span of 2 and a row span of 2.
                            if (block.Placed == false)
                            {
                                block.Placed = true;
                                var colSpan = block.Items[block.Items.Count - 1].X - block.Items[0].X + 1;
                                var rowSpan = block.Items[block.Items.Count - 1].Y - block.Items[0].Y + 1;

                                grid.Children.Add(cell);
                                Grid.SetRow(cell, i);
                                Grid.SetColumn(cell, j);
                                Grid.SetRowSpan(cell, rowSpan);
                                Grid.SetColumnSpan(cell, colSpan);
                                cell.RowIndex = i;
                                cell.ColIndex = j;
                                cell.RowSpanEx = rowSpan;
                                cell.ColSpanEx = colSpan;
                            }
                            else
                            {
                                // Later positions of an already placed block consume no cell.
                                continue;
                            }
                        }

                        // RowIndex, ColIndex and the span values saved above are what CancelMax
                        // and UpdateCurrentCellMarker rely on.
                        cell.Margin = new Thickness(2, 2, 2, 2);
                        currentWindow++;
                    }
                }

                CurrentWinCount = currentWindow;

                // With a single window, or when nothing is selected, the first cell becomes
                // selected.
                if (CurrentWinCount == 1 || CellSelected == null)
                {
                    SelecteCell(0);
                }

                // The corner marker is hidden when only one window exists.
                gridSelectedMar.Visibility = CurrentWinCount == 1 ? Visibility.Collapsed : Visibility.Visible;

                UpdateCurrentCellMarker();

                ViewModel.UpdateCellLayoutItemSelected(CurrentWinCount);

                return true;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return false;
            }
        }

        /// <summary>
        /// 视频窗口布局设置
        /// </summary>
        /// <param name="num">视频窗口数量</param>
        public bool WindowSplit(int num)
        {
            try
            {
                if (num < 1)
                    return false;

                CancelMax();

                //用横竖窗数创建布局
                double sqrt = Math.Pow(num, 0.5);
                // Square counts map straight to an n-by-n grid: 1, 4, 9, 16 and so on.
                if (sqrt * sqrt == num)
                {
                    WindowSplit(CellLayoutPrefabs.CreateWins((int)sqrt, (int)sqrt));
                    return true;
                }

                //用预设方案创建布局
                if (num <= 4)
                {
                    WindowSplit(4);
                }
                else if (num == 5 || num == 6)
                {
                    WindowSplit(CellLayoutPrefabs.Win6);
                }
                else if (num == 7)
                {
                    WindowSplit(CellLayoutPrefabs.Win7);
                }
                else if (num == 8)
                {
                    WindowSplit(CellLayoutPrefabs.Win8);
                }
                else
                {
                    if (sqrt > (int)sqrt)
                        WindowSplit((int)Math.Pow((int)(sqrt + 1), 2));
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return false;
            }
        }

        public void SetAspectRatio(AspectRatios aspectRatio)
        {
            foreach (var item in Cells)
            {
                item.AspectRatio = aspectRatio;
            }
        }

        /// <summary>
        /// 选中窗口
        /// </summary>
        /// <param name="index">位置</param>
        public void SelecteCell(int index)
        {
            // Out-of-range indexes, including any index while Cells is empty, are ignored.
            if (index < 0 || index >= Cells.Count)
                return;

            SelecteCell(Cells[index]);
        }

        /// <summary>
        /// 选中窗口
        /// </summary>
        /// <param name="cell">窗口</param>
        public void SelecteCell(UCVideoCell cell)
        {
            try
            {
                if (cell == null)
                    return;

                // If the cell is already the only selected one, just the marker and the event are
                // refreshed; CellLastSelected then equals CellSelected. Otherwise every selected
                // flag is cleared before the new cell is marked.
                var cellLastSelectd = this.Cells.FindAll(c => c.ViewModel.IsSelected);
                if (cellLastSelectd.Count == 1 && cellLastSelectd[0] == cell) 
                {
                    UpdateCurrentCellMarker();
                    if (this.CellSelectedChanged != null)
                    {
                        var eSelectChanged = new CellSelectedChangedEventArgs() { CellLastSelected = cellLastSelectd.Count > 0 ? cellLastSelectd[0] : null, CellSelected = cell };
                        this.CellSelectedChanged(this, eSelectChanged);
                    }
                    return;
                }

                foreach (var item in cellLastSelectd)
                {
                    item.ViewModel.IsSelected = false;
                }

                cell.ViewModel.IsSelected = true;
                CellSelected = cell;
                UpdateCurrentCellMarker();
                if (this.CellSelectedChanged != null)
                {
                    var eSelectChanged = new CellSelectedChangedEventArgs() { CellLastSelected = cellLastSelectd.Count > 0 ? cellLastSelectd[0] : null, CellSelected = cell };
                    this.CellSelectedChanged(this, eSelectChanged);
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }


        /// <summary>
        /// 停止播放
        /// </summary>
        /// <param name="deviceNo"></param>
        public void StopAll(string deviceNo)
        {
            try
            {
                // Only cells that are playing and whose channel belongs to the given device are
                // stopped. AllStopped is still raised even when no cell matched.
                var cellToStop = this.Cells.FindAll(c => c.ViewModel.PlayMode != PlayMode.None && c.ViewModel.VideoChannel.DVR.DeviceNo == deviceNo);
                foreach (var item in cellToStop)
                {
                    item.StopPlay();
                }

                CellEvent?.Invoke(this, new CellEventArgs() { EventType = CellEventType.AllStopped });

                //清除光标
                LastTime = null;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 停止播放
        /// </summary>
        public void StopAll()
        {
            try
            {
                // Stops every cell that is not idle, raises AllStopped and clears LastTime, so the
                // next time-based play restarts instead of seeking.
                var cellToStop = this.Cells.FindAll(c => c.ViewModel.PlayMode != PlayMode.None);
                foreach (var item in cellToStop)
                {
                    item.StopPlay();
                }

                CellEvent?.Invoke(this, new CellEventArgs() { EventType = CellEventType.AllStopped });

                //清除光标
                LastTime = null;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 全屏
        /// </summary>
        public void FullScr()
        {
            try
            {
                // Full screen applies to gridVideo; the constructor's AfterFullScr and ExitFullScr
                // handlers then update IsFullScr and the marker.
                FullScreenHelper.Full(gridVideo);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 退出全屏
        /// </summary>
        public void ExitFullScr()
        {
            try
            {
                FullScreenHelper.ExitFull(gridVideo);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Stored so that CreateCell gives the same visibility to cells created later.
        /// </summary>
        private Visibility _cellIconVisible = Visibility.Visible;
        /// <summary>
        /// 控制通道号显示
        /// </summary>
        /// <param name="visible"></param>
        public void SetCellIconVisible(Visibility visible)
        {
            try
            {
                AppDispatcher.BeginInvoke(() =>
                {
                    _cellIconVisible = visible;
                    foreach (var item in Cells)
                    {
                        item.ViewModel.IconVisible = visible;
                    }
                });
            }
            catch(Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private VisualBrush _cellIcon = null;
        public void SetCellIcon(VisualBrush icon)
        {
            try
            {
                // Stored at once, then pushed to existing cells on the UI thread.
                _cellIcon = icon;
                AppDispatcher.BeginInvoke(() =>
                {
                    foreach (var item in Cells)
                    {
                        item.ViewModel.Icon = _cellIcon;
                    }
                });
            }
            catch(Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private double _cellIconSize = 0.0;
        /// <summary>
        /// 设置子视频窗体中图标的大小
        /// </summary>
        /// <param name="size"></param>
        public void SetCellIconSize(double size)
        {
            try
            {
                AppDispatcher.BeginInvoke(() =>
                {
                    _cellIconSize = size;
                    foreach (var item in Cells)
                    {
                        item.ViewModel.IconSize = size;
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private Brush _cellIconBrush = null;
        public void SetCellIconBrush(Brush brush)
        {
            try
            {
                AppDispatcher.BeginInvoke(() =>
                {
                    _cellIconBrush = brush;
                    foreach (var item in Cells)
                    {
                        item.ViewModel.IconBrush = brush;
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);

            }
        }

        #endregion

        #region 播放控制

        public async void Play()
        {
            // In SyncMode, any cell not stopped resumes all cells. If all are stopped, playback
            // starts from the pointer time through PlayByTimeAsync. Without SyncMode only the
            // selected cell is affected.
            if (SyncMode)
            {
                if (Cells.Any(c => c.ViewModel.PlayStatus != PlayStatus.Stop))
                {
                    for (int i = 0; i < Cells.Count; i++)
                    {
                        Cells[i].OnPlay();
                    }
                }
                else
                {
                    DateTime dt = _timeBar.GetPointerValue();
                    await PlayByTimeAsync(dt);
                }
            }
            else
            {
                CellSelected?.OnPlay();
            }
        }

        public void Stop()
        {
            try
            {
                // In SyncMode everything stops. Otherwise only the selected cell stops, and a
                // ButtonStopClick event with no cell is raised.
                if (SyncMode)
                {
                    LastTime = null;
                    StopAll();
                }
                else
                {
                    CellSelected?.StopPlay();
                    CellEvent?.Invoke(this, new CellEventArgs() { Cell = null, EventType = CellEventType.ButtonStopClick });
                }

                //清除光标
                LastTime = null;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        public void FastPlay()
        {
            // Fast, slow and frame-step commands all follow the same rule: every cell in SyncMode,
            // only the selected cell otherwise.
            if (SyncMode)
            {
                foreach (var item in Cells)
                {
                    item.OnFastForward();
                }
            }
            else
            {
                CellSelected?.OnFastForward();
            }
        }

        public void SlowPlay()
        {
            if (SyncMode)
            {
                foreach (var item in Cells)
                {
                    item.OnSlowForward();
                }
            }
            else
            {
                CellSelected?.OnSlowForward();
            }
        }

        public void StepForward()
        {
            if (SyncMode)
            {
                foreach (var item in Cells)
                {
                    item.OnIFrameForward();
                }
            }
            else
            {
                CellSelected?.OnIFrameForward();
            }
        }

        public void StepBack()
        {
            if (SyncMode)
            {
                foreach (var item in Cells)
                {
                    item.OnIFrameBack();
                }
            }
            else
            {
                CellSelected?.OnIFrameBack();
            }
        }

        public void IFramePlay()
        {
            if (SyncMode)
            {
                // Acts as a toggle. If any affected cell is in slow forward, normal play resumes;
                // otherwise I-frame playback starts.
                if (Cells.Any(c => c.ViewModel.PlayStatus == PlayStatus.SlowForward))
                {
                    foreach (var item in Cells)
                    {
                        item.OnPlay();
                    }
                }
                else
                {
                    foreach (var item in Cells)
                    {
                        item.OnPlayIFrame();
                    }
                }
            }
            else
            {
                if (CellSelected?.ViewModel.PlayStatus == PlayStatus.SlowForward)
                {
                    CellSelected?.OnPlay();
                }
                else
                {
                    CellSelected?.OnPlayIFrame();
                }
            }
        }

        /// <summary>
        /// 单帧播放，isForward表示前/后
        /// </summary>
        /// <param name="isForward"></param>
        internal void PlayOneFrame(bool isForward, bool isIFrame)
        {
            if (SyncMode)
            {
                foreach (var item in Cells)
                {
                    item.OnPlayOneFrame(isForward, isIFrame);
                }
            }
            else
            {
                CellSelected?.OnPlayOneFrame(isForward, isIFrame);
            }
        }

        public List<int> GetChannelsSelected()
        {
            List<int> rs = new List<int>();
            // Indices of checked channel items, in the view model's list order.
            foreach (var item in ViewModel.ChannelItems)
            {
                if (item.IsChecked.Value)
                {
                    rs.Add(item.Index);
                }
            }

            return rs;
        }

        public void InitTimeBarChannels(IEnumerable<string> channelsName)
        {
            // Runs synchronously on the UI thread. It replaces all time-bar channels, which
            // removes their sections, with one channel per name in the given order, then resizes
            // the view model's channel list to match.
            AppDispatcher.Invoke(() =>
            {
                _timeBar.ClearChannels();
                foreach (var item in channelsName)
                {
                    _timeBar.AddChannel(new Channel() { Title = item });
                }

                ViewModel.UpdateChannelList(channelsName.Count());
            });
        }

        public void SetTimeUnit(ScaleUnit scaleUnit)
        {
            _timeBar.TimeUnit = scaleUnit;
        }

        public void TimeBarPanToFirstSection()
        {
            var sec = this._timeBar.GetFirstSection();
            if (sec != null)
            {
                // Places the first section 50 pixels from the left edge, unlike the centred pan
                // used elsewhere.
                this._timeBar.PanTo(50, sec.BeginTime);
            }
        }

        public void TimeBarSetPointerValue(DateTime dateTime)
        {
            this._timeBar.SetPointerValue(dateTime);
        }

        public List<TimeSection> GetAllTimeSections()
        {
            return this._timeBar.GetAllSections();
        }

        /// <summary>
        /// Clears the time bar's channels and sections and forgets the playback position;
        /// ViewModel.RecordInfos is left as it is.
        /// </summary>
        public void ClearRecordInfo()
        {
            LastTime = null;
            _timeBar.ClearChannels();
        }
             
        public ResourceLocation Location
        {
            get
            {
                return _location;
            }
            set
            {
                _location = value;
                // Local playback enables the play button; any other location disables it.
                ViewModel.EnblePlayButton = (value == ResourceLocation.Local);//远程回放时禁用播放逻辑
            }            
        }

        /// <summary>
        /// 显示录像数据
        /// </summary>
        /// <param name="device"></param>
        /// <param name="recordInfos"></param>
        public void ShowRecordInfo(Device device, IEnumerable<RecordInfo> recordInfos)
        {
            // Null or empty input returns at once and leaves the previously shown records
            // untouched.
            if (recordInfos == null || recordInfos.Count() == 0)
                return;

            AppDispatcher.Invoke(() =>
            {
                CurrentDevice = device;
                ViewModel.RecordInfos = new ObservableCollection<RecordInfo>(recordInfos);

                foreach (var item in recordInfos)
                {
                    item.UserQueryLocation = this.Location;
                    // Each record is stamped with the current Location. Sections are added to the
                    // existing ones without clearing them, and colours are chosen from the
                    // record's Type text rather than the RecordType used in ShowRecordsOnTimeBar.
                    _timeBar.AddSection(new TimeSection()
                    {
                        BeginTime = item.Begin,
                        EndTime = item.End,
                        Tag = item,
                        Background = item.Type == "2" ? Brushes.Red : Brushes.RoyalBlue,
                    }, item.ChannelNum, false);
                }

                if (recordInfos.Count() > 0)
                {
                    // More than 20 records switch the scale to days, otherwise hours; 25 records
                    // give Day.
                    SetTimeUnit(recordInfos.Count() > 20 ? ScaleUnit.Day : ScaleUnit.Hour);

                    TimeBarPanToFirstSection();
                }

                _ucRecordList?.ShowRecordInfo(recordInfos);
            });
        }

        private void btnDownloadTime_Click(object sender, RoutedEventArgs e)
        {
            NavigationParameters parameters = new NavigationParameters();

            // Needs a device and at least one loaded record; the first record's begin becomes the
            // window's starting date.
            if (ViewModel.CurrentDevice == null || ViewModel.RecordInfos.Count == 0)
            {
                return;
            }

            parameters.Add("Device", ViewModel.CurrentDevice);
            parameters.Add("DateTime", ViewModel.RecordInfos[0].Begin);
            parameters.Add("records", ViewModel.RecordInfos);
            Runtime.WindowService.Show("UCVideoDownLoadSelect", new WindowArgs() { IsModal = true, Width = 800, Height = 600, IsTopMost = true, Title = this.GetLangText("strDownload"), SizeToContent = SizeToContent.Manual }, parameters);
        }

        /// <summary>
        /// gps按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnVideoGpsExport_Click(object sender, RoutedEventArgs e)
        {
            // Turns drag selection on while the GPS button is checked; the drag result is handled
            // by the GPS download branch of TimeBar_DragSelectionFinished.
            _timeBar.DragSelectionEnable = btnVideoGpsExport.IsChecked;
        }
        #endregion
    }
}
