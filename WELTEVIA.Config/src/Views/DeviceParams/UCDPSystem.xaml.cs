/*
 * Scrolls the system parameters list to a requested item and checks account passwords before
 * handing them to the view model. On first load it finds the list's inner smooth-scroll panel and
 * subscribes to scroll requests named "UCDPSystem". Every load then publishes such a request with
 * the view model's first-load index, which that subscriber handles. Changing a combo box selection
 * shows or hides three grid rows.
 */
using Prism.Events;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WELTEVIA.Config.Events;
using WELTEVIA.Controls.Base;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.Infrastructure;
using static WELTEVIA.Infrastructure.Runtime;
using WELTEVIA.Model.DevParam;
using VSBase;
using VSBase.Log;

namespace WELTEVIA.Config.Views.DeviceParams
{
    /// <summary>
    /// UCDPSystem.xaml 的交互逻辑
    /// </summary>
    [Export("UCDPSystem")]
    public partial class UCDPSystem : UserControl
    {
        private bool _inited = false;
        SmoothScrollStackPanel _pnl = null;

        [Import]
        private IEventAggregator _eg;

        public UCDPSystem()
        {
            InitializeComponent();
            this.Loaded += UCDPSystem_Loaded;
        }

        private void UCDPSystem_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_inited)
            {
                _inited = true;
                // The panel is looked up once; if no panel named "pnl" is found, scroll requests
                // are ignored.
                _pnl = VSBase.Helper.GetChildObject<SmoothScrollStackPanel>(this.listBox, "pnl");
                _eg.GetEvent<ScrollToConfigItemEvent>().Subscribe(arg =>
                {
                    if (_pnl == null || arg.ViewName != "UCDPSystem") return;
                    Point p;
                    p = default(Point);
                    // The item's origin, translated into lbi1's coordinates, gives the offset the
                    // panel scrolls to, and the item is also selected.
                    p = (this.listBox.Items[arg.ItemIndex] as UIElement).TranslatePoint(new Point(), lbi1);
                    this.listBox.SelectedIndex = arg.ItemIndex;
                    _pnl.ScrollTo(p.Y);
                });
            }
            _eg.GetEvent<ScrollToConfigItemEvent>().Publish(new ScrollToConfigItemEventArg() { ViewName = "UCDPSystem", ItemIndex = this.ViewModel.ConfigItemIndexFirstLoad });
        }

        [Import]
        private UCDPSystemViewModel ViewModel
        {
            get { return this.DataContext as UCDPSystemViewModel; }
            set { this.DataContext = value; }
        }


        private void btnAccountApply_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Passwords are checked only when the box is ticked. Both must be non-blank and
                // each must equal its confirmation; otherwise a tip is shown and nothing is
                // applied.
                if (chkbPwd.IsChecked.HasValue && chkbPwd.IsChecked.Value)
                {
                    if (string.IsNullOrWhiteSpace(pwbAdmin.Password) || string.IsNullOrWhiteSpace(pwbUser.Password) )
                    {
                        MessageTip.ShowTipCenter(this.GetLangText("msgPasswordEmpty"));
                        return;
                    }
                    else if(pwbUser.Password != pwbUserConfirm.Password || pwbAdmin.Password != pwbAdminConfirm.Password)
                    {
                        MessageTip.ShowTipCenter(this.GetLangText("msgPasswordConfirmFailed"));
                        return;
                    }
                }

                // When the box is unticked, the password boxes' contents are passed on without
                // checks.
                ViewModel.AccountApply(chkbPwd.IsChecked.Value, pwbAdmin.Password, pwbUser.Password);
            }
            catch (Exception sex)
            {
                // Exceptions are logged without showing a tip.
                Logger.Exp(sex);
            }
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = e.Source as ComboBox;
            var list = cb?.ItemsSource.Cast<string>();
            this.UpdateLayout();
            // The rows show only when the newly selected string sits at index 1 of the item
            // source. With items A, B, C, choosing B gives height 28, while choosing A or C
            // collapses the rows to 0. FindIndex takes the first equal string, so with A, B, B,
            // choosing the third item also shows the rows.
            if (list != null && e.AddedItems.Count > 0 && list.ToList().FindIndex(m => (m == e.AddedItems[0].ToString())) == 1)
            {
                g1.Height = new GridLength(28);
                g2.Height = new GridLength(28);
                g3.Height = new GridLength(28);
            }
            else
            {
                g1.Height = new GridLength(0);
                g2.Height = new GridLength(0);
                g3.Height = new GridLength(0);
            }
        }

        private void ComboBox_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
        }
    }
}
