/*
 * Bindable contact record, reported as ModelType Person through BaseModel. It holds phone numbers,
 * e-mail, MSN, address, ID card number, birthday, sex and a qualification certificate code. User
 * derives from it and overrides ModelType. Nothing here validates formats; any string, including
 * null, is stored as given.
 */
using System;
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Model
{
    public class Person : BaseModel
    {
        /// <summary>
        /// All string fields start as null until assigned.
        /// </summary>
        private string _tel;
        private string _email;
        private string _msn;
        private string _phone;
        private string _address;
        private string _IDCard;
        /// <summary>
        /// Birthday stays at DateTime.MinValue until set, and no range is checked.
        /// </summary>
        private DateTime _birthday;
        private Sexes _sex;
        private string _qualificationCertificateCode;

        public string Tel
        {
            get { return _tel; }
            set
            {
                _tel = value;
                OnPropertyChanged("Tel");
            }
        }

        public string EMail
        {
            get { return _email; }
            set
            {
                _email = value;
                OnPropertyChanged("EMail");
            }
        }

        public string MSN
        {
            get { return _msn; }
            set
            {
                _msn = value;
                OnPropertyChanged("MSN");
            }
        }

        public string Phone
        {
            get { return _phone; }
            set
            {
                _phone = value;
                OnPropertyChanged("Phone");
            }
        }

        public string Address
        {
            get { return _address; }
            set
            {
                _address = value;
                OnPropertyChanged("Address");
            }
        }

        public string IDCard
        {
            get { return _IDCard; }
            set
            {
                _IDCard = value;
                OnPropertyChanged("IDCard");
            }
        }

        public DateTime Birthday
        {
            get { return _birthday; }
            set
            {
                _birthday = value;
                OnPropertyChanged("Birthday");
            }
        }

        public Sexes Sex
        {
            get { return _sex; }
            // Sex is set without a change notification, unlike most members here, so bound views
            // are not told when it changes.
            set { _sex = value; }
        }
        public override ModelTypes ModelType => ModelTypes.Person;
        /// <summary>
        /// QualificationCertificateCode also raises no change notification.
        /// </summary>
        public string QualificationCertificateCode { get => _qualificationCertificateCode; set => _qualificationCertificateCode = value; }

    }
}
