/*
 * Code-behind for the alarm statistics view, exported to MEF by name; it only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace WELTEVIA.Alarm.Views
{
    [System.ComponentModel.Composition.Export("UCAlarmStatistics")]
    /// <summary>
    /// UCAlarmStatistics.xaml 的交互逻辑
    /// </summary>
    public partial class UCAlarmStatistics : UserControl
    {
        public UCAlarmStatistics()
        {
            InitializeComponent();
        }
    }
}
