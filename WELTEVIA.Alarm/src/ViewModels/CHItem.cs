/*
 * A bindable item that pairs a display name with a video channel and a check state, raising a
 * change notification by name on each set.
 */
using Prism.Mvvm;
using WELTEVIA.Model;

namespace WELTEVIA.Alarm.ViewModels
{
    public class CHItem : BindableBase
    {
        private string _name;
        private VideoChannel _ch;
        /// <summary>
        /// Starts checked; because it is nullable, it can also hold an indeterminate state besides
        /// true and false.
        /// </summary>
        private bool? _isChecked = true;

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        public VideoChannel CH
        {
            get => _ch;
            set
            {
                _ch = value;
                OnPropertyChanged("CH");
            }
        }

        public bool? IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }
    }
}
