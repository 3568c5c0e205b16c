/*
 * Holds a device's account, clock, version, language, base, power and NORRIDOR config objects,
 * along with the option lists and selected indices that the bound controls use. On navigation it
 * resets those objects. A background task then asks the data service for four config catalogs one
 * at a time, merges each reply into LocalRuntime.DevConfig and passes the merged root to
 * LoadConfig, which also runs for every DeviceConfigResultEvent. LoadConfig turns the clock's
 * timezone string into two combo indices and the power record mask into eight channel flags, and
 * the timezone and date-format setters write edits back into SystemClock. OnSetting, reached
 * through SettingCommand or AccountApply, picks one config object by file name, packs the channel
 * flags back into the power mask when needed, sends the object with SetDeviceConfig and reports
 * the outcome through MessageTip.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using WELTEVIA.Config.Events;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Services;
using WELTEVIA.Infrastructure;
using WELTEVIA.Model;
using WELTEVIA.Model.DevParam;
using VSBase;
using VSBase.Log;

namespace WELTEVIA.Config.Views.DeviceParams
{
    /// <summary>
    /// The MEF export makes the class available from the container under its own type, and
    /// INavigationAware lets Prism region navigation call OnNavigatedTo, IsNavigationTarget and
    /// OnNavigatedFrom on it.
    /// </summary>
    [Export]
    class UCDPSystemViewModel : Prism.Mvvm.BindableBase, INavigationAware
    {
        /// <summary>
        /// Device chosen by the last navigation. Every config request and SetDeviceConfig call
        /// targets it, and OnNavigatedTo compares the incoming device against it by reference.
        /// </summary>
        private Device _dev;


        /// <summary>
        /// Subscribes to config results and fills every option list once. The localized entries are
        /// fetched with GetLangText here, so they keep the text that was current at construction.
        /// </summary>
        public UCDPSystemViewModel()
        {
            // ThreadOption.UIThread delivers the handler on the UI thread. Results whose Config is
            // not a ConfigRoot are ignored, and any exception thrown by LoadConfig, such as a
            // timezone string double.Parse rejects, is swallowed without a message.
            Runtime.EventAggregator.GetEvent<DeviceConfigResultEvent>().Subscribe(
                (e) =>
                {
                    try
                    {
                        ConfigRoot cfg = e.Config as ConfigRoot;
                        if (cfg != null)
                        {
                            LoadConfig(cfg);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }, ThreadOption.UIThread);

            // The position in this list is what DateTimeSelectedIndex writes into
            // SystemClock.DateType, so index 0 stands for yyyy/MM/dd and index 2 for MM/dd/yyyy.
            DateTimeFormatItems = new List<string> { "yyyy/MM/dd", "dd/MM/yyyy", "MM/dd/yyyy" };
            ItemAdjustItems = new List<string> { this.GetLangText("strManual"), "GPS", "NTP" };
            // Holds 25 entries, from GMT-12 at index 0 through GMT-00 at index 12 to GMT+12 at
            // index 24. TimeZoneSelectedIndex is a position in this list and supplies the tens
            // part of the encoded SystemClock.timezone.
            TimeZoneItems = new List<string> { "GMT-12", "GMT-11", "GMT-10", "GMT-09", "GMT-08", "GMT-07", "GMT-06", "GMT-05", "GMT-04", "GMT-03", "GMT-02", "GMT-01",
            "GMT-00", "GMT+01", "GMT+02", "GMT+03", "GMT+04", "GMT+05", "GMT+06", "GMT+07", "GMT+08", "GMT+09", "GMT+10", "GMT+11", "GMT+12" };
            // Holds four quarter-hour steps. Each step of TimeMMSelectedIndex adds 2.5 to the
            // encoded timezone, so index 2 (30M) adds 5 and index 3 adds 7.5.
            TimeMMItems = new List<string> { "0M", "15 M", "30M", "45M" };
            SummerSwitchItems = new List<string> { this.GetLangText("strClose1"), this.GetLangText("strOpen") };
            SummerMonthItems = new List<string> {
                this.GetLangText("strMonth1"),
                this.GetLangText("strMonth2"),
                this.GetLangText("strMonth3"),
                this.GetLangText("strMonth4"),
                this.GetLangText("strMonth5"),
                this.GetLangText("strMonth6"),
                this.GetLangText("strMonth7"),
                this.GetLangText("strMonth8"),
                this.GetLangText("strMonth9"),
                this.GetLangText("strMonth10"),
                this.GetLangText("strMonth11"),
                this.GetLangText("strMonth12"), };
            // Index 0 holds the strWeek7 text and indices 1 to 6 hold strWeek1 to strWeek6, so
            // list position and the number in the key differ.
            SummerDateItems = new List<string> { this.GetLangText("strWeek7"),
                this.GetLangText("strWeek1"),
                this.GetLangText("strWeek2"),
                this.GetLangText("strWeek3"),
                this.GetLangText("strWeek4"),
                this.GetLangText("strWeek5"),
                this.GetLangText("strWeek6") };
            SummerOffSetItems = new List<string> {
                "15 "+this.GetLangText("strMinute"),
                "30 "+this.GetLangText("strMinute"),
                "45 "+this.GetLangText("strMinute"),
                "60 "+this.GetLangText("strMinute"), };
            SummerWeekItems = new List<string> { this.GetLangText("first"), this.GetLangText("second"), this.GetLangText("third"), this.GetLangText("fourth"), this.GetLangText("last") };
            GpsPosModeItems = new List<string> { this.GetLangText("strDefault"), "GPS", "BD", "GLONASS", "GPS+BD", "GPS+GL" };
            PowerSwitchItems = new List<string> { this.GetLangText("strDisable"), this.GetLangText("strSwitchModeFire"), this.GetLangText("strSwitchModeTimer") };
            Protocal1Items = new List<string> { this.GetLangText("strClose"), "T "+this.GetLangText("strProtocol"), "H "+this.GetLangText("strProtocol") };
            // Indices 1 and 3 show the same Reserve1 text. Selection is by index, so they remain
            // two distinct choices.
            Protocal2Items = new List<string> { this.GetLangText("strClose"), this.GetLangText("Reserve1"), "H " + this.GetLangText("strProtocol"),this.GetLangText("Reserve1"),"808" };
            StrBuzzerItems = new List<string> { this.GetLangText("off"), this.GetLangText("on") };
            // The command parameter is the config file name that OnSetting compares against its
            // known names.
            SettingCommand = new DelegateCommand<object>(OnSetting);
        }

        /// <summary>
        /// Replaces each config object only when cfg carries it, so a partial result keeps the
        /// objects already shown. It then decodes the clock and power strings into combo indices
        /// and channel flags. A timezone or mask string that does not parse throws out of this
        /// method to the caller.
        /// </summary>
        public void LoadConfig(ConfigRoot cfg)
        {
            Account = cfg.Account ?? Account;
            SystemClock = cfg.Clock ?? SystemClock;
            VersionInfo = cfg.VersionInfo ?? VersionInfo;
            Language = cfg.Language ?? Language;
            BaseInfo = cfg.JTBase ?? BaseInfo;
            Power = cfg.Power ?? Power;
            NORRIDOR = cfg.NORRIDOR ?? NORRIDOR;
            if (cfg.Clock != null)
            {
                //  系统时间
                TimeZoneSelectedIndex = (int)(Math.Floor(double.Parse(SystemClock.timezone) * 10 / 100));
                // Reads the quarter-hour step from whatever SystemClock.timezone holds at this
                // point. The value times 10, taken modulo 100, is divided by 25 to give 0 to 3 for
                // TimeMMItems.
                TimeMMSelectedIndex = (int)(double.Parse(SystemClock.timezone) * 10 % 100 / 25);

            }
            //电源参数
            if (cfg.Power != null)
            {
                // AccPowerOffRecEnable is an integer bit mask in which bit n (value 2^n) drives
                // channel n+1. Example: "5", binary 101, sets CH1 and CH3 true and the other six
                // false. OnSetting rebuilds the same mask from these flags.
                PowerOffRecordCH1 = (int.Parse(Power.AccPowerOffRecEnable) & (int)Math.Pow(2, 0)) == 1;
                PowerOffRecordCH2 = (int.Parse(Power.AccPowerOffRecEnable) & (int)Math.Pow(2, 1)) == 2;
                PowerOffRecordCH3 = (int.Parse(Power.AccPowerOffRecEnable) & (int)Math.Pow(2, 2)) == 4;
                PowerOffRecordCH4 = (int.Parse(Power.AccPowerOffRecEnable) & (int)Math.Pow(2, 3)) == 8;
                PowerOffRecordCH5 = (int.Parse(Power.AccPowerOffRecEnable) & (int)Math.Pow(2, 4)) == 16;
                PowerOffRecordCH6 = (int.Parse(Power.AccPowerOffRecEnable) & (int)Math.Pow(2, 5)) == 32;
                PowerOffRecordCH7 = (int.Parse(Power.AccPowerOffRecEnable) & (int)Math.Pow(2, 6)) == 64;
                PowerOffRecordCH8 = (int.Parse(Power.AccPowerOffRecEnable) & (int)Math.Pow(2, 7)) == 128;
            }
        }

        /// <summary>
        /// Set once in the constructor and bound by the view. Its parameter selects which config
        /// object OnSetting sends.
        /// </summary>
        public ICommand SettingCommand { get; private set; }

        /// <summary>
        ///  第一次加载配置项类型
        /// </summary>
        internal int ConfigItemIndexFirstLoad { get; set; }

        #region 设备账户属性 

        /// <summary>
        /// AccountApply writes the hashed passwords and the switchEx flag into this object before
        /// sending it through the account.xml branch.
        /// </summary>
        private DPItemAccount _account;

        /// <summary>
        /// 账户信息
        /// </summary>
        public DPItemAccount Account
        {
            get
            {
                return _account;
            }
            set
            {
                // Assigning a new object, as LoadConfig, Clear and OnNavigatedTo do, notifies the
                // view so bindings to inner fields follow the new instance. Edits made on the
                // previous instance are not copied over.
                _account = value;
                OnPropertyChanged("Account");
            }
        }
        #endregion

        #region 系统时间属性

        /// <summary>
        /// The timezone and date-format setters write into this object, and they skip writing while
        /// it is null.
        /// </summary>
        private DPItemClock _systemClock;

        /// <summary>
        /// 系统时间
        /// </summary>
        public DPItemClock SystemClock
        {
            get
            {
                return _systemClock;
            }
            set
            {
                _systemClock = value;
                OnPropertyChanged("SystemClock");
            }
        }
        #endregion

        #region 版本方案属性

        private DPItemVersionInfo _version;

        /// <summary>
        /// 版本信息
        /// </summary>
        public DPItemVersionInfo VersionInfo
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
                OnPropertyChanged("VersionInfo");
            }
        }
        #endregion

        #region 语言属性
        /// <summary>
        /// Sent by OnSetting for language.xml. Clear resets it, but OnNavigatedTo's device-change
        /// block does not.
        /// </summary>
        private DPItemLanguage _language;
        /// <summary>
        /// 语言
        /// </summary>
        public DPItemLanguage Language
        {
            get
            {
                return _language;
            }
            set
            {
                _language = value;
                OnPropertyChanged("Language");
            }
        }
        #endregion

        #region 850协议属性

        /// <summary>
        /// Loaded and reset like the other config objects. No file name handled by OnSetting sends
        /// it.
        /// </summary>
        private DPItemNORRIDOR _norridor;

        public DPItemNORRIDOR NORRIDOR
        {
            get
            {
                return _norridor;
            }
            set
            {
                _norridor = value;
                OnPropertyChanged("NORRIDOR");
            }
        }
        #endregion

        #region 808基本信息

        /// <summary>
        /// Filled from cfg.JTBase by LoadConfig and sent by OnSetting for jtbase.xml.
        /// </summary>
        private DPItemJTBase _baseInfo;
        /// <summary>
        /// 基本信息
        /// </summary>
        public DPItemJTBase BaseInfo
        {
            get
            {
                return _baseInfo;
            }
            set
            {
                _baseInfo = value;
                OnPropertyChanged("BaseInfo");
            }
        }
        #endregion

        #region 808电源参数属性
        /// <summary>
        /// LoadConfig decodes its AccPowerOffRecEnable string into the eight channel flags, and
        /// OnSetting rewrites that string from the flags for power.xml.
        /// </summary>
        private DPItemPower _power;
        /// <summary>
        /// 电源参数配置
        /// </summary>
        public DPItemPower Power
        {
            get
            {
                return _power;
            }
            set
            {
                _power = value;
                OnPropertyChanged("Power");
            }
        }
        #endregion

        #region 系统时间

        private List<string> _dateTimeFormatItems;

        public List<string> DateTimeFormatItems
        {
            get { return _dateTimeFormatItems; }
            set
            {
                _dateTimeFormatItems = value;
                OnPropertyChanged("DateTimeFormatItems");
            }
        }

        private int _dateTimeFormatSelectedIndex;

        public int DateTimeSelectedIndex
        {
            get
            {
                return _dateTimeFormatSelectedIndex;
            }
            // Writes the index as a string into SystemClock.DateType; for example, 2 stores "2"
            // for MM/dd/yyyy. Nothing is written while SystemClock is null.
            set
            {
                _dateTimeFormatSelectedIndex = value;
                OnPropertyChanged("DateTimeSelectedIndex");
                if (SystemClock != null)
                {
                    SystemClock.DateType = value.ToString();
                }
            }
        }
        private int _timeAdjustItemSelectedIndex;

        public int TimeAdjustItemSelectedIndex
        {
            get { return _timeAdjustItemSelectedIndex; }
            // Only stores the ItemAdjustItems index (0 manual, 1 GPS, 2 NTP) and raises change
            // notification. Unlike the zone and date setters, it writes nothing into SystemClock.
            set
            {
                _timeAdjustItemSelectedIndex = value;
                OnPropertyChanged("TimeAdjustItemSelectedIndex");
            }
        }

        private List<string> _timeAdjustItems = new List<string>();

        public List<string> ItemAdjustItems
        {
            get { return _timeAdjustItems; }
            set
            {
                _timeAdjustItems = value;
                OnPropertyChanged("ItemAdjustItems");
            }
        }

        private int _timeZoneSelectedIndex;

        public int TimeZoneSelectedIndex
        {
            get { return _timeZoneSelectedIndex; }
            // Re-encodes timezone from this zone index and the current quarter step. Example:
            // index 13 (GMT+01) with TimeMMSelectedIndex 2 gives 13 * 10 + 2 * 2.5 = 135, stored
            // as "135".
            set
            {
                _timeZoneSelectedIndex = value;
                OnPropertyChanged("TimeZoneSelectedIndex");
                if (SystemClock != null)
                {
                    SystemClock.timezone = (value * 10 + TimeMMSelectedIndex * 2.5).ToString();
                }
            }
        }
        private List<string> _timeZoneItems = new List<string>();

        public List<string> TimeZoneItems
        {
            get { return _timeZoneItems; }
            set
            {
                _timeZoneItems = value;
                OnPropertyChanged("TimeZoneItems");
            }
        }
        private int _timeMMSelectedIndex;

        public int TimeMMSelectedIndex
        {
            get { return _timeMMSelectedIndex; }
            // Mirrors the zone setter: the zone index stays and the quarter step changes. Example:
            // zone 12 with value 1 gives 120 + 2.5 = 122.5, formatted by double.ToString in the
            // current culture.
            set
            {
                _timeMMSelectedIndex = value;
                OnPropertyChanged("TimeMMSelectedIndex");
                if (SystemClock != null)
                {
                    SystemClock.timezone = (TimeZoneSelectedIndex * 10 + value * 2.5).ToString();
                }
            }
        }

        private List<string> _timeMMItems = new List<string>();
        public List<string> TimeMMItems
        {
            get { return _timeMMItems; }
            set
            {
                _timeMMItems = value;
                OnPropertyChanged("TimeMMItems");
            }
        }

        private int _summerSwitchSelectedIndex;
        public int SummerSwitchSelectedIndex
        {
            get { return _summerSwitchSelectedIndex; }
            // Holds index 0 for the strClose1 entry and 1 for strOpen. It only stores the value
            // and raises change notification.
            set
            {
                _summerSwitchSelectedIndex = value;
                OnPropertyChanged("SummerSwitchSelectedIndex");
            }
        }

        /// <summary>
        /// Like the other summer-time lists, this is filled once by the constructor, and the view
        /// selects from it by index.
        /// </summary>
        private List<string> _summerMonthItems = new List<string>();
        public List<string> SummerMonthItems
        {
            get { return _summerMonthItems; }
            set
            {
                _summerMonthItems = value;
                OnPropertyChanged("SummerMonthItems");
            }
        }

        /// <summary>
        /// Index 0 is the localized default entry, followed by GPS, BD, GLONASS and two combined
        /// modes.
        /// </summary>
        private List<string> _gpsPosModeItems = new List<string>();
        public List<string> GpsPosModeItems
        {
            get { return _gpsPosModeItems; }
            set
            {
                _gpsPosModeItems = value;
                OnPropertyChanged("GpsPosModeItems");
            }
        }

        private List<string> _summerWeekItems = new List<string>();
        public List<string> SummerWeekItems
        {
            get { return _summerWeekItems; }
            set
            {
                _summerWeekItems = value;
                OnPropertyChanged("SummerWeekItems");
            }
        }

        private List<string> _summeDateItems = new List<string>();
        public List<string> SummerDateItems
        {
            get { return _summeDateItems; }
            set
            {
                _summeDateItems = value;
                OnPropertyChanged("SummerDateItems");
            }
        }

        private List<string> _summeOffSetItems = new List<string>();
        public List<string> SummerOffSetItems
        {
            get { return _summeOffSetItems; }
            set
            {
                _summeOffSetItems = value;
                OnPropertyChanged("SummerOffSetItems");
            }
        }

        private List<string> _summerSwitchItems = new List<string>();
        public List<string> SummerSwitchItems
        {
            get { return _summerSwitchItems; }
            set
            {
                _summerSwitchItems = value;
                OnPropertyChanged("SummerSwitchItems");
            }
        }

        /// <summary>
        /// Index 0 is the off text and index 1 the on text.
        /// </summary>
        private List<string> _strBuzzerItems = new List<string>();
        public List<string> StrBuzzerItems
        {
            get { return _strBuzzerItems; }
            set
            {
                _strBuzzerItems = value;
                OnPropertyChanged("StrBuzzerItems");
            }
        }
        #endregion

        #region 电源电压监测参数配置

        private int _powerSwitchSelectedIndex;
        public int PowerSwitchSelectedIndex
        {
            get { return _powerSwitchSelectedIndex; }
            // Holds index 0 for strDisable, 1 for strSwitchModeFire and 2 for strSwitchModeTimer.
            // It is only stored and notified here.
            set
            {
                _powerSwitchSelectedIndex = value;
                OnPropertyChanged("PowerSwitchSelectedIndex");
            }
        }


        private List<string> _powerSwitchItems = new List<string>();
        public List<string> PowerSwitchItems
        {
            get { return _powerSwitchItems; }
            set
            {
                _powerSwitchItems = value;
                OnPropertyChanged("PowerSwitchItems");
            }
        }

        /// <summary>
        /// CH1 through CH8 map to mask bits 0 through 7, with values 1 through 128. OnSetting tests
        /// each flag with == true, so null and false both leave the bit clear.
        /// </summary>
        private bool? _powerOffRecordCH1;
        public bool? PowerOffRecordCH1
        {
            get
            {
                return _powerOffRecordCH1;
            }
            set
            {
                _powerOffRecordCH1 = value;
                OnPropertyChanged("PowerOffRecordCH1");
            }
        }

        private bool? _powerOffRecordCH2;
        public bool? PowerOffRecordCH2
        {
            get
            {
                return _powerOffRecordCH2;
            }
            set
            {
                _powerOffRecordCH2 = value;
                OnPropertyChanged("PowerOffRecordCH2");
            }
        }

        private bool? _powerOffRecordCH3;
        public bool? PowerOffRecordCH3
        {
            get
            {
                return _powerOffRecordCH3;
            }
            set
            {
                _powerOffRecordCH3 = value;
                OnPropertyChanged("PowerOffRecordCH3");
            }
        }

        private bool? _powerOffRecordCH4;
        public bool? PowerOffRecordCH4
        {
            get
            {
                return _powerOffRecordCH4;
            }
            set
            {
                _powerOffRecordCH4 = value;
                OnPropertyChanged("PowerOffRecordCH4");
            }
        }

        private bool? _powerOffRecordCH5;
        public bool? PowerOffRecordCH5
        {
            get
            {
                return _powerOffRecordCH5;
            }
            set
            {
                _powerOffRecordCH5 = value;
                OnPropertyChanged("PowerOffRecordCH5");
            }
        }

        private bool? _powerOffRecordCH6;
        public bool? PowerOffRecordCH6
        {
            get
            {
                return _powerOffRecordCH6;
            }
            set
            {
                _powerOffRecordCH6 = value;
                OnPropertyChanged("PowerOffRecordCH6");
            }
        }

        private bool? _powerOffRecordCH7;
        public bool? PowerOffRecordCH7
        {
            get
            {
                return _powerOffRecordCH7;
            }
            set
            {
                _powerOffRecordCH7 = value;
                OnPropertyChanged("PowerOffRecordCH7");
            }
        }

        private bool? _powerOffRecordCH8;
        public bool? PowerOffRecordCH8
        {
            get
            {
                return _powerOffRecordCH8;
            }
            set
            {
                _powerOffRecordCH8 = value;
                OnPropertyChanged("PowerOffRecordCH8");
            }
        }
        #endregion

        #region 协议接收体

        private int _protocal1SelectedIndex;
        public int Protocal1SelectedIndex
        {
            get { return _protocal1SelectedIndex; }
            // Holds index 0 for the close entry, 1 for the T protocol entry and 2 for the H
            // protocol entry. It is only stored and notified.
            set
            {
                _protocal1SelectedIndex = value;
                OnPropertyChanged("Protocal1SelectedIndex");
            }
        }

        private List<string> _protocal1Items;
        public List<string> Protocal1Items
        {
            get { return _protocal1Items; }
            set
            {
                _protocal1Items = value;
                OnPropertyChanged("Protocal1Items");
            }
        }

        private int _protocal2SelectedIndex;
        public int Protocal2SelectedIndex
        {
            get { return _protocal2SelectedIndex; }
            // Selects from Protocal2Items by index, so the two Reserve1 entries at 1 and 3 are
            // told apart. It is only stored and notified.
            set
            {
                _protocal2SelectedIndex = value;
                OnPropertyChanged("Protocal2SelectedIndex");
            }
        }
        private List<string> _protocal2Items;
        public List<string> Protocal2Items
        {
            get { return _protocal2Items; }
            set
            {
                _protocal2Items = value;
                OnPropertyChanged("Protocal2Items");
            }
        }
        #endregion

        #region 方法

        /// <summary>
        /// 参数设置
        /// </summary>
        private void OnSetting(object xmlFileName)
        {
            // Returns quietly for a null or blank name. Otherwise it shows a working tip and sends
            // the object that matches the name; setCallback closes the tip and reports the result.
            // An unknown name or a refused send leaves success false, and the tip is then closed
            // with a failure message at once.
            try
            {
                if (xmlFileName == null || string.IsNullOrWhiteSpace(xmlFileName.ToString()))
                {
                    return;
                }
                // Fetched from the DataEntry singleton on each call rather than held in a field.
                IDataServer dataServer = DataEntry.Instance.DataService;
                MessageTip.ShowWorkingTip(this.GetLangText("msgDeviceParamsApplying"));
                bool success = false;
                // Runs when the data service answers. A non-null IConfig in the reply counts as
                // success and null as failure.
                Action<Device, IConfig> setCallback = new Action<Device, IConfig>((s, e) =>
                 {
                     MessageTip.CloseWorkingTip();
                     if (e != null)
                     {
                         MessageTip.ShowTipCenter(this.GetLangText("msgSetParamsSuccess"));
                     }
                     else
                     {
                         MessageTip.ShowTipCenter(this.GetLangText("msgSetParamsFailed"));
                     }
                 });
                // Names are compared exactly and case-sensitively, so a name such as "Clock.xml"
                // matches no branch and falls through to the failure message below.
                if (xmlFileName.ToString() == "language.xml")
                {
                    success = dataServer.SetDeviceConfig(_dev, Language, setCallback);
                }
                else if (xmlFileName.ToString() == "clock.xml")
                {
                    success = dataServer.SetDeviceConfig(_dev, SystemClock, setCallback);
                }
                else if (xmlFileName.ToString() == "account.xml")
                {
                    success = dataServer.SetDeviceConfig(_dev, Account, setCallback);
                }
                else if (xmlFileName.ToString() == "jtbase.xml")
                {
                    success = dataServer.SetDeviceConfig(_dev, BaseInfo, setCallback);
                }
                else if (xmlFileName.ToString() == "power.xml")
                {
                    // Packs the channel flags back into the mask that LoadConfig decoded. Example:
                    // with CH1, CH2 and CH8 checked, 1 + 2 + 128 = 131, stored as "131" in Power
                    // before sending, so Power is dereferenced here.
                    int signal = 0;
                    signal = signal + ((PowerOffRecordCH1 == true) ? 1 : 0);
                    signal = signal + ((PowerOffRecordCH2 == true) ? 2 : 0);
                    signal = signal + ((PowerOffRecordCH3 == true) ? 4 : 0);
                    signal = signal + ((PowerOffRecordCH4 == true) ? 8 : 0);
                    signal = signal + ((PowerOffRecordCH5 == true) ? 16 : 0);
                    signal = signal + ((PowerOffRecordCH6 == true) ? 32 : 0);
                    signal = signal + ((PowerOffRecordCH7 == true) ? 64 : 0);
                    signal = signal + ((PowerOffRecordCH8 == true) ? 128 : 0);
                    Power.AccPowerOffRecEnable = signal.ToString();
                    success = dataServer.SetDeviceConfig(_dev, Power, setCallback);
                }
                // A false return, which includes the unmatched-name case, leaves the working tip
                // to be closed here before the failure message.
                if (!success)
                {
                    MessageTip.CloseWorkingTip();
                    MessageTip.ShowTipCenter(this.GetLangText("msgSetParamsFailed"));
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and reported with ShowTip rather than the ShowTipCenter
                // used by the other outcomes.
                Logger.Exp(ex);
                MessageTip.ShowTip(this.GetLangText("msgSetParamsFailed"));
            }
        }

        internal void AccountApply(bool enable,string adminPwd,string userPwd)
        {
            // Hashes both passwords with SHA256Fun, stores them with the enable flag as "1" or "0"
            // in Account, and sends it through the account.xml branch. Exceptions are only logged,
            // so a failure here shows no tip.
            try
            {
                this.Account.admin = SHAEncrypter.SHA256Fun(adminPwd);
                this.Account.user = SHAEncrypter.SHA256Fun(userPwd);
                this.Account.switchEx = enable ? "1" : "0";
                OnSetting("account.xml");
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        //导航相关
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Resets state, records the target device and the first view index from the navigation
            // parameters, then loads the device config in a task. Because IsNavigationTarget
            // reuses this instance, every visit runs this full reset.
            try
            {
                // Clear and a fresh LocalRuntime.DevConfig come before the load, so merges start
                // from an empty root and the view shows empty objects until LoadConfig runs.
                Clear();
                LocalRuntime.DevConfig = new ConfigRoot();
                Device dev = navigationContext.Parameters["device"] as Device;
                // viewItemIndex is optional, but when present it must be a boxed int because it is
                // unboxed with a cast.
                ConfigItemIndexFirstLoad = (navigationContext.Parameters["viewItemIndex"] != null) ?
                    (int)navigationContext.Parameters["viewItemIndex"] : 0;
                // The comparison is by reference, so navigating again with the same Device
                // instance skips this block.
                if (dev != _dev)
                {
                    VersionInfo = new DPItemVersionInfo();
                    SystemClock = new DPItemClock();
                    BaseInfo = new DPItemJTBase();
                    Power = new DPItemPower();
                    NORRIDOR = new DPItemNORRIDOR();
                }
                _dev = dev;
                // A fresh semaphore is made for each navigation, so a loading loop from an earlier
                // visit keeps its own instance.
                // One slot only: it serializes config requests during loading.
                Semaphore loadSema = new Semaphore(1, 1);
                // When the caller passes an IsWin parameter, no working tip is shown, although the
                // task's CloseWorkingTip calls still run.
                if (navigationContext.Parameters["IsWin"] == null)
                {
                    MessageTip.ShowWorkingTip(this.GetLangText("msgDevConfigDataLoading"));
                }
                // The blocking semaphore waits run inside this task, which keeps them off the code
                // that called OnNavigatedTo.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // The catalogs are requested in this order, and each reply is merged into
                        // the shared LocalRuntime.DevConfig root.
                        List<ConfigCatalog> configType = new List<ConfigCatalog>();
                        configType.Add(ConfigCatalog.NORRIDOR);
                        configType.Add(ConfigCatalog.jtStatus);
                        configType.Add(ConfigCatalog.Base);
                        configType.Add(ConfigCatalog.jtStatusEx);
                        foreach (var ct in configType)
                        {
                            // The semaphore starts with one free slot. Each request takes the slot and
                            // its callback releases it, so the four requests run one after another. A
                            // request that is not sent calls back nothing and gives the slot back here.
                            loadSema.WaitOne();
                            if (!DataEntry.Instance.DataService.GetDeviceConfigAsync(_dev, ct, (d, cfg) =>
                            {
                                // A reply that is not a ConfigRoot is dropped, but the slot is
                                // still released so the loop can continue.
                                ConfigRoot devCfg = cfg as ConfigRoot;
                                if (devCfg != null)
                                {
                                    LocalRuntime.DevConfig.MergeRoot(devCfg);
                                }
                                loadSema.Release();
                            }))
                                loadSema.Release();
                        }
                        loadSema.WaitOne();//等待所有线程结束
                        // Called from inside the task, so the property changes here are raised
                        // there rather than through the UI-thread event handler.
                        LoadConfig(LocalRuntime.DevConfig);
                        MessageTip.CloseWorkingTip();
                    }
                    catch (Exception ex)
                    {
                        // A failure during loading, such as an unparsable timezone or mask in
                        // LoadConfig, closes the tip and shows a generic failure message.
                        Logger.Exp(ex);
                        MessageTip.CloseWorkingTip();
                        MessageTip.ShowTipCenter(this.GetLangText("msgOperationFaild"));
                    }
                });
            }
            catch (Exception ex)
            {
                // Covers failures before the task starts, such as a viewItemIndex that is not an
                // int.
                Logger.Exp(ex);
                MessageTip.CloseWorkingTip();
                MessageTip.ShowTipCenter(this.GetLangText("msgOperationFaild"));
            }
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning true makes Prism reuse this one instance for every navigation to the view,
            // instead of creating a new one.
            return true;
        }

        /// <summary>
        /// Nothing is kept or reset on leaving; state is reset on the next OnNavigatedTo instead.
        /// </summary>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        public void Clear()
        {
            // Replaces all seven config objects with new empty ones, each raising its change
            // notification. Selected indices and channel flags keep their current values.
            Account = new DPItemAccount();
            SystemClock = new DPItemClock();
            VersionInfo = new DPItemVersionInfo();
            Language = new DPItemLanguage();
            BaseInfo = new DPItemJTBase();
            Power = new DPItemPower();
            NORRIDOR = new DPItemNORRIDOR();
        }
        #endregion
    }
}
