/*
 * Device parameter view bound to a DMSInfo object. The object comes first from the constructor
 * argument and is replaced by the "DMSInfo" navigation parameter each time the view is navigated
 * to.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Prism.Regions;

namespace WELTEVIA.Config.Views.DeviceParams
{
    /// <summary>
    /// UCDPAIActionSeting.xaml 的交互逻辑
    /// </summary>
    [Export("UCDPAIActionSeting")]
    public partial class UCDPAIActionSeting : UserControl, INavigationAware
    {
        public UCDPAIActionSeting(object obj)
        {
            InitializeComponent();
            this.DataContext = obj;
        }
        /// <summary>
        /// Returning true lets Prism reuse this instance for any navigation request to it.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // If the parameter is missing or is not a DMSInfo, the as cast yields null and the
            // DataContext is cleared.
            var dmsInfo = navigationContext.Parameters["DMSInfo"] as WELTEVIA.Model.DevParam.DMSInfo;
            this.DataContext = dmsInfo;
        }
    }
}
