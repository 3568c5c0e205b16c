/*
 * Account section of the device parameters, mapped to the ACCOUNTINFO root, holding its switch,
 * admin and user values as plain strings.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("ACCOUNTINFO")]
    public class DPItemAccount : RootItem
    {
        /// <summary>
        /// Ignored by both serializers; it only tags the section with its ConfigCatalog value.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            get { return ConfigCatalog.Account; }
        }

        [JsonIgnore]
        public override string XmlRootName
        {
            get { return "ACCOUNTINFO"; }
        }

        private string _switch;

        /// <summary>
        /// The wire name is switch, a C# keyword, so the property is called switchEx and both
        /// attributes map it back.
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

        private string _admin;

        public string admin
        {
            get
            {
                return _admin;
            }

            set
            {
                _admin = value;
                // Setters don't compare old and new values, so assigning the same value again
                // still notifies and marks the section Changed.
                OnPropertyChanged("admin");
            }
        }

        private string _user;

        public string user
        {
            get
            {
                return _user;
            }

            set
            {
                _user = value;
                OnPropertyChanged("user");
            }
        }
    }
}
