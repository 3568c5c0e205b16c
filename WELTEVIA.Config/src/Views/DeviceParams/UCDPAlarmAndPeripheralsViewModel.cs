/*
 * A Prism view model for a device parameter page that covers digital IO alarms, speed, motion
 * detection, voltage, the RS serial base, PTZ, G-sensor and a list of driver licenses. When
 * navigated to, it clears its sections and then reads eight config catalogs on a background task,
 * one at a time, merging each reply into LocalRuntime.DevConfig. It then loads that merged root
 * into bindable properties. It also reloads whenever a DeviceConfigResultEvent carries a
 * ConfigRoot. The Setting command sends one section back to the device, chosen by an XML file
 * name, while a working tip stays up until the result callback or a failure closes it. Driver
 * licenses are edited locally in SelveroDLT and DriverLicenseItems, and reach the device only when
 * Setting runs for that section.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using WELTEVIA.Config.Events;
using WELTEVIA.Config.Views.DeviceParams;
using WELTEVIA.Controls.Base;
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
    /// 报警和外设接口设备类逻辑处理
    /// </summary>
    [Export]
    class UCDPAlarmAndPeripheralsViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Subscribes to config results and builds every option list with localized text. Entries
        /// in each list are addressed by position (the trailing comments mark the index ranges), so
        /// inserting or removing an item shifts every later index.
        /// </summary>
        public UCDPAlarmAndPeripheralsViewModel()
        {
             // The field already starts as false; assigning it through the property also raises
             // PropertyChanged once for bindings.
             DLTEnable = false;

            //添加事件监视，当获取到指定设备配置参数结果，则执行事件
            WELTEVIA.Infrastructure.Runtime.EventAggregator.GetEvent<DeviceConfigResultEvent>().Subscribe(e =>
            {
                // Prism runs this handler on the UI thread because of ThreadOption.UIThread. Any
                // exception from LoadConfig is swallowed without logging, which leaves the
                // properties as they were.
                try
                {
                    //根据类型，执行不同的加载操作
                    ConfigRoot cfg = e.Config as ConfigRoot;
                    // Results whose Config is not a ConfigRoot, such as an ErrorConfig, are
                    // ignored here.
                    if (cfg != null)
                    {
                        LoadConfig(cfg);
                    }
                }
                catch (Exception)
                {
                }
                
            },ThreadOption.UIThread);

           
            // Reserve1 fills unused positions so that later entries keep their index. The list
            // holds 33 items, so IBT2 sits at index 32, while strTalk (11) and Talk (18) are
            // separate entries.
            IOAlarmItems = new List<string>() { this.GetLangText("OFF"), this.GetLangText("Panic"), this.GetLangText("F-door"), this.GetLangText("M-door"), this.GetLangText("B-Door"), //0-4
                                                    this.GetLangText("Blues"), this.GetLangText("Siren"), this.GetLangText("Reserve1"), this.GetLangText("Reserve1"), this.GetLangText("R-Turn"), this.GetLangText("L-Turn"),//5-10
                                                    this.GetLangText("Brake"), this.GetLangText("Back"), this.GetLangText("strTalk"), this.GetLangText("Reserve1"), this.GetLangText("Reserve1"), this.GetLangText("Reserve1"), this.GetLangText("Reserve1"), 
                                                    this.GetLangText("Talk"), this.GetLangText("Rise"), this.GetLangText("Air-tight"), this.GetLangText("Load"), this.GetLangText("Reserve1"), this.GetLangText("Reserve1"),
                                                    this.GetLangText("Reserve1"), this.GetLangText("Reserve1"), this.GetLangText("Reserve1"), this.GetLangText("Reserve1"), this.GetLangText("Reserve1"), this.GetLangText("Reserve1"),
                                                    this.GetLangText("Reserve1"), this.GetLangText("Reserve1"), this.GetLangText("IBT2")};

            // This list has seven link actions, from close at index 0 to GUI notice at index 6.
            AlarmLinkItems = new List<string>() { this.GetLangText("strClose"), this.GetLangText("strOutput1"), this.GetLangText("strOutput2"), this.GetLangText("strBuzzer"),
                                                    this.GetLangText("strTalkbackRequest"), this.GetLangText("strCenterService"), this.GetLangText("strGUINotice") };

            // Same as AlarmLinkItems, but strSnapAndUpload is inserted at index 4. Talkback
            // request, center service and GUI notice therefore sit one index later here (5 to 7)
            // than in AlarmLinkItems (4 to 6).
            AlarmLinkItemsIO = new List<string>() { this.GetLangText("strClose"), this.GetLangText("strOutput1"), this.GetLangText("strOutput2"), this.GetLangText("strBuzzer"),
                                                    this.GetLangText("strSnapAndUpload"), this.GetLangText("strTalkbackRequest"), this.GetLangText("strCenterService"), this.GetLangText("strGUINotice") };

            // Mixes three localized parity names at indexes 0 to 2 with the literal strings "1"
            // and "0" at indexes 3 and 4.
            CheckBitItems = new List<string>() { this.GetLangText("strCOMCheckEven"), this.GetLangText("strCOMCheckODD"), this.GetLangText("strNone"), "1", "0" };

            // Holds 42 entries, from OFF at index 0 to HW-VAR04 at index 41. The entries given as
            // plain literals are not passed through GetLangText, so they appear unchanged in every
            // language.
            PeripheralItems = new List<string>() {this.GetLangText("OFF"), this.GetLangText("NORRIDOR-UT"), this.GetLangText("PTZ"), this.GetLangText("GPS-EX"), this.GetLangText("USR-DEF1"),//0-4
                        this.GetLangText("USR-DEF2"), this.GetLangText("OBD"), this.GetLangText("Oil-TUB"), this.GetLangText("Oil-DS"), this.GetLangText("Student Card"),//5-9
                        this.GetLangText("PCS"), this.GetLangText("RDT"), this.GetLangText("TTS"), this.GetLangText("Oil-CR"), this.GetLangText("Oil-DAV"),//10-14
                        this.GetLangText("USR-UT1"), this.GetLangText("Oil-LLS"), this.GetLangText("808-UT"), this.GetLangText("Temp-THII"), this.GetLangText("USR-DEF3"),//15-19
                        this.GetLangText("Selvero-ADAS"), this.GetLangText("Oil-TL800"), this.GetLangText("USR-UT2"), this.GetLangText("Driver Card"), this.GetLangText("RECADAS"),//20-24
                        this.GetLangText("ZAXADAS"), this.GetLangText("TSADAS"), this.GetLangText("TSDSM"), this.GetLangText("JZ-VPS"),this.GetLangText("BAY-VPS"),//25-29
                        this.GetLangText("KL IC Card"), this.GetLangText("USR-UT3"), this.GetLangText("Fing-ZWY"), this.GetLangText("LOAD_YX"), this.GetLangText("TopLight"), //30-34
                        "Selvero-LED",this.GetLangText("strLISE"), this.GetLangText("strVEHAA"),"OPW-3205E","BD-FT208","DTU-1",
                        "HW-VAR04"};

            // Index 0 means no channel, so CHn sits at index n.
            PreviewCHs = new List<string>() { this.GetLangText("strNone"), "CH1", "CH2", "CH3", "CH4"};

            // Two states: close at index 0 and open at index 1.
            OpenCloseItems = new List<string>() { this.GetLangText("strClose1"), this.GetLangText("strOpen") };

            // Extends OpenCloseItems with strDetect at index 2, so indexes 0 and 1 match that
            // list.
            OpenCloseDetectItems = new List<string>() { this.GetLangText("strClose1"), this.GetLangText("strOpen"), this.GetLangText("strDetect") };

            // The text of each entry equals its index, from 0 to 7.
            SensitivityItems = new List<string>() { "0", "1", "2", "3", "4", "5", "6", "7" };

            // These labels are set again after each configuration load finishes.
            InputStr = this.GetLangText("strInput");
            OutputStr = this.GetLangText("strOutput");

            // Baud rates are kept as strings in ascending order: 600 is at index 0 and 115200 is
            // at index 9.
            PaudItems = new List<string>() { "600", "1200", "1800", "2400", "4800", "9600", "19200", "38400", "57600", "115200" };

            DataBitItems = new List<string>() { "5", "6", "7", "8" };

            StopBitItems = new List<string>() { "1", "2"};

            // A localized prefix is joined with the numbers 1 to 3, so index 0 holds serial port
            // 1.
            SerialPortItems = new List<string>() { this.GetLangText("strSerialPort")+"1", this.GetLangText("strSerialPort") + "2", this.GetLangText("strSerialPort") + "3" };

            // Setting and Delete take a command parameter from the view: an XML file name for
            // Setting, and the DriverLicenseItem to remove for Delete. The other commands take no
            // argument.
            SettingCommand = new DelegateCommand<Object>(OnSetting);
            AddDriverLicenseEnableCommand = new DelegateCommand(OnAddDriverLicenseEnable);
            SaveDriverLicenseCommand = new DelegateCommand(OnSaveDriverLicense);
            CloseAddDriverLicenseCommand = new DelegateCommand(OnCloseAddDriverLicense);
            DeleteDriverLicenseCommand = new DelegateCommand<Object>(OnDeleteDriverLicense);
            LinkageSettingCommand = new DelegateCommand<Object>(LinkageSetting);
        }

        /// <summary>
        /// 载入配置
        /// </summary>
        /// <param name="cfg">配置对象</param>
        public void LoadConfig(ConfigRoot cfg)
        {
            //只处理指定的参数
            IOSet = cfg.IOSet == null ? IOSet : cfg.IOSet;
            // Each section is replaced only when cfg carries it and otherwise keeps its current
            // value. A partial ConfigRoot from the event therefore updates just the sections it
            // contains, and IOSet above follows the same rule.
            Speed = cfg.Speed == null ? Speed : cfg.Speed;
            MotionDetect = cfg.MotionDetect == null ? MotionDetect : cfg.MotionDetect;
            VolTage = cfg.Voltage == null ? VolTage : cfg.Voltage;
            RSBase = cfg.RSBase == null ? RSBase : cfg.RSBase;
            PTZ = cfg.PTZ == null ? PTZ : cfg.PTZ;
            GSensor = cfg.GSensor == null ? GSensor : cfg.GSensor;
            // The DLT section is read from cfg.TaiDLT, although the property is named SelveroDLT.
            SelveroDLT = cfg.TaiDLT == null ? SelveroDLT : cfg.TaiDLT;

            // The license list and the enable flag are rebuilt only when this config brings a
            // TaiDLT section. Otherwise both keep whatever they showed before.
            if (cfg.TaiDLT != null)
            {
                // Replacing the collection raises PropertyChanged, so bound lists switch to the
                // new instance and the earlier items are dropped.
                DriverLicenseItems = new ObservableCollection<DriverLicenseItem>();
                // An enable value of 1 maps to true, and any other value maps to false.
                DLTEnable = (SelveroDLT.enable == 1) ? true : false;
                // Creates an empty dictionary when the device sent none, so the loop below has
                // something to enumerate and later adds have a place to go.
                if (SelveroDLT.validLicense == null)
                {
                    SelveroDLT.validLicense = new Dictionary<string, string>();
                }
                // Only the dictionary values become items; the keys are not kept. Two keys holding
                // the same license text therefore show up as two identical rows.
                foreach ( var dl  in SelveroDLT?.validLicense )
                {
                    // Deletion later finds the license by this Value, because no key is stored in
                    // the item.
                    DriverLicenseItems.Add(new DriverLicenseItem() {  Value=dl.Value});
                }
            }

        }

        /// <summary>
        /// 事件联动设置弹出
        /// </summary>
        public ICommand LinkageSettingCommand { get; private set; }

        /// <summary>
        /// 事件联动设置
        /// </summary>
        /// <param name="dmsinfo"></param>
        void LinkageSetting(object dmsinfo)
        {
            var nd = new NavigationParameters();
            nd.Add("DMSInfo", dmsinfo);
           // The dialog is queued through AppDispatcher.BeginInvoke, so LinkageSetting returns
           // before the window opens or closes.
           VSBase.AppDispatcher.BeginInvoke(() =>
            {
                // The same object received as the command argument is handed to
                // UCDPAlarmActionSeting, which displays it in a fixed 500 by 260 window that stays
                // on top of other windows.
                var win = new WindowEx()
                {
                    Content = new UCDPAlarmActionSeting(dmsinfo),
                    Height = 260,
                    Width = 500,
                    SizeToContent = SizeToContent.Manual,
                    Topmost = true,
                    Title = "".GetLangText("strEventActionSeting")
                };

                // Modal: it blocks inside the dispatcher callback until the user closes the
                // window.
                win.ShowDialog();
            });


        }

        //清空数据，用于切换设备时使用
        public void Clear()
        {
            // Nulls the eight sections before a new device loads. Without this, LoadConfig's
            // keep-current rule would leave the previous device's sections showing when the new
            // device does not return them. DriverLicenseItems and DLTEnable are not reset here.
            IOSet = null;
            Speed = null;
            MotionDetect = null;
            VolTage = null;
            RSBase = null;
            PTZ = null;
            GSensor = null;
            SelveroDLT = null;
        }

        #region 型号属性

        /// <summary>
        /// 当前设备
        /// </summary>
        Device _dev;

        DPItemIOSet _ioSet;
        /// <summary>
        /// 数字量IO参数
        /// </summary>
        public DPItemIOSet IOSet
        {
            get { return _ioSet; }
            set
            {
                // Like every property setter in this class, it raises PropertyChanged on every
                // assignment, even when the value is unchanged.
                _ioSet = value;
                OnPropertyChanged("IOSet");
            }
        }

        DPItemSpeed _speed;
        /// <summary>
        /// 速度参数
        /// </summary>
        public DPItemSpeed Speed
        {
            get { return _speed; }
            set
            {
                _speed = value;
                OnPropertyChanged("Speed");
            }
        }

        DPItemGSensor _gsensor;
        /// <summary>
        /// 碰撞参数
        /// </summary>
        public DPItemGSensor GSensor
        {
            get { return _gsensor; }
            set
            {
                _gsensor = value;
                OnPropertyChanged("GSensor");
            }
        }

        DPItemMotionDetect _motionDetect;
        /// <summary>
        /// 原地移动参数
        /// </summary>
        public DPItemMotionDetect MotionDetect
        {
            get { return _motionDetect; }
            set
            {
                _motionDetect = value;
                OnPropertyChanged("MotionDetect");
            }
        }

        DPItemVolTage _voltage;
        /// <summary>
        /// 电压参数
        /// </summary>
        public DPItemVolTage VolTage
        {
            get { return _voltage; }
            set
            {
                _voltage = value;
                OnPropertyChanged("VolTage");
            }
        }

        DPItemRSBase _RSBase;

        /// <summary>
        /// 485排风参数
        /// </summary>
        public DPItemRSBase RSBase
        {
            get { return _RSBase; }
            set
            {
                _RSBase = value;
                OnPropertyChanged("RSBase");
            }
        }

        DPItemPTZ _ptz;

        /// <summary>
        /// 预置位参数
        /// </summary>
        public DPItemPTZ PTZ
        {
            get { return _ptz; }
            set
            {
                _ptz = value;
                OnPropertyChanged("PTZ");
            }
        }

        DPItemSelveroTaiDLT _selveroDLT;

        /// <summary>
        /// 驾照检测参数
        /// </summary>
        public DPItemSelveroTaiDLT SelveroDLT
        {
            get { return _selveroDLT; }
            set
            {
                // This section is shared state: the driver-license commands edit it in place, and
                // OnSetting sends it to the device.
                _selveroDLT = value;
                OnPropertyChanged("SelveroDLT");
            }
        }

        /// <summary>
        /// IO报警输入选项
        /// </summary>
        List<string> _ioAlarmItems;

        

        /// <summary>
        /// 参数设定
        /// </summary>
        public ICommand SettingCommand { get; private set; }

        /// <summary>
        /// Add shows the input panel, Save stores the typed license, and Close hides the panel
        /// without saving.
        /// </summary>
        public ICommand AddDriverLicenseEnableCommand { get; private set; }
        public ICommand SaveDriverLicenseCommand { get; private set; }
        public ICommand CloseAddDriverLicenseCommand { get; private set; }

        /// <summary>
        /// Removes one license from both SelveroDLT and the displayed list.
        /// </summary>
        public ICommand DeleteDriverLicenseCommand { get; private set; }

        /// <summary>
        /// 报警输入列表项
        /// </summary>
        public List<string> IOAlarmItems
        {
            get { return _ioAlarmItems; }
            set
            {
                _ioAlarmItems = value;
                OnPropertyChanged("IOAlarmItems");
            }
        }

        /// <summary>
        /// 报警联动列表项
        /// </summary>
        List<string> _alarmLinkItems;
        public List<string> AlarmLinkItems
        {
            get { return _alarmLinkItems; }
            set
            {
                _alarmLinkItems = value;
                OnPropertyChanged("AlarmLinkItems");
            }
        }

        /// <summary>
        /// IO单路输出报警
        /// </summary>
        List<string> _alarmLinkItemsIO;
        public List<string> AlarmLinkItemsIO
        {
            get { return _alarmLinkItemsIO; }
            set
            {
                _alarmLinkItemsIO = value;
                OnPropertyChanged("AlarmLinkItemsIO");
            }
        }



        /// <summary>
        /// 报警预览通道
        /// </summary>
        List<string> _previewCHS;

        public List<string> PreviewCHs
        {
            get { return _previewCHS; }
            set
            {
                _previewCHS = value;
                OnPropertyChanged("PreviewCHs");
            }
        }

        /// <summary>
        /// 开闭合检测
        /// </summary>
        List<string> _openCloseItems;

        public List<string> OpenCloseItems
        {
            get { return _openCloseItems; }
            set
            {
                _openCloseItems = value;
                OnPropertyChanged("OpenCloseItems");
            }
        }

        /// <summary>
        /// 开闭合及电平检测
        /// </summary>
        List<string> _openCloseDetectItems;

        public List<string> OpenCloseDetectItems
        {
            get { return _openCloseDetectItems; }
            set
            {
                _openCloseDetectItems = value;
                OnPropertyChanged("OpenCloseDetectItems");
            }
        }

        /// <summary>
        /// 灵敏度
        /// </summary>
        List<string> _sensitivityItems;

        public List<string> SensitivityItems
        {
            get { return _sensitivityItems; }
            set
            {
                _sensitivityItems = value;
                OnPropertyChanged("SensitivityItems");
            }
        }


        /// <summary>
        /// 外设
        /// </summary>
        List<string> _Peripherals;

        public List<string> PeripheralItems
        {
            get { return _Peripherals; }
            set
            {
                _Peripherals = value;
                OnPropertyChanged("PeripheralItems");
            }
        }



        /// <summary>
        /// 波特率
        /// </summary>
        List<string> _paudItems;

        public List<string> PaudItems
        {
            get { return _paudItems; }
            set
            {
                _paudItems = value;
                OnPropertyChanged("PaudItems");
            }
        }

        /// <summary>
        /// 数据为
        /// </summary>
        List<string> _dataBitItems;

        public List<string> DataBitItems
        {
            get { return _dataBitItems; }
            set
            {
                _dataBitItems = value;
                OnPropertyChanged("DataBitItems");
            }
        }

        /// <summary>
        /// 停止位
        /// </summary>
        List<string> _stopBitItems;

        public List<string> StopBitItems
        {
            get { return _stopBitItems; }
            set
            {
                _stopBitItems = value;
                OnPropertyChanged("StopBitItems");
            }
        }

        /// <summary>
        /// 校验位
        /// </summary>
        List<string> _checkBitItems;

        public List<string> CheckBitItems
        {
            get { return _checkBitItems; }
            set
            {
                _checkBitItems = value;
                OnPropertyChanged("CheckBitItems");
            }
        }


        /// <summary>
        /// 驾照检测使能标识
        /// </summary>
        bool? _DLTEnable = false;

        /// <summary>
        /// Nullable bool. OnSetting treats both false and null as disabled and writes 0 for them.
        /// </summary>
        public bool? DLTEnable
        {
            get { return _DLTEnable; }
            set
            {
                _DLTEnable = value;
                OnPropertyChanged("DLTEnable");
            }
        }

        /// <summary>
        /// 串口列表
        /// </summary>
        List<string> _serialPortItems = new List<string>();

        public List<string> SerialPortItems
        {
            get { return _serialPortItems; }
            set
            {
                _serialPortItems = value;
                OnPropertyChanged("SerialPortItems");
            }
        }


        string _driverLicenseInput;

        /// <summary>
        /// 驾照
        /// </summary>
        public string DriverLicenseInput
        {
            get { return _driverLicenseInput; }
            set
            {
                _driverLicenseInput = value;
                OnPropertyChanged("DriverLicenseInput");
            }
        }

        /// <summary>
        /// The add-license panel starts hidden and is hidden again after a save, a close or a
        /// successful send.
        /// </summary>
        Visibility _addDriverLicenseUIVisible= Visibility.Collapsed;

        public Visibility AddDriverLicenseUIVisible
        {
            get { return _addDriverLicenseUIVisible; }
            set
            {
                _addDriverLicenseUIVisible = value;
                OnPropertyChanged("AddDriverLicenseUIVisible");
            }
        }


        /// <summary>
        /// 用于绑定已存在的驾照列表
        /// </summary>
        ObservableCollection<DriverLicenseItem> _DriverLicenseItems = new ObservableCollection<DriverLicenseItem>();

        /// <summary>
        /// Mirrors the values of SelveroDLT.validLicense for display. Save and Delete keep the two
        /// in step by hand.
        /// </summary>
        public ObservableCollection<DriverLicenseItem> DriverLicenseItems
        {
            get { return _DriverLicenseItems; }
            set
            {
                _DriverLicenseItems = value;
                OnPropertyChanged("DriverLicenseItems");
            }
        }

        string _inputStr;
        public string InputStr
        {
            get { return _inputStr; }
            set
            {
                _inputStr = value;
                OnPropertyChanged("InputStr");
            }
        }

        string _outputStr;
        public string OutputStr
        {
            get { return _outputStr; }
            set
            {
                _outputStr = value;
                OnPropertyChanged("OutputStr");
            }
        }
        #endregion
        #region 命令实现
        /// <summary>
        /// The argument is an XML file name that only picks which section to send. Matching ignores
        /// case, so "IOSet.xml" and "ioset.xml" both select IOSet.
        /// </summary>
        void OnSetting(object xmlFileName)
        {
            try
            {
                // A null or blank name returns before the working tip is shown, so no tip has to
                // be closed.
                if (xmlFileName == null || string.IsNullOrWhiteSpace(xmlFileName.ToString())) { return; }

                var ds = DataEntry.Instance.DataService;


                //开始等待，提现设定指令已经下发
                MessageTip.ShowWorkingTip(this.GetLangText("msgDeviceParamsApplying"));

                // Stays false when the name matches no case. That leads to the failure tip below.
                bool set = false;

                //参数设定模式
               Action<Device, IConfig> setResultProc = new Action<Device, IConfig>((s, e) =>
                {
                    // The result callback closes the working tip. A non-null config counts as
                    // success, and a null one counts as failure.
                    MessageTip.CloseWorkingTip();

                    //关闭等待窗口
                    if (e != null)
                    {
                        MessageTip.ShowTipCenter(this.GetLangText("msgSetParamsSuccess"));
                    }
                    else
                    {
                        MessageTip.ShowTipCenter(this.GetLangText("msgSetParamsFailed"));
                    }
                });

                // Each case sends the current in-memory section object, including any edits the
                // bindings have made to it.
                switch (xmlFileName.ToString().ToLower())
                {
                    case "ioset.xml":
                        set = ds.SetDeviceConfig(_dev, IOSet, setResultProc);
                        break;
                    case "speed.xml":
                        set = ds.SetDeviceConfig(_dev, Speed, setResultProc);
                        break;
                    case "motiondetect.xml":
                        set = ds.SetDeviceConfig(_dev, MotionDetect, setResultProc);
                        break;
                    // Only the exact name volage.xml (in any letter case) selects the voltage
                    // section.
                    case "volage.xml":
                        set = ds.SetDeviceConfig(_dev, VolTage, setResultProc);
                        break;
                    case "rsbase.xml":
                        set = ds.SetDeviceConfig(_dev, RSBase, setResultProc);
                        break;
                    case "ptz.xml":
                        set = ds.SetDeviceConfig(_dev, PTZ, setResultProc);
                        break;
                    case "gsensor.xml":
                        set = ds.SetDeviceConfig(_dev, GSensor, setResultProc);
                        break;
                    // This name selects the driver-license section held in SelveroDLT.
                    case "howentaidlt.xml":
                        // The device returned no TaiDLT section, so the tip is closed and the
                        // method returns before the generic failure message.
                        if (SelveroDLT == null)
                        {
                            MessageTip.CloseWorkingTip();
                            MessageTip.ShowTipCenter(this.GetLangText("strNotSupport"));
                            return;
                        }

                        // Copies the check box state into the section just before sending: true
                        // becomes 1, and false or null becomes 0.
                        SelveroDLT.enable = (DLTEnable != true) ? 0 : 1;

                        // Hides any open add-license panel; a license that was typed but not saved
                        // is not included in the send.
                        AddDriverLicenseUIVisible = Visibility.Collapsed;

                        //添加到拼装到配置对象
                        set = ds.SetDeviceConfig(_dev, SelveroDLT, setResultProc);
                        break;
                    
                }

                //可能为MDVR不支持，取消等待窗口，提示设定失败
                if (!set)
                {
                    // When SetDeviceConfig returns false, or the name matched no case, the tip is
                    // closed here and the failure message is shown.
                    MessageTip.CloseWorkingTip();
                    MessageTip.ShowTipCenter(this.GetLangText("msgSetParamsFailed"));
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and reported as a failed setting.
                Logger.Exp(ex);
                MessageTip.ShowTipCenter(this.GetLangText("msgSetParamsFailed"));
            }
        }

        /// <summary>
        /// Opens the input panel with an empty text box.
        /// </summary>
        void OnAddDriverLicenseEnable()
        {
            try
            {
                AddDriverLicenseUIVisible = Visibility.Visible;
                DriverLicenseInput = "";
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Stores the typed license only in memory. It reaches the device when Setting runs with
        /// howentaidlt.xml.
        /// </summary>
        void OnSaveDriverLicense()
        {
            try
            {
                //验证
                if (String.IsNullOrWhiteSpace(DriverLicenseInput))
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgParamInvalid"));
                    return;
                }

                // Without a loaded TaiDLT section there is nowhere to store the license, so the
                // user is told the feature is not supported.
                if (SelveroDLT == null)
                {
                    MessageTip.ShowTipCenter(this.GetLangText("strNotSupport"));
                    return;
                }


                // Each save uses a new GUID as the key. Saving the same text twice therefore adds
                // two entries, and the list below shows both.
                SelveroDLT.Add(Guid.NewGuid().ToString(), DriverLicenseInput);

                AddDriverLicenseUIVisible = Visibility.Collapsed;

                // Keeps the displayed list in step with the section, then clears the input for the
                // next entry.
                DriverLicenseItems.Add(new DriverLicenseItem() { Value = DriverLicenseInput });
                DriverLicenseInput = "";

            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Hides the panel and discards the typed text.
        /// </summary>
        void OnCloseAddDriverLicense()
        {
            try
            {
                AddDriverLicenseUIVisible = Visibility.Collapsed;
                DriverLicenseInput = "";
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Deletes by license text through SelveroDLT.Del, then removes that exact row. A null or
        /// wrong-type argument, or a missing section, throws and is only logged.
        /// </summary>
        void OnDeleteDriverLicense(object driverLicense)
        {
            try
            {
                var dl = driverLicense as DriverLicenseItem;
                SelveroDLT.Del(dl.Value);                
                DriverLicenseItems.Remove(dl);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        #endregion
        /// <summary>
        /// 记录最新访问的配置项索引
        /// </summary>
        internal int ConfigItemIndexFirstLoad { get; set; }
        #region INavigate接口
        /// <summary>
        /// Runs on each navigation to this view. It clears the old sections, records the device and
        /// the requested item index, and then loads all sections in the background while a working
        /// tip is shown.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            try
            {
                // Must run before the new load so that sections missing from the new device do not
                // keep the previous device's values.
                Clear();
            //记录当前访问设备参数，用于进入该设备访问的最后选择检测类型
            Device dev = navigationContext.Parameters["device"] as Device;
            // A missing viewItemIndex gives 0. Any value present must be a boxed int, or the cast
            // throws and the outer catch reports failure.
            ConfigItemIndexFirstLoad = navigationContext.Parameters["viewItemIndex"] == null ? 0 : (int)navigationContext.Parameters["viewItemIndex"];

            //提示正在载入
            MessageTip.ShowWorkingTip(this.GetLangText("msgDevConfigDataLoading"));
            //读取配置
            _dev = dev;
            // A single permit: each catalog read holds it until that read's callback releases it.
            Semaphore loadSema = new Semaphore(1, 1);
            // The loading runs on a pool thread, so OnNavigatedTo returns while the tip is still
            // shown.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    //读取指定设备配置参数
                    List<ConfigCatalog> cmds = new List<ConfigCatalog>();
                    
                    cmds.Add(ConfigCatalog.IOSet);
                    cmds.Add(ConfigCatalog.RsBase);
                    cmds.Add(ConfigCatalog.Speed);
                    cmds.Add(ConfigCatalog.TaiDLT);
                    cmds.Add(ConfigCatalog.Voltage);
                    cmds.Add(ConfigCatalog.MotionDetect);
                    cmds.Add(ConfigCatalog.GSensor);
                    cmds.Add(ConfigCatalog.PTZ);

                    foreach (var item in cmds)
                    {
                        // One permit per in-flight request: each read must release it in its callback
                        // before the next catalog is requested, so reads reach the device strictly one
                        // at a time and merge into the cache in order. A read that is not sent calls
                        // back nothing and gives the permit back here.
                        loadSema.WaitOne();
                        // When GetDeviceConfigAsync returns false, the release right after the
                        // callback gives the permit back, so the loop can move on to the next
                        // catalog.
                        if (!DataEntry.Instance.DataService.GetDeviceConfigAsync(_dev, item, new Action<Device, IConfig>((d, cfg) =>
                        {
                            // Both success and error replies come back through this callback. Only
                            // ConfigRoot replies are merged into the shared cache.
                            ConfigRoot cfgTmp = cfg as ConfigRoot; ;

                            if (cfgTmp != null)
                            {
                                //缓存
                                LocalRuntime.DevConfig.MergeRoot(cfgTmp);
                            }
                            // The permit is released before the timeout check, so a timed-out
                            // catalog still lets the next request go.
                            loadSema.Release();
                            //处理超时
                            ErrorConfig ec = cfg as ErrorConfig;
                            // Error code "6" is handled as a timeout: the tip closes and a timeout
                            // message is shown. The loop still continues and the final load still
                            // runs.
                            if(ec!=null && ec.ErrorCode == "6")
                            {
                                MessageTip.CloseWorkingTip();
                                MessageTip.ShowTipCenter(this.GetLangText("strWaitingTimeout"));
                            }
                        })))
                            loadSema.Release();
                    }

                    // Takes the permit once more, which waits for the last outstanding callback
                    // before the merged cache is read.
                    loadSema.WaitOne();
                    // Loads from the shared LocalRuntime.DevConfig cache on this worker thread,
                    // not on the UI thread as the event handler does. Any section the device did
                    // not return stays null after Clear.
                    LoadConfig(LocalRuntime.DevConfig);
                    
                    MessageTip.CloseWorkingTip();

                    // Refreshes the input and output labels after the load.
                    InputStr = this.GetLangText("strInput");
                    OutputStr = this.GetLangText("strOutput");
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
                // Catches only failures in the synchronous part, such as the viewItemIndex cast.
                // Errors inside the task are handled by the inner catch.
                Logger.Exp(ex);
                MessageTip.CloseWorkingTip();
                MessageTip.ShowTipCenter(this.GetLangText("msgOperationFaild"));
            }
        }

        /// <summary>
        /// Returning true lets Prism reuse this one instance for every navigation, so OnNavigatedTo
        /// must fully reset its state each time.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        /// <summary>
        /// Nothing is released or saved when leaving; unsent edits stay in memory until the next
        /// navigation clears them.
        /// </summary>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }
        #endregion
      
    }

    /// <summary>
    /// A bindable wrapper around one license string for the list. It holds no dictionary key, so it
    /// is matched to SelveroDLT entries by its Value.
    /// </summary>
    class DriverLicenseItem: BindableBase
    {
        string _value;
        public string Value
        {
            get { return _value; }
            set
            {
                _value = value;
                OnPropertyChanged("Value");
            }
        }
    }


}
