/*
 * Describes a scheduled plan for downloading recordings. It holds a name, a validity window, a
 * network type, a target device or device group, and a nested RecordParamOfDownloadPlan. The
 * nested object carries the daily time window, a date range, the repeat rule, and the input,
 * channel and event selections. Only NoEnd and RecordParam raise change notifications; the other
 * properties are plain stored values. The constructor always creates RecordParam, so it is
 * non-null unless a caller assigns null.
 */
using System;
using Prism.Mvvm;
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Model
{
    public class RecordDownloadPlan : BindableBase
    {
        public RecordDownloadPlan()
        {
            RecordParam = new RecordParamOfDownloadPlan();
        }

        /// <summary>
        /// Defaults are taken when the instance is created: the start is now and the end is ten
        /// years later, both in local time.
        /// </summary>
        private DateTime _startDate = DateTime.Now;
        private DateTime _endDate = DateTime.Now.AddYears(10);

        private string _planName;
        /// <summary>
        /// 方案名
        /// </summary>
        public string PlanName
        {
            get { return _planName; }
            set { _planName = value; }
        }
        private bool _noEnd;
        /// <summary>
        /// 是否“长期有效”
        /// </summary>
        public bool NoEnd
        {
            get { return _noEnd; }
            // NoEnd is an independent flag. Setting it does not change EndDate, so any code that
            // honours it must check the flag itself.
            set { _noEnd = value;
                OnPropertyChanged("NoEnd");
            }
        }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime StartDate
        {
            get { return _startDate; }
            set { _startDate = value; }
        }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndDate
        {
            get { return _endDate; }
            set { _endDate = value; }
        }
        private NetTypes _netType;
        /// <summary>
        /// 网络类型
        /// </summary>
        public NetTypes NetType
        {
            get { return _netType; }
            set { _netType = value; }
        }
        private string _deviceID;
        /// <summary>
        /// 设备ID
        /// </summary>
        public string DeviceID
        {
            get { return _deviceID; }
            set { _deviceID = value; }
        }
        private string _deviceGroupID;
        /// <summary>
        /// 设备组ID(配置文件中的设备组ID编号,*代表所有设备)
        /// </summary>
        public string DeviceGroupID
        {
            get { return _deviceGroupID; }
            set { _deviceGroupID = value; }
        }
        private RecordParamOfDownloadPlan _recordParam;
        /// <summary>
        /// 录像参数
        /// </summary>
        public RecordParamOfDownloadPlan RecordParam
        {
            get { return _recordParam; }
            // This setter notifies only when the whole parameter object is replaced. Changes to
            // the object's own members raise nothing.
            set { _recordParam = value;
                OnPropertyChanged("RecordParam");
            }
        }
    }

    /// <summary>
    /// Plain settings holder with no change notification. Its date defaults are computed when each
    /// instance is created.
    /// </summary>
    public class RecordParamOfDownloadPlan
    {
        /// <summary>
        /// Only the time of day matters in these two values; the date part is a fixed carrier. The
        /// default daily window runs from 00:00:00 to 23:59:59.
        /// </summary>
        private DateTime _beginTime = DateTime.Parse("2017-01-01 00:00:00");
        private DateTime _endTime = DateTime.Parse("2017-01-01 23:59:59");
        /// <summary>
        /// The default date range runs from one month before creation to ten years after it. It
        /// starts earlier than the parent plan's StartDate, which defaults to the creation moment.
        /// </summary>
        private DateTime _beginDate = DateTime.Now.AddMonths(-1);
        private DateTime _endDate = DateTime.Now.AddYears(10);

        /// <summary>
        /// 开始时间(时分秒)
        /// </summary>
        public DateTime BeginTime
        {
            get { return _beginTime; }
            set { _beginTime = value; }
        }
        /// <summary>
        /// 结束时间(时分秒)
        /// </summary>
        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        /// <summary>
        /// 开始日期(年月日)
        /// </summary>
        public DateTime BeginDate
        {
            get { return _beginDate; }
            set { _beginDate = value; }
        }

        /// <summary>
        /// 结束日期(年月日)
        /// </summary>
        public DateTime EndDate
        {
            get { return _endDate; }
            set { _endDate = value; }
        }
        /// <summary>
        /// 重复类型 
        /// </summary>
        private RepeatType _repeat;
        public RepeatType Repeat
        {
            get { return _repeat; }
            set { _repeat = value; }
        }
        /// <summary>
        /// 按周内重复
        /// </summary>
        private int _weekDetail;
        public int WeekDetail
        {
            get { return _weekDetail; }
            set { _weekDetail = value; }
        }
        /// <summary>
        /// 按月内重复
        /// </summary>
        private int _dayDetail;

        public int DayDetail
        {
            get { return _dayDetail; }
            set { _dayDetail = value; }
        }
        /// <summary>
        /// 输入点
        /// </summary>
        private int _ioDetail;
        public int IODetail
        {
            get { return _ioDetail; }
            set { _ioDetail = value; }
        }
        /// <summary>
        /// 通道号(二进制数位)-例如0x11 通道1和5有效 
        /// </summary>
        private int _channelDetail;
        /// <summary>
        /// Bit i, counting from 0, selects channel i+1. For example, 0x05 selects channels 1 and 3,
        /// and 0 selects none.
        /// </summary>
        public int ChannelDetail
        {
            get { return _channelDetail; }
            set { _channelDetail = value; }
        }

        /// <summary>
        /// 事件录像方案
        /// </summary>
        private string _eventDetail;
        public string EventDetail
        {
            get { return _eventDetail; }
            set { _eventDetail = value; }
        }
    }
}
