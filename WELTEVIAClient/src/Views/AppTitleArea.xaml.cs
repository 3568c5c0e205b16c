/*
 * Implements the main window's title bar. It shows one tab per module the user may open, moves a
 * highlight border under the active tab, and sends tab clicks to the module manager. On load it
 * sizes the tabs, draws the logo, and builds permissionIndex from the permission object, giving
 * each permitted module its zero-based slot in a fixed order. Clicks call NavigateToModule. The
 * manager's ModuleNavigated callback then looks up the slot, moves the mark and publishes
 * ModuleChangeEvent. _curModuleIndex and _moduleWidth are shared with the window-state handler,
 * which repositions the mark after a resize.
 */
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WELTEVIA.Controls.Animations;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Events;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.Events;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Model;
using WELTEVIAClient.ViewModels;
using VSBase;
using MessageBox = HandyControl.Controls.MessageBox;
using Localization = WELTEVIA.Infrastructure.Localization;

namespace WELTEVIAClient.Views
{
    /// <summary>
    /// AppTitleArea.xaml 的交互逻辑
    /// </summary>
    [Export("AppTitleArea")]
    public partial class AppTitleArea : UserControl
    {
        /// <summary>
        /// Last device received through NodeCheckedEvent. The playback tab click uses it once and
        /// then clears it.
        /// </summary>
        private Device _device = null;
        /// <summary>
        /// Created in the Loaded handler and null until then. Keys are the permitted tab modules;
        /// values are consecutive slots 0, 1, 2, … in the order dashboard, live, playback, fence,
        /// evidence, report, data config. A module the user lacks has no key, so indexing it throws
        /// KeyNotFoundException.
        /// </summary>
        Dictionary<ModuleTypes, int> permissionIndex;
        [Import]
        private IModuleManager _moduleMng;
        /// <summary>
        /// Slot of the active tab. For tab modules the mark's X offset is this times _moduleWidth.
        /// For Config and Alarm it holds a slot number and the mark is hidden.
        /// </summary>
        private int _curModuleIndex;
        /// <summary>
        /// Primary monitor width in pixels, read once at construction. Only the maximize branch of
        /// the state handler uses it.
        /// </summary>
        int xWidth1 = System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Width;
        /// <summary>
        /// Width of each module tab. It is only ever set to 130 (titles shown) or 60 (titles
        /// collapsed).
        /// </summary>
        int _moduleWidth = 130;
        public AppTitleArea()
        {
            InitializeComponent();
            Loaded += AppTitleArea_Loaded;
            MouseDoubleClick += AppTitleArea_MouseDoubleClick;
            // Player mode has two page tabs. Searching is slot 0 at offset 0. Playing is slot 1,
            // offset by the live tab's actual width and sized to the playback tab. The early
            // returns skip moving the mark when that page is already active. ThreadOption.UIThread
            // lets publishers on other threads still touch the border safely.
            Runtime.EventAggregator.GetEvent<PlayerModuleEvent>().Subscribe(e =>
            {
                if (e.Cmd == PlayerModuleCmdType.ToPagePlaying)
                {
                    if (_curModuleIndex == 1)
                    {
                        return;
                    }
                    borderCurModuleBg.Visibility = Visibility.Visible;
                    MoveModuleAcitveMark((int)gridModuleLive.ActualWidth, gridModulePlayback.ActualWidth);
                    _curModuleIndex = 1;
                }
                else if (e.Cmd == PlayerModuleCmdType.ToPageSearching)
                {
                    if (_curModuleIndex == 0)
                    {
                        return;
                    }
                    borderCurModuleBg.Visibility = Visibility.Visible;
                    MoveModuleAcitveMark(0, gridModuleLive.ActualWidth);
                    _curModuleIndex = 0;
                }
            }, ThreadOption.UIThread);
            // When the main window loses focus, the alarm panel toggle is unchecked so it does not
            // stay open behind another window.
            Application.Current.MainWindow.Deactivated += (s, e) => { btnAlarmPanel.IsChecked = false; };
            if (!Runtime.IsPlayerMode)
            {
                // For this brand the report tab is hidden even before permissions are read. The
                // Loaded handler may collapse it again but never makes it visible.
                if (DataEntry.Instance.DataService.PluginBrand == DeviceBrands.NORRIDOR)
                {
                    gridReport.Visibility = Visibility.Collapsed;
                }
            }
            // Only stores the device. It is read later when the playback tab is clicked.
            Runtime.EventAggregator.GetEvent<NodeCheckedEvent>().Subscribe(e=> 
            {
                _device = e.DVR;
            });
            // After maximizing, tabs get 130 units unless the primary monitor is under 1600 pixels
            // wide or the estimated bar width exceeds the working area. Back to Normal, they
            // always get 60 with titles collapsed. Every child of pnlModule is cast to Grid, so a
            // non-Grid child makes grid null and the width assignment throws.
            Application.Current.MainWindow.StateChanged += (s, e) =>
            {
                if (Application.Current.MainWindow.WindowState == WindowState.Maximized)
                {
                    for (int i = 0; i < pnlModule.Children.Count; i++)
                    {
                        var grid = pnlModule.Children[i] as Grid;
                        grid.Width = 130;  
                        _moduleWidth = 130;
                        if (xWidth1 < 1600)
                        {
                            ViewModel.TitleTxtVisible = Visibility.Collapsed;
                            Console.WriteLine(ScreenHelper.ScaleX);
                            grid.Width = 60;
                            _moduleWidth = 60;
                        }
                        else
                        {
                            ViewModel.TitleTxtVisible = Visibility.Visible;
                        }
                        // Estimated bar width is logo + 400 + 130 per tab, scaled from 96 DPI.
                        // Example: logo 200, 7 tabs, DpiX 144 gives (200 + 400 + 910) × 1.5 =
                        // 2265. That exceeds a 1920-wide working area, so tabs drop to 60.
                        if ((logo.ActualWidth + 400 + pnlModule.Children.Count * 130) * ScreenHelper.DpiX / 96 > ScreenHelper.WorkingArea.Width)
                        {
                            ViewModel.TitleTxtVisible = Visibility.Collapsed;
                            Console.WriteLine(ScreenHelper.ScaleX);
                            grid.Width = 60;
                            _moduleWidth = 60;
                        }
                        // Runs once per child with the same values, so the last run decides.
                        // Example: slot 2 at width 60 puts the mark at X 120.
                        MoveModuleAcitveMark(_curModuleIndex * _moduleWidth, _moduleWidth);
                    }
                }
                else if (Application.Current.MainWindow.WindowState == WindowState.Normal)
                {
                    for (int i = 0; i < pnlModule.Children.Count; i++)
                    {
                        var grid = pnlModule.Children[i] as Grid;
                        grid.Width = 60;
                        ViewModel.TitleTxtVisible = Visibility.Collapsed;
                        _moduleWidth = 60;
                        // The mark is resized to match the narrowed tabs and shifted to the active
                        // slot's new offset.
                        MoveModuleAcitveMark(_curModuleIndex * _moduleWidth, _moduleWidth);
                    }
                }
            };
        }

        /// <summary>
        /// Scales an image to a size; a zero size is derived from the other dimension, keeping the
        /// aspect ratio. Example: a 300×112 image with height 56 gives width 56 × 300 / 112 = 150,
        /// truncated by integer division. If both are 0 both stay 0 and new Bitmap(0, 0) throws
        /// ArgumentException. The source image is disposed here, so callers must not use it
        /// afterwards; the caller owns the returned bitmap.
        /// </summary>
        public Bitmap GetThumbnail(System.Drawing.Image bmp, int width, int height)
        {
            if (width == 0) width = height * bmp.Width / bmp.Height;
            if (height == 0) height = width * bmp.Height / bmp.Width;
            System.Drawing.Image target = bmp;
            Bitmap b = new Bitmap(width, height);
            Graphics g = System.Drawing.Graphics.FromImage(b);
            g.Clear(System.Drawing.Color.Transparent);
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            // The destination rectangle is one pixel taller than the bitmap, so the last source
            // row is stretched past the bottom edge.
            g.DrawImage(target, new System.Drawing.Rectangle(0, 0, width, height + 1), 0, 0, target.Width, target.Height, System.Drawing.GraphicsUnit.Pixel);
            g.Dispose();
            target.Dispose();
            bmp.Dispose();
            return b;

        }
        /// <summary>
        /// Turns a GDI+ bitmap into a WPF image by copying it, encoding the copy as PNG into
        /// memory, and decoding that stream. The argument is not disposed here.
        /// </summary>
        public BitmapImage ToBitmapImage(Bitmap ImageOriginal)
        {
            Bitmap bit = new Bitmap(ImageOriginal);
            BitmapImage bmp = new BitmapImage();
            using (MemoryStream ms = new MemoryStream())
            {
                bit.Save(ms, System.Drawing.Imaging.ImageFormat.Png);

                bmp.BeginInit();
                bmp.StreamSource = ms;
                // OnLoad decodes the whole stream during EndInit. The using block can therefore
                // close the stream while the image stays valid.
                bmp.CacheOption = BitmapCacheOption.OnLoad;
                bmp.EndInit();
                // Freezing makes the image read-only and usable from threads other than the one
                // that created it.
                bmp.Freeze();
            }

            return bmp;
        }

        private void AppTitleArea_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Reacts only when the double-click originated on a Border, so double-clicks on
                // the bar's other child elements do not trigger the restore command.
                if (e.OriginalSource.GetType() != typeof(Border)) return;
                ViewModel.RestoreCommand.Execute(null);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        private void AppTitleArea_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same width estimate as in the maximize handler, but without the 1600-pixel
                // monitor check: 130 if the bar fits the working area, otherwise 60.
                _moduleWidth = (logo.ActualWidth + 400 + pnlModule.Children.Count * 130) * ScreenHelper.DpiX / 96 < ScreenHelper.WorkingArea.Width ? 130 : 60;
                if (_moduleWidth == 60)
                {
                    ViewModel.TitleTxtVisible = Visibility.Collapsed;
                }
                 // The logo is loaded from the application folder at run time. A missing file
                 // throws, and the catch below then skips the rest of the setup, including the
                 // permission map.
                 System.Drawing.Image image = System.Drawing.Image.FromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "img", "logo.png"));
                // Scales the logo to 56 units high with the width from its aspect ratio.
                // GetThumbnail disposes the loaded file image.
                Bitmap bitmap = GetThumbnail(image, 0, 56);
                logo.Source = ToBitmapImage(bitmap);
                permissionIndex = new Dictionary<ModuleTypes, int>();
                var permission = DataEntry.Instance.GetPermission();
                // Removing before adding keeps exactly one subscription if Loaded fires again, for
                // example when the control is re-added to the tree.
                _moduleMng.ModuleNavigated -= _moduleMng_ModuleNavigated;
                _moduleMng.ModuleNavigated += _moduleMng_ModuleNavigated;

                // Set only when the live tab exists and has already placed the mark. Otherwise the
                // mark is placed after the loop below.
                bool flag = false;
                int index = 0;
                // With a null permission object every ?. chain yields null, so every tab is
                // collapsed and permissionIndex stays empty.
                _curModuleIndex = 0;

                //dashboard
                if (permission?.board == 1)
                {
                    permissionIndex.Add(ModuleTypes.DashBoard, index++);
                }
                else
                {
                    gridModuleDashboard.Visibility = Visibility.Collapsed;
                }

                //video
                if (permission?.realtimeVideo?.map == 1 || permission?.realtimeVideo?.video == 1)
                {
                    // The live tab becomes active at load. Its offset is its slot times the tab
                    // width, with 0 replaced by 1. Example: dashboard present at width 130 puts
                    // live at X 130.
                    MoveModuleAcitveMark(index * _moduleWidth == 0 ? 1 : index * _moduleWidth, _moduleWidth);
                    permissionIndex.Add(ModuleTypes.Live, index++);
                    // index has already been incremented, so index - 1 is the live tab's slot.
                    _curModuleIndex = index - 1;
                    flag = true;
                }
                else
                {
                    gridModuleLive.Visibility = Visibility.Collapsed;
                    // The alarm button is tied to live video and is hidden with the live tab.
                    gridAlarm.Visibility = Visibility.Collapsed;
                }

                //player
                if (permission?.playback?.video == 1 ||
                permission?.playback?.picture == 1 ||
                permission?.playback?.track == 1 ||
                permission?.playback?.voice == 1)
                {
                    permissionIndex.Add(ModuleTypes.Playback, index++);
                }
                else
                {
                    gridModulePlayback.Visibility = Visibility.Collapsed;
                    // The download button is hidden together with the playback tab.
                    gridDownload.Visibility = Visibility.Collapsed;
                }

                //fence
                if (permission?.fence != null)
                {
                    // A fence object with all four flags unset counts the same as no fence object.
                    if (permission.fence.add == 1 || permission.fence.delete == 1 || permission.fence.query == 1 || permission.fence.update == 1)
                    {
                        permissionIndex.Add(ModuleTypes.Fence, index++);
                    }
                    else
                    {
                        gridDataFence.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    gridDataFence.Visibility = Visibility.Collapsed;
                }


                //evidence
                if (permission?.evidenceCenter?.view == 1)
                {
                    permissionIndex.Add(ModuleTypes.Evidence, index++);
                }
                else
                {
                    gridEvidence.Visibility = Visibility.Collapsed;
                }
                if (permission?.report == null)
                {
                    gridReport.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // The report tab needs at least one of these nine report flags equal to 1. A
                    // null report object also hides it.
                    if (permission.report.alarmReport != 1 && permission.report.dmsAndAdasReport != 1 &&
                        permission.report.driverAttendanceReport != 1 && permission.report.gpsReport != 1 &&
                        permission.report.mileageReport != 1 && permission.report.oilReport != 1 &&
                        permission.report.onofflineReport != 1 &&
                        permission.report.passengerFlowReport != 1 && permission.report.speedReport != 1)
                    {
                        gridReport.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        permissionIndex.Add(ModuleTypes.Report, index++);
                    }
                }


                //adm
                if (permission?.informationManagement?.alarmManagement?.add == 1 ||
                    permission?.informationManagement?.alarmManagement?.delete == 1 ||
                    permission?.informationManagement?.alarmManagement?.query == 1 ||
                    permission?.informationManagement?.alarmManagement?.update == 1 ||
                    permission?.informationManagement?.autoDownloadManagement?.add == 1 ||
                    permission?.informationManagement?.autoDownloadManagement?.delete == 1 ||
                    permission?.informationManagement?.autoDownloadManagement?.query == 1 ||
                    permission?.informationManagement?.autoDownloadManagement?.update == 1 ||
                    permission?.informationManagement?.driverManagement?.add == 1 ||
                    permission?.informationManagement?.driverManagement?.delete == 1 ||
                    permission?.informationManagement?.driverManagement?.query == 1 ||
                    permission?.informationManagement?.driverManagement?.update == 1 ||
                    permission?.informationManagement?.fleetManagement?.add == 1 ||
                    permission?.informationManagement?.fleetManagement?.delete == 1 ||
                    permission?.informationManagement?.fleetManagement?.query == 1 ||
                    permission?.informationManagement?.fleetManagement?.update == 1 ||
                    permission?.informationManagement?.roleManagement?.add == 1 ||
                    permission?.informationManagement?.roleManagement?.delete == 1 ||
                    permission?.informationManagement?.roleManagement?.query == 1 ||
                    permission?.informationManagement?.roleManagement?.update == 1 ||
                    permission?.informationManagement?.userManagement?.add == 1 ||
                    permission?.informationManagement?.userManagement?.delete == 1 ||
                    permission?.informationManagement?.userManagement?.query == 1 ||
                    permission?.informationManagement?.userManagement?.update == 1 ||
                    permission?.informationManagement?.vehicleManagement?.add == 1 ||
                    permission?.informationManagement?.vehicleManagement?.delete == 1 ||
                    permission?.informationManagement?.vehicleManagement?.query == 1 ||
                    permission?.informationManagement?.vehicleManagement?.update == 1)
                {
                    permissionIndex.Add(ModuleTypes.DataConfig, index++);
                }
                else
                {
                    gridDataConfig.Visibility = Visibility.Collapsed;
                }

                // Unlike the tabs, the change-password item's visibility is set both ways, so it
                // follows the current permission on every load.
                if (permission?.other?.changePassword == 1)
                {
                    changepwd.Visibility = Visibility.Visible;
                }
                else
                {
                    changepwd.Visibility = Visibility.Collapsed;
                }
                borderCurModuleBg.Visibility = Visibility.Visible;
                for (int i = 0; i < pnlModule.Children.Count; i++)
                {
                    var grid = pnlModule.Children[i] as Grid;
                    // Applies the chosen width to every child of pnlModule, including ones
                    // collapsed above. Title visibility follows the width: visible only at 130.
                    grid.Width = _moduleWidth;
                    if (_moduleWidth > 60)
                    {
                        ViewModel.TitleTxtVisible = Visibility.Visible;

                    }
                    else
                    {
                        ViewModel.TitleTxtVisible = Visibility.Collapsed;
                    }
                }

                if (!flag)
                {
                    // No live tab means _curModuleIndex is still 0, so this places the mark at the
                    // left edge over the first visible tab.
                    MoveModuleAcitveMark(_curModuleIndex, _moduleWidth);
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }


        /// <summary>
        /// Runs after the module manager navigates. It updates _curModuleIndex and the mark,
        /// publishes ModuleChangeEvent and syncs the alarm and config toggles. Re-navigating to the
        /// active module returns early and skips all of that. A tab module missing from
        /// permissionIndex throws KeyNotFoundException, which is caught and logged, so nothing is
        /// published.
        /// </summary>
        private void _moduleMng_ModuleNavigated(ModuleTypes obj)
        {
            try
            {
                int tempIndex = 3;
                switch (obj)
                {
                    case ModuleTypes.DashBoard:
                        if (_curModuleIndex == permissionIndex[ModuleTypes.DashBoard])
                        {
                            return;
                        }
                        borderCurModuleBg.Visibility = Visibility.Visible;
                        _curModuleIndex = permissionIndex[ModuleTypes.DashBoard];
                        // Same offset rule as at load: slot × tab width, with 0 replaced by 1, and
                        // the mark width matched to the tab.
                        MoveModuleAcitveMark(_curModuleIndex * _moduleWidth == 0 ? 1 : _curModuleIndex * _moduleWidth, _moduleWidth);
                        break;
                    case ModuleTypes.Live:
                        if (_curModuleIndex == permissionIndex[ModuleTypes.Live])
                        {
                            return;
                        }
                        borderCurModuleBg.Visibility = Visibility.Visible;
                        _curModuleIndex = permissionIndex[ModuleTypes.Live];
                        MoveModuleAcitveMark(_curModuleIndex * _moduleWidth == 0 ? 1 : _curModuleIndex * _moduleWidth, _moduleWidth);
                        break;
                    case ModuleTypes.Playback:
                        if (_curModuleIndex == permissionIndex[ModuleTypes.Playback])
                        {
                            return;
                        }
                        borderCurModuleBg.Visibility = Visibility.Visible;
                        _curModuleIndex = permissionIndex[ModuleTypes.Playback];
                        MoveModuleAcitveMark(_curModuleIndex * _moduleWidth == 0 ? 1 : _curModuleIndex * _moduleWidth, _moduleWidth);
                        break;
                    case ModuleTypes.Fence:
                        if (_curModuleIndex == permissionIndex[ModuleTypes.Fence])
                        {
                            return;
                        }
                        borderCurModuleBg.Visibility = Visibility.Visible;
                        _curModuleIndex = permissionIndex[ModuleTypes.Fence];
                        MoveModuleAcitveMark(_curModuleIndex * _moduleWidth == 0 ? 1 : _curModuleIndex * _moduleWidth, _moduleWidth);
                        break;
                    case ModuleTypes.Report:
                        if (_curModuleIndex == permissionIndex[ModuleTypes.Report])
                        {
                            return;
                        }
                        borderCurModuleBg.Visibility = Visibility.Visible;
                        _curModuleIndex = permissionIndex[ModuleTypes.Report];
                        MoveModuleAcitveMark(_curModuleIndex * _moduleWidth == 0 ? 1 : _curModuleIndex * _moduleWidth, _moduleWidth);
                        break;
                    case ModuleTypes.Evidence:
                        if (_curModuleIndex == permissionIndex[ModuleTypes.Evidence])
                        {
                            return;
                        }
                        borderCurModuleBg.Visibility = Visibility.Visible;
                        _curModuleIndex = permissionIndex[ModuleTypes.Evidence];
                        MoveModuleAcitveMark(_curModuleIndex * _moduleWidth == 0 ? 1 : _curModuleIndex * _moduleWidth, _moduleWidth);
                        break;
                    case ModuleTypes.DataConfig:
                        if (DataEntry.Instance.DataService.PluginBrand == DeviceBrands.NORRIDOR)
                        {
                            tempIndex = 2;
                        }
                        else
                        {
                            tempIndex = 6;
                        }
                        // The early-return check compares only against the data config slot from
                        // permissionIndex.
                        if (_curModuleIndex == permissionIndex[ModuleTypes.DataConfig])
                        {
                            return;
                        }
                        borderCurModuleBg.Visibility = Visibility.Visible;
                        _curModuleIndex = permissionIndex[ModuleTypes.DataConfig];
                        MoveModuleAcitveMark(_curModuleIndex * _moduleWidth == 0 ? 1 : _curModuleIndex * _moduleWidth, _moduleWidth);
                        break;
                    case ModuleTypes.Download:
                        if (DataEntry.Instance.DataService.PluginBrand == DeviceBrands.NORRIDOR)
                        {
                            tempIndex = 3;
                        }
                        else
                        {
                            tempIndex = 7;
                        }
                        // Download has no key in permissionIndex. Its slot is one past the value
                        // of the dictionary's last entry; an empty map makes Last() throw
                        // InvalidOperationException, which is logged.
                        if (_curModuleIndex == permissionIndex.Last().Value + 1)
                        {
                            return;
                        }
                        borderCurModuleBg.Visibility = Visibility.Visible;
                        _curModuleIndex = permissionIndex.Last().Value + 1;
                        MoveModuleAcitveMark(_curModuleIndex * _moduleWidth == 0 ? 1 : _curModuleIndex * _moduleWidth, _moduleWidth);
                        break;
                    case ModuleTypes.Config:
                        if (DataEntry.Instance.DataService.PluginBrand == DeviceBrands.NORRIDOR)
                        {
                            // For this brand the config slot follows the permitted tabs: with 5
                            // entries it is 6. Other brands use a fixed 8. The mark is hidden
                            // rather than moved.
                            tempIndex = permissionIndex.Count + 1;
                        }
                        else
                        {
                            tempIndex = 8;
                        }
                        if (_curModuleIndex == tempIndex)
                        {
                            return;
                        }
                        _curModuleIndex = tempIndex;
                        borderCurModuleBg.Visibility = Visibility.Collapsed;
                        break;
                    case ModuleTypes.Alarm:
                        if (DataEntry.Instance.DataService.PluginBrand == DeviceBrands.NORRIDOR)
                        {
                            // Alarm uses the slot after config: Count + 2 for this brand, 9
                            // otherwise. The mark is hidden here too.
                            tempIndex = permissionIndex.Count + 2;
                        }
                        else
                        {
                            tempIndex = 9;
                        }
                        if (_curModuleIndex == tempIndex)
                        {
                            return;
                        }
                        _curModuleIndex = tempIndex;
                        borderCurModuleBg.Visibility = Visibility.Collapsed;
                        break;
                    default:
                        break;
                }

                // Also reached by the default branch, so module types without a case are still
                // published.
                Runtime.EventAggregator.GetEvent<ModuleChangeEvent>().Publish(new ModuleChangeEventArgs() { ModuleTypes = obj });
                // Each toggle is checked only for its own module, so navigating anywhere else
                // unchecks both.
                btnAlarmPanel.IsChecked = (obj == ModuleTypes.Alarm);
                btnConfig.IsChecked = (obj == ModuleTypes.Config);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }

        }

        /// <summary>
        /// Filled by MEF import, which stores the view model as the DataContext. The getter returns
        /// null if the DataContext holds another type.
        /// </summary>
        [Import]
        AppTitleAreaViewModel ViewModel
        {
            get { return DataContext as AppTitleAreaViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// 移动菜单选中标记
        /// </summary>
        /// <param name="to"></param>
        /// <param name="borderCurModuleBgWidth"></param>
        private void MoveModuleAcitveMark(int to, double borderCurModuleBgWidth)
        {
            // Sets the mark's width, then passes the X offset (in device-independent units) to
            // AnimationsHelper.SetTranslateX.
            borderCurModuleBg.Width = borderCurModuleBgWidth;
            AnimationsHelper.SetTranslateX(borderCurModuleBg, to);
        }
        #region 鼠标响应

        private void gridModuleLive_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only the left button navigates. Right and middle clicks are ignored.
                if (e.ChangedButton != MouseButton.Left)
                {
                    return;
                }
                // Skips navigation when the module already appears among the manager's screen
                // modules. The mark moves later, through the ModuleNavigated callback.
                if (_moduleMng.ScreenModules.ContainsValue(ModuleTypes.Live))
                {
                    return;
                }
                _moduleMng.NavigateToModule(ModuleTypes.Live);


            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        private void gridModulePlayback_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.ChangedButton != MouseButton.Left)
                {
                    return;
                }
                if (_moduleMng.ScreenModules.ContainsValue(ModuleTypes.Playback))
                {
                    return;
                }
                // A device picked in the tree opens playback with a record query for that device.
                // It is cleared after use, so the next click opens playback without one.
                if (_device != null)
                {
                    _moduleMng.NavigateToModule(ModuleTypes.Playback, new PlaybackModuleNavigateArgs() { Device = _device, QueryType = PlaybackQueryType.Record });
                    _device = null;
                }
                else
                {
                    _moduleMng.NavigateToModule(ModuleTypes.Playback);
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        private void gridReport_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.ChangedButton != MouseButton.Left)
                {
                    return;
                }
                if (_moduleMng.ScreenModules.ContainsValue(ModuleTypes.Report))
                {
                    return;
                }
                _moduleMng.NavigateToModule(ModuleTypes.Report);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        private void gridDataConfig_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.ChangedButton != MouseButton.Left)
                {
                    return;
                }
                if (_moduleMng.ScreenModules.ContainsValue(ModuleTypes.DataConfig))
                {
                    return;
                }
                _moduleMng.NavigateToModule(ModuleTypes.DataConfig);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        private void gridDownload_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.ChangedButton != MouseButton.Left)
                {
                    return;
                }
                if (_moduleMng.ScreenModules.ContainsValue(ModuleTypes.Download))
                {
                    return;
                }
                _moduleMng.NavigateToModule(ModuleTypes.Download);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// A Click handler, so no mouse button check. Unchecking happens in ModuleNavigated and on
        /// window deactivation.
        /// </summary>
        private void btnAlarmPanel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_moduleMng.ScreenModules.ContainsValue(ModuleTypes.Alarm))
                {
                    return;
                }
                _moduleMng.NavigateToModule(ModuleTypes.Alarm);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        private void btnConfig_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Like the alarm button, config is reached only through navigation.
                // ModuleNavigated then hides the mark and checks this toggle.
                if (_moduleMng.ScreenModules.ContainsValue(ModuleTypes.Config))
                {
                    return;
                }
                _moduleMng.NavigateToModule(ModuleTypes.Config);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }





        #endregion 鼠标响应

        private void pnlModule_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marks presses inside the tab panel as handled so they do not bubble up to ancestors'
            // MouseDown handlers.
            e.Handled = true;
        }

        private void pnlModule2_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void pnlUser_MouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void gridPageSearching_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Player mode page tab. The constructor's PlayerModuleEvent subscription moves the
            // mark to slot 0.
            Runtime.EventAggregator.GetEvent<PlayerModuleEvent>().Publish(new PlayerModuleEventArgs { Cmd = PlayerModuleCmdType.ToPageSearching });
        }

        private void gridPagePlaying_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Moves the mark to slot 1 through the same subscription.
            Runtime.EventAggregator.GetEvent<PlayerModuleEvent>().Publish(new PlayerModuleEventArgs { Cmd = PlayerModuleCmdType.ToPagePlaying });
        }

        private void btnExit_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering the exit button sets the view model's angle to 45; leaving sets it back to
            // 0.
            ViewModel.ExitButtonAngle = 45;
        }

        private void btnExit_MouseLeave(object sender, MouseEventArgs e)
        {
            ViewModel.ExitButtonAngle = 0;
        }

        private void listboxMonitors_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Stops presses in the monitor list from bubbling to parent handlers.
            e.Handled = true;
        }

        private void btnPlayerSetting_Click(object sender, RoutedEventArgs e)
        {
            // Opens the player settings view as a modal window titled with the localized
            // "strSetting" text.
            Runtime.WindowService.Show("UCPlayerSetting", new WindowArgs()
            { Title = Localization.GetLanguageText("strSetting"), IsModal = true });
        }

        private void gridDataFence_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.ChangedButton != MouseButton.Left)
                {
                    return;
                }
                // Same guard as the other tabs: already on screen means no navigation.
                if (_moduleMng.ScreenModules.ContainsValue(ModuleTypes.Fence))
                {
                    return;
                }
                _moduleMng.NavigateToModule(ModuleTypes.Fence);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        private void gridEvidence_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.ChangedButton != MouseButton.Left)
                {
                    return;
                }
                // Evidence tab: left button only, then navigate unless already on screen.
                if (_moduleMng.ScreenModules.ContainsValue(ModuleTypes.Evidence))
                {
                    return;
                }
                _moduleMng.NavigateToModule(ModuleTypes.Evidence);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        private void gridModuleDashboard_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.ChangedButton != MouseButton.Left)
                {
                    return;
                }
                // Dashboard tab: left button only, then navigate unless already on screen.
                if (_moduleMng.ScreenModules.ContainsValue(ModuleTypes.DashBoard))
                {
                    return;
                }
                _moduleMng.NavigateToModule(ModuleTypes.DashBoard);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
    }
}
