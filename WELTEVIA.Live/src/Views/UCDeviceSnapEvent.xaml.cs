/*
 * Shows device snapshot records through a UCDeviceSnapEventViewModel set as the DataContext.
 * Clicking the selected snapshot opens its file, and a menu item reveals that file through
 * ExploreFile.
 */
using Microsoft.Win32;
using Prism.Events;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WELTEVIA.DataCore.Events;
using WELTEVIA.Live.ViewModels;
using VSBase.Log;

namespace WELTEVIA.Live.Views
{
    /// <summary>
    /// UCDeviceSnapEvent.xaml 的交互逻辑
    /// </summary>
    public partial class UCDeviceSnapEvent : UserControl
    {
        public UCDeviceSnapEvent()
        {
            InitializeComponent();

            ViewModel = new UCDeviceSnapEventViewModel();

        }


        private UCDeviceSnapEventViewModel ViewModel
        {
            get
            {
                return this.DataContext as UCDeviceSnapEventViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }

        private void imgSnapSelected_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Opens the file with its associated program. With no selected record or an
                // unopenable file, the exception is logged instead.
                System.Diagnostics.Process.Start(ViewModel.RecordSelected.FileName);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Acts on the same record as the image click, and errors, including having no
                // selection, are logged.
                VSBase.Helper.ExploreFile(ViewModel.RecordSelected.FileName);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
    }
}
