/*
 * Alarm settings for one disk slot of DPItemDiskAbnormal: enable, interval, delay, holdTime and
 * linkage as strings, serialized under their property names. It derives from BindableBase, not
 * ConfigItem, so its notifications reach bindings but set no Changed flag.
 */
using Prism.Mvvm;

namespace WELTEVIA.Model.DevParam
{
    public class DPItemDiskAbnormalItem : BindableBase
    {
        private string _enable;
        private string _interval;
        private string _delay;
        private string _holdTime;
        private string _linkage;

        public string enable
        {
            get{ return _enable;}
            // Values are stored as given; nothing here parses or range-checks them.
            set{_enable = value; OnPropertyChanged("enable");}
        }

        public string interval
        {
            get{ return _interval;}
            set{_interval = value; OnPropertyChanged("interval");}
        }

        public string delay
        {
            get{ return _delay;}
            set{_delay = value; OnPropertyChanged("delay");}
        }

        public string holdTime
        {
            get{ return _holdTime;}
            set{_holdTime = value; OnPropertyChanged("holdTime");}
        }

        public string linkage
        {
            get{ return _linkage;}
            set{_linkage = value; OnPropertyChanged("linkage");}
        }

    }
}
