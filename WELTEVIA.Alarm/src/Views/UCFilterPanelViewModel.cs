/*
 * Keeps per-device event blocking in step between the event-type checklist and
 * LocalParamManager.Config.Alarm.DeviceEventFilterItems. Checking devices in the tree calls
 * CheckedDevice, and UpdateFilterList then sets each FilterItem.IsChecked from the stored filters
 * of the checked devices. Setting IsChecked publishes EventBlockStatusChangedEvent, and the
 * constructor's handler writes that block or unblock into every checked device's entry and pushes
 * the whole list to the data service. _isManualCheckEvent stops that write-back while
 * UpdateFilterList itself sets the items. OnNavigatedTo must build FilterItems before any of this
 * has items to work on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Alarm;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.Extend;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Model;

namespace WELTEVIA.Alarm.Views
{
    [System.ComponentModel.Composition.Export()]
    public class UCFilterPanelViewModel : WELTEVIA.Controls.ViewBindableBase
    {
        /// <summary>
        /// Devices currently checked in the tree; a device is added at most once, and list order
        /// decides which one counts as the single device.
        /// </summary>
        List<Device> _devsChecked = new List<Device>();

        #region 事件类型筛选
        /// <summary>
        /// 是否手动修改的检查状态
        /// </summary>
        bool _isManualCheckEvent = true;
        /// <summary>
        /// One entry per event type that has a group; an item's IsChecked is true when blocked,
        /// false when not, and null when only some of the checked devices block it.
        /// </summary>
        ObservableCollection<FilterItem> _filterItems = new ObservableCollection<FilterItem>();
        public UCFilterPanelViewModel() : base()
        {
            // The subscription has no thread option, so it runs on the publishing thread, which
            // means inside the IsChecked setter that raised it.
            Runtime.EventAggregator.GetEvent<EventBlockStatusChangedEvent>().Subscribe((e) =>
            {
                try
                {
                    // While CheckedDevice is refreshing the checklist the flag is false, so item
                    // values set from the stored config are not written back.
                    if (!_isManualCheckEvent)
                    {
                        return;
                    }

                    //---更新事件拦截---
                    if (e.IsBlocked)
                    {
                        foreach (var dev in _devsChecked)
                        {
                            // Where is deferred, so each Count and ToList below runs the search
                            // again and sees the list as changed by earlier steps; only the first
                            // match per device is used.
                            var devices = LocalParamManager.Config.Alarm.DeviceEventFilterItems.Where(c => c.DeviceNo == dev.DeviceNo);
                            // A device with no entry yet gets a new one holding just this event
                            // type.
                            if (devices.Count() == 0)
                            {
                                LocalParamManager.Config.Alarm.DeviceEventFilterItems.Add(new DeviceEventFilterItem
                                {
                                    DeviceNo = dev.DeviceNo,
                                    EventList = new List<EventType> { e.EventType }
                                });
                            }
                            else if (!devices.ToList()[0].EventList.Contains(e.EventType))
                            {
                                devices.ToList()[0].EventList.Add(e.EventType);
                            }
                        }
                    }
                    else
                    {
                        foreach (var dev in _devsChecked)
                        {
                            // Devices without an entry, or whose entry does not hold this type,
                            // are skipped, so unblocking never creates an entry.
                            var devices = LocalParamManager.Config.Alarm.DeviceEventFilterItems.Where(c => c.DeviceNo == dev.DeviceNo);
                            // When the device's last event type is removed, the whole entry is
                            // dropped.
                            if (devices.Count() > 0 && devices.ToList()[0].EventList.Contains(e.EventType))
                            {
                                devices.ToList()[0].EventList.Remove(e.EventType);
                                if (devices.ToList()[0].EventList.Count == 0)
                                {
                                    LocalParamManager.Config.Alarm.DeviceEventFilterItems.Remove(devices.ToList()[0]);
                                }
                            }
                        }
                    }
                    // The ignore list is pushed once, after every checked device's entry is
                    // updated, for blocking and unblocking alike.
                    DataEntry.Instance.DataService.SetEventsIgnore(LocalParamManager.Config.Alarm.DeviceEventFilterItems);
                }
                catch (Exception ex)
                {
                    VSBase.Log.Logger.Exp(ex);
                }
            });
        }
        public ObservableCollection<FilterItem> FilterItems
        {
            get => _filterItems;
            set
            {
                _filterItems = value;
                OnPropertyChanged(nameof(FilterItems));
            }
        }

        /// <summary>
        /// 检查选中的设备
        /// </summary>
        /// <param name="dev"></param>
        /// <param name="isChecked"></param>
        internal void CheckedDevice(Device dev, bool isChecked)
        {
            try
            {
                _isManualCheckEvent = false;
                if (isChecked)
                {
                    // Re-checking a device already in the list, or unchecking one not in it, skips
                    // the refresh.
                    if (!_devsChecked.Contains(dev))
                    {
                        _devsChecked.Add(dev);
                        //--每次选择都更新一次--
                        UpdateFilterList();
                    }
                }
                else
                {
                    if (_devsChecked.Contains(dev))
                    {
                        _devsChecked.Remove(dev);
                        //--每次选择都更新一次--
                        UpdateFilterList();
                    }
                }
                _isManualCheckEvent = true;
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        private void UpdateFilterList()
        {
            try
            {
                // With one device, each item shows whether that device's entry lists the event
                // type; a device with no entry shows every item unchecked.
                if (_devsChecked.Count == 1)
                {
                    var curDevEventItem = LocalParamManager.Config.Alarm.DeviceEventFilterItems.ToList().Find(c => c.DeviceNo == _devsChecked[0].DeviceNo);
                    foreach (var filterItem in FilterItems)
                    {
                        bool? b = false;
                        if (curDevEventItem != null)
                        {
                            b = curDevEventItem.EventList.Contains(filterItem.EventType);
                        }
                        filterItem.IsChecked = b;
                    }
                }
                else if (_devsChecked.Count > 1)
                {
                    foreach (var filterItem in FilterItems)
                    {
                        // Counts the entries of checked devices that block this type. For example,
                        // with 3 devices checked and 2 of them blocking the type, the count is 2,
                        // which is neither 0 nor 3, so the item becomes null.
                        var curDevEventItem = LocalParamManager.Config.Alarm.DeviceEventFilterItems.ToList().FindAll(c => _devsChecked.Find(d => d.DeviceNo == c.DeviceNo) != null && c.EventList.Contains(filterItem.EventType));
                        if (curDevEventItem.Count == 0)
                        {
                            filterItem.IsChecked = false;
                        }
                        else if (curDevEventItem.Count == _devsChecked.Count)
                        {
                            filterItem.IsChecked = true;
                        }
                        else
                        {
                            // Null is the mixed state; the setter publishes nothing for it, so the
                            // stored filters are left unchanged.
                            filterItem.IsChecked = null;
                        }
                    }
                }
                else
                {
                    // With no device checked every item is reset to false; the published unblocks
                    // are ignored because the flag is false at this point.
                    foreach (var filterItem in FilterItems)
                    {
                        filterItem.IsChecked = false;
                    }
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        public override void OnNavigatedTo(Prism.Regions.NavigationContext navigationContext)
        {
            try
            {
                // The list is built only on the first navigation; later visits keep the existing
                // items and their check states.
                if (FilterItems.Count == 0)
                {
                    var items = new List<FilterItem>();
                    var alarmTypes = Helper.GetAlarmTypes();
                    foreach (EventType item in alarmTypes)
                    {
                        //按报警分组
                        string groupName = "";
                        // These checks run in order without else, so a type listed in several
                        // arrays gets the label of the last matching one. For example, 1004 is in
                        // this array and the next, so it ends up in the second group.
                        if (new int[] { 1004, 1005, 1015, 1035, 1220, 1221, 1222, 1223, 1224, 1225, 1226, 1227, 1228, 1229 }.Contains((int)item))
                        {
                            groupName = "".GetLangText("strDPAlarmIO");
                        }
                        if (new int[] { 1004, 1212, 1213, 1214, 1217, 1218 }.Contains((int)item))
                        {
                            groupName = "".GetLangText("EventType_H_ALARM_GSENSOR_TITLE");
                        }
                        if (new int[] { 1006, 1007, 1011, 1024, 1025, 1026, 1027, 1032, 1039 }.Contains((int)item))
                        {
                            groupName = "".GetLangText("strDPAlarmOverspeed");
                        }
                        if (new int[] { 1115, 1116, 1117, 1119, 1120, 1121, 1122, 1123, 1124, 1125, 1126, 1127, 1128, 1129, 1130, 1131, 1132, 1133, 1134 }.Contains((int)item))
                        {
                            groupName = "".GetLangText("strDmsalarm");
                        }
                        if (new int[] { 1102, 1104, 1105, 1106, 1107, 1108, 1109, 1110, 1111, 1112, 1113, 1114, 1100 }.Contains((int)item))
                        {
                            groupName = "".GetLangText("strAdasAlarm");
                        }
                        if (new int[] { 1001, 1002, 1003, 1145 }.Contains((int)item))
                        {
                            groupName = "".GetLangText("strVideoalarm");
                        }
                        if (new int[] { 1008, 1009, 1010, 1012, 1018, 1029, 1023, 1022, 1036, 1210, 1211 }.Contains((int)item))
                        {
                            groupName = "".GetLangText("strPeripheralalarm");//外设报警
                        }
                        if (new int[] { 1200, 1201, 1202, 1203, 1204, 1205, 1207, 1208, 1209, 1215, 1216 }.Contains((int)item))
                        {
                            groupName = "".GetLangText("strElectronicFencealarm");//电子围栏报警
                        }
                        if (new int[] { 1016, 1019, 1031, 1020, 1021, 1028, 1033, 1034, 1037, 1038, 1040, 1041, 1042, 1043, 1044, 1146, 1230, 1231, 1232, 1233, 1234, 1235, 1236 }.Contains((int)item))
                        {
                            groupName = "".GetLangText("strDevicecalarm");//设备报警
                        }
                        // Event types that appear in no array keep an empty group name and are
                        // left out of the checklist.
                        if (groupName != "")
                        {
                            items.Add(new FilterItem { EventType = item, IsChecked = false, GroupName = groupName });
                        }
                    }

                    // Replacing the collection raises FilterItems change notification, so the
                    // bound list picks up the new items.
                    FilterItems = new ObservableCollection<FilterItem>(items);
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
        #endregion
    }

    public class FilterItem : Prism.Mvvm.BindableBase
    {
        private bool? _isChecked;

        /// <summary>
        /// Any non-null value publishes EventBlockStatusChangedEvent synchronously from the setter,
        /// including the false set in the OnNavigatedTo initializers. Null only updates the
        /// binding.
        /// </summary>
        public bool? IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                OnPropertyChanged(nameof(IsChecked));
                if (value != null)
                {
                    Runtime.EventAggregator.GetEvent<EventBlockStatusChangedEvent>().Publish(new EventBlockStatusChangedEventArgs
                    {
                        EventType = this.EventType,
                        IsBlocked = value.Value,
                    });
                }
            }
        }

        private EventType _eventType;
        public EventType EventType
        {
            get => _eventType;
            set
            {
                _eventType = value;
                // The display name is derived from the event type whenever the type is set, and
                // the EventName setter raises its own notification.
                EventName = _eventType.GetEventTypeString();
            }
        }

        private string _eventName;
        public string EventName
        {
            get => _eventName;
            set
            {
                _eventName = value;
                OnPropertyChanged(nameof(EventName));
            }
        }

        private string _groupName;
        public string GroupName
        {
            get => _groupName;
            set
            {
                _groupName = value;
                OnPropertyChanged(nameof(GroupName));
            }
        }
    }
}
