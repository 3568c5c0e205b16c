/*
 * A user control that replaces its content with an embedded browser. On its first load it
 * navigates to a data-configuration URL that the data service builds from the configured culture.
 */
using System.ComponentModel.Composition;
using System.Reflection;
using System.Windows.Controls;
using WELTEVIA.DataCore;
using WELTEVIA.Infrastructure.LocalParam;
using WebBrowserLib;

namespace WELTEVIA.DataConfig.Views
{
    [Export("ModuleDataConfig")]
    public partial class Shell : UserControl
    {
        private IWebBrowser _webBrowser;
        private bool _isInited;

        public Shell()
        {
            InitializeComponent();

            Loaded += Shell_Loaded;

            _webBrowser = new UCCef();
            Content = _webBrowser;
        }

        private void Web_Navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
        }

        private void Shell_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Loaded can fire again whenever the control re-enters the visual tree, so the flag
            // limits navigation to the first load.
            if (!_isInited)
            {
                _isInited = true;
                string url = DataEntry.Instance.DataService.GetDataConfigUrl(LocalParamManager.Config.Normal.Culture);
                // Shortens the culture code in the URL, so a URL containing "ru_RU" ends up
                // containing "RU".
                url = url.Replace("ru_RU", "RU");
                _webBrowser.Navigate(url);
            }
        }

        /// <summary>
        /// Reads the WPF WebBrowser's private ActiveX field by reflection and sets that object's
        /// Silent property. Nothing happens if the field or its value is null.
        /// </summary>
        private void SetWebBrowserSilent(WebBrowser webBrowser, bool silent)
        {
            FieldInfo fi = typeof(WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
            if (fi != null)
            {
                object browser = fi.GetValue(webBrowser);
                if (browser != null)
                {
                    browser.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null,
                        browser, new object[] { silent });
                }
            }
        }
    }
}
