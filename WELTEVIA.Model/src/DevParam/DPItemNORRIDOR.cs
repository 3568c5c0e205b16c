/*
 * Carries the NORRIDOR settings group, which is a heartbeat interval and two positioning
 * intervals, all held as text and serialized under the NORRIDOR root element. Catalog ties the
 * object to ConfigCatalog.NORRIDOR and is kept out of both XML and JSON output.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;
using Prism.Mvvm;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("NORRIDOR")]
    public class DPItemNORRIDOR : RootItem
    {
        private string _heartbeat;
        private string _gpsinterval1;
        private string _gpsinterval2;

        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            get { return ConfigCatalog.NORRIDOR; }
        }
        [JsonIgnore]
        public override string XmlRootName
        {
            get { return "NORRIDOR"; }
        }

        /// <summary>
        /// 心跳间隔（单位：秒）范围：10~600 
        /// </summary>
        public string heartbeat
        {
            get { return _heartbeat; }
            // The setter stores any text as given, so the ranges in the summaries are not checked
            // here and out-of-range or non-numeric values pass through.
            set { _heartbeat = value; OnPropertyChanged("heartbeat"); }
        }
        /// <summary>
        /// 定位间隔（单位：秒）范围：10~600
        /// </summary>
        public string gpsinterval1
        {
            get { return _gpsinterval1; }
            set { _gpsinterval1 = value; OnPropertyChanged("gpsinterval1"); }
        }
        /// <summary>
        /// 定位间隔（单位：秒）范围：600~3600
        /// </summary>
        public string gpsinterval2
        {
            get { return _gpsinterval2; }
            set { _gpsinterval2 = value; OnPropertyChanged("gpsinterval2"); }
        }
    }
}
