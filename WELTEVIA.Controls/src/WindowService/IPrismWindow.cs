/*
 * Lets a view be hosted in any window that exposes content, owner, show, close and a Closed event.
 */
using System;

namespace WELTEVIA.Controls.WindowService
{
    /// <summary>
    /// 区域激活行为用来承载视图的窗口
    /// </summary>
    public interface IPrismWindow
    {
        event EventHandler Closed;

        object Content { get; set; }

        object Owner { get; set; }

        void Show();

        void Close();
    }
}
