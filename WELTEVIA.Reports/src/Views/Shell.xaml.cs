/*
 * Hosts the reports page in a browser control exported as "ModuleReport". On first load, it asks
 * the data service for the report URL for the configured culture, rewrites the culture code and
 * navigates there. A helper can use reflection to put the underlying COM browser into silent mode.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using WebBrowserLib;
using WELTEVIA.DataCore;
using WELTEVIA.Infrastructure.LocalParam;

namespace WELTEVIA.Reports.Views
{
    [Export("ModuleReport")]
    public partial class Shell : UserControl
    {
        IWebBrowser _webBrowser;
        /// <summary>
        /// Set before the URL is fetched, so later Loaded events never navigate again, even if the
        /// first attempt threw. WPF raises Loaded each time the control re-enters the visual tree.
        /// </summary>
        private bool _isInited;
        public Shell()
        {
            InitializeComponent();
            Loaded += Shell_Loaded;
        }

        private void Web_Navigating(object sender, NavigatingCancelEventArgs e)
        {
        }

        private void Shell_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!_isInited)
                {
                    _isInited = true;
                    var urlReport = DataEntry.Instance.DataService.GetReportUrl(LocalParamManager.Config.Normal.Culture);
                    // Turns any ru_RU culture code inside the URL into RU.
                    urlReport = urlReport.Replace("ru_RU", "RU");

                    if (!string.IsNullOrWhiteSpace(urlReport))
                    {
                        // Format "N" gives 32 hex digits without hyphens, so every request URL
                        // differs.
                        var rand = System.Guid.NewGuid().ToString("N");
                        web.Navigate(urlReport + "&rand=" + rand + "&p=pc");
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void SetWebBrowserSilent(System.Windows.Controls.WebBrowser webBrowser, bool silent)
        {
            var fiComWebBrowser = typeof(System.Windows.Controls.WebBrowser).GetField("_axIWebBrowser2",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (fiComWebBrowser != null)
            {
                var objComWebBrowser = fiComWebBrowser.GetValue(webBrowser);
                if (objComWebBrowser != null)
                {
                    objComWebBrowser.GetType().InvokeMember("Silent", System.Reflection.BindingFlags.SetProperty, null, objComWebBrowser, new object[] { silent });
                }
            }
        }
    }
}
