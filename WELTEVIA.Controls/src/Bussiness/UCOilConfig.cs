/*
 * Hosts a device tree that shows check boxes on devices and device groups but hides channels. The
 * tree is built lazily the first time the control loads and is placed into the ccDevTree content
 * host. Changes to a node's check state are reported to _ucDevTree_NodeCheckedChanged.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using WELTEVIA.Controls.DeviceTree;

namespace WELTEVIA.Controls.Bussiness
{
    /// <summary>
    /// UCOilConfig.xaml 的交互逻辑
    /// </summary>
    [Export("UCOilConfig")]
    public partial class UCOilConfig : UserControl
    {
        private UCDeviceTree _ucDevTree = null;
        public UCOilConfig()
        {
            InitializeComponent();
            this.Loaded += (s, e) =>
            {
                // The null check builds the tree only once, so later Loaded events reuse the same
                // instance in ccDevTree rather than rebuilding it.
                if (_ucDevTree == null)
                {
                    _ucDevTree = new UCDeviceTree(true);
                    _ucDevTree.NodeCheckedChanged += _ucDevTree_NodeCheckedChanged;
                    _ucDevTree.ShowCheckBoxDevice = true;
                    _ucDevTree.ShowCheckBoxDeviceGroup = true;
                    _ucDevTree.ShowChannel = false; 
                    _ucDevTree.BuildTree(); 
                    ccDevTree.Content = _ucDevTree;
                }
            };
        }

        private void _ucDevTree_NodeCheckedChanged(object sender, TreeNode e)
        {
           
        }
    }
}
