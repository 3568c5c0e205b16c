/*
 * Encode section under the lower-case encode root, holding a video tree and an audio object.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("encode")]
    public class DPItemEncode : RootItem
    {
        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            get
            {
                return ConfigCatalog.Encode;
            }
        }

        /// <summary>
        /// Returns encode, matching the XmlRoot attribute.
        /// </summary>
        [JsonIgnore]
        public override string XmlRootName
        {
            get
            {
                return "encode";
            }
        }

        private DPItemEncodeVideo _video;

        /// <summary>
        /// Only replacing video or audio marks this section Changed; edits deeper in the tree
        /// notify only the nested BindableBase objects.
        /// </summary>
        public DPItemEncodeVideo video
        {
            get { return _video; }
            set { _video = value; OnPropertyChanged("video"); }
        }

        private DPItemEncodeAudio _audio;

        public DPItemEncodeAudio audio
        {
            get { return _audio; }
            set { _audio = value; OnPropertyChanged("audio"); }
        }
    }
}
