/*
 * Prism pub-sub event carrying a tip's content, title, style and type. The constructor defaults
 * are empty content and title, Tip style and Message type.
 */
using Prism.Events;

namespace WELTEVIA.Controls.TipBox
{
    public class ShowTipEvent : PubSubEvent<TipEventArgs>
    {

    }

    public class TipEventArgs
    {
        public TipEventArgs()
        {
            Content = "";
            TipStyle = TipStyle.Tip;
            TipType = TipType.Message;
            TipTitle = "";
        }

        public object Content { get; set; }
        public TipStyle TipStyle { get; set; }
        public TipType TipType { get; set; }
        public string TipTitle { get; set; }
    }
}
