/*
 * Hosts the GPS angle view, exported as "UCGpsAngle", with its view model injected as DataContext.
 * Each time it loads it publishes a scroll request for "UCGpsAngle" at item 0; the control itself
 * subscribes to nothing.
 */
using Prism.Events;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using WELTEVIA.Config.Events;
using WELTEVIA.Controls.Base;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.Infrastructure;
using static WELTEVIA.Infrastructure.Runtime;
using WELTEVIA.Model.DevParam;
using VSBase;

namespace WELTEVIA.Config.Views.DeviceParams
{
    /// <summary>
    /// UCGpsAngle.xaml 的交互逻辑
    /// </summary>
    [Export("UCGpsAngle")]
    public partial class UCGpsAngle : UserControl
    {
        private bool _inited = false;
        SmoothScrollStackPanel _pnl = null;

        [Import]
        private IEventAggregator _eg;

        public UCGpsAngle()
        {
            InitializeComponent();
            this.Loaded += UCDPSystem_Loaded;
        }

        private void UCDPSystem_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_inited)
            {
                _inited = true;
            }
            // This is published on every load, including reloads after navigating back.
            _eg.GetEvent<ScrollToConfigItemEvent>().Publish(new ScrollToConfigItemEventArg() { ViewName = "UCGpsAngle", ItemIndex = 0 });
        }

        /// <summary>
        /// MEF sets the imported view model into DataContext, and the getter reads it back, giving
        /// null if DataContext holds another type.
        /// </summary>
        [Import]
        private UCGpsAngleViewModel ViewModel
        {
            get { return this.DataContext as UCGpsAngleViewModel; }
            set { this.DataContext = value; }
        }


        private void btnAccountApply_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
