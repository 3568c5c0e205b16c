/*
 * Groups eight chn entries, chn0 through chn7, each wrapping one string flag that serializes under
 * the name "switch". Every setter stores the value and raises PropertyChanged through Prism's
 * BindableBase. Nothing is parsed or validated, and an entry stays null until it is assigned.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Xml.Serialization;

namespace WELTEVIA.Model.DevParam
{
    /// <summary>
    /// The slots are separate properties rather than a collection, so each one maps to its own chn0
    /// to chn7 element or key.
    /// </summary>
    public class DPItemEncodeAudio : BindableBase
    {
        private DPItemEncodeAudioItem _chn0;

        public DPItemEncodeAudioItem chn0
        {
            get { return _chn0; }
            set { _chn0 = value; OnPropertyChanged("chn0"); }
        }

        private DPItemEncodeAudioItem _chn1;

        public DPItemEncodeAudioItem chn1
        {
            get { return _chn1; }
            set { _chn1 = value; OnPropertyChanged("chn1"); }
        }

        private DPItemEncodeAudioItem _chn2;

        public DPItemEncodeAudioItem chn2
        {
            get { return _chn2; }
            set { _chn2 = value; OnPropertyChanged("chn2"); }
        }

        private DPItemEncodeAudioItem _chn3;

        public DPItemEncodeAudioItem chn3
        {
            get { return _chn3; }
            set { _chn3 = value; OnPropertyChanged("chn3"); }
        }

        private DPItemEncodeAudioItem _chn4;

        public DPItemEncodeAudioItem chn4
        {
            get { return _chn4; }
            set { _chn4 = value; OnPropertyChanged("chn4"); }
        }

        private DPItemEncodeAudioItem _chn5;

        public DPItemEncodeAudioItem chn5
        {
            get { return _chn5; }
            set { _chn5 = value; OnPropertyChanged("chn5"); }
        }

        private DPItemEncodeAudioItem _chn6;

        public DPItemEncodeAudioItem chn6
        {
            get { return _chn6; }
            set { _chn6 = value; OnPropertyChanged("chn6"); }
        }

        private DPItemEncodeAudioItem _chn7;

        public DPItemEncodeAudioItem chn7
        {
            get { return _chn7; }
            set { _chn7 = value; OnPropertyChanged("chn7"); }
        }
    }

    public class DPItemEncodeAudioItem : BindableBase
    {
        private string _switchEx;
        /// <summary>
        /// switch is a C# keyword, so the property is named switchEx and both attributes restore
        /// "switch" as the XML and JSON name; editing these strings changes the serialized form,
        /// while renaming switchEx does not.
        /// </summary>
        [XmlElement(ElementName = "switch")]
        [JsonProperty(PropertyName = "switch")]
        public string switchEx
        {
            get { return _switchEx; }
            set { _switchEx = value; OnPropertyChanged("switchEx"); }
        }
    }
}
