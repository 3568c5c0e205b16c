namespace WELTEVIA.Controls.Base
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;

    /// <summary>
    /// 月历：显示一个月的日期按钮，可标记某天（背景色），点击某天引发 SelectedDayChanged
    /// </summary>
    public class CalendarVS : UserControl
    {
        private readonly TextBlock _title = new TextBlock { HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(2) };
        private readonly UniformGrid _days = new UniformGrid { Columns = 7 };
        private readonly List<Button> _dayButtons = new List<Button>();

        public CalendarVS()
        {
            var panel = new DockPanel();
            DockPanel.SetDock(_title, Dock.Top);
            panel.Children.Add(_title);
            panel.Children.Add(_days);
            Content = panel;
        }

        /// <summary>
        /// 显示的月份（该月第一天）
        /// </summary>
        public DateTime DateTime { get; private set; }

        public event EventHandler<DaySelectedChangedEventArgs> SelectedDayChanged;

        /// <summary>
        /// 显示 year 年 month 月：首日按星期几错位（周日在第一列），之前的标记清除
        /// </summary>
        public void Init(int year, int month)
        {
            DateTime = new DateTime(year, month, 1);
            _title.Text = DateTime.ToString("yyyy-MM");
            _days.Children.Clear();
            _dayButtons.Clear();
            _days.FirstColumn = (int)DateTime.DayOfWeek;
            for (int day = 1; day <= DateTime.DaysInMonth(year, month); day++)
            {
                var btn = new Button { Content = day.ToString(), Tag = day, Margin = new Thickness(1) };
                btn.Click += DayButton_Click;
                _dayButtons.Add(btn);
                _days.Children.Add(btn);
            }
        }

        /// <summary>
        /// 以 brush 作背景标记当月的第 day 天
        /// </summary>
        public void MarkDay(int day, Brush brush)
        {
            _dayButtons[day - 1].Background = brush;
        }

        public void ClearMark()
        {
            foreach (var btn in _dayButtons)
                btn.ClearValue(Control.BackgroundProperty);
        }

        private void DayButton_Click(object sender, RoutedEventArgs e)
        {
            int day = (int)((Button)sender).Tag;
            SelectedDayChanged?.Invoke(this, new DaySelectedChangedEventArgs { DaySelected = new DateTime(DateTime.Year, DateTime.Month, day) });
        }
    }
}
