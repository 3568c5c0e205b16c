/*
 * Holds alarm settings that the UI can bind to through Prism change notification: twelve IO name
 * strings and a collection of device event filter items. Each IO setter stores its value twice, in
 * its own field and in a fixed slot of the IONames array. The array is excluded from XML, so it is
 * not saved. It is refilled when the serializer calls the IO1 to IO12 setters while loading.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Prism.Mvvm;
using WELTEVIA.DataCore.Alarm;

namespace WELTEVIA.Infrastructure.LocalParam
{
    public class AlarmConfig : BindableBase
    {
        #region IO

         private string _io1 ;
        private string _io2 ;
        private string _io3 ;
        private string _io4 ;
        private string _io5 ;
        private string _io6 ;
        private string _io7 ;
        private string _io8 ;
        private string _io9 ;
        private string _io10;
        private string _io11;
        private string _io12;
        /// <summary>
        /// Has 20 slots, but the setters below fill only indexes 0 to 11 (IO1 to IO12). Slots 12 to
        /// 19 stay null unless some other code writes them.
        /// </summary>
        private string[] _ioNames = new string[20];

        /// <summary>
        /// The IO setters write into whatever array this holds. Assigning an array shorter than 12
        /// makes the higher IO setters throw IndexOutOfRangeException.
        /// </summary>
        [XmlIgnore]
        public string[] IONames
        {
            get { return _ioNames; }
            set { _ioNames = value; }
        }

        public string IO1
        {
            get { return _io1; }
            set
            {
                // IO1 maps to slot 0, IO2 to slot 1, and so on, so IONames[n] is always the name
                // of IO(n+1).
                _io1 = value; IONames[0] = value;
                OnPropertyChanged("IO1");
            }
        }
        public string IO2
        {
            get { return _io2; }
            set { _io2 = value; IONames[1] = value; OnPropertyChanged("IO2"); }
        }
        public string IO3
        {
            get { return _io3; }
            set { _io3 = value; IONames[2] = value; OnPropertyChanged("IO3"); }
        }
        public string IO4
        {
            get { return _io4; }
            set { _io4 = value; IONames[3] = value; OnPropertyChanged("IO4"); }
        }
        public string IO5
        {
            get { return _io5; }
            set { _io5 = value; IONames[4] = value; OnPropertyChanged("IO5"); }
        }
        public string IO6
        {
            get { return _io6; }
            set { _io6 = value; IONames[5] = value; OnPropertyChanged("IO6"); }
        }
        public string IO7
        {
            get { return _io7; }
            set { _io7 = value; IONames[6] = value; OnPropertyChanged("IO7"); }
        }
        public string IO8
        {
            get { return _io8; }
            set { _io8 = value; IONames[7] = value; OnPropertyChanged("IO8"); }
        }
        public string IO9
        {
            get { return _io9; }
            set { _io9 = value; IONames[8] = value; OnPropertyChanged("IO9"); }
        }
        public string IO10
        {
            get { return _io10; }
            set { _io10 = value; IONames[9] = value; OnPropertyChanged("IO10"); }
        }
        public string IO11
        {
            get { return _io11; }
            set { _io11 = value;IONames[10] = value; OnPropertyChanged("IO11"); }
        }
        public string IO12
        {
            get { return _io12; }
            set { _io12 = value; IONames[11] = value; OnPropertyChanged("IO12"); }
        }

        /// <summary>
        /// Starts as an empty collection, so readers get an empty list rather than null. The setter
        /// swaps the whole instance and raises a notification so bindings move to the new
        /// collection.
        /// </summary>
        private ObservableCollection<DeviceEventFilterItem> _deviceEventFilterItems = new ObservableCollection<DeviceEventFilterItem>();

        public ObservableCollection<DeviceEventFilterItem> DeviceEventFilterItems
        {
            get { return _deviceEventFilterItems; }
            set
            {
                _deviceEventFilterItems = value;
                OnPropertyChanged(nameof(DeviceEventFilterItems));
            }
        }


        #endregion

    }
}
