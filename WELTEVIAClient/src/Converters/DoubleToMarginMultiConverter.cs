/*
 * Turns a width, height and factor into a margin proportional to that size; with fewer than three
 * values, or any value not a double, it falls back to a uniform margin of 10.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace WELTEVIAClient.Converters
{
    public class DoubleToMarginMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Thickness result = new Thickness(10);
            if (values == null || values.Length < 3) return result;
            if(values[0] is double && values[1] is double && values[2] is double)
            {
                double divider = 0.5;
                double.TryParse(values[2]?.ToString()??"", out divider);
                double width = (double)values[0];
                double height = (double)values[1];
                // Example: width 200, height 100 and factor 0.25 give left and right 50, top and
                // bottom 25.
                result.Left = result.Right = width * divider;
                result.Top = result.Bottom = height * divider;
            }
            return result;
            
        }

        /// <summary>
        /// One-way only; writing back returns null.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
