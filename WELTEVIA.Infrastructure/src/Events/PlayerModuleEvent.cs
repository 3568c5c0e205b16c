/*
 * Prism event sending the player module a command, ToPageSearching or ToPagePlaying, with Prism
 * NavigationParameters.
 */
using Prism.Events;
using Prism.Regions;
using WELTEVIA.Model;

namespace WELTEVIA.Infrastructure.Events
{
    public class PlayerModuleEvent : PubSubEvent<PlayerModuleEventArgs> { }

    public class PlayerModuleEventArgs
    {
        public PlayerModuleCmdType Cmd { get; set; }

        public NavigationParameters Param { get; set; }
    }

    /// <summary>
    /// None is 0, so an args object whose Cmd is never set carries None.
    /// </summary>
    public enum PlayerModuleCmdType
    {
        None, ToPageSearching, ToPagePlaying
    }
}
