/*
 * Shows a platform alarm message that arrives through Prism navigation. PlatformMessageViewModel
 * stores the "Message" navigation parameter, and MEF injects that view model into the control's
 * private ViewModel property. The setter copies the creation time into the UI, picks the title and
 * hidden panel by alarm type, and makes the inner payload the DataContext for XAML bindings.
 */
namespace WELTEVIA.Controls.Bussiness
{
    using Prism.Mvvm;
    using Prism.Regions;
    using System.ComponentModel.Composition;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Navigation;
    using WELTEVIA.Infrastructure;
    using WELTEVIA.Infrastructure.LocalParam;
    using WELTEVIA.Infrastructure.Services;
    using WELTEVIA.Model;
    using VSBase;
    using VSBase.Log;

    /// <summary>
    /// UCPlatformMessage.xaml 的交互逻辑
    /// </summary>
    [Export("UCPlatformMessage")]
    public partial class UCPlatformMessage : UserControl
    {
        public UCPlatformMessage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The setter dereferences value.Message.payload, so the injected view model must already
        /// hold a message. After it runs, DataContext is the nested payload object, not the view
        /// model.
        /// </summary>
        [Import]
        private PlatformMessageViewModel ViewModel
        {
            get
            {
                return this.DataContext as PlatformMessageViewModel;
            }
            set
            {
                this.DataContext = value.Message.payload.payload;

                createTime.Text = value.Message.payload.createTime.ToString();
                // The two alarm-type checks are independent. Each one sets the title and hides one
                // panel; any other type leaves the title and both panels as they are.
                if(value.Message.payload.alarmType == 10001)
                {
                    // 磁盘空间不足警告
                    title.Text = "".GetLangText("strNOFREEDISK");
                    flow.Visibility = Visibility.Hidden;
                }

                if (value.Message.payload.alarmType == 11001)
                {
                    // 设备流量异常
                    title.Text = "".GetLangText("strEQUIPMENTFLOWEXCEEDSTHESTANDARD");
                    spece.Visibility = Visibility.Hidden;
                }
            }
        }


    }

    /// <summary>
    /// Prism navigation target that stores the incoming message for the control and raises change
    /// notification when it is replaced.
    /// </summary>
    public class PlatformMessageViewModel : BindableBase, INavigationAware
    {
        private WSDevicePlatformMessage _message;
        public WSDevicePlatformMessage Message
        {
            get
            {
                return _message;
            }

            set
            {
                _message = value;
                // Notifies on every assignment, even when the same message or null is set again.
                OnPropertyChanged("Message");
            }
        }


        /// <summary>
        /// Returning true makes Prism reuse this existing instance for any navigation request to
        /// it.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {

            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // The as-cast yields null when the parameter is missing or of another type, and that
            // null is stored as the message.
            WSDevicePlatformMessage msg = navigationContext.Parameters["Message"] as WSDevicePlatformMessage;
            this.Message = msg;
        }
    }
}
