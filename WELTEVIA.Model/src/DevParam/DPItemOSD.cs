/*
 * Describes display regions as a root with eight fixed slots, region0 to region7, under catalog
 * entry OSD and XML root OSD. Each region is a bindable object holding a box (sx, sy, width,
 * height) plus a type and a text, all as strings. The slots are separate named properties, so the
 * stored form has one element or key per slot. Regions are therefore addressed by name rather than
 * by index. Every slot starts null until it is assigned or loaded.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Xml.Serialization;
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("OSD")]
    public class DPItemOSD : RootItem
    {
        /// <summary>
        /// No collection or indexer covers these slots. Code that visits every region must read
        /// region0 to region7 one by one and check each for null.
        /// </summary>
        private DPItemOSDRegion _region0;
        private DPItemOSDRegion _region1;
        private DPItemOSDRegion _region2;
        private DPItemOSDRegion _region3;
        private DPItemOSDRegion _region4;
        private DPItemOSDRegion _region5;
        private DPItemOSDRegion _region6;
        private DPItemOSDRegion _region7;
        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            get
            {
                return ConfigCatalog.OSD;
            }
        }
        [JsonIgnore]
        public override string XmlRootName
        {
            get
            {
                return "OSD";
            }
        }

        public DPItemOSDRegion region0
        {
            get { return _region0; }
            set { _region0 = value; OnPropertyChanged("region0"); }
        }

        public DPItemOSDRegion region1
        {
            get { return _region1; }
            set { _region1 = value; OnPropertyChanged("region1"); }
        }

        public DPItemOSDRegion region2
        {
            get { return _region2; }
            set { _region2 = value; OnPropertyChanged("region2"); }
        }

        public DPItemOSDRegion region3
        {
            get { return _region3; }
            set { _region3 = value; OnPropertyChanged("region3"); }
        }

        public DPItemOSDRegion region4
        {
            get { return _region4; }
            set { _region4 = value; OnPropertyChanged("region4"); }
        }

        public DPItemOSDRegion region5
        {
            get { return _region5; }
            set { _region5 = value; OnPropertyChanged("region5"); }
        }

        public DPItemOSDRegion region6
        {
            get { return _region6; }
            set { _region6 = value; OnPropertyChanged("region6"); }
        }

        public DPItemOSDRegion region7
        {
            get { return _region7; }
            set { _region7 = value; OnPropertyChanged("region7"); }
        }
    }

    /// <summary>
    /// Repeats the four box fields of the motion rectangle and adds type and text. The two are
    /// separate types, so a change to one does not carry over to the other.
    /// </summary>
    public class DPItemOSDRegion : BindableBase
    {
        private string _sx;
        private string _sy;
        private string _width;
        private string _height;
        private string _type;
        private string _text;

        public string sx
        {
            get { return _sx; }
            set { _sx = value; OnPropertyChanged("sx"); }
        }

        public string sy
        {
            get { return _sy; }
            set { _sy = value; OnPropertyChanged("sy"); }
        }

        public string width
        {
            get { return _width; }
            set { _width = value; OnPropertyChanged("width"); }
        }

        public string height
        {
            get { return _height; }
            set { _height = value; OnPropertyChanged("height"); }
        }

        /// <summary>
        /// type and text are free text, and nothing here restricts which values are accepted.
        /// </summary>
        public string type
        {
            get { return _type; }
            set { _type = value; OnPropertyChanged("type"); }
        }

        public string text
        {
            get { return _text; }
            set { _text = value; OnPropertyChanged("text"); }
        }
    }
}
