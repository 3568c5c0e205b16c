/*
 * Holds per-channel PTZ settings. The root sits under catalog entry PTZ and has sixteen fixed
 * slots, chn0 to chn15, each a small bindable object with protocol, number and preset text. As
 * with the other roots, the slots are named properties that start null and are stored under their
 * own names. The XML therefore has chn0 to chn15 elements, each wrapping Protocol, Number and
 * Perset. A setter replaces a whole slot and raises a notice for that slot only.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Xml.Serialization;
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("PTZ")]
    public class DPItemPTZ : RootItem
    {
        /// <summary>
        /// There is no shared list or indexer over these slots. Reading channel n means picking the
        /// matching chnN property by name.
        /// </summary>
        private DPItemPTZItem _chn0;
        private DPItemPTZItem _chn1;
        private DPItemPTZItem _chn2;
        private DPItemPTZItem _chn3;
        private DPItemPTZItem _chn4;
        private DPItemPTZItem _chn5;
        private DPItemPTZItem _chn6;
        private DPItemPTZItem _chn7;
        private DPItemPTZItem _chn8;
        private DPItemPTZItem _chn9;
        private DPItemPTZItem _chn10;
        private DPItemPTZItem _chn11;
        private DPItemPTZItem _chn12;
        private DPItemPTZItem _chn13;
        private DPItemPTZItem _chn14;
        private DPItemPTZItem _chn15;

        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            get
            {
                return ConfigCatalog.PTZ;
            }
        }
        [JsonIgnore]
        public override string XmlRootName
        {
            get
            {
                return "PTZ";
            }
        }

        public DPItemPTZItem chn0
        {
            get { return _chn0; }
            set { _chn0 = value; OnPropertyChanged("chn0"); }
        }

        public DPItemPTZItem chn1
        {
            get { return _chn1; }
            set { _chn1 = value; OnPropertyChanged("chn1"); }
        }

        public DPItemPTZItem chn2
        {
            get { return _chn2; }
            set { _chn2 = value; OnPropertyChanged("chn2"); }
        }

        public DPItemPTZItem chn3
        {
            get { return _chn3; }
            set { _chn3 = value; OnPropertyChanged("chn3"); }
        }

        public DPItemPTZItem chn4
        {
            get { return _chn4; }
            set { _chn4 = value; OnPropertyChanged("chn4"); }
        }

        public DPItemPTZItem chn5
        {
            get { return _chn5; }
            set { _chn5 = value; OnPropertyChanged("chn5"); }
        }

        public DPItemPTZItem chn6
        {
            get { return _chn6; }
            set { _chn6 = value; OnPropertyChanged("chn6"); }
        }

        public DPItemPTZItem chn7
        {
            get { return _chn7; }
            set { _chn7 = value; OnPropertyChanged("chn7"); }
        }

        public DPItemPTZItem chn8
        {
            get { return _chn8; }
            set { _chn8 = value; OnPropertyChanged("chn8"); }
        }

        public DPItemPTZItem chn9
        {
            get { return _chn9; }
            set { _chn9 = value; OnPropertyChanged("chn9"); }
        }

        public DPItemPTZItem chn10
        {
            get { return _chn10; }
            set { _chn10 = value; OnPropertyChanged("chn10"); }
        }

        public DPItemPTZItem chn11
        {
            get { return _chn11; }
            set { _chn11 = value; OnPropertyChanged("chn11"); }
        }

        public DPItemPTZItem chn12
        {
            get { return _chn12; }
            set { _chn12 = value; OnPropertyChanged("chn12"); }
        }

        public DPItemPTZItem chn13
        {
            get { return _chn13; }
            set { _chn13 = value; OnPropertyChanged("chn13"); }
        }

        public DPItemPTZItem chn14
        {
            get { return _chn14; }
            set { _chn14 = value; OnPropertyChanged("chn14"); }
        }

        public DPItemPTZItem chn15
        {
            get { return _chn15; }
            set { _chn15 = value; OnPropertyChanged("chn15"); }
        }
    }

    /// <summary>
    /// Holds one channel's entry. Like the other nested types, it derives from BindableBase and has
    /// no root name, so it appears only inside a chnN element.
    /// </summary>
    public class DPItemPTZItem : BindableBase
    {
        private string _protocol;
        private string _number;
        private string _preset;

        public string Protocol
        {
            get { return _protocol; }
            set { _protocol = value; OnPropertyChanged("Protocol"); }
        }

        public string Number
        {
            get { return _number; }
            set { _number = value; OnPropertyChanged("Number"); }
        }

        /// <summary>
        /// The property is spelled Perset while its field is _preset. The serializers use the
        /// property name, so the stored element, the JSON key and the change notice all use Perset.
        /// </summary>
        public string Perset
        {
            get { return _preset; }
            set { _preset = value; OnPropertyChanged("Perset"); }
        }
    }

}
