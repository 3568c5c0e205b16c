/*
 * Picture settings for one display channel: seven strings written under their property names
 * exactly as spelled, Brior, Coght and Colntrast included. It derives from BindableBase, so
 * changes notify bindings but don't set the parent DPItemDisplay's Changed flag.
 */
using Prism.Mvvm;
using Newtonsoft.Json;
using System.Xml.Serialization;


namespace WELTEVIA.Model.DevParam
{
    public class DPItemDisplayItem : BindableBase
    {
        private string _brior;
        private string _Coght;
        private string _Colntrast;
        private string _Saturation;
        private string _DisPos;
        private string _Preview;
        private string _ChnName;

        /// <summary>
        /// The property name is the wire name, so renaming Brior or any sibling changes the XML
        /// element and JSON key.
        /// </summary>
        public string Brior
        {
            get { return _brior; }
            set { _brior = value; OnPropertyChanged("Brior"); }
        }

        public string Coght
        {
            get { return _Coght; }
            set { _Coght = value; OnPropertyChanged("Coght"); }
        }

        public string Colntrast
        {
            get { return _Colntrast; }
            set { _Colntrast = value; OnPropertyChanged("Colntrast"); }
        }

        public string Saturation
        {
            get { return _Saturation; }
            set { _Saturation = value; OnPropertyChanged("Saturation"); }
        }

        public string DisPos
        {
            get { return _DisPos; }
            set { _DisPos = value; OnPropertyChanged("DisPos"); }
        }

        public string Preview
        {
            get { return _Preview; }
            set { _Preview = value; OnPropertyChanged("Preview"); }
        }

        /// <summary>
        /// ChnName is stored as given; no length or character rule is applied.
        /// </summary>
        public string ChnName
        {
            get { return _ChnName; }
            set { _ChnName = value; OnPropertyChanged("ChnName"); } 
        }
    }
}
