using System.ComponentModel;

namespace VSBase.Localization
{
    /// <summary>
    /// 界面语言。成员名即语言标记（'_' 换成 '-'，如 en_US 即 en-US）；
    /// GlobalSetting 表示跟随系统语言。
    /// </summary>
    public enum Cultures
    {
        /// <summary>
        /// 跟随系统
        /// </summary>
        GlobalSetting = 0,

        /// <summary>
        /// 简体中文
        /// </summary>
        [Description("简体中文")]
        zh_CN = 1,

        /// <summary>
        /// 英语（登录界面按值 147 识别）
        /// </summary>
        [Description("English")]
        en_US = 147,
    }
}
