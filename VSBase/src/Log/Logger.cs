using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace VSBase.Log
{
    /// <summary>
    /// 日志：按天写入程序目录下 Log 文件夹中的文本文件（yyyy-MM-dd.log），
    /// 每条同时通过 DebugLoging 事件通知调试窗口。写日志从不抛出异常。
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Serializes appends from all threads, so lines from concurrent callers do not interleave
        /// and do not collide on the file handle.
        /// </summary>
        private static readonly object _lock = new object();

        /// <summary>
        /// 每写一条日志触发：级别、接口（或分类）、内容
        /// </summary>
        public static event Action<TraceEventType, string, string> DebugLoging;

        /// <summary>
        /// 日志文件夹：程序目录下的 Log
        /// </summary>
        public static string LogFolder
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log"); }
        }

        /// <summary>
        /// 记录异常
        /// </summary>
        public static void Exp(Exception ex)
        {
            // A null exception is logged with an empty message instead of throwing.
            Write(TraceEventType.Error, "Exception", ex == null ? "" : ex.ToString());
        }

        /// <summary>
        /// 记录错误
        /// </summary>
        public static void Error(string msg)
        {
            Write(TraceEventType.Error, "Error", msg);
        }

        /// <summary>
        /// 记录调试信息
        /// </summary>
        public static void Verbose(string msg)
        {
            Write(TraceEventType.Verbose, "Verbose", msg);
        }

        /// <summary>
        /// 记录调试信息（接口名，内容）
        /// </summary>
        public static void Verbose(string api, string msg)
        {
            Write(TraceEventType.Verbose, api, msg);
        }

        /// <summary>
        /// 记录接口调用日志
        /// </summary>
        public static void APILog(TraceEventType level, string api, string msg)
        {
            Write(level, api, msg);
        }

        /// <summary>
        /// File writing and event notification each swallow their own exceptions. A failed write
        /// still notifies the debug window, and a failing handler never reaches the caller.
        /// </summary>
        private static void Write(TraceEventType level, string api, string msg)
        {
            try
            {
                // One timestamp feeds both the line prefix and the file name. A line written
                // across midnight therefore lands in the file whose date matches its prefix.
                var now = DateTime.Now;
                var line = new StringBuilder()
                    .Append(now.ToString("yyyy-MM-dd HH:mm:ss.fff")).Append(" [").Append(level).Append("] [")
                    .Append(api).Append("] ").Append(msg).AppendLine().ToString();
                lock (_lock)
                {
                    // Created on every write, so a Log folder deleted while running is simply
                    // recreated.
                    Directory.CreateDirectory(LogFolder);
                    File.AppendAllText(Path.Combine(LogFolder, now.ToString("yyyy-MM-dd") + ".log"), line, Encoding.UTF8);
                }
            }
            catch (Exception)
            {
            }

            try
            {
                // Handlers run on the caller's thread, after the lock is released. A slow handler
                // delays the logging caller but not other writers.
                DebugLoging?.Invoke(level, api, msg);
            }
            catch (Exception)
            {
            }
        }
    }
}
