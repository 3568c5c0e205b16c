/*
 * Holds per-playback state for the NORRIDOR backend: file name, file headers, play handle,
 * completion flag and recordings.
 */
using WELTEVIA.FilePlayer.NORRIDOR.import;
using System.Collections.Generic;
using WELTEVIA.Fenrolia.Media;

namespace WELTEVIA.FilePlayer.NORRIDOR
{
    public class PlayTask
    {
        public string FileName { get; set; }
        public List<AVFILEInfo_S> FileInfos { get; set; }
        public int PlayHandle { get; set; }
        public bool PlayCompleted { get; set; }

        public List<RecordInfo> RecordInfos { get; set; }
    }

    /// <summary>
    /// Pairs a conversion handle with its total duration in milliseconds.
    /// </summary>
    class ConvertHandle
    {
        public int Handle { get; set; }
        public double TotalMilliseconds { get; set; }
    }
}
