/*
 * Returns the application's "image_ok" resource as the tip box image for every TipStyle value,
 * including values the switch does not list.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using WELTEVIA.Controls.TipBox;

namespace WELTEVIA.Controls.Converters
{
    public class TipStyleToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var v = (TipStyle)value;
            switch (v)
            {
                case TipStyle.Tip: break;
                case TipStyle.Warning: break;
                case TipStyle.Error: break;
                case TipStyle.Question: break;
            }
            // A missing key yields null. A resource that is not an ImageSource makes this cast
            // throw.
            ImageSource result = (ImageSource)Application.Current.Resources["image_ok"];
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
