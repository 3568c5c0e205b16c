/*
 * Shows the fence management view. After constructing the Shell, MEF assigns the imported export
 * to FenceManagement, and its setter places it in ccFence, which InitializeComponent has already
 * created.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace WELTEVIA.Fence.Views
{
    /// <summary>
    /// 电子围栏模块界面：显示配置模块导出的电子围栏管理界面（UCElectronicFenceManagement）
    /// </summary>
    [Export("ModuleFence")]
    public partial class Shell : UserControl
    {
        public Shell()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF 按导出名取得电子围栏管理界面
        /// </summary>
        [Import("UCElectronicFenceManagement")]
        private object FenceManagement
        {
            get { return ccFence.Content; }
            set { ccFence.Content = value; }
        }
    }
}
