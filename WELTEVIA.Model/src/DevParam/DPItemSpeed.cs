/*
 * Describes the speed section as a bindable model serialized under the SPEED XML root. DPItemSpeed
 * holds four top-level strings (source, unit, pulse, position mode) and seven named slots, each
 * taking a DPItemSpeedItem for one alarm or event kind. Each item carries the same enable, limit,
 * delay, record, hold time and linkage strings, and derives from Baselinkage rather than directly
 * from BindableBase. Every setter stores its value and then raises a change notification named
 * after the property.
 */
using Prism.Mvvm;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace WELTEVIA.Model.DevParam
{
    /// <summary>
    /// Keep this element name in step with XmlRootName.
    /// </summary>
    [XmlRoot("SPEED")]
    public class DPItemSpeed : RootItem
    {
        private string? _source;
        private string? _unit;
        private string? _pulse;
        private string? _posmode;
        /// <summary>
        /// The seven alarm slots share one item type, so every alarm kind has the same set of
        /// settings; each slot starts null.
        /// </summary>
        private DPItemSpeedItem? _stopalarm;
        private DPItemSpeedItem? _lowprealarm;
        private DPItemSpeedItem? _lowalarm;
        private DPItemSpeedItem? _highprealarm;
        private DPItemSpeedItem? _highalarm;
        private DPItemSpeedItem? _harshacc;
        private DPItemSpeedItem? _harshbraking;

        /// <summary>
        /// Excluded from XML and JSON output; always returns Speed.
        /// </summary>
        [XmlIgnore][JsonIgnore]
        public override ConfigCatalog Catalog => ConfigCatalog.Speed;
        [JsonIgnore]
        public override string XmlRootName => "SPEED";
        /// <summary>
        /// The top-level values are strings with no parsing, so a unit or pulse count is stored
        /// exactly as typed.
        /// </summary>
        public string? source
        {
            get => _source;
            set { _source = value; OnPropertyChanged(nameof(source)); }
        }
        public string? unit
        {
            get => _unit;
            set { _unit = value; OnPropertyChanged(nameof(unit)); }
        }
        public string? pulse
        {
            get => _pulse;
            set { _pulse = value; OnPropertyChanged(nameof(pulse)); }
        }
        public string? posmode
        {
            get => _posmode;
            set { _posmode = value; OnPropertyChanged(nameof(posmode)); }
        }
        public DPItemSpeedItem? stopalarm
        {
            get => _stopalarm;
            set { _stopalarm = value; OnPropertyChanged(nameof(stopalarm)); }
        }
        public DPItemSpeedItem? lowprealarm
        {
            get => _lowprealarm;
            set { _lowprealarm = value; OnPropertyChanged(nameof(lowprealarm)); }
        }
        public DPItemSpeedItem? lowalarm
        {
            get => _lowalarm;
            set { _lowalarm = value; OnPropertyChanged(nameof(lowalarm)); }
        }
        public DPItemSpeedItem? highprealarm
        {
            get => _highprealarm;
            set { _highprealarm = value; OnPropertyChanged(nameof(highprealarm)); }
        }
        public DPItemSpeedItem? highalarm
        {
            get => _highalarm;
            set { _highalarm = value; OnPropertyChanged(nameof(highalarm)); }
        }
        public DPItemSpeedItem? harshacc
        {
            get => _harshacc;
            set { _harshacc = value; OnPropertyChanged(nameof(harshacc)); }
        }
        public DPItemSpeedItem? harshbraking
        {
            get => _harshbraking;
            set { _harshbraking = value; OnPropertyChanged(nameof(harshbraking)); }
        }
    }
    /// <summary>
    /// Every alarm setting is an unparsed string, so a limit of "abc" is stored as given, and no
    /// numeric check happens here.
    /// </summary>
    public class DPItemSpeedItem : Baselinkage
    {
        private string? _enable;
        private string? _limit;
        private string? _delay;
        private string? _record;
        private string? _holdtime;
        private string? _linkage;
        private string? _linkOutput;
        private string? _linkBuzzer;
        private string? _linkPreviewMode;
        private string? _linkLockChn;
        private string? _linkUploadChn;
        private string? _linkSnapChn;
        private string? _PreviewChn;
        public string? enable
        {
            get => _enable;
            // This setter and the ones below raise their event even when the new value equals the
            // old one.
            set { _enable = value; OnPropertyChanged(nameof(enable)); }
        }
        public string? limit
        {
            get => _limit;
            set { _limit = value; OnPropertyChanged(nameof(limit)); }
        }
        public string? delay
        {
            get => _delay;
            set { _delay = value; OnPropertyChanged(nameof(delay)); }
        }
        public string? record
        {
            get => _record;
            set { _record = value; OnPropertyChanged(nameof(record)); }
        }
        public string? holdtime
        {
            get => _holdtime;
            set { _holdtime = value; OnPropertyChanged(nameof(holdtime)); }
        }
        public string? linkage
        {
            get => _linkage;
            set { _linkage = value; OnPropertyChanged(nameof(linkage)); }
        }
    }
}
