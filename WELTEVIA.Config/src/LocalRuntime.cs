/*
 * Process-wide state for the configuration views: the device most recently opened on the device
 * parameters page, and a configuration root created once by the static constructor.
 */
using WELTEVIA.Model;
using WELTEVIA.Model.DevParam;

namespace WELTEVIA.Config
{
    /// <summary>
    /// 运行时的全局变量
    /// </summary>
    internal static class LocalRuntime
    {

        static LocalRuntime()
        {
            DevConfig = new ConfigRoot();
        }

        /// <summary>
        /// 当前选择的设备
        /// </summary>
        public static Device SelectDev { get; set; }

        /// <summary>
        /// 设备配置文件
        /// </summary>
        public static ConfigRoot DevConfig { get; set; }
    }
}
