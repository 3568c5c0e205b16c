/*
 * Hosts the device event list: the constructor creates a UCDeviceEventViewModel and sets it as the
 * DataContext. The ViewModel property reads it back with a type-checked cast, which yields null
 * for any other context.
 */
using Prism.Events;
using System.Windows;
using System.Windows.Controls;
using WELTEVIA.DataCore.Events;
using WELTEVIA.Live.ViewModels;
using VSBase.Log;

namespace WELTEVIA.Live.Views
{
    /// <summary>
    /// UCDeviceEvent.xaml 的交互逻辑
    /// </summary>
    public partial class UCDeviceEvent : UserControl
    {
        public UCDeviceEvent()
        {
            InitializeComponent();

            ViewModel = new UCDeviceEventViewModel();

        }


        private UCDeviceEventViewModel ViewModel
        {
            get
            {
                return this.DataContext as UCDeviceEventViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }
    }
}
