/*
 * Display section under the DISPLAY root: a DisplayType string, sixteen DPItemDisplayItem slots
 * and a uiAlpha string. The slot properties are named Disk0 to Disk15, but their attributes write
 * them as chn0 to chn15, and each setter notifies under the Disk name. Replacing a slot marks the
 * section Changed through ConfigItem; edits inside a slot only notify the slot.
 */
using Prism.Mvvm;
using Newtonsoft.Json;
using System.Xml.Serialization;


namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("DISPLAY")]
    public class DPItemDisplay : RootItem
    {
        /// <summary>
        /// Hidden from both serializers; it only returns the Display catalog value.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            get { return ConfigCatalog.Display; }
        }

        [JsonIgnore]
        public override string XmlRootName { get { return "DISPLAY"; } }

        private string _DisplayType;

        /// <summary>
        /// No attributes, so the wire name is DisplayType.
        /// </summary>
        public string DisplayType
        {
            get { return _DisplayType; }
            set { _DisplayType = value; OnPropertyChanged("DisplayType"); }
        }

        private DPItemDisplayItem _Disk0;

        /// <summary>
        /// Element and JSON key are chn0 while code and bindings use Disk0; the numbers match, so
        /// each DiskN sits at chnN.
        /// </summary>
        [XmlElement(ElementName = "chn0")]
        [JsonProperty(PropertyName = "chn0")]
        public DPItemDisplayItem Disk0
        {
            get { return _Disk0; }
            // The notification string is the property name Disk0, not the wire name chn0, and that
            // is what a binding listens for.
            set { _Disk0 = value; OnPropertyChanged("Disk0"); }
        }

        private DPItemDisplayItem _Disk1;

        [XmlElement(ElementName = "chn1")]
        [JsonProperty(PropertyName = "chn1")]
        public DPItemDisplayItem Disk1
        {
            get { return _Disk1; }
            set { _Disk1 = value; OnPropertyChanged("Disk1"); }
        }

        private DPItemDisplayItem _Disk2;


        /// <summary>
        /// Same pattern for each slot: the field, the property and the chn wire name share one
        /// index, here 2.
        /// </summary>
        [XmlElement(ElementName = "chn2")]
        [JsonProperty(PropertyName = "chn2")]
        public DPItemDisplayItem Disk2
        {
            get { return _Disk2; }
            set { _Disk2 = value; OnPropertyChanged("Disk2"); }
        }

        private DPItemDisplayItem _Disk3;

        [XmlElement(ElementName = "chn3")]
        [JsonProperty(PropertyName = "chn3")]
        public DPItemDisplayItem Disk3
        {
            get { return _Disk3; }
            set { _Disk3 = value; OnPropertyChanged("Disk3"); }
        }

        private DPItemDisplayItem _Disk4;


        /// <summary>
        /// A slot with no incoming element stays null, and a null slot is left out of the XML and
        /// written as null in JSON under default settings.
        /// </summary>
        [XmlElement(ElementName = "chn4")]
        [JsonProperty(PropertyName = "chn4")]
        public DPItemDisplayItem Disk4
        {
            get { return _Disk4; }
            set { _Disk4 = value; OnPropertyChanged("Disk4"); }
        }

        private DPItemDisplayItem _Disk5;

        [XmlElement(ElementName = "chn5")]
        [JsonProperty(PropertyName = "chn5")]
        public DPItemDisplayItem Disk5
        {
            get { return _Disk5; }
            set { _Disk5 = value; OnPropertyChanged("Disk5"); }
        }

        private DPItemDisplayItem _Disk6;

        [XmlElement(ElementName = "chn6")]
        [JsonProperty(PropertyName = "chn6")]
        public DPItemDisplayItem Disk6
        {
            get { return _Disk6; }
            set { _Disk6 = value; OnPropertyChanged("Disk6"); }
        }

        private DPItemDisplayItem _Disk7;

        /// <summary>
        /// Reading a slot that was never set returns null; nothing here creates default channel
        /// objects.
        /// </summary>
        [XmlElement(ElementName = "chn7")]
        [JsonProperty(PropertyName = "chn7")]
        public DPItemDisplayItem Disk7
        {
            get { return _Disk7; }
            set { _Disk7 = value; OnPropertyChanged("Disk7"); }
        }

        private DPItemDisplayItem _Disk8;

        [XmlElement(ElementName = "chn8")]
        [JsonProperty(PropertyName = "chn8")]
        public DPItemDisplayItem Disk8
        {
            get { return _Disk8; }
            set { _Disk8 = value; OnPropertyChanged("Disk8"); }
        }

        private DPItemDisplayItem _Disk9;

        [XmlElement(ElementName = "chn9")]
        [JsonProperty(PropertyName = "chn9")]
        public DPItemDisplayItem Disk9
        {
            get { return _Disk9; }
            set { _Disk9 = value; OnPropertyChanged("Disk9"); }
        }

        private DPItemDisplayItem _Disk10;

        /// <summary>
        /// From slot 10 on the wire names have two digits, chn10 to chn15, matched exactly by the
        /// serializers.
        /// </summary>
        [XmlElement(ElementName = "chn10")]
        [JsonProperty(PropertyName = "chn10")]
        public DPItemDisplayItem Disk10
        {
            get { return _Disk10; }
            set { _Disk10 = value; OnPropertyChanged("Disk10"); }
        }

        private DPItemDisplayItem _Disk11;

        [XmlElement(ElementName = "chn11")]
        [JsonProperty(PropertyName = "chn11")]
        public DPItemDisplayItem Disk11
        {
            get { return _Disk11; }
            set { _Disk11 = value; OnPropertyChanged("Disk11"); }
        }

        private DPItemDisplayItem _Disk12;

        [XmlElement(ElementName = "chn12")]
        [JsonProperty(PropertyName = "chn12")]
        public DPItemDisplayItem Disk12
        {
            get { return _Disk12; }
            set { _Disk12 = value; OnPropertyChanged("Disk12"); }
        }

        private DPItemDisplayItem _Disk13;

        [XmlElement(ElementName = "chn13")]
        [JsonProperty(PropertyName = "chn13")]
        public DPItemDisplayItem Disk13
        {
            get { return _Disk13; }
            set { _Disk13 = value; OnPropertyChanged("Disk13"); }
        }

        private DPItemDisplayItem _Disk14;

        [XmlElement(ElementName = "chn14")]
        [JsonProperty(PropertyName = "chn14")]
        public DPItemDisplayItem Disk14
        {
            get { return _Disk14; }
            set { _Disk14 = value; OnPropertyChanged("Disk14"); }
        }

        private DPItemDisplayItem _Disk15;

        /// <summary>
        /// chn15 is the last slot; an incoming chn16 element or key has no property and is skipped.
        /// </summary>
        [XmlElement(ElementName = "chn15")]
        [JsonProperty(PropertyName = "chn15")]
        public DPItemDisplayItem Disk15
        {
            get { return _Disk15; }
            set { _Disk15 = value; OnPropertyChanged("Disk15"); }
        }
        private string _uiAlpha;
        /// <summary>
        /// Like DisplayType, uiAlpha has no attributes, so it is written under its own name and is
        /// never parsed here.
        /// </summary>
        public string uiAlpha
        {
            get { return _uiAlpha; }
            set { _uiAlpha = value; OnPropertyChanged("uiAlpha"); }
        }                     
    }
}
