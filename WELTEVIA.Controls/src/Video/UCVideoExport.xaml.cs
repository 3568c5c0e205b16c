/*
 * View exported to MEF under the contract name "UCVideoExport". It gets its view model by import,
 * and the view model serves as the binding context.
 */
using System.ComponentModel.Composition;
using WELTEVIA.Model;
using WELTEVIA.Infrastructure;

using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.Fenrolia.Media;
using Prism.Regions;
using WELTEVIA.Controls.Models;
using System.Windows;

namespace WELTEVIA.Controls.Video
{
    /// <summary>
    /// UCVideoExport.xaml 交互逻辑
    /// </summary>
    [Export("UCVideoExport")]
    public partial class UCVideoExport
    {
        /// <summary>
        /// The imported view model is stored in DataContext, and reading the property casts
        /// DataContext back to the view model type.
        /// </summary>
        [Import]
        UCVideoExportViewModel ViewModel { get => DataContext as UCVideoExportViewModel; set => DataContext = value; }

        public UCVideoExport()
        {
            InitializeComponent();


        }


    }
}
