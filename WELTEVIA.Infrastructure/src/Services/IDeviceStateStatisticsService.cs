/*
 * Contract for a service exposing observable online, offline and alarm device collections, started
 * through Start, and raising StateStatisticesChanged with itself so handlers can read all three.
 */
using System.Collections.ObjectModel;
using WELTEVIA.Model;

namespace WELTEVIA.Infrastructure.Services
{
    public interface IDeviceStateStatisticsService
    {
        /// <summary>
        /// 在线设备
        /// </summary>
        ObservableCollection<Device> OnlineDevices { get; }

        /// <summary>
        /// 离线设备
        /// </summary>
        ObservableCollection<Device> OfflineDevices { get; }

        /// <summary>
        /// 报警设备
        /// </summary>
        ObservableCollection<Device> AlarmDevices { get; }

        event System.Action<IDeviceStateStatisticsService> StateStatisticesChanged;

        void Start();
    }
}
