/*
 * Holds the download plan being edited and an IsNew flag for the plan edit window, and exposes a
 * save command bound to OnSave.
 */
using Prism.Commands;
using Prism.Mvvm;
using System.ComponentModel.Composition;
using System.Windows.Input;
using WELTEVIA.Model;

namespace WELTEVIA.Download.ViewModels
{
    [Export]
    public class WinPlanEditViewModel : BindableBase
    {
        public WinPlanEditViewModel()
        {
            SaveCommand = new DelegateCommand(OnSave);
        }
        public ICommand SaveCommand { get; private set; }
        /// <summary>
        /// IsNew raises no change notification, so bindings only see the value set before they read
        /// it.
        /// </summary>
        public bool IsNew { get; set; }

        RecordDownloadPlan _plan;
        /// <summary>
        /// Raises change notification, so the window's bindings follow a replaced plan, which may
        /// be null.
        /// </summary>
        public RecordDownloadPlan Plan
        {
            get { return _plan; }
            set { _plan = value; OnPropertyChanged(nameof(Plan)); }
        }


        void OnSave()
        {

        }

    }
}
