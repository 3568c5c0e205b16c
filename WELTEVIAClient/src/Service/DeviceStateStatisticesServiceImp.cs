/*
 * Refreshes three device lists, for online, offline and alarming devices, from the data store
 * every ten seconds on a background task until Runtime.ExitApp becomes true. Each pass replaces
 * the lists' contents on the synchronization context captured in Start and then notifies
 * StateStatisticesChanged listeners. Each call to Start launches its own loop.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using WELTEVIA.DataCore;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Model;
using VSBase;

namespace WELTEVIAClient.Service
{
    /// <summary>
    /// 设备状态统计服务
    /// </summary>
    [Export(typeof(IDeviceStateStatisticsService)), PartCreationPolicy(CreationPolicy.Shared)]
    class DeviceStateStatisticesServiceImp : IDeviceStateStatisticsService
    {
        /// <summary>
        /// These collection instances are only cleared and refilled, never replaced, so views bound
        /// to the properties stay attached across refreshes.
        /// </summary>
        private ObservableCollection<Device> _onlineDevices = new ObservableCollection<Device>();
        private ObservableCollection<Device> _offlineDevices = new ObservableCollection<Device>();
        private ObservableCollection<Device> _alarmDevices = new ObservableCollection<Device>();

        /// <summary>
        /// 在线设备
        /// </summary>
        public ObservableCollection<Device> OnlineDevices { get { return _onlineDevices; } }

        /// <summary>
        /// 离线设备
        /// </summary>
        public ObservableCollection<Device> OfflineDevices { get { return _offlineDevices; } }

        /// <summary>
        /// 报警设备
        /// </summary>
        public ObservableCollection<Device> AlarmDevices { get { return _alarmDevices; } }

        /// <summary>
        /// 设备状态统计发生变化
        /// </summary>
        public event Action<IDeviceStateStatisticsService> StateStatisticesChanged;

        /// <summary>
        /// 启动状态统计服务
        /// </summary>
        public void Start()
        {
            try
            {
                // With no current context, as on a non-UI thread, a plain SynchronizationContext
                // is used, whose Send runs the delegate directly on the loop thread.
                var ui = SynchronizationContext.Current ?? new SynchronizationContext();
                Task task = Task.Factory.StartNew(() =>
                {
                    try
                    {
                        while (!Runtime.ExitApp)
                        {
                            // The first refresh comes ten seconds after Start, so the lists stay
                            // empty until then.
                            Thread.Sleep(10000);
                            List<Device> devs = DataEntry.Instance.GetAll<Device>();
                            // The ObservableCollections are cleared and refilled on the thread
                            // that called Start (the UI thread), so bound views see each refresh whole.
                            ui.Send(_ =>
                            {
                            this.OnlineDevices.Clear();
                            // Online means any state other than Offline or Unknown, so a device in
                            // Alarm state appears both here and in AlarmDevices, and an Unknown
                            // device appears in none of the three lists.
                            this.OnlineDevices.AddRange(devs.FindAll(d => d.State != DeviceStates.Offline && d.State != DeviceStates.Unknown));
                            this.OfflineDevices.Clear();
                            this.OfflineDevices.AddRange(devs.FindAll(d => d.State == DeviceStates.Offline));
                            this.AlarmDevices.Clear();
                            this.AlarmDevices.AddRange(devs.FindAll(d => d.State == DeviceStates.Alarm));
                            }, null);
                            // Handlers run asynchronously on a pool thread.
                            var handler = this.StateStatisticesChanged;
                            if (handler != null) Task.Run(() => handler(this));
                        }
                    }
                    catch (Exception ex)
                    {
                        // Because the catch sits outside the while loop, any exception is logged
                        // and ends the refresh for good.
                        Log.Logger.Exp(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
    }
}
