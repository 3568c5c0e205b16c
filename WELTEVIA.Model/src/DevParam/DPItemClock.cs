/*
 * Clock section of the device parameters, mapped to the CLOCK root, with string values timezone,
 * ntpserver, ntpport, DateType, buzzerSwitch and OprTimeOut, a block of s- and e-prefixed fields
 * that reuse the names in DPItemDst, and an int offset. Each setter stores the value and raises a
 * notification under its own property name, which through ConfigItem also marks the section
 * Changed.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("CLOCK")]
    public class DPItemClock : RootItem
    {
        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            get { return ConfigCatalog.Clock; }
        }

        /// <summary>
        /// Excluded from JSON only; XmlSerializer already skips it because it has no setter.
        /// </summary>
        [JsonIgnore]
        public override string XmlRootName
        {
            get { return "CLOCK"; }
        }


        private string _switch;

        /// <summary>
        /// Serialized as switch; the C# keyword forces the property name switchEx.
        /// </summary>
        [XmlElement(ElementName = "switch")]
        [JsonProperty(PropertyName = "switch")]
        public string switchEx
        {
            get
            {
                return _switch;
            }

            set
            {
                _switch = value;
                OnPropertyChanged("switchEx");
            }
        }

        private string _timeZone;

        /// <summary>
        /// No serialization attributes, so the element and JSON key are the property name timezone,
        /// not the field's _timeZone spelling.
        /// </summary>
        public string timezone
        {
            get
            {
                return _timeZone;
            }

            set
            {
                _timeZone = value;
                OnPropertyChanged("timezone");
            }
        }

        private string _ntpserver;

        public string ntpserver
        {
            get
            {
                return _ntpserver;
            }

            set
            {
                _ntpserver = value;
                OnPropertyChanged("ntpserver");
            }
        }

        private string _ntpport;

        public string ntpport
        {
            get
            {
                return _ntpport;
            }

            set
            {
                _ntpport = value;
                OnPropertyChanged("ntpport");
            }
        }

        private string _dateType;

        /// <summary>
        /// Serialized as DateType with its capitals, unlike most names around it; renaming the
        /// property changes the element and JSON key.
        /// </summary>
        public string DateType
        {
            get
            {
                return _dateType;
            }

            set
            {
                _dateType = value;
                OnPropertyChanged("DateType");
            }
        }

        private string _buzzerSwitch;

        public string buzzerSwitch
        {
            get
            {
                return _buzzerSwitch;
            }

            set
            {
                _buzzerSwitch = value;
                OnPropertyChanged("buzzerSwitch");
            }
        }


        private string _OprTimeOut;

        public string OprTimeOut
        {
            get
            {
                return _OprTimeOut;
            }

            set
            {
                _OprTimeOut = value;
                OnPropertyChanged("OprTimeOut");
            }
        }

        private string _onoff;

        public string onoff
        {
            get
            {
                // A null backing field reads as "0", so an unset onoff is still written as 0 by
                // both serializers instead of being left out, and assigning null later reads back
                // as "0" too.
                return _onoff != null ? _onoff : "0";
            }

            set
            {
                _onoff = value;
                // Like every setter here, it notifies even when the value is unchanged, so a
                // repeated assignment still sets Changed.
                OnPropertyChanged("onoff");
            }
        }

        /// <summary>
        /// The s-prefixed properties (sMonth, sWeek, sDate, sHour) and the e-prefixed ones after
        /// them pair up field for field; all are strings stored without any range check.
        /// </summary>
        private string _sMonth;

        public string sMonth
        {
            get
            {
                return _sMonth;
            }

            set
            {
                _sMonth = value;
                OnPropertyChanged("sMonth");
            }
        }

        private string _sWeek;

        public string sWeek
        {
            get
            {
                return _sWeek;
            }

            set
            {
                _sWeek = value;
                OnPropertyChanged("sWeek");
            }
        }

        private string _sDate;

        public string sDate
        {
            get
            {
                return _sDate;
            }

            set
            {
                _sDate = value;
                OnPropertyChanged("sDate");
            }
        }

        private string _sHour;

        public string sHour
        {
            get
            {
                return _sHour;
            }

            set
            {
                _sHour = value;
                OnPropertyChanged("sHour");
            }
        }

        private string _eMonth;

        public string eMonth
        {
            get
            {
                return _eMonth;
            }

            set
            {
                _eMonth = value;
                OnPropertyChanged("eMonth");
            }
        }

        private string _eWeek;

        public string eWeek
        {
            get
            {
                return _eWeek;
            }

            set
            {
                _eWeek = value;
                OnPropertyChanged("eWeek");
            }
        }

        private string _eDate;

        public string eDate
        {
            get
            {
                return _eDate;
            }

            set
            {
                _eDate = value;
                OnPropertyChanged("eDate");
            }
        }

        private string _eHour;

        public string eHour
        {
            get
            {
                return _eHour;
            }

            set
            {
                _eHour = value;
                OnPropertyChanged("eHour");
            }
        }

        private int _offset;

        /// <summary>
        /// Unlike DPItemDst, offset is an int here: an unset value is written as 0, and incoming
        /// text that isn't a whole number makes deserialization throw instead of being kept.
        /// </summary>
        public int offset
        {
            get
            {
                return _offset;
            }

            set
            {
                _offset = value;
                OnPropertyChanged("offset");
            }
        }
    }
}
