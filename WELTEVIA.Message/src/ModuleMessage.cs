/*
 * Registers the message center module with Prism through MEF. Its methods do nothing, and
 * ShellExportName must equal the Message Shell's Export name, "ModuleMessage".
 */
using Prism.Mef.Modularity;
using Prism.Modularity;
using WELTEVIA.Infrastructure;

namespace WELTEVIA.Message
{
    /// <summary>
    /// 消息中心模块
    /// </summary>
    [ModuleExport(typeof(ModuleMessage))]
    public class ModuleMessage : IModuleEx
    {
        /// <summary>
        /// 窗体导出名，与 Shell 的 Export 名一致
        /// </summary>
        public string ShellExportName
        {
            get { return "ModuleMessage"; }
        }

        public void Initialize()
        {
        }

        public void SendCmd(object arg)
        {
        }
    }
}
