/*
 * Picks the message text brush for a tip box according to its TipStyle.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using WELTEVIA.Controls.TipBox;

namespace WELTEVIA.Controls.Converters
{
    public class TipStyleToContentBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var v = (TipStyle)value;
            switch (v)
            {
                case TipStyle.Tip: return Brushes.Black;
                // Warning and Error use semi-transparent orange and orange-red (alpha 180 of 255),
                // with a new brush on each call. Tip, Question and any other style use the shared
                // black brush.
                case TipStyle.Warning: return new SolidColorBrush(Color.FromArgb(180, 255, 165, 0));
                case TipStyle.Error: return new SolidColorBrush(Color.FromArgb(180, 255, 69, 0));
                case TipStyle.Question: return Brushes.Black;
                default:
                    return Brushes.Black;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
