/*
 * Disk alarm section mapped to the mixed-case DiskAbnormal root, with four fixed slots disk0 to
 * disk3, each a DPItemDiskAbnormalItem.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("DiskAbnormal")]

    public class DPItemDiskAbnormal : RootItem
    {
        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            // The catalog value is DiskAlarm even though the root element is DiskAbnormal.
            get { return ConfigCatalog.DiskAlarm; }
        }

        [JsonIgnore]
        public override string XmlRootName { get { return "DiskAbnormal"; } }

        private DPItemDiskAbnormalItem _Disk0;

        /// <summary>
        /// Only replacing a whole slot notifies this section and sets Changed; edits inside a slot
        /// notify only that DPItemDiskAbnormalItem.
        /// </summary>
        [XmlElement(ElementName = "disk0")]
        [JsonProperty(PropertyName = "disk0")]
        public DPItemDiskAbnormalItem Disk0
        {
            get { return _Disk0; }
            set { _Disk0 = value; OnPropertyChanged("Disk0"); }
        }

        private DPItemDiskAbnormalItem _Disk1;

        [XmlElement(ElementName = "disk1")]
        [JsonProperty(PropertyName = "disk1")]
        public DPItemDiskAbnormalItem Disk1
        {
            get { return _Disk1; }
            set { _Disk1 = value; OnPropertyChanged("Disk1"); }
        }

        private DPItemDiskAbnormalItem _Disk2;

        [XmlElement(ElementName = "disk2")]
        [JsonProperty(PropertyName = "disk2")]
        public DPItemDiskAbnormalItem Disk2
        {
            get { return _Disk2; }
            set { _Disk2 = value; OnPropertyChanged("Disk2"); }
        }

        private DPItemDiskAbnormalItem _Disk3;

        /// <summary>
        /// There is no disk4; a further disk element or key in incoming data has no matching
        /// property and is skipped by both serializers.
        /// </summary>
        [XmlElement(ElementName = "disk3")]
        [JsonProperty(PropertyName = "disk3")]
        public DPItemDiskAbnormalItem Disk3
        {
            get { return _Disk3; }
            set { _Disk3 = value; OnPropertyChanged("Disk3"); }
        }
    }
}
