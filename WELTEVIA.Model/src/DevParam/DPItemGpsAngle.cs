/*
 * GpsAngle section with three int values act, on and dg, each 0 until set and notifying on every
 * assignment. It has no XmlRoot attribute and no XmlRootName override, so XmlRootName stays the
 * empty string from ConfigItem and XmlSerializer names the root after the class.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace WELTEVIA.Model.DevParam
{
    public class DPItemGpsAngle : RootItem
    {
        private int _act;
        private int _on;
        private int _dg;

        public override ConfigCatalog Catalog
        {
            get
            {
                return ConfigCatalog.GpsAngle;
            }
        }

        public int act
        {
            get
            {
                return _act;
            }

            set
            {
                _act = value;
                OnPropertyChanged("act");
            }
        }

        public int on
        {
            get
            {
                return _on;
            }

            set
            {
                _on = value;
                OnPropertyChanged("on");
            }
        }

        public int dg
        {
            get
            {
                return _dg;
            }

            set
            {
                _dg = value;
                OnPropertyChanged("dg");
            }
        }
    }
}
