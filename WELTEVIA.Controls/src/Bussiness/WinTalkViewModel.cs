/*
 * Holds the bindable state of the talk window. Setting Running also derives the talk button brush,
 * the localized tip and the minimize button's visibility, so callers set only Running. Each setter
 * raises its change notification on every assignment, even when the value is unchanged.
 */
namespace WELTEVIA.Controls.Bussiness
{
    using System.Windows;
    using System.Windows.Media;
    using Infrastructure;
    using Prism.Mvvm;
    using VSBase;

    public class WinTalkViewModel : BindableBase
    {
        private string _desc;
        private bool _running;
        private Brush _talkButtonBrush;
        private string _tip;

        public string Description
        {
            get { return this._desc; }
            set
            {
                this._desc = value;
                this.OnPropertyChanged("Description");
            }
        }

        public bool Running
        {
            get { return this._running; }
            set
            {
                this._running = value;
                this.OnPropertyChanged("Running");
                //运行中：对讲按钮为绿色，运行停止：对讲按钮为蓝色
                this.TalkButtonBrush = value ? Brushes.LimeGreen : Brushes.RoyalBlue;
                this.Tip = value ? this.GetLangText("strStopTalk") : this.GetLangText("strStartTalk");
                // The minimize button is visible only while talking; it reads the field just
                // written, so it matches value.
                this.MinButtonVisible = Running ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Brush TalkButtonBrush
        {
            get { return this._talkButtonBrush; }
            set
            {
                this._talkButtonBrush = value;
                this.OnPropertyChanged("TalkButtonBrush");
            }
        }

        public string Tip
        {
            get { return this._tip; }
            set
            {
                this._tip = value;
                this.OnPropertyChanged("Tip");
            }
        }

        public Visibility MinButtonVisible
        {
            get { return _minButtonVisible; }
            set
            {
                _minButtonVisible = value;
                this.OnPropertyChanged("MinButtonVisible");
            }
        }
        /// <summary>
        /// Starts collapsed, so minimize stays hidden until Running is first set true.
        /// </summary>
        Visibility _minButtonVisible = Visibility.Collapsed;
    }
}
