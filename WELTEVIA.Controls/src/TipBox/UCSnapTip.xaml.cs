/*
 * Tip content for a snapshot result, whose view model holds the image's full path. Clicking the
 * image opens the file through the shell. Clicking the name text passes the path to
 * VSBase.Helper.ExploreFile. Both handlers first check that the file still exists and log any
 * exception.
 */
using System.Windows.Input;
using Prism.Mvvm;
using VSBase.Log;

namespace WELTEVIA.Controls.TipBox
{
	public partial class UCSnapTip
	{
		public UCSnapTip()
		{
			InitializeComponent();
			ViewModel = new UCSnapTipViewModel();
		}

		private void Image_MouseUp(object sender, MouseButtonEventArgs e)
		{
			try
			{
				if (System.IO.File.Exists(ViewModel.FileFullName))
				{
					var process = new System.Diagnostics.Process();
					process.StartInfo.FileName = ViewModel.FileFullName;
					process.StartInfo.Arguments = @"rundll32.exe C:\WINDOWS\system32\shimgvw.dll,ImageView_Fullscreen";
					// With shell execute the file opens in the program associated with its type.
					process.StartInfo.UseShellExecute = true;
					process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
					process.Start();
					// Close only releases this Process object; the started program keeps running.
					process.Close();
				}
			}
			catch (System.Exception ex)
			{
				Logger.Exp(ex);
			}
		}

		public UCSnapTipViewModel ViewModel
		{
			get => DataContext as UCSnapTipViewModel;
			set => DataContext = value;
		}


		private void txbFullName_MouseUp(object sender, MouseButtonEventArgs e)
		{
			try
			{
				if (System.IO.File.Exists(ViewModel.FileFullName))
				{
					VSBase.Helper.ExploreFile(ViewModel.FileFullName);
				}
			}
			catch (System.Exception ex)
			{
				Logger.Exp(ex);
			}
		}
	}

	public class UCSnapTipViewModel : BindableBase
	{
		private string _fileFullName;

		public string FileFullName
		{
			get => _fileFullName;
			set
			{
				_fileFullName = value;
				OnPropertyChanged("FileFullName");
			}
		}
	}
}
