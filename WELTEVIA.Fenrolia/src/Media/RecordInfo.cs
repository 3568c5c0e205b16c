using Prism.Mvvm;
using System;

namespace WELTEVIA.Fenrolia.Media
{
    public class RecordDateInfo
    {
        public DateTime Date { get; set; }
        public int DiskUnitId { get; set; }
    }

    /// <summary>
    /// Bindable record entry for a recorded file shown and downloaded during playback. Properties
    /// backed by SetProperty raise change notifications; plain auto-properties such as Id,
    /// Location, RecordType, QueryType, NORRIDOR and DownUrl do not, so a view only sees them at the
    /// moment it binds.
    /// </summary>
    public class RecordInfo : BindableBase
    {
        public RecordInfo()
        {
            // Each instance gets a fresh random Id, so two entries built from the same file never
            // compare equal by Id.
            Id = Guid.NewGuid().ToString();
        }

        public string Id { get; set; }
        private string _filePath;
        public string FilePath { get => _filePath; set => SetProperty(ref _filePath, value); }

        private string _fileNameLocal;
        public string FileNameLocal { get => _fileNameLocal; set => SetProperty(ref _fileNameLocal, value); }

        private long _fileLen;
        /// <summary>
        /// Length of the file as a long. NORRIDOR.nFileLen is a uint, so copying it here always fits.
        /// </summary>
        public long FileLenght { get => _fileLen; set => SetProperty(ref _fileLen, value); }

        private DateTime _begin;
        /// <summary>
        /// DurationString only changes when End is not earlier than the new Begin. End starts at
        /// DateTime.MinValue, so setting Begin first leaves the text at "00:00:00" until End is
        /// set.
        /// </summary>
        public DateTime Begin { get => _begin; set { SetProperty(ref _begin, value);if (End >= value) DurationString = (End - value).ToString(); } }

        DateTime _end;
        /// <summary>
        /// Example: Begin 10:00:00 and End 10:05:30 give "00:05:30". A span of a day or more gives
        /// text like "1.02:00:00". If End is earlier than Begin, the previous text stays.
        /// </summary>
        public DateTime End { get => _end; set { SetProperty(ref _end, value); if (value >= Begin) DurationString = (value - _begin).ToString(); } }

        /// <summary>
        /// Stays "00:00:00" until a Begin/End pair with End &gt;= Begin has been set.
        /// </summary>
        string _durationString = "00:00:00";
        public string DurationString { get => _durationString; set => SetProperty(ref _durationString, value); }

        private string _deviceNo;
        public string DeviceNo { get => _deviceNo; set => SetProperty(ref _deviceNo, value); }

        int _channelNum;
        public int ChannelNum { get => _channelNum; set => SetProperty(ref _channelNum, value); }
        public ResourceLocation Location { get; set; }
        public RecordType RecordType { get; set; }
        public string RecordTypeString { get; set; }


        private string _type;

        public string Type { get => _type; set => SetProperty(ref _type, value); }

        private string _size;

        public string Size { get => _size; set => SetProperty(ref _size, value); }

        EventType _alarmType;
        public EventType AlarmType { get => _alarmType; set => SetProperty(ref _alarmType, value); }
        public PlaybackQueryType QueryType { get; set; }
        public RecordFileInfoNORRIDOR NORRIDOR { get; set; }
        public string DeviceName { get; set; }
        public DateTime LastEnd { get; set; }
        public ResourceLocation UserQueryLocation { get; set; }
        public string DownUrl { get; set; }
    }

    /// <summary>
    /// Raw file entry as a NORRIDOR device reports it. It uses public fields rather than properties, so
    /// nothing here raises change notifications.
    /// </summary>
    public class RecordFileInfoNORRIDOR
    {
        //文件名称
        public string szFile;
        //文件类型 VIDEO_STREAM_TYPE
        public byte bStream;
        //是否录制
        public byte bRecording;
        //文件绝对偏移
        public uint nFileOffset;
        //通道合并
        public int nChnMask;
        public int nAlarmInfo;
        //以下信息离线解析
        public int nYear;
        public int nMonth;
        public int nDay;
        /// <summary>
        /// Begin and end times are unsigned and kept apart from the nYear/nMonth/nDay date fields,
        /// so building a DateTime needs both parts.
        /// </summary>
        public uint uiBegintime;
        public uint uiEndtime;
        public String szDevIDNO;
        public int nChn;
        public uint nFileLen;
        public int nFileType;  //文件类型
        public int nLocation;  //存储介质
        public int nSvrID;  //服务器ID
    }
}
