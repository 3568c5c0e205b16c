/*
 * Shows a single GPS record. The control creates its own view model as its DataContext, and Init
 * passes a GPSData to it. Setting GPS on the view model looks up the device by the record's device
 * ID. It then fills the display strings the XAML binds to: device, time, status, mileage, location
 * and alarm. Any exception during the lookup or formatting is logged rather than thrown.
 */
using System;
using WELTEVIA.Infrastructure;
using WELTEVIA.Model;
using VSBase.Log;
namespace WELTEVIA.Controls.Maps
{
	public partial class UCGPSInfo
	{
		public UCGPSInfo()
		{
			InitializeComponent();
			ViewModel = new UCGPSInfoViewModel();
		}

		UCGPSInfoViewModel ViewModel
		{
			get => DataContext as UCGPSInfoViewModel;
			set => DataContext = value;
		}

		/// <summary>
		/// Call after construction; ViewModel reads DataContext with "as", so replacing DataContext
		/// with another type makes it null and this line throws.
		/// </summary>
		public void Init( WELTEVIA.Model.GPSData gps )
		{
			ViewModel.GPS = gps;
		}
	}

	public class UCGPSInfoViewModel : Prism.Mvvm.BindableBase
	{
		private WELTEVIA.Model.GPSData _gps;

		public WELTEVIA.Model.GPSData GPS
		{
			get => _gps;
			set
			{
				_gps = value;
				OnPropertyChanged( "GPS" );
				// On null only GPS is cleared; the derived strings keep showing the previous
				// record's values.
				if ( value != null )
				{
					try
					{
						Model.Device device = DataCore.DataEntry.Instance.GetModel<Model.Device>( value.DeviceID );
						// With no matching device DeviceStr keeps its old value; otherwise it
						// reads "name(number,type)".
						if ( device != null )
						{
							DeviceStr = string.Format( "{0}({1},{2})", ( (Model.BaseModel)device ).Name, device.DeviceNo, device.DeviceType );
						}

						TimeStr = value.Time.ToString();
						StatusStr = Helper.GetGPSDataStatus( value );
						// Mileage gets "km" appended, so 12.5 becomes "12.5km", formatted with the
						// current culture.
						Mileage = value.Mileage.ToString() + "km";
						Location = value.Location;
						AlarmValue = value.AlarmValue;
					}
					catch ( Exception ex )
					{
						// An exception part way leaves the strings set before it updated and the
						// later ones stale.
						Logger.Exp( ex );
					}
				}
			}
		}

		private string _alarmValue;

		public string AlarmValue
		{
			get => _alarmValue;

			set
			{
				_alarmValue = value;
				OnPropertyChanged( "AlarmValue" );
			}
		}

		private string _deviceStr;

		public string DeviceStr
		{
			get => _deviceStr;
			set
			{
				_deviceStr = value;
				OnPropertyChanged( "DeviceStr" );
			}
		}

		private string _timeStr;

		public string TimeStr
		{
			get => _timeStr;
			set
			{
				_timeStr = value;
				OnPropertyChanged( "TimeStr" );
			}
		}

		private string _statusStr;

		public string StatusStr
		{
			get => _statusStr;
			set
			{
				_statusStr = value;
				OnPropertyChanged( "StatusStr" );
			}
		}

		private string _location;

		public string Location
		{
			get => _location;
			set
			{
				_location = value;
				OnPropertyChanged( "Location" );
			}
		}

		private string _Mileage;

		public string Mileage
		{
			get => _Mileage;
			set
			{
				_Mileage = value;
				OnPropertyChanged( "Mileage" );
			}
		}
	}
}
