/*
 * Holds the message bar's selected tab for binding, and moves to tab 0 whenever the device tree
 * publishes a selected vehicle.
 */
using System;
using System.ComponentModel.Composition;
using Prism.Mvvm;
using WELTEVIA.Live.Events;
using VSBase.Log;

namespace WELTEVIA.Live.ViewModels
{
    /// <summary>
    /// 实时监控下方消息栏：GPS监控(0)、设备事件(1)、设备抓拍(2) 三个页签。
    /// </summary>
    [Export]
    public class UCMessagesViewModel : BindableBase
    {
        /// <summary>
        /// If Runtime.EventAggregator is still null when this is built, the ?. skips the
        /// subscription, and the tab then never follows tree selections.
        /// </summary>
        public UCMessagesViewModel()
        {
            // 设备树上点选车辆时切到 GPS 监控页。
            WELTEVIA.Infrastructure.Runtime.EventAggregator?.GetEvent<VehicleNodeSelectedEvent>().Subscribe(e =>
            {
                try
                {
                    // Selections without a vehicle leave the current tab as it is.
                    if (e == null || e.Vehicle == null) return;
                    MessageTabIndex = 0;
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            });
        }

        int _messageTabIndex;
        /// <summary>
        /// 当前页签序号
        /// </summary>
        public int MessageTabIndex
        {
            get { return _messageTabIndex; }
            set
            {
                _messageTabIndex = value;
                // The setter raises PropertyChanged even when the value has not changed.
                this.OnPropertyChanged("MessageTabIndex");
            }
        }
    }
}
