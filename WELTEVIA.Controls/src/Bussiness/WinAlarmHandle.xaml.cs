/*
 * A window where the user writes a handling note for one alarm event and submits it through
 * IAlarmService.HandleAlarm. The public constructor stores the event, resolves the service from
 * ServiceLocator, and binds the window to itself so XAML can show AlarmDescription. On submit,
 * blank text is rejected, and the window closes only when the service reports success; otherwise
 * it stays open with a failure tip.
 */
namespace WELTEVIA.Controls.Bussiness
{
    using Prism.Events;
    using System;
    using System.ComponentModel.Composition;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using WELTEVIA.Controls;
    using WELTEVIA.Controls.Base;
    using WELTEVIA.Controls.TipBox;
    using WELTEVIA.DataCore;
    using WELTEVIA.Infrastructure;
    using static WELTEVIA.Infrastructure.Runtime;
    using WELTEVIA.Infrastructure.Services;
    using WELTEVIA.Model;
    using VSBase;
    using VSBase.Log;

    /// <summary>
    /// 报警处理
    /// </summary>
    public partial class WinAlarmHandle : WindowEx
    {
        /// <summary>
        /// String dependency property, null by default, that gives the XAML the vehicle and event
        /// names.
        /// </summary>
        public static readonly DependencyProperty AlarmDescriptionProperty =
            DependencyProperty.Register("AlarmDescription", typeof(string), typeof(WinAlarmHandle)
                , new PropertyMetadata(null));

        EventInfo _eventInfo = null;
        IAlarmService _alarmService = null;
        /// <summary>
        /// This constructor takes no event, so it is only usable inside the class; callers go
        /// through the public overload.
        /// </summary>
        private WinAlarmHandle()
        {
            InitializeComponent();
        }

        public WinAlarmHandle(EventInfo eventInfo)
        {
            InitializeComponent();
            _eventInfo = eventInfo;
            _alarmService = ServiceLocator.GetInstance<IAlarmService>();
            this.DataContext = this;
            // Produces "vehicle(event)", for example "A1(Overspeed)". When the device or its
            // vehicle is null, the name part is empty, giving "(Overspeed)".
            this.AlarmDescription = string.Format("{0}({1})",
                _eventInfo.Device == null ? "" : _eventInfo.Device.Vehicle?.Name,
                _eventInfo.Name);
        }

        public string AlarmDescription
        {
            get { return (string)GetValue(AlarmDescriptionProperty); }
            set { SetValue(AlarmDescriptionProperty, value); }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The range covers the whole RichTextBox document, so a document holding only
                // whitespace or line breaks still counts as empty.
                TextRange txtrg = new TextRange(txb.Document.ContentStart, txb.Document.ContentEnd);
                if (string.IsNullOrWhiteSpace(txtrg.Text))
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgContentIsEmpty"));
                    return;
                }
                // Without an event or a resolved service, nothing is sent and the user sees the
                // same failure tip as a rejected request.
                if (_eventInfo != null && _alarmService != null)
                {
                    if (_alarmService.HandleAlarm(_eventInfo, txtrg.Text, "0"))
                    {
                        MessageTip.ShowTipCenter(this.GetLangText("msgOperationSuccess"));
                        this.Close();
                    }
                    else
                    {
                        MessageTip.ShowTipCenter(this.GetLangText("msgOperationFaild"));
                    }
                }
                else
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgOperationFaild"));
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged; the window stays open and no tip is shown.
                Logger.Exp(ex);
            }
        }
    }
}
