using System;
using System.IO;
using System.Linq;
using WELTEVIA.DbContext;
using Xunit;

namespace WELTEVIA.Tests
{
    public class DbContextTests
    {
        static DbContextTests()
        {
            // Slqlite puts its database under the user's Personal folder (HOME off Windows); point it
            // at a temporary folder before the type is first touched. Mono reads HOME once at start,
            // so there the run must pass it (dotnet test -e HOME=...); this covers runtimes that read it live.
            string home = Path.Combine(Path.GetTempPath(), "weltevia-db-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
        }

        [Fact]
        public void DownloadTaskIsStoredUpdatedAndDeleted()
        {
            string guid = Guid.NewGuid().ToString();
            Slqlite.DownLoadTaskInsert(new Slqlite.DownLoadTask { Guid = guid, FilePath = "/rec/a.mp4", TaskJson = "{\"ch\":1}" });

            var open = Slqlite.GetDownLoadTasks(false).Single(t => t.Guid == guid);
            Assert.Equal("/rec/a.mp4", open.FilePath);
            Assert.Equal("{\"ch\":1}", open.TaskJson);
            Assert.Equal(0.0, open.Progress);

            Assert.Equal(1, Slqlite.UpdateTaskProgress(guid, 55.5));
            Assert.Equal(1, Slqlite.UpdateTaskStatu(guid, true));
            Assert.DoesNotContain(Slqlite.GetDownLoadTasks(false), t => t.Guid == guid);
            var done = Slqlite.GetDownLoadTasks(true).Single(t => t.Guid == guid);
            Assert.True(done.isFfinish);
            Assert.Equal(55.5, done.Progress);

            Assert.Equal(1, Slqlite.DownLoadTaskDelete(guid));
            Assert.DoesNotContain(Slqlite.GetDownLoadTasks(true), t => t.Guid == guid);
        }

        [Fact]
        public void UnknownGuidAffectsNoRow()
        {
            Assert.Equal(0, Slqlite.UpdateTaskStatu("no-such-guid", true));
            Assert.Equal(0, Slqlite.UpdateTaskProgress("no-such-guid", 10));
            Assert.Equal(0, Slqlite.DownLoadTaskDelete("no-such-guid"));
        }

        [Fact]
        public void InsertingAnExistingGuidFails()
        {
            string guid = Guid.NewGuid().ToString();
            Slqlite.DownLoadTaskInsert(new Slqlite.DownLoadTask { Guid = guid });
            Assert.ThrowsAny<Exception>(() => Slqlite.DownLoadTaskInsert(new Slqlite.DownLoadTask { Guid = guid }));
            Slqlite.DownLoadTaskDelete(guid);
        }
    }
}
