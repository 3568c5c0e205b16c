/*
 * Models per-disk storage partition settings as six fixed slots, disk0 to disk5, each holding a
 * lock flag and a partition size as text. Both classes derive directly from BindableBase and
 * expose no Catalog or root element name. Replacing a slot raises PropertyChanged on the
 * container, while edits inside a slot raise it only on that item.
 */
using WELTEVIA.Model.DevParam;

namespace WELTEVIA.Model.DevParam
{
    public class DPItemStoreSTDPart:Prism.Mvvm.BindableBase
    {
        private DPItemStoreSTDPartItem _disk0;
        private DPItemStoreSTDPartItem _disk1;
        private DPItemStoreSTDPartItem _disk2;
        private DPItemStoreSTDPartItem _disk3;
        private DPItemStoreSTDPartItem _disk4;
        /// <summary>
        /// There is no slot past disk5, so a seventh disk needs a new field and property.
        /// </summary>
        private DPItemStoreSTDPartItem _disk5;
        /// <summary>
        /// disk0
        /// </summary>
        public DPItemStoreSTDPartItem disk0
        {
            get { return _disk0; }
            // A slot may be null. XmlSerializer leaves out null elements, so an unset disk has no
            // element.
            set { _disk0 = value;OnPropertyChanged("disk0"); }
        }
        /// <summary>
        /// disk1
        /// </summary>
        public DPItemStoreSTDPartItem disk1
        {
            get { return _disk1; }
            set { _disk1 = value; OnPropertyChanged("disk1"); }
        }
        /// <summary>
        /// disk2
        /// </summary>
        public DPItemStoreSTDPartItem disk2
        {
            get { return _disk2; }
            set { _disk2 = value; OnPropertyChanged("disk2"); }
        }
        /// <summary>
        /// disk3
        /// </summary>
        public DPItemStoreSTDPartItem disk3
        {
            get { return _disk3; }
            set { _disk3 = value; OnPropertyChanged("disk3"); }
        }
        /// <summary>
        /// disk4
        /// </summary>
        public DPItemStoreSTDPartItem disk4
        {
            get { return _disk4; }
            set { _disk4 = value; OnPropertyChanged("disk4"); }
        }
        /// <summary>
        /// disk5
        /// </summary>
        public DPItemStoreSTDPartItem disk5
        {
            get { return _disk5; }
            set { _disk5 = value; OnPropertyChanged("disk5"); }
        }
    }
    public class DPItemStoreSTDPartItem : Prism.Mvvm.BindableBase
    {
        private string _almRecLockEn;
        private string _stdPartSize;
        /// <summary>
        /// almRecLockEn
        /// </summary>
        public string almRecLockEn
        {
            get { return _almRecLockEn; }
            set { _almRecLockEn = value;OnPropertyChanged("almRecLockEn"); }
        }
        /// <summary>
        /// stdPartSize
        /// </summary>
        public string stdPartSize
        {
            get { return _stdPartSize; }
            // Size is stored as the given text, with no unit or range applied here.
            set { _stdPartSize = value;OnPropertyChanged("stdPartSize"); }
        }
    }
}
