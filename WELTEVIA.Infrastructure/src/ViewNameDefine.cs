/*
 * Shared string constants naming Prism regions and views, plus enums for view mode and theme
 * preset. Each constant's value equals its identifier, and being const it is compiled into every
 * referencing assembly, so a changed value needs those assemblies rebuilt.
 */
using WELTEVIA.Fenrolia;


namespace WELTEVIA.Infrastructure
{
    #region Region Names

    /// <summary>
    /// Three shell regions, then ten module region names whose strings match the same-named
    /// ViewNames entries exactly.
    /// </summary>
    public static class RegionNames
    {
        public const string RegionModuleWorkSpace = "RegionModuleWorkSpace";
        public const string RegionTitle = "RegionTitle";
        public const string RegionMain = "RegionMain";
        public const string ModuleLive = "ModuleLive";
        public const string ModulePlayback = "ModulePlayback";
        public const string ModuleFence = "ModuleFence";
        public const string ModuleDownload = "ModuleDownload";
        public const string ModuleDataConfig = "ModuleDataConfig";
        public const string ModuleConfig = "ModuleConfig";
        public const string ModuleAlarm = "ModuleAlarm";
        public const string ModuleReport = "ModuleReport";
        public const string ModuleEvidence = "ModuleEvidence";
        public const string ModuleDashBoard = "ModuleDashBoard";
    }

    #endregion

    #region View Names
    /// <summary>
    /// Covers every module name in RegionNames plus ModulePlayer, ModuleGlobalSearch, ModuleMessage
    /// and ModuleDeviceParam, which have no matching region.
    /// </summary>
    public static class ViewNames
    {
        public const string ModuleLive = "ModuleLive";
        public const string ModulePlayback = "ModulePlayback";
        public const string ModuleReport = "ModuleReport";
        public const string ModuleConfig = "ModuleConfig";
        public const string ModulePlayer = "ModulePlayer";
        public const string ModuleDownload = "ModuleDownload";
        public const string ModuleGlobalSearch = "ModuleGlobalSearch";
        public const string ModuleDataConfig = "ModuleDataConfig";
        public const string ModuleAlarm = "ModuleAlarm";
        public const string ModuleFence = "ModuleFence";
        public const string ModuleEvidence = "ModuleEvidence";
        public const string ModuleDashBoard = "ModuleDashBoard";
        public const string ModuleMessage = "ModuleMessage";
        public const string ModuleDeviceParam = "ModuleDeviceParam";
    }
    #endregion

    /// <summary>
    /// Video is 0 and so the default view mode.
    /// </summary>
    public enum ViewModes
    {
        Video,
        Map,
        VideoMap
    }

    /// <summary>
    /// 布局预设。
    /// </summary>
    public enum ThemePreset
    {
        /// <summary>
        /// 无色主题（默认主题）
        /// </summary>
        Default,
        /// <summary>
        /// 深蓝色主题
        /// </summary>
        DarkBlue
    }
}
