/*
 * Holds a device's base settings as a flat set of text fields plus one integer, under catalog
 * entry Base and XML root JTBASE. Each setter stores the value and then raises a change notice
 * named after the property, so bound views refresh. The notice fires on every assignment, even
 * when the new value equals the old one. No property carries an element or JSON attribute, so
 * XmlSerializer and Json.NET take element and key names from the C# property names, and renaming a
 * property changes the stored format.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("JTBASE")]
    public class DPItemJTBase : RootItem
    {
        /// <summary>
        /// Backing fields start as null, and nothing in this class fills them, so an item that was
        /// never loaded reads null for every text field.
        /// </summary>
        private string _province;
        private string _city;
        private string _manufacturer;
        private string _devId;
        private string _phonenum;
        private string _model;
        private string _terminalId;
        private string _color;
        private string _license;
        private string _protocol1;
        private string _protocol2;
        private string _gpsInterval;
        private string _gpsinterval1;
        private string _gpsinterval2;
        private int _gpsPosMode;
        /// <summary>
        /// Both serializers are told to skip this, so the catalog comes from the type itself and
        /// never from stored data.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            get
            {
                return ConfigCatalog.Base;
            }
        }
        /// <summary>
        /// Returns the same name as the XmlRoot attribute on the class, so keep the two equal when
        /// renaming. It has no setter, so XmlSerializer does not write it, and the attribute keeps
        /// it out of JSON.
        /// </summary>
        [JsonIgnore]
        public override string XmlRootName
        {
            get
            {
                return "JTBASE";
            }
        }


        public string province
        {
            get { return _province; }
            set { _province = value; OnPropertyChanged("province"); }
        }

        public string city
        {
            get { return _city; }
            set { _city = value; OnPropertyChanged("city"); }
        }

        public string manufacturer
        {
            get { return _manufacturer; }
            set { _manufacturer = value; OnPropertyChanged("manufacturer"); }
        }

        public string DevId
        {
            get { return _devId; }
            set { _devId = value; OnPropertyChanged("DevId"); }
        }

        public string phonenum
        {
            get { return _phonenum; }
            set { _phonenum = value; OnPropertyChanged("phonenum"); }
        }

        public string model
        {
            get { return _model; }
            set { _model = value; OnPropertyChanged("model"); }
        }
        public string TerminalId
        {
            get { return _terminalId; }
            set { _terminalId = value; OnPropertyChanged("TerminalId"); }
        }

        public string color
        {
            get { return _color; }
            set { _color = value; OnPropertyChanged("color"); }
        }

        public string license
        {
            get { return _license; }
            set { _license = value; OnPropertyChanged("license"); }
        }

        public string protocol1
        {
            get { return _protocol1; }
            set { _protocol1 = value; OnPropertyChanged("protocol1"); }
        }

        public string protocol2
        {
            get { return _protocol2; }
            set { _protocol2 = value; OnPropertyChanged("protocol2"); }
        }

        public string gpsInterval
        {
            get { return _gpsInterval; }
            set { _gpsInterval = value; OnPropertyChanged("gpsInterval"); }
        }

        public string gpsinterval1
        {
            get { return _gpsinterval1; }
            set { _gpsinterval1 = value; OnPropertyChanged("gpsinterval1"); }
        }

        public string gpsinterval2
        {
            get { return _gpsinterval2; }
            set { _gpsinterval2 = value; OnPropertyChanged("gpsinterval2"); }
        }

        /// <summary>
        /// The only non-string member. The serializers must parse its text as an integer, so a
        /// non-numeric value makes loading fail, and a missing element leaves it at 0.
        /// </summary>
        public int gpsPosMode
        {
            get { return _gpsPosMode; }
            set { _gpsPosMode = value; OnPropertyChanged("gpsPosMode"); }
        }
    }
}
