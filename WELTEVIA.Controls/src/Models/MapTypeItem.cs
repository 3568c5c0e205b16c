/*
 * Pairs a display text with a GISCore map provider, raising change notifications so a selector can
 * bind to both.
 */
using GISCore;
using Prism.Mvvm;

namespace WELTEVIA.Controls.Models
{
	public class MapTypeItem : BindableBase
	{
		private string _text;

		public string Text
		{
			get => _text;
			set
			{
				_text = value;
				OnPropertyChanged("Text");
			}
		}

		private MapProviders _mapType;

		public MapProviders MapType
		{
			get => _mapType;
			set
			{
				_mapType = value;
				OnPropertyChanged("MapType");
			}
		}
	}
}
