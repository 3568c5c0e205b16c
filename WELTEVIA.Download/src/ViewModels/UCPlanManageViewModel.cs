/*
 * Exposes one command that opens the plan editing window modally. Any exception from creating or
 * showing the window is logged.
 */
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using WELTEVIA.Download.Views.Server;
using VSBase;
using Log = VSBase.Log;

namespace WELTEVIA.Download.ViewModels
{
    [Export]
    public class UCPlanManageViewModel : BindableBase
    {

        public UCPlanManageViewModel()
        {
            CreatePlanCommand = new DelegateCommand(OnCreatePlan);
        }
        public ICommand CreatePlanCommand { get; private set; }
        void OnCreatePlan()
        {
            try
            {
                // ShowDialog blocks the command until the window closes, and its return value is
                // not read.
                WinPlanEdit dlg = new WinPlanEdit(true, null);
                dlg.ShowDialog();
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
    }
}
