/*
 * View for finished local downloads, exported under the contract "LocalDownloadFinished" so that
 * navigating by that name creates it; MEF then imports UCCompletedViewModel into the private
 * ViewModel property, which makes it the DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using WELTEVIA.Download.ViewModels;

namespace WELTEVIA.Download.Views.Local
{
    /// <summary>
    /// UCCompleted.xaml 的交互逻辑
    /// </summary>
    [Export("LocalDownloadFinished")]
    public partial class UCCompleted : UserControl
    {
        public UCCompleted()
        {
            InitializeComponent();
        }

        /// <summary>
        /// VM 数据上下文
        /// </summary>
        [Import]
        private UCCompletedViewModel ViewModel
        {
            get { return this.DataContext as UCCompletedViewModel; }
            set { this.DataContext = value; }
        }
    }
}
