/*
 * Hosts three month calendars, cal1 to cal3, showing the two months before the current month and
 * the current month itself, and sets them up when the control loads. A day picked in any of them
 * is forwarded through DaySelectedChanged, with that calendar as sender. MarkDay routes a date to
 * whichever calendar shows its month, and Clear removes the marks from all three. The close button
 * raises HidingRequest. DataContext is set to the control itself so the XAML can bind Title.
 */
using System;
using System.Windows;
using System.Windows.Media;
using WELTEVIA.Controls.Base;


namespace WELTEVIA.Playback.Views
{
    /// <summary>
    /// UCRecordQueryResultCalendar.xaml 的交互逻辑
    /// </summary>
    public partial class UCRecordQueryResultCalendar 
    {
        private SolidColorBrush _normalDataBrush =
            new SolidColorBrush(Color.FromArgb(0xff, 0x1c, 0xcd, 0x41));
        private SolidColorBrush _alarmDataBrush =
            new SolidColorBrush(Color.FromArgb(0xff, 0xec, 0x26, 0x26));

        public UCRecordQueryResultCalendar()
        {
            this.InitializeComponent();
            this.DataContext = this;
            this.Loaded += new System.Windows.RoutedEventHandler(this.UCRecordQueryResultCalendar_Loaded);
        }

        public static readonly System.Windows.DependencyProperty TitleProperty
                    = System.Windows.DependencyProperty.Register("Title", typeof(string), typeof(UCRecordQueryResultCalendar), new System.Windows.PropertyMetadata(""));

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return (string)this.GetValue(TitleProperty); }
            set { this.SetValue(TitleProperty, value); }
        }


        public event EventHandler<DaySelectedChangedEventArgs> DaySelectedChanged;

        /// <summary>
        /// AddMonths handles the year boundary: in January, cal2 shows December and cal1 shows
        /// November of the previous year. Unsubscribing first keeps a repeated Loaded from
        /// attaching the same handler twice, which would forward each selection twice.
        /// </summary>
        void UCRecordQueryResultCalendar_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                cal3.Init(DateTime.Now.Year, DateTime.Now.Month);
                cal2.Init(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month);
                cal1.Init(DateTime.Now.AddMonths(-2).Year, DateTime.Now.AddMonths(-2).Month);
                cal1.SelectedDayChanged -= cal1_SelectedDayChanged;
                cal2.SelectedDayChanged -= cal1_SelectedDayChanged;
                cal3.SelectedDayChanged -= cal1_SelectedDayChanged;
                cal1.SelectedDayChanged += cal1_SelectedDayChanged;
                cal2.SelectedDayChanged += cal1_SelectedDayChanged;
                cal3.SelectedDayChanged += cal1_SelectedDayChanged;
            }
            catch (Exception ex)
            {

                VSBase.Log.Logger.Exp(ex);
            }


        }



        /// <summary>
        /// Shared by all three calendars. The sender passed on is the inner calendar, not this
        /// control. Copying the delegate to a local first means a concurrent unsubscribe can't null
        /// it between the check and the call.
        /// </summary>
        void cal1_SelectedDayChanged(object sender, DaySelectedChangedEventArgs e)
        {
            try
            {
                var tmp = this.DaySelectedChanged;
                if (tmp != null) tmp(sender, e);
            }
            catch (Exception ex)
            {

                VSBase.Log.Logger.Exp(ex);
            }

        }

        public event EventHandler HidingRequest;

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var tmp = this.HidingRequest;
                if (tmp != null)
                    tmp(this, e);
            }
            catch (Exception ex)
            {

                VSBase.Log.Logger.Exp(ex);
            }

        }


        /// <summary>
        /// Compares the date's year and month against each calendar's DateTime in turn. A date
        /// outside the three shown months is silently ignored.
        /// </summary>
        public void MarkDay(DateTime dt, Brush brush)
        {
            try
            {

                if (dt.Year == cal1.DateTime.Year && dt.Month == cal1.DateTime.Month)
                    cal1.MarkDay(dt.Day, brush);
                else if (dt.Year == cal2.DateTime.Year && dt.Month == cal2.DateTime.Month)
                    cal2.MarkDay(dt.Day, brush);
                else if (dt.Year == cal3.DateTime.Year && dt.Month == cal3.DateTime.Month)
                    cal3.MarkDay(dt.Day, brush);
            }
            catch (Exception ex)
            {

                VSBase.Log.Logger.Exp(ex);
            }

        }

        public void Clear()
        {
            try
            {
                cal1.ClearMark();
                cal2.ClearMark();
                cal3.ClearMark();
            }
            catch (Exception ex)
            {

                VSBase.Log.Logger.Exp(ex);
            }

        }
    }


}
