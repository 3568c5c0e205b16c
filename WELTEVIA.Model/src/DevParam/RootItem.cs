using Newtonsoft.Json;
using System.Xml.Serialization;

namespace WELTEVIA.Model.DevParam
{
    /// <summary>
    /// Base for top-level models; carries the layout version written as an attribute in XML and as
    /// "--version" in JSON.
    /// </summary>
    public abstract class RootItem : ConfigItem
    {
        private string _version;

        [XmlIgnore]
        [JsonIgnore]
        public abstract override ConfigCatalog Catalog { get; }

        [XmlAttribute]
        [JsonProperty("--version")]
        public string version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
                OnPropertyChanged("version");
            }
        }

        /// <summary>
        /// Setting the default here raises PropertyChanged, so every new instance starts with
        /// Changed already true.
        /// </summary>
        public RootItem()
        {
            this.version = "1.0.1.0";
        }
    }
}
