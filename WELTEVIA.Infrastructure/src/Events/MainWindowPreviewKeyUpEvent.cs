/*
 * Prism event that wraps a WPF KeyEventArgs so subscribers can read the key-up details.
 */
using Prism.Events;
using System.Windows.Input;

namespace WELTEVIA.Infrastructure.Events
{
    public class MainWindowPreviewKeyUpEvent : PubSubEvent<MainWindowPreviewKeyUpEventArgs> { }

    public class MainWindowPreviewKeyUpEventArgs
    {
        public KeyEventArgs Args { get; set; }
    }
}
