/*
 * Provides a form for handling alarm events: UCHandleAlarm imports UCHandleAlarmViewModel as its
 * DataContext. On navigation, the view model reads an event list from the parameters and resets
 * the input fields. When exactly one event arrives, it shows that event's vehicle, event name and
 * time, and it resolves the address asynchronously. The handle command then sends that event, the
 * trimmed content and the false-alarm value to the alarm service, and it closes the view only on
 * success. When several events arrive, no single event is kept, so handling reports failure.
 */
using Prism.Commands;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows.Input;
using WELTEVIA.Controls;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Model;
using VSBase;
using VSBase.Log;

namespace WELTEVIA.Alarm.Views
{
    /// <summary>
    /// UCHandleAlarm.xaml 的交互逻辑
    /// </summary>
    [Export("UCHandleAlarm")]
    public partial class UCHandleAlarm : UserControl
    {
        public UCHandleAlarm()
        {
            InitializeComponent();
        }
        [Import]
        UCHandleAlarmViewModel ViewModel { get => DataContext as UCHandleAlarmViewModel; set => DataContext = value; }
    }

    [Export]
    public class UCHandleAlarmViewModel : ViewBindableBase
    {
        /// <summary>
        /// The one event being handled; it is set only when navigation passes exactly one event.
        /// </summary>
        EventInfo _eventInfo;
        [Import]
        IAlarmService _alarmService;
        string _handleContent;
        int _falseAlarm;
        List<EventInfo> _eventInfos = new List<EventInfo>();
        public UCHandleAlarmViewModel()
        {
            HandleCommand = new DelegateCommand(OnHandle);
        }
        public ICommand HandleCommand { get; private set; }

        void OnHandle()
        {
            try
            {
                // Blank or whitespace-only content stops here, before any service call.
                if (string.IsNullOrWhiteSpace(HandleContent))
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgContentIsEmpty"));
                    return;
                }
                if (_eventInfo != null && _alarmService != null)
                {
                    // FalseAlarm is sent as its integer text, so 0 becomes "0"; a false return
                    // from the service is reported as a missing record.
                    if (_alarmService.HandleAlarm(_eventInfo, HandleContent.Trim(), FalseAlarm.ToString()))
                    {
                        MessageTip.ShowTipCenter(this.GetLangText("msgOperationSuccess"));
                        // The view closes only after success, so after a failure the user can edit
                        // the content and retry.
                        this.CloseView();
                    }
                    else
                    {
                        MessageTip.ShowTipCenter(this.GetLangText("strRecordDoesNotExist"));
                    }
                }
                else
                {
                    // This branch runs when no single event was selected or the alarm service
                    // import was not satisfied.
                    MessageTip.ShowTipCenter(this.GetLangText("msgOperationFaild"));
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and reported as a failed operation, so they do not escape
                // the command.
                Logger.Exp(ex);
                MessageTip.ShowTipCenter(this.GetLangText("msgOperationFaild"));
            }
        }

        public string HandleContent
        {
            get => _handleContent;
            set
            {
                _handleContent = value;
                OnPropertyChanged("HandleContent");
            }
        }

        public int FalseAlarm
        {
            get => _falseAlarm;
            set
            {
                _falseAlarm = value;
                OnPropertyChanged("FalseAlarm");
            }
        }
        string _vehicleName;
        string _eventName;
        string _eventTime;
        string _address;
        public string VehicleName
        {
            get => _vehicleName;
            set
            {
                _vehicleName = value;
                OnPropertyChanged("VehicleName");
            }
        }
        public string EventName
        {
            get => _eventName;
            set
            {
                _eventName = value;
                OnPropertyChanged("EventName");
            }
        }
        public string EventTime
        {
            get => _eventTime;
            set
            {
                _eventTime = value;
                OnPropertyChanged("EventTime");
            }
        }
        public string Address
        {
            get => _address;
            set
            {
                _address = value;
                OnPropertyChanged("Address");
            }
        }
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            try
            {
                var infos = navigationContext.Parameters["eventInfos"] as List<EventInfo>;
                var device = navigationContext.Parameters["device"];
                if (navigationContext.Parameters["eventType"] != null)
                {
                    var eventType = (EventType)navigationContext.Parameters["eventType"];
                }
                // The input fields are reset before the empty-list check, so even an empty list
                // clears the previous content and flag.
                FalseAlarm = 0;
                HandleContent = "";
                if (infos == null || infos.Count == 0)
                {
                    return;
                }
                _eventInfos = infos;
                // Clearing this keeps a multi-event navigation from handling the event left over
                // from the previous navigation.
                _eventInfo = null;
                if (infos.Count == 1)
                {
                    _eventInfo = infos[0];
                    VehicleName = _eventInfo.Device.Vehicle.Name + "(" + _eventInfo.Device.DeviceNo + ")";
                    EventName = Localization.GetEventTypeString(_eventInfo.EventType, _eventInfo.Device);
                    EventTime = _eventInfo.EventTime.ToString();
                    // The event is passed as user data and compared in the callback, so a late
                    // address for an earlier event cannot overwrite the current one; the update is
                    // marshalled to the UI dispatcher.
                    Runtime.Map.ReverseGeocodingAsync(new GISCore.LatLng
                    {
                        CoordinateType = GISCore.CoordinateTypes.Baidu,
                        Lat = _eventInfo.GPS.LatLng.Lat,
                        Lng = _eventInfo.GPS.LatLng.Lng
                    }, (addr, ud) =>
                    {
                        if (ud == _eventInfo)
                            AppDispatcher.Invoke(() => { Address = addr; });
                    },
                    _eventInfo);
                }
                
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
    }
}
