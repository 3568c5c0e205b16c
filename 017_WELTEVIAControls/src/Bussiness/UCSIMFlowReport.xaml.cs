namespace WELTEVIA.Controls.Bussiness
{
    using System.ComponentModel.Composition;
    using System.Windows;
    using System.Windows.Controls;
    using WELTEVIA.DataCore;
    using WELTEVIA.Infrastructure;
    using WELTEVIA.Infrastructure.LocalParam;
    using WELTEVIA.Infrastructure.Services;

    /// <summary>
    /// UCSIMFlowReport.xaml 的交互逻辑
    /// </summary>
    [Export("UCSIMFlowReport")]
    public partial class UCSIMFlowReport : UserControl
    {
        /// <summary>
        /// Exported under "UCSIMFlowReport"; like the flow-limit control it has an empty grid and
        /// no behaviour.
        /// </summary>
        public UCSIMFlowReport()
        {
            InitializeComponent();
        }
    }
}
