/*
 * Time-range choices for a selector. Each TimeSection member carries a language key, and
 * TimeSelectionItem turns its Section into display text.
 */
using System;
using WELTEVIA.Infrastructure;
using VSBase;
using Helper = VSBase.Helper;

namespace WELTEVIA.Controls.UIItem
{
    /// <summary>
    /// Each EnumDesc value is a language key that Name passes to Localization.GetLanguageText, not
    /// the display text itself.
    /// </summary>
    public enum TimeSection
    {
        [EnumDesc("strTimeSectionAll")]
        All,
        [EnumDesc("strTimeSectionScope")]
        Scope,
        [EnumDesc("strTimeSectionDaily")]
        Daily,
        [EnumDesc("strTimeSectionWeekly")]
        Weekly,
        [EnumDesc("strTimeSectionCustom")]
        Custom,
        /// <summary>
        /// 最近一小时
        /// </summary>
        [EnumDesc("strTimeSectionLastHour")]
        LastHour,
        /// <summary>
        /// 最近三天
        /// </summary>
        [EnumDesc("strTimeSectionLastThreeDays")]
        LastThreeDays,
        /// <summary>
        /// 最近一月
        /// </summary>
        [EnumDesc("strTimeSectionLastMonth")]
        LastMonth,
    }

    public class TimeSelectionItem
    {
        public string Name
        {
            get
            {
                // Falls back to the member name, such as LastHour, when reading the key or
                // translating it throws.
                try
                {
                    string desc = Helper.GetEnumDesc(this.Section);
                    return Localization.GetLanguageText(desc);
                }
                catch (Exception ex)
                {
                    return Section.ToString();
                }
            }
        }
        public TimeSection Section
        {
            get; set;

        }
    }
}
