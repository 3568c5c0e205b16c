/*
 * Wraps a WindowEx as an IPrismWindow, set up from optional WindowArgs, and links the window's
 * content to IPrismWindowClose. Setting Content subscribes to CloseRequest on the view and on its
 * DataContext, so either can close the window. Closing asks both for a veto through OnClosing, and
 * Closed calls OnClosed on both. The static WindowLevel is raised by Show and lowered when a
 * window closes, and WindowServiceImp reads it to choose the region for the next window.
 */
using System;
using System.ComponentModel;
using System.Windows;
using WELTEVIA.Controls.Base;
using WELTEVIA.Infrastructure.Services;

namespace WELTEVIA.Controls.WindowService
{
    public class PrismWindow : IPrismWindow
    {
        private readonly WindowEx window;
        /// <summary>
        /// Shared by every PrismWindow, so it counts the windows shown through this class that are
        /// still open.
        /// </summary>
        public static int WindowLevel = 0;
        private WindowArgs _arg = null;

        public PrismWindow(WindowArgs arg)
        {
            _arg = arg;
            this.window = new WindowEx();
            if (arg != null)
            {
                if (arg.Style != null)
                {
                    this.window.Style = arg.Style;
                }

                this.window.WindowStartupLocation = arg.StartupLocation;
                this.window.SizeToContent = arg.SizeToContent;
                this.window.Topmost = arg.IsTopMost;

                if (!arg.IsShowMini)
                {
                    this.window.MinButtonVisible = Visibility.Collapsed;
                }

                // Zero or negative sizes leave the window's default or its SizeToContent in
                // effect.
                if (arg.Width > 0)
                {
                    this.window.Width = arg.Width;
                }

                if (arg.Height > 0)
                {
                    this.window.Height = arg.Height;
                }

                if (arg.Title != null)
                {
                    this.window.Title = arg.Title;
                }

                //根据位置移动窗口
                if (arg.StartupLocation == WindowStartupLocation.Manual)
                {
                    this.window.Left = arg.Left;
                    this.window.Top = arg.Top;
                    // Only Top is clamped: a Top of -20 becomes 0, while a negative Left is kept.
                    if (this.window.Top < 0) this.window.Top = 0;
                }
            }
            else
            {
                // Without arguments the window sizes to its content and centres on its owner.
                this.window.SizeToContent = SizeToContent.WidthAndHeight;
                this.window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            this.window.Closed += window_Closed;
            this.window.Closing += Window_Closing;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // If Content is null the exception is logged and the close goes ahead.
                if (typeof(IPrismWindowClose).IsAssignableFrom(this.window.Content.GetType()))
                {
                    e.Cancel = (this.window.Content as IPrismWindowClose).OnClosing();
                }

                if ((this.window.Content as FrameworkElement).DataContext != null)
                {
                    if (typeof(IPrismWindowClose).IsAssignableFrom((this.window.Content as FrameworkElement).DataContext.GetType()))
                    {
                        // The DataContext's answer overwrites the view's, so a view returning true
                        // is overruled when its DataContext returns false.
                        e.Cancel = ((this.window.Content as FrameworkElement).DataContext as IPrismWindowClose).OnClosing();
                    }
                }
            }
            catch (System.Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        private void window_Closed(object sender, System.EventArgs e)
        {
            try
            {
                // Decremented before the callbacks, so the count drops even if a callback throws,
                // since that exception is swallowed.
                WindowLevel--;
                if (typeof(IPrismWindowClose).IsAssignableFrom(this.window.Content.GetType()))
                {
                    (this.window.Content as IPrismWindowClose).OnClosed();
                }

                if ((this.window.Content as FrameworkElement).DataContext != null)
                {
                    if (typeof(IPrismWindowClose).IsAssignableFrom((this.window.Content as FrameworkElement).DataContext.GetType()))
                    {
                        ((this.window.Content as FrameworkElement).DataContext as IPrismWindowClose).OnClosed();
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        public event System.EventHandler Closed
        {
            // Subscriptions go straight to the inner window, alongside the class's own
            // window_Closed handler.
            add { this.window.Closed += value; }
            remove { this.window.Closed -= value; }
        }

        public System.Windows.Window Window
        {
            get { return this.window; }
        }

        public object Content
        {
            get { return this.window.Content; }
            set
            {
                this.window.Content = value;

                if (value != null)
                {
                    if (typeof(IPrismWindowClose).IsAssignableFrom(value.GetType()))
                    {
                        (value as IPrismWindowClose).CloseRequest += new System.Action(() =>
                        {
                            this.Close();
                            // Once the window has closed, the main window is activated, if there
                            // is one, to take focus back.
                            Application.Current.MainWindow?.Activate();
                        });
                    }

                    // The DataContext is read at assignment time; one set on the view later is not
                    // hooked.
                    if ((value as FrameworkElement).DataContext != null && typeof(IPrismWindowClose).IsAssignableFrom((value as FrameworkElement).DataContext.GetType()))
                    {
                        ((value as FrameworkElement).DataContext as IPrismWindowClose).CloseRequest += new System.Action(() =>
                        {
                            this.Close();
                            Application.Current.MainWindow?.Activate();
                        });
                    }
                }
            }
        }

        public object Owner
        {
            get { return this.window.Owner; }
            // An owner that isn't a Window becomes null through the cast.
            set { this.window.Owner = value as Window; }
        }

        public Style Style
        {
            get { return this.window.Style; }
            set { this.window.Style = value; }
        }

        public void Show()
        {
            try
            {
                // The count is raised before showing; for a modal window ShowDialog returns only
                // after the window has closed and window_Closed has lowered it again.
                WindowLevel++;
                if (_arg != null && _arg.IsModal)
                {
                    if(_arg.IsModal)
                    {
                        this.window.ShowDialog();
                    }
                    else
                    {
                        this.window.Show();
                    }
                }
                else
                {
                    this.window.Show();
                }
            }
            catch (System.Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        public void Close()
        {
            this.window.Close();
        }

        public bool IsModal { get; set; }
        public string Title { get; set; }
    }
}
