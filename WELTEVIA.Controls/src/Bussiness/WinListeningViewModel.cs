/*
 * Holds bindable state for the listening window. Setting Running also derives the button brush,
 * the tip text and the minimize-button visibility, so the window only needs to set Running and
 * Description.
 */
using System.Windows;
using System.Windows.Media;
using Prism.Mvvm;
using WELTEVIA.Infrastructure;
using WELTEVIA.Model;

namespace WELTEVIA.Controls.Bussiness
{
    /// <summary>
    /// 语音对讲窗口视图模型
    /// </summary>
    public class WinListeningViewModel : BindableBase
    {
        private string _desc;
        private bool _running;
        private Brush _listenButtonBrush;
        private string _tip;
        /// <summary>
        /// Starts Collapsed to match the default Running value of false.
        /// </summary>
        private Visibility _minButtonVisible = Visibility.Collapsed;
        /// <summary>
        /// 描述信息。
        /// </summary>
        public string Description
        {
            get { return _desc; }
            set
            {
                _desc = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        public bool Running
        {
            get
            {
                return _running;
            }

            set
            {
                _running = value;
                OnPropertyChanged(nameof(Running));
                // True gives LimeGreen, the stop-listen tip and a visible minimize button; false
                // gives RoyalBlue, the start-listen tip and Collapsed.
                ListenButtonBrush = value ? Brushes.LimeGreen : Brushes.RoyalBlue;
                Tip = value ? this.GetLangText("strStopListen") : this.GetLangText("strStartListen");
                // Reads the Running property, which already holds the new value because the field
                // was assigned first.
                MinButtonVisible = Running ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Brush ListenButtonBrush
        {
            get
            {
                return _listenButtonBrush;
            }

            set
            {
                _listenButtonBrush = value;
                OnPropertyChanged(nameof(ListenButtonBrush));
            }
        }

        public string Tip
        {
            get
            {
                return _tip;
            }

            set
            {
                _tip = value;
                OnPropertyChanged(nameof(Tip));
            }
        }
        /// <summary>
        /// 最小化按钮是否可见。运行中的时候才可见。
        /// </summary>
        public Visibility MinButtonVisible
        {
            get { return _minButtonVisible; }

            set
            {
                _minButtonVisible = value;
                OnPropertyChanged(nameof(MinButtonVisible));
            }
        }
    }
}
