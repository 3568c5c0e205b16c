/*
 * Centered message window with bindable message text, a CanClose flag and a working-state flag.
 * The close button sets IsCancel and then closes the window. If the "Storyboard3" resource exists,
 * the window also closes when that storyboard completes. Duration, BeginTime and IsCancel are
 * plain properties for the caller.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Animation;

namespace WELTEVIA.Controls.TipBox
{
	public partial class WinTipCenter
	{
		public WinTipCenter()
		{
			InitializeComponent();

			this.Closing += WindowTip_Closing;
			// If the resource is missing, no completion handler is attached, and the window closes
			// only through explicit Close calls.
			sbClosing = Resources["Storyboard3"] as Storyboard;
			if (sbClosing != null)
			{
				sbClosing.Completed += sbClosing_Completed;
			}

			DataContext = this;
		}

		public DateTime BeginTime { get; set; }

		private double _duration = 2;

		private Storyboard sbClosing = null;

		public double Duration
		{
			get => _duration;
			set => _duration = value;
		}

		public static readonly DependencyProperty MsgProperty =
			DependencyProperty.Register("Msg", typeof(string), typeof(WinTipCenter), new PropertyMetadata(""));

		public string Msg
		{
			get => (string)GetValue(MsgProperty);
			set => SetValue(MsgProperty, value);
		}

		public static readonly DependencyProperty CanCloseProperty =
			DependencyProperty.Register("CanClose", typeof(bool), typeof(WinTipCenter), new PropertyMetadata(true));

		public bool CanClose
		{
			get => (bool)GetValue(CanCloseProperty);
			set => SetValue(CanCloseProperty, value);
		}

		public static readonly DependencyProperty IsWorkingTipProperty =
			DependencyProperty.Register("IsWorkingTip", typeof(bool), typeof(WinTipCenter), new PropertyMetadata(false));

		public bool IsWorkingTip
		{
			get => (bool)GetValue(IsWorkingTipProperty);
			set => SetValue(IsWorkingTipProperty, value);
		}

		public bool IsCancel { get; set; }

		void sbClosing_Completed(object sender, EventArgs e)
		{
			// The storyboard reference is dropped before the window closes.
			sbClosing = null;
			Close();
		}

		void WindowTip_Closing(object sender, CancelEventArgs e)
		{
		}

		private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			// IsCancel stays false when the storyboard closes the window; only this button sets it
			// to true.
			IsCancel = true;
			Close();
		}
	}
}
