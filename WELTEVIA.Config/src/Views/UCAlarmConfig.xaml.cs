/*
 * Alarm settings page. The constructor makes a new view model the DataContext, and the first
 * Loaded event places a single alarm filter control into the ccAlarmFilter host.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using WELTEVIA.Config.ViewModels;
using WELTEVIA.Controls.Bussiness;

namespace WELTEVIA.Config.Views
{
    /// <summary>
    /// 报警配置页面
    /// </summary>
    [Export("ConfigPageItemUCAlarmConfig")]
    public partial class UCAlarmConfig : UserControl
    {
        /// <summary>
        /// 报警配置页面
        /// </summary>
        public UCAlarmConfig()
        {
            InitializeComponent();
            Loaded += UCAlarmConfig_Loaded;

            ViewModel = new UCAlarmConfigViewModel();
        }

        /// <summary>
        /// Backed only by DataContext, so this returns whatever object is currently bound as
        /// context, or null if that object is not this view model type.
        /// </summary>
        public UCAlarmConfigViewModel ViewModel
        {
            get { return this.DataContext as UCAlarmConfigViewModel; }
            set { this.DataContext = value; }
        }

        /// <summary>
        /// 配置信息窗口加载
        /// </summary>
        private void UCAlarmConfig_Loaded(object sender, RoutedEventArgs e)
        {
            // The null check creates the filter once, so later Loaded events reuse the same
            // instance.
            if (_ucAlarmFilter == null)
            {
                _ucAlarmFilter = new UCAlarmFilter();
                ccAlarmFilter.Content = _ucAlarmFilter;
            }
        }
        /// <summary>
        /// 报警过滤控件
        /// </summary>
        private UCAlarmFilter _ucAlarmFilter;
    }
}
