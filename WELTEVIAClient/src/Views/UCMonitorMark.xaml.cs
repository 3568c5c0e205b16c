/*
 * Renders the marker button for one monitor and, outside player mode, a context menu that loads a
 * module onto that monitor's screen or closes the module already there. The Loaded handler takes
 * the MonitorItem from DataContext and keeps it in _monitor. Every menu and shutdown handler reads
 * _monitor, so they rely on Loaded having run first. A successful load records the module type on
 * the MonitorItem and checks only the chosen menu item. A shutdown reported by the module manager
 * for the recorded type resets it to None. On the primary screen the button gets a flat style and
 * opens no menu.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.ComponentModel.Composition;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure.Services;
using VSBase;
using VSBase.Log;
using WELTEVIAClient.ViewModels;
using WELTEVIA.Infrastructure;

namespace WELTEVIAClient.Views
{
    public partial class UCMonitorMark : UserControl
    {
        /// <summary>
        /// Set from DataContext in the Loaded handler and null before that. A handler that reads it
        /// earlier throws, and its try block logs the exception.
        /// </summary>
        private MonitorItem _monitor;
        /// <summary>
        /// Built in code and shown by setting IsOpen in btnMonitor_Click.
        /// </summary>
        private ContextMenu _cmenu = new ContextMenu();

        public UCMonitorMark()
        {
            InitializeComponent();

            this.Loaded += UCMonitorMark_Loaded;

            // In player mode no items are added, so the menu stays empty.
            if (!Runtime.IsPlayerMode)
            {
                //for client
                MenuItem mi = new MenuItem()
                {
                    Header = "Close"
                };
                // Shuts down only when a module is recorded. Either way every item is then
                // unchecked, since no module is loaded afterwards.
                mi.Click += (object s, RoutedEventArgs e) =>
                {
                    try
                    {
                        if (_monitor.ModuleType != ModuleTypes.None)
                        {
                            Runtime.ModuleManager.ShutDownModule(_monitor.Screen);
                            _monitor.ModuleType = ModuleTypes.None;
                        }

                        ClearMenuiChecked();
                    }
                    catch (Exception ex)
                    {
                        Logger.Exp(ex);
                    }
               };
                _cmenu.Items.Add(mi);

                // Each load item follows the same pattern: ask the module manager to load its type
                // onto this screen. Only on a true result does it record the type and check this
                // item alone. On false, the previous type and check mark stay.
                mi = new MenuItem() { Header = this.GetLangText("strModuleLive") };
                mi.Click += (object s, RoutedEventArgs e) =>
                {
                    try
                    {
                        if (Runtime.ModuleManager.LoadModuleToScreen(ModuleTypes.Live, _monitor.Screen))
                        {
                            _monitor.ModuleType = ModuleTypes.Live;
                            ClearMenuiChecked();
                            (s as MenuItem).IsChecked = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Exp(ex);
                    }
                };
                _cmenu.Items.Add(mi);

                mi = new MenuItem() { Header = this.GetLangText("strModulePlayback") };              

                mi.Click += (object s, RoutedEventArgs e) =>
                {
                    try
                    {
                        if (Runtime.ModuleManager.LoadModuleToScreen(ModuleTypes.Playback, _monitor.Screen))
                        {
                            _monitor.ModuleType = ModuleTypes.Playback;
                            ClearMenuiChecked();
                            (s as MenuItem).IsChecked = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Exp(ex);
                    }
                };
                _cmenu.Items.Add(mi);

                mi = new MenuItem() { Header = this.GetLangText("strModuleReport") };
                mi.Click += (object s, RoutedEventArgs e) =>
                {

                    try
                    {
                        if (Runtime.ModuleManager.LoadModuleToScreen(ModuleTypes.Report, _monitor.Screen))
                        {
                            _monitor.ModuleType = ModuleTypes.Report;
                            ClearMenuiChecked();
                            (s as MenuItem).IsChecked = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Exp(ex);
                    }
                };
                _cmenu.Items.Add(mi);

                mi = new MenuItem() { Header = this.GetLangText("strDataManagement") };
                mi.Click += (object s, RoutedEventArgs e) =>
                {

                    try
                    {
                        if (Runtime.ModuleManager.LoadModuleToScreen(ModuleTypes.DataConfig, _monitor.Screen))
                        {
                            _monitor.ModuleType = ModuleTypes.DataConfig;
                            ClearMenuiChecked();
                            (s as MenuItem).IsChecked = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Exp(ex);
                    }
                };
                _cmenu.Items.Add(mi);

                mi = new MenuItem() { Header = this.GetLangText("strModuleDownload") };
                mi.Click += (object s, RoutedEventArgs e) =>
                {
                    try
                    {
                        if (Runtime.ModuleManager.LoadModuleToScreen(ModuleTypes.Download, _monitor.Screen))
                        {
                            _monitor.ModuleType = ModuleTypes.Download;
                            ClearMenuiChecked();
                            (s as MenuItem).IsChecked = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Exp(ex);
                    }
                };
                _cmenu.Items.Add(mi);

                mi = new MenuItem() { Header = this.GetLangText("strAlarm") };
                mi.Click += (object s, RoutedEventArgs e) =>
                {
                    try
                    {
                        if (Runtime.ModuleManager.LoadModuleToScreen(ModuleTypes.Alarm, _monitor.Screen))
                        {
                            _monitor.ModuleType = ModuleTypes.Alarm;
                            ClearMenuiChecked();
                            (s as MenuItem).IsChecked = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Exp(ex);
                    }
                };
                _cmenu.Items.Add(mi);

                // Loads ModuleTypes.DataConfig, the same type as the strDataManagement item.
                // Either item records that type, and only the clicked one is checked.
                mi = new MenuItem() { Header = this.GetLangText("strModuleConfig") };
                mi.Click += (object s, RoutedEventArgs e) =>
                {
                    try
                    {
                        if (Runtime.ModuleManager.LoadModuleToScreen(ModuleTypes.DataConfig, _monitor.Screen))
                        {
                            _monitor.ModuleType = ModuleTypes.DataConfig;
                            ClearMenuiChecked();
                            (s as MenuItem).IsChecked = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Exp(ex);
                    }
                };
                _cmenu.Items.Add(mi);
            }


            // Sets the size and offset of the notice badge on the monitor button.
            btnMonitor.MessageNoticeSize = 6;
            btnMonitor.MessageNoticeMargin = new Thickness(0, -4, -4, 0);


            // Stays subscribed for the control's lifetime. The check compares only the module type
            // with the recorded one; screenIndex is not read. A match clears the record and every
            // check mark.
            Runtime.ModuleManager.AfterModuleShutdown += (mt, screenIndex) =>
            {
                try
                {
                    if (mt == _monitor.ModuleType)
                    {
                        _monitor.ModuleType = ModuleTypes.None;
                        ClearMenuiChecked();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            };
        }

        /// <summary>
        /// Unchecks every item, the Close item included. Only MenuItems are ever added, so the cast
        /// holds. With no items, as in player mode, it does nothing.
        /// </summary>
        private void ClearMenuiChecked()
        {
            try
            {
                foreach (var oItem in _cmenu.Items)
                {
                    (oItem as MenuItem).IsChecked = false;
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void UCMonitorMark_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The as cast yields null if DataContext is not a MonitorItem. The next line then
                // throws, and the catch logs it. The primary-screen style is applied once here.
                _monitor = this.DataContext as ViewModels.MonitorItem;
                //主屏的不能再加载模块
                if (_monitor.Screen.Primary)
                {
                    btnMonitor.Style = Application.Current.Resources["IconButtonTransparentFlatStyle"] as Style;
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }

        }

        /// <summary>
        /// The primary screen's button does nothing. Other screens open the context menu, which is
        /// empty in player mode.
        /// </summary>
        private void btnMonitor_Click(object sender, RoutedEventArgs e)
        {
            if (_monitor.Screen.Primary) return;

            _cmenu.IsOpen = true;
        }
    }
}
