using WebBrowserLib;

namespace GISCore.Map
{
    /// <summary>
    /// Google map in the embedded browser: inside China its imagery is shifted to GCJ-02 and its
    /// zoom levels run 1 to 21, as Bing's do, so it takes BingWeb's rules.
    /// </summary>
    public class Google : BingWeb
    {
        public Google(WebBrowserTypes wb) : base(wb)
        {
        }

        public override MapProviders MapProvider => MapProviders.Google;

        public override CoordinateTypes CoordinateType => CoordinateTypes.Google;
    }
}
