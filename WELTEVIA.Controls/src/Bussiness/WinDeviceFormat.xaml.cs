/*
 * Runs a dialog that formats one disk on a device. The constructor titles the window with the
 * device name and shows rows only for the disks the device reports. The confirm handler checks
 * that a disk is ticked and that the typed password matches the current user's. Only then does it
 * send a FormatDisk control command through the data service. On success it closes the window.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WELTEVIA.Controls.Base;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.DataCore;
using WELTEVIA.Infrastructure;
using WELTEVIA.Model;
using WELTEVIA.Model.DataEx;

namespace WELTEVIA.Controls.Bussiness
{
    /// <summary>
    /// WinDeviceFormat.xaml 的交互逻辑
    /// </summary>
    public partial class WinDeviceFormat : WindowEx
    {
        public WinDeviceFormat()
        {
            InitializeComponent();
        }

        Device Device { get; set; }

        public WinDeviceFormat(Device dev)
        {
            Device = dev;
            InitializeComponent();

            // The title is the device name followed by the localized "disk format" text.
            title.Text = dev.Name + " " + "".GetLangText("strDiskFormat");

            // Disks with a null or empty name are skipped; when none remain, the method returns
            // before hiding anything, so every row keeps the visibility set in markup.
            var ls = dev.Disks.Where(d => !string.IsNullOrEmpty(d.Name));
            if (ls.Count() == 0) return;

            // All four rows are hidden and their grid heights set to zero first, so the loop below
            // only has to re-show rows. For example, a device reporting just "sd1" ends with a
            // single visible row.
            hdd1.Visibility = Visibility.Collapsed;
            row_hdd1.Height = new GridLength(0);
            hdd2.Visibility = Visibility.Collapsed;
            row_hdd2.Height = new GridLength(0);
            sd1.Visibility = Visibility.Collapsed;
            row_sd1.Height = new GridLength(0);
            sd2.Visibility = Visibility.Collapsed;
            row_sd2.Height = new GridLength(0);

            // Names are matched exactly against the four fixed rows; any other disk name shows
            // nothing.
            foreach (DiskInfo disk in ls)
            {
                if (disk.Name == "hdd1")
                {
                    hdd1.Visibility = Visibility.Visible;
                    row_hdd1.Height = GridLength.Auto;
                }
                if (disk.Name == "hdd2")
                {
                    hdd2.Visibility = Visibility.Visible;
                    row_hdd2.Height = GridLength.Auto;
                }
                if (disk.Name == "sd1")
                {
                    sd1.Visibility = Visibility.Visible;
                    row_sd1.Height = GridLength.Auto;
                }
                if (disk.Name == "sd2")
                {
                    sd2.Visibility = Visibility.Visible;
                    row_sd2.Height = GridLength.Auto;
                }
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Application.Current.MainWindow.Activate();
            // Checks run in order: first that some disk is ticked, then the password against
            // Runtime.CurrentUser. Each failure shows a centred tip and sends no command.
            if (hdd1.IsChecked == false && hdd2.IsChecked == false && sd1.IsChecked == false && sd2.IsChecked == false)
            {
                MessageTip.ShowTipCenter(this.GetLangText("strSELECT_DISK"));
            } else if (Runtime.CurrentUser.Password != pwd.Password)
            {
                MessageTip.ShowTipCenter(this.GetLangText("ErrorCodePlatform_ERR_USR_PWD_ERROR"));
            }
            else
            {
                // Only one disk name is sent. Later checks overwrite earlier ones in the order
                // hdd1, hdd2, sd1, sd2, so ticking hdd1 and sd1 sends "sd1".
                string name = "";
                if (hdd1.IsChecked == true)
                {
                    name = "hdd1";
                }
                if (hdd2.IsChecked == true)
                {
                    name = "hdd2";
                }
                if (sd1.IsChecked == true)
                {
                    name = "sd1";
                }
                if (sd2.IsChecked == true)
                {
                    name = "sd2";
                }

                // The command carries the chosen disk name with Channel -1, and its boolean result
                // picks the success or failure tip.
                if (DataEntry.Instance.DataService.DeviceControl(Device, WELTEVIA.Fenrolia.DeviceControlCommand.FormatDisk, new DeviceControlArgs() { DiskName = name, Channel = -1 }))
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgOperationSuccess"));
                    // Calls the close handler with null arguments, so the window closes only after
                    // a successful command.
                    Button_Click(null, null);
                } else
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgOperationFaild"));
                }
            }
        }
    }
}
