/*
 * Hosts the alarm work area. UCWork navigates AlarmShowRegion to the alarm list each time it
 * loads. It forwards an Enter keypress in the keyword box to the view model's filter command, and
 * it publishes view-mode selection changes through the event aggregator. UCWorkViewModel switches
 * the region between the alarm list and the filter panel and keeps the two page-selection flags
 * opposite. It also confirms before publishing a clear-all event and publishes keyword-filter
 * enable and disable events for subscribers. Blanking the keyword publishes a disable at once; a
 * non-blank keyword takes effect only when the filter command runs.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WELTEVIA.Controls;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.Infrastructure;
using VSBase;
using VSBase.Log;

namespace WELTEVIA.Alarm.Views
{
    /// <summary>
    /// UCWork.xaml 的交互逻辑
    /// </summary>
    [Export(typeof(UCWork))]
    public partial class UCWork : UserControl
    {
        [Import]
        IRegionManager _regionMng;
        public UCWork()
        {
            InitializeComponent();
            // Navigation waits for Loaded because MEF fills the imported region manager only after
            // the constructor returns; Loaded can fire again when the control is re-added, which
            // navigates again.
            this.Loaded += UCWork_Loaded;
        }

        private void UCWork_Loaded(object sender, RoutedEventArgs e)
        {
            _regionMng.RequestNavigate("AlarmShowRegion", new Uri("/UCAlarmList", UriKind.RelativeOrAbsolute));
        }

        [Import]
        UCWorkViewModel ViewModel { get => DataContext as UCWorkViewModel; set => DataContext = value; }

        private void txbFilterKeyword_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Enter with non-blank text runs the filter, so a blank box never publishes an
            // enable event.
            if(!string.IsNullOrWhiteSpace(txbFilterKeyword.Text) 
                && e.Key == Key.Return)
            {
                ViewModel.FilterByKeywordCommand.Execute(null);
            }
        }

        private void viewModeController_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The null-conditional skips publishing when no aggregator has been set on Runtime.
            Runtime.EventAggregator?.GetEvent<AlarmWorkSelectedChangedEvent>().Publish(viewModeController.SelectedIndex);
        }
    }

    [Export]
    public class UCWorkViewModel : ViewBindableBase
    {
        [Import]
        IRegionManager _regionMng;
        [Import]
        IEventAggregator _eventAggregator;
        bool _isBlockPageSelected;
        public ICommand ClearCommand { get; private set; }
        public ICommand ToStatisticsPageCommand { get; private set; }
        public ICommand ToMessagePageCommand { get; private set; }
        public ICommand ToBlockPageCommand { get;private set; }
        public ICommand FilterByKeywordCommand { get; private set;}
        public UCWorkViewModel()
        {
            ClearCommand = new DelegateCommand(OnClear);
            ToMessagePageCommand = new DelegateCommand(OnToMessagePage);
            ToBlockPageCommand = new DelegateCommand(OnToBlockPage);
            FilterByKeywordCommand = new DelegateCommand(OnFilterByKeyword);
        }

        /// <summary>
        /// The message page starts selected, matching the alarm list that the view navigates to on
        /// load.
        /// </summary>
        bool _isMessagePageSelected = true;
        public bool IsMsgPageSelected
        {
            get => _isMessagePageSelected;
            set
            {
                _isMessagePageSelected = value;
                OnPropertyChanged("IsMsgPageSelected");
            }
        }
        public bool IsBlockPageSelected
        {
            get => _isBlockPageSelected;
            set
            {
                _isBlockPageSelected = value;
                OnPropertyChanged("IsBlockPageSelected");
            }
        }
        string _FilterKeyword;
        public string FilterKeyword
        {
            get => _FilterKeyword;
            set
            {
                _FilterKeyword = value;
                OnPropertyChanged("FilterKeyword");
                KeywordFilterEnable = !string.IsNullOrWhiteSpace(value);
                // Only blank text publishes here: setting "abc" publishes nothing, while setting
                // "" or " " publishes Enable false with that blank keyword.
                if(!KeywordFilterEnable)
                {
                    Runtime.EventAggregator.GetEvent<FilterByKeywordEnableChangedEvent>()
                         .Publish(new FilterByKeywordEnableChangedEventArgs
                         {
                             Enable = false,
                             Keyword = FilterKeyword
                         });
                }
            }
        }
        bool _keyworkFilterEnable;
        public bool KeywordFilterEnable
        {
            get => _keyworkFilterEnable;
            set
            {
                _keyworkFilterEnable = value;
                OnPropertyChanged("KeywordFilterEnable");
            }
        }
        void OnClear()
        {
            try
            {
                var res = MessageTip.YesNo(this.GetLangText("msgSureCleanAllAlarms"));
                // Only an explicit No cancels; any other dialog result goes on to publish the
                // clear event.
                if (res == DialogResult.No)
                {
                    return;
                }
                Runtime.EventAggregator.GetEvent<ClearAllAlarmsEvent>().Publish();
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        void OnToMessagePage()
        {
            _regionMng.RequestNavigate("AlarmShowRegion", new Uri("/UCAlarmList", UriKind.Relative));
            // The two flags are always set opposite, so exactly one page button appears selected
            // after either command.
            IsBlockPageSelected = false;
            IsMsgPageSelected = true;
        }
        void OnToBlockPage()
        {
            _regionMng.RequestNavigate("AlarmShowRegion", new Uri("/UCFilterPanel", UriKind.Relative));
            IsBlockPageSelected = true;
            IsMsgPageSelected = false;
        }

        void OnFilterByKeyword()
        {
            // Nothing here checks for a blank keyword; the view's key handler only calls this with
            // non-blank text.
            Runtime.EventAggregator.GetEvent<FilterByKeywordEnableChangedEvent>()
                .Publish(new FilterByKeywordEnableChangedEventArgs
                {
                    Enable = true,
                    Keyword = FilterKeyword
                });
        }
    }
}
