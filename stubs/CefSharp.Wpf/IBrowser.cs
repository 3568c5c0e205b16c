// Stand-in for CefSharp's CefSharp.IBrowser (the embedded Chromium browser library): the browser
// instance a handler is given; only the members the keyboard handler calls.
namespace CefSharp
{
    public interface IBrowser
    {
        void ShowDevTools();

        void Reload(bool ignoreCache = false);
    }
}
