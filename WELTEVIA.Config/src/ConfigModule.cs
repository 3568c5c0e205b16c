/*
 * Registers the configuration module for MEF-based Prism modularity. Its shell export name,
 * "ModuleConfig", is the same contract name under which the Shell view in UCConfig.xaml.cs is
 * exported.
 */
using Prism.Mef.Modularity;
using Prism.Modularity;
using Prism.Regions;
using System.ComponentModel.Composition;
using WELTEVIA.Config.Views;
using WELTEVIA.Infrastructure;

namespace WELTEVIA.Config
{
    [ModuleExport(typeof(ConfigModule))]
    public class ConfigModule:IModuleEx
    {
        /// <summary>
        /// Must stay equal to the Export contract on the Shell view for the two to match.
        /// </summary>
        public string ShellExportName
        {
            get
            {
                return "ModuleConfig";
            }
        }
        /// <summary>
        /// 模块初始化
        /// </summary>
        public void Initialize()
        {

        }
      

        public void SendCmd(object arg)
        {
            
        }



        #region Container
        [Import]
        private IRegionManager _regionMng;
        #endregion
    }
}
