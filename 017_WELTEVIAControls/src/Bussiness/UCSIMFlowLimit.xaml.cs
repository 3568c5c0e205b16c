namespace WELTEVIA.Controls.Bussiness
{
    using System.ComponentModel.Composition;
    using System.Timers;
    using System.Windows;
    using System.Windows.Controls;
    using WELTEVIA.DataCore;
    using WELTEVIA.Infrastructure;
    using WELTEVIA.Infrastructure.LocalParam;
    using WELTEVIA.Infrastructure.Services;
    using VSBase;
    using VSBase.Log;

    /// <summary>
    /// UCSIMFlowLimit.xaml 的交互逻辑
    /// </summary>
    [Export("UCSIMFlowLimit")]
    public partial class UCSIMFlowLimit : UserControl
    {
        /// <summary>
        /// Exported under "UCSIMFlowLimit"; the layout is an empty grid, so the control shows
        /// nothing on its own.
        /// </summary>
        public UCSIMFlowLimit()
        {
            InitializeComponent();
        }
    }
}
