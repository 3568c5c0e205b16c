/*
 * Keeps two lists fed by the alarm service, which the constructor resolves through the service
 * locator: a private list of raised alarms and the bound Records list of display rows. When
 * Alarming fires with an event flagged IsAlarm, the event is stored and a row is built from its
 * device, vehicle and GPS data. That row is then inserted at the top of Records on the UI
 * dispatcher. When AlarmHandled fires, every entry with the same ID is removed from both lists,
 * the Records part again through the dispatcher. AlarmUIItem is the bindable row type, and each of
 * its properties raises change notification.
 */
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Model;
using VSBase;
using VSBase.Log;

namespace WELTEVIA.Live.ViewModels
{
    class UCAlarmMsgViewModel:BindableBase
    {
        /// <summary>
        /// Resolved once in the constructor; if the locator returns null, no handlers are attached
        /// and both lists stay empty.
        /// </summary>
        IAlarmService _alarmService = null;

        /// <summary>
        /// Not bound to the view; it only tracks raised alarms so that AlarmHandled can find them
        /// by ID, and it is changed on the event's thread without dispatching.
        /// </summary>
        ObservableCollection<EventInfo> _alarmItems = new ObservableCollection<EventInfo>();

        public UCAlarmMsgViewModel()
        {
            _alarmService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<Infrastructure.Services.IAlarmService>();
            if (_alarmService != null)
            {
                _alarmService.AlarmHandled += (e) =>
                {
                    //在这里处理报警事件消息
                    try
                    {
                        //移除报警列表中对应的报警项
                        var items = _alarmItems.Where(a => a.ID == e.ID).ToList();
                        // The matches are copied with ToList first, so removing them does not
                        // change the collection while the query is still reading it.
                        foreach (var i in items)
                        {
                            _alarmItems.Remove(i);
                        }
                        //移除报警记录中对应的报警项
                        var records = Records.Where(u => u.EventInfo.ID == e.ID);
                        // The query is lazy, so it reads Records only when the dispatched action
                        // runs on the UI thread, and ToList there lets rows be removed while
                        // looping.
                        VSBase.AppDispatcher.BeginInvoke(new Action(()=> {
                            foreach (var u in records.ToList())
                            {
                                Records.Remove(u);
                            }   
                        }));
                    }
                    catch (Exception ex)
                    {
                        Logger.Exp(ex);
                    }
                };

                _alarmService.Alarming += (e) =>
                {
                    try
                    {
                        // Only alarm events are handled here; events with IsAlarm false are left
                        // to the device-event list.
                        if (e.IsAlarm)
                        {
                            // The event is stored before the row is built, so it can still be
                            // removed on AlarmHandled even when AddRecord skips it for lacking a
                            // device.
                            _alarmItems.Add(e);
                            this.AddRecord(e);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Exp(ex);
                    }
                };
            }
        }

        ObservableCollection<AlarmUIItem> _records = new ObservableCollection<AlarmUIItem>();
        /// <summary>
        /// Newest rows sit at index 0 and there is no cap on the count; the handlers go through
        /// this property, so they act on whatever collection was last assigned.
        /// </summary>
        public ObservableCollection<AlarmUIItem> Records
        {
            get { return _records; }
            set
            {
                _records = value;
                this.OnPropertyChanged("Records");
            }
        }

        /// <summary>
        /// 新增报警信息记录
        /// </summary>
        /// <param name="ai"></param>
        private void AddRecord(EventInfo ai)
        {
            try
            {
                // Events without a device give no row; any exception while building the row, for
                // example from a missing vehicle or GPS object, is logged and the row is dropped.
                if (ai == null || ai.Device == null)
                {
                    return;
                }
                var vec = ai.Device.Vehicle;
                // Speed is the raw GPS value followed by the localized label of the configured
                // speed unit, with no conversion; a speed of 60 gives "60" plus that label.
                var aiu = new AlarmUIItem
                {
                    EventInfo = ai,
                    Vehicle = vec.Name,
                    Device = ai.Device.DeviceNo,
                    AlarmType = Localization.GetEventTypeString(ai.EventType, ai.Device),
                    Location = ai.Device.GPS.Address,
                    Speed = $"{ai.Device.GPS.Speed}{ExtendMethods.GetLangText(this, VSBase.Helper.GetEnumDesc<SpeedUnit>(LocalParamManager.Config.GIS.SpeedUnit))}",
                    AlarmTime = ai.EventTime.ToString(),
                    Description = ai.Description,
                };
                // The row is built on the caller's thread but inserted on the UI thread, because
                // Records is bound to the view.
                VSBase.AppDispatcher.BeginInvoke((Action)(() =>
                {
                    Records.Insert(0, aiu);
                }));
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

    }

    /// <summary>
    /// Display row shared by the alarm and device-event lists; EventInfo keeps the source event so
    /// that handled alarms can be matched by ID, and the other fields are ready-made strings.
    /// </summary>
    public class AlarmUIItem : BindableBase
    {
        /// <summary>
        /// Stays null for debug rows that are not built from an EventInfo.
        /// </summary>
        EventInfo _eventInfo = null;
        string _vehicle;
        string _device;
        string _location;
        string _speed;
        string _alarmTime;
        string _alarmType;
        string _description;

        public EventInfo EventInfo
        {
            get { return _eventInfo; }
            set
            {
                _eventInfo = value;
                this.OnPropertyChanged("EventInfo");
            }
        }

        public string Vehicle
        {
            get { return _vehicle; }
            set
            {
                _vehicle = value;
                this.OnPropertyChanged("Vehicle");
            }
        }
        public string Device
        {
            get { return _device; }
            set
            {
                _device = value;
                this.OnPropertyChanged("Device");
            }
        }
        public string Location
        {
            get { return _location; }
            set
            {
                _location = value;
                this.OnPropertyChanged("Location");
            }
        }
        public string Speed
        {
            get { return _speed; }
            set
            {
                _speed = value;
                this.OnPropertyChanged("Speed");
            }
        }
        public string AlarmTime
        {
            get { return _alarmTime; }
            set
            {
                _alarmTime = value;
                this.OnPropertyChanged("AlarmTime");
            }
        }
        public string AlarmType
        {
            get { return _alarmType; }
            set
            {
                _alarmType = value;
                this.OnPropertyChanged("AlarmType");
            }
        }
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                this.OnPropertyChanged("Description");
            }
        }
    }
    }
