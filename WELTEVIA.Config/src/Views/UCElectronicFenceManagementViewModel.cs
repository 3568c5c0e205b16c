/*
 * View model for the fence management list. Its Add command opens the fence dialog as a window and
 * passes addorupdate = "add", so the dialog's view model sets IsAdd.
 */
using System.ComponentModel.Composition;
using Prism.Mvvm;
using Prism.Commands;
using Prism.Regions;
using WELTEVIA.Infrastructure;
using static WELTEVIA.Infrastructure.Runtime;
using WELTEVIA.Infrastructure.Services;

namespace WELTEVIA.Config.Views
{
    [Export]
    class UCElectronicFenceManagementViewModel : BindableBase
    {
        public UCElectronicFenceManagementViewModel()
        {
            Add = new DelegateCommand(AddShowDialog);
        }
        #region 命令
        public DelegateCommand Add { get; private set; }
        public DelegateCommand Update { get; private set; }
        public DelegateCommand Del { get; private set; }
        #endregion

        #region 私有方法
        void AddShowDialog()
        {
            NavigationParameters parameters = new NavigationParameters();
            // This key and value must match what
            // UCElectronicFenceManagementDialogViewModel.OnNavigatedTo compares, or IsAdd stays
            // false.
            parameters.Add("addorupdate", "add");
            WindowService.Show("UCElectronicFenceManagementDialog", new WindowArgs
            {
                Title = this.GetLangText("strElectronicFenceManagement")
            }, parameters);
        }
        #endregion
    }
}
