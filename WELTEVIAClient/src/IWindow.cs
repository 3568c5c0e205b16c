/*
 * Declares what callers need from a window: title, content, owner, style, modality, a Host
 * element, Show and Close, plus a Closed event.
 */
using HandyControl.Controls;
using System;
using System.Windows;
using System.Windows.Controls;

namespace WELTEVIAClient
{
    public interface IWindow
    {
        bool IsModal { get; set; }
        string Title { get; set; }
        event EventHandler Closed;
        object Content { get; set; }
        object Owner { get; set; }
        Style Style { get; set; }
        void Show();
        System.Windows.FrameworkElement Host { get; }
        void Close();
    }
}
