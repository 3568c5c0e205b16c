/*
 * A bindable list item pairing a display name with a PlateformType, raising change notification
 * whenever either property is set.
 */
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.LocalParam;
using Prism.Mvvm;

namespace WELTEVIAClient.ViewModels
{
    public class PlateformProtocolItem : BindableBase
    {
        public string Name
        {
            get { return _name; }
            // Notification is raised on every set, even when the value is unchanged.
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public PlateformType PlateformType
        {
            get { return plateformType; }
            set
            {
                plateformType = value;
                OnPropertyChanged(nameof(PlateformType));
            }
        }

        string _name;
        PlateformType plateformType;
    }
}
