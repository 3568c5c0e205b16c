/*
 * Prism event whose payload carries a single Vehicle, named for the live page.
 */
using Prism.Events;
using WELTEVIA.Model;

namespace WELTEVIA.Infrastructure.Events
{
    public class FocusVehicleEventLivePage : PubSubEvent<FocusVehicleEventLivePageArgs> { }

    public class FocusVehicleEventLivePageArgs
    {
        public Vehicle Vehicle { get; set; }
    }
}
