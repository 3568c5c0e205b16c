/*
 * Holds the supply voltage settings, which are a power-on delay plus a low alarm and a high alarm,
 * under the VOLTAGE root element. Each alarm is a DPItemVoltageItem holding enable, limit, delay,
 * record channels, hold time and linkage as strings. Catalog maps DPItemVolTage to
 * ConfigCatalog.Voltage and is kept out of XML and JSON.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;
using Prism.Mvvm;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("VOLTAGE")]
    public class DPItemVolTage : RootItem
    {
        /// <summary>
        /// Held as text, and the delay described in the summary is not applied here.
        /// </summary>
        private string _powerdelay;
        private DPItemVoltageItem _lalarm;
        /// <summary>
        /// The low and high alarms are separate instances, so each keeps its own enable, limit and
        /// delay.
        /// </summary>
        private DPItemVoltageItem _halarm;

        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            get { return ConfigCatalog.Voltage; }
        }
        [JsonIgnore]
        public override string XmlRootName
        {
            // Same text as the XmlRoot attribute. It has no setter, so XmlSerializer does not
            // write it.
            get { return "VOLTAGE"; }
        }
        /// <summary>
        /// 上电延时间（单位：秒），电压启动防护（即开机前３分钟报警会忽略）
        /// </summary>
        public string powerdelay
        {
            get { return _powerdelay; }
            set { _powerdelay = value; OnPropertyChanged("powerdelay"); }
        }
        /// <summary>
        /// 电压下限报警设置
        /// </summary>
        public DPItemVoltageItem lalarm
        {
            get { return _lalarm; }
            // Replacing an alarm notifies on this object, while edits to the alarm's own fields
            // notify only on that item.
            set { _lalarm = value; OnPropertyChanged("lalarm"); }
        }
        /// <summary>
        /// 电压上限报警设置
        /// </summary>
        public DPItemVoltageItem halarm
        {
            get { return _halarm; }
            set { _halarm = value; OnPropertyChanged("halarm"); }
        }
    }

    /// <summary>
    /// 电压上下限报警信息
    /// </summary>
    public class DPItemVoltageItem: Baselinkage
    {
        private string _enable;
        private string _limit;
        private string _delay;
        private string _record;
        private string _holdtime;
        private string _linkage;

        #region Element,Not used anymore.
        private string _linkOutput;
        private string _linkBuzzer;
        private string _linkPreviewMode;
        private string _linkLockChn;
        private string _linkUploadChn;
        private string _linkSnapChn;
        private string _PreviewChn;
        #endregion

        /// <summary>
        /// 是否启用，取值范围：0-禁用、1-启用（默认为0）
        /// </summary>
        public string enable
        {
            get { return _enable; }
            set { _enable = value; OnPropertyChanged("enable"); }
        }
        /// <summary>
        /// 报警门限（单位：伏），只有启用的情况下，该参数才有效。上限的范围：12~13，下限的范围：11（默认为12.5）
        /// </summary>
        public string limit
        {
            get { return _limit; }
            // limit is text such as 12.5. It is not parsed, and the volt ranges in the summary are
            // not enforced here.
            set { _limit = value; OnPropertyChanged("limit"); }
        }
        /// <summary>
        /// 报警延迟（单位：秒），报警成功时间长度。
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
            /// <summary>
            /// The channel mask is kept as text and is not decoded or validated here.
            /// </summary>
            get { return _record; }
            set { _record = value; OnPropertyChanged("record"); }
        }
        /// <summary>
        /// 录像时间
        /// </summary>
        public string holdtime
        {
            get { return _holdtime; }
            // Spelled holdtime in lower case, which matches the temperature item but not the
            // video-loss item's holdTime.
            set { _holdtime = value; OnPropertyChanged("holdtime"); }
        }
        /// <summary>
        /// 联动动作，取值范围：00-无动作，01-上传（默认值是00）。
        /// </summary>
        public string linkage
        {
            get { return _linkage; }
            set { _linkage = value; OnPropertyChanged("linkage"); }
        }
    }
}
