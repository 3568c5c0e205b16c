/*
 * Holds the alarm section of the local configuration for binding and sets up four commands for
 * event process plans and event action links. The two clear commands ask for a yes/no confirmation
 * using localized text.
 */
using Prism.Commands;
using Prism.Mvvm;
using System.ComponentModel.Composition;
using System.Windows.Input;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.LocalParam;

namespace WELTEVIA.Config.ViewModels
{
    /// <summary>
    /// Exported so the composition container can create this view model.
    /// </summary>
    [Export]
    public class UCAlarmConfigViewModel : BindableBase
    {
        private AlarmConfig _alarmLocalConfig;

        public UCAlarmConfigViewModel()
        {
            ClearEventProcessPlanCommand = new DelegateCommand(OnClearEventProcessPlan);
            AddEventProcessPlanCommand = new DelegateCommand(OnAddEventProcessPlan);
            ClearEventActionLinkCommand = new DelegateCommand(OnClearEventActionLink);
            AddEventActionLinkCommand = new DelegateCommand(OnEventActionLink);

            // The alarm settings are read once, at construction. If LocalParamManager.Config.Alarm
            // is replaced later, this view model does not see it unless the property is assigned
            // again.
            AlarmLocalConfig = LocalParamManager.Config.Alarm;
        }

        /// <summary>
        /// Raises a change notification on every assignment, even when the value is the same.
        /// </summary>
        public AlarmConfig AlarmLocalConfig
        {
            get { return _alarmLocalConfig; }
            set
            {
                _alarmLocalConfig = value;
                OnPropertyChanged(() => AlarmLocalConfig);
            }
        }

        public ICommand ClearEventProcessPlanCommand { get; private set; }
        public ICommand AddEventProcessPlanCommand { get; private set; }
        public ICommand ClearEventActionLinkCommand { get; private set; }
        public ICommand AddEventActionLinkCommand { get; private set; }

        private void OnClearEventProcessPlan()
        {
            MessageTip.YesNo(this.GetLangText("msgSureClear"));
        }

        private void OnAddEventProcessPlan()
        {

        }

        private void OnClearEventActionLink()
        {
            MessageTip.YesNo(this.GetLangText("msgSureClear"));
        }

        private void OnEventActionLink()
        {

        }
    }
}
