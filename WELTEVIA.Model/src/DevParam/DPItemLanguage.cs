/*
 * Wraps a single language text under catalog entry Language and XML root LANGUAGE; setting lang
 * stores the text and raises a notice named lang, which is also its element and JSON key.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("LANGUAGE")]
    public class DPItemLanguage : RootItem
    {
        private string _lang;
        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            get
            {
                return ConfigCatalog.Language;
            }
        }
        [JsonIgnore]
        public override string XmlRootName
        {
            get
            {
                return "LANGUAGE";
            }
        }

        public string lang
        {
            get { return _lang; }
            set { _lang = value; OnPropertyChanged("lang"); }
        }
    }
}
