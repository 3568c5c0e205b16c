/*
 * Bindable option describing a track search mode by name, with distance and time interval values;
 * every setter stores its value and raises a change notification so bound views refresh.
 */
using Prism.Mvvm;

namespace WELTEVIA.Playback.ViewModels
{
    public class TrackSearchModeItem : BindableBase
    {
        private string _name;
        private int _distanceInterval;
        private int _timeInterval;

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        public int DistanceInterval
        {
            get { return _distanceInterval; }
            set { _distanceInterval = value; OnPropertyChanged("DistanceInterval"); }
        }

        public int TimeInterval
        {
            get { return _timeInterval; }
            set { _timeInterval = value; OnPropertyChanged("TimeInterval"); }
        }
    }
}
