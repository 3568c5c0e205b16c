using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Practices.ServiceLocation;
using Prism.Events;
using Prism.Regions;
using WELTEVIA.Config.Events;
using WELTEVIA.Config.ViewModels;
using WELTEVIA.Config.Views.DeviceParams;
using WELTEVIA.Controls.Models;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.DataCore.Services;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Model;
using WELTEVIA.Model.DevParam;
using Xunit;

namespace WELTEVIA.Tests
{
    /// <summary>
    /// The configuration module's system settings page: what its view model saves lands in the
    /// local settings file (in a temporary folder) and is read back from there.
    /// </summary>
    [Collection("LocalParamManager")]
    public class ConfigSystemSettingTests : LocalSettingsInTempFolder
    {
        /// <summary>The page's view model over the current settings, as Init hands them to it.</summary>
        private static UCSystemSettingViewModel Page()
        {
            var cfg = LocalParamManager.Config;
            return new UCSystemSettingViewModel
            {
                ParamNormal = cfg.Normal,
                ParamGIS = cfg.GIS,
                ParamVideo = cfg.Video,
                StyleSelected = new StreamModeItem { Value = cfg.Normal.Theme },
                MapTypeSelected = new MapTypeItem { MapType = cfg.GIS.MapProvider },
                StreamModeSelected = new StreamModeItem { StreamMode = cfg.Video.DefaultStreamMode },
                TrackPointSpeedSelected = new TrackPointSpeedItem { Speed = 200 },
                TrackPointIntervalSelected = new TrackPointIntervalItem { Interval = 30 },
            };
        }

        [Fact]
        public void Saved_settings_land_in_the_local_settings_file_and_read_back()
        {
            var page = Page();
            page.StyleSelected = new StreamModeItem { Value = "skin.dark" };
            page.MapTypeSelected = new MapTypeItem { MapType = GISCore.MapProviders.OSM };
            page.StreamModeSelected = new StreamModeItem { StreamMode = VideoStreamMode.Real };
            page.CloseVideoIdleSelected = new TimeItem { Seconds = 300 };
            page.ZoomLevelSelected = "80%";
            page.DefaultStreamTypeMain = true;
            page.MileH = true;
            page.TrackPointSpeedSelected = new TrackPointSpeedItem { Speed = 500 };

            page.SaveCommand.Execute(null);

            Assert.True(File.Exists(LocalParamManager.ConfigFile));
            LocalParamManager.Config = null;
            var back = LocalParamManager.Config;
            Assert.Equal("skin.dark", back.Normal.Theme);
            Assert.Equal(GISCore.MapProviders.OSM, back.GIS.MapProvider);
            Assert.Equal(VideoStreamMode.Real, back.Video.DefaultStreamMode);
            Assert.Equal(BitStreamTypes.Main, back.Video.DefaultStreamType);
            Assert.Equal(300, back.Video.CloseVideoIdleSeconds);
            Assert.Equal(80, back.GIS.AutoZoomPercentVehicleAdded);
            Assert.Equal(SpeedUnit.Mile, back.GIS.SpeedUnit);
            Assert.Equal(500, back.GIS.TrackConfig.SpeedLimit);
            // The settings folder (by default the config folder itself) is remembered in "cache" beside the process.
            Assert.Equal(LocalParamManager.ClientDataPath + "\\localConfig.xml", File.ReadAllText("cache"));
        }

        [Fact]
        public void Choices_left_open_keep_the_stored_values()
        {
            var cfg = LocalParamManager.Config;
            cfg.GIS.SpeedUnit = SpeedUnit.KNOT;
            cfg.GIS.AutoZoomPercentVehicleAdded = 60;
            cfg.Video.CloseVideoIdleSeconds = 1800;
            var page = Page();
            page.ZoomLevelSelected = "big%";                  // not a number
            page.DefaultStreamTypeSub = true;                 // main not chosen: the sub stream
            page.MapTypeSelected = null;                      // the stored provider is not offered

            page.SaveCommand.Execute(null);

            LocalParamManager.Config = null;
            var back = LocalParamManager.Config;
            Assert.Equal(SpeedUnit.KNOT, back.GIS.SpeedUnit);
            Assert.Equal(60, back.GIS.AutoZoomPercentVehicleAdded);
            Assert.Equal(1800, back.Video.CloseVideoIdleSeconds);
            Assert.Equal(BitStreamTypes.Sub, back.Video.DefaultStreamType);
        }

        [Fact]
        public void Without_a_chosen_theme_nothing_is_saved()
        {
            var page = Page();
            page.StyleSelected = null;

            page.SaveCommand.Execute(null);

            Assert.False(File.Exists(LocalParamManager.ConfigFile));
        }

        /// <summary>
        /// The player-account page's view model holds a WPF Visibility, so it cannot be loaded
        /// without WPF; this is what its Save does beneath it: the account goes into the local
        /// settings with its password DES-encrypted, and its name is then taken.
        /// </summary>
        [Fact]
        public void A_player_account_is_stored_with_its_password_encrypted()
        {
            var accounts = LocalParamManager.Config.Player.Accounts;
            accounts.Add(new PlayerAccountInfo { UserName = "op", PasswordEncrypted = DESEncrypter.DesEncrypt("S3cret!") });
            LocalParamManager.Save();

            string xml = File.ReadAllText(LocalParamManager.ConfigFile);
            Assert.DoesNotContain("S3cret!", xml);
            Assert.Contains(DESEncrypter.DesEncrypt("S3cret!"), xml);
            LocalParamManager.Config = null;
            var op = LocalParamManager.Config.Player.Accounts.Single(a => a.UserName == "op");
            Assert.Equal("S3cret!", op.Password);
            Assert.Contains(LocalParamManager.Config.Player.Accounts, a => a.UserName == "admin");
        }
    }

    /// <summary>
    /// The device-parameter pages: a device's parameter items mapped to the page's fields and back.
    /// The system page's view model runs without WPF; the network and record pages' view models
    /// hold a WPF Visibility (and the converters are WPF IValueConverters), so for those the rule
    /// is tested in the code they call: ConfigRoot.MergeRoot, which gathers the device's answers.
    /// Tips go through Runtime.EventAggregator, hence the "Runtime" collection.
    /// </summary>
    [Collection("Runtime")]
    public class ConfigDeviceParamTests
    {
        static ConfigDeviceParamTests()
        {
            TestServices.UseLocator();
            if (Runtime.EventAggregator == null) Runtime.EventAggregator = new EventAggregator();
        }

        static List<TipEventArgs> Tips(Action action)
        {
            var got = new List<TipEventArgs>();
            var token = Runtime.EventAggregator.GetEvent<ShowTipEvent>().Subscribe(a => got.Add(a), ThreadOption.PublisherThread, true);
            try { action(); }
            finally { Runtime.EventAggregator.GetEvent<ShowTipEvent>().Unsubscribe(token); }
            return got;
        }

        [Theory]
        [InlineData("0", new bool[] { false, false, false, false, false, false, false, false })]
        [InlineData("5", new bool[] { true, false, true, false, false, false, false, false })]
        [InlineData("130", new bool[] { false, true, false, false, false, false, false, true })]
        [InlineData("255", new bool[] { true, true, true, true, true, true, true, true })]
        public void Power_off_recording_bits_check_the_channels(string mask, bool[] channels)
        {
            var vm = new UCDPSystemViewModel();
            vm.LoadConfig(new ConfigRoot { Power = new DPItemPower { AccPowerOffRecEnable = mask } });

            var shown = new[] { vm.PowerOffRecordCH1, vm.PowerOffRecordCH2, vm.PowerOffRecordCH3, vm.PowerOffRecordCH4,
                                vm.PowerOffRecordCH5, vm.PowerOffRecordCH6, vm.PowerOffRecordCH7, vm.PowerOffRecordCH8 };
            Assert.Equal(channels, shown.Select(b => b == true).ToArray());
        }

        [Fact]
        public void A_setting_that_cannot_be_sent_ends_in_the_failure_tip_and_a_blank_one_does_nothing()
        {
            var vm = new UCDPSystemViewModel();
            vm.Clear();

            Assert.Empty(Tips(() => vm.SettingCommand.Execute(" ")));
            // No data plug-in is logged in here (nor is there WPF for the working tip), so the
            // clock item is not handed on.
            var tip = Assert.Single(Tips(() => vm.SettingCommand.Execute("clock.xml")));
            Assert.Equal("".GetLangText("msgSetParamsFailed"), tip.Content);
        }

        [Fact]
        public void Clock_fields_map_to_the_zone_lists_and_back()
        {
            var vm = new UCDPSystemViewModel();
            vm.LoadConfig(new ConfigRoot { Clock = new DPItemClock { timezone = "200" } });
            Assert.Equal(20, vm.TimeZoneSelectedIndex);        // GMT+08
            Assert.Equal("GMT+08", vm.TimeZoneItems[vm.TimeZoneSelectedIndex]);
            Assert.Equal(0, vm.TimeMMSelectedIndex);

            vm.TimeMMSelectedIndex = 2;                        // 30 minutes: 2.5 per step
            Assert.Equal("205", vm.SystemClock.timezone);
            vm.TimeZoneSelectedIndex = 8;
            Assert.Equal("85", vm.SystemClock.timezone);
            vm.DateTimeSelectedIndex = 2;                      // MM/dd/yyyy
            Assert.Equal("2", vm.SystemClock.DateType);
        }

        [Fact]
        public void A_partial_answer_keeps_the_sections_already_shown()
        {
            var vm = new UCDPSystemViewModel();
            var power = new DPItemPower { AccPowerOffRecEnable = "3" };
            var clock = new DPItemClock { timezone = "100" };
            vm.LoadConfig(new ConfigRoot { Power = power, Clock = clock });

            // A device's answer published to every page.
            Runtime.EventAggregator.GetEvent<DeviceConfigResultEvent>().Publish(new DeviceConfigResultEventArg
            {
                Config = new ConfigRoot { VersionInfo = new DPItemVersionInfo { app = "V2.1" } }
            });

            Assert.Same(power, vm.Power);
            Assert.Same(clock, vm.SystemClock);
            Assert.Equal("V2.1", vm.VersionInfo.app);
        }

        [Fact]
        public void Account_passwords_are_sent_as_SHA256_digests()
        {
            var vm = new UCDPSystemViewModel();
            vm.Clear();
            var sent = new List<object[]>();
            TestServices.SetService("DataService", new TestServices.Fake<IDataServer>((name, args) => { sent.Add(args); return true; }).GetTransparentProxy());
            try
            {
                vm.AccountApply(true, "admin", "1234");
            }
            finally
            {
                TestServices.SetService("DataService", null);
            }

            Assert.Equal("8c6976e5b5410415bde908bd4dee15dfb167a9c873fc4bb8a81f6f2ab448a918", vm.Account.admin);
            Assert.Equal("03ac674216f3e15c761ee1a5e255f067953623c8b388b4459e13f978d7c846f4", vm.Account.user);
            Assert.Equal("1", vm.Account.switchEx);
            // Sent once, with the callback that tells the outcome.
            var call = Assert.Single(sent);
            Assert.Same(vm.Account, call[1]);
            Assert.NotNull(call[2]);
        }

        [Fact]
        public void Reads_the_plug_in_does_not_send_do_not_hold_up_the_page()
        {
            var vm = new UCDPSystemViewModel();
            var asked = new List<ConfigCatalog>();
            TestServices.SetService("DataService", new TestServices.Fake<IDataServer>((name, args) => { lock (asked) asked.Add((ConfigCatalog)args[1]); return false; }).GetTransparentProxy());
            try
            {
                var p = new NavigationParameters();
                p.Add("device", new Device());
                p.Add("IsWin", true);                          // opened in a window: no working tip
                vm.OnNavigatedTo(new NavigationContext(null, new Uri("/UCDPSystem", UriKind.Relative), p));
                for (int i = 0; i < 500 && asked.Count < 4; i++) Thread.Sleep(10);
            }
            finally
            {
                TestServices.SetService("DataService", null);
            }

            lock (asked)
                Assert.Equal(new[] { ConfigCatalog.NORRIDOR, ConfigCatalog.jtStatus, ConfigCatalog.Base, ConfigCatalog.jtStatusEx }, asked.ToArray());
        }

        [Fact]
        public void Network_and_record_answers_are_gathered_one_section_at_a_time()
        {
            var root = new ConfigRoot();
            var server = new DPItemServer();
            var wifi = new DPItemWifi { Purpose = "0", Dhcp = "0" };
            var record = new DPItemRecord { RecMode = "1" };
            var osd = new DPItemOSD();
            root.MergeRoot(new ConfigRoot { Server = server });
            root.MergeRoot(new ConfigRoot { Wifi = wifi });
            root.MergeRoot(new ConfigRoot { Record = record });
            root.MergeRoot(new ConfigRoot { OSD = osd });
            root.MergeRoot(new ConfigRoot());                  // a section the device did not send

            Assert.Same(server, root.Server);
            Assert.Same(wifi, root.Wifi);
            Assert.Same(record, root.Record);
            Assert.Same(osd, root.OSD);
            Assert.Null(root.NetLocal);

            var wifi2 = new DPItemWifi { Purpose = "1" };
            root.MergeRoot(new ConfigRoot { Wifi = wifi2 });
            Assert.Same(wifi2, root.Wifi);
            Assert.Same(server, root.Server);
        }

        [Theory]
        [InlineData(45, "45 strSecond")]
        [InlineData(90, "1 30 strMinute strSecond")]
        [InlineData(300, "5 strMinute")]
        public void Idle_times_read_as_seconds_or_minutes(int seconds, string text)
        {
            // Language texts come from WPF resources; without them each key stands for its text.
            string Lang(string key) => "".GetLangText(key);
            Assert.Equal(text.Replace("strSecond", Lang("strSecond")).Replace("strMinute", Lang("strMinute")),
                         new TimeItem { Seconds = seconds }.Text);
        }

        [Theory]
        [InlineData(60, "1 strHour")]
        [InlineData(120, "2 strHours")]
        [InlineData(90, "90 strMinutes")]
        public void Track_intervals_read_as_hours_when_whole(int minutes, string text)
        {
            string Lang(string key) => "".GetLangText(key);
            string expected = text.Replace("strHours", Lang("strHours")).Replace("strHour", Lang("strHour")).Replace("strMinutes", Lang("strMinutes"));
            Assert.Equal(expected, new TrackPointIntervalItem { Interval = minutes }.Text);
            Assert.Equal("60 km/h", new TrackPointSpeedItem { Speed = 60 }.Text);
        }
    }
}
