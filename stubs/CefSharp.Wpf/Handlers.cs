// Stand-in for CefSharp's download and popup handlers (the embedded Chromium browser library):
// IDownloadHandler, ILifeSpanHandler and the DownloadHandler and LifeSpanHandler that UCCef
// installs on the browser control. The stand-in browser loads no page, so it neither downloads nor
// opens popups, and these hold nothing.
namespace CefSharp
{
    public interface IDownloadHandler
    {
    }

    public interface ILifeSpanHandler
    {
    }

    public class DownloadHandler : IDownloadHandler
    {
    }

    public class LifeSpanHandler : ILifeSpanHandler
    {
    }
}
