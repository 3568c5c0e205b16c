/*
 * Event data carrying the previously selected and newly selected UCVideoCell of a selection
 * change.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace WELTEVIA.Controls.Video
{
    public class CellSelectedChangedEventArgs : EventArgs
    {
        public UCVideoCell CellLastSelected { get; set; }
        public UCVideoCell CellSelected { get; set; }

    }
}
