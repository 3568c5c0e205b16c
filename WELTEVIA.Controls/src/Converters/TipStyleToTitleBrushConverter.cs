/*
 * Picks the title brush for a tip box according to its TipStyle, using the shared system brushes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using WELTEVIA.Controls.TipBox;

namespace WELTEVIA.Controls.Converters
{
    public class TipStyleToTitleBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var v = (TipStyle)value;
            switch (v)
            {
                case TipStyle.Tip: return Brushes.RoyalBlue;
                // Warning is orange-red and Error is red. Tip, Question and any other style get
                // royal blue.
                case TipStyle.Warning: return Brushes.OrangeRed;
                case TipStyle.Error: return Brushes.Red;
                case TipStyle.Question: return Brushes.RoyalBlue;
                default:
                    return Brushes.RoyalBlue;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
