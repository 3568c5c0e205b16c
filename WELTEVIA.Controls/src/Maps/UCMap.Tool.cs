using System.Windows;

namespace WELTEVIA.Controls.Maps
{
    /// <summary>
    /// The pages that host a map say whether its tool bar (satellite/road, full screen, menu) is
    /// shown: the live view passes true, the playback, alarm and fence pages pass false.
    /// </summary>
    public partial class UCMap
    {
        public UCMap(bool showTool) : this()
        {
            gridTool.Visibility = showTool ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
