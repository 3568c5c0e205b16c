/*
 * The code-behind only sets the given main window view model as DataContext, so the list's
 * bindings resolve against that instance.
 */
using System.Windows.Controls;
using WELTEVIAClient.ViewModels;

namespace WELTEVIAClient.Views
{
    /// <summary>
    /// 报警联动列表：主窗口的报警联动记录（MainWindowViewModel.Linkages），每条可打开报警联动与证据，
    /// 可清空列表。
    /// </summary>
    public partial class UCAlarmLinkage : UserControl
    {
        public UCAlarmLinkage(MainWindowViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
