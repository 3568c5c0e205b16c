/*
 * Prism event whose payload carries a single ModuleTypes value.
 */
using WELTEVIA.Fenrolia;
using Prism.Events;

namespace WELTEVIA.DataCore.Events
{
    public class ModuleChangeEvent : PubSubEvent<ModuleChangeEventArgs>
    {
    }
    public class ModuleChangeEventArgs
    {
        public ModuleTypes ModuleTypes { get; set; }
    }
}
