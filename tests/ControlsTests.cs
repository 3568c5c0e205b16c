using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.ServiceLocation;
using Prism.Events;
using WELTEVIA.Controls;
using WELTEVIA.Controls.Models;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.Events;
using WELTEVIA.Infrastructure.Services;
using Xunit;
using static WELTEVIA.Tests.TestServices;

namespace WELTEVIA.Tests
{
    /// <summary>
    /// The logic of WELTEVIA.Controls that runs without WPF: the tips that reach the user through
    /// the event aggregator, the record list row's download request and the record segment items
    /// the download and export dialogs list. (The view models that hold Visibility or Brush
    /// fields, such as the device tree, the cell grid and the download-selection dialog, need
    /// PresentationCore to load, which Mono has not.) Runtime.EventAggregator is process-wide, so
    /// these tests share one collection.
    /// </summary>
    [Collection("Runtime")]
    public class ControlsTests
    {
        // DataEntry (which the record segment items ask for their device) needs the service
        // locator when first touched; the controls publish through Runtime.EventAggregator.
        static ControlsTests()
        {
            TestServices.UseLocator();
            if (Runtime.EventAggregator == null) Runtime.EventAggregator = new EventAggregator();
        }

        static List<TipEventArgs> Tips(Action action) => Published<ShowTipEvent, TipEventArgs>(action);

        // ---- tips ----

        [Fact]
        public void A_tip_reaches_the_subscriber_with_its_text_title_and_style()
        {
            var tips = Tips(() => MessageTip.ShowTip("Saved", TipStyle.Question, "Config"));

            var tip = Assert.Single(tips);
            Assert.Equal("Saved", tip.Content);
            Assert.Equal("Config", tip.TipTitle);
            Assert.Equal(TipStyle.Question, tip.TipStyle);
            Assert.Equal(TipType.Message, tip.TipType);
        }

        [Fact]
        public void A_plain_tip_is_a_Tip_styled_message_with_the_default_title()
        {
            var tip = Assert.Single(Tips(() => MessageTip.ShowTip("Hello")));
            Assert.Equal(TipStyle.Tip, tip.TipStyle);
            Assert.Equal(MessageTip.DefaultTitle, tip.TipTitle);

            tip = Assert.Single(Tips(() => MessageTip.ShowTip("Hello", "Title")));
            Assert.Equal(TipStyle.Tip, tip.TipStyle);
            Assert.Equal("Title", tip.TipTitle);
        }

        [Theory]
        [InlineData("warning", TipStyle.Warning)]
        [InlineData("error", TipStyle.Error)]
        public void Warnings_and_errors_carry_their_style(string kind, TipStyle expected)
        {
            var tips = Tips(() =>
            {
                if (kind == "warning") MessageTip.ShowTipWarning("Disk low", "Dev1");
                else MessageTip.ShowTipError("Disk low", "Dev1");
            });

            var tip = Assert.Single(tips);
            Assert.Equal(expected, tip.TipStyle);
            Assert.Equal("Disk low", tip.Content);
            Assert.Equal("Dev1", tip.TipTitle);
        }

        [Fact]
        public void An_exception_is_shown_as_an_error_tip_with_its_message_only()
        {
            var tip = Assert.Single(Tips(() => MessageTip.ShowTipExp(new InvalidOperationException("Device busy"))));
            Assert.Equal(TipStyle.Error, tip.TipStyle);
            Assert.Equal("Device busy", tip.Content);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        public void An_empty_tip_publishes_nothing(string text)
        {
            Assert.Empty(Tips(() => MessageTip.ShowTip(text)));
            Assert.Empty(Tips(() => MessageTip.ShowTipError(text)));
        }

        // ---- record list row ----

        [Fact]
        public void Downloading_a_listed_record_queues_one_task_for_it_and_starts_at_once()
        {
            var record = new RecordInfo { DeviceNo = "D1", ChannelNum = 2, Begin = new DateTime(2024, 3, 7, 8, 0, 0), End = new DateTime(2024, 3, 7, 8, 30, 0) };
            // (The row's constructor first reads language texts, which need WPF; under Mono it
            // stops there, so the record is handed to the row through its property.)
            var row = new RecordItem(record) { RecordInfo = record };

            var sent = Published<AddDownloadTaskEvent, AddDownloadTaskEventArgs>(() => row.DownloadCommand.Execute(null));

            var args = Assert.Single(sent);
            Assert.True(args.Start);
            var task = Assert.Single(args.Taskes);
            Assert.Same(record, task.RecordInfo);
        }

        [Fact]
        public void A_row_without_a_record_still_has_working_commands()
        {
            var row = new RecordItem(null);

            Assert.Null(row.RecordInfo);
            Assert.Null(row.Time);
            var args = Assert.Single(Published<AddDownloadTaskEvent, AddDownloadTaskEventArgs>(() => row.OnDownload()));
            Assert.Null(Assert.Single(args.Taskes).RecordInfo);
        }

        // ---- record segment items of the download and export dialogs ----

        [Theory]
        [InlineData(0, "CH1")]
        [InlineData(3, "CH4")]
        [InlineData(11, "CH12")]
        public void A_segment_of_an_unknown_device_gets_a_one_based_placeholder_channel(int channel, string label)
        {
            var item = new RecordPartItem();
            item.RecordInfo = new RecordInfo { DeviceNo = "not-loaded", ChannelNum = channel };

            Assert.Null(item.Device);
            Assert.Equal(label, item.CHInfo);
            Assert.NotNull(item.CH);
            Assert.Equal(label, item.CH.Name);
            Assert.Equal(channel, (int)item.CH.Number);
        }

        [Fact]
        public void Clearing_a_segment_record_clears_its_device_and_channel()
        {
            var item = new RecordPartItem { RecordInfo = new RecordInfo { DeviceNo = "not-loaded", ChannelNum = 1 } };
            Assert.NotNull(item.CH);

            item.RecordInfo = null;

            Assert.Null(item.Device);
            Assert.Null(item.CH);
            // The label keeps the last channel; only device and channel are cleared.
            Assert.Equal("CH2", item.CHInfo);
            // A new segment is idle: no conversion has been started for it.
            Assert.Equal(-1, new RecordPartItem().ConvertHandle);
        }
    }
}
