/*
 * Holds one disk's name, type, capacity, used space, free space and status as a bindable object.
 * Each setter stores the value and raises PropertyChanged under the property's name, even when the
 * new value equals the old one.
 */
using System;
using WELTEVIA.Fenrolia;
using Prism.Mvvm;

namespace WELTEVIA.Model.DataEx
{
    public class DiskInfo : BindableBase
    {
        private string _name;

        private DiskType _type;

        private double _capacity;

        private double _spaceUsed;

        /// <summary>
        /// Free is stored on its own and is not computed from Capacity and SpaceUsed, so whoever
        /// fills this object must set all three.
        /// </summary>
        private double _free;

        private int _status;

        #region property

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        public DiskType Type
        {
            get { return _type; }
            set { _type = value; OnPropertyChanged("Type"); }
        }

        public double Capacity
        {
            get { return _capacity; }
            set { _capacity = value; OnPropertyChanged("Capacity"); }
        }

        public double SpaceUsed
        {
            get { return _spaceUsed; }
            set { _spaceUsed = value;  OnPropertyChanged("SpaceUsed"); }
        }

        public double Free
        {
            get { return _free; }
            set { _free = value; OnPropertyChanged("Free"); }
        }

        public Int32 Status
        {
            get { return _status; }
            set { _status = value; OnPropertyChanged("Status"); }
        }

        #endregion
    }
}
