/*
 * Holds recording settings under catalog entry Record and XML root RECORD. These cover display
 * type, video standard, record and overwrite modes, audio volume and type, packing time, camera
 * and encode types, plus four nested objects for timers, main channel, sub channel and IPC
 * channel. The nested objects start null until assigned or loaded. As in the other roots, each
 * setter raises a notice with the property name, and stored names follow the property names.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("RECORD")]
    public class DPItemRecord : RootItem
    {
        private string _displayType;
        private string _sysNorm;
        private string _recMode;
        private string _autoCover;
        private string _aoVolume;
        private string _audioType;
        private string _packTime;
        private string _cameraType;

        private string _encodeType;
        private string _subEncodeType;
        private string _subEncType;
        private DPItemRecordTimers _recordTimers;
        private DPItemRecordMainChn _mainChn;
        private DPItemRecordSubChn _subChn;
        private DPItemRecordIPCChn _ipcChn;

        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            get
            {
                return ConfigCatalog.Record;
            }
        }
        [JsonIgnore]
        public override string XmlRootName
        {
            get
            {
                return "RECORD";
            }
        }

        /// <summary>
        /// Every scalar here is text. None is parsed or range-checked on assignment, so readers
        /// must compare against the exact strings that were stored.
        /// </summary>
        public string DisplayType
        {
            get { return _displayType; }
            set { _displayType = value; OnPropertyChanged("DisplayType"); }
        }

        public string SysNorm
        {
            get { return _sysNorm; }
            set { _sysNorm = value; OnPropertyChanged("SysNorm"); }
        }

        public string RecMode
        {
            get { return _recMode; }
            set { _recMode = value; OnPropertyChanged("RecMode"); }
        }

        public string AutoCover
        {
            get { return _autoCover; }
            set { _autoCover = value; OnPropertyChanged("AutoCover"); }
        }

        public string AOVolume
        {
            get { return _aoVolume; }
            set { _aoVolume = value; OnPropertyChanged("AOVolume"); }
        }

        public string AudioType
        {
            get { return _audioType; }
            set { _audioType = value; OnPropertyChanged("AudioType"); }
        }

        public string PackTime
        {
            get { return _packTime; }
            set { _packTime = value; OnPropertyChanged("PackTime"); }
        }

        public string CameraType
        {
            get { return _cameraType; }
            set { _cameraType = value; OnPropertyChanged("CameraType"); }
        }

        public string EncodeType
        {
            get { return _encodeType; }
            set { _encodeType = value; OnPropertyChanged("EncodeType"); }
        }

        public string SubEncodeType
        {
            get { return _subEncodeType; }
            set { _subEncodeType = value; OnPropertyChanged("SubEncodeType"); }
        }

        public string SubEncType
        {
            get { return _encodeType; }
            set { _subEncType = value; EncodeType = value; OnPropertyChanged("SubEncType"); }
        }

        /// <summary>
        /// The stored name is RecTimers, taken from the property rather than the field
        /// _recordTimers, and the change notice uses the same name.
        /// </summary>
        public DPItemRecordTimers RecTimers
        {
            get { return _recordTimers; }
            set { _recordTimers = value; OnPropertyChanged("RecTimers"); }
        }

        public DPItemRecordMainChn MainChn
        {
            get { return _mainChn; }
            set { _mainChn = value; OnPropertyChanged("MainChn"); }
        }

        public DPItemRecordSubChn SubChn
        {
            get { return _subChn; }
            set { _subChn = value; OnPropertyChanged("SubChn"); }
        }

        /// <summary>
        /// IPCChn keeps its all-capital prefix in the stored name. XmlSerializer matches element
        /// names case-sensitively, so the element must read IPCChn exactly.
        /// </summary>
        public DPItemRecordIPCChn IPCChn
        {
            get { return _ipcChn; }
            set { _ipcChn = value; OnPropertyChanged("IPCChn"); }
        }
    }
}
