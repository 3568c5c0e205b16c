/*
 * Hosts the live GPS monitoring list: the constructor creates a UCGPSMonitoringViewModel and sets
 * it as the DataContext. The public ViewModel property reads it back and yields null if the
 * context becomes another type.
 */
using Prism.Events;
using System.Windows;
using System.Windows.Controls;
using WELTEVIA.DataCore.Events;
using WELTEVIA.Live.ViewModels;
using WELTEVIA.Model;
using VSBase.Log;

namespace WELTEVIA.Live.Views
{
    /// <summary>
    /// UCGPSMonitoring.xaml 的交互逻辑
    /// </summary>
    public partial class UCGPSMonitoring : UserControl
    {

        public UCGPSMonitoring()
        {
            InitializeComponent();

            ViewModel = new UCGPSMonitoringViewModel();
        }


        #region 界面属性

        public UCGPSMonitoringViewModel ViewModel
        {
            get
            {
                return this.DataContext as UCGPSMonitoringViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }
        #endregion
    }
}
