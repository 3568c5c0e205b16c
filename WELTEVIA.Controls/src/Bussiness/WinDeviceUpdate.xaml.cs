/*
 * Window for a device, bound to a WinDeviceUpdateViewModel set as its DataContext. When the window
 * closes, it runs the view model's WinCloseCmd so the view model can react to the close.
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
    /// WinDeviceUpdate.xaml 的交互逻辑
    /// </summary>
    public partial class WinDeviceUpdate : WindowEx
    {
        private WinDeviceUpdate()
        {
            InitializeComponent();
        }

        public WinDeviceUpdate(Device dev)
        {
            InitializeComponent();
            ViewModel = new WinDeviceUpdateViewModel(dev, this);
            // The handler is removed before it is added, so it stays attached only once.
            this.Closed -= WinDeviceUpdate_Closed;
            this.Closed += WinDeviceUpdate_Closed;
        }

        private void WinDeviceUpdate_Closed(object sender, EventArgs e)
        {
            ViewModel.WinCloseCmd.Execute(null);
        }

        private WinDeviceUpdateViewModel ViewModel
        {
            // Returns null if DataContext has since been replaced by an object of another type.
            get { return this.DataContext as WinDeviceUpdateViewModel; }
            set { this.DataContext = value; }
        }
    }
}
