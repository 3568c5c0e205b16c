/*
 * Section tagged UserDefineSelvero whose data holds res, interval and a channel selection.
 * TimingcaptureItem keeps that selection in two linked forms: a channels number whose bits 0 to 8
 * stand for CH1 to CH9, and a list of nine check items for binding. Setting channels rebuilds the
 * list; reading channels recomputes the number from the list.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Xml.Serialization;
using System;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("UserDefineSelvero")]
    public class DPTimingcapture : RootItem
    {
        private TimingcaptureItem _data;

        /// <summary>
        /// Auto-properties that raise no notification, so changing act or type leaves Changed
        /// untouched; unset values are written as 0 and 300.
        /// </summary>
        public string act { get; set; } = "0";
        public string type { get; set; } = "300";

        public TimingcaptureItem data
        {
            get { return _data; }
            set { _data = value;OnPropertyChanged("data"); }
        }

        /// <summary>
        /// No XmlRootName override, so it returns the empty string even though the XmlRoot
        /// attribute is UserDefineSelvero.
        /// </summary>
        public override ConfigCatalog Catalog
        {
            get { return ConfigCatalog.UserDefineSelvero; }
        }
    }
    public class TimingcaptureItem : BindableBase
    {
        private string _res;
        public string res
        {
            get { return _res; }
            set { _res = value;OnPropertyChanged("res"); }
        }

        private int _interval;
        public int interval
        {
            get { return _interval; }
            set { _interval = value; OnPropertyChanged("interval"); }
        }

        private string _previewChn;
        private ObservableCollection<MultiCbxBaseData> _previewChnItem;

        public string channels
        {
            get 
            {
                if (_previewChnItem == null)
                {
                    return "0";
                }

                // Reads each item's IsCheck as 1 or 0 in list order, then reverses so CH1 becomes
                // the lowest bit: with CH1 and CH3 checked, the digits 101000000 reverse to
                // 000000101, which parses as 5.
                var tmpBin= from d in _previewChnItem
                            select Convert.ToInt32(d.IsCheck).ToString();
                tmpBin = tmpBin.Reverse();
                int tmpInt = Convert.ToInt32(String.Join("",tmpBin.ToList().Select(d=>d)), 2);

                return tmpInt.ToString(); 
            }
            set 
            { 
                _previewChn = value !=null ? value : "0";
                _previewChnItem = new ObservableCollection<MultiCbxBaseData>();
                int intTmp = 0;
                int.TryParse(_previewChn, out intTmp);
                // A failed parse leaves 0. The binary form is padded to nine digits and reversed
                // so index i is bit i: 5 gives 000000101, reversed 101000000, checking CH1 and
                // CH3. Only the low nine bits are read.
                var tmpBin = String.Join("",Convert.ToString(intTmp, 2).PadLeft(9, '0').Reverse());                

                for (var i = 0; i < 9; i++)
                {
                    _previewChnItem.Add(new MultiCbxBaseData
                    {
                        ID = i,
                        IsCheck = Convert.ToBoolean((int)(tmpBin[i] - '0')),
                        ViewName = string.Format("CH{0}", i + 1)
                    });
                }
                // Notifies both channels and previewChnItem so their bindings refresh.
                OnPropertyChanged("channels");
                OnPropertyChanged("previewChnItem");
            }
        }

        [JsonIgnore]
        public ObservableCollection<MultiCbxBaseData> previewChnItem
        {
            get
            {
                // Builds nine unchecked items on first read, which matches a channels value of 0.
                if (_previewChnItem == null)
                {
                    _previewChnItem = new ObservableCollection<MultiCbxBaseData>();
                    for (var i = 0; i < 9; i++)
                    {
                        _previewChnItem.Add(new MultiCbxBaseData
                        {
                            ID = i,
                            IsCheck = false,
                            ViewName = string.Format("CH{0}", i + 1)
                        });
                    }
                }

                return _previewChnItem;
            }
            set { _previewChnItem = value;OnPropertyChanged("previewChnItem"); }
        }
    }
}
