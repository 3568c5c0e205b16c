/*
 * Holds video-loss alarm settings for up to sixteen channels as fixed properties chn0 to chn15
 * under the VideoLostAlm root element. Each slot holds a DPItemVideoLostAlarmItem whose enable
 * flag, interval, delay, hold time and linkage are strings. Replacing a slot raises
 * PropertyChanged on the container, while edits to a slot's fields raise it on that item alone.
 * Catalog maps the object to ConfigCatalog.VideoLost.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;
using Prism.Mvvm;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("VideoLostAlm")]
    public class DPItemVideoLostAlarm : RootItem
    {
        /// <summary>
        /// Channel n lives in field _chnN. There is no array or indexer, so code that loops over
        /// channels must name each property.
        /// </summary>
        private DPItemVideoLostAlarmItem _chn0;
        private DPItemVideoLostAlarmItem _chn1;
        private DPItemVideoLostAlarmItem _chn2;
        private DPItemVideoLostAlarmItem _chn3;
        private DPItemVideoLostAlarmItem _chn4;
        private DPItemVideoLostAlarmItem _chn5;
        private DPItemVideoLostAlarmItem _chn6;
        private DPItemVideoLostAlarmItem _chn7;
        private DPItemVideoLostAlarmItem _chn8;
        private DPItemVideoLostAlarmItem _chn9;
        private DPItemVideoLostAlarmItem _chn10;
        private DPItemVideoLostAlarmItem _chn11;
        private DPItemVideoLostAlarmItem _chn12;
        private DPItemVideoLostAlarmItem _chn13;
        private DPItemVideoLostAlarmItem _chn14;
        /// <summary>
        /// This is the sixteenth and last slot, so a seventeenth channel needs a new field and
        /// property.
        /// </summary>
        private DPItemVideoLostAlarmItem _chn15;

        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            // The catalog member is VideoLost while the XML root is VideoLostAlm; the two names
            // are set independently.
            get { return ConfigCatalog.VideoLost; }
        }
        [JsonIgnore]
        public override string XmlRootName
        {
            // Same text as the XmlRoot attribute. Having no setter, this property is not written
            // by XmlSerializer.
            get { return "VideoLostAlm"; }
        }
        /// <summary>
        /// 单通道报警项
        /// </summary>
        public DPItemVideoLostAlarmItem chn0
        {
            get { return _chn0; }
            // A slot may be null. XmlSerializer leaves a null slot out, so an unset channel
            // produces no chn element.
            set { _chn0 = value; OnPropertyChanged("chn0"); }
        }
        /// <summary>
        /// 单通道报警项
        /// </summary>
        public DPItemVideoLostAlarmItem chn1
        {
            get { return _chn1; }
            set { _chn1 = value; OnPropertyChanged("chn1"); }
        }
        /// <summary>
        /// 单通道报警项
        /// </summary>
        public DPItemVideoLostAlarmItem chn2
        {
            get { return _chn2; }
            set { _chn2 = value; OnPropertyChanged("chn2"); }
        }
        /// <summary>
        /// 单通道报警项
        /// </summary>
        public DPItemVideoLostAlarmItem chn3
        {
            get { return _chn3; }
            set { _chn3 = value; OnPropertyChanged("chn3"); }
        }
        /// <summary>
        /// 单通道报警项
        /// </summary>
        public DPItemVideoLostAlarmItem chn4
        {
            get { return _chn4; }
            set { _chn4 = value; OnPropertyChanged("chn4"); }
        }
        /// <summary>
        /// 单通道报警项
        /// </summary>
        public DPItemVideoLostAlarmItem chn5
        {
            get { return _chn5; }
            set { _chn5 = value; OnPropertyChanged("chn5"); }
        }
        /// <summary>
        /// 单通道报警项
        /// </summary>
        public DPItemVideoLostAlarmItem chn6
        {
            get { return _chn6; }
            set { _chn6 = value; OnPropertyChanged("chn6"); }
        }
        /// <summary>
        /// 单通道报警项
        /// </summary>
        public DPItemVideoLostAlarmItem chn7
        {
            get { return _chn7; }
            set { _chn7 = value; OnPropertyChanged("chn7"); }
        }
        /// <summary>
        /// 单通道报警项
        /// </summary>
        public DPItemVideoLostAlarmItem chn8
        {
            get { return _chn8; }
            set { _chn8 = value; OnPropertyChanged("chn8"); }
        }
        /// <summary>
        /// 单通道报警项
        /// </summary>
        public DPItemVideoLostAlarmItem chn9
        {
            get { return _chn9; }
            set { _chn9 = value; OnPropertyChanged("chn9"); }
        }
        /// <summary>
        /// 单通道报警项
        /// </summary>
        public DPItemVideoLostAlarmItem chn10
        {
            get { return _chn10; }
            set { _chn10 = value; OnPropertyChanged("chn10"); }
        }
        /// <summary>
        /// 单通道报警项
        /// </summary>
        public DPItemVideoLostAlarmItem chn11
        {
            get { return _chn11; }
            set { _chn11 = value; OnPropertyChanged("chn11"); }
        }
        /// <summary>
        /// 单通道报警项
        /// </summary>
        public DPItemVideoLostAlarmItem chn12
        {
            get { return _chn12; }
            set { _chn12 = value; OnPropertyChanged("chn12"); }
        }
        /// <summary>
        /// 单通道报警项
        /// </summary>
        public DPItemVideoLostAlarmItem chn13
        {
            get { return _chn13; }
            set { _chn13 = value; OnPropertyChanged("chn13"); }
        }
        /// <summary>
        /// 单通道报警项
        /// </summary>
        public DPItemVideoLostAlarmItem chn14
        {
            get { return _chn14; }
            set { _chn14 = value; OnPropertyChanged("chn14"); }
        }
        /// <summary>
        /// 单通道报警项
        /// </summary>
        public DPItemVideoLostAlarmItem chn15
        {
            get { return _chn15; }
            // chn15's setter notifies under its own name only. No aggregate notification is raised
            // for the channel set as a whole.
            set { _chn15 = value; OnPropertyChanged("chn15"); }
        }
    }

    /// <summary>
    /// 视频丢失报警单通报警项（该配置是单通道配置）
    /// </summary>
    public class DPItemVideoLostAlarmItem: BindableBase
    {
        /// <summary>
        /// Each item describes one channel, and the same type is reused for all sixteen slots, so
        /// adding a field here adds it to every channel.
        /// </summary>
        private string _enable;
        private string _interval;
        private string _delay;
        /// <summary>
        /// Backs holdTime. The field is lower case, but the property, its element name and its
        /// notification name use a capital T.
        /// </summary>
        private string _holdtime;
        private string _linkage;
        /// <summary>
        /// 是否启用报警，取值范围：0-禁用、1-启用 （默认为0）
        /// </summary>
        public string enable
        {
            get { return _enable; }
            // The values follow the summaries only by convention, since the setter stores any
            // text, including null.
            set { _enable = value; OnPropertyChanged("enable"); }
        }
        /// <summary>
        /// 不能搜索的间隔（单位：秒），范围:0~255
        /// </summary>
        public string interval
        {
            get { return _interval; }
            // interval and delay are separate values, and neither is derived from the other.
            set { _interval = value; OnPropertyChanged("interval"); }
        }
        /// <summary>
        /// 延迟时间（单位：秒），超过该时间产生报警，范围:0~255
        /// </summary>
        public string delay
        {
            get { return _delay; }
            set { _delay = value; OnPropertyChanged("delay"); }
        }
        /// <summary>
        /// 触发录像时长（单位：秒），范围：0~255
        /// </summary>
        public string holdTime
        {
            get { return _holdtime; }
            // Unlike holdtime in the temperature and voltage alarm items, this property is spelled
            // holdTime, so its element and JSON key differ in case.
            set { _holdtime = value; OnPropertyChanged("holdTime"); }
        }
        /// <summary>
        /// 联动动作，取值范围：00-无动作，01-上传（默认值是00）。
        /// </summary>
        public string linkage
        {
            get { return _linkage; }
            // Codes such as 00 and 01 are text, so 1 and 01 are different values.
            set { _linkage = value; OnPropertyChanged("linkage"); }
        }
    }
}
