/*
 * Server login entry for binding: address, port, name and a platform index, exposed through
 * IDataErrorInfo so bindings can query each property. The indexer runs the DataAnnotations
 * Validator on one property at a time and joins any messages, one per line. Error always returns
 * an empty string, so no object-level error is reported. PlateformType is not stored but recast
 * from the index on each read.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Infrastructure.LocalParam
{
    public class LogInServer : GUIDObj, IDataErrorInfo
    {
        private string _address;
        public string Address
        {
            get { return _address; }
            set { _address = value; OnPropertyChanged("Address"); }
        }

        private int _port;
        public int Port
        {
            get
            {
                return _port;
            }
            set
            {
                _port = value;
                OnPropertyChanged("Port");
            }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }
        /// <summary>
        /// Starts at 1, so PlateformType reads as DeviceBrands value 1 until another index is set.
        /// </summary>
        private int _plateformIndex = 1;
        public DeviceBrands PlateformType
        {
            get { return (DeviceBrands)_plateformIndex; }
        }
        public string Error
        {
            get { return ""; }
        }
        public int PlateformIndex
        {
            get
            {
                return _plateformIndex;
            }
            set
            {
                // A value of -1 is dropped without notification, keeping the previous index and
                // PlateformType.
                if (value == -1)
                    return;
                _plateformIndex = value;
                OnPropertyChanged("PlateformIndex");
            }
        }
        public string this[string columnName]
        {
            get
            {
                ValidationContext context = new ValidationContext(this, null, null)
                {
                    MemberName = columnName
                };
                var results = new System.Collections.Generic.List<ValidationResult>();
                // columnName must name a public property of this runtime type; otherwise
                // GetProperty yields null and GetValue throws.
                Validator.TryValidateProperty(this.GetType().GetProperty(columnName).GetValue(this, null), context, results);
                if (results.Count > 0)
                {
                    return string.Join(System.Environment.NewLine, results.Select(r => r.ErrorMessage).ToArray());
                }
                return string.Empty;
            }
        }
    }
}
