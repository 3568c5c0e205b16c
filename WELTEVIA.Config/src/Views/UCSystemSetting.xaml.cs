/*
 * System settings page that creates its own UCSystemSettingViewModel as its DataContext and runs
 * that view model's Init once, on the first Loaded.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using WELTEVIA.Config.ViewModels;
using VSBase;
using VSBase.Log;

namespace WELTEVIA.Config.Views
{
    /// <summary>
    /// UCSystemSetting.xaml 的交互逻辑
    /// </summary>
    [Export("ConfigPageItemUCSystemSetting")]
    public partial class UCSystemSetting : UserControl
    {
        bool _isInited;
        public UCSystemSetting()
        {
            InitializeComponent();
            // A null background lets the hosting container's background show through.
            this.Background = null;
            this.Loaded += UCSystemSetting_Loaded;
            ViewModel = new UCSystemSettingViewModel();
        }

        private void UCSystemSetting_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again when the page is shown again, so this flag limits Init to
                // one call. Because the flag is set before Init runs, an Init that throws is
                // logged and not retried.
                if (!_isInited)
                {
                    _isInited = true;
                    ViewModel.Init();
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        UCSystemSettingViewModel ViewModel
        {
            get
            {
                return this.DataContext as UCSystemSettingViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }
    }
}
