/*
 * Code-behind for the live toolbar. A three-item selector is mapped to the Video, Map and VideoMap
 * modes in both directions: user changes publish ViewModeChangingEvent, and an incoming
 * RequestChangeViewModelEvent sets the selection. Split-window buttons above the configured
 * CellMax are hidden, and their visibility is refreshed whenever that setting changes. The sound
 * button and the volume slider send levels to the view model's VolumeControlCommand and keep the
 * speaker icon in step. Permissions read at construction hide the modes the user may not use, and
 * the view model is imported through MEF into DataContext.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using WELTEVIA.Controls.Base;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Live.Events;
using WELTEVIA.Live.ViewModels;
using VSBase;
using VSBase.Log;
using ViewModes = WELTEVIA.Infrastructure.ViewModes;

namespace WELTEVIA.Live.Views
{
    /// <summary>
    /// UCToolBar.xaml 的交互逻辑
    /// </summary>
    [Export]
    public partial class UCToolBar
    {
        /// <summary>
        /// The last level sent to the command; the slider sends a new level only after moving at
        /// least 10 away from it.
        /// </summary>
        private double _lastVolume;

        public UCToolBar()
        {
            InitializeComponent();

            // 订阅“请求视图变更”
            WELTEVIA.Infrastructure.Runtime.EventAggregator.GetEvent<RequestChangeViewModelEvent>().Subscribe(
                e =>
                    {
                        // A null request is ignored.
                        if (e == null)
                        {
                            return;
                        }
                        // Dispatched because the request may arrive off the UI thread; setting
                        // SelectedIndex raises the selection change, which publishes
                        // ViewModeChangingEvent in turn. Any other mode leaves the selection as it
                        // is.
                        AppDispatcher.BeginInvoke((Action)(() =>
                        {
                            switch (e.ViewMode)
                            {
                                case ViewModes.Video:
                                    this.viewModeController.SelectedIndex = 0;
                                    break;
                                case ViewModes.Map:
                                    this.viewModeController.SelectedIndex = 1;
                                    break;
                                case ViewModes.VideoMap:
                                    this.viewModeController.SelectedIndex = 2;
                                    break;
                            }
                        }));
                    });

            // Sets the initial button visibility from the current config before listening for
            // later changes.
            this.RefreshWinSplitButtonVisible();

            // 监听视频分割窗口模式
            LocalParamManager.Config.Video.PropertyChanged += Video_PropertyChanged;

            // 音量控制
            this.btnSound.Click += BtnSound_Click;

            // 查看权限
            Model.Permission permissions = DataCore.DataEntry.Instance.GetPermission();

            // Only these two exact combinations change the toolbar; any other pair, including both
            // 0 or both 1, leaves all three modes visible.
            if (permissions.realtimeVideo.video == 0 && permissions.realtimeVideo.map == 1)
            {
                this.video.Visibility = Visibility.Collapsed;
                this.video_map.Visibility = Visibility.Collapsed;
                this.viewModeController.SelectedIndex = 1;
            }

            if (permissions.realtimeVideo.video == 1 && permissions.realtimeVideo.map == 0)
            {
                this.video_map.Visibility = Visibility.Collapsed;
                this.map.Visibility = Visibility.Collapsed;
                this.viewModeController.SelectedIndex = 0;
            }
        }

        #region 音量控制

        private void BtnSound_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Checked means sound on at 100 and unchecked means mute at 0; the slider and
                // _lastVolume are not updated here.
                if (btnSound.IsChecked)
                {
                    btnSound.VectorIcon = Icons.GetVectorIcon("icon_soundVolume3");
                    // If DataContext is not yet a UCToolBarViewModel, ViewModel is null and
                    // nothing is sent.
                    ViewModel?.VolumeControlCommand.Execute(100);
                }
                else
                {
                    btnSound.VectorIcon = Icons.GetVectorIcon("icon_disSound");
                    ViewModel?.VolumeControlCommand.Execute(0);
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        #endregion 音量控制

        #region 视频窗口模式监听

        private void Video_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Only CellMax changes matter; changes to other video settings are ignored, and
                // errors are swallowed without logging.
                if (e.PropertyName == "CellMax")
                {
                    this.RefreshWinSplitButtonVisible();
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion 视频窗口模式监听

        #region ViewModel

        /// <summary>
        /// MEF sets the imported instance as DataContext; the getter returns null if DataContext
        /// holds any other type.
        /// </summary>
        [Import]
        private UCToolBarViewModel ViewModel
        {
            get
            {
                return DataContext as UCToolBarViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }

        #endregion ViewModel

        #region 视图切换

        private void viewModeController_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Video is the fallback for any index other than 1 or 2, including -1 when nothing
                // is selected.
                ViewModes viewMode = ViewModes.Video;
                if (this.viewModeController.SelectedIndex == 0)
                {
                    viewMode = ViewModes.Video;
                }
                else if (this.viewModeController.SelectedIndex == 1)
                {
                    viewMode = ViewModes.Map;
                }
                else if (this.viewModeController.SelectedIndex == 2)
                {
                    viewMode = ViewModes.VideoMap;
                }
                // Published on every selection change, including the ones made by
                // RequestChangeViewModelEvent and by the permission checks.
                WELTEVIA.Infrastructure.Runtime.EventAggregator.GetEvent<ViewModeChangingEvent>().Publish(
                   new ViewModeChangingEventArgs
                   {
                       ViewMode = viewMode
                   });
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        #endregion 视图切换

        #region 视频窗格切换

        private void btnWinSplit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Makes the eight split buttons act like radio buttons: all are cleared and then
                // the clicked one is checked. A sender that is not a ButtonEx throws after the
                // clearing, and the error is logged.
                this.btnWin1.IsChecked =
                    this.btnWin4.IsChecked =
                        this.btnWin6.IsChecked =
                            this.btnWin9.IsChecked =
                                this.btnWin16.IsChecked =
                                    this.btnWin36.IsChecked =
                                        this.btnWin64.IsChecked =
                                            this.btnWin100.IsChecked = false;
                (sender as ButtonEx).IsChecked = true;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void btnWHItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Unchecks btnWH after one of its items is clicked.
                this.btnWH.IsChecked = false;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        #endregion 视频窗格切换

        #region 音量拖动

        private void sliderVolume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                if (e.NewValue == 0)
                {
                    btnSound.VectorIcon = Icons.GetVectorIcon("icon_disSound");
                }
                else
                {
                    // Integer division picks the icon: 1 to 59 gives 0 or 1 (level-1 icon), 60 to
                    // 89 gives 2 (level-2 icon), and 90 or more gives 3 (level-3 icon); a fraction
                    // such as 0.5 also shows the level-1 icon.
                    var volume = (int)e.NewValue / 30;
                    if (volume <= 1)
                    {
                        btnSound.VectorIcon = Icons.GetVectorIcon("icon_soundVolume1");
                    }
                    else if (volume <= 2)
                    {
                        btnSound.VectorIcon = Icons.GetVectorIcon("icon_soundVolume2");
                    }
                    else
                    {
                        btnSound.VectorIcon = Icons.GetVectorIcon("icon_soundVolume3");
                    }
                }

                // Limits command calls during a drag: with 40 last sent, moving to 47 sends
                // nothing and 50 sends 50, while 0 always sends so muting is never skipped; a
                // final move of less than 10 is not sent.
                if (e.NewValue == 0 || Math.Abs(e.NewValue - _lastVolume) >= 10)
                {
                    _lastVolume = e.NewValue;
                    ViewModel?.VolumeControlCommand.Execute((int)e.NewValue);
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        #endregion 音量拖动

        #region 顶部工具栏分割选项

        /// <summary>
        /// 刷新工具栏分割按钮菜单项
        /// </summary>
        private void RefreshWinSplitButtonVisible()
        {
            // All four buttons are made visible first, so raising CellMax brings back buttons
            // hidden by an earlier, lower value.
            this.btnWin16.Visibility =
                this.btnWin36.Visibility =
                this.btnWin64.Visibility =
                this.btnWin100.Visibility = Visibility.Visible;

            // CellMax 9 hides 16 and above, 16 hides 36 and above, 36 hides 64 and 100, and 64
            // hides 100; any other value leaves all visible, and buttons 1, 4, 6 and 9 are never
            // hidden.
            if (WELTEVIA.Infrastructure.LocalParam.LocalParamManager.Config.Video.CellMax == 9)
            {
                this.btnWin16.Visibility =
                this.btnWin36.Visibility =
                this.btnWin64.Visibility =
                this.btnWin100.Visibility = Visibility.Collapsed;
            }
            else if (WELTEVIA.Infrastructure.LocalParam.LocalParamManager.Config.Video.CellMax == 16)
            {
                this.btnWin36.Visibility =
                this.btnWin64.Visibility=
                this.btnWin100.Visibility = Visibility.Collapsed;
            }
            else if (WELTEVIA.Infrastructure.LocalParam.LocalParamManager.Config.Video.CellMax == 36)
            {
                this.btnWin64.Visibility =
                this.btnWin100.Visibility = Visibility.Collapsed;
            }
            else if (WELTEVIA.Infrastructure.LocalParam.LocalParamManager.Config.Video.CellMax == 64)
            {
                this.btnWin100.Visibility = Visibility.Collapsed;
            }
        }

        #endregion 顶部工具栏分割选项
    }
}
