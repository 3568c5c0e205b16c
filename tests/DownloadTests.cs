using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading;
using Prism.Events;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Events;
using WELTEVIA.DataCore.Services;
using WELTEVIA.DbContext;
using WELTEVIA.Download.Model;
using WELTEVIA.Download.ViewModels;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Model;
using Xunit;
using static WELTEVIA.Tests.TestServices;

namespace WELTEVIA.Tests
{
    /// <summary>
    /// The local download lists of WELTEVIA.Download: the downloading and completed view models,
    /// composed by MEF as the module does, acting on their rows through the download service, the
    /// task store (WELTEVIA.DbContext.Slqlite, in the test home) and the disk. The program's
    /// service is the client's DownloadServiceImp (it drives the media plug-in), which the download
    /// job runs on; for the lists' own rules a service of the same contract records the calls.
    /// Not run under Mono: anything that turns a DownloadTask into JSON or back (DownloadServiceImp's
    /// AddTask, which writes the task's store row, and the lists rebuilt from store rows on
    /// navigation and on completion), because DownloadTask.FileStatu is a WPF
    /// TextDecorationCollection and Newtonsoft's look at it brings the Mono test host down; the
    /// AddDownloadTaskEvent handler, which asks UCFlow (a WPF control) first; the tips
    /// (MessageTip.ShowTipCenter needs a WPF application).
    /// </summary>
    [Collection("Runtime")]
    public class DownloadTests : LocalSettingsInTempFolder
    {
        static DownloadTests()
        {
            TestServices.UseLocator();
            if (Runtime.EventAggregator == null) Runtime.EventAggregator = new EventAggregator();
        }

        class Service : IDownloadService
        {
            public List<DownloadTask> Tasks { get; set; } = new List<DownloadTask>();
            public event Action<DownloadTask, TaskState> TaskStateChanged;
            public event Action<DownloadTask, int> DownloadProgress;
            public List<string> Calls = new List<string>();
            public bool AddTask(DownloadTask task) { Tasks.Add(task); return true; }
            public bool StartDownload(DownloadTask task) { Calls.Add("start " + task.FileName); task.IsDownloading = true; return true; }
            public bool StopDownload(DownloadTask task) { Calls.Add("stop " + task.FileName); task.IsDownloading = false; return true; }
            public void RemoveTasks(List<DownloadTask> tasks, bool deleteFile) { tasks.ForEach(t => { Calls.Add("remove " + t.FileName + " " + deleteFile); Tasks.Remove(t); }); }
        }

        static T Compose<T>(IDownloadService service)
        {
            var container = new CompositionContainer(new TypeCatalog(typeof(T)));
            container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
            container.ComposeExportedValue(service);
            return container.GetExportedValue<T>();
        }

        static readonly string Dir = Path.Combine(Path.GetTempPath(), "weltevia-dl-" + Guid.NewGuid().ToString("N"));

        /// <summary>A row as the list shows it: a task for a recorded file, stored on disk.</summary>
        static DownloadTaskUIItem Row(string name, bool downloading = false, bool ticked = false)
        {
            Directory.CreateDirectory(Dir);
            var begin = new DateTime(2024, 5, 1, 8, 0, 0);
            var task = new DownloadTask { StoreFile = Path.Combine(Dir, name), RecordInfo = new RecordInfo { FilePath = "/rec/" + name, Begin = begin, End = begin.AddMinutes(90) } };
            task.IsDownloading = downloading;
            return new DownloadTaskUIItem { Task = task, IsChecked = ticked };
        }

        /// <summary>
        /// The Playback's download of a record on settings that name no folder: the
        /// AddDownloadTaskEvent handler adds the task (AddTask) and starts it (StartDownload); Mono
        /// runs the start (see above), which files the task like AddTask, then the downloading list
        /// shows the service's task when opened.
        /// </summary>
        [Fact]
        public void A_Playback_record_downloads_into_the_VSS_Client_folder_on_fresh_settings_and_is_listed()
        {
            // A device record of the HW stand-in's data, as Playback lists it (channels counted from 0).
            var f = HWLoginTests.Data["files"].First(x => (string)x["type"] == "1");
            var record = new RecordInfo { DeviceNo = (string)f["deviceID"], ChannelNum = (int)f["channel"] - 1, Begin = (DateTime)f["start"], End = (DateTime)f["stop"], FilePath = (string)f["path"], QueryType = PlaybackQueryType.Record };
            var vehicle = new Vehicle { ID = "v-" + Guid.NewGuid().ToString("N"), Name = "Bus 101", Device = new Device { DeviceNo = record.DeviceNo } };
            string asked = null;
            SetService("DataService", new Fake<IDataServer>((name, a) => name == "GetAll" ? new List<Vehicle> { vehicle } : (object)DeviceBrands.Selvero).GetTransparentProxy());   // its vehicles; its brand
            SetService("MediaService", new Fake<IMediaService>((name, a) =>
            {
                if (name == "DownloadRecordFile") a[5] = asked = (string)a[4];   // saved where asked
                return ErrorCodes.Success;
            }).GetTransparentProxy());
            try
            {
                var container = new CompositionContainer(new TypeCatalog(typeof(UCDownloadingViewModel), typeof(WELTEVIAClient.Bootstrater).Assembly.GetType("WELTEVIAClient.Service.DownloadServiceImp")));
                container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
                var list = container.GetExportedValue<UCDownloadingViewModel>();

                Assert.True(container.GetExportedValue<IDownloadService>().StartDownload(new DownloadTask { RecordInfo = record }));
                list.OnNavigatedTo(null);

                Assert.StartsWith(Path.Combine(_dir, "download") + @"\0000A1\0000A1_CH1_20261213070000_20261213073000_", asked);
                Assert.True(Directory.Exists(Path.Combine(_dir, "download", "0000A1")));
                var row = Assert.Single(list.Items);
                Assert.Equal("2026-12-13 (07:00:00-07:30:00)", row.FileTimeLenghtInfo);
                Assert.Equal(asked, row.Task.StoreFile);
                Assert.True(row.Task.IsDownloading);
            }
            finally
            {
                SetService("DataService", null);
                SetService("MediaService", null);
            }
        }

        /// <summary>
        /// A file kept on the device, downloading through the client's DownloadServiceImp: its
        /// timer asks the media plug-in for the progress each second, and the plug-in's message
        /// ends the task.
        /// </summary>
        [Fact]
        public void A_download_keeps_its_progress_after_a_failed_query_and_ends_on_a_failure_message()
        {
            bool failing = true;
            int queries = 0;
            SetService("MediaService", new Fake<IMediaService>((name, a) =>
            {
                if (name == "DownloadFile") { a[0] = 7; a[3] = a[2]; }   // handle 7, saved where asked
                if (name == "GetDownloadProgress")
                {
                    Interlocked.Increment(ref queries);
                    if (failing) throw new IOException("no answer");
                    a[0] = 50;
                }
                return ErrorCodes.Success;
            }).GetTransparentProxy());
            try
            {
                var events = new EventAggregator();
                var container = new CompositionContainer(new TypeCatalog(typeof(WELTEVIAClient.Bootstrater).Assembly.GetType("WELTEVIAClient.Service.DownloadServiceImp")));
                container.ComposeExportedValue<IEventAggregator>(events);
                var service = container.GetExportedValue<IDownloadService>();
                var task = Row("device-file.mp4").Task;
                task.RecordInfo.QueryType = PlaybackQueryType.Download;
                Assert.True(service.StartDownload(task));

                // A query that throws does not stop the timer: the next answer still comes in.
                Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref queries) > 0, 5000));
                failing = false;
                Assert.True(SpinWait.SpinUntil(() => task.Progress == 50, 5000));

                events.GetEvent<DownloadMsgEvent>().Publish(new DownloadMsgEventArgs { DownloadHandle = 7, DownloadType = PlaybackQueryType.Download, MsgType = MsgType.Failed, ErrorMsg = "file not found" });
                Assert.False(task.IsDownloading);
                Assert.Equal("file not found", task.DownLoadingTxt);
            }
            finally
            {
                SetService("MediaService", null);
            }
        }

        [Fact]
        public void Pause_and_start_act_on_ticked_rows_only_and_only_when_they_change_state()
        {
            var service = new Service();
            var list = Compose<UCDownloadingViewModel>(service);
            var running = Row("run.mp4", downloading: true, ticked: true);
            var paused = Row("paused.mp4", downloading: false, ticked: true);
            var untouched = Row("other.mp4", downloading: true);
            list.Items.Add(running); list.Items.Add(paused); list.Items.Add(untouched);

            list.StopDownloadCommand.Execute(null);
            Assert.Equal(new[] { "stop run.mp4" }, service.Calls);
            Assert.False(running.Task.IsDownloading);
            Assert.True(untouched.Task.IsDownloading);

            service.Calls.Clear();
            list.StartDownloadCommand.Execute(null);
            Assert.Equal(new[] { "start run.mp4", "start paused.mp4" }, service.Calls);
        }

        [Fact]
        public void Delete_takes_ticked_rows_out_of_the_service_list_store_and_disk()
        {
            var service = new Service();
            var list = Compose<UCDownloadingViewModel>(service);
            var gone = Row("gone.mp4");
            var kept = Row("kept.mp4");
            list.Items.Add(gone); list.Items.Add(kept);
            File.WriteAllText(gone.Task.StoreFile, "x");
            File.WriteAllText(gone.Task.StoreFile + ".cache", "x");
            File.WriteAllText(kept.Task.StoreFile, "x");
            Slqlite.DownLoadTaskInsert(new Slqlite.DownLoadTask { Guid = gone.Task.GUID, FilePath = gone.Task.StoreFile, TaskJson = "{}" });

            // Select-all ticks every row; one is unticked again before the delete.
            list.IsSelectedAll = true;
            list.SelectedAllCommand.Execute(null);
            Assert.All(list.Items, i => Assert.True(i.IsChecked));
            kept.IsChecked = false;
            list.DeleteCommand.Execute(null);

            Assert.Equal(new[] { "remove gone.mp4 True" }, service.Calls);
            Assert.Equal(new[] { kept }, list.Items);
            Assert.DoesNotContain(Slqlite.GetDownLoadTasks(false), t => t.Guid == gone.Task.GUID);
            Assert.False(File.Exists(gone.Task.StoreFile));
            Assert.False(File.Exists(gone.Task.StoreFile + ".cache"));
            Assert.True(File.Exists(kept.Task.StoreFile));

            // Emptying the list clears select-all.
            kept.IsChecked = true;
            list.DeleteCommand.Execute(null);
            Assert.Empty(list.Items);
            Assert.False(list.IsSelectedAll);
        }

        [Fact]
        public void Completed_list_deletes_its_ticked_rows_too()
        {
            var service = new Service();
            var list = Compose<UCCompletedViewModel>(service);
            var done = Row("done.mp4", ticked: true);
            var other = Row("other.mp4");
            list.Items.Add(done); list.Items.Add(other);
            File.WriteAllText(done.Task.StoreFile, "x");

            list.DeleteCommand.Execute(null);

            Assert.Equal(new[] { "remove done.mp4 True" }, service.Calls);
            Assert.Equal(new[] { other }, list.Items);
            Assert.False(File.Exists(done.Task.StoreFile));

            // Choosing a row that is not selected clears select-all.
            list.IsSelectedAll = true;
            list.ItemSelected = other;
            Assert.False(list.IsSelectedAll);
        }
    }
}
