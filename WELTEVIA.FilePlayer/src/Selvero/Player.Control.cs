using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using WELTEVIA.Fenrolia.Media;

namespace WELTEVIA.FilePlayer.Selvero
{
    /// <summary>
    /// The rest of the Selvero player. Selvero records are searched and played by the server, so
    /// this provider has no local file playback: like the commands in Player.cs, these need no
    /// operation and report failure (-1, false, null) or nothing found.
    /// </summary>
    partial class Player
    {
        public Task SearchDirectory(string path, Action<RecordInfo, bool> callback, RecordType recordType = RecordType.All)
        {
            return Task.CompletedTask;
        }

        public int PlayFile(RecordInfo file, DateTime playBegin, IntPtr ctrlHandle)
        {
            return -1;
        }

        public void Pause(int playHandle, bool isPause)
        {
        }

        public void SetPlayRate(int playHandle, int rate)
        {
        }

        public bool Stop(int handle)
        {
            return false;
        }

        public void SoundControl(int handle, bool open)
        {
        }

        public void SetVolume(int handle, int volume)
        {
        }

        public void SetTimePlayed(int handle, int milliseconds)
        {
        }

        public void GetTimePlayed(int handle, out int milliseconds)
        {
            milliseconds = 0;
        }

        public string Snap(int handle, string fileStore)
        {
            return null;
        }
    }
}
