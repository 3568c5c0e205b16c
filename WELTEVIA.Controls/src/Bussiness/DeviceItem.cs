/*
 * Wraps one device as a bindable display node with a name, an icon and a status brush. Assigning
 * Device raises its change and then re-derives NodeBrush from the device state and NodeIcon from
 * Icons.GetVectorIcon, so colour and icon follow the device. GetBrushOfModel applies the same
 * state colouring to a vehicle or camera model by going through the device behind it.
 */
namespace WELTEVIA.Controls.Bussiness
{
    using Infrastructure;
    using Model;
    using Prism.Mvvm;
    using System.Windows.Media;

    /// <summary>
    /// 定义设备类型
    /// </summary>
    public class DeviceItem : BindableBase
    {
        /// <summary>
        /// Each item creates its own four status brushes: blue for normal or unknown, grey for
        /// offline, red for alarm and green for online.
        /// </summary>
        SolidColorBrush normal = new SolidColorBrush(Color.FromRgb(35, 175, 255));
        SolidColorBrush offline = new SolidColorBrush(Color.FromRgb(175, 181, 188));
        SolidColorBrush alarm = new SolidColorBrush(Colors.Red);
        SolidColorBrush online = new SolidColorBrush(Color.FromRgb(28, 205, 65));

        string _text;
        /// <summary>
        /// 节点名称
        /// </summary>
        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                OnPropertyChanged("Text");
            }
        }

        VisualBrush _nodeIcon;
        /// <summary>
        /// 节点图标
        /// </summary>
        public VisualBrush NodeIcon
        {
            get { return _nodeIcon; }
            set
            {
                _nodeIcon = value;
                OnPropertyChanged("NodeIcon");
            }
        }

        Brush _nodeBrush;
        /// <summary>
        /// 节点图标样式
        /// </summary>
        public Brush NodeBrush
        {
            get { return _nodeBrush; }
            set
            {
                _nodeBrush = value;
                OnPropertyChanged("NodeBrush");
            }
        }


        Device _device;
        /// <summary>
        /// 所关联的设备
        /// </summary>
        public Device Device
        {
            get { return _device; }
            set
            {
                _device = value;
                OnPropertyChanged("Device");
                // NodeBrush and NodeIcon are recomputed only here, after the Device notification,
                // so a later change to dev.State is not reflected until Device is assigned again;
                // a null device gives the offline grey brush.
                NodeBrush = GetBrushByDevice(value);
                NodeIcon = Icons.GetVectorIcon(value);
            }
        }

        /// <summary>
        /// Model to brush: null gives silver; a Vehicle with a device is coloured by that device's
        /// state, and one without a device is orange-red; a camera is coloured by its DVR's state
        /// when it has one; every other case, including a vehicle-typed model that is not a
        /// Vehicle, falls back to the normal blue.
        /// </summary>
        Brush GetBrushOfModel(BaseModel model)
        {
            if (model == null) return Brushes.Silver;

            if (model.ModelType == WELTEVIA.Fenrolia.ModelTypes.Vehicle)
            {
                Vehicle vehicle = model as Vehicle;
                if (vehicle != null)
                {
                    if (vehicle.Device != null)
                    {
                        return GetBrushByDevice(vehicle.Device);
                    }
                    else
                    {
                        return Brushes.OrangeRed;
                    }
                }
            } else if (model.ModelType == WELTEVIA.Fenrolia.ModelTypes.Camera)
            {
                VideoChannel chl = model as VideoChannel;
                if (chl.DVR != null)
                {
                    return GetBrushByDevice(chl.DVR);
                }
            }
            
            return normal;
        }

        /// <summary>
        /// State to brush: Online is green, Offline and a null device are grey, Alarm is red, and
        /// Unknown or any state not listed is the normal blue.
        /// </summary>
        Brush GetBrushByDevice(Device dev)
        {
            if (dev == null) return offline;

            switch (dev.State)
            {
                case WELTEVIA.Fenrolia.DeviceStates.Unknown:
                    return normal;
                case WELTEVIA.Fenrolia.DeviceStates.Online:
                    return online;
                case WELTEVIA.Fenrolia.DeviceStates.Offline:
                    return offline;
                case WELTEVIA.Fenrolia.DeviceStates.Alarm:
                    return alarm;
            }
            return normal;
        }

    }
}
