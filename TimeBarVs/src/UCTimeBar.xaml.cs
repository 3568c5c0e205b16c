using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace TimeBarVs
{
    /// <summary>
    /// UCTimeBar.xaml 的交互逻辑
    /// </summary>
    public partial class UCTimeBar : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Hosts one TimeBar and keeps its height equal to this control's actual height.
        /// </summary>
        public UCTimeBar()
        {
            InitializeComponent();

            timeBar.MouseTimePointerVisible = true;

            // ActualHeight is read-only and raises no change event, so a property descriptor is
            // used to watch it. The descriptor holds the control strongly, so it is watched only
            // while loaded; the height is synced on load, as layout runs before Loaded.
            System.ComponentModel.DependencyPropertyDescriptor dependencyPropertyDescriptor =
                System.ComponentModel.DependencyPropertyDescriptor.FromProperty(FrameworkElement.ActualHeightProperty, typeof(FrameworkElement));
            Loaded += (s, e) =>
            {
                dependencyPropertyDescriptor.RemoveValueChanged(this, OnActualHeightChanged);
                dependencyPropertyDescriptor.AddValueChanged(this, OnActualHeightChanged);
                OnActualHeightChanged(this, EventArgs.Empty);
            };
            Unloaded += (s, e) => dependencyPropertyDescriptor.RemoveValueChanged(this, OnActualHeightChanged);
        }

        public TimeBar TimeBar
        {
            get
            {
                return this.timeBar;
            }
        }

        ~UCTimeBar()
        {
        }

        private static void OnActualHeightChanged(object sender, EventArgs e)
        {
            UCTimeBar obj = sender as UCTimeBar;
            if (obj != null)
            {
                // Only height follows the host; width is left to the TimeBar's own layout.
                obj.timeBar.Height = obj.ActualHeight;
            }
        }
    }
}
