/*
 * Small window that exposes a ScreenName dependency property, which defaults to an empty string,
 * and serves as its own binding source.
 */
using System.Windows;

namespace WELTEVIAClient.Views
{
    /// <summary>
    ///     WinScrTab.xaml 的交互逻辑
    /// </summary>
    public partial class WinScrTab : Window
    {
        public static readonly DependencyProperty ScreenNameProperty = DependencyProperty.Register(
            nameof(ScreenName), typeof(string), typeof(WinScrTab), new PropertyMetadata(""));

        public WinScrTab()
        {
            InitializeComponent();
            // XAML bindings without their own source resolve against this window, so they can read
            // ScreenName directly.
            DataContext = this;
        }

        public string ScreenName
        {
            get => (string) GetValue(ScreenNameProperty);
            set => SetValue(ScreenNameProperty, value);
        }
    }
}
