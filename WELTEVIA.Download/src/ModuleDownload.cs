/*
 * Prism module exported through MEF; it reports "ModuleDownload", the export name of the Shell
 * view, and its Initialize and SendCmd do nothing.
 */
using Prism.Mef.Modularity;
using Prism.Modularity;
using WELTEVIA.Infrastructure;

namespace WELTEVIA.Download
{
    [ModuleExport(typeof(ModuleDownload))]
    public class ModuleDownload : IModuleEx
    {
        public string ShellExportName
        {
            get
            {
                return "ModuleDownload";
            }
        }

        public void Initialize()
        {
        }

        public void SendCmd(object arg)
        {
        }
    }
}
