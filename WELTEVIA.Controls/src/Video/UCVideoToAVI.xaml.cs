/*
 * Code-behind for the dialog for AVI-format downloads; MEF exports it under the contract
 * "UCVideoToAVI" and injects its view model through the imported ViewModel property, which stores
 * it as the DataContext.
 */
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System.Windows;
using System.ComponentModel.Composition;
using static WELTEVIA.Infrastructure.Runtime;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Model;

namespace WELTEVIA.Controls.Video
{
    /// <summary>
    /// 工作台下载AVI格式对话框页面
    /// </summary>
    [Export("UCVideoToAVI")]
    public partial class UCVideoToAVI
    {
        public UCVideoToAVI()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The getter returns null whenever the DataContext holds any other type.
        /// </summary>
        [Import]
        UCVideoToAVIViewModel ViewModel
        {
            get
            {
                return this.DataContext as UCVideoToAVIViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }

    }
}
