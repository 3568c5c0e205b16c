/*
 * Main shell window, built by MEF composition: the [Import] members are filled in by the
 * container, and the constructor only hooks the Loaded, Closing and StateChanged events. On load
 * it shows the WinTip window and fills the title region. It collapses every module region, opens
 * the first module the user's permissions allow, and starts the download, GPS and device-state
 * services. It also subscribes to the event bus for the title-tip animation, module switches and
 * platform messages. On closing it asks for confirmation and publishes AppExitingEvent, which can
 * veto the close. It then logs the user out and ends the process. The remaining handlers turn
 * title-bar clicks, key presses and alarm-linkage clicks into events or popups.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using HandyControl.Controls;
using Microsoft.Practices.ServiceLocation;
using Prism.Events;
using Prism.Regions;
using WELTEVIA.Controls.Base;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Events;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.Events;
using WELTEVIA.Infrastructure.Services;
using WELTEVIAClient.ViewModels;
using VSBase;
using VSBase.Log;
using Window = HandyControl.Controls.Window;

namespace WELTEVIAClient.Views
{
    /// <summary>
    ///     MainWindow.xaml 的交互逻辑
    /// </summary>
    [Export]
    public partial class MainWindow : Window
    {
        /// <summary>
        ///     导出模块管理
        /// </summary>
        [Import] private IRegionManager _regionMng;

        /// <summary>
        ///     下载业务
        /// </summary>
        [Import] private IDownloadService _downloadService;

        /// <summary>
        ///     模块管理
        /// </summary>
        [Import] private IModuleManager _moduleMng;


        /// <summary>
        ///     GPS 状态检测
        /// </summary>
        [Import] private IGPSService _gpsService;

        /// <summary>
        ///     事件总线
        /// </summary>
        [Import] private IEventAggregator _eventAggregator;

        /// <summary>
        /// MEF sets [Import] members after the object is constructed, so the constructor does not
        /// touch the imported services; they are first used in MainWindow_Loaded.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            Loaded += MainWindow_Loaded;
            Closing += MainWindow_Closing;
            StateChanged += MainWindow_StateChanged;
        }

        private void MainWindow_StateChanged(object sender, EventArgs e)
        {
            // Restoring or maximizing brings the window to the foreground; minimizing does not.
            if (WindowState != WindowState.Minimized) Activate();
            if (WindowState == WindowState.Maximized)
            {
                // When maximized, the non-client title area height drops to zero and an 8-pixel
                // padding is added. This handler does not set these values back when the window
                // leaves the Maximized state.
                NonClientAreaHeight = 0;
                Padding = new Thickness(8);
            }
        }

        /// <summary>
        /// MEF sets this property, which stores the view model as DataContext so the XAML bindings
        /// see it. The getter returns null if DataContext holds anything other than a
        /// MainWindowViewModel.
        /// </summary>
        [Import]
        private MainWindowViewModel ViewModel
        {
            get => DataContext as MainWindowViewModel;
            set => DataContext = value;
        }

        /// <summary>
        ///     主窗口关闭
        /// </summary>
        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // Find returns the first task with IsDownloading set. If any download is running,
                // the download-specific prompt is shown even when no user is logged in. Otherwise
                // a prompt appears only when Runtime.CurrentUser is non-null, so with no user the
                // close goes ahead without asking.
                if (_downloadService.Tasks.Find(t => t.IsDownloading) != null)
                {
                    if (MessageTip.YesNo(this.GetLangText("msgSureExitAppRecordDownloading")) == VSBase.DialogResult.No)
                    {
                        // Setting Cancel and returning keeps the window open and skips the exit
                        // event, the logout and the process exit.
                        e.Cancel = true;
                        return;
                    }
                }
                else if (Runtime.CurrentUser != null &&
                         MessageTip.YesNo(this.GetLangText("msgSureExitApp")) == VSBase.DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }

                // Other modules hear that the app is exiting here and may set
                // Runtime.CancelExitApp; the flag is cleared after it is read so that a later
                // close attempt starts from false. A cancelled close keeps the user logged in.
                Runtime.EventAggregator.GetEvent<AppExitingEvent>().Publish();
                if (Runtime.CancelExitApp)
                {
                    e.Cancel = true;
                    Runtime.CancelExitApp = false;
                    return;
                }

                // 更改用户登录状态
                DataEntry.Instance.DataService.LoginOut();

                // 关闭所有窗口
                Runtime.ExitApp = true;
                // The WinTip window opened in MainWindow_Loaded is closed here, after
                // Runtime.ExitApp has been set to true.
                WinTip.Instance.Close();

                // Environment.Exit ends the whole process with exit code 0, so the rest of WPF's
                // normal shutdown sequence does not run.
                Environment.Exit(0);
                Process.GetCurrentProcess().Kill();
            }
            catch (Exception ex)
            {
                // An exception is logged, and e.Cancel keeps whatever value it had, so the window
                // normally continues closing even if the logout or exit steps failed.
                Logger.Exp(ex);
            }
        }

        /// <summary>
        ///     窗体已加载，开始加载模块
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The WinTip window opens together with the main window and is closed again in
            // MainWindow_Closing.
            WinTip.Instance.Show();

            // 加载标题栏
            _regionMng.RequestNavigate("AppTitleArea", new Uri("/AppTitleArea", UriKind.Relative));

            // All ten module regions are collapsed first, so at most one of them ends up visible
            // after the permission check below.
            regionModuleAlarm.Visibility = Visibility.Collapsed;
            regionModuleConfig.Visibility = Visibility.Collapsed;
            regionModuleDataConfig.Visibility = Visibility.Collapsed;
            regionModuleDownload.Visibility = Visibility.Collapsed;
            regionModuleFence.Visibility = Visibility.Collapsed;
            regionModuleLive.Visibility = Visibility.Collapsed;
            regionModulePlayback.Visibility = Visibility.Collapsed;
            regionModuleReport.Visibility = Visibility.Collapsed;
            regionModuleEvidence.Visibility = Visibility.Collapsed;
            regionModuleDashBoard.Visibility = Visibility.Collapsed;

            //根据配置显示模块
            var per = DataEntry.Instance.GetPermission();
            // The permission branches are tried in a fixed order: Live, DashBoard, Playback,
            // Fence, Report, then DataConfig, and the first match wins. A null section makes ?.
            // produce a null int?, which never equals Y, so a missing section counts as not
            // granted. For example, if realtimeVideo is null and board equals Y, DashBoard opens
            // even when playback rights are also granted. If nothing matches, no module is opened
            // and every region stays collapsed. Alarm, Config, Download and Evidence are never
            // chosen at startup.
            if (per.realtimeVideo?.map == (int) Activation.Y || per.realtimeVideo?.video == (int) Activation.Y)
            {
                _moduleMng.NavigateToModule(ModuleTypes.Live);
                regionModuleLive.Visibility = Visibility.Visible;
            }
            else if (per.board == (int) Activation.Y)
            {
                // The board is a single flag, unlike the other sections, which group several
                // flags.
                _moduleMng.NavigateToModule(ModuleTypes.DashBoard);
                regionModuleDashBoard.Visibility = Visibility.Visible;
            }
            else if (per.playback?.video == (int) Activation.Y || per.playback?.picture == (int) Activation.Y ||
                     per.playback?.track == (int) Activation.Y || per.playback?.voice == (int) Activation.Y)
            {
                // Any one of the video, picture, track or voice playback rights is enough to open
                // Playback.
                _moduleMng.NavigateToModule(ModuleTypes.Playback);
                regionModulePlayback.Visibility = Visibility.Visible;
            }
            else if (per.fence?.add == (int) Activation.Y || per.fence?.delete == (int) Activation.Y ||
                     per.fence?.query == (int) Activation.Y || per.fence?.update == (int) Activation.Y)
            {
                // Any one of the four fence rights (add, delete, query, update) opens Fence.
                _moduleMng.NavigateToModule(ModuleTypes.Fence);
                regionModuleFence.Visibility = Visibility.Visible;
            }
            else if (per.report?.alarmReport == (int) Activation.Y ||
                     per.report?.dmsAndAdasReport == (int) Activation.Y ||
                     per.report?.driverAttendanceReport == (int) Activation.Y ||
                     per.report?.gpsReport == (int) Activation.Y ||
                     per.report?.mileageReport == (int) Activation.Y || per.report?.oilReport == (int) Activation.Y ||
                     per.report?.onofflineReport == (int) Activation.Y ||
                     per.report?.passengerFlowReport == (int) Activation.Y ||
                     per.report?.speedReport == (int) Activation.Y)
            {
                // Any one of the nine report flags opens Report.
                _moduleMng.NavigateToModule(ModuleTypes.Report);
                regionModuleReport.Visibility = Visibility.Visible;
            }
            else if (per.informationManagement?.alarmManagement?.add == (int) Activation.Y ||
                     per.informationManagement?.alarmManagement?.delete == (int) Activation.Y ||
                     per.informationManagement?.alarmManagement?.query == (int) Activation.Y ||
                     per.informationManagement?.alarmManagement?.update == (int) Activation.Y ||
                     per.informationManagement?.autoDownloadManagement?.add == (int) Activation.Y ||
                     per.informationManagement?.autoDownloadManagement?.delete == (int) Activation.Y ||
                     per.informationManagement?.autoDownloadManagement?.query == (int) Activation.Y ||
                     per.informationManagement?.autoDownloadManagement?.update == (int) Activation.Y ||
                     per.informationManagement?.driverManagement?.add == (int) Activation.Y ||
                     per.informationManagement?.driverManagement?.delete == (int) Activation.Y ||
                     per.informationManagement?.driverManagement?.query == (int) Activation.Y ||
                     per.informationManagement?.driverManagement?.update == (int) Activation.Y ||
                     per.informationManagement?.fleetManagement?.add == (int) Activation.Y ||
                     per.informationManagement?.fleetManagement?.delete == (int) Activation.Y ||
                     per.informationManagement?.fleetManagement?.query == (int) Activation.Y ||
                     per.informationManagement?.fleetManagement?.update == (int) Activation.Y ||
                     per.informationManagement?.roleManagement?.add == (int) Activation.Y ||
                     per.informationManagement?.roleManagement?.delete == (int) Activation.Y ||
                     per.informationManagement?.roleManagement?.query == (int) Activation.Y ||
                     per.informationManagement?.roleManagement?.update == (int) Activation.Y ||
                     per.informationManagement?.userManagement?.add == (int) Activation.Y ||
                     per.informationManagement?.userManagement?.delete == (int) Activation.Y ||
                     per.informationManagement?.userManagement?.query == (int) Activation.Y ||
                     per.informationManagement?.userManagement?.update == (int) Activation.Y ||
                     per.informationManagement?.vehicleManagement?.add == (int) Activation.Y ||
                     per.informationManagement?.vehicleManagement?.delete == (int) Activation.Y ||
                     per.informationManagement?.vehicleManagement?.query == (int) Activation.Y ||
                     per.informationManagement?.vehicleManagement?.update == (int) Activation.Y)
            {
                // Any add, delete, query or update right in any of the seven management sections
                // opens DataConfig.
                _moduleMng.NavigateToModule(ModuleTypes.DataConfig);
                regionModuleDataConfig.Visibility = Visibility.Visible;
            }

            // 初始化下载服务
            Runtime.DownloadService = _downloadService;
            //开启GPS服务
            _gpsService?.Start();
            //开启设备状态统计监控
            ServiceLocator.Current.GetInstance<IDeviceStateStatisticsService>()?.Start();

            // 监听标题栏的消息提示
            _eventAggregator.GetEvent<ShowAppTitleMessageEvent>().Subscribe(e1 =>
            {
                try
                {
                    // Visible set to true starts the StoryboardTitleTip animation from the window
                    // resources, and false stops it. bdTip_PreviewMouseUp publishes false through
                    // this same event.
                    if (e1.Visible)
                        (Resources["StoryboardTitleTip"] as Storyboard).Begin();
                    else
                        (Resources["StoryboardTitleTip"] as Storyboard).Stop();
                }
                catch (Exception)
                {
                }
            });

            //监听模块改变事件
            Runtime.EventAggregator.GetEvent<ModuleChangeEvent>().Subscribe(e2 =>
            {
                // Each ModuleChangeEvent collapses every region and then shows only the one that
                // matches e2.ModuleTypes, and a value not listed in the switch leaves all of them
                // collapsed. Unlike startup, this handler only changes visibility and does not
                // call NavigateToModule.
                regionModuleAlarm.Visibility = Visibility.Collapsed;
                regionModuleConfig.Visibility = Visibility.Collapsed;
                regionModuleDataConfig.Visibility = Visibility.Collapsed;
                regionModuleDownload.Visibility = Visibility.Collapsed;
                regionModuleFence.Visibility = Visibility.Collapsed;
                regionModuleLive.Visibility = Visibility.Collapsed;
                regionModulePlayback.Visibility = Visibility.Collapsed;
                regionModuleReport.Visibility = Visibility.Collapsed;
                regionModuleEvidence.Visibility = Visibility.Collapsed;
                regionModuleDashBoard.Visibility = Visibility.Collapsed;
                switch (e2.ModuleTypes)
                {
                    case ModuleTypes.Live:
                        regionModuleLive.Visibility = Visibility.Visible;
                        break;
                    case ModuleTypes.Playback:
                        regionModulePlayback.Visibility = Visibility.Visible;
                        break;
                    case ModuleTypes.Report:
                        regionModuleReport.Visibility = Visibility.Visible;
                        break;
                    case ModuleTypes.Config:
                        regionModuleConfig.Visibility = Visibility.Visible;
                        break;
                    case ModuleTypes.Download:
                        regionModuleDownload.Visibility = Visibility.Visible;
                        break;
                    case ModuleTypes.DataConfig:
                        regionModuleDataConfig.Visibility = Visibility.Visible;
                        break;
                    case ModuleTypes.Alarm:
                        regionModuleAlarm.Visibility = Visibility.Visible;
                        break;
                    case ModuleTypes.Fence:
                        regionModuleFence.Visibility = Visibility.Visible;
                        break;
                    case ModuleTypes.Evidence:
                        regionModuleEvidence.Visibility = Visibility.Visible;
                        break;
                    case ModuleTypes.DashBoard:
                        regionModuleDashBoard.Visibility = Visibility.Visible;
                        break;
                }
            });

            #region 监听平台消息

            // 监听平台消息
            Runtime.EventAggregator.GetEvent<PlatformMessageEvent>().Subscribe(e3 =>
            {
                // The platform message is passed as the "Message" navigation parameter to a modal
                // 300×200 window opened by WindowService under the view key "UCUpdatePwd". The
                // window's title comes from the strMessageCenter language text.
                var p = new NavigationParameters();
                p.Add("Message", e3.Info);
                Runtime.WindowService.Show("UCUpdatePwd", new WindowArgs
                {
                    IsModal = true,
                    Title = this.GetLangText("strMessageCenter"),
                    Width = 300,
                    Height = 200,
                    SizeToContent = SizeToContent.Manual
                }, p);
            });

            #endregion
        }

        #region 标题

        /// <summary>
        ///     标题移动窗口
        /// </summary>
        private void titleGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // WPF's DragMove needs the left mouse button to be down, which is why the state is
                // checked first. Any exception it still throws is logged.
                if (e.LeftButton == MouseButtonState.Pressed) DragMove();
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        ///     点击标题栏消息提示，停止闪烁
        /// </summary>
        private void bdTip_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Publishing Visible set to false first reaches the subscriber set up in
                // MainWindow_Loaded, which stops the title animation. After that, the view model's
                // current AppTitleMessage is passed to listeners of ClickAppTitleMessageEvent.
                _eventAggregator?.GetEvent<ShowAppTitleMessageEvent>().Publish(new AppTitleMessageEventArg
                {
                    Visible = (false)
                });
                _eventAggregator?.GetEvent<ClickAppTitleMessageEvent>().Publish(ViewModel.AppTitleMessage);
            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        private void Window_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                // Key-up events are sent out as the raw KeyEventArgs, so modules in other regions
                // can react to keys pressed anywhere in the window. The preview event fires before
                // the focused child handles the key.
                Runtime.EventAggregator.GetEvent<MainWindowPreviewKeyUpEvent>().Publish(
                    new MainWindowPreviewKeyUpEventArgs()
                    {
                        Args = e
                    });
            }
            catch (Exception ex)
            {
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Holds the single alarm-linkage popup, so repeated clicks reuse the check below instead
        /// of stacking windows.
        /// </summary>
        private WindowEx alarmLinks;

        private void Border_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A new popup is built only when there is none or the previous one is no longer
            // visible. If it is still showing, the click does nothing and the existing window is
            // not activated.
            if (alarmLinks == null || !alarmLinks.IsVisible)
            {
                alarmLinks = new WindowEx();
                // The popup content gets the same view model as the main window, so it shows the
                // same Linkages data that Button_Click_1 clears.
                alarmLinks.Content = new UCAlarmLinkage(ViewModel);
                alarmLinks.Height = 500;
                alarmLinks.Width = 300;
                alarmLinks.SizeToContent = SizeToContent.Manual;
                alarmLinks.Topmost = true;
                // WorkArea leaves out the taskbar, so its BottomRight is the usable bottom-right
                // corner of the primary screen.
                var p = SystemParameters.WorkArea.BottomRight;
                alarmLinks.Title = "".GetLangText("strAlarmlinkager");
                alarmLinks.Show();
                // Position is set after Show, using the fixed 300×500 size. For a 1920×1040 work
                // area, Left becomes 1620 and Top becomes 540, which puts the popup flush in the
                // bottom-right corner.
                alarmLinks.Left = p.X - 300;
                alarmLinks.Top = p.Y - 500;
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // The linkage collection is emptied and LinkageCount is set back to the text "0". Both
            // are reset here because this code does not update the count from the collection.
            ViewModel.Linkages.Clear();
            ViewModel.LinkageCount = "0";
        }
    }
}
