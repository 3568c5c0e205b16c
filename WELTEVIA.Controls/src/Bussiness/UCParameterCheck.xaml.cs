/*
 * A password prompt that shows a caller-supplied title and focuses its password box when loaded.
 * The host learns of the button clicks through the OkClick and CancelClick callbacks it assigns,
 * and it reads the entry through the Password dependency property.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using WELTEVIA.Infrastructure; 
namespace WELTEVIA.Controls.Bussiness
{
    /// <summary>
    /// UCParameterCheck.xaml 的交互逻辑
    /// </summary>
    [Export("UCParameterCheck")]
    public partial class UCParameterCheck : UserControl
    {
        /// <summary>
        /// Registered under the name "Password", which the CLR wrapper below relies on for XAML
        /// bindings. The default is an empty string, so Password reads as "" until something sets
        /// it.
        /// </summary>
        public static readonly DependencyProperty PassWordPropertyProperty =
        DependencyProperty.Register("Password", typeof(string), typeof(UCParameterCheck), new PropertyMetadata(""));
        public UCParameterCheck(string _title)
        {   
            // Subscribing before InitializeComponent is harmless, because Loaded fires only after
            // the control enters the visual tree, and pwd exists by then.
            this.Loaded += UCParameterCheck_Loaded;
            InitializeComponent();
            title.Text = _title;
        }

        private void UCParameterCheck_Loaded(object sender, RoutedEventArgs e)
        {
            pwd.Focus();
        }

        public string Password
        {
            get => (string) GetValue(PassWordPropertyProperty);
            set => SetValue(PassWordPropertyProperty, value);
        }

        public Action OkClick { get; set; }
        public Action CancelClick { get; set; }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // With no callback assigned, the null-conditional call makes the button do nothing.
            OkClick?.Invoke();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            CancelClick?.Invoke();
        }
    }
}
