/*
 * Shows the details of one alarm event. When Prism navigates here with an EventInfo and a DVR in
 * the parameters, OnNavigatedTo copies device, vehicle, driver, speed and status values into
 * bindable string properties. It then builds the alarm text through SetAbnormal and starts a
 * reverse-geocoding request for the address. UCAlarmLinkage imports the exported instance as its
 * DataContext and later reads EventInfo, DVR, Lat, Lng, Direction and DriverName from it to open
 * video and place a map marker.
 */
using System;
using WELTEVIA.Model;
using static WELTEVIA.Infrastructure.Helper;
using Prism.Mvvm;
using Prism.Regions;
using WELTEVIA.Fenrolia;
using System.ComponentModel.Composition;
using VSBase;
using VSBase.Log;
using WELTEVIA.Infrastructure;
using static VSBase.Helper;

namespace WELTEVIA.Alarm.ViewModels
{
    [Export]
    public class AlarmDetailViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Each property below stores its field, then raises OnPropertyChanged with a hard-coded
        /// name, so renaming a property means changing that string too.
        /// </summary>
        private string _title;
        private string _deviceNo;
        private string _plateNumber;
        private string _ownerPath;
        private string _driverName;
        private string _eventTime;
        private string _speed;
        private string _status;
        private string _recordingStatus;
        private string _location;

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                OnPropertyChanged("Title");
            }
        }
        
        public string DeviceNo
        {
            get => _deviceNo;
            set
            {
                _deviceNo = value;
                OnPropertyChanged("DeviceNo");
            }
        }
        
        public string PlateNumber
        {
            get => _plateNumber;
            set
            {

                _plateNumber = value;
                OnPropertyChanged("PlateNumber");
            }
        }

        public string OwnerPath
        {
            get => _ownerPath;
            set
            {
                _ownerPath = value;
                OnPropertyChanged("OwnerPath");
            }
        }
        
        public string DriverName
        {
            get => _driverName;
            set
            {
                _driverName = value;
                OnPropertyChanged("DriverName");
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

        public string Speed
        {
            get => _speed;
            set
            {
                _speed = value;
                OnPropertyChanged("Speed");
            }
        }

        public string Status
        {
            get => _status;
            set
            {
                _status = value;
                OnPropertyChanged("Status");
            }
        }
        
        public string RecordingStatus
        {
            get => _recordingStatus;
            set
            {
                _recordingStatus = value;
                OnPropertyChanged("RecordingStatus");
            }
        }
        
        public string Location
        {
            get => _location;
            set
            {
                _location = value;
                OnPropertyChanged("Location");
            }
        }

        /// <summary>
        /// Builds the Abnormal text from EventInfo according to its event type. A null EventInfo or
        /// any other type sets Abnormal to an empty string, so every call overwrites the previous
        /// text.
        /// </summary>
        public void SetAbnormal()
        {
            string alr = "";
            if (EventInfo != null && EventInfo.EventType == EventType.H_IOAlarm)
            {
                // A VoltageNum that fails to parse leaves iAlarmNumber at 0, which is still cast
                // and looked up as an H_IOAlarmNumber description.
                int.TryParse(EventInfo.VoltageNum, out int iAlarmNumber);
                alr = Localization.GetLanguageText(GetEnumDesc((H_IOAlarmNumber) iAlarmNumber));
            }
            else if (EventInfo != null && EventInfo.EventType == EventType.H_StorageException)
            {
                // Only the exact string "0" selects the LowPressure text; any other value, null
                // included, selects HighPressure.
                alr = EventInfo.StorageError == "0" ? Localization.GetLanguageText("LowPressure") : Localization.GetLanguageText("HighPressure");
            }
            else if (EventInfo != null && EventInfo.EventType == EventType.VideoLost)
            {
                // The raw VoltageNum text comes first, followed by a localized name when
                // VoltageError parses as an integer. If VoltageError does not parse, only
                // VoltageNum is shown.
                alr += EventInfo.VoltageNum;
                if (Int32.TryParse(EventInfo.VoltageError, out int error))
                {
                    var newEnum = (HStorageErrorEnum) Enum.ToObject(typeof(EventType), error);
                    alr += Localization.GetLanguageText(newEnum.ToString());
                }
            }
            Abnormal = alr; 
        }
        
        private string _abnormal;

        public string Abnormal
        {
            get => _abnormal;
            set
            {
                _abnormal = value;
                OnPropertyChanged("Abnormal");
            }
        }

        /// <summary>
        /// Lat, Lng and Direction come from the device's GPS, while Speed and Location use the
        /// event's GPS. UCAlarmLinkage uses these three values to center the map and place the
        /// marker.
        /// </summary>
        private double _Lat;
        public double Lat
        {
            get => _Lat;
            set
            {
                _Lat = value;
                OnPropertyChanged("Lat");
            }
        }

        private double _Lng;
        public double Lng
        {
            get => _Lng;
            set
            {
                _Lng = value;
                OnPropertyChanged("Lng");
            }
        }

        private int _Direction;
        public int Direction
        {
            get => _Direction;
            set
            {
                _Direction = value;
                OnPropertyChanged("Direction");
            }
        }

        private EventInfo _EventInfo;
        public EventInfo EventInfo
        {
            get => _EventInfo;
            set
            {
                _EventInfo = value;
                OnPropertyChanged("EventInfo");
            }
        }

        /// <summary>
        /// OnNavigatedTo writes the backing field directly, so DVR changes there raise no
        /// notification. UCAlarmLinkage reads it when starting live video and adding the map
        /// marker.
        /// </summary>
        private Device _DVR;
        public Device DVR
        {
            get => _DVR;
            set
            {
                _DVR = value;
                OnPropertyChanged("DVR");
            }
        }

        /// <summary>
        /// If "EventInfo" is missing or of another type, nothing changes. If the event has no
        /// Device, only DVR is updated before returning.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            try
            {
                if (!(navigationContext.Parameters["EventInfo"] is EventInfo eventInfo)) return;
                _DVR = navigationContext.Parameters["DVR"] as Device;
                if (eventInfo == null) return;
                if (eventInfo.Device == null) return;
                var dvrInfo = eventInfo.Device;
                var vehicleInfo = dvrInfo.Vehicle;
                
                EventInfo = eventInfo;

                Lat = dvrInfo.GPS.LatLng.Lat;
                Lng = dvrInfo.GPS.LatLng.Lng;
                Direction = dvrInfo.GPS.Direction;
                
                DeviceNo = dvrInfo.DeviceNo;
                DriverName = vehicleInfo.Driver == null ? "" : vehicleInfo.Driver.Name;
                EventTime = eventInfo.EventTime.ToString();
                PlateNumber = vehicleInfo.PlateNum;
                // Without event GPS, the call converts a speed of 0 with KM as the unit.
                Speed = ConvertSpeedToLocal(eventInfo.GPS?.SpeedUnit ?? SpeedUnit.KM, eventInfo.GPS?.Speed ?? 0, true);
                // For a vehicle named "Bus 7" this gives "Bus 7 (" followed by the localized event
                // type and ")".
                Title = $"{vehicleInfo.Name} ({Localization.GetEventTypeString(eventInfo.EventType)})";
                Status = GetVehicleStatusDesc(vehicleInfo, false);

                var eventvideoInfo = eventInfo;
                // SetAbnormal, called next, reads only EventInfo, so this assignment has to stay
                // ahead of it.
                EventInfo = eventInfo;
                
                //报警信息
                SetAbnormal();

                string prefixDevRecording = "ch";
                // This range test relies on IO1 through IO20 being contiguous in the enum. Those
                // types and H_IOAlarm use the "io" prefix, while every other type uses "ch".
                if ((eventvideoInfo.EventType >= EventType.IO1 && eventvideoInfo.EventType <= EventType.IO20) || eventvideoInfo.EventType == EventType.H_IOAlarm)
                {
                    prefixDevRecording = "io";
                }

                // Channel 0 shows nothing; channel 3 shows "io3" on an IO5 event and "ch3" on
                // other types.
                RecordingStatus = eventvideoInfo.Channel == 0 ? "" : prefixDevRecording + eventvideoInfo.Channel.ToString();
                OwnerPath = vehicleInfo.Fleet == null ? "" : vehicleInfo.Fleet.Name;

                // A null event GPS counts as invalid, just like IsValid being false, and both show
                // the localized GPS-invalid text instead of an address.
                if (eventInfo.GPS?.IsValid != true)
                {
                    Location = this.GetLangText("EventType_GPSInvalid");
                }
                else
                {
                    // The address arrives in the callback and is applied through
                    // AppDispatcher.Invoke, so the Location change is raised on the dispatcher
                    // thread. Until then, Location keeps its previous value.
                    Runtime.Map.ReverseGeocodingAsync(new GISCore.LatLng { CoordinateType = GISCore.CoordinateTypes.Baidu, Lat = eventInfo.GPS.LatLng.Lat, Lng = eventInfo.GPS.LatLng.Lng },
                        (addr, u) =>
                        {
                            AppDispatcher.Invoke(() =>
                            {
                                Location = addr;
                            });
                        }, eventInfo );
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed, and properties set before the failure
                // stay in place.
                Logger.Exp(ex);
            }
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning true lets Prism reuse this instance for every request to this view. Each
            // navigation therefore relies on OnNavigatedTo to replace the previous event's values.
            return true; 
        }
        
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

    }
}
