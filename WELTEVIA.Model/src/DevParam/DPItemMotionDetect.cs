/*
 * Models motion detection as a three-level tree. The MOTIONDETECT root holds sixteen fixed channel
 * slots, chn0 to chn15, and each channel holds a sensitivity value, an alarm block and a detection
 * rectangle. The channels are named properties rather than a list, so the serializers write them
 * as separate chn0 to chn15 elements or keys. Adding a channel therefore means adding a field and
 * property pair. Every slot and sub-object starts null until it is assigned or deserialized, and
 * each setter raises a notice with its own property name.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Xml.Serialization;
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("MOTIONDETECT")]
    public class DPItemMotionDetect : RootItem
    {
        /// <summary>
        /// Reaching into a channel needs a null check at each level. For example, chn3.alarm.enable
        /// throws if chn3 or its alarm was never loaded.
        /// </summary>
        private DPItemMotionDetectCH _chn0;
        private DPItemMotionDetectCH _chn1;
        private DPItemMotionDetectCH _chn2;
        private DPItemMotionDetectCH _chn3;
        private DPItemMotionDetectCH _chn4;
        private DPItemMotionDetectCH _chn5;
        private DPItemMotionDetectCH _chn6;
        private DPItemMotionDetectCH _chn7;
        private DPItemMotionDetectCH _chn8;
        private DPItemMotionDetectCH _chn9;
        private DPItemMotionDetectCH _chn10;
        private DPItemMotionDetectCH _chn11;
        private DPItemMotionDetectCH _chn12;
        private DPItemMotionDetectCH _chn13;
        private DPItemMotionDetectCH _chn14;
        private DPItemMotionDetectCH _chn15;

        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            get
            {
                return ConfigCatalog.MotionDetect;
            }
        }
        [JsonIgnore]
        public override string XmlRootName
        {
            get
            {
                return "MOTIONDETECT";
            }
        }

        /// <summary>
        /// Replacing a whole channel raises a notice for chn0 here. Edits inside the channel object
        /// raise notices only on that object, so listeners on this root do not see them.
        /// </summary>
        public DPItemMotionDetectCH chn0
        {
            get { return _chn0; }
            set { _chn0 = value; OnPropertyChanged("chn0"); }
        }

        public DPItemMotionDetectCH chn1
        {
            get { return _chn1; }
            set { _chn1 = value; OnPropertyChanged("chn1"); }
        }

        public DPItemMotionDetectCH chn2
        {
            get { return _chn2; }
            set { _chn2 = value; OnPropertyChanged("chn2"); }
        }

        public DPItemMotionDetectCH chn3
        {
            get { return _chn3; }
            set { _chn3 = value; OnPropertyChanged("chn3"); }
        }

        public DPItemMotionDetectCH chn4
        {
            get { return _chn4; }
            set { _chn4 = value; OnPropertyChanged("chn4"); }
        }

        public DPItemMotionDetectCH chn5
        {
            get { return _chn5; }
            set { _chn5 = value; OnPropertyChanged("chn5"); }
        }

        public DPItemMotionDetectCH chn6
        {
            get { return _chn6; }
            set { _chn6 = value; OnPropertyChanged("chn6"); }
        }

        public DPItemMotionDetectCH chn7
        {
            get { return _chn7; }
            set { _chn7 = value; OnPropertyChanged("chn7"); }
        }

        public DPItemMotionDetectCH chn8
        {
            get { return _chn8; }
            set { _chn8 = value; OnPropertyChanged("chn8"); }
        }

        public DPItemMotionDetectCH chn9
        {
            get { return _chn9; }
            set { _chn9 = value; OnPropertyChanged("chn9"); }
        }

        public DPItemMotionDetectCH chn10
        {
            get { return _chn10; }
            set { _chn10 = value; OnPropertyChanged("chn10"); }
        }

        public DPItemMotionDetectCH chn11
        {
            get { return _chn11; }
            set { _chn11 = value; OnPropertyChanged("chn11"); }
        }

        public DPItemMotionDetectCH chn12
        {
            get { return _chn12; }
            set { _chn12 = value; OnPropertyChanged("chn12"); }
        }

        public DPItemMotionDetectCH chn13
        {
            get { return _chn13; }
            set { _chn13 = value; OnPropertyChanged("chn13"); }
        }

        public DPItemMotionDetectCH chn14
        {
            get { return _chn14; }
            set { _chn14 = value; OnPropertyChanged("chn14"); }
        }

        public DPItemMotionDetectCH chn15
        {
            get { return _chn15; }
            set { _chn15 = value; OnPropertyChanged("chn15"); }
        }
    }

    /// <summary>
    /// Holds one channel's settings. It derives directly from BindableBase rather than the root
    /// item type, so it has no catalog or root name and is stored only nested under a chnN element.
    /// </summary>
    public class DPItemMotionDetectCH : BindableBase
    {
        private string _sensitivity;
        private DPItemMotionDetectAlarm _alarm;
        private DPItemMotionDetectRect _rect;

        /// <summary>
        /// Casing differs across this type: Sensitivity and Rect are PascalCase while alarm is
        /// lowercase. The stored names follow each property exactly.
        /// </summary>
        public string Sensitivity
        {
            get { return _sensitivity; }
            set { _sensitivity = value; OnPropertyChanged("Sensitivity"); }
        }

        public DPItemMotionDetectAlarm alarm
        {
            get { return _alarm; }
            set { _alarm = value; OnPropertyChanged("alarm"); }
        }

        public DPItemMotionDetectRect Rect
        {
            get { return _rect; }
            set { _rect = value; OnPropertyChanged("Rect"); }
        }
    }

    /// <summary>
    /// Holds one channel's alarm switch, limits and timings, all as raw text with no parsing. It
    /// inherits from Baselinkage, and each setter raises its own notice.
    /// </summary>
    public class DPItemMotionDetectAlarm : Baselinkage
    {
        private string _enable;
        private string _limit;
        private string _delay;

        private string _record;
        private string _holdtime;
        private string _linkage;

        public string enable
        {
            get { return _enable; }
            set { _enable = value; OnPropertyChanged("enable"); }
        }

        public string limit
        {
            get { return _limit; }
            set { _limit = value; OnPropertyChanged("limit"); }
        }

        public string delay
        {
            get { return _delay; }
            set { _delay = value; OnPropertyChanged("delay"); }
        }

        public string record
        {
            get { return _record; }
            set { _record = value; OnPropertyChanged("record"); }
        }

        public string holdtime
        {
            get { return _holdtime; }
            set { _holdtime = value; OnPropertyChanged("holdtime"); }
        }

        public string linkage
        {
            get { return _linkage; }
            set { _linkage = value; OnPropertyChanged("linkage"); }
        }
    }

    /// <summary>
    /// Gives one channel's detection area as a start point sx, sy plus width and height, all as
    /// text. Nothing here parses the four values or checks their ranges.
    /// </summary>
    public class DPItemMotionDetectRect : BindableBase
    {
        private string _sx;
        private string _sy;
        private string _width;
        private string _height;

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
    }
}
