/*
 * Download-selection user control that gets its own view model and closes its hosting window when
 * the button is clicked.
 */
using System.Windows.Controls;

namespace WELTEVIA.Controls.Video
{
    /// <summary>
    /// UCVideoDownLoadSelect.xaml 的交互逻辑
    /// </summary>
    [System.ComponentModel.Composition.Export("UCVideoDownLoadSelect")]
    public partial class UCVideoDownLoadSelect : UserControl
    {
        public UCVideoDownLoadSelect()
        {
            InitializeComponent();
            this.DataContext = new UCVideoDownLoadSelectViewModel();
        }

        /// <summary>
        /// Closes the parent only when the control sits directly inside a Window; otherwise the
        /// click does nothing.
        /// </summary>
        private void ButtonEx_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            (this.Parent as System.Windows.Window)?.Close();
        }
    }
}
