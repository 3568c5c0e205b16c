/*
 * Video part of the encode section as a nested tree: four device entries dev0 to dev3, each with a
 * pub block and four channels chn0 to chn3, and each channel with a status, a chn_attr and main
 * and minor venc attributes. These classes derive from BindableBase rather than ConfigItem, so
 * edits anywhere in the tree notify bindings without marking DPItemEncode Changed. No
 * serialization attributes appear, so the property names, underscores included, are the element
 * and JSON names.
 */
using Prism.Mvvm;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace WELTEVIA.Model.DevParam
{
    public class DPItemEncodeVideo : BindableBase
    {
        
        private DPItemEncodeVideoItem _dev0;

        /// <summary>
        /// Slots are independent and may stay null; a null dev is omitted from the XML.
        /// </summary>
        public DPItemEncodeVideoItem dev0
        {
            get { return _dev0; }
            set { _dev0 = value; OnPropertyChanged("dev0"); }
        }

        private DPItemEncodeVideoItem _dev1;

        public DPItemEncodeVideoItem dev1
        {
            get { return _dev1; }
            set { _dev1 = value; OnPropertyChanged("dev1"); }
        }

        private DPItemEncodeVideoItem _dev2;

        public DPItemEncodeVideoItem dev2
        {
            get { return _dev2; }
            set { _dev2 = value; OnPropertyChanged("dev2"); }
        }

        private DPItemEncodeVideoItem _dev3;

        public DPItemEncodeVideoItem dev3
        {
            get { return _dev3; }
            set { _dev3 = value; OnPropertyChanged("dev3"); }
        }
    }

    /// <summary>
    /// One device entry: the shared pub settings followed by its four channels.
    /// </summary>
    public class DPItemEncodeVideoItem : BindableBase
    {
        
        private DPItemEncodeVideoItemPub _pub;

        public DPItemEncodeVideoItemPub pub
        {
            get { return _pub; }
            set { _pub = value; OnPropertyChanged("pub"); }
        }

        private DPItemEncodeVideoItemCH _ch0;

        /// <summary>
        /// The field is _ch0, but the property and its notification use chn0, which is also the
        /// wire name.
        /// </summary>
        public DPItemEncodeVideoItemCH chn0
        {
            get { return _ch0; }
            set { _ch0 = value; OnPropertyChanged("chn0"); }
        }

        private DPItemEncodeVideoItemCH _ch1;

        public DPItemEncodeVideoItemCH chn1
        {
            get { return _ch1; }
            set { _ch1 = value; OnPropertyChanged("chn1"); }
        }

        private DPItemEncodeVideoItemCH _ch2;

        public DPItemEncodeVideoItemCH chn2
        {
            get { return _ch2; }
            set { _ch2 = value; OnPropertyChanged("chn2"); }
        }

        private DPItemEncodeVideoItemCH _ch3;


        public DPItemEncodeVideoItemCH chn3
        {
            get { return _ch3; }
            set { _ch3 = value; OnPropertyChanged("chn3"); }
        }
    }
    /// <summary>
    /// input_mode, work_mode and vinorm are kept as strings with no parsing or range check.
    /// </summary>
    public class DPItemEncodeVideoItemPub : BindableBase
    {

        private string _input_mode;

        public string input_mode
        {
            get { return _input_mode; }
            set { _input_mode = value; OnPropertyChanged("input_mode"); }
        }

        private string _work_mode;

        public string work_mode
        {
            get { return _work_mode; }
            set { _work_mode = value; OnPropertyChanged("work_mode"); }
        }

        private string _vinorm;

        public string vinorm
        {
            get { return _vinorm; }
            set { _vinorm = value; OnPropertyChanged("vinorm"); }
        }
    }
    /// <summary>
    /// Per-channel encode settings: the status string sits beside three attribute objects.
    /// </summary>
    public class DPItemEncodeVideoItemCH : BindableBase
    {

        private string _status;

        public string status
        {
            get { return _status; }
            set { _status = value; OnPropertyChanged("status"); }
        }

        private DPItemEncodeVideoItemCHAttr _chnAttr;

        public DPItemEncodeVideoItemCHAttr chn_attr
        {
            get { return _chnAttr; }
            set { _chnAttr = value; OnPropertyChanged("chn_attr"); }
        }

        private DPItemEncodeVideoItemCHVencAttr _vencAttrMain;

        /// <summary>
        /// venc_attr_main and venc_attr_minor share one type, so both carry the same fields.
        /// </summary>
        public DPItemEncodeVideoItemCHVencAttr venc_attr_main
        {
            get { return _vencAttrMain; }
            set { _vencAttrMain = value; OnPropertyChanged("venc_attr_main"); }
        }

        private DPItemEncodeVideoItemCHVencAttr _vencAttrMinor;

        public DPItemEncodeVideoItemCHVencAttr venc_attr_minor
        {
            get { return _vencAttrMinor; }
            set { _vencAttrMinor = value; OnPropertyChanged("venc_attr_minor"); }
        }
    }
}
