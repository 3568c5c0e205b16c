namespace WELTEVIA.Controls.Bussiness
{
    using Prism.Regions;
    using System;
    using System.ComponentModel.Composition;
    using System.Threading.Tasks;
    using System.Timers;
    using System.Windows;
    using System.Windows.Controls;
    using WELTEVIA.Controls.TipBox;
    using WELTEVIA.DataCore;
    using WELTEVIA.DataCore.Config;
    using WELTEVIA.Infrastructure;
    using WELTEVIA.Infrastructure.LocalParam;
    using WELTEVIA.Infrastructure.Services;
    using WELTEVIA.Model;
    using VSBase;
    using VSBase.Log;

    /// <summary>
    /// UCSIMFlowLimit.xaml 的交互逻辑
    /// </summary>
    [Export("UCSIMFlowLimit")]
    public partial class UCSIMFlowLimit : UserControl, INavigationAware
    {
        private Device _device;
        private NetFlowStatisticsConfig _config;

        /// <summary>
        /// Exported under "UCSIMFlowLimit"; the Live page's device menu opens it with the device
        /// as the "device" navigation parameter.
        /// </summary>
        public UCSIMFlowLimit()
        {
            InitializeComponent();
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        /// <summary>
        /// Shows the device's known limits at once; the device's own flow configuration, read off
        /// the UI thread, replaces them when it answers.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            try
            {
                _device = navigationContext.Parameters["device"] as Device;
                _config = null;
                if (_device == null)
                    return;
                txtDayLimit.Text = _device.FlowLimitDay.ToString();
                txtMonthLimit.Text = _device.FlowLimitMonth.ToString();
                var dev = _device;
                Task.Factory.StartNew(() =>
                {
                    var config = DataEntry.Instance.DataService.GetNetFlowConfig(dev);
                    if (config != null)
                        AppDispatcher.Invoke(() =>
                        {
                            _config = config;
                            txtDayLimit.Text = config.DayFlowLimit.ToString();
                            txtMonthLimit.Text = config.MonthFlowLimit.ToString();
                        });
                });
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Saves the two limits into the configuration read from the device (its other settings
        /// kept) and, once the device takes it, into the device.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_device == null)
                    return;
                double day, month;
                if (!double.TryParse(txtDayLimit.Text, out day) || !double.TryParse(txtMonthLimit.Text, out month))
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgParamInvalid"));
                    return;
                }
                var config = _config ?? new NetFlowStatisticsConfig();
                config.DayFlowLimit = day;
                config.MonthFlowLimit = month;
                if (DataEntry.Instance.DataService.SetNetFlowConfig(_device, config))
                {
                    _device.FlowLimitDay = day;
                    _device.FlowLimitMonth = month;
                    MessageTip.ShowTipCenter(this.GetLangText("msgSetParamsSuccess"));
                }
                else
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgSetParamsFailed"));
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
    }
}
