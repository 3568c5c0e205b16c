/*
 * Plain record entry that RecordReader fills from the disk SDK, with Unix-epoch times and a
 * synthesized file name.
 */
#region

using System;

#endregion

namespace WELTEVIA.FilePlayer.TJReader
{
    class RecordInfo
    {
        public DateTime Begin { get; set; }
        public DateTime End { get; set; }
        public int ChannelNum { get; set; }
        public int Size { get; set; }
        public int AlarmType { get; set; }
        public string FilePath { get; set; }
    }
}
