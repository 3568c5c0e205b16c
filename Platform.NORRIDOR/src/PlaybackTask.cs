/*
 * Keeps one playback's state together: an integer play handle, its device, the record file as both
 * an SDK GPSFile_S and a RecordInfo, and begin and end times.
 */
using System;
using WELTEVIA.Model;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;

namespace Platform.NORRIDOR
{
    class PlaybackTask
    {
        public int PlayHandle { get; set; }
        public Device Device { get; set; }
        public SDKImport.GPSFile_S RecordFileInfoNORRIDOR { get; set; }
        public RecordInfo RecordFileInfo { get; set; }
        public DateTime Begin { get; set; }
        public DateTime End { get; set; }
    }
}
