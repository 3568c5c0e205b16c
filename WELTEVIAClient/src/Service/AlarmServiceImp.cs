/*
 * Keeps the client's in-memory list of active alarms and opens the windows used to handle them.
 * The constructor subscribes to the aggregator's AlarmEvent. Each incoming event first gets a
 * readable Description built from its concrete subtype: file upload, driver info, server snapshot,
 * card swipe or people count. It then goes to PushAlarm, which adds, ends or drops entries in
 * Alarms and raises Alarming or AlarmHandled. HandleAlarm records an operator's handling through
 * the data service and raises AlarmHandled on success, while RemoveAlarm and the ClearAlarm
 * overloads prune the list by item, device or event type. Every public method catches and logs its
 * own exceptions instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Runtime.InteropServices;
using System.Windows;
using WELTEVIA.Controls.Bussiness;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Events;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.ForDevice;
using Localization = WELTEVIA.Infrastructure.Localization;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Model;
using Prism.Events;
using Prism.Regions;
using VSBase;

namespace WELTEVIAClient.Service
{
    /// <summary>
    /// Exported to MEF with a shared creation policy, so within a container all importers get one
    /// instance and see the same Alarms list and events.
    /// </summary>
    [Export(typeof(IAlarmService)), PartCreationPolicy(CreationPolicy.Shared)]
    class AlarmServiceImp : IAlarmService
    {
        /// <summary>
        /// Also marked Import, so MEF may assign it after construction; the AlarmEvent subscription
        /// made in the constructor uses the instance passed there.
        /// </summary>
        [Import]
        IEventAggregator _eg { get; set; }

        [ImportingConstructor]
        public AlarmServiceImp(IEventAggregator eg)
        {
            _eg = eg;
            // The list is created before subscribing because a published AlarmEvent goes straight
            // to PushAlarm, which reads Alarms.
            Alarms = new List<EventInfo>();

            // The null-conditional skips the subscription when no aggregator is supplied, leaving
            // PushAlarm callable directly but no events received.
            _eg?.GetEvent<AlarmEvent>().Subscribe(e =>
            {
                try
                {
                    // Types are compared as ints because EventInfo.EventType and DeviceEventType
                    // are separate enums; only the detail types listed here get their Description
                    // rewritten, and every other event keeps the one it arrived with.
                    if ((int)e.Info.EventType == (int)DeviceEventType.DetailEventAdasFileUploadFinished)
                    {
                        EventInfoFileUpload filePath = e.Info as EventInfoFileUpload;
                        // The result is the localized event name followed by the uploaded file
                        // path in parentheses, for example Name(D:\clip.mp4).
                        e.Info.Description = string.Format("{0}({1})", Localization.GetEventTypeString(e.Info.EventType, e.Info.Device), filePath.FilePath);
                    }
                    else if ((int)e.Info.EventType == (int)DeviceEventType.DetailEventEvidenceFileUploadFinished)
                    {
                        EventInfoFileUpload fileInfo = e.Info as EventInfoFileUpload;
                        e.Info.Description = string.Format("{0}({1})", Localization.GetEventTypeString(e.Info.EventType, e.Info.Device), fileInfo.FilePath);
                    }
                    else if ((int)e.Info.EventType == (int)DeviceEventType.DetailEventDriverInfoChanged)
                    {
                        EventInfoDriverInfo driver = e.Info as EventInfoDriverInfo;
                        // Uses the localized certificate-number label, not the event name, with
                        // the driver's qualification number in parentheses.
                        e.Info.Description = string.Format("{0}({1})", this.GetLangText("strDriverQualificationCertNo"), driver.QualificationsNum);
                    }
                    else if ((int)e.Info.EventType == (int)DeviceEventType.DetailEventServerSnapFinished)
                    {
                        EventInfoServerSnapFinished snap = e.Info as EventInfoServerSnapFinished;
                        // Snapshot events show only the file path, without any event name.
                        e.Info.Description = snap.FilePath;
                    }
                    else if ((int)e.Info.EventType == (int)DeviceEventType.DetailEventDataTransmission)
                    {
                        var data = e.Info as EventInfoDataTransmission;

                        // Only the card-swipe and people-counting transmission types get a
                        // Description; any other DataType leaves it unchanged.
                        if (data.DataType == DeviceDataTransmissionType.DriverSwapeCard)
                        {
                            // The device bytes are copied to unmanaged memory so PtrToStringAnsi
                            // can read them up to the first zero byte; a zero byte is appended
                            // after the copy so the read stops within the buffer.
                            var ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(data.Data.Length + 1);
                            System.Runtime.InteropServices.Marshal.Copy(data.Data, 0, ptr, data.Data.Length);
                            System.Runtime.InteropServices.Marshal.WriteByte(ptr, data.Data.Length, 0);
                            var cardNum = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(ptr);
                            // The buffer is freed straight after reading; cardNum is a managed
                            // string, so it stays valid after the free.
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
                            // For example, card bytes reading 12345 give the localized card-number
                            // label, a colon, then 12345.
                            e.Info.Description = this.GetLangText("strCardNumber") + ":" + cardNum;
                        }
                        else if (data.DataType == DeviceDataTransmissionType.PeopleCounting)
                        {
                            // The ?? keeps Description from being set to null if no localized text
                            // is found.
                            e.Info.Description = this.GetLangText("strPeopleCounting") ?? "";
                        }

                    }

                    // Every event, whether or not its Description was rewritten, goes through
                    // PushAlarm, which decides whether it joins, updates or leaves Alarms.
                    PushAlarm(e.Info, e.Info.Device);
                }
                catch (Exception ex)
                {
                    // Failures in the handler are logged and swallowed, so they do not propagate
                    // back to the publisher.
                    Log.Logger.Exp(ex);
                }


            });
        }

        /// <summary>
        /// 报警中事件
        /// </summary>
        public event Action<EventInfo> Alarming;

        /// <summary>
        /// 报警处理完成后发出的事件
        /// </summary>
        public event Action<EventInfo> AlarmHandled;

        /// <summary>
        /// 所有设备的报警队列
        /// </summary>
        public List<EventInfo> Alarms { get; private set; }

        /// <summary>
        /// 处理报警
        /// </summary>
        public bool HandleAlarm(EventInfo alarm, string text, string takeType)
        {
            try
            {
                // Builds a text-applied handling record tied to the alarm's ID and the current
                // user; takeType is stored unchanged.
                AlarmHandling handle = new AlarmHandling();
                handle.EventInfoID = alarm.ID;
                handle.HandleContent = text;
                handle.Way = AlarmHandleWay.TextApply;
                handle.Handler = Runtime.CurrentUser;
                handle.TakeType = takeType;
                // The data service decides success, and only then is AlarmHandled raised. The
                // alarm is not removed from Alarms here; it leaves the list when a later event for
                // it arrives with Handled set, or through RemoveAlarm or ClearAlarm.
                if (DataEntry.Instance.DataService.HandleAlarm(alarm, handle))
                {
                    this.AlarmHandled?.Invoke(alarm);
                    return true;
                }
                else
                {
                    // On a service failure the user sees a centered tip and the caller gets false;
                    // an exception also returns false but only logs, with no tip.
                    MessageTip.ShowTipCenter(this.GetLangText("msgOperationFaild"));
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
                return false;
            }
        }

        /// <summary>
        /// 显示报警处理窗口
        /// </summary>
        public void ShowHandleAlarmWindow(EventInfo alarm)
        {
            try
            {
                // A null alarm shows an invalid-data tip instead of opening the window.
                if (alarm == null)
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgDataInvalid"));
                    return;
                }
                // The window is created and shown modally inside the delegate handed to
                // AppDispatcher.BeginInvoke rather than directly in this method.
                AppDispatcher.BeginInvoke(new Action(() =>
                {
                    var win = new WinAlarmHandle(alarm);
                    win.ShowDialog();
                }));
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 显示报警处理窗口
        /// </summary>
        public void ShowHandleAlarmWindow(List<EventInfo> events, Device dev = null, EventType et = EventType.None)
        {
            try
            {
                // The keys eventInfos, device and eventType are how the UCHandleAlarm view
                // receives its data, so they must match what that view reads; dev and et default
                // to null and EventType.None.
                NavigationParameters paras = new NavigationParameters();
                paras.Add("eventInfos", events);
                paras.Add("device", dev);
                paras.Add("eventType", et);

                // Opens a topmost 480 by 320 window; Manual sizing keeps the content from resizing
                // it.
                Runtime.WindowService.Show("UCHandleAlarm", new WindowArgs()
                {
                    Title = this.GetLangText("strAlarmHandle"),
                    IsTopMost = true,
                    Width = 480,
                    Height = 320,
                    SizeToContent = SizeToContent.Manual
                }, paras);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Alarm events are matched to stored entries by EventIDTTX. A cancel marks the stored
        /// entry ended at the event time. A handled event raises AlarmHandled with the stored entry
        /// and then removes it. Any other alarm is added once and raises Alarming. Non-alarm events
        /// never enter the list but still raise Alarming.
        /// </summary>
        public void PushAlarm(EventInfo alarm, Device device)
        {
            try
            {
                if (alarm.IsAlarm)
                {
                    if (alarm.IsCancelAlarm)
                    {
                        // Matching is by EventIDTTX rather than by reference, so the cancel event
                        // itself is never stored, and a cancel with no matching entry changes
                        // nothing.
                        var item = Alarms.Find(a => a.EventIDTTX == alarm.EventIDTTX);
                        if (item != null)
                        {
                            item.EndTime = alarm.EventTime;
                            item.IsEnd = true;
                        }
                    }
                    else if (alarm.Handled) //已处理
                    {
                        var item = Alarms.Find(a => a.EventIDTTX == alarm.EventIDTTX);
                        if (item != null)
                        {
                            // Listeners receive the stored instance, not the incoming event, and
                            // it is still in Alarms while they run.
                            this.AlarmHandled?.Invoke(item);
                            Alarms.Remove(item);
                        }
                    }
                    else
                    {
                        // Duplicates are checked with List.Contains, which uses EventInfo's Equals
                        // rather than the EventIDTTX match used by the branches above.
                        if (!Alarms.Contains(alarm))
                        {
                            // Name is set only when the alarm is first stored, from its event type
                            // and the device passed in.
                            alarm.Name = Localization.GetEventTypeString(alarm.EventType, device);
                            Alarms.Add(alarm);
                            this.Alarming?.Invoke(alarm);
                        }
                    }
                }
                else
                {
                    // Non-alarm events are passed to Alarming listeners without a Name set here
                    // and without touching Alarms.
                    Alarming?.Invoke(alarm);
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 删除一个报警
        /// </summary>
        public void RemoveAlarm(EventInfo alarm)
        {
            try
            {
                // Removing an alarm that is not in the list does nothing, and AlarmHandled is
                // never raised here.
                if (Alarms.Contains(alarm))
                {
                    Alarms.Remove(alarm);
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }

        }
        /// <summary>
        /// 清楚报警
        /// </summary>
        public void ClearAlarm(Device dev)
        {
            try
            {
                // Matches by device ID rather than reference; a null dev or an alarm with a null
                // Device throws inside FindAll, which is logged, and the list is left unchanged.
                var alms = Alarms.FindAll(a => a.Device.ID == dev.ID);
                // Matches are collected first and removed afterwards, so Alarms is not changed
                // while it is being enumerated.
                foreach (var item in alms)
                {
                    Alarms.Remove(item);
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 清楚报警
        /// </summary>
        public void ClearAlarm()
        {
            try
            {
                // Empties the list for every device without raising AlarmHandled.
                Alarms.Clear();
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        public void ClearAlarm(EventType et)
        {
            try
            {
                // Same collect-then-remove pattern as the device overload, matched by event type.
                var alms = Alarms.FindAll(a => a.EventType == et);
                foreach (var item in alms)
                {
                    Alarms.Remove(item);
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Applies the same description rules as the constructor's AlarmEvent handler and then
        /// calls PushAlarm, taking the AlarmEventArgs directly instead of through the aggregator.
        /// </summary>
        private void data_AlarmRecieved(AlarmEventArgs e)
        {
            try
            {
                if ((int)e.Info.EventType == (int)DeviceEventType.DetailEventAdasFileUploadFinished)
                {
                    EventInfoFileUpload filePath = e.Info as EventInfoFileUpload;
                    e.Info.Description = string.Format("{0}({1})", Localization.GetEventTypeString(e.Info.EventType, e.Info.Device), filePath.FilePath);
                }
                else if ((int)e.Info.EventType == (int)DeviceEventType.DetailEventEvidenceFileUploadFinished)
                {
                    EventInfoFileUpload fileInfo = e.Info as EventInfoFileUpload;
                    e.Info.Description = string.Format("{0}({1})", Localization.GetEventTypeString(e.Info.EventType, e.Info.Device), fileInfo.FilePath);
                }
                else if ((int)e.Info.EventType == (int)DeviceEventType.DetailEventDriverInfoChanged)
                {
                    EventInfoDriverInfo driver = e.Info as EventInfoDriverInfo;
                    e.Info.Description = string.Format("{0}({1})", this.GetLangText("strDriverQualificationCertNo"), driver.QualificationsNum);
                }
                else if ((int)e.Info.EventType == (int)DeviceEventType.DetailEventServerSnapFinished)
                {
                    EventInfoServerSnapFinished snap = e.Info as EventInfoServerSnapFinished;
                    e.Info.Description = snap.FilePath;
                }
                else if ((int)e.Info.EventType == (int)DeviceEventType.DetailEventDataTransmission)
                {
                    var data = e.Info as EventInfoDataTransmission;

                    if (data.DataType == DeviceDataTransmissionType.DriverSwapeCard)
                    {
                        var ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(data.Data.Length + 1);
                        System.Runtime.InteropServices.Marshal.Copy(data.Data, 0, ptr, data.Data.Length);
                        System.Runtime.InteropServices.Marshal.WriteByte(ptr, data.Data.Length, 0);
                        // The bytes are read as ANSI text ending at the first zero byte, so any
                        // bytes after an embedded zero are left out of the card number.
                        var cardNum = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(ptr);
                        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
                        e.Info.Description = this.GetLangText("strCardNumber") + ":" + cardNum;
                    }
                    else if (data.DataType == DeviceDataTransmissionType.PeopleCounting)
                    {
                        e.Info.Description = this.GetLangText("strPeopleCounting") ?? "";
                    }

                }

                PushAlarm(e.Info, e.Info.Device);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
    }
}
