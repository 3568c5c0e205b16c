/*
 * Callback for track queries; each call gives a device, a GPS point and the current phase.
 */
namespace WELTEVIA.DataCore.GPS
{
    public delegate void TrackQueryCallback(Model.Device dev, Model.GPSData gps, TrackQueryCallbackEventType et);
    public enum TrackQueryCallbackEventType
    { 
        Starting,
        Transfering,
        Finished,
        Failed
    }
}
