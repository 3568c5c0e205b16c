using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using Microsoft.Practices.ServiceLocation;
using Prism.Events;
using Prism.Regions;
using WELTEVIA.Alarm.Views;
using WELTEVIA.DataCore.Alarm;
using WELTEVIA.DataCore.Services;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Model;
using Xunit;

namespace WELTEVIA.Tests
{
    /// <summary>
    /// The WPF-free logic of WELTEVIA.Alarm: the filter panel, which blocks alarm types per device
    /// in the local settings (LocalParamManager, hence that collection), and the handling view
    /// model, which sends the operator's note and false-alarm flag to the alarm service. Not run
    /// under Mono: the alarm list view model and its nodes (they hold Visibility and Brush fields,
    /// PresentationCore) and the grouping of the filter rows (group names are language texts).
    /// </summary>
    [Collection("LocalParamManager")]
    public class AlarmFilterTests : LocalSettingsInTempFolder
    {
        // The panel pushes the ignore list to DataEntry's data plug-in (a fake that keeps each list
        // pushed) and talks to its rows through Runtime.EventAggregator.
        static AlarmFilterTests()
        {
            TestServices.UseLocator();
            if (Runtime.EventAggregator == null) Runtime.EventAggregator = new EventAggregator();
        }

        static EventType[] Blocked(Device dev) =>
            LocalParamManager.Config.Alarm.DeviceEventFilterItems.FirstOrDefault(i => i.DeviceNo == dev.DeviceNo)?.EventList.ToArray();

        [Fact]
        public void Alarm_types_are_blocked_per_checked_device_and_shown_for_several()
        {
            // The rows as the first navigation makes them (under Mono it finds no group names, which
            // are language texts, and leaves every type out).
            var panel = new UCFilterPanelViewModel();
            panel.FilterItems = new ObservableCollection<FilterItem>(new[] { EventType.H_IOAlarm, EventType.H_OverSpeedAlarm, EventType.H_VideoLost }
                .Select(t => new FilterItem { EventType = t, IsChecked = false, GroupName = "g" }));

            var a = new Device { DeviceNo = "A-" + Guid.NewGuid().ToString("N") };
            var b = new Device { DeviceNo = "B-" + Guid.NewGuid().ToString("N") };
            var first = panel.FilterItems[0];
            var second = panel.FilterItems[1];
            var pushed = new List<string>();
            TestServices.SetService("DataService", new TestServices.Fake<IDataServer>((name, args) =>
            {
                if (name == "SetEventsIgnore") pushed.Add(string.Join(" ", ((IEnumerable<DeviceEventFilterItem>)args[0]).SelectMany(i => i.EventList)));
                return null;
            }).GetTransparentProxy());
            try
            {
                // One device checked: ticking two types blocks both for it alone, and each list is pushed.
                panel.CheckedDevice(a, true);
                first.IsChecked = true;
                second.IsChecked = true;
                Assert.Equal(new[] { first.EventType, second.EventType }, Blocked(a));
                Assert.Null(Blocked(b));
                Assert.Equal(new[] { "H_IOAlarm", "H_IOAlarm H_OverSpeedAlarm" }, pushed);

                // With a second device checked the list shows a type some of them block as undecided.
                panel.CheckedDevice(b, true);
                Assert.Null(first.IsChecked);
                second.IsChecked = true;
                Assert.Equal(new[] { second.EventType }, Blocked(b));
                Assert.True(second.IsChecked);

                // Unblocking for both drops the type; a device left without types loses its entry.
                second.IsChecked = false;
                Assert.Equal(new[] { first.EventType }, Blocked(a));
                Assert.Null(Blocked(b));
                Assert.Equal("H_IOAlarm", pushed.Last());

                // Back to device A alone, its saved state is shown as it is.
                panel.CheckedDevice(b, false);
                Assert.True(first.IsChecked);
                Assert.False(second.IsChecked);
                first.IsChecked = false;
                Assert.Null(Blocked(a));
            }
            finally
            {
                TestServices.SetService("DataService", null);
            }
        }
    }

    [Collection("Runtime")]
    public class AlarmHandleTests
    {
        static AlarmHandleTests()
        {
            if (Runtime.EventAggregator == null) Runtime.EventAggregator = new EventAggregator();
        }

        class Service : IAlarmService
        {
            public bool Answer = true;
            public List<Tuple<EventInfo, string, string>> Handled = new List<Tuple<EventInfo, string, string>>();
            public bool HandleAlarm(EventInfo alarm, string text, string takeType) { Handled.Add(Tuple.Create(alarm, text, takeType)); return Answer; }
            public List<EventInfo> Alarms => new List<EventInfo>();
            public event Action<EventInfo> Alarming;
            public event Action<EventInfo> AlarmHandled;
            public void PushAlarm(EventInfo alarm, Device device) { }
            public void RemoveAlarm(EventInfo alarm) { }
            public void ClearAlarm(Device dev) { }
            public void ClearAlarm() { }
            public void ClearAlarm(EventType et) { }
            public void ShowHandleAlarmWindow(EventInfo alarm) { }
            public void ShowHandleAlarmWindow(List<EventInfo> events, Device dev = null, EventType et = EventType.None) { }
        }

        static UCHandleAlarmViewModel Handler(Service service, params EventInfo[] alarms)
        {
            // Composed by MEF as the module's view is: the alarm service is imported.
            var container = new CompositionContainer(new TypeCatalog(typeof(UCHandleAlarmViewModel)));
            container.ComposeExportedValue<IAlarmService>(service);
            var vm = container.GetExportedValue<UCHandleAlarmViewModel>();
            var p = new NavigationParameters();
            p.Add("eventInfos", alarms.ToList());
            vm.OnNavigatedTo(new NavigationContext(null, new Uri("/UCHandleAlarm", UriKind.Relative), p));
            return vm;
        }

        // The form's tips are WPF windows (MessageTip), which Mono cannot load; what reaches the
        // alarm service is what is checked.
        static void Handle(UCHandleAlarmViewModel vm)
        {
            try { vm.HandleCommand.Execute(null); }
            catch (FileNotFoundException e) when (e.FileName.StartsWith("PresentationFramework")) { }
        }

        static EventInfo Alarm()
        {
            var dev = new Device { DeviceNo = "D1", Vehicle = new Vehicle { Name = "Bus 7" } };
            return new EventInfo { Device = dev, EventType = EventType.OverSpeed, EventTime = new DateTime(2024, 5, 1, 8, 0, 0) };
        }

        [Fact]
        public void Alarm_is_handled_with_the_trimmed_note_and_false_alarm_flag()
        {
            var service = new Service();
            var alarm = Alarm();
            var vm = Handler(service, alarm);
            Assert.Equal("Bus 7(D1)", vm.VehicleName);
            Assert.Equal(alarm.EventTime.ToString(), vm.EventTime);
            Assert.Equal(0, vm.FalseAlarm);

            vm.FalseAlarm = 1;
            vm.HandleContent = "  driver warned  ";
            Handle(vm);

            var sent = Assert.Single(service.Handled);
            Assert.Same(alarm, sent.Item1);
            Assert.Equal("driver warned", sent.Item2);
            Assert.Equal("1", sent.Item3);
        }

        [Theory]
        [InlineData("", 1)]      // no note: nothing is sent
        [InlineData("   ", 1)]
        [InlineData("note", 2)]  // several alarms: no single alarm to send
        [InlineData("note", 0)]  // nothing passed
        public void Nothing_is_sent_without_a_note_or_a_single_alarm(string note, int count)
        {
            var service = new Service();
            var vm = Handler(service, Enumerable.Range(0, count).Select(_ => Alarm()).ToArray());
            vm.HandleContent = note;
            Handle(vm);
            Assert.Empty(service.Handled);
        }

        [Fact]
        public void Navigating_again_clears_the_entries()
        {
            var service = new Service();
            var vm = Handler(service, Alarm());
            vm.HandleContent = "x";
            vm.FalseAlarm = 1;
            vm.OnNavigatedTo(new NavigationContext(null, new Uri("/UCHandleAlarm", UriKind.Relative)));
            Assert.Equal("", vm.HandleContent);
            Assert.Equal(0, vm.FalseAlarm);
            Assert.Equal("Bus 7(D1)", vm.VehicleName);

            // Coming back with several alarms leaves no single alarm to send, not the earlier one.
            var p = new NavigationParameters();
            p.Add("eventInfos", new List<EventInfo> { Alarm(), Alarm() });
            vm.OnNavigatedTo(new NavigationContext(null, new Uri("/UCHandleAlarm", UriKind.Relative), p));
            vm.HandleContent = "note";
            Handle(vm);
            Assert.Empty(service.Handled);
        }
    }
}
