/*
 * Exposes VirtualizingStackPanel's protected BringIndexIntoView so outside code can scroll an item
 * index into view.
 */
using System.Windows.Controls;

namespace WELTEVIA.Controls.DeviceTree
{
    public class MyVirtualizingStackPanel : VirtualizingStackPanel
    {
        public void BringIntoView(int index)
        {
            BringIndexIntoView(index);
        }
    }
}
