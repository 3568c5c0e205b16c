/*
 * Two bindable holders of video encoding settings, DPItemEncodeVideoItemCHAttr and
 * DPItemEncodeVideoItemCHVencAttr, that keep every value as a string. Each setter stores the text
 * and raises PropertyChanged under the property's own name, so no conversion, range check or
 * default happens here. A field stays null until a serializer or caller sets it. With no renaming
 * attributes, the XML element and JSON key names equal the property names.
 */
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Mvvm;
using System.Xml.Serialization;

namespace WELTEVIA.Model.DevParam
{
    /// <summary>
    /// Nothing here checks that x, y, width or height hold numbers; "12abc" is stored and announced
    /// exactly like "12".
    /// </summary>
    public class DPItemEncodeVideoItemCHAttr : BindableBase
    {
        private string _x;

        public string x
        {
            get { return _x; }
            // The notice string must match the property name exactly, because BindableBase passes
            // it on as the PropertyChanged name and bindings compare it with their path; a
            // misspelling leaves bound views stale.
            set { _x = value; OnPropertyChanged("x"); }
        }

        private string _y;

        public string y
        {
            get { return _y; }
            set { _y = value; OnPropertyChanged("y"); }
        }

        private string _width;

        public string width
        {
            get { return _width; }
            set { _width = value; OnPropertyChanged("width"); }
        }

        private string _height;

        public string height
        {
            get { return _height; }
            set { _height = value; OnPropertyChanged("height"); }
        }

        private string _encapsel;

        public string encapsel
        {
            get { return _encapsel; }
            set { _encapsel = value; OnPropertyChanged("encapsel"); }
        }

        private string _downscale;

        public string downscale
        {
            get { return _downscale; }
            set { _downscale = value; OnPropertyChanged("downscale"); }
        }

        private string _chroma;

        public string chroma
        {
            get { return _chroma; }
            set { _chroma = value; OnPropertyChanged("chroma"); }
        }

        private string _pixelfmt;

        public string pixelfmt
        {
            get { return _pixelfmt; }
            set { _pixelfmt = value; OnPropertyChanged("pixelfmt"); }
        }
    }

    /// <summary>
    /// Twelve string settings that follow the same store-and-notify pattern. Lowercase and
    /// underscore names such as pic_size and max_delay are used verbatim as XML element and JSON
    /// key names, so renaming a property changes the serialized form.
    /// </summary>
    public class DPItemEncodeVideoItemCHVencAttr : BindableBase
    {
        private string _status;

        public string status
        {
            get { return _status; }
            set { _status = value; OnPropertyChanged("status"); }
        }

        private string _pic_size;

        public string pic_size
        {
            get { return _pic_size; }
            set { _pic_size = value; OnPropertyChanged("pic_size"); }
        }

        /// <summary>
        /// sfrmrate and dfrmrate are independent strings; nothing here relates one to the other or
        /// checks either.
        /// </summary>
        private string _sfrmrate;

        public string sfrmrate
        {
            get { return _sfrmrate; }
            set { _sfrmrate = value; OnPropertyChanged("sfrmrate"); }
        }

        private string _dfrmrate;

        public string dfrmrate
        {
            get { return _dfrmrate; }
            set { _dfrmrate = value; OnPropertyChanged("dfrmrate"); }
        }

        private string _vifield;

        public string vifield
        {
            get { return _vifield; }
            set { _vifield = value; OnPropertyChanged("vifield"); }
        }

        private string _field;

        public string field
        {
            get { return _field; }
            set { _field = value; OnPropertyChanged("field"); }
        }

        private string _bcbr;

        public string bcbr
        {
            get { return _bcbr; }
            set { _bcbr = value; OnPropertyChanged("bcbr"); }
        }

        private string _bitrate;

        public string bitrate
        {
            get { return _bitrate; }
            set { _bitrate = value; OnPropertyChanged("bitrate"); }
        }

        private string _pic_level;

        public string pic_level
        {
            get { return _pic_level; }
            set { _pic_level = value; OnPropertyChanged("pic_level"); }
        }

        private string _gop;

        public string gop
        {
            get { return _gop; }
            set { _gop = value; OnPropertyChanged("gop"); }
        }

        private string _max_delay;

        public string max_delay
        {
            get { return _max_delay; }
            set { _max_delay = value; OnPropertyChanged("max_delay"); }
        }

        private string _buf_size;

        public string buf_size
        {
            get { return _buf_size; }
            set { _buf_size = value; OnPropertyChanged("buf_size"); }
        }
    }
}
