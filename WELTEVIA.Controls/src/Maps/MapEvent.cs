/*
 * Defines Prism pub/sub events to add, remove or focus a map vehicle, each carrying the vehicle in
 * one shared argument class.
 */
using Prism.Events;
using WELTEVIA.Model;

namespace WELTEVIA.Controls.Maps
{
	class AddVehicleEvent : PubSubEvent<VehicleEventArgs>
	{
	}

	class RemoveVehicleEvent : PubSubEvent<VehicleEventArgs>
	{
	}

	class VehicleEventArgs
	{
		public WELTEVIA.Model.Vehicle Vehicle { get; set; }
	}

	class FocusVehicleEvent : PubSubEvent<VehicleEventArgs>
	{ }
}
