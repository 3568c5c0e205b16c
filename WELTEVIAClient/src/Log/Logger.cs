/*
 * Forwards every call unchanged to VSBase.Log.Logger. The DebugLoging accessors attach handlers
 * straight to VSBase's event, so removing a handler needs the same delegate that was added.
 */
using System;
using System.Diagnostics;

namespace WELTEVIAClient.Log
{
    /// <summary>
    /// 客户端日志：写入 VSBase 的日志（VSBase.Log.Logger），调试窗口经 DebugLoging 收到每一条。
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// 每写一条日志触发：级别、接口（或分类）、内容
        /// </summary>
        public static event Action<TraceEventType, string, string> DebugLoging
        {
            add { VSBase.Log.Logger.DebugLoging += value; }
            remove { VSBase.Log.Logger.DebugLoging -= value; }
        }

        public static void Exp(Exception ex)
        {
            VSBase.Log.Logger.Exp(ex);
        }

        public static void Error(string msg)
        {
            VSBase.Log.Logger.Error(msg);
        }

        public static void Verbose(string msg)
        {
            VSBase.Log.Logger.Verbose(msg);
        }
    }
}
