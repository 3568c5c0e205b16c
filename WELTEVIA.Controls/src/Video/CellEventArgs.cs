/*
 * Carries one video cell event: its type, the cell, a channel number and a checkbox's checked
 * state.
 */
namespace WELTEVIA.Controls.Video
{
    public class CellEventArgs
    {
        public CellEventType EventType { get; set; }

        public UCVideoCell Cell { get; set; }

        public int CHNumber { get; set; }

        /// <summary>
        /// checkbox是否选中的状态
        /// </summary>
        public bool IsChecked { get; set; }
    }
}
