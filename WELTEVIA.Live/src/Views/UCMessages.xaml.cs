/*
 * Hosts the message area: a tab control whose selection drives a page panel holding GPS
 * monitoring, device events and snapshot events, in that order. The panel is built on the first
 * load. A snapshot about to happen switches the view model to the snapshot tab, and a text link
 * jumps to the playback module.
 */
using Prism.Events;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WELTEVIA.DataCore.Events;
using WELTEVIA.Live.ViewModels;
using System.ComponentModel.Composition;
using VSBase.Log;
using WELTEVIA.Infrastructure;
using Microsoft.Practices.ServiceLocation;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Fenrolia;
using WELTEVIA.Controls.Base;

namespace WELTEVIA.Live.Views
{
    /// <summary>
    /// UCMessages.xaml 的交互逻辑
    /// </summary>
    [Export]
    public partial class UCMessages : UserControl
    {


        private UCPagePanel _pagePanel;

        /// <summary>
        /// When MEF composes the control, this import is set after construction, and setting it
        /// assigns the DataContext.
        /// </summary>
        [Import]
        private UCMessagesViewModel ViewModel
        {
            get
            {
                return this.DataContext as UCMessagesViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }


        public UCMessages()
        {
            InitializeComponent();

            this.Loaded += UCMessages_Loaded;

            // The null-conditional operator skips subscribing when no event aggregator exists.
            // Index 2 is the snapshot page's position in the panel built by the Loaded handler.
            WELTEVIA.Infrastructure.Runtime.EventAggregator?.GetEvent<BeforeDeviceSnapEvent>().Subscribe((e) =>
            {
                try
                {
                    if (e == null || e.Device == null) return;

                    ViewModel.MessageTabIndex = 2;
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            });
        }

        private void UCMessages_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once, so the panel is built only the first time. The order
            // in which items are added fixes the indexes that tab selection navigates to.
            if (_pagePanel == null)
            {
                _pagePanel = new UCPagePanel();

                _pagePanel.Items.Add(new UCGPSMonitoring());
                _pagePanel.Items.Add(new UCDeviceEvent());
                _pagePanel.Items.Add(new UCDeviceSnapEvent());

                ccTabControlPanel.Content = _pagePanel;
            }
        }

        private void tabCtrl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Selection changes before the first load find no panel and are ignored.
                if (_pagePanel != null)
                {
                    _pagePanel.NavigateToNoAnimation(tabCtrl.SelectedIndex);
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The null-conditional call does nothing when no module manager is registered.
            // Otherwise it opens the playback module with default navigation arguments.
            ServiceLocator.Current.GetInstance<IModuleManager>()
               ?.NavigateToModule(ModuleTypes.Playback, new PlaybackModuleNavigateArgs());
        }
    }
}
