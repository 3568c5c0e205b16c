/*
 * Shows a warning about a device's flow usage and, through the static OpenDialog, decides whether
 * that warning is needed at all. OpenDialog builds the message from the device's day and month
 * usage measured against their limits. If no limit is exceeded, okAction runs at once and no
 * window appears. Otherwise a UCFlow is placed in a modal WindowEx on the UI dispatcher, and its
 * Accept and Refuse events close that window before running okAction or cancelAction. The user's
 * FlowLimit permission picks the text and whether the keep button shows.
 */
namespace WELTEVIA.Controls.Bussiness
{
    using System;
    using System.ComponentModel.Composition;
    using System.Timers;
    using System.Windows;
    using System.Windows.Controls;
    using WELTEVIA.Controls.Base;
    using WELTEVIA.DataCore;
    using WELTEVIA.Infrastructure;
    using WELTEVIA.Infrastructure.LocalParam;
    using WELTEVIA.Infrastructure.Services;
    using WELTEVIA.Model;
    using VSBase;
    using VSBase.Log;

    /// <summary>
    /// 流量才用提示
    /// </summary>
    public partial class UCFlow : UserControl
    {
        public event Action Accept;
        public event Action Refuse;
        /// <summary>
        /// When keep is true, both btnKeep and keepTxt are hidden, so that choice is not offered.
        /// </summary>
        public UCFlow(string descript, bool keep)
        {
            InitializeComponent();
            str.Text = descript;
            if (keep)
            {
                btnKeep.Visibility = Visibility.Hidden;
                keepTxt.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Raises Refuse; in OpenDialog that closes the host window and then runs cancelAction.
        /// </summary>
        private void ButtonEx_Click(object sender, RoutedEventArgs e)
        {
            Refuse.Invoke();
        }

        /// <summary>
        /// Raises Accept; in OpenDialog that closes the host window and then runs okAction.
        /// </summary>
        private void ButtonEx_Click_1(object sender, RoutedEventArgs e)
        {
            Accept.Invoke();
        }

        /// <summary>
        /// 总流量超过警戒值
        /// </summary>
        public static void OpenDialog(WELTEVIA.Model.Device device, Action okAction, Action cancelAction = null)
        {
            if (device == null)
                return;
            // The text stays empty unless a limit is exceeded, and the blank check below relies on
            // that to skip the dialog.
            var descript = "";
            // A limit of -1 or lower disables its check, and reaching the limit counts as
            // exceeding it: with FlowLimitDay 100 and DayUsed 100 the day text is added. When both
            // limits are exceeded, both texts are joined.
            if (device.FlowLimitDay > -1 && device.DayUsed >= device.FlowLimitDay)
            {
                descript += "".GetLangText("strFlowDayExceedingStandard");
            }
            if (device.FlowLimitMonth > -1 && device.MonthUsed >= device.FlowLimitMonth)
            {
                descript += "".GetLangText("strFlowMonthExceedingStandard");
            }
            // The permission is read here on the calling thread and captured by the queued UI
            // work.
            var per = DataEntry.Instance.GetPermission();
            if (!string.IsNullOrWhiteSpace(descript))
            {
                // BeginInvoke only queues the dialog, so OpenDialog returns before the user
                // answers, and the callbacks run later on the UI thread.
                VSBase.AppDispatcher.BeginInvoke(() =>
                {
                    UCFlow uc;
                    // Any nonzero FlowLimit replaces the day and month text with a single message;
                    // only the value 1 also hides the keep button.
                    if (per.DeviceManagement.FlowLimit != 0)
                        descript = "".GetLangText("strLOWLIMITNOPLAYER");
                    uc = new UCFlow(descript, per.DeviceManagement.FlowLimit == 1);
                    var win = new Controls.Base.WindowEx();
                    // The window is closed before okAction runs, so the modal dialog is gone when
                    // the caller continues.
                    uc.Accept += () =>
                    {
                        win.Close();
                        okAction?.Invoke();
                    };
                    uc.Refuse += () =>
                    {
                        win.Close();
                        cancelAction?.Invoke();
                    };
                    win.Width = 300;
                    win.Height = 200;
                    win.Content = uc;
                    win.ShowDialog();
                });
            }
            else okAction?.Invoke();
        }

    }
}
