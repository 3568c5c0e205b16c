using System.Windows;
using WebBrowserLib;

namespace GISCore
{
    /// <summary>
    /// 地图适配器逻辑
    /// </summary>
    public delegate void CommandFromMapEventHandle(IMap sender, ScriptEventArgs args);
}
