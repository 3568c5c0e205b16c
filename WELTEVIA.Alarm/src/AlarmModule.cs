/*
 * Registers the alarm module's filter panel and work views into two named regions when Prism
 * initializes the module, and declares the internal pub/sub event types and payload classes its
 * views and view models exchange through Prism's event aggregator. A static lock object is shared
 * across the assembly so code handling events can serialize on it.
 */
using System.Windows;
using Prism.Events;
using Prism.Mef.Modularity;
using Prism.Modularity;
using Prism.Regions;
using WELTEVIA.Alarm.ViewModels;
using WELTEVIA.Alarm.Views;
using WELTEVIA.DataCore;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Infrastructure;
using WELTEVIA.Model;
using System.ComponentModel.Composition;
namespace WELTEVIA.Alarm
{
    [ModuleExport(typeof(AlarmModule))]
    public class AlarmModule : IModuleEx
    {
        // 同一时间只允许一个事件（警情）的处理，包括手动处理等
        internal static readonly object EventProcessLocker = new object();

        /// <summary>
        /// Set by MEF composition, not by the constructor, so it can be null.
        /// </summary>
        [Import]
        private IRegionManager _regionMng;
        public string ShellExportName => "ModuleAlarm";

        public void Initialize()
        {
            // The null-conditional calls mean that without a composed region manager neither view
            // is registered, and no error is raised.
            _regionMng?.RegisterViewWithRegion("UCFilterPanelRegion", typeof(UCFilterPanel));
            _regionMng?.RegisterViewWithRegion("UCWorkRegion", typeof(UCWork));
        }

        /// <summary>
        /// 一些指令发到本模块的统一入口
        /// </summary>
        public void SendCmd(object arg)
        {

        }
    }

    internal class AlarmWorkSelectedChangedEvent : PubSubEvent<int>
    {
    }

    internal class FilterByKeywordEnableChangedEvent : PubSubEvent<FilterByKeywordEnableChangedEventArgs>
    {
    }

    internal class FilterByKeywordEnableChangedEventArgs
    {
        public bool Enable { get; set; }
        public string Keyword { get; set; }
    }


    /// <summary>
    /// Has no payload, so subscribers only learn that the event was published.
    /// </summary>
    internal class ClearAllAlarmsEvent : PubSubEvent
    {
    }

    internal class EventBlockStatusChangedEvent : PubSubEvent<EventBlockStatusChangedEventArgs>
    {
    }

    internal class EventBlockStatusChangedEventArgs
    {
        public EventType EventType { get; set; }
        public bool IsBlocked { get; set; }
    }

    internal class RecordQueryEvent : PubSubEvent<RecordQueryEventArgs>
    {
    }

    internal class RecordQueryEventArgs
    {
        public RecordInfo Record { get; set; }
        public ErrorCodes Process { get; set; }
        public PlaybackQueryType QueryType { get; set; }
        public Device Device { get; set; }
        public RecordOperationType RecordOperationType { get; set; }
    }
}
