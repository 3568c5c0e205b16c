/*
 * A two-button prompt that shows the given title. One button raises Refuse and the other raises
 * Accept; the creator handles both and decides what each one does.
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
    using WELTEVIA.Infrastructure.Services;
    using WELTEVIA.Model;
    using VSBase;

    public partial class UCTalk : UserControl
    {
        public event Action Accept;
        public event Action Refuse;
        public UCTalk(string title)
        {
            InitializeComponent();
            str.Text = title;
        }

        private void ButtonEx_Click(object sender, RoutedEventArgs e)
        {
            Refuse.Invoke();
        }

        private void ButtonEx_Click_1(object sender, RoutedEventArgs e)
        {
            Accept.Invoke();
        }
    }
}
