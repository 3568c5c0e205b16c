/*
 * Window for transferring a file to a device. It uses a WinFileTransferViewModel as its
 * DataContext. When the window closes, it runs that view model's WinCloseCmd, which stops a
 * transfer that is still running.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Windows;
using System.Windows.Controls;
using WELTEVIA.Controls.Base;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Events;
using WELTEVIA.Infrastructure;
using WELTEVIA.Model;
using VSBase;

namespace WELTEVIA.Controls.Bussiness
{
    /// <summary>
    /// WinFileTransfer.xaml 的交互逻辑
    /// </summary>
    public partial class WinFileTransfer : WindowEx
    {
        private WinFileTransfer()
        {
            InitializeComponent();
        }

        public WinFileTransfer(Device dev)
        {
            InitializeComponent();
            ViewModel = new WinFileTransferViewModel(dev, this);
            // The handler is removed before it is added, so it stays attached only once; despite
            // its name, it serves this window.
            this.Closed -= WinDeviceUpdate_Closed;
            this.Closed += WinDeviceUpdate_Closed;
        }

        private void WinDeviceUpdate_Closed(object sender, EventArgs e)
        {
            ViewModel.WinCloseCmd.Execute(null);
        }

        private WinFileTransferViewModel ViewModel
        {
            // Returns null if DataContext has since been replaced by an object of another type.
            get { return this.DataContext as WinFileTransferViewModel; }
            set { this.DataContext = value; }
        }
    }
}
