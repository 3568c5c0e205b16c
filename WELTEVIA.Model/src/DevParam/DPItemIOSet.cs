/*
 * Holds the IOSET root configuration, which reports ConfigCatalog.IOSet and the root name "IOSET"
 * to RootItem. It has a single input property holding a DPItemIOSetInput, whose setter replaces
 * the whole block and raises PropertyChanged.
 */
using Newtonsoft.Json;
using Prism.Commands;
using System.Xml.Serialization;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot(ElementName = "IOSET")]
    public class DPItemIOSet : RootItem
    {
        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            get
            {
                return ConfigCatalog.IOSet;
            }
        }

        [JsonIgnore]
        public override string XmlRootName
        {
            get
            {
                return "IOSET";
            }
        }


        private DPItemIOSetInput _input;

        public DPItemIOSetInput input
        {
            get { return _input; }
            set { _input = value; OnPropertyChanged("input"); }
        }
    }
}
