/*
 * Plan management view exported under "AutoDownloadPlanMng"; creating it by that contract makes
 * MEF fill the private ViewModel property with a UCPlanManageViewModel, and that setter installs
 * it as the DataContext the XAML bindings read.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using WELTEVIA.Download.ViewModels;
using WELTEVIA.Infrastructure;
using WELTEVIA.Model;

namespace WELTEVIA.Download.Views.Server
{
    /// <summary>
    /// UCPlanManage.xaml 的交互逻辑
    /// </summary>
    [Export("AutoDownloadPlanMng")]
    public partial class UCPlanManage : UserControl
    {
        public UCPlanManage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// VM 数据上下文
        /// </summary>
        [Import]
        private UCPlanManageViewModel ViewModel
        {
            get { return this.DataContext as UCPlanManageViewModel; }
            set { this.DataContext = value; }
        }
      
    }
}
