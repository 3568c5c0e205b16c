/*
 * Static entry point for user-facing notices. Plain, warning, error and exception tips are not
 * drawn here: ShowTip wraps the text, title and style in a TipEventArgs and publishes it as a
 * ShowTipEvent, and whichever subscriber handles that event decides how it appears. Busy
 * indicators and short centred notices are passed to ScreenTips, which logs any exception instead
 * of throwing it. YesNo and YesNoCancel open a MsgBox modally over the main window and return the
 * button the user pressed.
 */
using System;
using System.Windows;
using WELTEVIA.Controls.Base;
using static WELTEVIA.Infrastructure.Runtime;
using VSBase;
using VSBase.Log;
using Log = VSBase.Log;

namespace WELTEVIA.Controls.TipBox
{
    public static class MessageTip
    {

        #region Public fields
        /// <summary>
        /// Starts DefaultTitle as an empty string, so the overloads without a title publish an
        /// empty title until a caller sets one.
        /// </summary>
        static MessageTip()
        {
            DefaultTitle = "";
        }

        /// <summary>
        /// Title used by the ShowTip overloads that take no title. ShowTipWarning, ShowTipError and
        /// ShowTipExp default to an empty string instead and never read it.
        /// </summary>
        public static string DefaultTitle { get; set; }

        #endregion

        #region Public methods

        public static void ShowTip(string tip)
        {
            ShowTip(tip, TipStyle.Tip, DefaultTitle);
        }

        public static void ShowTip(string tip, string title)
        {
            ShowTip(tip, TipStyle.Tip, title);
        }

        public static void ShowTip(string tip, TipStyle boxType)
        {
            ShowTip(tip, boxType, DefaultTitle);
        }

        public static void ShowTip(string tip, TipStyle boxType, string title)
        {
            // A null or empty tip publishes nothing, so callers can pass optional text without
            // checking it first.
            if (string.IsNullOrEmpty(tip))
            {
                return;
            }

            // TipType is left at its constructor default of Message; in this class only
            // ShowFilePath publishes another type.
            EventAggregator.GetEvent<ShowTipEvent>().Publish(new TipEventArgs()
            {
                Content = tip,
                TipTitle = title,
                TipStyle = boxType,
            });

            return;
        }

        /// <summary>
        ///  提示警告
        /// </summary>
        /// <param name="tip"></param>
        /// <param name="title"></param>
        public static void ShowTipWarning(string tip, string title = "")
        {
            ShowTip(tip, TipStyle.Warning, title);
        }

        /// <summary>
        /// 错误提示
        /// </summary>
        /// <param name="tip"></param>
        /// <param name="title"></param>
        public static void ShowTipError(string tip, string title = "")
        {
            ShowTip(tip, TipStyle.Error, title);
        }


        /// <summary>
        /// 异常提示
        /// </summary>
        /// <param name="exp"></param>
        /// <param name="title"></param>
        public static void ShowTipExp(Exception exp, string title = "")
        {
            // exp must not be null. Its Message becomes the tip content, and an empty Message
            // shows nothing because ShowTip drops empty text.
            ShowTip(exp.Message, TipStyle.Error, title);
        }

        /// <summary>
        /// 显示提示箱
        /// </summary>
        /// <param name="msg"></param>
        public static void ShowWorkingTip(string msg)
        {
            try
            {
                // With no owner given, ScreenTips uses the last WindowEx among the application's
                // windows, or the main window if there is none.
                ScreenTips.ShowWorkingTip(msg);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        public static void ShowWorkingTip(string msg, DependencyObject owner)
        {
            try
            {
                ScreenTips.ShowWorkingTip(msg, owner);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        public static void ShowWorkingTip(string msg, DependencyObject owner, Action cancelCallback)
        {
            try
            {
                ScreenTips.ShowWorkingTip(msg, owner, cancelCallback);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        public static void ShowWorkingTip(string msg, DependencyObject owner, bool canClose, Action cancelAction, int Margin = 0)
        {
            try
            {
                // Failures inside ScreenTips are logged here rather than passed to the caller; the
                // same holds for every working-tip wrapper in this class.
                ScreenTips.ShowWorkingTip(msg, owner, canClose, cancelAction, Margin);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }


        public static void CloseWorkingTip()
        {
            try
            {
                // Closes the single shared working tip if one is open, and also runs the
                // timing-tip expiry check at once.
                ScreenTips.CloseWorkingTip();
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }


        public static void ShowTipCenter(string msg, DependencyObject owner = null)
        {
            try
            {
                // Resolves a default owner on the UI thread. The loop keeps overwriting owner, so
                // the last WindowEx in Application.Current.Windows wins, and the main window is
                // used only when none is found. Invoke is synchronous, so owner is set before
                // ShowTimingTip reads it.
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

                // Shows the auto-closing tip. ScreenTips attaches it to owner only when owner is
                // an active Window.
                ScreenTips.ShowTimingTip(msg, owner);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        public static void ShowFilePath(string fileFullName, string title)
        {
            // Unlike ShowTip, this publishes even when the path is empty. It uses TipType
            // SnapResult and the default Tip style.
            EventAggregator.GetEvent<ShowTipEvent>().Publish(new TipEventArgs()
            {
                Content = fileFullName,
                TipTitle = title,
                TipType = TipType.SnapResult
            });

        }

        /// <summary>
        /// Yes or No提示
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static DialogResult YesNo(string msg)
        {
            try
            {
                // The box is sized to the owner's ActualWidth and ActualHeight. When the owner is
                // not maximized, the box's top-left corner is placed on the owner's, so it covers
                // the owner window exactly; a maximized owner keeps CenterOwner placement.
                var mb = new MsgBox(MsgBoxType.YesNo);
                mb.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // Errors while attaching the box to the main window or sizing it are swallowed
                // without logging, so the dialog still opens with whatever placement was already
                // set.
                try
                {
                    mb.Owner = Application.Current.MainWindow;
                    if (mb.Owner.WindowState != WindowState.Maximized)
                    {
                        mb.Left = mb.Owner.Left;
                        mb.Top = mb.Owner.Top;
                        mb.WindowStartupLocation = WindowStartupLocation.Manual;
                    }
                    mb.Height = mb.Owner.ActualHeight;
                    mb.Width = mb.Owner.ActualWidth;
                }
                catch (Exception ex)
                {
                }

                mb.WindowState = WindowState.Normal;
                mb.MessageText = msg;
                // ShowDialog blocks until the box closes. The result is MsgBox's own DialogResult
                // property, which its buttons set before the closing animation runs.
                mb.ShowDialog();
                return mb.DialogResult;
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
                return DialogResult.No;
            }

        }

        /// <summary>
        /// Yes、No或Cancel提示
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static DialogResult YesNoCancel(string msg)
        {
            try
            {
                var mb = new MsgBox(MsgBoxType.YesNoCancel);
                mb.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                try
                {
                    mb.Owner = Application.Current.MainWindow;
                    if (mb.Owner.WindowState != WindowState.Maximized)
                    {
                        mb.Left = mb.Owner.Left;
                        mb.Top = mb.Owner.Top;
                        mb.WindowStartupLocation = WindowStartupLocation.Manual;
                    }
                }
                catch (Exception ex)
                {
                    Log.Logger.Exp(ex);
                }

                mb.WindowState = WindowState.Normal;
                // Sizing sits outside the inner try. If the owner could not be set, the exception
                // raised here reaches the outer catch and the method returns No.
                mb.Height = mb.Owner.ActualHeight;
                mb.Width = mb.Owner.ActualWidth;

                mb.MessageText = msg;
                mb.ShowDialog();
                return mb.DialogResult;
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
                // Failures answer No here, not Cancel.
                return DialogResult.No;
            }
        }
        #endregion

    }
}
