using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Practices.ServiceLocation;
using Prism.Events;
using WELTEVIA.Controls.Video;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Live.Events;
using WELTEVIA.Live.ViewModels;
using WELTEVIA.Live.Views;
using WELTEVIA.Model;
using Xunit;
using static WELTEVIA.Tests.TestServices;

namespace WELTEVIA.Tests
{
    /// <summary>
    /// The logic of WELTEVIA.Live that runs without WPF: device events reaching the alarm list or
    /// the device-event list and handled alarms leaving it, the tool bar's commands reaching the
    /// live video grid through VideoToolBarEvents, the device-node selection reaching the tool
    /// bar and the message panel, and the device-info panel's GPS time rule.
    /// Not here, because Mono has no PresentationCore: the GPS monitoring list (its
    /// NodeCheckedEvent handler casts to the device tree's TreeNode, whose fields are WPF brushes
    /// and Visibility, so Mono cannot compile the handler) and the snapshot list (its view model
    /// and rows hold BitmapImage fields, so Mono cannot load them).
    /// Runtime.EventAggregator is process-wide, so these tests share the "Runtime" collection; the
    /// device-event list reads the local settings, hence settings of their own.
    /// </summary>
    [Collection("Runtime")]
    public class LiveTests : LocalSettingsInTempFolder
    {
        /// <summary>The alarm service the lists listen to, raised by hand.</summary>
        class FakeAlarms : IAlarmService
        {
            public List<EventInfo> Alarms => new List<EventInfo>();
            public event Action<EventInfo> Alarming;
            public event Action<EventInfo> AlarmHandled;
            public void Raise(EventInfo e) => Alarming(e);
            public void Handle(EventInfo e) => AlarmHandled(e);
            public void PushAlarm(EventInfo alarm, Device device) { }
            public void RemoveAlarm(EventInfo alarm) { }
            public void ClearAlarm(Device dev) { }
            public void ClearAlarm() { }
            public void ClearAlarm(WELTEVIA.Fenrolia.EventType et) { }
            public bool HandleAlarm(EventInfo alarm, string text, string takeType) => true;
            public void ShowHandleAlarmWindow(EventInfo alarm) { }
            public void ShowHandleAlarmWindow(List<EventInfo> events, Device dev = null, WELTEVIA.Fenrolia.EventType et = WELTEVIA.Fenrolia.EventType.None) { }
        }

        /// <summary>Serves the alarm service of the test running now and hands every other
        /// request on to the locator that was there before (or, with none, to one event
        /// aggregator, as the other test classes' locators do). It is set once and stays, so
        /// that classes running alongside never see the locator change under them.</summary>
        class Locator : ServiceLocatorImplBase
        {
            public FakeAlarms Alarms;
            readonly IServiceLocator _next;
            readonly EventAggregator _ea = new EventAggregator();
            public Locator(IServiceLocator next) { _next = next; }
            protected override object DoGetInstance(Type t, string key) =>
                t == typeof(IAlarmService) ? Alarms : _next != null ? _next.GetInstance(t, key) : _ea;
            protected override IEnumerable<object> DoGetAllInstances(Type t) =>
                t == typeof(IAlarmService) ? new object[] { Alarms } : _next != null ? _next.GetAllInstances(t) : new object[] { _ea };
        }

        static readonly Locator Services;

        /// <summary>The alarm list and the device-event list, both on a new fake alarm service
        /// (the view models take the service from the locator when they are made).</summary>
        static (FakeAlarms alarms, UCAlarmMsgViewModel alarmList, UCDeviceEventViewModel eventList) Lists()
        {
            Services.Alarms = new FakeAlarms();
            return (Services.Alarms, new UCAlarmMsgViewModel(), new UCDeviceEventViewModel());
        }

        static LiveTests()
        {
            if (Runtime.EventAggregator == null) Runtime.EventAggregator = new EventAggregator();
            Services = new Locator(ServiceLocator.Current);
            ServiceLocator.SetLocatorProvider(() => Services);
        }

        static EventInfo Event(bool isAlarm, string description = "door open")
        {
            var dev = new Device { DeviceNo = "D-17", Vehicle = new Vehicle { Name = "Bus 7" } };
            dev.GPS.Address = "Harbour Road 3";
            dev.GPS.Speed = 40;
            return new EventInfo { Device = dev, IsAlarm = isAlarm, EventTime = new DateTime(2024, 5, 6, 7, 8, 9), Description = description };
        }

        // ---- device events -> alarm list / device-event list ----

        [Fact]
        public void An_alarm_reaches_the_alarm_list_with_its_text()
        {
            var (alarms, alarmList, eventList) = Lists();
            var alarm = Event(isAlarm: true);

            alarms.Raise(alarm);

            var row = Assert.Single(alarmList.Records);
            Assert.Same(alarm, row.EventInfo);
            Assert.Equal("Bus 7", row.Vehicle);
            Assert.Equal("D-17", row.Device);
            Assert.Equal("Harbour Road 3", row.Location);
            Assert.StartsWith("40", row.Speed);
            Assert.Equal(alarm.EventTime.ToString(), row.AlarmTime);
            Assert.Equal("door open", row.Description);
            Assert.Empty(eventList.Records);
        }

        [Fact]
        public void An_event_that_is_no_alarm_goes_to_the_device_event_list_only()
        {
            var (alarms, alarmList, eventList) = Lists();

            alarms.Raise(Event(isAlarm: false, description: "ignition on"));

            Assert.Empty(alarmList.Records);
            var row = Assert.Single(eventList.Records);
            Assert.Equal("ignition on", row.Description);
            Assert.Equal("Bus 7", row.Vehicle);
        }

        [Fact]
        public void Newest_alarm_is_listed_first_and_a_handled_alarm_leaves_the_list()
        {
            var (alarms, alarmList, _) = Lists();
            var first = Event(true, "first");
            var second = Event(true, "second");
            alarms.Raise(first);
            alarms.Raise(second);
            Assert.Equal(new[] { "second", "first" }, alarmList.Records.Select(r => r.Description));

            // Handled alarms are matched by event ID, so every row of that event goes.
            alarms.Handle(new EventInfo { ID = first.ID });

            Assert.Equal("second", Assert.Single(alarmList.Records).Description);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void An_event_without_a_device_is_not_listed(bool isAlarm)
        {
            var (alarms, alarmList, eventList) = Lists();

            alarms.Raise(new EventInfo { IsAlarm = isAlarm });

            Assert.Empty(alarmList.Records);
            Assert.Empty(eventList.Records);
        }

        static List<VideoToolBarEventArgs> ToolBar(Action action) => Published<VideoToolBarEvents, VideoToolBarEventArgs>(action);

        // ---- tool bar -> video grid ----

        [Theory]
        [InlineData("1", 1)]
        [InlineData("16", 16)]
        [InlineData(9, 9)]
        public void Window_split_button_asks_the_grid_for_its_cell_count(object parameter, int count)
        {
            var vm = new UCToolBarViewModel();
            var e = Assert.Single(ToolBar(() => vm.WindowSplitCommand.Execute(parameter)));
            Assert.Equal(ToolBarCommandType.VideoSplit, e.Command);
            Assert.Equal(count, e.VideoWindowCount);
        }

        [Theory]
        [InlineData(AspectRatios.WH43)]
        [InlineData(AspectRatios.WH169)]
        [InlineData(AspectRatios.Fill)]
        public void Aspect_ratio_button_sends_its_ratio(AspectRatios ratio)
        {
            var vm = new UCToolBarViewModel();
            var e = Assert.Single(ToolBar(() => vm.AspectRatioCommand.Execute(ratio)));
            Assert.Equal(ToolBarCommandType.ChangeVideoAspectRatios, e.Command);
            Assert.Equal(ratio, e.VideoWH);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(100)]
        public void Volume_goes_to_the_selected_cell_as_given(int volume)
        {
            var vm = new UCToolBarViewModel();
            var e = Assert.Single(ToolBar(() => vm.VolumeControlCommand.Execute(volume)));
            Assert.Equal(ToolBarCommandType.Volume, e.Command);
            Assert.Equal(volume, e.Volume);
        }

        // ---- device tree selection -> tool bar and message panel ----

        [Fact]
        public void PTZ_button_follows_the_selected_device_or_channel()
        {
            var vm = new UCToolBarViewModel();
            var ptz = new Device { PTZEnable = true };
            var plain = new Device { PTZEnable = false };
            var ev = Runtime.EventAggregator.GetEvent<DeviceNodeSelectedEvent>();

            ev.Publish(new DeviceNodeSelectedEventArgs { DVR = ptz });
            Assert.True(vm.PTZEnable);
            ev.Publish(new DeviceNodeSelectedEventArgs { DVR = plain });
            Assert.False(vm.PTZEnable);
            ev.Publish(new DeviceNodeSelectedEventArgs { Channel = new VideoChannel { DVR = ptz } });
            Assert.True(vm.PTZEnable);

            // A fleet node publishes empty args; a null payload is taken the same way.
            ev.Publish(new DeviceNodeSelectedEventArgs());
            Assert.False(vm.PTZEnable);
            vm.PTZEnable = true;
            ev.Publish(null);
            Assert.False(vm.PTZEnable);
        }

        [Fact]
        public void Selecting_a_vehicle_shows_the_GPS_monitoring_tab()
        {
            var vm = new UCMessagesViewModel { MessageTabIndex = 2 };
            var ev = Runtime.EventAggregator.GetEvent<VehicleNodeSelectedEvent>();

            ev.Publish(new VehicleNodeSelectedEventArgs());
            ev.Publish(null);
            Assert.Equal(2, vm.MessageTabIndex);

            ev.Publish(new VehicleNodeSelectedEventArgs { Vehicle = new Vehicle() });
            Assert.Equal(0, vm.MessageTabIndex);
        }

        // ---- device info panel ----

        [Theory]
        [InlineData("0001-01-01 00:00:00")]
        [InlineData("not a time")]
        [InlineData(null)]
        public void GPS_time_without_a_fix_or_unreadable_shows_blank(string stored)
        {
            var info = new DeviceInfo { GPSTime = stored };
            Assert.Equal("", info.GPSTime);
        }

        [Fact]
        public void GPS_time_is_shown_in_the_UI_culture()
        {
            var info = new DeviceInfo { GPSTime = "2024-03-05 14:07:09" };
            var expected = new DateTime(2024, 3, 5, 14, 7, 9).ToString(new CultureInfo(VSBase.Localization.CulturesHelper.Cultures));
            Assert.Equal(expected, info.GPSTime);
        }
    }
}
