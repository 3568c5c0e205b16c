using Prism.Mvvm;

namespace WELTEVIA.Model
{
    /// <summary>
    /// What a device reports about itself in its working status: the language its screen shows
    /// and whether it is activated (a device reporting no channels is not).
    /// </summary>
    public partial class Device
    {
        public DeviceCulture Culture { get; set; } = new DeviceCulture();

        public DeviceActivationState ActivationState { get; set; } = new DeviceActivationState();
    }

    /// <summary>
    /// The language a device's screen shows, as the device numbers it.
    /// </summary>
    public class DeviceCulture : BindableBase
    {
        private int _language;

        public int Language
        {
            get { return _language; }
            set { SetProperty(ref _language, value); }
        }

        public void SetLanguage(int language)
        {
            Language = language;
        }
    }

    /// <summary>
    /// Whether a device is activated.
    /// </summary>
    public class DeviceActivationState : BindableBase
    {
        private ActivationStatus _state;

        public ActivationStatus State
        {
            get { return _state; }
            set { SetProperty(ref _state, value); }
        }
    }

    public enum ActivationStatus
    {
        NotActivated,
        Activated
    }
}
