/*
 * Holds the bindable state of the automatic-download options page: an overwrite flag, a storage
 * directory name, a list of per-disk space allocations and a list of access points. When the page
 * is navigated to, OnNavigatedTo fills each list with three fixed entries, but only if that list
 * is still empty, so a repeated visit on the same instance does not add them twice.
 * DiskSpaceAllocationInfo rebuilds its Description text whenever either of its two volume values
 * changes. APInfoItem only carries a bindable network name and connection limit.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

namespace WELTEVIA.Download.ViewModels
{
    /// <summary>
    /// IsNavigationTarget returns true, which lets Prism reuse an existing instance instead of
    /// creating a new one; that reuse is why OnNavigatedTo checks for empty lists.
    /// </summary>
    [Export]
    public class UCAutoDownloadOptionsViewModel : BindableBase, INavigationAware
    {
        private bool _autoCover;
        public bool AutoCover
        {
            get { return this._autoCover; }
            set
            {
                this._autoCover = value;
                this.OnPropertyChanged("AutoCover");
            }
        }

        private string _storeDirectoryName;
        public string StoreDirectoryName
        {
            get { return this._storeDirectoryName; }
            set
            {
                this._storeDirectoryName = value;
                this.OnPropertyChanged("StoreDirectoryName");
            }
        }

        /// <summary>
        /// Replacing the whole collection raises change notification through the property, while
        /// adds and removes are reported by the ObservableCollection itself.
        /// </summary>
        ObservableCollection<DiskSpaceAllocationInfo> _diskSpaceAllcationItems = new ObservableCollection<DiskSpaceAllocationInfo>();
        public ObservableCollection<DiskSpaceAllocationInfo> DiskSpaceAlloctionItems
        {
            get { return this._diskSpaceAllcationItems; }
            set
            {
                this._diskSpaceAllcationItems = value;
                this.OnPropertyChanged("DiskSpaceAlloctionItems");
            }
        }

        private ObservableCollection<APInfoItem> _apItems = new ObservableCollection<APInfoItem>();
        public ObservableCollection<APInfoItem> APItems
        {
            get { return this._apItems; }
            set
            {
                this._apItems = value;
                this.OnPropertyChanged("APItems");
            }
        }

        /// <summary>
        /// Seeds the disk and access-point lists on navigation to this page, each guarded
        /// separately: a list that already has entries is left as is.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            if (DiskSpaceAlloctionItems.Count == 0)
            {
                // Initializer order shapes Description: AllocateVol is set first while TotalVol is
                // still 0, giving 400.0G / 0G. Setting TotalVol to 500 afterwards rewrites it to
                // 400.0G / 500G.
                DiskSpaceAlloctionItems.Add(new DiskSpaceAllocationInfo()
                {
                    AllocateVol = 400,
                    DiskName = "D",
                    Enable = true,
                    TotalVol = 500
                });
                DiskSpaceAlloctionItems.Add(new DiskSpaceAllocationInfo()
                {
                    AllocateVol = 400,
                    DiskName = "E",
                    Enable = true,
                    TotalVol = 500
                });
                DiskSpaceAlloctionItems.Add(new DiskSpaceAllocationInfo()
                {
                    AllocateVol = 800,
                    DiskName = "F",
                    Enable = true,
                    TotalVol = 1000
                });
            }

            if (APItems.Count == 0)
            {
                APItems.Add(new APInfoItem() { SSID = "TPLink-0081", MaxConnections = 5 });
                APItems.Add(new APInfoItem() { SSID = "TPLink-0082", MaxConnections = 6 });
                APItems.Add(new APInfoItem() { SSID = "TPLink-0083", MaxConnections = 9 });
            }
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }
    }

    /// <summary>
    /// One disk's share of download space. Description is rebuilt by the TotalVol and AllocateVol
    /// setters, so after either changes it reflects both current values.
    /// </summary>
    public class DiskSpaceAllocationInfo : BindableBase
    {
        private bool _enable;
        public bool Enable
        {
            get { return this._enable; }
            set
            {
                this._enable = value;
                this.OnPropertyChanged("Enable");
            }
        }

        private string _diskName;
        public string DiskName
        {
            get { return this._diskName; }
            set
            {
                this._diskName = value;
                this.OnPropertyChanged("DiskName");
            }
        }

        private double _totalVol;
        public double TotalVol
        {
            get { return this._totalVol; }
            set
            {
                this._totalVol = value;
                this.OnPropertyChanged("TotalVol");
                // Allocated volume gets one decimal place while the total uses default formatting:
                // AllocateVol 800 with TotalVol 1000 gives 800.0G / 1000G. Both follow the current
                // culture, so the decimal separator can differ.
                this.Description = string.Format("{0}G / {1}G", AllocateVol.ToString("0.0"), this.TotalVol);
            }
        }

        private double _allocateVol;
        public double AllocateVol
        {
            get { return this._allocateVol; }
            set
            {
                this._allocateVol = value;
                this.OnPropertyChanged("AllocateVol");
                this.Description = string.Format("{0}G / {1}G", value.ToString("0.0"), this.TotalVol);
            }
        }

        private string _desc;
        public string Description
        {
            get { return this._desc; }
            set
            {
                this._desc = value;
                this.OnPropertyChanged("Description");
            }
        }
    }

    /// <summary>
    /// Access point entry; both properties raise a notification on every set, even when the value
    /// is unchanged.
    /// </summary>
    public class APInfoItem : BindableBase
    {
        private string _ssid;
        public string SSID
        {
            get { return this._ssid; }
            set
            {
                this._ssid = value;
                this.OnPropertyChanged("SSID");
            }
        }

        private int _maxConnections;
        public int MaxConnections
        {
            get { return this._maxConnections; }
            set
            {
                this._maxConnections = value;
                this.OnPropertyChanged("MaxConnections");
            }
        }
    }
}
