/*
 * Builds the bound Records list of device events that are not alarms. Each Alarming event from the
 * alarm service whose IsAlarm is false becomes an AlarmUIItem inserted at the top of the list on
 * the UI dispatcher. When the local config's ShowDebugInfoOnClient is set, raw AlarmEventNORRIDOR
 * events are also turned into rows tagged with their type name and number. Unlike the alarm list,
 * no row is ever removed because an event was handled.
 */
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Collections.ObjectModel;
using WELTEVIA.DataCore.Events;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Model;
using VSBase;
using VSBase.Log;

namespace WELTEVIA.Live.ViewModels
{
    class UCDeviceEventViewModel:BindableBase
    {
       IAlarmService _alarmService = null;
        public UCDeviceEventViewModel()
        {
            _alarmService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<Infrastructure.Services.IAlarmService>();
            if (_alarmService != null)
            {

                _alarmService.Alarming += (e) =>
                {
                    try
                    {
                        // The opposite test to the alarm list, so each Alarming event goes to
                        // exactly one of the two lists.
                        if (!e.IsAlarm)
                        {
                            this.AddRecord(e);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Exp(ex);
                    }
                };
            }

            // 显示调试信息
            if (LocalParamManager.Config.Debug.ShowDebugInfoOnClient)
            {
                // 订阅 终端“活跃信息”
                WELTEVIA.Infrastructure.Runtime.EventAggregator.GetEvent<AlarmEventNORRIDOR>().Subscribe(e =>
                {
                    // Debug rows carry no EventInfo, use the device number as both vehicle and
                    // device, and leave location and speed empty.
                    var aiu = new AlarmUIItem
                    {
                        EventInfo = null,
                        Vehicle = e.DeviceNo,
                        Device = e.DeviceNo,
                        AlarmType = "NORRIDOR:" + e.EventTypeStr + "[" + e.EventType.ToString() + "]",
                        Location = "",
                        Speed = "",
                        AlarmTime = e.EventTime.ToString(),
                        Description = e.EventTypeStr,
                    };
                    // The subscription already runs on the UI thread, so BeginInvoke only queues
                    // the insertion to run after the current handler.
                    VSBase.AppDispatcher.BeginInvoke((Action)(() =>
                    {
                        Records.Insert(0, aiu);
                        // 仅保留1000条
                        if (Records.Count >= 1000)
                        {
                            // The count is checked after the insert, so a list reaching 1000 drops
                            // its oldest row back to 999; only one row is removed per debug event,
                            // and AddRecord inserts with no such check.
                            Records.RemoveAt(Records.Count - 1);
                        }
                    }));
                }, ThreadOption.UIThread);
            }
        }

        ObservableCollection<AlarmUIItem> _records = new ObservableCollection<AlarmUIItem>();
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
        /// 新增设备活跃信息记录
        /// </summary>
        /// <param name="ai"></param>
        private void AddRecord(EventInfo ai)
        {
            try
            {

                if (ai == null || ai.Device == null)
                {
                    return;
                }
                var vec = ai.Device.Vehicle;
                // The GPS speed is passed to ConvertSpeedToLocal as kilometres for the configured
                // unit, unlike the alarm list, which appends a unit label to the raw value;
                // Location tolerates a null GPS object through "?.".
                var aiu = new AlarmUIItem
                {
                    EventInfo = ai,
                    Vehicle = vec.Name,
                    Device = ai.Device.DeviceNo,
                    AlarmType = Localization.GetEventTypeString(ai.EventType,ai.Device),
                    Location = ai.Device.GPS?.Address,
                    Speed = Infrastructure.Helper.ConvertSpeedToLocal(SpeedUnit.KM, ai.Device.GPS.Speed, true),
                    AlarmTime = ai.EventTime.ToString(),
                    Description = ai.Description,
                };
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
}
