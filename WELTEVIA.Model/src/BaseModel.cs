/*
 * Common base for the model entities: each instance gets a new GUID string as its ID when
 * constructed, plus a name and a description, and every subclass must report its ModelTypes value
 * through ModelType.
 */
using Prism.Mvvm;
using System;
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Model
{
    public abstract class BaseModel : BindableBase
    {
        private string _id;
        private string _name;
        private string _description;

        /// <summary>
        /// The generated ID can still be replaced through the ID setter, which then notifies like
        /// Name.
        /// </summary>
        public BaseModel()
        {
            _id = Guid.NewGuid().ToString();
        }

        public string ID
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
                this.OnPropertyChanged("ID");
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
                this.OnPropertyChanged("Name");
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }

            // Setting Description raises no PropertyChanged, so a bound view shows the new value
            // only when it reads again.
            set
            {
                _description = value;
            }
        }

        public abstract ModelTypes ModelType { get; }
    }
}
