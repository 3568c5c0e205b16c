/*
 * Picks the search button's vector icon: the find icon while no search is active, and the close
 * icon while searching or after a search.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using WELTEVIA.Controls.DeviceTree;
using WELTEVIA.Infrastructure; 
using VSBase.Log;

namespace WELTEVIA.Controls.Converters
{
    public class SearchUIStatusToIconConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // If the cast fails, for example on null, the catch block logs the exception and
                // shows the find icon, so the button looks idle instead of breaking the binding.
                var status =(SearchUIStatus) value;
                switch (status)
                {
                    case SearchUIStatus.None: 
                        return Icons.GetVectorIcon("icon_find");
                    // Searching and Searched fall through to the same close icon. Any unlisted
                    // status also gets the close icon below.
                    case SearchUIStatus.Searching: 
                    case SearchUIStatus.Searched: 
                    return Icons.GetVectorIcon("icon_close");
                }
                return  Icons.GetVectorIcon("icon_close");
            }
            catch (Exception exp)
            {
                Logger.Exp(exp);
                return Icons.GetVectorIcon("icon_find");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
