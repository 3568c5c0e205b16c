/*
 * Holds the TaiDLT settings: an enable flag, upload mode, port, beep commands and timeout, and a
 * set of license strings. Add and Del edit the license dictionary in place. The validLicense
 * getter hands out a renumbered copy whose keys are item0, item1 and so on.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Mvvm;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("TaiDLT")]
    public class DPItemSelveroTaiDLT : ConfigItem
    {
        private int _enable;
        private string _uploadMode;
        private string _portNumber;
        /// <summary>
        /// Created lazily by Add or replaced whole by the validLicense setter, and stays null until
        /// one of them runs.
        /// </summary>
        private Dictionary<string,string> _validLicense;
        private string _beepStartCommand;
        private string _beepStopCommand;
        private string _beepTimeOut;
        private string _stopBeepWithoutSwipeCard;

        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            get { return ConfigCatalog.TaiDLT; }
        }

        [JsonIgnore]
        public override string XmlRootName
        {
            get { return "TaiDLT"; }
        }

        public int enable
        {
            get { return _enable; }
            set { _enable = value; OnPropertyChanged("enable"); }
        }

        public string uploadMode
        {
            get { return _uploadMode; }
            set { _uploadMode = value; OnPropertyChanged(() => uploadMode); }
        }

        public string portNumber
        {
            get { return _portNumber; }
            set { _portNumber = value; OnPropertyChanged(() => portNumber); }
        }
        public void Add(string key, string val)
        {
            if (_validLicense == null)
            {
                _validLicense = new Dictionary<string, string>();
            }
            // Dictionary.Add throws ArgumentException when the key is already present, so each key
            // can be added only once.
            _validLicense.Add(key, val);
        }

        public void Del(string key)
        {
            // Matches on the stored value, not the key. This lets a caller remove an entry even
            // after its keys were renamed to itemN by a round trip through the getter. Expects the
            // dictionary to exist already.
            KeyValuePair<string, string> pair = _validLicense.FirstOrDefault(kvp => kvp.Value == key);
            _validLicense.Remove(pair.Key);
        }

        public Dictionary<string, string> validLicense
        {
            get
            {
                if (_validLicense == null)
                    return null;
                // Builds a fresh dictionary on each call, so edits to the returned copy do not
                // reach the stored one. Example: entries a→X and b→Y come back as item0→X and
                // item1→Y, numbered in the dictionary's enumeration order.
                Dictionary<string,string> dict = new Dictionary<string, string>();
                int pd = 0;
                foreach (string s in _validLicense.Values)
                {
                    dict.Add(string.Format("item{0}",pd++),s);
                }
                return dict;
            }
            set
            {
                _validLicense = value;
                OnPropertyChanged("validLicense");
                OnPropertyChanged(() => validLicense);
            }
        }

        public string beepStartCommand
        {
            get { return _beepStartCommand; }
            set { _beepStartCommand = value; OnPropertyChanged(() => beepStartCommand); }
        }

        public string beepStopCommand
        {
            get { return _beepStopCommand; }
            set { _beepStopCommand = value; OnPropertyChanged(() => beepStopCommand); }
        }

        public string beepTimeOut
        {
            get { return _beepTimeOut; }
            set { _beepTimeOut = value; OnPropertyChanged(() => beepTimeOut); }
        }

        public string stopBeepWithoutSwipeCard
        {
            get { return _stopBeepWithoutSwipeCard; }
            set { _stopBeepWithoutSwipeCard = value; OnPropertyChanged(() => stopBeepWithoutSwipeCard); }
        }
    }
}
