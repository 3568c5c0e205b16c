/*
 * Shows the About page. The page binds to its own dependency properties and fills them on each
 * Loaded event with a fixed client version string, the data service address and the server version
 * reported by the service.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using WELTEVIA.DataCore;

namespace WELTEVIA.Config.Views
{
    /// <summary>
    /// 关于
    /// </summary>
    [Export("ConfigPageItemUCAbout")]
    public partial class UCAbout : UserControl
    {
        /// <summary>
        /// 关于
        /// </summary>
        public UCAbout()
        {
            InitializeComponent();
            // With the control as its own DataContext, the XAML can bind directly to VersionInfo,
            // ServerAddress and ServerVersion.
            this.DataContext = this;

            // Loaded fires every time the page enters the visual tree, so the address and server
            // version are read again on each visit rather than once.
            this.Loaded += (s, e) =>
            {
                VersionInfo = "1.8.6.230814";
                ServerAddress = DataEntry.Instance.DataService.Address;
                ServerVersion = DataEntry.Instance.DataService.GetServerVersion().ToString();
            };
        }

        #region DependencyProperty
        /// <summary>
        /// 版本
        /// </summary>
        public static readonly DependencyProperty VersionInfoProperty =
            DependencyProperty.Register("VersionInfo", typeof(string), typeof(UCAbout));

        /// <summary>
        /// CLR wrapper over VersionInfoProperty. The registration passes no metadata, so the value
        /// stays null until the Loaded handler sets it.
        /// </summary>
        public string VersionInfo
        {
            get { return (string)GetValue(VersionInfoProperty); }
            set { SetValue(VersionInfoProperty, value); }
        }
        /// <summary>
        /// 服务器地址
        /// </summary>
        public static readonly DependencyProperty ServerAddressProperty =
            DependencyProperty.Register("ServerAddress", typeof(string), typeof(UCAbout));

        public string ServerAddress
        {
            get { return (string)GetValue(ServerAddressProperty); }
            set { SetValue(ServerAddressProperty, value); }
        }
        /// <summary>
        /// 服务器版本
        /// </summary>
        public static readonly DependencyProperty ServerVersionProperty =
            DependencyProperty.Register("ServerVersion", typeof(string), typeof(UCAbout));

        /// <summary>
        /// 服务器版本
        /// </summary>
        public string ServerVersion
        {
            get { return (string)GetValue(ServerVersionProperty); }
            set { SetValue(ServerVersionProperty, value); }
        }
        #endregion
    }
}
