/*
 * Display items for terminal settings lists, each pairing a raw value with the text shown for it.
 * Time and track-interval text uses localized unit words from GetLangText, while speed text uses a
 * fixed km/h suffix. TimeItem raises change notifications and rebuilds Text on every read. The
 * track items rebuild Text only when their value is set, and StreamModeItem just holds the values
 * given to it.
 */
using System;
using Prism.Mvvm;
using VSBase;
using VSBase.Log;
using WELTEVIA.Infrastructure;
using WELTEVIA.Fenrolia.Media;

namespace WELTEVIA.Config.ViewModels
{
    class TimeItem : BindableBase
    {
        private int _seconds;
        public int Seconds
        {
            get { return _seconds; }
            set
            {
                _seconds = value;
                OnPropertyChanged("Seconds");
            }
        }

        private string _text;
        public string Text
        {
            get
            {
                try
                {
                    // 45 gives "45" plus the second word, and 90 gives "1 30" followed by the
                    // minute and second words. 120 gives "2" plus the minute word, and 0 falls to
                    // the last branch and shows as 0 minutes.
                    if (_seconds > 0 && _seconds < 60)
                    {
                        _text = $"{_seconds} {this.GetLangText("strSecond")}";
                    }
                    else if (_seconds % 60 != 0)
                    {
                        _text = $"{_seconds / 60} {_seconds % 60} {this.GetLangText("strMinute")} {this.GetLangText("strSecond")}";
                    }
                    else
                    {
                        _text = $"{_seconds / 60} {this.GetLangText("strMinute")}";
                    }
                    return _text;
                }
                catch (Exception ex)
                {
                    // If a language lookup fails, the text last built or last set is returned.
                    Logger.Exp(ex);
                    return _text;
                }
            }
            // A value set here lasts only until the next successful read, because the getter
            // recomputes from Seconds.
            set
            {
                _text = value;
                OnPropertyChanged("Text");
            }
        }
    }

    class StreamModeItem : BindableBase
    {
        private VideoStreamMode _streamMode = VideoStreamMode.Quality;
        /// <summary>
        /// 码流模式
        /// </summary>
        public VideoStreamMode StreamMode
        {
            get { return _streamMode; }
            set { _streamMode = value; }
        }

        private string _text;
        /// <summary>
        /// 文本
        /// </summary>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        private string _Value;
        /// <summary>
        /// 值
        /// </summary>
        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }
    }

    class TrackPointSpeedItem
    {
        private int _speed;
        public string Text { get; set; }
        public int Speed
        {
            get { return _speed; }
            set
            {
                _speed = value;
                // Text follows Speed only through this setter, so 60 gives "60 km/h". Text
                // assigned directly afterwards stays until Speed is set again.
                Text = $"{value} km/h";
            }
        }
    }

    class TrackPointIntervalItem
    {
        private int _interval;
        public int Interval
        {
            get { return _interval; }
            set
            {
                _interval = value;
                // Whole hours are shown in hours, with strHour for exactly one: 60 gives "1" plus
                // strHour and 120 gives "2" plus strHours. 90 stays "90" plus strMinutes, and 0
                // takes the hours branch with strHours.
                if (value % 60 == 0)
                    Text = $"{value / 60} {this.GetLangText(value / 60 == 1 ? "strHour" : "strHours")}";
                else
                    Text = $"{value} {this.GetLangText("strMinutes")}";
            }
        }

        public string Text { get; set; }
    }
}
