/*
 * Registers the evidence module with Prism through MEF. Initialize and SendCmd do nothing; its one
 * duty is ShellExportName, which must equal the Export name on this module's Shell,
 * "ModuleEvidence".
 */
using Prism.Mef.Modularity;
using Prism.Modularity;
using WELTEVIA.Infrastructure;

namespace WELTEVIA.Evidence
{
    /// <summary>
    /// 证据中心模块
    /// </summary>
    [ModuleExport(typeof(ModuleEvidence))]
    public class ModuleEvidence : IModuleEx
    {
        /// <summary>
        /// 窗体导出名，与 Shell 的 Export 名一致
        /// </summary>
        public string ShellExportName
        {
            get { return "ModuleEvidence"; }
        }

        public void Initialize()
        {
        }

        public void SendCmd(object arg)
        {
        }
    }
}
