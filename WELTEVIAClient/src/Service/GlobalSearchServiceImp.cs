/*
 * Searches vehicles, fleets and alarms for a keyword in parallel and streams the matches to a
 * callback. StartSearch returns at once after starting three tasks. Each task calls the callback
 * with its model type and its matches only when it finds any, then counts itself finished under a
 * lock. The third task to finish clears IsSearching and sends a final callback with Unknown, null
 * and true. A new search is refused while one is running.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Events;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Model;
using VSBase;
using VSBase.Log;

namespace WELTEVIAClient.Service
{
    [Export(typeof(IGlobalSearchService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    class GlobalSearchServiceImp : IGlobalSearchService
    {
        [Import]
        private IAlarmService _alarmService;

        public bool IsSearching { get; private set; }

        /// <summary>
        /// Static, so it is shared by all instances; it guards each search's finished counter and
        /// final callback.
        /// </summary>
        private static readonly object CallbackFinishedLocker = new object();

        public GlobalSearchError StartSearch(string keyword, GlobalSearchResultCallback callback)
        {
            try
            {
                // Returns Searching until the running search's final callback is sent. A null
                // keyword throws before IsSearching is set, so it returns Exception and leaves
                // searching off.
                if (IsSearching) return GlobalSearchError.Searching;

                keyword = keyword.ToLower();


                IsSearching = true;
                //车辆和设备信息可能更新，因此不缓存
                int taskFinishedCount = 0;


                // Vehicles are read fresh for each search and matched case-insensitively by
                // lowercasing both sides, on vehicle name, device number or device name.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        var data = DataEntry.Instance.GetAll<Vehicle>();
                        var result = data.FindAll(v => v.Name.ToLower().Contains(keyword) || v.Device != null && (v.Device.DeviceNo.ToLower().Contains(keyword) || v.Device.Name.ToLower().Contains(keyword)));
                        if (result.Count > 0)
                        {
                            // Result callbacks run on pool threads and may arrive in any order, or
                            // at the same time; only the final callback is serialized by the lock.
                            callback(ModelTypes.Vehicle, result, false);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Exp(ex);
                    }
                    finally
                    {
                        lock (CallbackFinishedLocker)
                        {
                            // The counter is a local shared by the three closures. Reaching 3
                            // means every task has passed its finally block, even after an
                            // exception, so the final callback is sent once per search, while the
                            // lock is held.
                            if (++taskFinishedCount == 3)
                            {
                                IsSearching = false;
                                callback(ModelTypes.Unknown, null, true);
                            }
                        }
                    }
                });

                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        var data = DataEntry.Instance.GetAll<Fleet>();
                        var result = data.FindAll(f => f.Name.ToLower().Contains(keyword));
                        if (result.Count > 0)
                        {
                            callback(ModelTypes.Fleet, result, false);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Exp(ex);
                    }
                    finally
                    {
                        lock (CallbackFinishedLocker)
                        {
                            if (++taskFinishedCount == 3)
                            {
                                IsSearching = false;
                                callback(ModelTypes.Unknown, null, true);
                            }
                        }
                    }
                });


                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // Without an imported alarm service, the alarm task finds nothing but
                        // still counts as finished.
                        if (this._alarmService != null)
                        {
                            var data = this._alarmService.Alarms;
                            // Alarms match on device number or name, or on description when one is
                            // present.
                            var result = data.FindAll(a => (a.Device.DeviceNo.ToLower().Contains(keyword) || a.Name.ToLower().Contains(keyword) || a.Description?.ToLower().Contains(keyword) == true));
                            if (result.Count > 0)
                            {
                                callback(ModelTypes.EventInfo, result, false);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Exp(ex);
                    }
                    finally
                    {
                        lock (CallbackFinishedLocker)
                        {
                            if (++taskFinishedCount == 3)
                            {
                                IsSearching = false;
                                callback(ModelTypes.Unknown, null, true);
                            }
                        }
                    }
                });

                return GlobalSearchError.Success;


            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return GlobalSearchError.Exception;
            }
        }
    }
}
