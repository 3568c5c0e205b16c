/*
 * A window that hosts an UCAlarmFilter, created the first time the window loads. On closing, it
 * saves the filter settings locally and then sends the local configuration's device event filter
 * items to the server. Because of that order, the server receives the values just saved. Failures
 * in either step are logged, and the close still goes ahead.
 */
namespace WELTEVIA.Controls.Bussiness
{
    using System;
    using System.ComponentModel.Composition;
    using System.Windows;
    using System.Windows.Controls;
    using WELTEVIA.Controls.Base;
    using WELTEVIA.DataCore;
    using WELTEVIA.DataCore.Alarm;
    using WELTEVIA.Infrastructure.LocalParam;
    using VSBase;
    using VSBase.Log;

    public partial class WinAlarmFilter : WindowEx
    {
        /// <summary>
        /// Stays null until the first Loaded event, and Closing depends on it having been created.
        /// </summary>
        UCAlarmFilter _uc = null;
        public WinAlarmFilter()
        {
            InitializeComponent();
            this.Loaded += WinAlarmFilter_Loaded;
            this.Closing += WinAlarmFilter_Closing;
        }

        /// <summary>
        /// Saving must come before the server update, because the update reads
        /// DeviceEventFilterItems from the local configuration that Save writes.
        /// </summary>
        private void WinAlarmFilter_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // 保存到本地
                _uc.ViewModel.Save();

                // 本地配置更新到服务器
                DataEntry.Instance.DataService.SetEventsIgnore(LocalParamManager.Config.Alarm.DeviceEventFilterItems);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void WinAlarmFilter_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire more than once, and this guard keeps one control so its edits
                // are not replaced.
                if (_uc == null)
                {
                    _uc = new UCAlarmFilter();
                    this.Content = _uc;
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
    }
}
