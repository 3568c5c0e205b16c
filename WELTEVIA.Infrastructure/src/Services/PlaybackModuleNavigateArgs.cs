/*
 * Navigation arguments for playback: the device and channel to query, the query type, and a Begin
 * to End range, with WithDateTime marking an exact start-time query.
 */
using System;
using WELTEVIA.Fenrolia;
using WELTEVIA.Model;
namespace WELTEVIA.Infrastructure.Services
{
    public class PlaybackModuleNavigateArgs:ModuleNavigateArgs
    {
        public Device Device { get; set; }
        public VideoChannel Channel { get; set; }
        /// <summary>
        /// 查询类型
        /// </summary>
        public PlaybackQueryType QueryType { get;set;}
        /// <summary>
        /// 按照开始时间精确查询
        /// </summary>
        public bool WithDateTime { get; set; }
        public DateTime Begin { get; set; }
        public DateTime End { get; set; }
    }
}
