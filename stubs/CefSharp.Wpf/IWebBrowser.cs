// Stand-in for CefSharp's CefSharp.IWebBrowser (the embedded Chromium browser library): the browser
// control as the handlers see it. The callers use no member of it.
namespace CefSharp
{
    public interface IWebBrowser
    {
    }
}
