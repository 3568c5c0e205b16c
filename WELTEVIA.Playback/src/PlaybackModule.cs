using Prism.Mef.Modularity;
using Prism.Modularity;
using WELTEVIA.Infrastructure;

namespace WELTEVIA.Playback
{
    /// <summary>
    /// 录像回放模块
    /// </summary>
    [ModuleExport(typeof(PlaybackModule))]
    public class PlaybackModule : IModuleEx
    {
        /// <summary>
        /// 窗体导出名，与 Shell 的 Export 名 "ModulePlayback" 一致
        /// </summary>
        public string ShellExportName
        {
            get { return "ModulePlayback"; }
        }

        public void Initialize()
        {
        }

        public void SendCmd(object arg)
        {
        }
    }
}
