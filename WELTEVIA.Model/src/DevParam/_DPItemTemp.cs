/*
 * Holds the temperature settings, which are a unit plus a low alarm and a high alarm, written
 * under the TEMP root element. Both alarms use DPItemTempAlarmItem, which keeps enable, limit,
 * delay, record channels, hold time and linkage as strings. Catalog maps to ConfigCatalog.Temp and
 * is kept out of XML and JSON.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;
using Prism.Mvvm;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("TEMP")]
    public class DPItemTemp : RootItem
    {
        private string _unit;
        private DPItemTempAlarmItem _lalarm;
        /// <summary>
        /// lalarm and halarm share one type, so a change to DPItemTempAlarmItem alters both the low
        /// and the high alarm elements.
        /// </summary>
        private DPItemTempAlarmItem _halarm;

        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            get { return ConfigCatalog.Temp; }
        }
        [JsonIgnore]
        public override string XmlRootName
        {
            get { return "TEMP"; }
        }
        /// <summary>
        /// 单位，取值范围：C,F（默认为C）
        /// </summary>
        public string unit
        {
            get { return _unit; }
            // unit is stored as given; C, F and the default are not applied or checked here.
            set { _unit = value; OnPropertyChanged("unit"); }
        }
        /// <summary>
        /// 低温报警设置
        /// </summary>
        public DPItemTempAlarmItem lalarm
        {
            get { return _lalarm; }
            // Replacing the whole alarm notifies on this object, but changing a field of the alarm
            // raises PropertyChanged only on the alarm item.
            set { _lalarm = value; OnPropertyChanged("lalarm"); }
        }
        /// <summary>
        /// 高温报警设置
        /// </summary>
        public DPItemTempAlarmItem halarm
        {
            get { return _halarm; }
            set { _halarm = value; OnPropertyChanged("halarm"); }
        }
    }

    /// <summary>
    /// 温度报警设置
    /// </summary>
    public class DPItemTempAlarmItem : BindableBase
    {
        private string _enable;
        private string _limit;
        private string _delay;
        private string _record;
        private string _holdtime;
        private string _linkage;
        /// <summary>
        /// 是否启用低(高)温报警，取值范围：0-禁用，1-启用（默认为0）
        /// </summary>
        public string enable
        {
            get { return _enable; }
            set { _enable = value; OnPropertyChanged("enable"); }
        }
        /// <summary>
        /// 报警温度值，只有启用低(高)温报警的情况下，该参数才有效
        /// </summary>
        public string limit
        {
            get { return _limit; }
            // limit is kept even when enable is 0; nothing here clears it or checks it against the
            // enable flag.
            set { _limit = value; OnPropertyChanged("limit"); }
        }
        /// <summary>
        /// 报警延迟（单位：秒），不在温度值上下限区间内超过该时长，表示产生低温报警。范围：0~600
        /// </summary>
        public string delay
        {
            get { return _delay; }
            set { _delay = value; OnPropertyChanged("delay"); }
        }
        /// <summary>
        /// 触发上传通道编号，如通道0设置为1，通道1设置为2，通道2设置为4，通道2+通道0设置为 3
        /// </summary>
        public string record
        {
            get { return _record; }
            /// <summary>
            /// The channel mask is held as text and is not decoded or validated here.
            /// </summary>
            set { _record = value; OnPropertyChanged("record"); }
        }
        /// <summary>
        /// 录像持续时间（单位：秒）
        /// </summary>
        public string holdtime
        {
            get { return _holdtime; }
            set { _holdtime = value; OnPropertyChanged("holdtime"); }
        }
        /// <summary>
        /// 联动动作，取值范围：0-无动作，1-提示（默认值是1）
        /// </summary>
        public string linkage
        {
            get { return _linkage; }
            set { _linkage = value; OnPropertyChanged("linkage"); }
        }
    }
}
