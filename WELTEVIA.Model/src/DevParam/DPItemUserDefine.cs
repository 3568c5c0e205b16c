/*
 * Holds a user-defined block of a length and a data string, written under the USRDEF root element.
 * The catalog member is USRDF, which is spelled differently from the root name.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;
using Prism.Mvvm;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("USRDEF")]
    public class DPItemUserDefine:RootItem
    {
        private string _len;
        private string _data;

        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            get { return ConfigCatalog.USRDF; }
        }
        [JsonIgnore]
        public override string XmlRootName
        {
            get { return "USRDEF"; }
        }
        /// <summary>
        /// len
        /// </summary>
        public string len
        {
            get { return _len; }
            // len is not checked against data or derived from it; each is set on its own.
            set { _len = value; OnPropertyChanged("len"); }
        }
        /// <summary>
        /// data
        /// </summary>
        public string data
        {
            get { return _data; }
            set { _data = value; OnPropertyChanged("data"); }
        }
    }
}
