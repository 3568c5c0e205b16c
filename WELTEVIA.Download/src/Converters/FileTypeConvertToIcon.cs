/*
 * Picks a vector icon for a bound file path by its extension. .log, .mp4 and .csv each get their
 * own icon, and every other extension, including none, falls back to the wav icon. Converting back
 * always yields null.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using WELTEVIA.Infrastructure;

namespace WELTEVIA.Download.Converters
{
    public class FileTypeConvertToIcon : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ToString is called on value, so the binding must never supply null. Both sides are
            // lower-cased, so ".LOG" matches too.
            if (Path.GetExtension(value.ToString()).ToLower() == ".log".ToLower())
            {
                return Icons.GetVectorIcon("icon_log");
            }

            if (Path.GetExtension(value.ToString()).ToLower() == ".mp4".ToLower())
            {
                return Icons.GetVectorIcon("icon_videoFile");
            }
            if (Path.GetExtension(value.ToString()).ToLower() == ".csv".ToLower())
            {
                return Icons.GetVectorIcon("icon_csv");
            }
            return Icons.GetVectorIcon("icon_wav");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
