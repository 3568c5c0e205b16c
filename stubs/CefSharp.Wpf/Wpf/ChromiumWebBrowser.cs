// Stand-in for CefSharp's CefSharp.Wpf.ChromiumWebBrowser (the embedded Chromium browser control
// for WPF, assembly CefSharp.Wpf). A plain WPF control: it hosts no page, runs no script and
// raises no events. It holds the address and handlers it is given; script calls do not throw.
using System.Threading.Tasks;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        public ChromiumWebBrowser()
        {
            JavascriptObjectRepository = new JavascriptObjectRepository();
        }

        /// <summary>
        /// Address of the page. The stand-in only holds it; nothing is loaded.
        /// </summary>
        public string Address { get; set; }

        public IDownloadHandler DownloadHandler { get; set; }

        public ILifeSpanHandler LifeSpanHandler { get; set; }

        public IKeyboardHandler KeyboardHandler { get; set; }

        /// <summary>
        /// Objects registered here would be reachable from the page's script.
        /// </summary>
        public JavascriptObjectRepository JavascriptObjectRepository { get; private set; }

        /// <summary>
        /// Runs the script in the page without waiting for a result. The stand-in has no page, so
        /// the script is dropped.
        /// </summary>
        public void ExecuteScriptAsync(string script)
        {
        }

        /// <summary>
        /// Runs the script in the page and gives its result. The stand-in has no script engine: the
        /// response is always unsuccessful and carries no result.
        /// </summary>
        public Task<JavascriptResponse> EvaluateScriptAsync(string script)
        {
            return Task.FromResult(new JavascriptResponse { Success = false });
        }

        /// <summary>
        /// Opens the developer tools. The stand-in has none.
        /// </summary>
        public void ShowDevTools()
        {
        }
    }
}
