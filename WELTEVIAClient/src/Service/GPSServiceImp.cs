/*
 * Refreshes a device's address when a valid GPS update arrives, at most once per 300 seconds after
 * that device's last address update, through a subscription made in the constructor. Start and
 * Stop only set and check a started flag and do not affect the subscription.
 */
using System;
using System.ComponentModel.Composition;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Events;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Model;
using WELTEVIA.Model.Events;
using VSBase;
using VSBase.Log;

namespace WELTEVIAClient.Service
{
    [Export(typeof(IGPSService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    class GPSServiceImp : IGPSService
    {
        private bool _started = false;

        public GPSServiceImp()
        {

            // The aggregator comes from the global ServiceLocator; if it is null, no subscription
            // is made.
            var ep = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<Prism.Events.IEventAggregator>();
            ep?.GetEvent<DeviceGPSChangedEvent>().Subscribe(e =>
            {
                try
                {
                    if (e == null || e.Device == null || e.Device.GPS == null || !e.Device.GPS.IsValid) return;
                    // For example, a fix 200 seconds after the last address update is skipped,
                    // while one at 300 seconds or later triggers the refresh.
                    if ((DateTime.Now - e.Device.GPS.AddressLastUpdateTime).TotalSeconds < 300) return;
                    WELTEVIA.Infrastructure.Helper.UpdateDeviceAddressAsync(e.Device, null);
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            });
        }

        public void Start()
        {
            try
            {
                if (_started) return;
                _started = true;

            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        public void Stop()
        {
            try
            {
                if (!_started) return;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
    }
}
