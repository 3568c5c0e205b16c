/*
 * Describes one bar on a channel's time bar: begin and end times, a brush that starts as royal
 * blue, attached data, an optional child section and an internally computed layout rectangle.
 */
using System;
using System.Windows.Media;
using System.Windows;

namespace TimeBarVs
{
    public class TimeSection
    {
        public TimeSection()
        {
            Background = Brushes.RoyalBlue;
        }

        public string GUID { get; set; }

        /// <summary>
        /// Code outside this assembly can read this property but cannot assign it.
        /// </summary>
        public Channel CH { get; internal set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTime { get; set; }

        public DateTime EndTime { get; set; }

        /// <summary>
        /// 显示条的背景画刷
        /// </summary>
        public Brush Background { get; set; }

        /// <summary>
        /// 附加的数据
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// 子记录
        /// </summary>
        public TimeSection SubSection { get; set; }

        /// <summary>
        /// 计算出在时间条上的位置
        /// </summary>
        internal Rect Rect { get; set; }
    }
}
