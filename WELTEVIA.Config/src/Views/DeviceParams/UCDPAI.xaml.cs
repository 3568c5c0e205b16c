/*
 * Scrolls a stacked panel of configuration items inside a scroll viewer to a requested item. It
 * subscribes once, on first load, to the scroll request event. It publishes a request on every
 * load, carrying the view model's first-load item index, so this subscriber handles the view's own
 * request as well as later ones.
 */
using Prism.Events;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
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
    /// UCDPAI.xaml 的交互逻辑
    /// </summary>
    [Export("UCDPAI")]
    public partial class UCDPAI : UserControl
    {
        private bool _inited = false;
        SmoothScrollStackPanel _pnl = null;

        [Import]
        private IEventAggregator _eg;

        public UCDPAI()
        {
            InitializeComponent();
            this.Loaded += UCDPSystem_Loaded;
        }

        private void UCDPSystem_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires again each time the control re-enters the visual tree, and the flag
            // keeps the subscription from being added twice.
            if (!_inited)
            {
                _inited = true;
                _eg.GetEvent<ScrollToConfigItemEvent>().Subscribe(arg =>
                {
                    // An index at or past the child count is ignored.
                    if (sPanel.Children.Count <= arg.ItemIndex) return;
                    var ui = sPanel.Children[arg.ItemIndex];
                  
                    var currentoffSet = this.sView.VerticalOffset;

                   //返回原始坐标上面的任意坐标的转换坐标
                   Point p2 = new Point(0, currentoffSet);
                    // The point (0, current offset) mapped from the item into the viewer gives the
                    // item's top within the scrolled content. An item drawn 300 below the viewer's
                    // top with offset 100 maps to 400.
                    Point p3 = ui.TransformToVisual(this.sView).Transform(p2);
                    sView.ScrollToVerticalOffset(p3.Y);
                });
            }
            _eg.GetEvent<ScrollToConfigItemEvent>().Publish(new ScrollToConfigItemEventArg() { ViewName = "UCDPSystem", ItemIndex = this.ViewModel.ConfigItemIndexFirstLoad });
        }

        /// <summary>
        /// MEF sets the imported view model as DataContext, and the getter reads it back.
        /// </summary>
        [Import]
        private UCDPAIViewModel ViewModel
        {
            get { return this.DataContext as UCDPAIViewModel; }
            set { this.DataContext = value; }
        }


        private void btnAccountApply_Click(object sender, RoutedEventArgs e)
        {
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = e.Source as ComboBox;
            if (cb == null) return;
            var list = cb.ItemsSource.Cast<string>();
        }
    }
}
