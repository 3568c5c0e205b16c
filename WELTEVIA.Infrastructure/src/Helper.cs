/*
 * Static helpers for the UI layer. They search the visual tree for ancestors and descendants of a
 * given element type, and convert speeds and pick unit labels to match the configured GIS speed
 * unit. They also turn vehicle, device, channel and GPS state into comma-separated localized text.
 * Alarm event types are computed once from the EventType enum and kept in a static list.
 * UpdateDeviceAddressAsync reverse-geocodes a device position through Runtime.Map, stores the
 * address on the UI thread, and then notifies the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using WELTEVIA.Fenrolia;
using WELTEVIA.Model;
using VSBase;
using VSBase.Log;
using System.Windows.Media;

namespace WELTEVIA.Infrastructure
{
    public static class Helper
    {
        /// <summary>
        /// Walks the visual parents starting with obj's parent, so obj itself is never returned. It
        /// gives the nearest ancestor of type T, or null when the root is reached without a match.
        /// </summary>
        public static T GetParentObject<T>(DependencyObject obj) where T : FrameworkElement
        {
            for (DependencyObject parent = VisualTreeHelper.GetParent(obj); parent != null; parent = VisualTreeHelper.GetParent(parent))
            {
                if (parent is T)
                {
                    return (T)parent;
                }
            }
            return null;
        }

        /// <summary>
        /// Collects every descendant of type T in depth-first pre-order. Recursion continues below
        /// matches, so nested T elements are all included; obj itself is not.
        /// </summary>
        public static List<T> GetChildObjects<T>(DependencyObject obj) where T : FrameworkElement
        {
            DependencyObject child = null;
            List<T> childList = new List<T>();
            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);
                if (child is T)
                {
                    childList.Add((T)child);
                }
                childList.AddRange(GetChildObjects<T>(child));
            }
            return childList;
        }

        /// <summary>
        /// Returns the first descendant of type T, in depth-first pre-order, whose Name equals
        /// name; a null or empty name matches the first T found. obj itself is not tested, and null
        /// means there is no match anywhere below it.
        /// </summary>
        public static T GetChildObject<T>(DependencyObject obj, string name) where T : FrameworkElement
        {
            DependencyObject child = null;
            T grandChild = null;
            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);
                if ((child is T && (((T)child).Name == name | string.IsNullOrEmpty(name))))
                {
                    return (T)child;
                }
                else
                {
                    // A T whose name differs also lands here, so its own children are searched as
                    // well.
                    grandChild = GetChildObject<T>(child, name);
                    if (grandChild != null)
                    {
                        return grandChild;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Converts speed, measured in unit, into the unit set in the GIS config, rounded to two
        /// decimals. When withLabel is set, that configured unit's localized label is appended with
        /// no separator. Example: unit KM, config Mile, speed 100 gives 100 / 1.609344 = 62.137…,
        /// so "62.14" plus the label. Any unit pair not handled, including a source unit of KNOT,
        /// returns "". Any exception is logged and also returns "".
        /// </summary>
        public static string ConvertSpeedToLocal(SpeedUnit unit, double speed, bool withLabel)
        {
            try
            {
                string label = "";
                if (withLabel)
                {
                    // The label is looked up from the configured target unit's enum description,
                    // not from the source unit.
                    label = Localization.GetLanguageText(VSBase.Helper.GetEnumDesc(LocalParam.LocalParamManager.Config.GIS.SpeedUnit));
                }

                switch (unit)
                {
                    case SpeedUnit.KM:
                        switch (LocalParam.LocalParamManager.Config.GIS.SpeedUnit)
                        {
                            case SpeedUnit.KM:
                                double kmrs = Math.Round(speed, 2);
                                return kmrs.ToString() + label;
                            case SpeedUnit.Mile:
                                double kmmrs = Math.Round(speed / 1.609344, 2);
                                return kmmrs.ToString() + label;
                            // Knots and nautical miles share one factor, 1.852 km per nautical
                            // mile, because a knot is one nautical mile per hour.
                            case SpeedUnit.NauticalMile:
                            case SpeedUnit.KNOT:
                                double kmKNOTrs = Math.Round(speed / 1.852, 2);
                                return kmKNOTrs.ToString() + label;
                        }
                        break;
                    case SpeedUnit.Mile:
                        switch (LocalParam.LocalParamManager.Config.GIS.SpeedUnit)
                        {
                            case SpeedUnit.KM:
                                double mikmrs = Math.Round(speed * 1.609344, 2);
                                return mikmrs.ToString() + label;
                            case SpeedUnit.Mile:
                                double mirs = Math.Round(speed, 2);
                                return mirs.ToString() + label;
                            case SpeedUnit.NauticalMile:
                            case SpeedUnit.KNOT:
                                // 1.1507794 is statute miles per nautical mile, so a speed in
                                // miles is divided by it to get nautical miles or knots.
                                double miNDrs = Math.Round(speed / 1.1507794, 2);
                                return miNDrs.ToString() + label;
                        }
                        break;
                    case SpeedUnit.NauticalMile:
                        switch (LocalParam.LocalParamManager.Config.GIS.SpeedUnit)
                        {
                            case SpeedUnit.KM:
                                double NDkmrs = Math.Round(speed * 1.852, 2);
                                return NDkmrs.ToString() + label;
                            case SpeedUnit.Mile:
                                double NDmirs = Math.Round(speed * 1.1507794, 2);
                                return NDmirs.ToString() + label;
                            case SpeedUnit.NauticalMile:
                            case SpeedUnit.KNOT:
                                double NDrs = Math.Round(speed, 2);
                                return NDrs.ToString() + label;
                        }
                        break;
                }
                return "";
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return "";
            }
        }

        /// <summary>
        /// Localized speed-unit text for a unit; an enum value not listed falls back to its name.
        /// </summary>
        public static string GetUnitH(SpeedUnit unit)
        {
            switch (unit)
            {
                case SpeedUnit.KM:
                    return Localization.GetLanguageText("strSpeedUnitKM");
                case SpeedUnit.Mile:
                    return Localization.GetLanguageText("strSpeedUnitMile");
                case SpeedUnit.NauticalMile:
                    return Localization.GetLanguageText("strSpeedUnitNauticalMile");
                case SpeedUnit.KNOT:
                    return Localization.GetLanguageText("strKNOT");
                default:
                    return unit.ToString();
            }
        }

        /// <summary>
        /// Distance counterpart of GetUnitH. KNOT maps to the nautical-mile text because a knot
        /// measures speed, not distance.
        /// </summary>
        public static string GetMilageUnitText(SpeedUnit unit)
        {
            switch (unit)
            {
                case SpeedUnit.KM:
                    return Localization.GetLanguageText("strKM");
                case SpeedUnit.Mile:
                    return Localization.GetLanguageText("strMile");
                case SpeedUnit.NauticalMile:
                case SpeedUnit.KNOT:
                    return Localization.GetLanguageText("strNauticalMile");
                default:
                    return unit.ToString();
            }
        }

        /// <summary>
        /// Cache filled by GetAlarmTypes; once it is non-empty it is never rebuilt.
        /// </summary>
        static List<EventType> _alarmTypes = new List<EventType>();
        static List<EventType> _commonAlarmTypes = new List<EventType>();
        /// <summary>
        /// Returns every EventType whose numeric value lies strictly between 1000 and 2000. The
        /// list is built once and then served from the cache. The same list instance is returned
        /// each time, so a caller that modifies it changes what later callers see.
        /// </summary>
        public static List<EventType> GetAlarmTypes()
        {
            // An empty result is not remembered, so if no value is in range the enum is scanned
            // again on every call.
            if (_alarmTypes.Count > 0)
                return _alarmTypes;
            int typeid = 0;
            foreach (EventType et in Enum.GetValues(typeof(EventType)))
            {
                typeid = (int)et;
                if (typeid > 1000 && typeid < 2000)
                {
                    _alarmTypes.Add(et);
                }
            }
            return _alarmTypes;
        }

        /// <summary>
        /// Joins the localized text of each alarm from vehicle.Device.GetAlarms() with commas,
        /// adding a comma after every entry except the last; no alarms gives an empty string. The
        /// device is passed along so IO-input alarms can show their configured names.
        /// </summary>
        public static string GetVehicleAlarmDesc(Vehicle vehicle)
        {
            StringBuilder alarmDesc = new StringBuilder();
            List<EventType> alarmTypes = vehicle.Device.GetAlarms();
            int idx = 0;
            foreach (EventType et in alarmTypes)
            {
                alarmDesc.Append(Localization.GetEventTypeString(et, vehicle.Device));
                if (idx < alarmTypes.Count - 1)
                {
                    alarmDesc.Append(",");
                }
                idx++;
            }
            return alarmDesc.ToString();
        }

        /// <summary>
        /// Builds a comma-separated status line from the vehicle's nullable flags. Null flags are
        /// skipped, and ACC shows as on or off. Overspeed, GPS invalid and rapid acceleration or
        /// deceleration appear only in their alarm state. Oil volume is always appended last with
        /// two decimals, so 12.5 becomes "12.50".
        /// </summary>
        public static string GetVehicleStatusDesc(Vehicle vehicle, bool withDiskInfo = true)
        {
            StringBuilder txt = new StringBuilder();
            if (withDiskInfo)
            {
                if (vehicle.Status.DiskExists.HasValue)
                {
                    // Each disk entry is the disk label, the disk number, and the exists or
                    // not-exists text in brackets, i.e. label + "1[" + state + "]".
                    txt.Append(string.Format("{0}1[{1}]", Localization.GetLanguageText("strDisk"), (vehicle.Status.DiskExists.Value ? Localization.GetLanguageText("strExists") : Localization.GetLanguageText("strNotExists"))));
                    txt.Append(",");
                }
                if (vehicle.Status.Disk2Exists.HasValue)
                {
                    txt.Append(string.Format("{0}2[{1}]", Localization.GetLanguageText("strDisk"), (vehicle.Status.Disk2Exists.Value ? Localization.GetLanguageText("strExists") : Localization.GetLanguageText("strNotExists"))));
                    txt.Append(",");
                }
            }
            if (vehicle.Status.ACCOpen.HasValue)
            {
                txt.Append(vehicle.Status.ACCOpen.Value ? Localization.GetEnumText(EventType.AccOn) : Localization.GetEnumText(EventType.AccOff));
                txt.Append(",");
            }
            if (vehicle.Status.Overspeed.HasValue && vehicle.Status.Overspeed.Value)
            {
                txt.Append(Localization.GetEnumText(EventType.OverSpeed));
                txt.Append(",");
            }
            if (vehicle.Status.GPSValid.HasValue && !vehicle.Status.GPSValid.Value)
            {
                txt.Append(Localization.GetEnumText(EventType.GPSInvalid));
                txt.Append(",");
            }

            // Only one of rapid acceleration and rapid deceleration is shown; acceleration wins
            // when both are set.
            if (vehicle.Status.RapidAcceleration.HasValue && vehicle.Status.RapidAcceleration.Value)
            {
                txt.Append(Localization.GetEnumText(EventType.RapidAcceleration));
                txt.Append(",");
            }
            else if (vehicle.Status.RapidDeceleration.HasValue && vehicle.Status.RapidDeceleration.Value)
            {
                txt.Append(Localization.GetEnumText(EventType.RapidDeceleration));
                txt.Append(",");
            }

            txt.Append(Localization.GetLanguageText("strOilVolumn"));
            txt.Append(":");
            txt.Append(vehicle.GasNum.ToString("0.00"));

            return txt.ToString().TrimEnd(',');
        }

        /// <summary>
        /// Returns the names of recording channels joined by commas. It returns null when the
        /// device is null, has no channels, or has no channel recording.
        /// </summary>
        public static string GetDeviceRecordStatus(Device dev)
        {
            if (dev == null || dev.Channels.Count == 0)
            {
                return null;
            }
            string recordStatus = null;
            for (int i = 0; i < dev.Channels.Count; i++)
            {
                if (dev.Channels[i].DevRecording)
                {
                    // Appending to a null string yields just the appended text, so the first name
                    // starts the list; the trailing comma is removed below.
                    recordStatus += ((BaseModel)dev.Channels[i]).Name + ",";
                }
            }
            if (!string.IsNullOrWhiteSpace(recordStatus))
            {
                recordStatus = recordStatus.TrimEnd(',');
            }
            return recordStatus;
        }

        /// <summary>
        /// Concatenates a label[text] segment for each non-blank status text on the device, in a
        /// fixed order and with no separator between segments. A null device or one with no
        /// channels gives "". Any exception is logged and gives the literal "Exception".
        /// </summary>
        public static string GetChannelStatus(Device dev)
        {
            try
            {
                if (dev == null || dev.Channels.Count == 0)
                {
                    return "";
                }

                string devStatus = "";

                if (!string.IsNullOrWhiteSpace(dev.RecordingText))
                {
                    devStatus += Localization.GetLanguageText("strRecording") + "[" + dev.RecordingText + "]";
                }

                if (!string.IsNullOrWhiteSpace(dev.VideoLostText))
                {
                    devStatus += Localization.GetLanguageText("EventType_H_VideoLost") + "[" + dev.VideoLostText + "]";
                }

                if (!string.IsNullOrWhiteSpace(dev.MotionText))
                {
                    devStatus += Localization.GetLanguageText("EventType_H_MotionDetection") + "[" + dev.MotionText + "]";
                }

                if (!string.IsNullOrWhiteSpace(dev.VideoMaskText))
                {
                    devStatus += Localization.GetLanguageText("EventType_H_VideoCover") + "[" + dev.VideoMaskText + "]";
                }

                if (!string.IsNullOrWhiteSpace(dev.InputText))
                {
                    devStatus += Localization.GetLanguageText("EventType_H_IOAlarm") + "[" + dev.InputText + "]";
                }

                if (!string.IsNullOrWhiteSpace(dev.OverSpeedText))
                {
                    devStatus += Localization.GetLanguageText("EventType_H_OverSpeedAlarm") + "[" + dev.OverSpeedText + "]";
                }

                if (!string.IsNullOrWhiteSpace(dev.LowSpeedText))
                {
                    devStatus += Localization.GetLanguageText("EventType_H_LowSpeedAlarm") + "[" + dev.LowSpeedText + "]";
                }

                if (!string.IsNullOrWhiteSpace(dev.UrgencyText))
                {
                    devStatus += Localization.GetLanguageText("EventType_H_EmergencyAlarm") + "[" + dev.UrgencyText + "]";
                }

                return devStatus;
            }
            catch (Exception e)
            {
                Logger.Exp(e);
                return "Exception";
            }
        }

        /// <summary>
        /// Joins the localized text of every status in the GPS record with commas; a null record
        /// gives an empty string.
        /// </summary>
        public static string GetGPSDataStatus(GPSData gps)
        {
            if (gps == null)
                return string.Empty;
            StringBuilder sb = new StringBuilder();
            foreach (var status in gps.Statuses)
            {
                sb.Append(Localization.GetEventTypeString(status, null));
                sb.Append(",");
            }
            return sb.ToString().TrimEnd(',');
        }

        /// <summary>
        /// Starts reverse geocoding only when the device has a valid GPS fix and Runtime.Map is
        /// set; otherwise nothing happens and callback is never called. The device, callback and
        /// userData travel to the completion handler in a three-element object array passed as user
        /// state.
        /// </summary>
        public static void UpdateDeviceAddressAsync(Device dev, Action<Device, string, object> callback = null, object userData = null)
        {
            if (dev != null && dev.GPS != null && dev.GPS.IsValid)
            {
                Runtime.Map?.ReverseGeocodingAsync(new GISCore.LatLng()
                {
                    Lat = dev.GPS.LatLng.Lat,
                    Lng = dev.GPS.LatLng.Lng,
                    CoordinateType = (GISCore.CoordinateTypes)dev.GPS.LatLng.Coor
                }, (rs, ud) =>
                {
                    // These indexes must match the order of the array built below: device,
                    // callback, user data.
                    Device device = (ud as object[])[0] as Device;
                    Action<Device, string, object> callback1 = (ud as object[])[1] as Action<Device, string, object>;
                    object userData1 = (ud as object[])[2];

                    // The address is written through AppDispatcher before the caller's callback
                    // runs. The callback itself is not marshalled and runs on whatever thread
                    // completes the geocoding.
                    AppDispatcher.Invoke(() =>
                    {
                        device.GPS.Address = rs;
                    });

                    if (callback1 != null)
                    {
                        callback1(device, rs, userData1);
                    }
                }, new object[] { dev, callback, userData });
            }
        }

        /// <summary>
        /// Forwards to Localization.GetLanguageText.
        /// </summary>
        public static string GetLanguageText(string str)
        {
            return Localization.GetLanguageText(str);
        }
    }

 }
