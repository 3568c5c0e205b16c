using Prism.Mvvm;
using WELTEVIA.Model;

namespace WELTEVIA.Live.ViewModels
{
    /// <summary>
    /// One row of the GPS monitoring list: the checked vehicle and its device. The row shows the
    /// device's GPS data through bindings, so a new fix of the device updates the row in place.
    /// </summary>
    public class GPSMonitorUIItem : BindableBase
    {
        Device _device;
        Vehicle _vehicle;

        /// <summary>
        /// 车载设备
        /// </summary>
        public Device Device
        {
            get { return _device; }
            set
            {
                _device = value;
                this.OnPropertyChanged("Device");
            }
        }

        /// <summary>
        /// 车辆
        /// </summary>
        public Vehicle Vehicle
        {
            get { return _vehicle; }
            set
            {
                _vehicle = value;
                this.OnPropertyChanged("Vehicle");
            }
        }
    }
}
