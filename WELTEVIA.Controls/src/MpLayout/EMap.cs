/*
 * Holds the map page's own command number, one past GISCore's SelectedAreaChangeEnd value, so it
 * follows the GISCore numbering.
 */
namespace WELTEVIA.Controls.MpLayout
{
    /// <summary>
    /// 地图页面发来的命令号（ScriptEventArgs.Command），接在 GISCore.ScriptCommands 之后
    /// </summary>
    public static class EMap
    {
        public const int Command_Yield = (int)GISCore.ScriptCommands.SelectedAreaChangeEnd + 1;
    }
}
