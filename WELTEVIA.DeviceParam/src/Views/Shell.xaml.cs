/*
 * Shows a device web page in the web control, chosen on first load: a send-text page, an alarm
 * evidence page, or the parameter page. Shell_Loaded builds the URL through DataEntry's data
 * service from the configured culture and this view's device number, suffix, firmware filter and
 * alarm id. The _isInited flag stops later Loaded events from navigating the send-text and
 * parameter pages again.
 */
using System;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Prism.Regions;
using WELTEVIA.DataCore;
using WELTEVIA.Infrastructure.LocalParam;
using WebBrowserLib;

namespace WELTEVIA.DeviceParam.Views {
    [Export("ModuleDeviceParam")]
    public partial class Shell : UserControl, INavigationAware {
        private readonly string _deviceNo;
        IWebBrowser _webBrowser = null;
        string _alarmId;
        string _par;
        string _fw;

        bool _isInited;
        public Shell(string DeviceNo, string par = null, string fw = "all", string alarmId = null) {
            InitializeComponent();
            _par = par;
            _deviceNo = DeviceNo;
            // A firmware value of "Unknow" is treated like the default "all", which later becomes
            // the js query value.
            _fw = fw == "Unknow" ? "all" : fw;
            this.Loaded += Shell_Loaded;
            _alarmId = alarmId;
        }

        private void Web_Navigating(object sender, NavigatingCancelEventArgs e) {
        }

        private void Shell_Loaded(object sender, RoutedEventArgs e) {
            try {
                if (!_isInited && _par == "-send-txt") {
                    _isInited = true;
                    string url = DataEntry.Instance.DataService.GetDeviceSendTxtUrl(LocalParamManager.Config.Normal.Culture, _deviceNo);
                    if (!string.IsNullOrWhiteSpace(_par)) {
                        // Inserts the suffix into the path, e.g. "-send-txt" turns
                        // "device-parameter" into "device-parameter-send-txt".
                        url = url.Replace("device-parameter", "device-parameter" + _par);
                    }

                    if (!string.IsNullOrWhiteSpace(url)) {
                        // A fresh 32-hex-digit GUID makes every request URL differ from any
                        // earlier one, so a cached copy is not matched.
                        var rand = Guid.NewGuid().ToString("N");
                        web.Navigate(url + "&rand=" + rand);
                    }
                } else if (!_isInited && _par == "-evidence") {
                    var device = DataEntry.Instance.FindModel<Model.Device>(d => d.DeviceNo == _deviceNo);
                    // If no device matches or it has no StoreSer, this throws, the catch below
                    // swallows it and no navigation happens.
                    string url = DataEntry.Instance.DataService.GetDeviceEvidenceUrl(LocalParamManager.Config.Normal.Culture, _deviceNo, ((Model.BaseModel)device.StoreSer).ID, _alarmId);
                    if (!string.IsNullOrWhiteSpace(url)) {
                        var rand = Guid.NewGuid().ToString("N");
                        web.Navigate(url + "&rand=" + rand);
                    }
                } else if (!_isInited) {
                    _isInited = true;
                    string url = DataEntry.Instance.DataService.GetDeviceParamsUrl(LocalParamManager.Config.Normal.Culture, _deviceNo);
                    if (!string.IsNullOrWhiteSpace(_par)) {
                        url = url.Replace("device-parameter", "device-parameter" + _par);
                    }
                    // Example: fw "all" yields "...&js=all&template=1&rand=<guid>" once the random
                    // part is added.
                    url = url + "&js=" + _fw;
                    url += ("&template=1");
                    if (!string.IsNullOrWhiteSpace(url)) {
                        var rand = Guid.NewGuid().ToString("N");
                        web.Navigate(url + "&rand=" + rand);
                    }
                }
                UpdateLayout();
                UpdateDefaultStyle();
            } catch (Exception) { }
        }
        /// <summary>
        /// Reaches the private ActiveX browser object by reflection to set its Silent property;
        /// does nothing when the field or object is missing.
        /// </summary>
        private void SetWebBrowserSilent(System.Windows.Controls.WebBrowser webBrowser, bool silent) {
            FieldInfo fi = typeof(System.Windows.Controls.WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
            if (fi != null) {
                object browser = fi.GetValue(webBrowser);
                if (browser != null)
                    browser.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, browser, new object[] { silent });
            }
        }


        public void OnNavigatedTo(NavigationContext navigationContext) {
            // Any non-empty aibox parameter selects the parameter page with the "-aibox" suffix,
            // provided this runs before the first Loaded handling sets _isInited.
            if (!string.IsNullOrEmpty(navigationContext.Parameters["aibox"]?.ToString())) {
                _par = "-aibox";
            }
        }

        public bool IsNavigationTarget(NavigationContext navigationContext) {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext) {
        }
    }
}
