using WebBrowserLib;

namespace GISCore.Map
{
    /// <summary>
    /// Google map loaded without an API key: the same coordinates and zoom as Google.
    /// </summary>
    public class GoogleUnauthorized : Google
    {
        public GoogleUnauthorized(WebBrowserTypes wb) : base(wb)
        {
        }

        public override MapProviders MapProvider => MapProviders.GoogleUnauthorized;
    }
}
