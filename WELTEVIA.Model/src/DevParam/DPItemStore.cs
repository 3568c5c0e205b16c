/*
 * Models the storage section as a bindable object serialized under the STORE XML root. DPItemStore
 * keeps its recording and protection settings as plain strings. It reuses one six-slot type,
 * DPItemStoreDiskInfo, for three per-disk tables: disk info, standard partition size and
 * priblksize. Every property setter stores its value and raises a change notification under the
 * property's own name.
 */
using Prism.Mvvm;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace WELTEVIA.Model.DevParam
{
    /// <summary>
    /// Must stay equal to the text XmlRootName returns below.
    /// </summary>
    [XmlRoot("STORE")]
    public class DPItemStore : RootItem
    {
        private string? _prerecord;
        private string? _delayrecord;
        private string? _protectEnable;
        private string? _protectday;
        private string? _stdThreshold;
        private string? _sendEnable;
        /// <summary>
        /// All three fields share one type but each holds its own instance, so setting a disk in
        /// one table leaves the others untouched; all three start null.
        /// </summary>
        private DPItemStoreDiskInfo? _diskInfo;
        private DPItemStoreDiskInfo? _stdPartSize;
        private DPItemStoreDiskInfo? _priblksize;
        
        /// <summary>
        /// Always returns Store and is excluded from both serializers.
        /// </summary>
        [XmlIgnore][JsonIgnore]
        public override ConfigCatalog Catalog => ConfigCatalog.Store;
        [JsonIgnore]
        public override string XmlRootName => "STORE";
        public string? prerecord
        {
            get => _prerecord;
            set { _prerecord = value; OnPropertyChanged(nameof(prerecord)); }
        }
        public string? delayrecord
        {
            get => _delayrecord;
            set { _delayrecord = value; OnPropertyChanged(nameof(delayrecord)); }
        }
        public string? protectEnable
        {
            get => _protectEnable;
            set { _protectEnable = value; OnPropertyChanged(nameof(protectEnable)); }
        }
        public string? protectday
        {
            get => _protectday;
            set { _protectday = value; OnPropertyChanged(nameof(protectday)); }
        }
        public string? stdThreshold
        {
            get => _stdThreshold;
            set { _stdThreshold = value; OnPropertyChanged(nameof(stdThreshold)); }
        }
        public string? sendEnable
        {
            get => _sendEnable;
            set { _sendEnable = value; OnPropertyChanged(nameof(sendEnable)); }
        }
        /// <summary>
        /// The property is diskinfo while the field is _diskInfo, and serializers and notifications
        /// use the lowercase property name.
        /// </summary>
        public DPItemStoreDiskInfo? diskinfo
        {
            get => _diskInfo;
            set { _diskInfo = value; OnPropertyChanged(nameof(diskinfo)); }
        }
        public DPItemStoreDiskInfo? stdPartSize
        {
            get => _stdPartSize;
            set { _stdPartSize = value; OnPropertyChanged(nameof(stdPartSize)); }
        }
        public DPItemStoreDiskInfo? priblksize
        {
            get => _priblksize;
            set { _priblksize = value; OnPropertyChanged(nameof(priblksize)); }
        }
    }
    /// <summary>
    /// Six per-disk strings, disk0 to disk5, with no parsing; what a value means depends on which
    /// DPItemStore property holds the instance.
    /// </summary>
    public class DPItemStoreDiskInfo : BindableBase
    {
        private string? _disk0;
        private string? _disk1;
        private string? _disk2;
        private string? _disk3;
        private string? _disk4;
        private string? _disk5;

        public string? disk0
        {
            get => _disk0;
            set { _disk0 = value; OnPropertyChanged(nameof(disk0)); }
        }
        public string? disk1
        {
            get => _disk1;
            set { _disk1 = value; OnPropertyChanged(nameof(disk1)); }
        }
        public string? disk2
        {
            get => _disk2;
            set { _disk2 = value; OnPropertyChanged(nameof(disk2)); }
        }
        public string? disk3
        {
            get => _disk3;
            set { _disk3 = value; OnPropertyChanged(nameof(disk3)); }
        }
        public string? disk4
        {
            get => _disk4;
            set { _disk4 = value; OnPropertyChanged(nameof(disk4)); }
        }
        public string? disk5
        {
            get => _disk5;
            set { _disk5 = value; OnPropertyChanged(nameof(disk5)); }
        }
    }
}
