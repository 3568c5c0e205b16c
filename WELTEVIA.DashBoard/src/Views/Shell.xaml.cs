/*
 * Hosts the dashboard web page inside an exported user control. The constructor swaps the XAML
 * content for a WebBrowserLib browser. The first Loaded event fetches a culture-specific URL,
 * rewrites one locale token and navigates with a random query value.
 */
using System;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using WELTEVIA.DataCore;
using WebBrowserLib;
namespace WELTEVIA.DashBoard.Views
{
    /// <summary>
    /// Shell.xaml 的交互逻辑
    /// </summary>
    [Export("ModuleDashBoard")]
    public partial class Shell : UserControl
    {
        #region common

        private IWebBrowser _webBrowser;

        /// <summary>
        /// 界面是否加载完成
        /// </summary>
        private bool _isInited;

        #endregion common

        #region public method

        public Shell()
        {
            this.InitializeComponent();
            this.Loaded += Shell_Loaded;
            // Setting Content after InitializeComponent replaces whatever the XAML placed there.
            _webBrowser = new WebBrowserLib.UCCef();
            this.Content = _webBrowser;
        }

        #endregion public method

        #region private method

        private void Web_Navigating(object sender, NavigatingCancelEventArgs e)
        {
        }

        private void Shell_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!_isInited)
                {
                    // This is set before the lookup, so a failing lookup is not retried when
                    // Loaded fires again on re-entry to the visual tree.
                    _isInited = true;
                    string url = DataEntry.Instance.DataService.GetDashBoardUrl(Infrastructure.LocalParam.LocalParamManager.Config.Normal.Culture);
                    // For example, "…ru_RU…" becomes "…RU…", and other cultures pass through
                    // unchanged.
                    url = url.Replace("ru_RU", "RU");
                    // 不加rand参数，可能使用缓存。
                    if (!string.IsNullOrWhiteSpace(url))
                    {
                        string token  = Guid.NewGuid().ToString("N");
                        // With URL "…?x=1" and a 32-hex-digit token, the result is
                        // "…?x=1&rand=<token>". The joiner is always "&".
                        _webBrowser.Navigate(string.Format("{0}&rand={1}", url, token));
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void SetWebBrowserSilent(System.Windows.Controls.WebBrowser webBrowser, bool silent)
        {
            // This reads the ActiveX object from a non-public WPF field and sets its Silent
            // property late-bound. If the field or its value is null, nothing happens.
            FieldInfo fi = typeof(System.Windows.Controls.WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
            if (fi != null)
            {
                object obj = fi.GetValue(webBrowser);
                if (obj != null)
                {
                    obj.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, obj, new object[] { silent });
                }
            }
        }

        #endregion private method
    }
}
