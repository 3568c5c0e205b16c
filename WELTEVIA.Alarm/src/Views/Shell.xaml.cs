/*
 * Code-behind for the module's shell view, exported to MEF under the contract name "ModuleAlarm".
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using WELTEVIA.Infrastructure;

namespace WELTEVIA.Alarm.Views
{
    /// <summary>
    /// Shell.xaml 的交互逻辑
    /// </summary>
    [Export("ModuleAlarm")]
    public partial class Shell : UserControl
    {
        public Shell()
        {
            InitializeComponent();
        }
    }
}
