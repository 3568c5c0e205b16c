/*
 * Wraps a SpeedUnit for binding; Prism's SetProperty notifies only when the value actually
 * changes.
 */
using Prism.Mvvm;
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Controls.Models
{
	public class SpeedUnitItem : BindableBase
	{
		private SpeedUnit _speedUnit;
		public SpeedUnit SpeedUnit
		{
			get => _speedUnit;
			set => SetProperty( ref _speedUnit, value );
		}
	}
}
