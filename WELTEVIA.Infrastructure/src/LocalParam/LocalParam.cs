/*
 * Keeps the client's local settings and its language list in static, lazily loaded state.
 * ClientDataPath, ConfigFile and CulturesConfigFile must be set before Config is first read,
 * because that read runs Load, which reads both XML files. After loading, the Config getter adds a
 * default admin player account if none exist and fills any empty video directories. Save writes
 * back only the settings; the language file is written only when it is first created. The
 * remaining classes are the settings sections, and each one is created by its initializer, so a
 * new LocalParams has no null sections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Prism.Mvvm;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Infrastructure.Services;
using VSBase;
using VSBase.Localization;
using VSBase.Log;
namespace WELTEVIA.Infrastructure.LocalParam
{
    public static class LocalParamManager
    {
        /// <summary>
        /// Null until Config is first read. After that the same instance is returned until the
        /// setter replaces it.
        /// </summary>
        private static LocalParams _config;
        private static CulturesConfig _culturesConfig;
        public static LocalParams Config
        {
            get
            {
                if (_config == null)
                {
                    Load();
                    // Runs only once, right after loading. An account list that is empty after
                    // load gets a single admin account, with its password also stored through
                    // DESEncrypter.
                    if (_config.Player.Accounts.Count == 0)
                    {
                        _config.Player.Accounts.Add(new PlayerAccountInfo()
                        {
                            UserName = "admin",
                            Index = 1,
                            Password = "admin",
                            IsAdmin = true,
                            PasswordEncrypted = DESEncrypter.DesEncrypt("admin")
                        });
                    }
                    // 设置中未填的目录：配置目录即本地配置所在目录（ClientDataPath），其余放在它所在的 “VSS Client” 目录下
                    ParamVideo video = _config.Video;
                    // Takes the parent folder of ClientDataPath. For example, a ClientDataPath of
                    // D:\A\Client\cfg gives D:\A\Client, and the downloads go to
                    // D:\A\Client\download. If ClientDataPath is null, this yields null, and any
                    // Path.Combine below that runs will throw.
                    string clientDir = Path.GetDirectoryName(ClientDataPath);
                    // Only empty values are replaced, so paths already saved in the file are kept.
                    if (string.IsNullOrEmpty(video.ConfigPath)) video.ConfigPath = ClientDataPath;
                    if (string.IsNullOrEmpty(video.DownloadPath)) video.DownloadPath = Path.Combine(clientDir, "download");
                    if (string.IsNullOrEmpty(video.SnapPath)) video.SnapPath = Path.Combine(clientDir, "snap");
                    if (string.IsNullOrEmpty(video.RecordExportPath)) video.RecordExportPath = Path.Combine(clientDir, "recordExport");
                    if (string.IsNullOrEmpty(video.VideoConvertedPath)) video.VideoConvertedPath = Path.Combine(clientDir, "videoConverted");
                }
                return _config;
            }
            // Assigning here skips Load and the defaults above, because the getter only runs them
            // while the field is null.
            set { _config = value; }
        }

        public static CulturesConfig CulturesConfig
        {
            get { return _culturesConfig; }
            set { _culturesConfig = value; }
        }

        public static string ClientDataPath { get; set; }
        private static string _configFile;
        public static string ConfigFile
        {
            get { return _configFile; }
            set { _configFile = value; }
        }

        public static string CulturesConfigFile
        {
            get; set;
        }
        /// <summary>
        /// Reads the settings first and the language list second. On any exception, the error is
        /// logged and the settings are left non-null. The language config may stay null if the
        /// failure happened before it was set.
        /// </summary>
        private static void Load()
        {
            try
            {
                // With no settings file, or a null path, File.Exists returns false and all
                // defaults are used.
                if (File.Exists(ConfigFile))
                {
                    _config = VSBase.Helper.DeserializeXml<LocalParams>(_configFile);
                }
                else
                {
                    _config = new LocalParams();
                }
                // Attached after deserialization, so the Culture values set while loading do not
                // reach it. It renames the Player login record's server to the localized text, but
                // the lines below remove that record, so it only acts on a Player record added
                // later.
                _config.Normal.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == "Culture")
                    {
                        LogInRecord record = _config.LoginParameters.LoginRecords.FirstOrDefault(c => c.LogInMode == LogInMode.Player);
                        if (record != null) record.Server.Name = Localization.GetLanguageText("strPlayer");
                    }
                };
                // Only the first Player-mode record is removed. Because Save writes the current
                // list, such a record does not carry over to the next start.
                LogInRecord plyrecord = _config.LoginParameters.LoginRecords.FirstOrDefault(c => c.LogInMode == LogInMode.Player);
                if (plyrecord != null) _config.LoginParameters.LoginRecords.Remove(plyrecord);

                if(File.Exists(CulturesConfigFile))
                {
                    _culturesConfig = VSBase.Helper.DeserializeXml<CulturesConfig>(CulturesConfigFile);
                }
                else
                {
                    
                    // Builds one entry per Cultures value and writes the file at once, so later
                    // starts read it instead of rebuilding it.
                    _culturesConfig = new CulturesConfig();
                    _culturesConfig.Init();
                    VSBase.Helper.SerializeToXml(_culturesConfig, CulturesConfigFile);
                }
            }
            catch (System.Exception ex)
            {
                Logger.Exp(ex);
                if (_config == null) _config = new LocalParams();
            }


        }
        public static void Save()
        {
            VSBase.Helper.SerializeToXml(_config, _configFile);
        }

    } 
    /// <summary>
    /// Root object that Save serializes. Each section is one property, and the XML layout follows
    /// these property names.
    /// </summary>
    [System.Serializable]
    public class LocalParams : BindableBase
    {


        /// <summary>
        /// 本地配置-普通设置
        /// </summary>
        public ParamNormal Normal { get; set; } = new ParamNormal();

        public LoginParams LoginParameters { get; set; } = new LoginParams();
        /// <summary>
        /// 视频参数
        /// </summary>
        public ParamVideo Video { get; set; } = new ParamVideo();

        /// <summary>
        /// GIS参数
        /// </summary>
        public ParamsGIS GIS { get; set; } = new ParamsGIS();

        /// <summary>
        /// 报警配置参数
        /// </summary>
        public AlarmConfig Alarm { get; set; } = new AlarmConfig();
        /// <summary>
        /// 多屏幕配置
        /// </summary>
        public MultiScreensConfig MultiScreens { get; set; } = new MultiScreensConfig();

        /// <summary>
        /// 调试配置
        /// </summary>
        public DebugConfig Debug { get; set; } = new DebugConfig();
        /// <summary>
        /// 播放器配置
        /// </summary>
        public PlayerParams Player { get; set; } = new PlayerParams();

    }

    /// <summary>
    /// The list of selectable languages, built by Init or read from its own XML file.
    /// </summary>
    public class CulturesConfig
    {
        private List<LanaguageInfo> _langs = new List<LanaguageInfo>();

        public List<LanaguageInfo> Langs
        {
            get { return _langs; }
            set { _langs = value; }
        }

        /// <summary>
        /// Clears the list first, so calling it twice does not create duplicates. An enum value
        /// without a description gets a text derived from its name: '_' becomes '-', '@' becomes a
        /// space, then the result is trimmed. For example, zh_CN becomes "zh-CN".
        /// </summary>
        public void Init()
        {
            _langs.Clear();
            foreach (Cultures c in Enum.GetValues(typeof(Cultures)))
            {
                var desc = VSBase.Helper.GetEnumDesc(c);
                LanaguageInfo language = new LanaguageInfo() { Culture = c };
                if (string.IsNullOrWhiteSpace(desc))
                {
                    language.Text = c.ToString().Replace('_', '-').Replace('@', ' ').Trim();
                }
                else
                {
                    language.Text = desc;
                }
                _langs.Add(language);
            }            
        }
    }

    /// <summary>
    /// 本地配置-普通设置
    /// </summary>
    [System.Serializable]
    public class ParamNormal : BindableBase
    {
        private bool _mutiScreenEnable;
        /// <summary>
        /// 当前语言环境
        /// </summary>
        public ParamNormal()
        {
            // Goes through the setter, so every new ParamNormal, including one created by the XML
            // reader, raises Culture change notification. It also publishes CultureChangedEvent
            // whenever the event aggregator already exists.
            Culture = Cultures.zh_CN;
        }

        private Cultures _culture = Cultures.zh_CN;
        public Cultures Culture
        {
            get { return _culture; }
            set
            {
                _culture = value;
                OnPropertyChanged("Culture");
                // Publishes on every assignment, even when the value is unchanged. The ?. skips
                // publishing while Runtime.EventAggregator is still null.
                Runtime.EventAggregator?.GetEvent<CultureChangedEvent>().Publish(new CultureChangedEventArg()
                {
                    Culture = value
                });
            }
        }

        private string _theme ="skin.blue";
        public string Theme
        {
            get { return _theme; }
            set { _theme = value; OnPropertyChanged("Theme"); }
        }

        public bool MutiScreenEnable
        {
            get => _mutiScreenEnable;
            set
            {
                _mutiScreenEnable = value;
                OnPropertyChanged("MutiScreenEnable");
            }
        }

        /// <summary>
        /// APP启动后显示的Module
        /// </summary>
        public ModuleTypes HomeModule { get; set; }

    }

    [System.Serializable]
    public class ParamVideo : BindableBase
    {
        /// <summary>
        /// Default used when the settings file does not set CellMax.
        /// </summary>
        private int _cellMax = 36;
        private BitStreamTypes _defaultStreamType = BitStreamTypes.Sub; 
        private VideoStreamMode _defaultStreamMode = VideoStreamMode.None;
        private bool _recordWhileBroadcasting;
        private bool _closeVideoIdle  = true;
        private int _closeVideoIdleSeconds = 60;
        private bool _openSoundWhenLiveVideoOpended;
        private bool _openLastVideoAfterStartUp;
        private string _configPath;
        private string _snapPath;
        private string _downloadPath;
        private string _recordExportPath;
        private string _videoConvertedPath;
        private bool _liveVideoIgnoreVideoLost;
        private bool _playbackStopTipEnable = true;

        public ParamVideo()
        {
        }

        public int CellMax
        {
            get { return _cellMax; }
            set { _cellMax = value; OnPropertyChanged("CellMax"); }
        }

        public BitStreamTypes DefaultStreamType
        {
            get { return _defaultStreamType; }
            set { _defaultStreamType = value; OnPropertyChanged("DefaultStreamType"); }
        }

        /// <summary>
        /// This setter raises no change notification, unlike the other properties here.
        /// </summary>
        public VideoStreamMode DefaultStreamMode
        {
            get { return _defaultStreamMode;}
            set { _defaultStreamMode = value; }
        }

        public bool CloseVideoIdle
        {
            get { return _closeVideoIdle; }
            set { _closeVideoIdle = value; OnPropertyChanged("CloseVideoIdle"); }
        }

        public bool RecordWhileBroadcasting
        {
            get { return _recordWhileBroadcasting; }
            set { _recordWhileBroadcasting = value; OnPropertyChanged("RecordWhileBroadcasting"); }
        }

        public int CloseVideoIdleSeconds
        {
            get { return _closeVideoIdleSeconds; }
            set { _closeVideoIdleSeconds = value; OnPropertyChanged("CloseVideoIdleSeconds"); }
        }

        public bool OpenSoundWhenLiveVideoOpended
        {
            get { return _openSoundWhenLiveVideoOpended; }
            set { _openSoundWhenLiveVideoOpended = value; OnPropertyChanged("OpenSoundWhenLiveVideoOpended"); }
        }

        public bool OpenLastVideoAfterStartUp
        {
            get { return _openLastVideoAfterStartUp; }
            set { _openLastVideoAfterStartUp = value; OnPropertyChanged("OpenLastVideoAfterStartUp"); }
        }

        public string ConfigPath
        {
            get { return _configPath; }
            set { _configPath = value; OnPropertyChanged("ConfigPath"); }
        }


        public string SnapPath
        {
            get { return _snapPath; }
            set { _snapPath = value; OnPropertyChanged("SnapPath"); }
        }

        public string DownloadPath
        {
            get { return _downloadPath; }
            set { _downloadPath = value; OnPropertyChanged("DownloadPath"); }
        }

        public string RecordExportPath
        {
            get { return _recordExportPath; }
            // SetProperty raises the notification only when the value actually changes, while the
            // neighbouring setters raise it on every assignment.
            set { this.SetProperty<string>(ref _recordExportPath, value, nameof(RecordExportPath)); }
        }

        public string VideoConvertedPath
        {
            get { return _videoConvertedPath; }
            set { _videoConvertedPath = value; OnPropertyChanged("VideoConvertedPath"); }
        }

        public bool LiveVideoIgnoreVideoLost
        {
            get { return _liveVideoIgnoreVideoLost; }
            set { _liveVideoIgnoreVideoLost = value; OnPropertyChanged("LiveVideoIgnoreVideoLost"); }
        }

        public bool PlaybackStopTipEnable
        {
            get => _playbackStopTipEnable;
            set
            {
                _playbackStopTipEnable = value;
                OnPropertyChanged("PlaybackStopTipEnable");
            }
        }

        /// <summary>
        /// Empty by default. Each entry pairs a number with a device number.
        /// </summary>
        private List<VideoParamCH> _videoUnClose = new List<VideoParamCH>();
        public List<VideoParamCH> VideoUnClose
        {
            get { return _videoUnClose; }
            set { _videoUnClose = value; }
        }

        /// <summary>
        /// Has no initializer, so it stays null until a layout is assigned or loaded.
        /// </summary>
        public CellLayoutConfig CellsLayoutOfLiveModuleLast
        {
            get;
            set;
        }
    }


    public class VideoParamCH
    {
        private int _number;
        private string _deviceNo;

        public int Number
        {
            get { return _number; }
            set { _number = value; }
        }

        public string DeviceNo
        {
            get { return _deviceNo; }
            set { _deviceNo = value; }
        }

    }
    [System.Serializable]
    public class DebugConfig : BindableBase
    {
        private bool _logEnable ;
        private bool _showDebugInfoOnClient ;

        public bool LogEnable
        {
            get { return _logEnable; }
            set { _logEnable = value; OnPropertyChanged("LogEnable"); }
        }
        public bool ShowDebugInfoOnClient
        {
            get { return _showDebugInfoOnClient; }
            set { _showDebugInfoOnClient = value; OnPropertyChanged("ShowDebugInfoOnClient"); }
        }
    }


    /// <summary>
    /// Holds one item per screen entry, pairing a screen index with the module shown on it. The
    /// list is empty by default.
    /// </summary>
    public class MultiScreensConfig
    {
        private List<ScreenDisplayItem> _items = new List<ScreenDisplayItem>();

        public MultiScreensConfig()
        {
        }

        public List<ScreenDisplayItem> Items
        {
            get { return _items; }
            set { _items = value; }
        }
    }

    public class ScreenDisplayItem
    {
        public int ScreenIndex
        {
            get; set;
        }
        public ModuleTypes ModuleType { get; set; }
    }

    public class LoginParams : BindableBase
    {
        /// <summary>
        /// Starts empty. LocalParamManager.Load removes the Player-mode record from this list after
        /// reading the file.
        /// </summary>
        private ObservableCollection<LogInRecord> _loginRecords = new ObservableCollection<LogInRecord>();

        public LoginParams()
        {

        }
        /// <summary>
        /// A plain auto-property, so changes to it raise no notification.
        /// </summary>
        public string LastLoginRecordId { get; set; }

  
        public ObservableCollection<LogInRecord> LoginRecords
        {
            get { return _loginRecords; }
            set { _loginRecords = value; OnPropertyChanged("LoginRecords"); }
        }
    }
}
