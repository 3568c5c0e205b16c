using WebBrowserLib;

namespace GISCore.Map
{
    /// <summary>
    /// Yandex map in the embedded browser: WGS-84 points shown as they are, like OSM.
    /// </summary>
    public class YandexMaps : OSM
    {
        public YandexMaps(WebBrowserTypes wb) : base(wb)
        {
        }

        public override MapProviders MapProvider => MapProviders.Yandex;
    }
}
