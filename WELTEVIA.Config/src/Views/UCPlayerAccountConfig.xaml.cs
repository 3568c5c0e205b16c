/*
 * Player account settings page. A new instance is created for each import, and the view model that
 * MEF supplies through the Import on ViewModel becomes its DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using WELTEVIA.Config.ViewModels;

namespace WELTEVIA.Config.Views
{
    /// <summary>
    /// UCPlayerAccountConfig.xaml 的交互逻辑
    /// </summary>
    [Export("UCPlayerAccountConfig")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UCPlayerAccountConfig : UserControl
    {
        public UCPlayerAccountConfig()
        {
            InitializeComponent();
        }

        #region 属性
        [Import]
        UCPlayerAccountConfigViewModel ViewModel
        {
            get { return this.DataContext as UCPlayerAccountConfigViewModel; }
            set { this.DataContext = value; }
        }
        #endregion
    }
}
