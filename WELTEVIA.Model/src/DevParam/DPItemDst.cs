/*
 * Section under the DST root with an onoff switch, s- and e-prefixed month, week, date and hour
 * strings, and an offset string. It repeats the names DPItemClock uses for the same fields but
 * keeps each of them, offset included, as a plain string.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("DST")]
    public class DPItemDst : RootItem
    {
        /// <summary>
        /// Hidden from both serializers, as in the other sections.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            get { return ConfigCatalog.DST; }
        }

        [JsonIgnore]
        public override string XmlRootName
        {
            get { return "DST"; }
        }

        private string _onoff;

        /// <summary>
        /// Unlike DPItemClock.onoff there is no "0" fallback: a null value reads as null and is
        /// left out of the XML.
        /// </summary>
        public string onoff
        {
            get
            {
                return _onoff;
            }

            set
            {
                _onoff = value;
                OnPropertyChanged("onoff");
            }
        }

        private string _sMonth;

        /// <summary>
        /// No range check is made on sMonth or its siblings; whatever string arrives is stored and
        /// written back.
        /// </summary>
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

        /// <summary>
        /// The e-prefixed group mirrors the s-prefixed one field for field.
        /// </summary>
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

        private string _offset;

        /// <summary>
        /// A string here, where DPItemClock declares offset as int, so non-numeric text survives a
        /// round trip through this class.
        /// </summary>
        public string offset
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
