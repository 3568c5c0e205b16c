/*
 * Carries local network settings as six plain text values under catalog entry NetLocal and XML
 * root LOCAL. Nothing here parses or checks addresses: ip, mask, gw, dns and mac hold whatever
 * text is assigned or loaded. Each setter raises a change notice under its own property name.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("LOCAL")]
    public class DPItemLocal : RootItem
    {
        private string _ip;
        private string _mask;
        private string _gw;
        private string _dns;
        private string _mac;
        private string _linkType;
        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            get
            {
                return ConfigCatalog.NetLocal;
            }
        }
        [JsonIgnore]
        public override string XmlRootName
        {
            get
            {
                return "LOCAL";
            }
        }

        public string ip
        {
            get { return _ip; }
            set { _ip = value; OnPropertyChanged("ip"); }
        }

        public string mask
        {
            get { return _mask; }
            set { _mask = value; OnPropertyChanged("mask"); }
        }

        public string gw
        {
            get { return _gw; }
            set { _gw = value; OnPropertyChanged("gw"); }
        }

        public string dns
        {
            get { return _dns; }
            set { _dns = value; OnPropertyChanged("dns"); }
        }

        public string mac
        {
            get { return _mac; }
            set { _mac = value; OnPropertyChanged("mac"); }
        }

        /// <summary>
        /// This member uses PascalCase while its siblings are lowercase, and the stored names
        /// follow each spelling exactly. XmlSerializer matches element names case-sensitively, so
        /// the element must read LinkType.
        /// </summary>
        public string LinkType
        {
            get { return _linkType; }
            set { _linkType = value; OnPropertyChanged("LinkType"); }
        }
    }
}
