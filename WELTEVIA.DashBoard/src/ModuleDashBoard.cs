/*
 * Exports the dashboard module to the MEF-based Prism module catalog and does no setup work of its
 * own. Its ShellExportName yields the same name that the dashboard Shell view is exported under.
 */
using Prism.Mef.Modularity;
using Prism.Modularity;
using System.ComponentModel.Composition;
using WELTEVIA.DataCore;
using WELTEVIA.Infrastructure;

namespace WELTEVIA.DashBoard
{
    /// <summary>
    /// 资讯中心模块
    /// </summary>
    [ModuleExport(typeof(ModuleDashBoard))]
    public class ModuleDashBoard : IModuleEx
    {
        #region public method

        /// <summary>
        /// 类别：ModuleDashBoard
        /// </summary>
        public string ShellExportName
        {
            // Returns "ModuleDashBoard", taken from the type. The Shell view exports a literal
            // string, so both must change together.
            get { return typeof(ModuleDashBoard).Name; }
        }

        /// <summary>
        /// 模块初始化
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// 界面加载完后，发送命令
        /// </summary>
        /// <param name="arg">null</param>
        public void SendCmd(object arg)
        {
        }

        #endregion public method
    }
}
