/*
 * Turns tip arguments into displayable content. A snapshot result with non-null content has its
 * content replaced by a UCSnapTip built from the content's string; every other tip passes through
 * unchanged.
 */
namespace WELTEVIA.Controls.TipBox
{
	public class UserDefineTips
	{
		public static TipEventArgs ConvertToTipUI(TipEventArgs args)
		{
			if (args.TipType == TipType.Message)
			{
				return args;
			}

			if (args.TipType == TipType.SnapResult)
			{
				if (args.Content == null) return args;
				UCSnapTip ucSnap = new UCSnapTip();
				ucSnap.ViewModel.FileFullName = args.Content.ToString();
				// This changes the caller's args object in place, so afterwards its Content is the
				// control, not the path.
				args.Content = ucSnap;
			}


			return args;
		}
	}
}
