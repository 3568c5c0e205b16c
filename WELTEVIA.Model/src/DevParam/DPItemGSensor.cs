/*
 * Holds the GSENSOR root configuration. DPItemGSensor reports its catalog and XML root name to
 * RootItem through two overrides, and it carries string settings for switch, unit, brakedirect and
 * three correct values. It also nests six DPItemGSensorItem alarm blocks. Each alarm block
 * inherits from Baselinkage, so next to its own enable, limit, delay, record, holdtime and linkage
 * it gets the bitmask-backed pickers defined there. All setters store the value and raise
 * PropertyChanged, and absent elements leave properties null.
 */
using Newtonsoft.Json;
using Prism.Commands;
using System.Xml.Serialization;

namespace WELTEVIA.Model.DevParam
{
    /// <summary>
    /// The root element name here and the string that XmlRootName returns are written separately;
    /// both read "GSENSOR", and keeping them equal means editing both.
    /// </summary>
    [XmlRoot(ElementName = "GSENSOR")]
    public class DPItemGSensor : RootItem
    {
        /// <summary>
        /// Catalog is the fixed value ConfigCatalog.GSensor for every instance and is excluded from
        /// both XML and JSON output, so it never round-trips through a file.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            get
            {
                return ConfigCatalog.GSensor;
            }
        }

        /// <summary>
        /// Only JsonIgnore is applied here. The property has no setter, and XmlSerializer writes
        /// only public read-write properties, so it is left out of XML as well.
        /// </summary>
        [JsonIgnore]
        public override string XmlRootName
        {
            get
            {
                return "GSENSOR";
            }
        }

        private string _switchEx;
        /// <summary>
        /// switch is a C# keyword, so the property is named switchEx and both attributes map it
        /// back to "switch" on the wire.
        /// </summary>
        [XmlElement(ElementName = "switch")]
        [JsonProperty(PropertyName = "switch")]
        public string switchEx
        {
            get { return _switchEx; }
            set { _switchEx = value; OnPropertyChanged("switchEx"); }
        }

        private string _unit;

        public string unit
        {
            get { return _unit; }
            set { _unit = value; OnPropertyChanged("unit"); }
        }

        private string _brakedirect;

        public string brakedirect
        {
            get { return _brakedirect; }
            set { _brakedirect = value; OnPropertyChanged("brakedirect"); }
        }

        /// <summary>
        /// The three correct values are plain strings with no numeric checks; whatever text arrives
        /// is stored as is.
        /// </summary>
        private string _correctx;

        public string correctx
        {
            get { return _correctx; }
            set { _correctx = value; OnPropertyChanged("correctx"); }
        }

        private string _correcty;

        public string correcty
        {
            get { return _correcty; }
            set { _correcty = value; OnPropertyChanged("correcty"); }
        }

        private string _correctz;

        public string correctz
        {
            get { return _correctz; }
            set { _correctz = value; OnPropertyChanged("correctz"); }
        }


        /// <summary>
        /// Each alarm property starts null and is filled only by deserialization or an explicit
        /// assignment; replacing one swaps the whole object and raises a single notice for that
        /// name.
        /// </summary>
        private DPItemGSensorItem _xalarm;

        public DPItemGSensorItem xalarm
        {
            get { return _xalarm; }
            set { _xalarm = value; OnPropertyChanged("xalarm"); }
        }

        private DPItemGSensorItem _yalarm;

        public DPItemGSensorItem yalarm
        {
            get { return _yalarm; }
            set { _yalarm = value; OnPropertyChanged("yalarm"); }
        }

        private DPItemGSensorItem _zalarm;

        public DPItemGSensorItem zalarm
        {
            get { return _zalarm; }
            set { _zalarm = value; OnPropertyChanged("zalarm"); }
        }

        private DPItemGSensorItem _hitalarm;

        public DPItemGSensorItem hitalarm
        {
            get { return _hitalarm; }
            set { _hitalarm = value; OnPropertyChanged("hitalarm"); }
        }

        private DPItemGSensorItem _tiltalarm;

        public DPItemGSensorItem tiltalarm
        {
            get { return _tiltalarm; }
            set { _tiltalarm = value; OnPropertyChanged("tiltalarm"); }
        }

        private DPItemGSensorItem _turnalarm;

        public DPItemGSensorItem turnalarm
        {
            get { return _turnalarm; }
            set { _turnalarm = value; OnPropertyChanged("turnalarm"); }
        }
    }

    /// <summary>
    /// Settings used by all six alarm slots; the mask-backed pickers and their collections come
    /// from Baselinkage.
    /// </summary>
    public class DPItemGSensorItem : Baselinkage
    {
        private string _enable;

        public string enable
        {
            get { return _enable; }
            set { _enable = value; OnPropertyChanged("enable"); }
        }

        private string _limit;

        public string limit
        {
            get { return _limit; }
            set { _limit = value; OnPropertyChanged("limit"); }
        }

        private string _delay;

        public string delay
        {
            get { return _delay; }
            set { _delay = value; OnPropertyChanged("delay"); }
        }

        private string _record;

        public string record
        {
            get { return _record; }
            set { _record = value; OnPropertyChanged("record"); }
        }

        private string _holdtime;

        public string holdtime
        {
            get { return _holdtime; }
            set { _holdtime = value; OnPropertyChanged("holdtime"); }
        }

        private string _linkage;

        public string linkage
        {
            get { return _linkage; }
            set { _linkage = value; OnPropertyChanged("linkage"); }
        }
    }
}
