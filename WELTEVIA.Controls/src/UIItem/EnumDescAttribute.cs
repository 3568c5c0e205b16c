/*
 * Attaches a description key to an enum field only; because it derives from DescriptionAttribute,
 * lookups of DescriptionAttribute also find it.
 */
using System;
using System.ComponentModel;

namespace WELTEVIA.Controls.UIItem
{
    /// <summary>
    /// 枚举值的描述（语言文字的键），由 Helper.GetEnumDesc 读取
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumDescAttribute : DescriptionAttribute
    {
        public EnumDescAttribute(string description) : base(description)
        {
        }
    }
}
