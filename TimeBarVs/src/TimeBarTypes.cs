/*
 * Defines the time bar's data types: channels holding lists of time sections, a play track that
 * pairs a begin time with a channel and a dashed pen, and event data for a rectangular selection.
 * It also has a helper that runs actions on the WPF application's dispatcher thread.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Windows;
namespace TimeBarVs
{
    public class Channel
    {
        public Channel()
        {
            this.Sections = new List<TimeSection>();
            // Each instance gets a fresh GUID string, and only this class can set it, so every
            // channel gets its own identifier.
            this.Id = Guid.NewGuid().ToString();
        }

        public string Id { get; private set; }
        public int Index { get; internal set; }
        public string Title { get; set; }
        public List<TimeSection> Sections { get; set; }
        public object Tag { get; set; }
        internal Rect Rect { get; set; }
    }
}
namespace TimeBarVs
{
    public class DispatcherHelper
    {
        public static void Invoke<T>(Action<T> action, T obj)
        {
            // With no current WPF Application, the action is dropped without running.
            if (System.Windows.Application.Current == null) return;
            Dispatcher disp = System.Windows.Application.Current.Dispatcher;
            // On the dispatcher thread the action runs at once; otherwise BeginInvoke queues it
            // and returns without waiting.
            if (disp.CheckAccess())
            {
                action(obj);
            }
            else
            {
                disp.BeginInvoke(action, obj);
            }
        }
        public static void Invoke(Action action)
        {
            if (System.Windows.Application.Current == null) return;
            Dispatcher disp = System.Windows.Application.Current.Dispatcher;
            if (disp.CheckAccess())
            {
                action();
            }
            else
            {
                disp.BeginInvoke(action);
            }
        }
    }
}
namespace TimeBarVs
{
    public class PlayTrack
    {
        public PlayTrack()
        {
            TrackPen = new Pen(Brushes.Yellow, 1);
            // The dash pattern is 2 on and 4 off, measured in units of the pen's thickness of 1,
            // starting at offset 0.
            TrackPen.DashStyle = new DashStyle(new List<double>() { 2, 4 }, 0);
        }
        public DateTime Begin { get; set; }
        public Pen TrackPen { get; set; }
        public Channel Channel { get; set; }
    }
}
namespace TimeBarVs
{
    public class RectSelectionEventArgs : EventArgs
    {
        public DateTime Begin { get; set; }
        public DateTime End { get; set; }
        public List<RectSelectionSection> Selections { get; set; }
    }
    public class RectSelectionSection
    {
        public DateTime Begin { get; set; }
        public DateTime End { get; set; }
        public TimeSection Section { get; set; }
    }
}
