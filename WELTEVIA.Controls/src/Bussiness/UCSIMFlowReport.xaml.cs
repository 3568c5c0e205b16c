namespace WELTEVIA.Controls.Bussiness
{
    using Prism.Regions;
    using System;
    using System.ComponentModel.Composition;
    using System.Windows;
    using System.Windows.Controls;
    using WELTEVIA.DataCore;
    using WELTEVIA.Infrastructure;
    using WELTEVIA.Infrastructure.LocalParam;
    using WELTEVIA.Infrastructure.Services;
    using WELTEVIA.Model;
    using VSBase;
    using VSBase.Log;

    /// <summary>
    /// UCSIMFlowReport.xaml 的交互逻辑
    /// </summary>
    [Export("UCSIMFlowReport")]
    public partial class UCSIMFlowReport : UserControl, INavigationAware
    {
        /// <summary>
        /// Exported under "UCSIMFlowReport"; the Live page's device menu opens it with the device
        /// as the "device" navigation parameter.
        /// </summary>
        public UCSIMFlowReport()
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
        /// Shows the device's known usage and limits at once, then asks the device for its current
        /// usage; the answer comes on the SDK's thread and replaces the two used figures.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            try
            {
                var dev = navigationContext.Parameters["device"] as Device;
                if (dev == null)
                    return;
                txbDayUsed.Text = dev.DayUsed.ToString();
                txbDayLimit.Text = dev.FlowLimitDay.ToString();
                txbMonthUsed.Text = dev.MonthUsed.ToString();
                txbMonthLimit.Text = dev.FlowLimitMonth.ToString();
                DataEntry.Instance.DataService.GetNetFlowInfoSync(dev, (d, info) => AppDispatcher.Invoke(() =>
                {
                    txbDayUsed.Text = info.TodayUsed.ToString();
                    txbMonthUsed.Text = info.CurrentMonthUsed.ToString();
                }));
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
    }
}
