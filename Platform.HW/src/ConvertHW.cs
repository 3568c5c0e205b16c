/*
 * Converts SDK device network types and server types into the WELTEVIA enums, one case per known
 * value, sending anything else to Unknown. Hardware event types are converted to EventType by
 * adding a fixed numeric offset rather than by a case table. The class has no state, so the
 * methods can be called in any order.
 */
using System;
using WELTEVIA.Fenrolia;

namespace Platform.HW
{
    internal static class ConvertHW
    {
        /// <summary>
        /// Offline and None both map to NetTypes.Unknown, so callers cannot tell an offline device
        /// from one with no network.
        /// </summary>
        public static NetTypes ToNetTypeWELTEVIA(SDKImport.DevNetType nt)
        {
            switch (nt)
            {
                case SDKImport.DevNetType.Offline:
                    return NetTypes.Unknown;
                case SDKImport.DevNetType.None:
                    return NetTypes.Unknown;
                case SDKImport.DevNetType.Cable:
                    return NetTypes.Wire;
                case SDKImport.DevNetType.Wifi:
                    return NetTypes.Wifi;
                case SDKImport.DevNetType.G2:
                    return NetTypes.G2;
                case SDKImport.DevNetType.G3:
                    return NetTypes.G3;
                case SDKImport.DevNetType.G4:
                    return NetTypes.G4;
                case SDKImport.DevNetType.G5:
                    return NetTypes.G5;
                // CableG and WifiG stay distinct combined types and are not folded into Wire or
                // Wifi.
                case SDKImport.DevNetType.CableG:
                    return NetTypes.CableG;
                case SDKImport.DevNetType.WifiG:
                    return NetTypes.WifiG;
                // Any SDK value not listed also maps to Unknown.
                default:
                    return NetTypes.Unknown;
            }
        }

        /// <summary>
        /// Media becomes MediaStream, DownLoad becomes Download and FileServer becomes File; the
        /// other listed values keep their names.
        /// </summary>
        public static ServerType ToSerTypeWELTEVIA(SDKImport.ServerType serType)
        {
            switch (serType)
            {
                case SDKImport.ServerType.Media:
                    return ServerType.MediaStream;
                case SDKImport.ServerType.Store:
                    return ServerType.Store;
                case SDKImport.ServerType.Gateway:
                    return ServerType.Gateway;
                case SDKImport.ServerType.Manager:
                    return ServerType.Manager;
                case SDKImport.ServerType.DownLoad:
                    return ServerType.Download;
                case SDKImport.ServerType.FileServer:
                    return ServerType.File;
                // Unlisted SDK server types map to ServerType.Unknown.
                default:
                    return ServerType.Unknown;
            }
        }

        public static EventType ToEventTypeWELTEVIA(Models.EventTypeHW et)
        {
            // The hardware value is shifted by 1000 before the cast: an EventTypeHW whose value is
            // 5 becomes EventType 1005. Enum.ToObject does not reject results that are not defined
            // EventType members.
            return (EventType)Enum.ToObject(typeof(EventType), (int)et + 1000);
        }
    }
}
