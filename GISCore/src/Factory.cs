/*
 * Maps a map-provider value to a map object bound to the given browser type, and a browser-type
 * value to a browser implementation; both methods return null for any value they do not list.
 */
using System.Windows;

using WebBrowserLib;


namespace GISCore
{
    public static class Factory
    {
        /// <summary>
        /// 获取WebGIS
        /// </summary>
        public static IMap GetWebGIS(MapProviders provider, WebBrowserTypes wb, string cultureKey)
        {
            switch (provider)
            {
                // Google, Baidu, OSM, GoogleUnauthorized and Yandex maps take only the browser
                // type, while Bing also receives cultureKey.
                case MapProviders.Google:
                    return new Map.Google(wb);
                case MapProviders.Baidu:
                    return new Map.Baidu(wb);
                case MapProviders.Bing:
                    return new Map.Bing(wb, cultureKey);
                case MapProviders.OSM:
                    return new Map.OSM(wb);
                case MapProviders.GoogleUnauthorized:
                    return new Map.GoogleUnauthorized(wb);
                case MapProviders.Yandex:
                    return new Map.YandexMaps(wb);
                // Callers must handle null here, because an unlisted provider yields no map.
                default:
                    return null;
            }
        }

        /// <summary>
        /// 获取WebBrowser
        /// </summary>
        public static IWebBrowser GetWebBrowser(WebBrowserTypes wb)
        {
            switch (wb)
            {
                case WebBrowserTypes.IEWPF:
                    return new IEWPF();
                case WebBrowserTypes.CefSharp:
                    return new Browser.CefSharp();
            }

            // Reached for any browser type other than IEWPF or CefSharp.
            return null;
        }
    }
}
