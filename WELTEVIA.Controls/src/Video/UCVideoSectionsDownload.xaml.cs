/*
 * View for downloading video sections; because of NonShared, MEF creates a new instance for each
 * import and then supplies its view model through the private ViewModel property.
 */
using Prism.Mvvm;
using Prism.Regions;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using WELTEVIA.Controls.Models;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.DataCore;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.LocalParam;
using VSBase.Log;

namespace WELTEVIA.Controls.Video
{
    /// <summary>
    /// UCVideosectionsDownload.xaml 的交互逻辑
    /// </summary>
    [Export("UCVideoSectionsDownload")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UCVideoSectionsDownload : UserControl
    {
        public UCVideoSectionsDownload()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF sets this after construction; the view model goes straight into DataContext, and
        /// reading it back gives null if DataContext holds another type.
        /// </summary>
        [Import]
        private UCVideoSectionsDownloadViewModel ViewModel
        {
            get { return DataContext as UCVideoSectionsDownloadViewModel; }
            set { DataContext = value; }
        }
    }
}
