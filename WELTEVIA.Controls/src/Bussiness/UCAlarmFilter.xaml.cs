/*
 * A user control, exported to MEF under the "UCAlarmFilter" contract, that creates its view model
 * in the constructor and keeps it only as its DataContext. When the control loads, it calls the
 * view model's Init, which does its work only on the first call. EventTypeItem is a bindable row
 * that pairs an EventType with display text and a three-state check flag.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using WELTEVIA.Infrastructure;
using Prism.Mvvm;

namespace WELTEVIA.Controls.Bussiness
{
    /// <summary>
    /// UCAlarmFilter.xaml 的交互逻辑
    /// </summary>
    [Export("UCAlarmFilter")]
    public partial class UCAlarmFilter : UserControl
    {
        public UCAlarmFilter()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(UCAlarmFilter_Loaded);
            ViewModel = new UCAlarmFilterViewModel();
        }

        private void UCAlarmFilter_Loaded(object sender, RoutedEventArgs e)
        { 
            ViewModel?.Init();
        }

        /// <summary>
        /// There is no backing field. The getter casts DataContext with `as`, so if DataContext is
        /// replaced by another type it returns null, and the Loaded handler then skips Init.
        /// </summary>
        public UCAlarmFilterViewModel ViewModel
        {
            get { return this.DataContext as UCAlarmFilterViewModel; }
            set { this.DataContext = value; }
        }
    }
     
    [System.ComponentModel.Composition.Export]
    public class UCAlarmFilterViewModel : BindableBase
    {
        private bool _inited = false;
         
        public UCAlarmFilterViewModel()
        {   
        }

        internal void Init()
        {
            // Loaded can fire again when the control is removed from the visual tree and added
            // back, and this flag keeps Init's work to the first call.
            if (_inited) return;
            _inited = true;
        }

        internal void Save()
        {
        }
    }
    public class EventTypeItem : BindableBase
    {

        private WELTEVIA.Fenrolia.EventType _eventType;

        /// <summary>
        /// This setter raises no change notification, unlike Text and Checked, so bound views won't
        /// see a new EventType after binding.
        /// </summary>
        public WELTEVIA.Fenrolia.EventType EventType
        {
            get { return _eventType; }
            set { _eventType = value; }
        }

        private string _text;

        public string Text
        {
            get { return _text; }
            set { _text = value; OnPropertyChanged("Text"); }
        }

        /// <summary>
        /// A nullable bool allows the indeterminate third state of a three-state check box; it
        /// starts unchecked.
        /// </summary>
        private bool? _checked=false;

        public bool? Checked
        {
            get { return _checked; }
            set { _checked = value; OnPropertyChanged("Checked"); }
        }
    }
}
