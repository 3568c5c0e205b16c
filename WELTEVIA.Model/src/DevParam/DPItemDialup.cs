/*
 * Dial-up section of the device parameters under the DIALUP root, with switch, type, apn,
 * servercode, user, password and SmsService strings, each setter notifying so the section is
 * marked Changed.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("DIALUP")]
    public class DPItemDialup : RootItem
    {
        /// <summary>
        /// Backing fields for the properties below; any may be null, and a null string is left out
        /// of the XML and written as null in JSON under default settings.
        /// </summary>
        private string _switch;
        private string _type;
        private string _apn;
        private string _servercode;
        private string _user;
        private string _password;
        private string _SmsService;

        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            get { return ConfigCatalog.DialUp; }
        }

        [JsonIgnore]
        public override string XmlRootName { get { return "DIALUP"; } }

        /// <summary>
        /// Wire name switch; switchEx avoids the C# keyword.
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

        public string type
        {
            get
            {
                return _type;
            }

            set
            {
                _type = value;
                OnPropertyChanged("type");
            }
        }

        public string apn
        {
            get
            {
                return _apn;
            }

            set
            {
                _apn = value;
                OnPropertyChanged("apn");
            }
        }

        public string servercode
        {
            get
            {
                return _servercode;
            }

            set
            {
                _servercode = value;
                OnPropertyChanged("servercode");
            }
        }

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

        /// <summary>
        /// Serialized as passwd in both formats and held as the plain string it was given;
        /// assigning it marks the section Changed.
        /// </summary>
        [JsonProperty(PropertyName = "passwd")]
        [XmlElement(ElementName = "passwd")]
        public string Password
        {
            get { return _password; }
            set { _password = value; OnPropertyChanged("password"); }
        }

        /// <summary>
        /// No attributes, so it keeps the PascalCase name SmsService on the wire while most of its
        /// neighbours are lower case.
        /// </summary>
        public string SmsService
        {
            get { return _SmsService; }
            set { _SmsService = value; OnPropertyChanged("SmsService"); }
        }


    }
}
