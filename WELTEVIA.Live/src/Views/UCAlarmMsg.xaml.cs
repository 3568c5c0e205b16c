/*
 * Shows the alarm list bound to its own view model. Double-clicking a row asks the alarm service,
 * resolved once at construction, to open the handling window for that row's alarm event.
 */
using Prism.Events;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WELTEVIA.DataCore.Events;
using WELTEVIA.Live.ViewModels;
using WELTEVIA.Model;
using VSBase.Log;

namespace WELTEVIA.Live.Views
{
    /// <summary>
    /// UCAlarmMsg.xaml 的交互逻辑
    /// </summary>
    public partial class UCAlarmMsg : UserControl
    {
        /// <summary>
        /// Resolved from the service locator in the constructor. When it is null, double-clicks do
        /// nothing.
        /// </summary>
        private WELTEVIA.Infrastructure.Services.IAlarmService _alarmService;

        public UCAlarmMsg()
        {
            InitializeComponent();

            ViewModel = new UCAlarmMsgViewModel();

            _alarmService = WELTEVIA.Infrastructure.Runtime.ServiceLocator.GetInstance<WELTEVIA.Infrastructure.Services.IAlarmService>();

        }

        private UCAlarmMsgViewModel ViewModel
        {
            get
            {
                return this.DataContext as UCAlarmMsgViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }
       

        private void ListViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The row's DataContext is the bound AlarmUIItem. Any exception here, such as a
                // row without one, is logged rather than thrown.
                AlarmUIItem item = (sender as ListViewItem).DataContext as AlarmUIItem;


                if (_alarmService != null)
                {
                    _alarmService.ShowHandleAlarmWindow(item.EventInfo);
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }

        }
    }
}
