// Stand-in for Visifire's Visifire.Charts.Title (the Visifire WPF chart library): a chart title
// holding its text.
using System.Windows.Controls;

namespace Visifire.Charts
{
    public class Title : Control
    {
        public string Text { get; set; }
    }
}
