/*
 * Bindable key binding pairing WPF ModifierKeys flags with a Key; both start as None (0), and
 * SetProperty raises change only when the value differs.
 */
using Prism.Mvvm;
using System.Windows.Input;


namespace WELTEVIA.Infrastructure.LocalParam
{
    public class HotKey : BindableBase
    {
        private ModifierKeys _modifierKeys;
        public ModifierKeys ModifierKey
        {
            get { return _modifierKeys; }
            set { SetProperty(ref _modifierKeys, value); }
        }

        private Key _key;
        public Key Key
        {
            get { return _key; }
            set { SetProperty(ref _key, value); }
        }

    }
}
