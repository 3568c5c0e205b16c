/*
 * Declares the data-management module for Prism's MEF module catalog. Its ShellExportName names
 * the Shell view's export contract. Initialize and SendCmd do nothing.
 */
using WELTEVIA.Infrastructure;
using Prism.Mef.Modularity;
using Prism.Modularity;
using WELTEVIA.DataConfig.Views;

namespace WELTEVIA.DataConfig
{
    /// <summary>
    /// 数据管控模块
    /// </summary>
    [ModuleExport(typeof(DataConfigModule))]
    public class DataConfigModule : IModuleEx
    {
        #region IModuleEx Members

        /// <summary>
        /// 窗体导出名
        /// </summary>
        public string ShellExportName
        {
            // Must stay identical to the Export contract string on the Shell view, or the two no
            // longer match.
            get { return "ModuleDataConfig"; }
        }

        /// <summary>
        /// 初始化模块
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// 发送指令
        /// </summary>
        /// <param name="arg"></param>
        public void SendCmd(object arg)
        {
        }

        #endregion
    }
}
