/*
 * Plan log view exported under "AutoDownloadPlanLog", the name in ViewNames; the view model
 * reaches the control only when MEF imports UCPlanLogViewModel into the private ViewModel
 * property, which stores it as the DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using WELTEVIA.Download.ViewModels;
using WELTEVIA.Infrastructure;
using VSBase;

namespace WELTEVIA.Download.Views.Server
{
    /// <summary>
    /// UCPlanLog.xaml 的交互逻辑
    /// </summary>
    [Export("AutoDownloadPlanLog")]
    public partial class UCPlanLog : UserControl
    {
        public UCPlanLog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// VM 数据上下文
        /// </summary>
        [Import]
        private UCPlanLogViewModel ViewModel
        {
            get { return this.DataContext as UCPlanLogViewModel; }
            set { this.DataContext = value; }
        }
    }
}
