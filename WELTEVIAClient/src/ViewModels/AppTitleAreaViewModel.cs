/*
 * Drives the application's title bar: bound properties for the user name, alarm, download and
 * unread-message badges, per-module screen marks and window state, plus commands for window
 * control, messages, password change and logging out. The constructor creates the commands and
 * subscribes to the main window, the alarm and download services, event-aggregator events and
 * module-manager events; most handlers just recompute one bound property. OnNavigatedTo runs each
 * time the view is navigated to. It loads the user and logo, fills the monitor list once and sets
 * the initial download and message badges. MonitorItem wraps one display screen and derives its
 * icon brush, opacity and tooltip from whether it is the primary screen and which module type it
 * shows.
 */
using Microsoft.Practices.ServiceLocation;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using WELTEVIA.Controls.Base;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Message.Views;
using WELTEVIAClient.Events;
using WELTEVIA.Infrastructure.Events;
using WELTEVIA.Model;
using WELTEVIA.DataCore.Services;
using WELTEVIA.Fenrolia;
using System.Collections.ObjectModel;
using Screen = System.Windows.Forms.Screen;
using System.Windows.Controls;
using WELTEVIA.DataCore;
using WELTEVIA.DbContext;
using VSBase;
using WELTEVIA.Controls;

namespace WELTEVIAClient.ViewModels
{
    /// <summary>
    /// Exported through MEF. The importing constructor receives the event aggregator and the alarm,
    /// audio and download services, and Application.Current.MainWindow must already exist when the
    /// container creates this instance.
    /// </summary>
    [Export]
    public class AppTitleAreaViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Injected services, assigned once in the constructor and read by the command and event
        /// handlers.
        /// </summary>
        private IAlarmService _alarmService;
        private IAudioService _audioService;
        private IDownloadService _downloadService;
        /// <summary>
        /// Holds the ShowOn flag of the most recent ShowAlarmMessagePanelEvent.
        /// </summary>
        private bool _alarmPanelVisible;
        /// <summary>
        /// Field initializers run before the constructor body, so DataEntry.Instance.DataService
        /// must already be available when this view model is created.
        /// </summary>
        private string _urlLogo = DataEntry.Instance.DataService.LogoURL;

        #region 绑定属性
        private string _userName;
        /// <summary>
        /// 用户名称
        /// </summary>
        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                // Property names are raised as string literals and must match the property name
                // exactly, or bindings will not refresh.
                RaisePropertyChanged("UserName");
            }
        }

        /// <summary>
        /// URL
        /// </summary>
        public string UrlLogo
        {
            get { return _urlLogo; }
            set
            {
                _urlLogo = value;
            }
        }

        /// <summary>
        /// Copied from Runtime.IsPlayerMode on each navigation to this view.
        /// </summary>
        private bool _playerMode = false;
        /// <summary>
        /// 解码卡模式
        /// </summary>
        public bool PlayerMode
        {
            get { return _playerMode; }
            set
            {
                _playerMode = value; RaisePropertyChanged("PlayerMode");
            }
        }

        /// <summary>
        /// Carries no real text; only whether it is null matters (see UpdateNotice).
        /// </summary>
        private string _alarmNotice;
        /// <summary>
        /// 警报通知
        /// </summary>
        public string AlarmNotice
        {
            get { return _alarmNotice; }
            set
            {
                _alarmNotice = value;
                RaisePropertyChanged("AlarmNotice");
            }
        }

        /// <summary>
        /// Starts Collapsed. It becomes Visible when a download task is downloading, or when stored
        /// download tasks are found on navigation.
        /// </summary>
        private Visibility _downloadNoticeVisible = Visibility.Collapsed;
        /// <summary>
        /// 录像下载提示
        /// </summary>
        public Visibility DownloadNoticeVisible
        {
            get
            {
                return _downloadNoticeVisible;
            }

            set
            {
                _downloadNoticeVisible = value;
                RaisePropertyChanged("DownloadNoticeVisible");
            }
        }

        /// <summary>
        /// Set on every navigation from the unread message count.
        /// </summary>
        private Visibility _seeMassageVisible = Visibility.Collapsed;
        /// <summary>
        /// 消息数量
        /// </summary>
        public Visibility SeeMassageVisible
        {
            get
            {
                return _seeMassageVisible;
            }

            set
            {
                _seeMassageVisible = value;
                RaisePropertyChanged("SeeMassageVisible");
            }
        }

        /// <summary>
        /// Starts as default(Visibility), which is Visible.
        /// </summary>
        private Visibility _titleTxtVisible;
        /// <summary>
        /// 软件名称
        /// </summary>
        public Visibility TitleTxtVisible
        {
            get { return _titleTxtVisible; }
            set
            {
                _titleTxtVisible = value;
                RaisePropertyChanged("TitleTxtVisible");
            }
        }

        private double _exitButtonAngle = 0;
        /// <summary>
        /// 退出按钮角度
        /// </summary>
        public double ExitButtonAngle
        {
            get
            {
                return _exitButtonAngle;
            }

            set
            {
                _exitButtonAngle = value;
                RaisePropertyChanged("ExitButtonAngle");
            }
        }

        /// <summary>
        /// Loaded from "logoApp.dat" through Icons.GetLogoImage on each navigation.
        /// </summary>
        private ImageSource _ImageLogo;
        /// <summary>
        /// logo
        /// </summary>
        public ImageSource ImageLogo
        {
            get
            {
                return _ImageLogo;
            }

            set
            {
                _ImageLogo = value;
                RaisePropertyChanged("ImageLogo");
            }
        }
        #endregion


        /// <summary>
        /// Filled once on navigation, with one item per screen, and only when more than one screen
        /// is attached.
        /// </summary>
        private ObservableCollection<MonitorItem> _monitorItems = new ObservableCollection<MonitorItem>();
        public ObservableCollection<MonitorItem> MonitorItems
        {
            get { return _monitorItems; }
            set
            {
                _monitorItems = value;
                RaisePropertyChanged("MonitorItems");
            }
        }
        #region 命令
        /// <summary>
        /// 退出
        /// </summary>
        public ICommand ExitCommand { get; private set; }
        /// <summary>
        /// 激活
        /// </summary>
        public ICommand RestoreCommand { get; private set; }
        /// <summary>
        /// 最小化
        /// </summary>
        public ICommand MinCommand { get; private set; }
        /// <summary>
        /// 退出账号
        /// </summary>
        public ICommand LogOutCommand { get; private set; }
        /// <summary>
        /// 模块水印关闭
        /// </summary>
        public ICommand ModuleScreenMarkCommand { get; private set; }
        /// <summary>
        /// 查看消息
        /// </summary>
        public ICommand SeeMessageCommand { get; private set; }
        /// <summary>
        /// 修改密码
        /// </summary>
        public ICommand UpdatePwdCommand { get; private set; }

        /// <summary>
        /// Bound to ExitCommand. It closes the main window instead of killing the process, and any
        /// exception from Close is logged and swallowed.
        /// </summary>
        public void OnExit()
        {
            try
            {
                Application.Current.MainWindow.Close();
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        #endregion


        /// <summary>
        /// Every subscription runs inside one try block, so an exception part-way through is logged
        /// and the remaining subscriptions are never made.
        /// </summary>
        [ImportingConstructor]
        public AppTitleAreaViewModel(IEventAggregator ev, IAlarmService alarmService, IAudioService audioService, IDownloadService downloadService)
        {
            try
            {
                ExitCommand = new DelegateCommand(OnExit);
                RestoreCommand = new DelegateCommand(OnRestore);
                LogOutCommand = new DelegateCommand(OnLogOut);
                SeeMessageCommand = new DelegateCommand(SeeMessage);
                UpdatePwdCommand = new DelegateCommand(UpdatePwd);
                MinCommand = new DelegateCommand(OnMin);
                ModuleScreenMarkCommand = new DelegateCommand<object>(OnModuleScreenMark);
                // Mirrors the window's real state into MainWindowState so bindings follow
                // maximise, restore and minimise from any source.
                Application.Current.MainWindow.StateChanged += MainWindow_StateChanged;
                _alarmService = alarmService;
                _audioService = audioService;
                _downloadService = downloadService;
                // Alarm events are only wired when an alarm service was supplied; UpdateNotice
                // itself dereferences _alarmService without a check.
                if (alarmService != null)
                {
                    alarmService.Alarming += _alarmService_Alarming;
                    alarmService.AlarmHandled += _alarmService_AlarmHandled;
                }
                //录像下载通知
                _downloadService.TaskStateChanged += (task, state) =>
                {
                    // The task and state arguments are ignored; the badge is recomputed from the
                    // whole task list on every change. Example: one finished task plus one task
                    // with RecordInfo and IsDownloading gives Count 1, so Visible; when that one
                    // finishes, Count 0 gives Collapsed.
                    try
                    {
                        List<DownloadTask> tasksDownloading = _downloadService.Tasks.FindAll(t => t.RecordInfo != null && t.IsDownloading);
                        // The property is set through AppDispatcher.Invoke, so it changes on the
                        // dispatcher whatever thread raised TaskStateChanged.
                        AppDispatcher.Invoke(() =>
                        {
                            DownloadNoticeVisible = tasksDownloading.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                        });

                    }
                    catch (Exception ex)
                    {
                        VSBase.Log.Logger.Exp(ex);
                    }
                };

                Runtime.EventAggregator.GetEvent<ShowAlarmMessagePanelEvent>().Subscribe(e => _alarmPanelVisible = e.ShowOn);
                // A restart request is handled exactly like logging out: settings are saved and
                // the process relaunches itself.
                Runtime.EventAggregator.GetEvent<RestartAppRequestEvent>().Subscribe(() => OnLogOut());
                Runtime.EventAggregator.GetEvent<TalkEvent>().Subscribe(e =>
                {
                    try
                    {
                        // Starts talk on the event's device; a failure from the audio service is
                        // logged and the subscription stays active.
                        _audioService.Talk(e.Device, null, true);
                    }
                    catch (Exception ex)
                    {
                        VSBase.Log.Logger.Exp(ex);
                    }
                });
                // This subscription uses the injected aggregator, while the others in this
                // constructor use Runtime.EventAggregator.
                ev.GetEvent<ClickAppTitleMessageEvent>().Subscribe(e =>
                {
                    try
                    {
                        if (_audioService != null)
                        {
                            _audioService.ShowUI();
                        }
                    }
                    catch (Exception ex)
                    {
                        VSBase.Log.Logger.Exp(ex);
                    }
                });
                // Shows the screen mark for the module type being activated on another screen.
                // screenIndex is ignored, so there is one flag per module type, not per screen.
                // Types without a case, such as DashBoard, change nothing.
                Runtime.ModuleManager.BeforeMultiScrModuleActivate += (mt, screenIndex) =>
                {
                    try
                    {
                        switch (mt)
                        {
                            case ModuleTypes.Live:
                                MTScrMarkLiveVisible = Visibility.Visible;
                                break;
                            case ModuleTypes.Playback:
                                MTScrMarkPlaybackVisible = Visibility.Visible;
                                break;
                            case ModuleTypes.Report:
                                MTScrMarkReportVisible = Visibility.Visible;
                                break;
                            case ModuleTypes.Config:
                                MTScrMarkConfigVisible = Visibility.Visible;
                                break;
                            case ModuleTypes.Download:
                                MTScrMarkDownloadVisible = Visibility.Visible;
                                break;
                            case ModuleTypes.DataConfig:
                                MTScrMarkDataConfigVisible = Visibility.Visible;
                                break;
                            case ModuleTypes.Alarm:
                                MTScrMarkAlarmVisible = Visibility.Visible;
                                break;
                            default:
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        VSBase.Log.Logger.Exp(ex);
                    }
                };
                // The counterpart of the handler above: it hides the same flag when the module
                // shuts down, whether the shutdown came from OnModuleScreenMark or elsewhere.
                Runtime.ModuleManager.AfterModuleShutdown += (mt, screenIndex) =>
                {
                    try
                    {
                        switch (mt)
                        {
                            case ModuleTypes.Live:
                                MTScrMarkLiveVisible = Visibility.Collapsed;
                                break;
                            case ModuleTypes.Playback:
                                MTScrMarkPlaybackVisible = Visibility.Collapsed;
                                break;
                            case ModuleTypes.Report:
                                MTScrMarkReportVisible = Visibility.Collapsed;
                                break;
                            case ModuleTypes.Config:
                                MTScrMarkConfigVisible = Visibility.Collapsed;
                                break;
                            case ModuleTypes.Download:
                                MTScrMarkDownloadVisible = Visibility.Collapsed;
                                break;
                            case ModuleTypes.DataConfig:
                                MTScrMarkDataConfigVisible = Visibility.Collapsed;
                                break;
                            case ModuleTypes.Alarm:
                                MTScrMarkAlarmVisible = Visibility.Collapsed;
                                break;
                            default:
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        VSBase.Log.Logger.Exp(ex);
                    }
                };
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// Handling an alarm can clear the last unhandled one, so the badge is recomputed from the
        /// full list.
        /// </summary>
        private void _alarmService_AlarmHandled(EventInfo obj)
        {
            try
            {
                UpdateNotice();
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 更新报警状态
        /// </summary>
        private void UpdateNotice()
        {
            try
            {
                if (_alarmService.Alarms.FindAll(a => !a.Handled).Count == 0)
                {
                    AlarmNotice = null;
                }
                else
                {
                    AlarmNotice = " ";
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// A new alarm goes through the same recount as a handled one, so both events leave the
        /// badge consistent with the list.
        /// </summary>
        private void _alarmService_Alarming(EventInfo obj)
        {
            try
            {
                UpdateNotice();
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        private void MainWindow_StateChanged(object sender, EventArgs e)
        {
            MainWindowState = Application.Current.MainWindow.WindowState;
        }

        /// <summary>
        /// Starts as Maximized. That may not match the real window until the first StateChanged
        /// arrives.
        /// </summary>
        private WindowState _mainWindowState = WindowState.Maximized;
        public WindowState MainWindowState
        {
            get { return _mainWindowState; }
            set
            {
                _mainWindowState = value;
                RaisePropertyChanged("MainWindowState");
            }
        }

        /// <summary>
        /// Seven MTScrMark*Visible flags, one per module type. Each starts Collapsed and is changed
        /// by the two module-manager handlers in the constructor.
        /// </summary>
        private Visibility _MTScrMarkLiveVisible = Visibility.Collapsed;
        public Visibility MTScrMarkLiveVisible
        {
            get { return _MTScrMarkLiveVisible; }
            set
            {
                _MTScrMarkLiveVisible = value;
                RaisePropertyChanged("MTScrMarkLiveVisible");
            }
        }
        private Visibility _mtScrMarkPlaybackVisible = Visibility.Collapsed;
        public Visibility MTScrMarkPlaybackVisible
        {
            get { return _mtScrMarkPlaybackVisible; }
            set
            {
                _mtScrMarkPlaybackVisible = value;
                RaisePropertyChanged("MTScrMarkPlaybackVisible");
            }
        }
        private Visibility _mtScrMarkReportVisible = Visibility.Collapsed;
        public Visibility MTScrMarkReportVisible
        {
            get { return _mtScrMarkReportVisible; }
            set
            {
                _mtScrMarkReportVisible = value;
                RaisePropertyChanged("MTScrMarkReportVisible");
            }
        }

        private Visibility _mtScrMarkDataConfigVisible = Visibility.Collapsed;
        public Visibility MTScrMarkDataConfigVisible
        {
            get
            {
                return _mtScrMarkDataConfigVisible;
            }

            set
            {
                _mtScrMarkDataConfigVisible = value;
                RaisePropertyChanged("MTScrMarkDataConfigVisible");
            }
        }
        private Visibility _mtScrMarkAlarmVisible = Visibility.Collapsed;
        public Visibility MTScrMarkAlarmVisible
        {
            get
            {
                return _mtScrMarkAlarmVisible;
            }

            set
            {
                _mtScrMarkAlarmVisible = value;
                RaisePropertyChanged("MTScrMarkAlarmVisible");
            }
        }
        private Visibility _mtScrMarkConfigVisible = Visibility.Collapsed;
        public Visibility MTScrMarkConfigVisible
        {
            get { return _mtScrMarkConfigVisible; }
            set
            {
                _mtScrMarkConfigVisible = value;
                RaisePropertyChanged("MTScrMarkConfigVisible");
            }
        }
        private Visibility _mtScrMarkDownloadVisible = Visibility.Collapsed;
        public Visibility MTScrMarkDownloadVisible
        {
            get
            {
                return _mtScrMarkDownloadVisible;
            }

            set
            {
                _mtScrMarkDownloadVisible = value;
                RaisePropertyChanged("MTScrMarkDownloadVisible");
            }
        }
        /// <summary>
        /// Toggles between Maximized and Normal. Any state other than Maximized, including
        /// Minimized, goes to Maximized.
        /// </summary>
        private void OnRestore()
        {
            try
            {
                if (Application.Current.MainWindow.WindowState == WindowState.Maximized)
                {
                    Application.Current.MainWindow.WindowState = WindowState.Normal;
                }
                else
                {
                    Application.Current.MainWindow.WindowState = WindowState.Maximized;
                }

            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// Only changes WindowState; MainWindowState follows through the StateChanged handler.
        /// </summary>
        private void OnMin()
        {
            try
            {
                Application.Current.MainWindow.WindowState = WindowState.Minimized;
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 查看消息
        /// </summary>
        private void SeeMessage()
        {
            // Opens the message Shell in an 800×500 modal WindowEx. ShowDialog blocks this command
            // until the window closes.
            WindowEx wx = new WindowEx
            {
                Width = 800,
                Height = 500,
                Content = new Shell()
            };
            wx.ShowDialog();
        }

        private void UpdatePwd()
        {
            // Asks the window service for the "UCUpdatePwd" view as a fixed 300×200 modal window,
            // with a localized title.
            Runtime.WindowService.Show("UCUpdatePwd",
                 new WindowArgs { IsModal = true, Title = this.GetLangText("strUpdatePwd"), Width = 300, Height = 200, SizeToContent = SizeToContent.Manual, });
        }

        /// <summary>
        /// 退出账户
        /// </summary>
        private void OnLogOut()
        {
            // The order is required. Local parameters are saved and the heartbeat stopped before
            // the new instance starts. Kill then ends this process without normal shutdown, so
            // anything not saved first is lost. If any step throws, the exception is logged and
            // the current process keeps running.
            try
            {
                LocalParamManager.Save();
                DataEntry.Instance.DataService.StopHeartBeat();
                System.Diagnostics.Process.Start(System.Windows.Forms.Application.ExecutablePath);
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 模块水印关闭
        /// </summary>
        /// <param name="arg"></param>
        private void OnModuleScreenMark(object arg)
        {
            try
            {
                // Matching is exact and case-sensitive against the command parameter ("DashBoard"
                // differs in case from the others), and an unmatched string does nothing. A null
                // argument throws here, and the empty catch absorbs it along with any error from
                // ShutDownModule.
                string str = arg.ToString();
                if (str == "live")
                {
                    Runtime.ModuleManager.ShutDownModule(ModuleTypes.Live);
                }
                else if (str == "playback")
                {
                    Runtime.ModuleManager.ShutDownModule(ModuleTypes.Playback);

                }
                else if (str == "report")
                {
                    Runtime.ModuleManager.ShutDownModule(ModuleTypes.Report);
                }
                else if (str == "dataConfig")
                {
                    Runtime.ModuleManager.ShutDownModule(ModuleTypes.DataConfig);

                }
                else if (str == "download")
                {
                    Runtime.ModuleManager.ShutDownModule(ModuleTypes.Download);
                }
                else if (str == "alarm")
                {
                    Runtime.ModuleManager.ShutDownModule(ModuleTypes.Alarm);
                }
                else if (str == "config")
                {
                    Runtime.ModuleManager.ShutDownModule(ModuleTypes.Config);
                }
                else if (str == "DashBoard")
                {
                    Runtime.ModuleManager.ShutDownModule(ModuleTypes.DashBoard);
                }
            }
            catch (Exception)
            {
            }
        }

        #region INavigationAware成员

        /// <summary>
        /// Always true, so the region reuses this instance and OnNavigatedTo runs again on each
        /// navigation.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        /// <summary>
        /// Refreshes the user name, player mode and logo on every navigation, not only the first.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            UserName = Runtime.CurrentUser.Name;
            PlayerMode = Runtime.IsPlayerMode;
            ImageLogo = Icons.GetLogoImage("logoApp.dat");
            //显示器图标加载
            if (MonitorItems.Count == 0 && System.Windows.Forms.Screen.AllScreens.Length > 1)
            {
                // The Count == 0 check prevents duplicates when navigation repeats. A
                // single-screen setup gets no items. The object initializer assigns Screen after
                // the MonitorItem constructor has run, and that assignment sets the brush and
                // tooltip.
                foreach (var item in System.Windows.Forms.Screen.AllScreens)
                {
                    MonitorItems.Add(new MonitorItem() { Screen = item });
                }
            }
            //下载任务提醒
            var items = Slqlite.GetDownLoadTasks(false).Count();
            // Can only switch the badge on; when no stored tasks are returned, the value already
            // in the property is kept.
            if (items > 0)
            {
                DownloadNoticeVisible = Visibility.Visible;
            }
            //查看是否有提醒消息
            int count = DataEntry.Instance.DataService.GetMessageNoReadCount();
            // Unlike the download badge, this is set both ways: a count of 0 or less hides it, and
            // any positive count shows it.
            if (count > 0)
            {
                SeeMassageVisible = Visibility.Visible;
            }
            else
            {
                SeeMassageVisible = Visibility.Collapsed;
            }

        }
        #endregion
    }

    /// <summary>
    /// One display screen in the title bar's monitor list. The primary screen is orange and always
    /// fully opaque. Other screens use the "Button.Background" resource and are dimmed to 0.4 while
    /// no module type is shown on them.
    /// </summary>
    public class MonitorItem : BindableBase
    {
        /// <summary>
        /// The icon brush, opacity and tooltip are normally set through the Screen setter once
        /// Screen is assigned, as OnNavigatedTo does.
        /// </summary>
        public MonitorItem()
        {
            CloseCommand = new DelegateCommand(OnClose);
            if (Screen != null)
            {
                _iconBrush = Screen.Primary ? Brushes.Orange : Application.Current.Resources["Button.Background"] as Brush;
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public ICommand CloseCommand { get; private set; }
        private void OnClose()
        {

        }
        Screen _screen;
        public Screen Screen
        {
            get { return _screen; }
            set
            {
                _screen = value;
                if (value != null)
                {
                    // The resource is cast with as, so the brush is null if the key is missing or
                    // is not a Brush.
                    IconBrush = value.Primary ? Brushes.Orange : Application.Current.Resources["Button.Background"] as Brush;
                    // Opacity is recomputed after Screen is stored, because the IconOpacity
                    // setter's primary-screen rule reads Screen.
                    IconOpacity = ModuleType == ModuleTypes.None ? 0.4 : 1;
                    RefreshTooltip();
                }
            }
        }
        ModuleTypes _moduleType;
        public ModuleTypes ModuleType
        {
            get { return _moduleType; }
            set
            {
                _moduleType = value;
                this.RaisePropertyChanged("ModuleType");
                // Changing the module type re-dims or un-dims the icon and rewrites the tooltip in
                // the same step.
                IconOpacity = value == ModuleTypes.None ? 0.4 : 1;
                RefreshTooltip();
            }
        }
        Brush _iconBrush;
        public Brush IconBrush
        {
            get { return _iconBrush; }
            set
            {
                _iconBrush = value;
                this.RaisePropertyChanged("IconBrush");
            }
        }
        double _iconOpacity = 1;
        public double IconOpacity
        {
            get { return _iconOpacity; }
            set
            {
                _iconOpacity = value;
                // The primary screen overrides any requested value. Example: a primary screen with
                // ModuleType None requests 0.4 but stores 1.
                if (Screen != null && Screen.Primary)
                {
                    _iconOpacity = 1;
                }
                this.RaisePropertyChanged("IconOpacity");
            }
        }
        string _toolTip;
        public string ToolTip
        {
            get { return _toolTip; }
            set
            {
                _toolTip = value;
                this.RaisePropertyChanged("ToolTip");
            }
        }
        /// <summary>
        /// Three cases: the primary screen shows the primary-screen text; otherwise the tooltip is
        /// the localized "screen" text, a 1-based index from Runtime.ModuleManager.Screens, a
        /// colon, and either a prompt to choose a module or the module's name. Example: a second
        /// screen at index 1 showing a module reads screen-text + "2:" + module name. A screen not
        /// in that list gets IndexOf −1, so number 0.
        /// </summary>
        void RefreshTooltip()
        {
            try
            {
                if (Screen == null) { return; }

                if (Screen.Primary)
                {
                    ToolTip = this.GetLangText("strPrimaryScreen");
                }
                else if (ModuleType == ModuleTypes.None)
                {
                    ToolTip = string.Format("{0}{1}:{2}", this.GetLangText("strScreen"), Runtime.ModuleManager.Screens.IndexOf(Screen) + 1, this.GetLangText("strSelectModuleToDisplay"));
                }
                else
                {
                    ToolTip = string.Format("{0}{1}:{2}", this.GetLangText("strScreen"), Runtime.ModuleManager.Screens.IndexOf(Screen) + 1, Runtime.ModuleManager.GetModuleName(ModuleType));
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }

        }
    }
}
