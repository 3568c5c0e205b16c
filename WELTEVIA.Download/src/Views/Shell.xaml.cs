/*
 * Main view of the download module: the cbBussiness combo box shows either the local or the
 * automatic download menu. A clicked menu button is highlighted, its Tag is stored as that menu's
 * page index, and the selection mark moves to its row. On Loaded the view either navigates the
 * DownloadWorkspace region to the local downloading page or re-executes the command of the last
 * clicked button.
 */
using Prism.Regions;
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VSBase;
using Log = VSBase.Log;
using WELTEVIA.Controls.Animations;
using WELTEVIA.Controls.Base;
using WELTEVIA.Download.ViewModels;

namespace WELTEVIA.Download.Views
{
    /// <summary>
    /// Shell.xaml 的交互逻辑
    /// </summary>
    [Export("ModuleDownload")]
    public partial class Shell : UserControl
    {
        /// <summary>
        /// One remembered page index per menu, so switching the combo box back puts the mark on
        /// that menu's last chosen row.
        /// </summary>
        int _localPageItemIndex = 0;
        int _autoPageItemIndex = 0;

        [Import]
        IRegionManager _regionMng;

        /// <summary>
        /// Mirrors the Tag of the last clicked menu button, its position in the menu that
        /// cbBussiness shows; the Loaded handler uses it to pick which page to show.
        /// </summary>
        int btnIndexCurrent = 0;

        [ImportingConstructor]
        public Shell(IRegionManager rm)
        {
            InitializeComponent();

            _regionMng = rm;

            this.Loaded += Shell_Loaded;
        }

        private void Shell_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the first local page is reached by direct navigation; otherwise the button at
            // btnIndexCurrent in the visible menu has its Command executed, and a child that is
            // not a ButtonEx, or one with no Command, is skipped.
            if (btnIndexCurrent == 0 && cbBussiness.SelectedIndex == 0)
                _regionMng.RequestNavigate(RegionNames.DownloadWorkspace, new Uri("/" + ViewNames.LocalDownloading, UriKind.Relative));
            else
                ((cbBussiness.SelectedIndex == 0 ? localDownloadMenu : autoDownloadMenu).Children[btnIndexCurrent] as ButtonEx)?.Command?.Execute(null);
        }

        [Import]
        ShellViewModel ViewModel
        {
            get
            {
                return this.DataContext as ShellViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }

        private void MoveModuleAcitveMark(int to)
        {
            AnimationsHelper.SetTranslateY(bdItemSelectedMark, to); 
        }

        private void MenuButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var sd = sender as ButtonEx;

                // Unchecks and blackens every other button of the menu shown for the current combo
                // selection; the clicked button is matched by reference.
                if (cbBussiness.SelectedIndex == 0)
                    foreach (var s in localDownloadMenu.Children)
                    {
                        if (s != sender)
                        {
                            (s as ButtonEx).Foreground = Brushes.Black;
                            (s as ButtonEx).IconBrush = Brushes.Black;
                            (s as ButtonEx).IsChecked = false;
                        }
                    }
                else
                    foreach (var s in autoDownloadMenu.Children)
                    {
                        if (s != sender)
                        {
                            (s as ButtonEx).Foreground = Brushes.Black;
                            (s as ButtonEx).IconBrush = Brushes.Black;
                            (s as ButtonEx).IsChecked = false;
                        }
                    }

                sd.IsChecked = true;

                // A Tag that is not an integer leaves the button checked but without the highlight
                // colour or mark move, and btnIndexCurrent becomes 0 because TryParse sets index
                // to 0 on failure.
                if (sd.Tag != null)
                {
                    int index = 0;
                    if (int.TryParse(sd.Tag.ToString(), out index))
                    {
                        if (cbBussiness.SelectedIndex == 0)
                            _localPageItemIndex = index;
                        else
                            _autoPageItemIndex = index;

                        // The resource "Control.ForeColor" is read as text and parsed, so it must
                        // format as a colour string such as "#FF1E90FF".
                        var color = Application.Current.Resources["Control.ForeColor"].ToString();
                        sd.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));
                        sd.IconBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));

                        // All rows are taken as the same height, so Tag 2 on a 36-pixel button
                        // puts the mark at 72.
                        MoveModuleAcitveMark(index * (int)sd.ActualHeight);
                    }

                    btnIndexCurrent = index;
                }
            }
            catch (Exception ex) { Log.Logger.Exp(ex); }
            
        }

        private void cbBussiness_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Selections other than 0 and 1 leave both menus unchanged.
                if (cbBussiness.SelectedIndex == 0)
                {
                    localDownloadMenu.Visibility = Visibility.Visible;
                    autoDownloadMenu.Visibility = Visibility.Collapsed;
                    // Uses a fixed 36-pixel row height rather than ActualHeight; for example, page
                    // index 3 gives an offset of 108.
                    MoveModuleAcitveMark(_localPageItemIndex * 36);
                }
                else if (cbBussiness.SelectedIndex == 1)
                {
                    localDownloadMenu.Visibility = Visibility.Collapsed;
                    autoDownloadMenu.Visibility = Visibility.Visible;
                    MoveModuleAcitveMark(_autoPageItemIndex * 36);
                }
            }
            catch (Exception ex) { Log.Logger.Exp(ex); }
        }
    }
}
