/*
 * Server management page with no logic in its code-behind, exported under the contract name
 * "ConfigPageItemUCServerMng".
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace WELTEVIA.Config.Views
{
    /// <summary>
    /// UCServerMng.xaml 的交互逻辑
    /// </summary>
    [Export("ConfigPageItemUCServerMng")]
    public partial class UCServerMng : UserControl
    {
        public UCServerMng()
        {
            InitializeComponent();
        }
    }
}
