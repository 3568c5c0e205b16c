/*
 * Provides input and output chn tables plus the Baselinkage base they build on. DPItemIOSetInput
 * holds sixteen DPItemIOChannel slots and DPItemIOSetOutput holds eight, and each DPItemIOChannel
 * extends Baselinkage. Baselinkage turns five numeric string masks into nine-entry
 * ObservableCollection<MultiCbxBaseData> checkbox lists. A mask setter decodes the number into
 * fresh entries, and the mask getter re-encodes whatever IsCheck states the entries hold at that
 * moment, so the list is what the mask reports. The mask strings stay visible to JSON, while every
 * entry list carries JsonIgnore.
 */
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Linq;
using System.Xml.Serialization;

namespace WELTEVIA.Model.DevParam
{
    /// <summary>
    /// Sixteen chn slots, chn0 to chn15. Each is a DPItemIOChannel that starts null and is replaced
    /// wholesale by its setter.
    /// </summary>
    public class DPItemIOSetInput : BindableBase
    {
        private DPItemIOChannel _chn0;

        public DPItemIOChannel chn0
        {
            get { return _chn0; }
            set { _chn0 = value; OnPropertyChanged("chn0"); }
        }

        private DPItemIOChannel _chn1;

        public DPItemIOChannel chn1
        {
            get { return _chn1; }
            set { _chn1 = value; OnPropertyChanged("chn1"); }
        }

        private DPItemIOChannel _chn2;

        public DPItemIOChannel chn2
        {
            get { return _chn2; }
            set { _chn2 = value; OnPropertyChanged("chn2"); }
        }

        private DPItemIOChannel _chn3;

        public DPItemIOChannel chn3
        {
            get { return _chn3; }
            set { _chn3 = value; OnPropertyChanged("chn3"); }
        }

        private DPItemIOChannel _chn4;

        public DPItemIOChannel chn4
        {
            get { return _chn4; }
            set { _chn4 = value; OnPropertyChanged("chn4"); }
        }

        private DPItemIOChannel _chn5;

        public DPItemIOChannel chn5
        {
            get { return _chn5; }
            set { _chn5 = value; OnPropertyChanged("chn5"); }
        }

        private DPItemIOChannel _chn6;

        public DPItemIOChannel chn6
        {
            get { return _chn6; }
            set { _chn6 = value; OnPropertyChanged("chn6"); }
        }

        private DPItemIOChannel _chn7;

        public DPItemIOChannel chn7
        {
            get { return _chn7; }
            set { _chn7 = value; OnPropertyChanged("chn7"); }
        }

        private DPItemIOChannel _chn8;

        public DPItemIOChannel chn8
        {
            get { return _chn8; }
            set { _chn8 = value; OnPropertyChanged("chn8"); }
        }

        private DPItemIOChannel _chn9;

        public DPItemIOChannel chn9
        {
            get { return _chn9; }
            set { _chn9 = value; OnPropertyChanged("chn9"); }
        }

        private DPItemIOChannel _chn10;

        public DPItemIOChannel chn10
        {
            get { return _chn10; }
            set { _chn10 = value; OnPropertyChanged("chn10"); }
        }

        private DPItemIOChannel _chn11;

        public DPItemIOChannel chn11
        {
            get { return _chn11; }
            set { _chn11 = value; OnPropertyChanged("chn11"); }
        }

        private DPItemIOChannel _chn12;

        public DPItemIOChannel chn12
        {
            get { return _chn12; }
            set { _chn12 = value; OnPropertyChanged("chn12"); }
        }

        private DPItemIOChannel _chn13;

        public DPItemIOChannel chn13
        {
            get { return _chn13; }
            set { _chn13 = value; OnPropertyChanged("chn13"); }
        }

        private DPItemIOChannel _chn14;

        public DPItemIOChannel chn14
        {
            get { return _chn14; }
            set { _chn14 = value; OnPropertyChanged("chn14"); }
        }

        private DPItemIOChannel _chn15;

        public DPItemIOChannel chn15
        {
            get { return _chn15; }
            set { _chn15 = value; OnPropertyChanged("chn15"); }
        }
    }

    /// <summary>
    /// Has the same shape as DPItemIOSetInput, but with only eight slots, chn0 to chn7.
    /// </summary>
    public class DPItemIOSetOutput : BindableBase
    {
        private DPItemIOChannel _chn0;

        public DPItemIOChannel chn0
        {
            get { return _chn0; }
            set { _chn0 = value; OnPropertyChanged("chn0"); }
        }

        private DPItemIOChannel _chn1;

        public DPItemIOChannel chn1
        {
            get { return _chn1; }
            set { _chn1 = value; OnPropertyChanged("chn1"); }
        }

        private DPItemIOChannel _chn2;

        public DPItemIOChannel chn2
        {
            get { return _chn2; }
            set { _chn2 = value; OnPropertyChanged("chn2"); }
        }

        private DPItemIOChannel _chn3;

        public DPItemIOChannel chn3
        {
            get { return _chn3; }
            set { _chn3 = value; OnPropertyChanged("chn3"); }
        }

        private DPItemIOChannel _chn4;

        public DPItemIOChannel chn4
        {
            get { return _chn4; }
            set { _chn4 = value; OnPropertyChanged("chn4"); }
        }

        private DPItemIOChannel _chn5;

        public DPItemIOChannel chn5
        {
            get { return _chn5; }
            set { _chn5 = value; OnPropertyChanged("chn5"); }
        }

        private DPItemIOChannel _chn6;

        public DPItemIOChannel chn6
        {
            get { return _chn6; }
            set { _chn6 = value; OnPropertyChanged("chn6"); }
        }

        private DPItemIOChannel _chn7;

        public DPItemIOChannel chn7
        {
            get { return _chn7; }
            set { _chn7 = value; OnPropertyChanged("chn7"); }
        }
    }

    /// <summary>
    /// Base for objects whose link targets are stored as integer bitmasks held in strings.
    /// PreviewChn, linkOutput, linkLockChn, linkUploadChn and linkSnapChn each pair with an ...Item
    /// list of nine MultiCbxBaseData entries, where entry i stands for bit i, the value 2^i.
    /// Reading a mask adds up the checked entries, and writing a mask rebuilds the list.
    /// </summary>
    public class Baselinkage : BindableBase
    {
        private string _record;

        public string record
        {
            get { return _record; }
            set { _record = value; OnPropertyChanged("record"); }
        }

        /// <summary>
        /// Written by the setter and read only by its TryParse; the PreviewChn getter never returns
        /// this field and re-derives the value from _previewChnItem instead.
        /// </summary>
        private string _previewChn;

        public string PreviewChn
        {
            get
            {
                // With no list yet, the mask reads as "0" and no list is created; only the
                // previewChnItem getter creates the nine default entries.
                if (_previewChnItem == null)
                {
                    return "0";
                }
                else
                {

                    // Each entry becomes "1" or "0" in list order. The string is then reversed so
                    // entry 0 lands in the least significant place, and the result is parsed as
                    // base 2. Example: with entries 0 and 2 checked, the string is "101000000",
                    // reversed to "000000101", which is 5.
                    return Convert.ToInt32(string.Join("", _previewChnItem.Select(d => Convert.ToInt32(d.IsCheck) + "").Reverse().ToList()), 2).ToString();
                }
            }
            set
            {
                // A null value is treated as "0", so assigning null clears every box.
                _previewChn = value == null ? "0" : value;
                // A new list replaces the old one, so a view holding the old instance only sees
                // the new entries after it re-reads previewChnItem.
                _previewChnItem = new System.Collections.ObjectModel.ObservableCollection<MultiCbxBaseData>();
                int preValue = 0;
                // TryParse leaves preValue at 0 when the text is not an integer, so "abc" also
                // clears every box instead of throwing.
                int.TryParse(_previewChn, out preValue);
                // The binary text is left-padded to nine digits so the loop can index nine places;
                // "5" gives "101", padded to "000000101". A value above 511 already has more than
                // nine digits, so only its lowest nine bits are used, and "512" checks nothing.
                var emaplen = Convert.ToString(preValue, 2).PadLeft(9, '0');
                char[] items = emaplen.ToCharArray().Reverse().ToArray();//反转来，从左往右选择数据源
                // Entry i takes bit i. For "5", the reversed text is "101000000", so entries 0 and
                // 2, labelled CH1 and CH3, are checked. IDs run from 0 to 8, while labels run from
                // CH1 to CH9.
                for (int i = 0; i < 9; i++)
                {
                    var newItem = new MultiCbxBaseData()
                    {
                        ID = i,
                        IsCheck = items[i] == '1',
                        ViewName = string.Format("CH{0}", i + 1)
                    };
                    // Entries are added in index order, so list position equals ID and bit number;
                    // the getter relies on position, not on ID.
                    _previewChnItem.Add(newItem);
                }
                // The mask's and the swapped collection's change notices are both raised.
                OnPropertyChanged("PreviewChn");
                OnPropertyChanged("previewChnItem");
            }
        }

        /// <summary>
        /// Backing list for PreviewChn and the state its getter encodes, so changing IsCheck on
        /// these entries changes the mask without calling the PreviewChn setter.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<MultiCbxBaseData> _previewChnItem;

        /// <summary>
        /// 设置一个与节点PreviewChn对应的List
        /// </summary>
        [JsonIgnore]
        public System.Collections.ObjectModel.ObservableCollection<MultiCbxBaseData> previewChnItem
        {
            get {
                // Creates nine unchecked entries on first read, so binding to the list before any
                // mask is set shows nine cleared boxes, and PreviewChn then reads "0".
                if (_previewChnItem == null)
                {
                    _previewChnItem = new System.Collections.ObjectModel.ObservableCollection<MultiCbxBaseData>();
                    for (int i = 0; i < 9; i++)
                    {
                        _previewChnItem.Add(new MultiCbxBaseData()
                        {
                            ID = i,
                            IsCheck = false,
                            ViewName = string.Format("CH{0}", i + 1)
                        });
                    }
                }
                return _previewChnItem;
            }
            set
            {
                // Any list can be assigned here, unlike the mask setter, which always builds nine
                // entries; the PreviewChn getter encodes whatever this list holds, one bit per
                // entry.
                _previewChnItem = value;
                OnPropertyChanged("previewChnItem");
            }
        }

        /// <summary>
        /// linkBuzzer and linkPreviewMode are plain strings with no mask decoding.
        /// </summary>
        private string _linkBuzzer;

        public string linkBuzzer
        {
            get { return _linkBuzzer; }
            set { _linkBuzzer = value; OnPropertyChanged("linkBuzzer"); }
        }

        private string _linkPreviewMode;

        public string linkPreviewMode
        {
            get { return _linkPreviewMode; }
            set { _linkPreviewMode = value; OnPropertyChanged("linkPreviewMode"); }
        }

        private string _linkOutput;

        public string linkOutput
        {
            get
            {
                // Uses the same encoding as PreviewChn, backed by _linkOutputItem, and reads "0"
                // while that list is unset.
                if (_linkOutputItem == null)
                {
                    return "0";
                }
                else
                {
                    return Convert.ToInt32(string.Join("", _linkOutputItem.Select(d => Convert.ToInt32(d.IsCheck) + "").Reverse().ToList()), 2).ToString();
                }
            }
            set
            {
                // null is read as "0", and unparseable text also yields 0 through TryParse.
                _linkOutput = value == null ? "0" : value;
                _linkOutputItem = new System.Collections.ObjectModel.ObservableCollection<MultiCbxBaseData>();
                int preValue = 0;
                int.TryParse(_linkOutput, out preValue);
                var emaplen = Convert.ToString(preValue, 2).PadLeft(9, '0');
                char[] items = emaplen.ToCharArray().Reverse().ToArray();//反转来，从左往右选择数据源
                for (int i = 0; i < 9; i++)
                {
                    // Entries built here are labelled "OUT 1" to "OUT 9"; the ID stays 0-based and
                    // equals the bit number.
                    var newItem = new MultiCbxBaseData()
                    {
                        ID = i,
                        IsCheck = items[i] == '1',
                        ViewName = string.Format("OUT {0}", i + 1)
                    };
                    _linkOutputItem.Add(newItem);
                }
                // Both the mask and the rebuilt list are announced, so views bound to either one
                // refresh.
                OnPropertyChanged("linkOutput");
                OnPropertyChanged("linkOutputItem");
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<MultiCbxBaseData> _linkOutputItem;

        [JsonIgnore]
        public System.Collections.ObjectModel.ObservableCollection<MultiCbxBaseData> linkOutputItem
        {
            get {
                // Creates nine unchecked entries on first read, labelled OUT1 to OUT9.
                if (_linkOutputItem == null)
                {
                    _linkOutputItem = new System.Collections.ObjectModel.ObservableCollection<MultiCbxBaseData>();
                    for (int i = 0; i < 9; i++)
                    {
                        _linkOutputItem.Add(new MultiCbxBaseData()
                        {
                            ID = i,
                            IsCheck = false,
                            ViewName = string.Format("OUT{0}", i + 1)
                        });
                    }
                }
                return _linkOutputItem;
            }
            set
            {
                _linkOutputItem = value;
                OnPropertyChanged("linkOutputItem");
            }
        }

        private string _linkLockChn;

        /// <summary>
        /// 锁定视频片段
        /// </summary>
        public string linkLockChn
        {
            get
            {
                // Uses the same mask scheme as PreviewChn; an unset list reads "0".
                if (_linkLockChnItem == null)
                {
                    return "0";
                }
                else
                {
                    return Convert.ToInt32(string.Join("", _linkLockChnItem.Select(d => Convert.ToInt32(d.IsCheck) + "").Reverse().ToList()), 2).ToString();
                }
            }
            set
            {
                // Null or non-numeric text becomes 0 and clears all nine entries, and values above
                // 511 keep only their lowest nine bits.
                _linkLockChn = value == null ? "0" : value;
                _linkLockChnItem = new System.Collections.ObjectModel.ObservableCollection<MultiCbxBaseData>();
                int preValue = 0;
                int.TryParse(_linkLockChn, out preValue);
                var emaplen = Convert.ToString(preValue, 2).PadLeft(9, '0');
                char[] items = emaplen.ToCharArray().Reverse().ToArray();//反转来，从左往右选择数据源
                for (int i = 0; i < 9; i++)
                {
                    var newItem = new MultiCbxBaseData()
                    {
                        ID = i,
                        IsCheck = items[i] == '1',
                        ViewName = string.Format("CH{0}", i + 1)
                    };
                    _linkLockChnItem.Add(newItem);
                }
                OnPropertyChanged("linkLockChn");
                OnPropertyChanged("linkLockChnItem");
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<MultiCbxBaseData> _linkLockChnItem;

        /// <summary>
        /// 锁定视频片段
        /// </summary>
        [JsonIgnore]
        public System.Collections.ObjectModel.ObservableCollection<MultiCbxBaseData> linkLockChnItem
        {
            get {
                // Creates a default of nine unchecked entries labelled CH1 to CH9 on first read.
                if (_linkLockChnItem == null)
                {
                    _linkLockChnItem = new System.Collections.ObjectModel.ObservableCollection<MultiCbxBaseData>();
                    for (int i = 0; i < 9; i++)
                    {
                        _linkLockChnItem.Add(new MultiCbxBaseData()
                        {
                            ID = i,
                            IsCheck = false,
                            ViewName = string.Format("CH{0}", i + 1)
                        });
                    }
                }
                return _linkLockChnItem;
            }
            set
            {
                _linkLockChnItem = value;
            }
        }

        private string _linkUploadChn;

        /// <summary>
        /// 上传平台
        /// </summary>
        public string linkUploadChn
        {
            get
            {
                if (_linkUploadChnItem == null)
                {
                    return "0";
                }
                else
                {
                    // Encodes the checked entries of _linkUploadChnItem as PreviewChn does. With
                    // entries 1 and 8 checked, the text is "010000001", reversed to "100000010",
                    // which is 258.
                    return Convert.ToInt32(string.Join("", _linkUploadChnItem.Select(d => Convert.ToInt32(d.IsCheck) + "").Reverse().ToList()), 2).ToString();
                }
            }
            set
            {
                // Applies the same null and TryParse handling as the other masks before rebuilding
                // the nine entries.
                _linkUploadChn = value == null ? "0" : value;
                _linkUploadChnItem = new System.Collections.ObjectModel.ObservableCollection<MultiCbxBaseData>();
                int preValue = 0;
                int.TryParse(_linkUploadChn, out preValue);
                var emaplen = Convert.ToString(preValue, 2).PadLeft(9, '0');
                char[] items = emaplen.ToCharArray().Reverse().ToArray();//反转来，从左往右选择数据源
                for (int i = 0; i < 9; i++)
                {
                    var newItem = new MultiCbxBaseData()
                    {
                        ID = i,
                        IsCheck = items[i] == '1',
                        ViewName = string.Format("CH{0}", i + 1)
                    };
                    _linkUploadChnItem.Add(newItem);
                }
                OnPropertyChanged("linkUploadChn");
                OnPropertyChanged("linkUploadChnItem");
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<MultiCbxBaseData> _linkUploadChnItem;

        /// <summary>
        /// 上传平台
        /// </summary>
        [JsonIgnore]
        public System.Collections.ObjectModel.ObservableCollection<MultiCbxBaseData> linkUploadChnItem
        {
            get {
                // Creates nine cleared CH entries on first read.
                if (_linkUploadChnItem == null)
                {
                    _linkUploadChnItem = new System.Collections.ObjectModel.ObservableCollection<MultiCbxBaseData>();
                    for (int i = 0; i < 9; i++)
                    {
                        _linkUploadChnItem.Add(new MultiCbxBaseData()
                        {
                            ID = i,
                            IsCheck = false,
                            ViewName = string.Format("CH{0}", i + 1)
                        });
                    }
                }
                return _linkUploadChnItem;
            }
            set
            {
                _linkUploadChnItem = value;
                OnPropertyChanged("linkUploadChnItem");
            }
        }

        private string _linkSnapChn;

        /// <summary>
        /// 抓拍平台
        /// </summary>
        public string linkSnapChn
        {
            get
            {
                if (_linkSnapChnItem == null)
                {
                    return "0";
                }
                else
                {
                    // Uses the same encoding as the other masks; the result lies between "0" and
                    // "511" while the list holds the nine entries built in this class.
                    return Convert.ToInt32(string.Join("", _linkSnapChnItem.Select(d => Convert.ToInt32(d.IsCheck) + "").Reverse().ToList()), 2).ToString();
                }
            }
            set
            {
                // Decodes like PreviewChn; "3" becomes "000000011", reversed to "110000000", which
                // checks CH1 and CH2.
                _linkSnapChn = value == null ? "0" : value;
                _linkSnapChnItem = new System.Collections.ObjectModel.ObservableCollection<MultiCbxBaseData>();
                int preValue = 0;
                int.TryParse(_linkSnapChn, out preValue);
                var emaplen = Convert.ToString(preValue, 2).PadLeft(9, '0');
                char[] items = emaplen.ToCharArray().Reverse().ToArray();//反转来，从左往右选择数据源
                for (int i = 0; i < 9; i++)
                {
                    var newItem = new MultiCbxBaseData()
                    {
                        ID = i,
                        IsCheck = items[i] == '1',
                        ViewName = string.Format("CH{0}", i + 1),
                    };
                    _linkSnapChnItem.Add(newItem);
                }
                OnPropertyChanged("linkSnapChn");
                OnPropertyChanged("linkSnapChnItem");
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<MultiCbxBaseData> _linkSnapChnItem;

        /// <summary>
        /// 抓拍平台
        /// </summary>
        [JsonIgnore]
        public System.Collections.ObjectModel.ObservableCollection<MultiCbxBaseData> linkSnapChnItem
        {
            get {
                // Creates nine cleared entries on first read.
                if (_linkSnapChnItem == null)
                {
                    _linkSnapChnItem = new System.Collections.ObjectModel.ObservableCollection<MultiCbxBaseData>();
                    for (int i = 0; i < 9; i++)
                    {
                        _linkSnapChnItem.Add(new MultiCbxBaseData()
                        {
                            ID = i,
                            IsCheck = false,
                            ViewName = string.Format("CH{0}", i + 1)
                        });
                    }
                }
                return _linkSnapChnItem;
            }
            set
            {
                _linkSnapChnItem = value;
                OnPropertyChanged("linkSnapChnItem");
            }
        }
    }

    /// <summary>
    /// A Baselinkage plus its own name, enable, limit, delay, holdtime and linkage strings; record
    /// and all five mask pairs are inherited from the base.
    /// </summary>
    public class DPItemIOChannel : Baselinkage
    {
        private string _name;

        public string name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("name"); }
        }

        private string _enable;

        public string enable
        {
            get { return _enable; }
            set { _enable = value; OnPropertyChanged("enable"); }
        }

        private string _limit;

        public string limit
        {
            get { return _limit; }
            set { _limit = value; OnPropertyChanged("limit"); }
        }

        private string _delay;

        public string delay
        {
            get { return _delay; }
            set { _delay = value; OnPropertyChanged("delay"); }
        }

        private string _holdtime;

        public string holdtime
        {
            get { return _holdtime; }
            set { _holdtime = value; OnPropertyChanged("holdtime"); }
        }

        private string _linkage;

        /// <summary>
        /// linkage is a plain string; nothing here ties its value to the inherited link masks.
        /// </summary>
        public string linkage
        {
            get { return _linkage; }
            set { _linkage = value; OnPropertyChanged("linkage"); }
        }
    }
}
