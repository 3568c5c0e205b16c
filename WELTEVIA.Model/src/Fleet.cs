/*
 * Fleet entity with contact details and an owning Company; each setter raises PropertyChanged
 * under its own name so bound views refresh. ParentID is a plain string, not a reference, so the
 * parent has to be found by its ID.
 */
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Model
{
    /// <summary>
    /// 车队
    /// </summary>
    public class Fleet : BaseModel
    {
        private string _parentID;
        private string _inCharge;
        private string _tel;
        private string _email;
        private string _address;
        private Company _company;

        public override ModelTypes ModelType { get {return ModelTypes.Fleet; } }

        public string ParentID
        {
            get
            {
                return _parentID;
            }

            set
            {
                _parentID = value;
                this.OnPropertyChanged("ParentID");
            }
        }

        public string InCharge
        {
            get
            {
                return _inCharge;
            }

            set
            {
                _inCharge = value;
                this.OnPropertyChanged("InCharge");
            }
        }

        public string Tel
        {
            get
            {
                return _tel;
            }

            set
            {
                _tel = value;
                this.OnPropertyChanged("Tel");
            }
        }

        public string EMail
        {
            get
            {
                return _email;
            }

            set
            {
                _email = value;
                this.OnPropertyChanged("EMail");
            }
        }

        public string Address
        {
            get
            {
                return _address;
            }

            set
            {
                _address = value;
                this.OnPropertyChanged("Address");
            }
        }

        /// <summary>
        /// Company is held by reference, unlike ParentID, so a Fleet shares the Company object it
        /// is given; changes to that Company's own properties notify on the Company, not on the
        /// Fleet.
        /// </summary>
        public Company Company
        {
            get
            {
                return _company;
            }

            set
            {
                _company = value;
                this.OnPropertyChanged("Company");
            }
        }
    }
}
