/*
 * Defines the bindable recording configuration pieces: per-slot time windows, main-stream and
 * sub-stream encoder settings for sixteen channels each, and eight network camera entries.
 * Container classes hold fixed, numbered, nullable slots, and item classes hold every setting as a
 * raw string. Neither level parses, checks or fills in default values. Each setter stores its
 * value and then raises a change notification named after the property, and those property names
 * are also the names the serializers use. None of these types derives from RootItem or carries an
 * XML root, so none has a section catalog or root name of its own.
 */
using Prism.Mvvm;
using Newtonsoft.Json;

namespace WELTEVIA.Model.DevParam
{
    /// <summary>
    /// Eight slots, time0 to time7, each null or holding one DPItemRecordTimerItem; the container
    /// never creates items.
    /// </summary>
    public class DPItemRecordTimers : BindableBase
    {
        /// <summary>
        /// The fields are read and written only through the matching properties, so every change
        /// goes through a notification.
        /// </summary>
        private DPItemRecordTimerItem? _time0;
        private DPItemRecordTimerItem? _time1;
        private DPItemRecordTimerItem? _time2;
        private DPItemRecordTimerItem? _time3;
        private DPItemRecordTimerItem? _time4;
        private DPItemRecordTimerItem? _time5;
        private DPItemRecordTimerItem? _time6;
        private DPItemRecordTimerItem? _time7;

        public DPItemRecordTimerItem? time0
        {
            get => _time0;
            // Raises the event even when the same item is reassigned; the other seven slots repeat
            // this pattern.
            set { _time0 = value; OnPropertyChanged(nameof(time0)); }
        }
        public DPItemRecordTimerItem? time1
        {
            get => _time1;
            set { _time1 = value; OnPropertyChanged(nameof(time1)); }
        }
        public DPItemRecordTimerItem? time2
        {
            get => _time2;
            set { _time2 = value; OnPropertyChanged(nameof(time2)); }
        }
        public DPItemRecordTimerItem? time3
        {
            get => _time3;
            set { _time3 = value; OnPropertyChanged(nameof(time3)); }
        }
        public DPItemRecordTimerItem? time4
        {
            get => _time4;
            set { _time4 = value; OnPropertyChanged(nameof(time4)); }
        }
        public DPItemRecordTimerItem? time5
        {
            get => _time5;
            set { _time5 = value; OnPropertyChanged(nameof(time5)); }
        }
        public DPItemRecordTimerItem? time6
        {
            get => _time6;
            set { _time6 = value; OnPropertyChanged(nameof(time6)); }
        }
        public DPItemRecordTimerItem? time7
        {
            get => _time7;
            set { _time7 = value; OnPropertyChanged(nameof(time7)); }
        }
    }

    /// <summary>
    /// Two start/end pairs per slot, kept as strings with no check on format, order or overlap, so
    /// an end earlier than its start is stored exactly as given.
    /// </summary>
    public class DPItemRecordTimerItem : BindableBase
    {
        /// <summary>
        /// The suffixes 1 and 2 group the fields into pairs; nothing ties a start to its end except
        /// the naming.
        /// </summary>
        private string? _start1;
        private string? _end1;
        private string? _start2;
        private string? _end2;
        public string? start1
        {
            get => _start1;
            set { _start1 = value; OnPropertyChanged(nameof(start1)); }
        }
        public string? end1
        {
            get => _end1;
            set { _end1 = value; OnPropertyChanged(nameof(end1)); }
        }
        public string? start2
        {
            get => _start2;
            set { _start2 = value; OnPropertyChanged(nameof(start2)); }
        }
        public string? end2
        {
            get => _end2;
            set { _end2 = value; OnPropertyChanged(nameof(end2)); }
        }
    }

    /// <summary>
    /// Sixteen slots, chn0 to chn15, for main-stream items; there is no indexer or collection over
    /// them, so code that walks the channels has to name each property.
    /// </summary>
    public class DPItemRecordMainChn : BindableBase
    {
        /// <summary>
        /// Every slot starts null and stays null until an item is assigned.
        /// </summary>
        private DPItemRecordMainChnItem? _chn0;
        private DPItemRecordMainChnItem? _chn1;
        private DPItemRecordMainChnItem? _chn2;
        private DPItemRecordMainChnItem? _chn3;
        private DPItemRecordMainChnItem? _chn4;
        private DPItemRecordMainChnItem? _chn5;
        private DPItemRecordMainChnItem? _chn6;
        private DPItemRecordMainChnItem? _chn7;
        private DPItemRecordMainChnItem? _chn8;
        private DPItemRecordMainChnItem? _chn9;
        private DPItemRecordMainChnItem? _chn10;
        private DPItemRecordMainChnItem? _chn11;
        private DPItemRecordMainChnItem? _chn12;
        private DPItemRecordMainChnItem? _chn13;
        private DPItemRecordMainChnItem? _chn14;
        private DPItemRecordMainChnItem? _chn15;
        public DPItemRecordMainChnItem? chn0
        {
            get => _chn0;
            // The unconditional notify-on-set pattern repeats for chn1 through chn15.
            set { _chn0 = value; OnPropertyChanged(nameof(chn0)); }
        }
        public DPItemRecordMainChnItem? chn1
        {
            get => _chn1;
            set { _chn1 = value; OnPropertyChanged(nameof(chn1)); }
        }
        public DPItemRecordMainChnItem? chn2
        {
            get => _chn2;
            set { _chn2 = value; OnPropertyChanged(nameof(chn2)); }
        }
        public DPItemRecordMainChnItem? chn3
        {
            get => _chn3;
            set { _chn3 = value; OnPropertyChanged(nameof(chn3)); }
        }
        public DPItemRecordMainChnItem? chn4
        {
            get => _chn4;
            set { _chn4 = value; OnPropertyChanged(nameof(chn4)); }
        }
        public DPItemRecordMainChnItem? chn5
        {
            get => _chn5;
            set { _chn5 = value; OnPropertyChanged(nameof(chn5)); }
        }
        public DPItemRecordMainChnItem? chn6
        {
            get => _chn6;
            set { _chn6 = value; OnPropertyChanged(nameof(chn6)); }
        }
        public DPItemRecordMainChnItem? chn7
        {
            get => _chn7;
            set { _chn7 = value; OnPropertyChanged(nameof(chn7)); }
        }
        public DPItemRecordMainChnItem? chn8
        {
            get => _chn8;
            set { _chn8 = value; OnPropertyChanged(nameof(chn8)); }
        }
        public DPItemRecordMainChnItem? chn9
        {
            get => _chn9;
            set { _chn9 = value; OnPropertyChanged(nameof(chn9)); }
        }
        public DPItemRecordMainChnItem? chn10
        {
            get => _chn10;
            set { _chn10 = value; OnPropertyChanged(nameof(chn10)); }
        }
        public DPItemRecordMainChnItem? chn11
        {
            get => _chn11;
            set { _chn11 = value; OnPropertyChanged(nameof(chn11)); }
        }
        public DPItemRecordMainChnItem? chn12
        {
            get => _chn12;
            set { _chn12 = value; OnPropertyChanged(nameof(chn12)); }
        }
        public DPItemRecordMainChnItem? chn13
        {
            get => _chn13;
            set { _chn13 = value; OnPropertyChanged(nameof(chn13)); }
        }
        public DPItemRecordMainChnItem? chn14
        {
            get => _chn14;
            set { _chn14 = value; OnPropertyChanged(nameof(chn14)); }
        }
        public DPItemRecordMainChnItem? chn15
        {
            get => _chn15;
            set { _chn15 = value; OnPropertyChanged(nameof(chn15)); }
        }
    }

    /// <summary>
    /// Same sixteen-slot shape as DPItemRecordMainChn, but each slot holds a
    /// DPItemRecordSubChnItem, which has no Mirror setting.
    /// </summary>
    public class DPItemRecordSubChn : BindableBase
    {
        /// <summary>
        /// Field names match those in DPItemRecordMainChn, but the types differ, so a main item
        /// cannot be assigned into these slots.
        /// </summary>
        private DPItemRecordSubChnItem? _chn0;
        private DPItemRecordSubChnItem? _chn1;
        private DPItemRecordSubChnItem? _chn2;
        private DPItemRecordSubChnItem? _chn3;
        private DPItemRecordSubChnItem? _chn4;
        private DPItemRecordSubChnItem? _chn5;
        private DPItemRecordSubChnItem? _chn6;
        private DPItemRecordSubChnItem? _chn7;
        private DPItemRecordSubChnItem? _chn8;
        private DPItemRecordSubChnItem? _chn9;
        private DPItemRecordSubChnItem? _chn10;
        private DPItemRecordSubChnItem? _chn11;
        private DPItemRecordSubChnItem? _chn12;
        private DPItemRecordSubChnItem? _chn13;
        private DPItemRecordSubChnItem? _chn14;
        private DPItemRecordSubChnItem? _chn15;
        public DPItemRecordSubChnItem? chn0
        {
            get => _chn0;
            set { _chn0 = value; OnPropertyChanged(nameof(chn0)); }
        }
        public DPItemRecordSubChnItem? chn1
        {
            get => _chn1;
            set { _chn1 = value; OnPropertyChanged(nameof(chn1)); }
        }
        public DPItemRecordSubChnItem? chn2
        {
            get => _chn2;
            set { _chn2 = value; OnPropertyChanged(nameof(chn2)); }
        }
        public DPItemRecordSubChnItem? chn3
        {
            get => _chn3;
            set { _chn3 = value; OnPropertyChanged(nameof(chn3)); }
        }
        public DPItemRecordSubChnItem? chn4
        {
            get => _chn4;
            set { _chn4 = value; OnPropertyChanged(nameof(chn4)); }
        }
        public DPItemRecordSubChnItem? chn5
        {
            get => _chn5;
            set { _chn5 = value; OnPropertyChanged(nameof(chn5)); }
        }
        public DPItemRecordSubChnItem? chn6
        {
            get => _chn6;
            set { _chn6 = value; OnPropertyChanged(nameof(chn6)); }
        }
        public DPItemRecordSubChnItem? chn7
        {
            get => _chn7;
            set { _chn7 = value; OnPropertyChanged(nameof(chn7)); }
        }
        public DPItemRecordSubChnItem? chn8
        {
            get => _chn8;
            set { _chn8 = value; OnPropertyChanged(nameof(chn8)); }
        }
        public DPItemRecordSubChnItem? chn9
        {
            get => _chn9;
            set { _chn9 = value; OnPropertyChanged(nameof(chn9)); }
        }
        public DPItemRecordSubChnItem? chn10
        {
            get => _chn10;
            set { _chn10 = value; OnPropertyChanged(nameof(chn10)); }
        }
        public DPItemRecordSubChnItem? chn11
        {
            get => _chn11;
            set { _chn11 = value; OnPropertyChanged(nameof(chn11)); }
        }
        public DPItemRecordSubChnItem? chn12
        {
            get => _chn12;
            set { _chn12 = value; OnPropertyChanged(nameof(chn12)); }
        }
        public DPItemRecordSubChnItem? chn13
        {
            get => _chn13;
            set { _chn13 = value; OnPropertyChanged(nameof(chn13)); }
        }
        public DPItemRecordSubChnItem? chn14
        {
            get => _chn14;
            set { _chn14 = value; OnPropertyChanged(nameof(chn14)); }
        }
        public DPItemRecordSubChnItem? chn15
        {
            get => _chn15;
            set { _chn15 = value; OnPropertyChanged(nameof(chn15)); }
        }
    }

    /// <summary>
    /// Eight slots for network camera entries, half the count of the main and sub channel
    /// containers.
    /// </summary>
    public class DPItemRecordIPCChn : BindableBase
    {
        private DPItemRecordIPCChnItem? _chn0;
        private DPItemRecordIPCChnItem? _chn1;
        private DPItemRecordIPCChnItem? _chn2;
        private DPItemRecordIPCChnItem? _chn3;
        private DPItemRecordIPCChnItem? _chn4;
        private DPItemRecordIPCChnItem? _chn5;
        private DPItemRecordIPCChnItem? _chn6;
        private DPItemRecordIPCChnItem? _chn7;
        public DPItemRecordIPCChnItem? chn0
        {
            get => _chn0;
            set { _chn0 = value; OnPropertyChanged(nameof(chn0)); }
        }
        public DPItemRecordIPCChnItem? chn1
        {
            get => _chn1;
            set { _chn1 = value; OnPropertyChanged(nameof(chn1)); }
        }
        public DPItemRecordIPCChnItem? chn2
        {
            get => _chn2;
            set { _chn2 = value; OnPropertyChanged(nameof(chn2)); }
        }
        public DPItemRecordIPCChnItem? chn3
        {
            get => _chn3;
            set { _chn3 = value; OnPropertyChanged(nameof(chn3)); }
        }
        public DPItemRecordIPCChnItem? chn4
        {
            get => _chn4;
            set { _chn4 = value; OnPropertyChanged(nameof(chn4)); }
        }
        public DPItemRecordIPCChnItem? chn5
        {
            get => _chn5;
            set { _chn5 = value; OnPropertyChanged(nameof(chn5)); }
        }
        public DPItemRecordIPCChnItem? chn6
        {
            get => _chn6;
            set { _chn6 = value; OnPropertyChanged(nameof(chn6)); }
        }
        public DPItemRecordIPCChnItem? chn7
        {
            get => _chn7;
            set { _chn7 = value; OnPropertyChanged(nameof(chn7)); }
        }
    }

    /// <summary>
    /// Encoder settings for one main-stream channel; every value is an unparsed string, so numeric
    /// meaning and units are not enforced here.
    /// </summary>
    public class DPItemRecordMainChnItem : BindableBase
    {
        /// <summary>
        /// isRec keeps lowercase naming while most sibling properties are capitalised; the property
        /// names, not the field names, are what notifications and serializers use.
        /// </summary>
        private string? _isRec;
        private string? _frameRate;
        private string? _resolution;
        private string? _quality;
        private string? _haveAudio;
        private string? _bitRate;
        private string? _picLevel;
        private string? _gop;
        private string? _mirror;

        public string? isRec
        {
            get => _isRec;
            set { _isRec = value; OnPropertyChanged(nameof(isRec)); }
        }
        /// <summary>
        /// The property is FrameRate while the field is _frameRate; because the argument uses
        /// nameof, the event name follows the property if it is renamed.
        /// </summary>
        public string? FrameRate
        {
            get => _frameRate;
            set { _frameRate = value; OnPropertyChanged(nameof(FrameRate)); }
        }
        public string? Resolution
        {
            get => _resolution;
            set { _resolution = value; OnPropertyChanged(nameof(Resolution)); }
        }
        public string? Quality
        {
            get => _quality;
            set { _quality = value; OnPropertyChanged(nameof(Quality)); }
        }
        public string? HaveAudio
        {
            get => _haveAudio;
            set { _haveAudio = value; OnPropertyChanged(nameof(HaveAudio)); }
        }
        /// <summary>
        /// The property is Bitrate and the field is _bitRate, so bindings and serialized keys use
        /// the spelling Bitrate.
        /// </summary>
        public string? Bitrate
        {
            get => _bitRate;
            set { _bitRate = value; OnPropertyChanged(nameof(Bitrate)); }
        }
        public string? PicLevel
        {
            get => _picLevel;
            set { _picLevel = value; OnPropertyChanged(nameof(PicLevel)); }
        }
        public string? Gop
        {
            get => _gop;
            set { _gop = value; OnPropertyChanged(nameof(Gop)); }
        }
        /// <summary>
        /// Mirror exists only on the main-stream item; the sub-stream item has the other eight
        /// settings under the same names.
        /// </summary>
        public string? Mirror
        {
            get => _mirror;
            set { _mirror = value; OnPropertyChanged(nameof(Mirror)); }
        }

    }

    /// <summary>
    /// Same properties and names as DPItemRecordMainChnItem except Mirror, so code that copies
    /// between the two must skip that one.
    /// </summary>
    public class DPItemRecordSubChnItem : BindableBase
    {
        private string? _isRec;
        private string? _frameRate;
        private string? _resolution;
        private string? _quality;
        private string? _haveAudio;
        private string? _bitRate;
        private string? _picLevel;
        private string? _gop;
        /// <summary>
        /// The setters here raise their notification unconditionally, including when the value is
        /// unchanged.
        /// </summary>
        public string? isRec
        {
            get => _isRec;
            set { _isRec = value; OnPropertyChanged(nameof(isRec)); }
        }
        public string? FrameRate
        {
            get => _frameRate;
            set { _frameRate = value; OnPropertyChanged(nameof(FrameRate)); }
        }
        public string? Resolution
        {
            get => _resolution;
            set { _resolution = value; OnPropertyChanged(nameof(Resolution)); }
        }
        public string? Quality
        {
            get => _quality;
            set { _quality = value; OnPropertyChanged(nameof(Quality)); }
        }
        public string? HaveAudio
        {
            get => _haveAudio;
            set { _haveAudio = value; OnPropertyChanged(nameof(HaveAudio)); }
        }
        public string? Bitrate
        {
            get => _bitRate;
            set { _bitRate = value; OnPropertyChanged(nameof(Bitrate)); }
        }
        public string? PicLevel
        {
            get => _picLevel;
            set { _picLevel = value; OnPropertyChanged(nameof(PicLevel)); }
        }
        public string? Gop
        {
            get => _gop;
            set { _gop = value; OnPropertyChanged(nameof(Gop)); }
        }
    }

    /// <summary>
    /// One network camera entry: open flag, device type, protocol, channel number, port, address,
    /// login and two stream URLs, all stored as strings.
    /// </summary>
    public class DPItemRecordIPCChnItem : BindableBase
    {
        private string? _isOpen;
        /// <summary>
        /// _DevType breaks the underscore-lowercase pattern of its neighbours, but only the DevType
        /// property uses it.
        /// </summary>
        private string? _DevType;
        private string? _protocol;
        private string? _chlNo;
        private string? _cameraPort;
        private string? _cameraIp;
        private string? _userName;
        /// <summary>
        /// The password is held as a plain string and has no ignore attribute, so it is serialized
        /// along with the rest of the entry.
        /// </summary>
        private string? _userPwd;
        private string? _ipcAddr;
        private string? _rtspUrl_0;
        private string? _rtspUrl_1;
        public string? isOpen
        {
            get => _isOpen;
            set { _isOpen = value; OnPropertyChanged(nameof(isOpen)); }
        }
        public string? DevType
        {
            get => _DevType;
            set { _DevType = value; OnPropertyChanged(nameof(DevType)); }
        }
        public string? Protocol
        {
            get => _protocol;
            set { _protocol = value; OnPropertyChanged(nameof(Protocol)); }
        }
        public string? ChlNo
        {
            get => _chlNo;
            set { _chlNo = value; OnPropertyChanged(nameof(ChlNo)); }
        }
        public string? CameraPort
        {
            get => _cameraPort;
            set { _cameraPort = value; OnPropertyChanged(nameof(CameraPort)); }
        }
        /// <summary>
        /// The property CameraIP maps to the field _cameraIp, and the property spelling is the one
        /// serialized and notified.
        /// </summary>
        public string? CameraIP
        {
            get => _cameraIp;
            set { _cameraIp = value; OnPropertyChanged(nameof(CameraIP)); }
        }
        public string? UserName
        {
            get => _userName;
            set { _userName = value; OnPropertyChanged(nameof(UserName)); }
        }
        public string? UserPwd
        {
            get => _userPwd;
            set { _userPwd = value; OnPropertyChanged(nameof(UserPwd)); }
        }
        /// <summary>
        /// ipcAddr is stored separately from CameraIP and CameraPort, and nothing here keeps them
        /// consistent.
        /// </summary>
        public string? ipcAddr
        {
            get => _ipcAddr;
            set { _ipcAddr = value; OnPropertyChanged(nameof(ipcAddr)); }
        }
        /// <summary>
        /// The two URL slots are independent strings; setting one neither fills nor clears the
        /// other.
        /// </summary>
        public string? rtspUrl_0
        {
            get => _rtspUrl_0;
            set { _rtspUrl_0 = value; OnPropertyChanged(nameof(rtspUrl_0)); }
        }
        public string? rtspUrl_1
        {
            get => _rtspUrl_1;
            set { _rtspUrl_1 = value; OnPropertyChanged(nameof(rtspUrl_1)); }
        }
    }
}
