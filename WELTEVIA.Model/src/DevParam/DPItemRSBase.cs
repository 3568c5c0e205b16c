/*
 * Holds the device's eight serial-port parameter sets as a bindable model that serializes under
 * the RSBASE XML root. DPItemRSBase exposes slots rs0 to rs7, each null or a DPItemRSBaseItem, and
 * every setter raises a change notification named after its property. Each item keeps its line
 * settings as raw strings. Only func does real work: it translates between the code kept in
 * storage and the code shown and serialized. func1 reads and writes the stored code directly, so
 * both backing fields hold the same value after any write.
 */
using Prism.Mvvm;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace WELTEVIA.Model.DevParam
{
    /// <summary>
    /// XmlSerializer reads and writes this type under the RSBASE element, and XmlRootName below
    /// returns the same text, so the two must change together.
    /// </summary>
    [XmlRoot("RSBASE")]
    public class DPItemRSBase : RootItem
    {
        /// <summary>
        /// Eight independent slots that start null; nothing here creates items, so callers must
        /// assign one before reading its fields.
        /// </summary>
        private DPItemRSBaseItem? _rs0;
        private DPItemRSBaseItem? _rs1;
        private DPItemRSBaseItem? _rs2;
        private DPItemRSBaseItem? _rs3;
        private DPItemRSBaseItem? _rs4;
        private DPItemRSBaseItem? _rs5;
        private DPItemRSBaseItem? _rs6;
        private DPItemRSBaseItem? _rs7;

        /// <summary>
        /// Catalog is excluded from both XML and JSON output and always returns RsBase.
        /// </summary>
        [XmlIgnore][JsonIgnore]
        public override ConfigCatalog Catalog => ConfigCatalog.RsBase;
        [JsonIgnore]
        public override string XmlRootName => "RSBASE";

        public DPItemRSBaseItem? rs0
        {
            get => _rs0;
            // Assigns and raises the event every time, even when the same item is reassigned; rs1
            // to rs7 repeat this pattern.
            set { _rs0 = value; OnPropertyChanged(nameof(rs0)); }
        }
        public DPItemRSBaseItem? rs1
        {
            get => _rs1;
            set { _rs1 = value; OnPropertyChanged(nameof(rs1)); }
        }
        public DPItemRSBaseItem? rs2
        {
            get => _rs2;
            set { _rs2 = value; OnPropertyChanged(nameof(rs2)); }
        }
        public DPItemRSBaseItem? rs3
        {
            get => _rs3;
            set { _rs3 = value; OnPropertyChanged(nameof(rs3)); }
        }
        public DPItemRSBaseItem? rs4
        {
            get => _rs4;
            set { _rs4 = value; OnPropertyChanged(nameof(rs4)); }
        }
        public DPItemRSBaseItem? rs5
        {
            get => _rs5;
            set { _rs5 = value; OnPropertyChanged(nameof(rs5)); }
        }
        public DPItemRSBaseItem? rs6
        {
            get => _rs6;
            set { _rs6 = value; OnPropertyChanged(nameof(rs6)); }
        }
        public DPItemRSBaseItem? rs7
        {
            get => _rs7;
            set { _rs7 = value; OnPropertyChanged(nameof(rs7)); }
        }
    }
    /// <summary>
    /// One port's settings, all kept as unparsed strings with no range or format check on
    /// assignment.
    /// </summary>
    public class DPItemRSBaseItem : BindableBase
    {
        private string? _baudrate;
        private string? _databit;
        private string? _stopbit;
        private string? _parity;
        /// <summary>
        /// After any write through func or func1, _func and _func1 hold the same stored code;
        /// translation to the displayed code happens only in the func getter.
        /// </summary>
        private string? _func;
        private string? _func1;
        public string? baudrate
        {
            get => _baudrate;
            set { _baudrate = value; OnPropertyChanged(nameof(baudrate)); }
        }
        public string? databit
        {
            get => _databit;
            set { _databit = value; OnPropertyChanged(nameof(databit)); }
        }
        public string? stopbit
        {
            get => _stopbit;
            set { _stopbit = value; OnPropertyChanged(nameof(stopbit)); }
        }
        public string? parity
        {
            get => _parity;
            set { _parity = value; OnPropertyChanged(nameof(parity)); }
        }
        public string? func
        {
            get
            {
                // Null or non-numeric storage fails the parse and reads as "0".
                if (int.TryParse(_func, out int d))
                {
                    //二维码，列车识别-老式盒子（封装前）
                    if (d == 35)
                    {
                        return "38";
                    }
                    //二维码，列车识别-新式盒子（二方审定封装后），将36~99转为4096+
                    else if (d > 35)
                    {
                        // Stored 36 reads as 4096 and stored 40 as 4100, while stored values below
                        // 35 pass through unchanged.
                        return (d + 4060).ToString();
                    }
                    return _func;
                }
                else
                {
                    return "0";
                }
            }
            // Reverses the getter: writing "38" stores "35", writing "4100" stores "40", and
            // writing "20" stores "20".
            set
            {
                _func = value;
                // If the new text is not an integer, _func1 keeps its old value and the step after
                // this block copies that value into _func, so the text just written is dropped.
                if (int.TryParse(_func, out int d))
                {
                    if (d == 38)
                    {
                        _func1 = "35";
                    }
                    //二维码，列车识别-新式盒子（二方审定封装后）
                    else if (d > 38)
                    {
                        _func1 = (d - 4060).ToString();
                    }
                    else
                    {
                        _func1 = _func;
                    }
                }
                // Commits the translated code so both backing fields agree.
                _func = _func1;
                OnPropertyChanged(nameof(func));
                // Both names are raised because one write changes what func and func1 both return.
                OnPropertyChanged(nameof(func1));
            }
        }
        /// <summary>
        /// JSON carries only func, so it holds the translated value, and reading JSON back runs
        /// that value through the func setter's reverse mapping.
        /// </summary>
        [JsonIgnore]
        public string? func1
        {
            get => _func1;
            set
            {
                _func1 = value;
                // Copies the raw code into both fields without translation but raises only func1,
                // so a view bound to func gets no change event.
                _func = value;
                OnPropertyChanged(nameof(func1));
            }
        }
    }
}
