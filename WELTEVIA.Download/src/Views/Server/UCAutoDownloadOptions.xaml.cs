/*
 * Options view for automatic downloads, exported under "AutoDownloadOptions" to match ViewNames;
 * MEF imports UCAutoDownloadOptionsViewModel into the private ViewModel property, whose setter
 * makes it the DataContext, and the getter returns null for any other DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using WELTEVIA.Download.ViewModels;

namespace WELTEVIA.Download.Views.Server
{
    /// <summary>
    /// UCAutoDownloadOptions.xaml 的交互逻辑
    /// </summary>
    [Export("AutoDownloadOptions")]
    public partial class UCAutoDownloadOptions : UserControl
    {
        public UCAutoDownloadOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// VM 数据上下文
        /// </summary>
        [Import]
        private UCAutoDownloadOptionsViewModel ViewModel
        {
            get { return this.DataContext as UCAutoDownloadOptionsViewModel; }
            set { this.DataContext = value; }
        }
    }
}
