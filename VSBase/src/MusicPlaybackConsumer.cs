using System;
using System.Runtime.InteropServices;

namespace VSBase
{
    /// <summary>
    /// Plays one sound file (the alarm mp3s) to its end through the Windows multimedia (MCI) API, so
    /// that sounds taken from a queue play one after another.
    /// </summary>
    public static class MusicPlaybackConsumer
    {
        [DllImport("winmm.dll", CharSet = CharSet.Unicode)]
        private static extern int mciSendString(string command, System.Text.StringBuilder returnString, int returnLength, IntPtr callback);

        /// <summary>
        /// Returns when the file has played through; a file that cannot be opened is logged and skipped.
        /// </summary>
        public static void Play(string file)
        {
            try
            {
                string alias = "sound" + Guid.NewGuid().ToString("N");
                int rs = mciSendString($"open \"{file}\" type mpegvideo alias {alias}", null, 0, IntPtr.Zero);
                if (rs != 0)
                {
                    Log.Logger.Error($"播放声音失败({rs})：{file}");
                    return;
                }
                mciSendString($"play {alias} wait", null, 0, IntPtr.Zero);
                mciSendString($"close {alias}", null, 0, IntPtr.Zero);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
    }
}
