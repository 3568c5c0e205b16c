/*
 * Maps the playback state to the vector icon for the play/pause button. The button offers play
 * when idle, stopped or paused, and offers pause while starting or playing.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using WELTEVIA.Infrastructure;
using WELTEVIA.Playback.Events;

namespace WELTEVIA.Playback.Converters
{
    class TrackPlayStateToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing throws if the bound value is null or not a TrackPlayState.
            TrackPlayState state = (TrackPlayState)value;
            VisualBrush brush = null;
            switch(state)
            {
                case TrackPlayState.None:
                case TrackPlayState.Stop:
                case TrackPlayState.Pause:
                    return Icons.GetVectorIcon("icon_play");
                case TrackPlayState.Start:
                case TrackPlayState.Playing:
                    return Icons.GetVectorIcon("icon_pause");
            }
            // This line runs only for a value outside the five named states, which gives a null
            // icon.
            return brush;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
