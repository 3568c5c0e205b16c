/*
 * Code-behind for the local download options view, exported under a named contract for region
 * navigation.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace WELTEVIA.Download.Views.Local
{
    [Export("LocalDownloadOptions")]
    public partial class UCDownloadOptions : UserControl
    {
        public UCDownloadOptions()
        {
            InitializeComponent();
        }
    }
}
