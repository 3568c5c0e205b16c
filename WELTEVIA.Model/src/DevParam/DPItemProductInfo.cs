/*
 * Holds product information fields, including device type, hardware version, channel and port
 * counts, a disk list, authorization values, language and storage type. They sit under catalog
 * entry ProductInfo and XML root PRODUCTINFO. Counts are stored as text, so a caller that needs a
 * number must parse it and handle a null or non-numeric value. The disk list lives in a separate
 * wrapper object, which adds an extra nesting level to the stored form.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Collections.Generic;
using System.Xml.Serialization;
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("PRODUCTINFO")]
    public class DPItemProductInfo : RootItem
    {
        private string _devType;
        private string _adType;
        private string _hardVer;
        private string _vchnCount;
        private string _AOCount;
        private string _InCount;
        private string _outCount;
        private string _serialCount;
        private string _canCount;
        private string _supportHeatHdd;
        private string _diskCount;
        /// <summary>
        /// The wrapper has its own property also named DiskArry, so the XML nests twice: a DiskArry
        /// element inside a DiskArry element, holding one DiskItem element per disk. In JSON this
        /// becomes an object under DiskArry that contains a DiskArry array.
        /// </summary>
        private DPItemProductInfoDisk _diskArry;
        private string _mainAuth;
        private string _wirelessAuth;
        private string _language;
        private string _storeType;

        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            get
            {
                return ConfigCatalog.ProductInfo;
            }
        }
        [JsonIgnore]
        public override string XmlRootName
        {
            get
            {
                return "PRODUCTINFO";
            }
        }

        public string DevType
        {
            get { return _devType; }
            set { _devType = value; OnPropertyChanged("DevType"); }
        }

        public string ADType
        {
            get { return _adType; }
            set { _adType = value; OnPropertyChanged("ADType"); }
        }

        public string HardVer
        {
            get { return _hardVer; }
            set { _hardVer = value; OnPropertyChanged("HardVer"); }
        }

        public string VChnCount
        {
            get { return _vchnCount; }
            set { _vchnCount = value; OnPropertyChanged("VChnCount"); }
        }

        public string AOCount
        {
            get { return _AOCount; }
            set { _AOCount = value; OnPropertyChanged("AOCount"); }
        }

        public string InCount
        {
            get { return _InCount; }
            set { _InCount = value; OnPropertyChanged("InCount"); }
        }

        public string OutCount
        {
            get { return _outCount; }
            set { _outCount = value; OnPropertyChanged("OutCount"); }
        }

        public string SerialCount
        {
            get { return _serialCount; }
            set { _serialCount = value; OnPropertyChanged("SerialCount"); }
        }

        public string CanCount
        {
            get { return _canCount; }
            set { _canCount = value; OnPropertyChanged("CanCount"); }
        }

        public string supportHeatHdd
        {
            get { return _supportHeatHdd; }
            set { _supportHeatHdd = value; OnPropertyChanged("supportHeatHdd"); }
        }

        /// <summary>
        /// DiskCount is a separate string, and nothing keeps it equal to the number of entries in
        /// the disk list. Code that compares the two must allow for a mismatch.
        /// </summary>
        public string DiskCount
        {
            get { return _diskCount; }
            set { _diskCount = value; OnPropertyChanged("DiskCount"); }
        }

        public DPItemProductInfoDisk DiskArry
        {
            get { return _diskArry; }
            set { _diskArry = value; OnPropertyChanged("DiskArry"); }
        }

        public string MainAuth
        {
            get { return _mainAuth; }
            set { _mainAuth = value; OnPropertyChanged("MainAuth"); }
        }

        public string WirelessAuth
        {
            get { return _wirelessAuth; }
            set { _wirelessAuth = value; OnPropertyChanged("WirelessAuth"); }
        }

        public string Language
        {
            get { return _language; }
            set { _language = value; OnPropertyChanged("Language"); }
        }

        public string StoreType
        {
            get { return _storeType; }
            set { _storeType = value; OnPropertyChanged("StoreType"); }
        }


    }

    /// <summary>
    /// Wraps the disk list in its own bindable object. The list items are plain strings with no
    /// further structure.
    /// </summary>
    public class DPItemProductInfoDisk : BindableBase
    {
        private List<string> _list;
        /// <summary>
        /// Adding, removing or replacing items inside the list raises no notice; only assigning a
        /// new list does. Views bound to the list therefore refresh only on reassignment.
        /// </summary>
        [XmlArrayItem(ElementName = "DiskItem")]
        public List<string> DiskArry
        {
            get { return _list; }
            set { _list = value; OnPropertyChanged("DiskArry"); }
        }
    }
}
