/*
 * Stores download task records in a local SQLite database through FreeSql, keyed by a GUID string.
 * The static constructor builds one shared IFreeSql instance before any static method runs.
 * Auto-sync structure lets FreeSql create or alter the table to match DownLoadTask. Callers insert
 * a task, update its finished flag or progress by GUID, list tasks by that flag, and delete by
 * GUID.
 */
using FreeSql;
using FreeSql.DataAnnotations;
using System;
using System.Collections.Generic;
using System.IO;

namespace WELTEVIA.DbContext
{
    public class Slqlite
    {
        private static IFreeSql fsql;

        static Slqlite()
        {
            string DB_PATH = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string path = DB_PATH + "\\VSS Client\\config\\";
            Directory.CreateDirectory(path);
            Directory.CreateDirectory(DB_PATH);
            fsql = new FreeSqlBuilder()
            .UseConnectionString(DataType.Sqlite, "Data Source=" + path + "\\vss-client.db")
            .UseAutoSyncStructure(true) 
            .Build();
        }

        public class DownLoadTask 
        {
            [ColumnAttribute(IsPrimary = true)]
            public string Guid { get; set; }
            public string FilePath { get; set; }
            public bool isFfinish { get; set; }
            public double Progress { get; set; }
            public string TaskJson { get; set; }
            /// <summary>
            /// Set to local time when the object is constructed, not when it is inserted.
            /// </summary>
            public DateTime CreateTime { get; set; } = DateTime.Now;
        }

        public static void DownLoadTaskInsert(Slqlite.DownLoadTask task)
        {
            fsql.Insert<Slqlite.DownLoadTask>(task).ExecuteAffrows();
        }

        /// <summary>
        /// Returns the affected row count, so 0 means no task has that GUID.
        /// </summary>
        public static int UpdateTaskStatu(string guid, bool statu)
        {
            return fsql.Update<Slqlite.DownLoadTask>().Set(d => d.isFfinish, statu).Where(d => d.Guid == guid).ExecuteAffrows();
        }

        public static int UpdateTaskProgress(string guid, double progress)
        {
            return fsql.Update<Slqlite.DownLoadTask>().Set(d => d.Progress, progress).Where(d => d.Guid == guid).ExecuteAffrows();
        }

        public static List<DownLoadTask> GetDownLoadTasks(bool statu)
        {
            return fsql.Select<DownLoadTask>().Where(d => d.isFfinish == statu).ToList();
        }

        public static int DownLoadTaskDelete(string guid)
        {
            // As with the updates, 0 means nothing matched the GUID.
            return fsql.Delete<Slqlite.DownLoadTask>().Where(r => r.Guid == guid).ExecuteAffrows();
        }
    }
}
