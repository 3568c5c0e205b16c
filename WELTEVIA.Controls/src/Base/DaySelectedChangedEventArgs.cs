namespace WELTEVIA.Controls.Base
{
    using System;

    /// <summary>
    /// CalendarVS 选中某天时的事件参数：DaySelected 为所选日期（零点）
    /// </summary>
    public class DaySelectedChangedEventArgs : EventArgs
    {
        public DateTime DaySelected { get; set; }
    }
}
