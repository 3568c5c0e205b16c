/*
 * Manages two separate overlay windows of type WinTipCenter. The working tip stays until
 * CloseWorkingTip is called; the timing tip is closed by a polling timer once its Duration in
 * seconds has passed. Each kind is held in a static field, so at most one of each exists, and
 * repeated calls update its message instead of opening another window. Window work is marshalled
 * onto the UI dispatcher, and the System.Timers.Timer callback returns to it through
 * AppDispatcher.Invoke before touching the window.
 */
using System;
using System.Threading;
using System.Timers;
using System.Windows;
using WELTEVIA.Controls.Base;
using VSBase;
using VSBase.Log;

namespace WELTEVIA.Controls.TipBox
{
    internal class ScreenTips
    {
        private static readonly object _lockerForWorkingTips = new object();
        /// <summary>
        /// The open working tip, or null. Its Closed handler resets this field, so the next
        /// ShowWorkingTip builds a new window.
        /// </summary>
        private static WinTipCenter _workingTip = null;

        #region Working Tips

        public static void ShowWorkingTip(string msg, DependencyObject owner, Action cancelAction)
        {
            ShowWorkingTip(msg, owner, true, cancelAction, 0);
        }

        public static void ShowWorkingTip(string msg, DependencyObject owner = null)
        {
            // The owner lookup must run on the UI thread. Invoke waits, so owner is set before the
            // call below. The last WindowEx in the window list is kept, falling back to the main
            // window.
            if (owner == null)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    var wins = Application.Current.Windows;
                    foreach (var item in wins)
                    {
                        if (item is WindowEx)
                        {
                            owner = item as WindowEx;
                        }
                    }

                    if (owner == null)
                        owner = Application.Current.MainWindow;

                });
            }

            ShowWorkingTip(msg, owner, true, null, 0);
        }

        public static void ShowWorkingTip(string msg, DependencyObject owner, bool canClose, Action cancelAction, int Margin = 0)
        {
            AppDispatcher.BeginInvoke(() =>
            {
                try
                {
                    // An open working tip is reused: it is activated and given the new message.
                    // The owner, canClose, cancelAction and Margin of this call are ignored.
                    if (_workingTip != null)
                    {
                        _workingTip.Activate();
                        _workingTip.Msg = msg;
                        return;
                    }

                    _workingTip = new WinTipCenter();
                    // cancelAction runs only when the tip reports IsCancel on closing; the field
                    // is cleared either way.
                    _workingTip.Closed += (a, c) =>
                    {
                        if (_workingTip.IsCancel && cancelAction != null)
                        {
                            cancelAction();
                        }
                        _workingTip = null;
                    };
                    _workingTip.IsWorkingTip = true;
                    _workingTip.CanClose = canClose;
                    _workingTip.Msg = msg;

                    if (owner == null)
                    {
                        _workingTip.Owner = Application.Current.MainWindow;
                    }
                    else
                    {
                        _workingTip.Owner = Window.GetWindow(owner);
                    }

                    _workingTip.WindowState = WindowState.Normal;

                    if (_workingTip.Owner != null)
                    {
                        // Margin shrinks the tip, and the position below offsets it by half,
                        // leaving an equal border. With Margin 20 and a normal 800 by 600 owner at
                        // (100, 50), the tip is 780 by 580 at (110, 60). Margin / 2 is integer
                        // division, so a Margin of 15 gives an offset of 7.
                        _workingTip.Height = _workingTip.Owner.ActualHeight - Margin;
                        _workingTip.Width = _workingTip.Owner.ActualWidth - Margin;
                    }

                    if (_workingTip.Owner != null)
                    {
                        switch (_workingTip.Owner.WindowState)
                        {
                            // For a maximized owner, the tip is placed at the screen origin
                            // instead of at the owner's Top and Left.
                            case WindowState.Maximized:
                                _workingTip.Top = 0;
                                _workingTip.Left = 0;
                                break;
                            case WindowState.Normal:
                            default:
                                _workingTip.Top = _workingTip.Owner.Top + (Margin / 2);
                                _workingTip.Left = _workingTip.Owner.Left + (Margin / 2);
                                break;
                        }
                    }


                    _workingTip.BeginTime = DateTime.Now;

                    _workingTip.Show();
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            });


        }

        public static void CloseWorkingTip()
        {
            // Calls from another thread are re-posted to the dispatcher and return at once, before
            // the tip is actually closed.
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    CloseWorkingTip();
                }));
                return;
            }

            try
            {
                if (_workingTip != null)
                {
                    _workingTip.Close();
                }

                // Runs the timing-tip check immediately, so an expired timing tip closes now
                // instead of on the next tick.
                _timer_Elapsed(null, null);
            }
            catch (Exception ex)
            {
                // ignored
            }
        }

        #endregion

        static readonly object _locker = new object();
        /// <summary>
        /// Shows the timing tip. If one is already open, this replaces its message and resets
        /// BeginTime, so its Duration counts again from now. The shared timer is created on first
        /// use, ticks every 500 ms and is enabled on every call.
        /// </summary>
        public static void ShowTimingTip(string msg, DependencyObject owner = null)
        {
            AppDispatcher.BeginInvoke(() =>
            {
                try
                {
                    lock (_locker)
                    {
                        if (_timer == null)
                        {
                            _timer = new System.Timers.Timer();
                            _timer.Interval = 500;
                            _timer.Elapsed += _timer_Elapsed;
                        }

                        _timer.Enabled = true;
                        if (_timingTip != null)
                        {
                            _timingTip.IsWorkingTip = false;
                            _timingTip.Msg = msg;
                            _timingTip.BeginTime = DateTime.Now;
                            return;
                        }

                        _timingTip = new WinTipCenter();
                        _timingTip.IsWorkingTip = false;
                        _timingTip.Msg = msg;

                        // The tip gets an owner only when the resolved owner is a Window that is
                        // currently active. A non-Window DependencyObject or an inactive window
                        // leaves the tip without one.
                        if (owner == null)
                            owner = Application.Current.MainWindow;

                        if (owner != null)
                        {
                            if (owner is Window)
                            {
                                if ((owner as Window).IsActive)
                                {
                                    _timingTip.Owner = Window.GetWindow(owner);
                                }
                            }

                            _timingTip.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                            _timingTip.WindowState = WindowState.Normal;
                        }
                        else
                        {
                            _timingTip.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                        }

                        _timingTip.BeginTime = DateTime.Now;
                        _timingTip.Show();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            });
        }



        /// <summary>
        /// Polling timer shared by every timing tip; it is created once and never replaced.
        /// </summary>
        static System.Timers.Timer _timer = null;




        /// <summary>
        /// Disables the timer while it checks, then re-enables it only if the timing tip should
        /// stay. The tip stays while IsWorkingTip is set or while fewer than Duration seconds have
        /// passed since BeginTime. If Duration is 3, a tip shown at 0 s survives the ticks before 3
        /// s and closes on the first tick at or after 3 s. With no timing tip, the timer stays off
        /// until the next ShowTimingTip.
        /// </summary>
        private static void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (e != null)
            {
                Console.WriteLine("The Elapsed event was raised at {0:HH:mm:ss.fff}", e?.SignalTime);
            }
            Console.WriteLine("The Elapsed event was raised at ");

            if (_timer != null)
                _timer.Enabled = false;
            if (_timingTip == null) return;
            AppDispatcher.Invoke(() =>
            {
                if (_timingTip.IsWorkingTip ||
                    (DateTime.Now - _timingTip.BeginTime).TotalSeconds < _timingTip.Duration)
                {
                    if (_timer != null)
                        _timer.Enabled = true;
                }
                else
                {
                    CloseTip(_timingTip);
                    _timingTip = null;
                }
            });
        }



        /// <summary>
        /// Closes the window on its own dispatcher, re-posting itself when called from another
        /// thread; a null window is ignored.
        /// </summary>
        private static void CloseTip(WinTipCenter tipWin)
        {
            if (tipWin == null) return;
            if (!tipWin.Dispatcher.CheckAccess())
            {
                tipWin.Dispatcher.BeginInvoke(new Action<WinTipCenter>(CloseTip), tipWin);
            }
            else
            {
                tipWin.Close();
                tipWin = null;
            }
        }
        /// <summary>
        /// The open timing tip, or null once the timer callback has closed it.
        /// </summary>
        private static WinTipCenter _timingTip = null;
    }
}
