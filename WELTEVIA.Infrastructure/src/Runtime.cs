/*
 * Process-wide static registry of shared services and session state. The services are the event
 * aggregator, service locator, region manager, the download, window, alarm, module and search
 * services, and the map. The session state covers the current user, device brand, exit flags and
 * player mode. Every property is a plain settable static with no checks, so readers depend on it
 * being assigned before use; Helper, for example, calls Runtime.Map only through a
 * null-conditional.
 */
using GISCore;
using Prism.Events;
using Prism.Regions;
using System;
using WELTEVIA.Fenrolia;
using WELTEVIA.Model;
using WELTEVIA.Infrastructure.Services;

namespace WELTEVIA.Infrastructure
{
    public static class Runtime
    {
        public static IEventAggregator EventAggregator { get; set; }

        public static Microsoft.Practices.ServiceLocation.IServiceLocator ServiceLocator { get; set; }

        /// <summary>
        /// Lazy defers creating the region manager until Value is first read.
        /// </summary>
        public static Lazy<IRegionManager> RegionManager { get; set; }

        public static IDownloadService DownloadService { get; set; }

        public static IWindowService WindowService { get; set; }

        public static IAlarmService AlarmService { get; set; }

        public static IModuleManager ModuleManager { get; set; }

        public static IGlobalSearchService SearchService { get; set; }

        public static IMap Map { get; set; }

        public static bool ExitApp { get; set; }

        public static bool CancelExitApp { get; set; }

        public static bool IsPlayerMode { get; set; }

        public static User CurrentUser { get; set; }

        public static DeviceBrands CurrentDeviceBrands { get; set; }

        public static string VersionInfo { get; set; }
    }
}
