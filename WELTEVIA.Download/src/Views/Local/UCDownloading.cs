/*
 * Local downloading view; its MEF-imported UCDownloadingViewModel becomes the DataContext. The
 * ViewModel getter reads the DataContext back and returns null when it holds any other type.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace WELTEVIA.Download.Views.Local
{
    /// <summary>
    /// 下载中
    /// </summary>
    [Export("LocalDownloading")]
    public partial class UCDownloading : UserControl
    {
        public UCDownloading()
        {
            InitializeComponent();
        }

        [Import]
        ViewModels.UCDownloadingViewModel ViewModel
        {
            get
            {
                return this.DataContext as ViewModels.UCDownloadingViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }
    }
}
