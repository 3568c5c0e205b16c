/*
 * Registers the reports module with Prism's MEF loader under the shell export name "ModuleReport";
 * initialization and commands do nothing.
 */
using Prism.Modularity;
using Prism.Mef.Modularity;
using WELTEVIA.Infrastructure;

namespace WELTEVIA.Reports
{
    [ModuleExport(typeof(ReportModule))]
    public class ReportModule : IModuleEx
    {
        public string ShellExportName { get { return "ModuleReport"; } }
        public void Initialize()
        {
        }

        public void SendCmd(object arg)
        {
        }
    }
}
