/*
 * Shows and edits a device's recording, OSD, storage, display and timed-capture settings. On each
 * Loaded, the control publishes a ScrollToConfigItemEvent with the view model's
 * ConfigItemIndexFirstLoad. Its own handler, subscribed once, selects that list item and scrolls
 * to it. On navigation the view model clears its groups, then a background task fetches Display,
 * Store, OSD and Record one request at a time, merges them into LocalRuntime.DevConfig and loads
 * from it. Pushed DeviceConfigResultEvent results also update any groups they carry, and
 * SettingCommand sends one group to the device, chosen by a file-name parameter.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WELTEVIA.Config.Events;
using WELTEVIA.Controls.Base;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.DataCore;
using WELTEVIA.Infrastructure;
using static WELTEVIA.Infrastructure.Runtime;
using WELTEVIA.Model;
using WELTEVIA.Model.DevParam;
using VSBase;
using VSBase.Log;

namespace WELTEVIA.Config.Views.DeviceParams
{
    /// <summary>
    /// UCDPRecord.xaml 的交互逻辑
    /// </summary>
    [Export("UCDPRecord")]
    public partial class UCDPRecord : UserControl
    {
        /// <summary>
        /// Guards the one-time subscription. Loaded fires again each time the control re-enters the
        /// visual tree, and each extra subscription would run the scroll handler once more.
        /// </summary>
        private bool _inited = false;
        private SmoothScrollStackPanel _pnl = null;
        public UCDPRecord()
        {
            InitializeComponent();
            Loaded += UCDPRecord_Loaded;
        }

        private void UCDPRecord_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_inited)
            {
                _inited = true;
                // The panel named "pnl" inside listBox does the scrolling; if it is not found, the
                // handler below does nothing.
                _pnl = VSBase.Helper.GetChildObject<SmoothScrollStackPanel>(listBox, "pnl");
                _eg.GetEvent<ScrollToConfigItemEvent>().Subscribe(arg =>
                {
                    // Events published for other view names are ignored.
                    if (_pnl == null || arg.ViewName != "UCDPRecord") return;
                    Point pt = new Point();
                    // The item's top-left corner, translated into lbi1 coordinates, gives the
                    // offset to scroll to. The item must be a UIElement and ItemIndex must lie
                    // within listBox.Items. For example, ItemIndex 2 selects the third item and
                    // scrolls to its Y.
                    pt = (listBox.Items[arg.ItemIndex] as UIElement).TranslatePoint(new Point(), lbi1);
                    listBox.SelectedIndex = arg.ItemIndex;
                    _pnl.ScrollTo(pt.Y);
                });
            }
            // Published on every Loaded, not only the first, so returning to the page scrolls to
            // the index from the latest navigation.
            _eg.GetEvent<ScrollToConfigItemEvent>().Publish(new ScrollToConfigItemEventArg() { ViewName = "UCDPRecord", ItemIndex = ViewModel.ConfigItemIndexFirstLoad });
        }

        [Import]
        IEventAggregator _eg;
        /// <summary>
        /// MEF sets the view model as the DataContext; the getter reads it back, so it is null if
        /// the DataContext is replaced by another type.
        /// </summary>
        [Import]
        UCDPRecordViewModel ViewModel
        {
            get { return DataContext as UCDPRecordViewModel; }
            set { DataContext = value; }
        }
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }

    [Export]
    class UCDPRecordViewModel : BindableBase, INavigationAware
    {
        Device _dev = null;
        private DPItemRecord _record = null;
        private DPItemOSD _osd = null;
        private DPItemStore _store = null;
        private DPItemDisplay _display = null;
        private DPTimingcapture _timingcapture = null;
        private int _ch1ResolutionSelectedIndex = 0;
        private int _ch2ResolutionSelectedIndex = 0;
        private int _ch3ResolutionSelectedIndex = 0;
        private int _ch4ResolutionSelectedIndex = 0;
        /// <summary>
        /// Choice lists for the selectors, filled once in the constructor.
        /// </summary>
        private List<string> _resolutions;
        private List<string> _frameRateItems;
        private List<string> _QualityItems;

        public UCDPRecordViewModel()
        {
            //订阅配置信息更新事件
            Runtime.EventAggregator.GetEvent<DeviceConfigResultEvent>().Subscribe(e =>
            {
                try
                {
                    if (e.Config is ConfigRoot config)
                    {
                        // The ?? keeps the current group when the pushed config lacks it, so a
                        // partial result updates only what it carries.
                        Record = config.Record ?? Record;
                        OSD = config.OSD ?? OSD;
                        Store = config.Store ?? Store;
                        Display = config.Display ?? Display;
                    }
                }
                catch { }
            }, ThreadOption.UIThread);
            ResolutionItems = new List<string>() { "HD1080", "HD720", "VGA", "D1", "HD1", "CIF", "WD1" };
            // Frame rates "1" through "30", since i runs from 1 to 30.
            FrameRateItems = new List<string>(); for (int i = 1; i < 31; i++) FrameRateItems.Add(i.ToString());
            QualityItems = new List<string>() { "1", "2", "3", "4", "5", "6", "7", "8" };
            SettingCommand = new DelegateCommand<object>(OnSetting);
        }
        public ICommand SettingCommand { get; private set; }
        internal int ConfigItemIndexFirstLoad { get; set; } = 0;//导航到此视图时，滚动到目标配置项位置
        public DPItemRecord Record
        {
            get { return _record; }
            set { _record = value; OnPropertyChanged(nameof(Record)); }
        }
        public DPItemOSD OSD
        {
            get { return _osd; }
            set { _osd = value; OnPropertyChanged(nameof(OSD)); }
        }
        public DPItemStore Store
        {
            get { return _store; }
            set { _store = value; OnPropertyChanged(nameof(Store)); }
        }
        public DPItemDisplay Display
        {
            get { return _display; }
            set { _display = value; OnPropertyChanged(nameof(Display)); }
        }
        public DPTimingcapture Timingcapture
        {
            // Never returns null. A missing value is replaced, through the setter, by a new
            // DPTimingcapture with an empty TimingcaptureItem, which raises a change notification.
            // The null set by Clear lasts only until the next read.
            get
            {
                if (_timingcapture == null)
                {
                    Timingcapture = new DPTimingcapture();
                    Timingcapture.data = new TimingcaptureItem();
                }
                return _timingcapture;
            }
            set
            {
                _timingcapture = value;
                OnPropertyChanged(nameof(Timingcapture));
            }
        }
        public int CH1ResolutionSelectedIndex
        {
            get { return _ch1ResolutionSelectedIndex; }
            set
            {
                _ch1ResolutionSelectedIndex = value;
                OnPropertyChanged(nameof(CH1ResolutionSelectedIndex));
            }
        }
        public int CH2ResolutionSelectedIndex
        {
            get { return _ch2ResolutionSelectedIndex; }
            set
            {
                _ch2ResolutionSelectedIndex = value;
                OnPropertyChanged(nameof(CH2ResolutionSelectedIndex));
            }
        }
        public int CH3ResolutionSelectedIndex
        {
            get { return _ch3ResolutionSelectedIndex; }
            set
            {
                _ch3ResolutionSelectedIndex = value;
                OnPropertyChanged(nameof(CH3ResolutionSelectedIndex));
            }
        }
        public int CH4ResolutionSelectedIndex
        {
            get { return _ch4ResolutionSelectedIndex; }
            set
            {
                _ch4ResolutionSelectedIndex = value;
                OnPropertyChanged(nameof(CH4ResolutionSelectedIndex));
            }
        }
        public List<string> ResolutionItems
        {
            get { return _resolutions; }
            set
            {
                _resolutions = value;
                OnPropertyChanged(nameof(ResolutionItems));
            }
        }
        public List<string> FrameRateItems
        {
            get { return _frameRateItems; }
            set
            {
                _frameRateItems = value;
                OnPropertyChanged(nameof(FrameRateItems));
            }
        }
        public List<string> QualityItems
        {
            get { return _QualityItems; }
            set
            {
                _QualityItems = value;
                OnPropertyChanged(nameof(QualityItems));
            }
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            try
            {
                // Clear empties every group first, so nothing from a previous device shows while
                // loading.
                Clear();
                var dev = navigationContext.Parameters["device"] as Device;
                this.ConfigItemIndexFirstLoad = navigationContext.Parameters["viewItemIndex"] == null ? 0 : (int)navigationContext.Parameters["viewItemIndex"];
                _dev = dev;
                // Eight-channel controls show only for devices with more than four channels: 8
                // gives Visible and 4 gives Collapsed. A null device throws here and lands in the
                // outer catch.
                Is8CH = dev.Channels.Count > 4 ? Visibility.Visible : Visibility.Collapsed;
                // One permit, so the loader has just one device request outstanding at a time. A
                // fresh semaphore means a permit left held by an earlier load that never got its
                // callback cannot block this one.
                var loadSema = new Semaphore(1, 1);
                MessageTip.ShowWorkingTip(this.GetLangText("msgDevConfigDataLoading"));
                // Runs off the UI thread because WaitOne blocks until each device callback
                // arrives. Exceptions thrown in here are caught inside the task, which closes the
                // working tip and reports the failure.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        var configlist= new List<ConfigCatalog>();
                        configlist.Add(ConfigCatalog.Display);//显示配置
                        configlist.Add(ConfigCatalog.Store);//存储配置
                        configlist.Add(ConfigCatalog.OSD);//OSD配置
                        configlist.Add(ConfigCatalog.Record);//录制配置
                       foreach (var config in configlist)
                       {
                            // Waits for the previous group's callback before asking for the next, so
                            // the groups are merged into DevConfig strictly in list order. A request
                            // that is not sent calls back nothing and gives the permit back here.
                            loadSema.WaitOne();
                            if (!DataEntry.Instance.DataService.GetDeviceConfigAsync(_dev, config, (d, cfg) =>
                            {
                                if (cfg is ConfigRoot rootCfg) LocalRuntime.DevConfig.MergeRoot(rootCfg);
                                loadSema.Release();
                            }))
                                loadSema.Release();
                       }
                        // The permit from the final callback; taking it means Record has been
                        // merged before LoadConfig reads DevConfig.
                        loadSema.WaitOne();
                        LoadConfig(LocalRuntime.DevConfig);
                        //完结      
                        MessageTip.CloseWorkingTip();
                    }
                    catch (Exception ex)
                    {
                        Logger.Exp(ex);
                        MessageTip.CloseWorkingTip();
                        MessageTip.ShowTipCenter(this.GetLangText("msgOperationFaild"));
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                MessageTip.CloseWorkingTip();
                MessageTip.ShowTipCenter(this.GetLangText("msgOperationFaild"));
            }

        }
        /// <summary>
        /// 加载配置
        /// </summary>
        /// <param name="cfg"></param>
        public void LoadConfig(ConfigRoot cfg)
        {
            // Groups missing from cfg keep their current value, which is null after Clear. The
            // exception is Timingcapture, whose getter supplies a default when UserDefineSelvero
            // is null. Here this is called from the loader task, not the UI thread.
            Record = cfg.Record ?? Record;
            OSD = cfg.OSD ?? OSD;
            Store = cfg.Store ?? Store;
            Display = cfg.Display ?? Display;
            Timingcapture = cfg.UserDefineSelvero ?? Timingcapture;
        }
        /// <summary>
        /// Returning true makes Prism reuse this view model on every navigation, which is why
        /// OnNavigatedTo clears first.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }

        Visibility _is8CH;
        /// <summary>
        /// SetProperty raises PropertyChanged only when the value actually changes.
        /// </summary>
        public Visibility Is8CH
        {
            get { return _is8CH; }
            set { SetProperty(ref _is8CH, value); }
        }
        /// <summary>
        /// The parameter selects the group: "record.xml", "osd.xml", "store.xml" or
        /// "timingcapture.xml". A null or blank value does nothing, and any other name leaves isOk
        /// false and reports failure.
        /// </summary>
        private void OnSetting(object xmlFileName)
        {
            try
            {
                if (xmlFileName == null || string.IsNullOrWhiteSpace(xmlFileName.ToString())) return;

                var dataServer = DataEntry.Instance.DataService;
                MessageTip.ShowWorkingTip(this.GetLangText("msgDeviceParamsApplying"));
                bool isOk = false;
                // Runs on the device's answer; a null config is reported as failure.
                Action<Device, IConfig> callback = new Action<Device, IConfig>((s, e) =>
                {
                    MessageTip.CloseWorkingTip();
                    if (e != null)
                        MessageTip.ShowTipCenter(this.GetLangText("msgSetParamsSuccess"));
                    else
                        MessageTip.ShowTipCenter(this.GetLangText("msgSetParamsFailed"));
                });
                // For timed capture, act on the view model's object is set to "0" before it is
                // sent.
                if (xmlFileName.ToString() == "record.xml") { isOk = dataServer.SetDeviceConfig(_dev, Record, callback); }
                else if (xmlFileName.ToString() == "osd.xml") { isOk = dataServer.SetDeviceConfig(_dev, OSD, callback); }
                else if (xmlFileName.ToString() == "store.xml") { isOk = dataServer.SetDeviceConfig(_dev, Store, callback); }
                else if (xmlFileName.ToString() == "timingcapture.xml") { Timingcapture.act = "0";  isOk = dataServer.SetDeviceConfig(_dev, Timingcapture, callback); }
                // A request that was not accepted is reported at once, and the working tip is
                // closed.
                if (!isOk)
                {
                    MessageTip.CloseWorkingTip();
                    MessageTip.ShowTipCenter(this.GetLangText("msgSetParamsFailed"));
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                MessageTip.ShowTipCenter(this.GetLangText("msgSetParamsFailed"));
            }
        }

        public void Clear()
        {
            // Nulls every group; Timingcapture comes back as a fresh default on its next read.
            Record = null;
            OSD = null;
            Store = null;
            Display = null;
            Timingcapture = null;
        }
    }
}
