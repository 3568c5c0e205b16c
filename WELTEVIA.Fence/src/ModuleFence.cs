/*
 * Registers the fence module with Prism through MEF. Its methods do nothing, and ShellExportName
 * must equal the Fence Shell's Export name, "ModuleFence".
 */
using Prism.Mef.Modularity;
using Prism.Modularity;
using WELTEVIA.Infrastructure;

namespace WELTEVIA.Fence
{
    /// <summary>
    /// 电子围栏模块
    /// </summary>
    [ModuleExport(typeof(ModuleFence))]
    public class ModuleFence : IModuleEx
    {
        /// <summary>
        /// 窗体导出名，与 Shell 的 Export 名一致
        /// </summary>
        public string ShellExportName
        {
            get { return "ModuleFence"; }
        }

        public void Initialize()
        {
        }

        public void SendCmd(object arg)
        {
        }
    }
}
