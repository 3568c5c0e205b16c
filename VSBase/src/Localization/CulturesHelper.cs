using System.Globalization;

namespace VSBase.Localization
{
    /// <summary>
    /// The default is read once, when the class is first used. Later culture changes are not
    /// followed.
    /// </summary>
    public static class CulturesHelper
    {
        /// <summary>
        /// 格式化显示（如时间）所用的语言名称，如 "zh-CN"；默认为当前线程的语言
        /// </summary>
        public static string Cultures { get; set; } = CultureInfo.CurrentCulture.Name;
    }
}
