/*
 * A single popup window in the bottom-right corner of the primary screen shows the tips published
 * through ShowTipEvent. Once loaded it subscribes ShowTip. Each tip places the window by its
 * content size, plays the show storyboard and runs a 500 ms timer. The timer hides the tip after 4
 * seconds with no new tip and no mouse movement. Closing is cancelled unless the app is exiting,
 * so the shared Instance is reused.
 */
using System;
using System.ComponentModel;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using WELTEVIA.Infrastructure;
using Timer = System.Timers.Timer;

namespace WELTEVIA.Controls.TipBox
{
	public partial class WinTip
	{
		private static readonly WinTip _winTip = new WinTip();
		/// <summary>
		/// Top value meaning "not yet shown"; the window sits at this position from load until the
		/// first tip arrives.
		/// </summary>
		private const int TopInit = 20000;

		public static readonly DependencyProperty TipArgsProperty =
			DependencyProperty.Register("TipArgs", typeof(TipEventArgs), typeof(WinTip));

		/// <summary>
		/// Vertical end position of the tip, set by ShowUp for showing and by HideTip to the
		/// screen's bottom edge.
		/// </summary>
		public static readonly DependencyProperty TopEndProperty =
			DependencyProperty.Register("TopEnd", typeof(double), typeof(WinTip),
				new UIPropertyMetadata(0.0));

		public static readonly DependencyProperty IsNormalMessageProperty =
			DependencyProperty.Register("IsNormalMessage", typeof(bool), typeof(WinTip), new PropertyMetadata(true));

		public static readonly DependencyProperty MessageTextProperty =
			DependencyProperty.Register("MessageText", typeof(string), typeof(WinTip), new PropertyMetadata());

		private Timer _timerForTip;
		/// <summary>
		/// Reset by each tip and each mouse move; the timer measures the 4 seconds from this time.
		/// </summary>
		private DateTime _tipTimeBegin = DateTime.MinValue;

		public WinTip()
		{
			InitializeComponent();
			DataContext = this;
			ShowInTaskbar = false;
			Loaded += WindowTip_Loaded;
			Closing += WinTip_Closing;

			_sbShow = Resources["sbShow"] as Storyboard;
			_sbHide = Resources["sbHide"] as Storyboard;

			// Elapsed runs on a thread-pool thread, so HideTip marshals back to the dispatcher.
			_timerForTip = new Timer(500);
			_timerForTip.AutoReset = true;
			_timerForTip.Elapsed += _timerForTip_Elapsed;
		}

		public static WinTip Instance => _winTip;

		private void WindowTip_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				Top = TopInit;
				// Unsubscribe before Subscribe so a second Loaded event does not register ShowTip
				// twice.
				Runtime.EventAggregator.GetEvent<ShowTipEvent>().Unsubscribe(ShowTip);
				Runtime.EventAggregator.GetEvent<ShowTipEvent>().Subscribe(ShowTip);
			}
			catch (Exception ex)
			{
				VSBase.Log.Logger.Exp(ex);
			}
		}

		private void WinTip_Closing(object sender, CancelEventArgs e)
		{
			// Every close is cancelled unless Runtime.ExitApp is true, which keeps the single
			// instance alive.
			e.Cancel = !Runtime.ExitApp;
		}

		private void _timerForTip_Elapsed(object sender, ElapsedEventArgs e)
		{
			// Example: a tip shown at 0 s with a mouse move at 3 s hides at the first tick after 7
			// s.
			if ((DateTime.Now - _tipTimeBegin).TotalMilliseconds > 4000)
			{
				_timerForTip.Stop();
				HideTip();
			}
		}

		private void win_MouseMove(object sender, MouseEventArgs e)
		{
			_tipTimeBegin = DateTime.Now;
		}

		private void ButtonEx_Click(object sender, RoutedEventArgs e)
		{
			HideTip();
		}

		public TipEventArgs TipArgs
		{
			get => (TipEventArgs)GetValue(TipArgsProperty);
			set => SetValue(TipArgsProperty, value);
		}

		public double TopEnd
		{
			get => (double)GetValue(TopEndProperty);
			set => SetValue(TopEndProperty, value);
		}

		public bool IsNormalMessage
		{
			get => (bool)GetValue(IsNormalMessageProperty);
			set => SetValue(IsNormalMessageProperty, value);
		}

		public string MessageText
		{
			get => (string)GetValue(MessageTextProperty);
			set => SetValue(MessageTextProperty, value);
		}

		public void ShowTip(TipEventArgs args)
		{
			if (args == null) return;
			// Tips may be published from any thread; the call re-enters itself on the UI thread.
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.BeginInvoke(new Action<TipEventArgs>(ShowTip), args);
				return;
			}

			try
			{
				// A tip with null content is always shown as plain text, with an empty message,
				// whatever its type.
				IsNormalMessage = args.TipType == TipType.Message || args.Content == null;
				if (IsNormalMessage)
				{
					MessageText = args.Content == null ? "" : args.Content.ToString();
				}

				// This must run after MessageText is set, because ConvertToTipUI may replace
				// Content with a control.
				TipArgs = UserDefineTips.ConvertToTipUI(args);
				ShowUp();
			}
			catch (Exception ex)
			{
				VSBase.Log.Logger.Exp(ex);
			}
		}

		private void ShowUp()
		{
			// Only on the first show, the window moves from the sentinel to the bottom of the
			// primary screen.
			if (Top == TopInit)
			{
				Top = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
			}

			UpdateLayout();
			double width = ActualWidth;
			double height = ActualHeight;
			// For control content the size comes from the control's explicit Width and Height,
			// falling back to its measured size when they are unset (NaN).
			if (TipArgs.Content != null && TipArgs.Content.GetType().IsSubclassOf(typeof(FrameworkElement)))
			{
				var ele = TipArgs.Content as System.Windows.Controls.UserControl;
				height = double.IsNaN(ele.Height) ? ele.ActualHeight : ele.Height;
				width = double.IsNaN(ele.Width) ? ele.ActualWidth : ele.Width;
			}

			// This leaves a 10 px margin: on a 1920-wide screen a 300-wide tip gets Left = 1610.
			Left = SystemParameters.PrimaryScreenWidth - width - 10;
			TopEnd = SystemParameters.PrimaryScreenHeight - height - 10;

			// The flag stops the show storyboard from restarting while a tip is visible; later
			// tips only move the window and reset the timer.
			if (_sbShow != null && _isTipShowing == false)
			{
				_isTipShowing = true;
				_sbShow.Begin();
			}

			_tipTimeBegin = DateTime.Now;
			if (!_timerForTip.Enabled)
			{
				_timerForTip.Start();
			}
		}

		private void HideTip()
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.BeginInvoke(new Action(HideTip));
				return;
			}

			try
			{
				if (_timerForTip.Enabled)
				{
					_timerForTip.Stop();
				}

				TopEnd = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

				// The flag makes a second hide, from the button and the timer, play the hide
				// storyboard only once.
				if (_sbHide != null && _isTipShowing)
				{
					_isTipShowing = false;
					_sbHide.Begin();
				}
			}
			catch (Exception ex)
			{
				VSBase.Log.Logger.Exp(ex);
			}
		}

		private void win_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// A size change while a tip is set runs ShowUp again, which also restarts the 4-second
			// countdown.
			if (TipArgs != null)
			{
				ShowUp();
			}
		}

		#region 显示动画

		private Storyboard _sbShow = null;
		private Storyboard _sbHide = null;
		private bool _isTipShowing = false;

		#endregion
	}
}
