/*
 * Prism module, exported through MEF, that attaches the live toolbar and messages views to two
 * named shell regions.
 */
#region Using

using System.ComponentModel.Composition;
using Microsoft.Practices.ServiceLocation;
using Prism.Mef.Modularity;
using Prism.Modularity;
using Prism.Regions;
using WELTEVIA.Infrastructure;
using WELTEVIA.Live.Views;

#endregion

namespace WELTEVIA.Live
{
    [ModuleExport(typeof (LiveModule))]
    public class LiveModule : IModuleEx
    {
        /// <summary>
        /// Set by MEF composition; Initialize dereferences it directly.
        /// </summary>
        [Import] private IRegionManager _regionMng;

        #region IModuleEx 成员

        public void Initialize()
        {
            // View discovery: Prism creates the view when the named region appears, not at this
            // call.
            _regionMng.RegisterViewWithRegion("videoToolBar", typeof(UCToolBar));
            _regionMng.RegisterViewWithRegion("LiveEventInfo", typeof(UCMessages));
        }

        public string ShellExportName
        {
            // Constant name the shell uses to identify this module.
            get { return "ModuleLive"; }
        }

        #endregion

        #region 模块之间通信

        public void SendCmd(object arg)
        {
           
        }
        #endregion
    }
}
