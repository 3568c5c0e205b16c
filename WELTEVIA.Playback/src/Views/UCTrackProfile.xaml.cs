/*
 * Draws a speed chart and a voltage chart for a queried device track and lets the user pick points
 * on them or in a grid. Track query events drive it: a Starting event empties both charts and the
 * point buffer, each filtered event appends one GPS point, and a Finished event schedules
 * ShowTrack on the UI dispatcher and stores the device and time range. ShowTrack sorts the
 * buffered points, plots speed, then fetches a location list for the same span to fill the grid
 * and the voltage chart. Clicking a chart point or choosing a grid row publishes a point-click
 * event, and the download button saves an Excel export of the last finished query.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Visifire.Charts;
using WELTEVIA.Infrastructure;
using static WELTEVIA.Infrastructure.Runtime;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Playback.ViewModels;
using WELTEVIA.Model;
using WELTEVIA.Model.Dto;
using VSBase;
using VSBase.Log;
using WELTEVIA.DataCore;
using WELTEVIA.Playback.Events;
using WELTEVIA.DataCore.GPS;
using Localization = WELTEVIA.Infrastructure.Localization;
using Helper = WELTEVIA.Infrastructure.Helper;

namespace WELTEVIA.Playback.Views
{
    /// <summary>
    /// UCTrackProfile.xaml 的交互逻辑
    /// </summary>
    public partial class UCTrackProfile : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Created once in the Loaded handler; a reload keeps the existing chart instead of
        /// building a second one.
        /// </summary>
        private Chart _chart;
        private Chart _chartVoltage;
        private DataSeries _speedSeries;
        private DataSeries _voltageSeries;
        /// <summary>
        /// Buffer filled by filtered-track events between a Starting and a Finished event, and
        /// replaced by its time-sorted copy in ShowTrack.
        /// </summary>
        private List<GPSData> _trackPoints = new List<GPSData>();
        /// <summary>
        /// Device and time range of the last finished query; the download button reuses them, so
        /// they are unset until a Finished event arrives.
        /// </summary>
        private Device device;
        private DateTime begin;
        private DateTime end;

        public UCTrackProfile()
        {
            InitializeComponent();
            this.Loaded += UCTrackProfile_Loaded;
            ViewModel = new UCTrackProfileViewModel();
            EventAggregator.GetEvent<TrackQueryDataCallbackEvent>().Subscribe(e =>
            {
                try
                {
                    // Clearing is queued through the dispatcher because the series belong to the
                    // chart controls built on the UI thread.
                    if (e.EventType == TrackQueryCallbackEventType.Starting)
                    {
                        AppDispatcher.BeginInvoke(() =>
                        {
                            _speedSeries.DataPoints.Clear();
                            _voltageSeries.DataPoints.Clear();
                            _trackPoints.Clear();
                        });
                    }
                    else if (e.EventType == TrackQueryCallbackEventType.Finished)
                    {
                        // ShowTrack is queued, not run here, so it reads the buffer after any
                        // clear queued earlier by a Starting event.
                        AppDispatcher.BeginInvoke(() =>
                        {
                            ShowTrack();
                        });
                        begin = e.Begin;
                        end = e.End;
                        device = e.Dev;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            });
            EventAggregator.GetEvent<TrackQueryDataFilteredEvent>().Subscribe(e =>
            {
                // Appends in arrival order; ShowTrack sorts later, so the arrival order does not
                // matter.
                _trackPoints.Add(e.Node);
            });
            btnDownload.Click += BtnDownload_Click;
        }

        private async void BtnDownload_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var dlg = new System.Windows.Forms.SaveFileDialog();
                dlg.DefaultExt = ".xls";
                dlg.Filter = "Excel |*.xls";
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Asks the data service for the export of the stored device and range, not of
                    // the points now on screen.
                    var data = await DataEntry.Instance.DataService.QueryTrackDownload(device, begin, end);
                    using (var fs = File.Create(dlg.FileName))
                    {
                        // Copies the returned stream into the newly created file; File.Create
                        // overwrites a file of that name.
                        data.CopyTo(fs);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Stored as the DataContext of the dt element, so the getter yields null if that context
        /// was replaced with another type.
        /// </summary>
        private UCTrackProfileViewModel ViewModel
        {
            get { return dt.DataContext as UCTrackProfileViewModel; }
            set { dt.DataContext = value; }
        }

        void GPSPoint_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // The Tag is the object attached to the point in ShowTrack; the cast gives null
                // when that object is not a GPSData.
                var dp = sender as DataPoint;
                var gps = dp.Tag as GPSData;
                EventAggregator.GetEvent<SpeedProfilePointClickEvent>().Publish(new SpeedProfilePointClickEventArgs() { GPS = gps });
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        void UCTrackProfile_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_chart == null)
                {
                    _chart = new Chart();
                    _chart.Style = null;
                    _chart.ToolBarEnabled = false;
                    _chart.ScrollingEnabled = false;
                    _chart.View3D = false;
                    _chart.AnimatedUpdate = true;
                    _chart.AnimationEnabled = true;
                    _chart.IndicatorEnabled = true;
                    _chart.ZoomingEnabled = true;
                    // XY zooming lets the user zoom the time axis and the speed axis together.
                    _chart.ZoomingMode = ZoomingMode.XY;
                    var title = new Title();
                    title.Text = Localization.GetLanguageText("strSpeedProfile");
                    _chart.Titles.Add(title);
                    var axisX = new Axis();
                    // Labels every 30 minutes in HH:mm; with IncludeZero and StartFromZero off the
                    // axis spans only the track's times.
                    axisX.IntervalType = IntervalTypes.Minutes;
                    axisX.Interval = 30;
                    axisX.ValueFormatString = "HH:mm";
                    axisX.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    axisX.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                    axisX.IncludeZero = false;
                    axisX.StartFromZero = false;
                    _chart.AxesX.Add(axisX);
                    var axisY = new Axis();
                    // Speed and voltage axes start at zero so that small changes are not enlarged.
                    axisY.AxisMinimum = 0;
                    // The suffix comes from the configured speed unit, read once when the chart is
                    // built.
                    axisY.Suffix = Helper.GetUnitH(LocalParamManager.Config.GIS.SpeedUnit);
                    _chart.AxesY.Add(axisY);
                    _speedSeries = new DataSeries();
                    _speedSeries.LegendText = Localization.GetLanguageText("strSpeed");
                    _speedSeries.RenderAs = RenderAs.Spline;
                    _speedSeries.XValueType = ChartValueTypes.DateTime;
                    _chart.Series.Add(_speedSeries);
                    ccChart.Content = _chart;
                }
                #region chart 2
                // Same layout as the speed chart, with a fixed volt suffix and no device-specific
                // title.
                if (_chartVoltage == null)
                {
                    _chartVoltage = new Chart();
                    _chartVoltage.Style = null;
                    _chartVoltage.ToolBarEnabled = false;
                    _chartVoltage.ScrollingEnabled = false;
                    _chartVoltage.View3D = false;
                    _chartVoltage.AnimatedUpdate = true;
                    _chartVoltage.AnimationEnabled = true;
                    _chartVoltage.IndicatorEnabled = true;
                    _chartVoltage.ZoomingEnabled = true;
                    _chartVoltage.ZoomingMode = ZoomingMode.XY;
                    var title = new Title();
                    title.Text = Localization.GetLanguageText("strVoltage");
                    _chartVoltage.Titles.Add(title);
                    var axisX = new Axis();
                    axisX.IntervalType = IntervalTypes.Minutes;
                    axisX.Interval = 30;
                    axisX.ValueFormatString = "HH:mm";
                    axisX.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    axisX.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                    axisX.IncludeZero = false;
                    axisX.StartFromZero = false;
                    _chartVoltage.AxesX.Add(axisX);
                    var axisY = new Axis();
                    axisY.AxisMinimum = 0;
                    axisY.Suffix = "V";
                    _chartVoltage.AxesY.Add(axisY);
                    _voltageSeries = new DataSeries();
                    _voltageSeries.LegendText = Localization.GetLanguageText("strVoltage");
                    _voltageSeries.RenderAs = RenderAs.Spline;
                    _voltageSeries.XValueType = ChartValueTypes.DateTime;
                    _chartVoltage.Series.Add(_voltageSeries);
                    ccVoltageChart.Content = _chartVoltage;
                }
                #endregion
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        void ShowTrack()
        {
            try
            {
                // With no buffered points both charts stay empty and the title is left unchanged.
                if (_trackPoints == null || _trackPoints.Count == 0)
                    return;
                // The device is looked up from the first buffered point, before sorting, and names
                // the title.
                var firstDevice = DataEntry.Instance.GetModel<Device>(d => d.ID == _trackPoints[0].DeviceID);
                if (_chart.Titles.Count > 0 && firstDevice != null)
                {
                    _chart.Titles[0].Text = string.Format(Localization.GetLanguageText("strSpeedProfileTitle"), firstDevice.Name);
                }
                // Sorting by Time orders the plot; for example points arriving at 10:05 then 10:00
                // become 10:00, 10:05, and those ends set the location query range below.
                _trackPoints = _trackPoints.OrderBy(g => g.Time).ToList();
                // The view model gets the sorted list, the same instance the selection handler
                // searches.
                ViewModel.Track = _trackPoints;
                _speedSeries.MarkerType = MarkerTypes.None;
                _voltageSeries.MarkerType = MarkerTypes.None;
                for (int i = 0; i < _trackPoints.Count; ++i)
                {
                    // Each speed point keeps its GPS record in Tag so that a click can publish it.
                    var dp = new DataPoint();
                    dp.Tag = _trackPoints[i];
                    dp.XValue = _trackPoints[i].Time;
                    dp.YValue = _trackPoints[i].Speed;
                    dp.MarkerSize = 8;
                    dp.MarkerType = MarkerTypes.None;
                    dp.MouseLeftButtonUp += GPSPoint_MouseLeftButtonUp;
                    _speedSeries.DataPoints.Add(dp);
                }
                if (_trackPoints.Count > 0)
                {
                    ViewModel.SpeedUnit = firstDevice.GPS.SpeedUnit;
                    // The location list covers the first to the last sorted time, so with one
                    // point the range is a single instant.
                    var track = DataEntry.Instance.DataService.GetLocationList(firstDevice.DeviceNo, _trackPoints.First().Time, _trackPoints.Last().Time);
                    // The grid and the voltage chart show the same location items.
                    gps_track.ItemsSource = track;
                    foreach (var t in track)
                    {
                        var dp = new DataPoint();
                        dp.Tag = t;
                        // Voltage points use the location items' own timestamps, which need not
                        // match the speed points' times.
                        dp.XValue = t.createtime;
                        dp.YValue = t.devVoltage;
                        dp.MarkerSize = 8;
                        dp.MarkerType = MarkerTypes.None;
                        dp.MouseLeftButtonUp += GPSPoint_MouseLeftButtonUp;
                        _voltageSeries.DataPoints.Add(dp);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void gps_track_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var row = gps_track.SelectedItem as DataListItem;
            // Nothing is published when the selection is cleared or no track is loaded.
            if (row == null || _trackPoints == null || _trackPoints.Count == 0) return;
            // A row maps to a track point only by exact time equality; with no match no event is
            // published, and with several the first in sorted order wins.
            var g = _trackPoints.FirstOrDefault(d => d.Time == row.createtime);
            if (g != null)
            {
                EventAggregator.GetEvent<SpeedProfilePointClickEvent>().Publish(new SpeedProfilePointClickEventArgs() { GPS = g });
            }
        }
    }
}
