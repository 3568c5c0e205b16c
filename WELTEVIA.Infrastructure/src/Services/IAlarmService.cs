using System.Collections.Generic;
using WELTEVIA.Model;

using WELTEVIA.Fenrolia;


namespace WELTEVIA.Infrastructure.Services
{
    /// <summary>
    /// 报警服务。提供对报警信息的管理
    /// </summary>
    public interface IAlarmService
    {
        /// <summary>
        /// 所有未查看的报警列表
        /// </summary>
        List<EventInfo> Alarms { get; }

        /// <summary>
        /// 设备产生报警。
        /// </summary>
        event System.Action<EventInfo> Alarming;

        /// <summary>
        /// 设备报警已处理
        /// </summary>
        event System.Action<EventInfo> AlarmHandled;

        /// <summary>
        /// 添加报警
        /// </summary>
        void PushAlarm(EventInfo alarm, Device device);

        /// <summary>
        /// 移除报警
        /// </summary>
        /// <param name="alarm"></param>
        void RemoveAlarm(EventInfo alarm);

        /// <summary>
        /// 清除指定设备的报警
        /// </summary>
        void ClearAlarm(Device dev);

        /// <summary>
        /// 清除所有报警
        /// </summary>
        void ClearAlarm();

        /// <summary>
        /// 清除指定报警类型的报警
        /// </summary>
        void ClearAlarm(WELTEVIA.Fenrolia.EventType et);

        /// <summary>
        /// 处理报警
        /// </summary>
        /// <returns></returns>
        bool HandleAlarm(EventInfo alarm, string text, string takeType);
        /// <summary>
        /// 处理报警。
        /// </summary>
        void ShowHandleAlarmWindow(EventInfo alarm);
        void ShowHandleAlarmWindow(List<EventInfo> events, Device dev = null, WELTEVIA.Fenrolia.EventType et = WELTEVIA.Fenrolia.EventType.None);
    }
}
