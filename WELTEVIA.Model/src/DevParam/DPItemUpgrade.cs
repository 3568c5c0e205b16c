/*
 * Holds the upgrade server settings, which are an address, port, user name and password, all as
 * strings under the UPGRADE root element. Catalog maps the object to ConfigCatalog.Upgrade and is
 * left out of XML and JSON.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;
using Prism.Mvvm;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("UPGRADE")]
    public class DPItemUpgrade :RootItem
    {
        private string _ip;
        /// <summary>
        /// Held as text, so no numeric port range is checked here.
        /// </summary>
        private string _port;
        private string _user;
        private string _passwd;

        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            get { return ConfigCatalog.Upgrade; }
        }
        [JsonIgnore]
        public override string XmlRootName
        {
            // Matches the XmlRoot attribute. Because it is get-only, XmlSerializer does not write
            // it, and JsonIgnore keeps it out of JSON.
            get { return "UPGRADE"; }
        }

        /// <summary>
        /// ip
        /// </summary>
        public string ip
        {
            get { return _ip; }
            set { _ip = value; OnPropertyChanged("ip"); }
        }
        /// <summary>
        /// port
        /// </summary>
        public string port
        {
            get { return _port; }
            set { _port = value; OnPropertyChanged("port"); }
        }
        /// <summary>
        /// user
        /// </summary>
        public string user
        {
            get { return _user; }
            set { _user = value; OnPropertyChanged("user"); }
        }
        /// <summary>
        /// passwd
        /// </summary>
        public string passwd
        {
            get { return _passwd; }
            set { _passwd = value; OnPropertyChanged("passwd"); }
        }
    }
}
