/*
 * Shows the message center as a web page in the Shell's browser control. The first Loaded event
 * fetches the URL for the configured culture and navigates there; later Loaded events do nothing,
 * exceptions are swallowed, and a blank URL loads nothing.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using WELTEVIA.DataCore;
using WELTEVIA.Infrastructure.LocalParam;

namespace WELTEVIA.Message.Views
{
    [Export("ModuleMessage")]
    public partial class Shell : UserControl
    {
        private bool _isInited;

        public Shell()
        {
            InitializeComponent();
            Loaded += Shell_Loaded;
        }

        /// <summary>
        /// The platform's page is loaded once, when the Shell is first shown, as the Reports Shell does.
        /// </summary>
        private void Shell_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!_isInited)
                {
                    // The flag is set before the fetch, so a failed fetch is not tried again.
                    _isInited = true;
                    var url = DataEntry.Instance.DataService.GetMessageUrl(LocalParamManager.Config.Normal.Culture);
                    if (!string.IsNullOrWhiteSpace(url))
                    {
                        // The '&' assumes the URL already has a query; the random GUID makes each
                        // load's address different.
                        web.Navigate(url + "&rand=" + Guid.NewGuid().ToString("N"));
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
