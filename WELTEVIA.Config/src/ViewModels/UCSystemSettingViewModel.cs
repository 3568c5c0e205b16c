/*
 * View model behind the system settings screen, covering language, theme, map provider and keys,
 * zoom, GPS and video timing, stream defaults, speed unit and track filters. Init reads the stored
 * configuration into bindable option lists and selections, and records the map provider and theme
 * as they stood before editing. OnSave writes the selections back, saves, and mirrors the config
 * folder into the folder chosen in ParamVideo.ConfigPath. If the map provider, theme or language
 * was involved, the user is asked whether to restart. The map-key setters work apart from Save:
 * they write straight to the exe's appSettings and, for some providers, rewrite local web map
 * pages.
 */
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Input;
using WELTEVIA.Controls;
using WELTEVIA.Controls.Models;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.DataCore;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.Events;
using WELTEVIA.Infrastructure.LocalParam;
using static WELTEVIA.Infrastructure.Runtime;
using WELTEVIA.Model.Dto;
using VSBase;
using VSBase.Localization;
using VSBase.Log;

namespace WELTEVIA.Config.ViewModels
{
    /// <summary>
    /// 系统设置视图模型
    /// </summary>
    class UCSystemSettingViewModel : BindableBase
    {
        #region 字段
        /// <summary>
        /// Raw keys read from appSettings in the constructor; the public properties only ever
        /// expose a masked form of these values.
        /// </summary>
        private string _googoleMapKey, _yandexkey, _baiduMapKey, _bingMapKey;
        /// <summary>
        /// Reset at the start of every OnSave, then set by any change that needs a restart; it
        /// decides between the restart prompt and the plain "saved" tip.
        /// </summary>
        private bool _needRestart;
        /// <summary>
        /// 记录未启动前的值
        /// </summary>
        private GISCore.MapProviders _mapTypeOld = GISCore.MapProviders.Baidu;

        /// <summary>
        /// Theme name captured by Init, compared in OnSave against the chosen style to detect a
        /// theme change.
        /// </summary>
        private string _themeOld;

        private ObservableCollection<LanaguageInfo> _langs = new ObservableCollection<LanaguageInfo>();
        private LanaguageInfo _langSelected;

        /// <summary>
        /// 皮肤枚举列表
        /// </summary>
        private List<StreamModeItem> _StyleItems = new List<StreamModeItem>();

        /// <summary>
        /// 当前选择皮肤
        /// </summary>
        private StreamModeItem _styleSelected;
        /// <summary>
        /// 地图类型
        /// </summary>
        private ObservableCollection<MapTypeItem> _mapTypes = new ObservableCollection<MapTypeItem>();

        /// <summary>
        /// 视频超时时间列表
        /// </summary>
        private ObservableCollection<TimeItem> _closeVideoIdleItems = new ObservableCollection<TimeItem>();
        /// <summary>
        /// 单位视频超时选择列表
        /// </summary>
        private TimeItem _closeVideoIdleSelected;

        /// <summary>
        /// 视频播放类型
        /// </summary>
        private ObservableCollection<StreamModeItem> _streamModeItems = new ObservableCollection<StreamModeItem>();

        /// <summary>
        /// 视频播放类型选择列表
        /// </summary>
        private StreamModeItem _streamModeSelected;

        /// <summary>
        /// GPS刷新间隔
        /// </summary>
        private ObservableCollection<TimeItem> _gpsUpdateIntervalItems = new ObservableCollection<TimeItem>();
        /// <summary>
        /// 刷新间隔选择列表
        /// </summary>
        private TimeItem _gpsUpdateIntervalSelected;

        /// <summary>
        /// 地图类型
        /// </summary>
        private MapTypeItem _mapTypeSelected;

        private ObservableCollection<string> _zoomLevals = new ObservableCollection<string>();
        private string _zoomLevelSelected;

        private ParamNormal _paramNormal;
        private ParamsGIS _paramGIS;
        /// <summary>
        /// 视频参数模型
        /// </summary>
        private ParamVideo _paramVideo;

        /// <summary>
        /// Two radio-style flags for the default bit stream; Init sets at most one to true from
        /// ParamVideo.DefaultStreamType.
        /// </summary>
        private bool? _defaultStreamTypeMain = false, _defaultStreamTypeSub = false;

        /// <summary>
        /// One flag per speed unit; Init sets the flag that matches ParamGIS.SpeedUnit, and OnSave
        /// maps the first true flag back to a unit.
        /// </summary>
        private bool? _kmh = false, mileH = false, _nmileh = false, _KNOT = false;

        /// <summary>
        /// 轨迹播放的最大时速，超过此值不会出现在地图上
        /// </summary>
        ObservableCollection<TrackPointSpeedItem> _trackPointSpeedItems = new ObservableCollection<TrackPointSpeedItem>();
        /// <summary>
        /// 轨迹播放的最小间隔时间，小于此值不会出现在地图上
        /// </summary>
        ObservableCollection<TrackPointIntervalItem> _trackPointIntervalItems = new ObservableCollection<TrackPointIntervalItem>();
        private TrackPointSpeedItem _trackPointSpeedSelected;
        private TrackPointIntervalItem _trackPointIntervalSelected;

        #endregion

        #region 构造

        /// <summary>
        /// Commands are wired here, but the option lists stay empty until Init is called; Init also
        /// fills ParamVideo, which the browse commands write into.
        /// </summary>
        public UCSystemSettingViewModel()
        {
            SaveCommand = new DelegateCommand(OnSave);
            DownloadPathBrowseCommand = new DelegateCommand(OnDownloadPathBrowse);
            SnapPathBrowseCommand = new DelegateCommand(OnSnapPathBrowse);
            // The three folder pickers below each change one ParamVideo path only when the dialog
            // returns OK; cancelling leaves the path unchanged, and nothing is persisted until
            // OnSave.
            ConfigPathBrowseCommand = new DelegateCommand(() =>
            {
                var fb = new System.Windows.Forms.FolderBrowserDialog();
                if (fb.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    ParamVideo.ConfigPath = fb.SelectedPath;
                }
            });
            RecordExportPathBrowseCommand = new DelegateCommand(() =>
            {
                var fb = new System.Windows.Forms.FolderBrowserDialog();
                if (fb.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    ParamVideo.RecordExportPath = fb.SelectedPath;
                }
            });
            VideoConvertedPathBrowseCommand = new DelegateCommand(() =>
            {
                var fb = new System.Windows.Forms.FolderBrowserDialog();
                if (fb.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    ParamVideo.VideoConvertedPath = fb.SelectedPath;
                }
            });

            ImportThemeCommand = new DelegateCommand(OnImportTheme);
            // A key missing from appSettings yields null here, which the masked getters then show
            // as an empty string.
            _googoleMapKey = ConfigurationManager.AppSettings["googlekey"];
            _baiduMapKey = ConfigurationManager.AppSettings["baidukey"];
            _bingMapKey = ConfigurationManager.AppSettings["bingkey"];
            _yandexkey = ConfigurationManager.AppSettings["yandexkey"];
        }

        #endregion

        #region 属性

        public string GoogoleMapKey
        {
            get
            {
                // Shows ten asterisks whenever any key is stored, so the real key is never handed
                // back to the view; a null or whitespace key shows as empty.
                if (string.IsNullOrWhiteSpace(_googoleMapKey))
                {
                    return "";
                }
                return new string('*', 10);
            }
            set
            {
                // The field is updated even for blank input, but the config file and web pages are
                // written only for non-blank values.
                _googoleMapKey = value;
                OnPropertyChanged("GoogoleMapKey");
                //读取配置文件
                var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                if (!string.IsNullOrWhiteSpace(value))
                {
                    // Assumes a "googlekey" entry already exists in the exe config; indexing
                    // Settings with a missing key returns null. The file is saved at once, apart
                    // from OnSave.
                    config.AppSettings.Settings["googlekey"].Value = value;
                    config.Save(ConfigurationSaveMode.Full);
                    // Also bakes the key into the Google web map pages, so the map uses it without
                    // a Save.
                    SetKeyValue(value, GISCore.MapProviders.Google);
                }
            }
        }
        /// <summary>
        /// Same pattern as GoogoleMapKey, using the "yandexkey" entry; the SetKeyValue call below
        /// does nothing for Yandex because that switch has no Yandex case.
        /// </summary>
        public string YandexKey
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_yandexkey))
                {
                    return "";
                }
                return new string('*', 10);
            }
            set
            {
                _yandexkey = value;
                OnPropertyChanged("YandexKey");
                //读取配置文件
                var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                if (!string.IsNullOrWhiteSpace(value))
                {
                    config.AppSettings.Settings["yandexkey"].Value = value;
                    config.Save(ConfigurationSaveMode.Full);
                    SetKeyValue(value, GISCore.MapProviders.Yandex);
                }
            }
        }
        /// <summary>
        /// Same pattern as GoogoleMapKey, using the "baidukey" entry; the key is also written into
        /// the Baidu index page.
        /// </summary>
        public string BaiduMapKey
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_baiduMapKey))
                {
                    return "";
                }
                return new string('*', 10);
            }
            set
            {
                _baiduMapKey = value;
                OnPropertyChanged("BaiduMapKey");
                //读取配置文件
                var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                if (!string.IsNullOrWhiteSpace(value))
                {
                    config.AppSettings.Settings["baidukey"].Value = value;
                    config.Save(ConfigurationSaveMode.Full);
                    SetKeyValue(value, GISCore.MapProviders.Baidu);
                }
            }
        }
        /// <summary>
        /// Same masking as the other keys, but the setter only updates the "bingkey" entry in the
        /// config file and rewrites no web page.
        /// </summary>
        public string BingMapKey
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_bingMapKey))
                {
                    return "";
                }
                return new string('*', 10);
            }
            set
            {
                _bingMapKey = value;
                OnPropertyChanged("BingMapKey");
                //读取配置文件
                var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                if (!string.IsNullOrWhiteSpace(value))
                {
                    config.AppSettings.Settings["bingkey"].Value = value;
                    config.Save(ConfigurationSaveMode.Full);
                }
            }
        }

        /// <summary>
        /// 根据地图类型，设置地图秘钥信息
        /// </summary>
        private void SetKeyValue(string value, GISCore.MapProviders mapProviders)
        {
            // Rewrites the provider's local map HTML from a template. Each output page is
            // generated from a sibling "_Base" file that keeps the "_KEY_" placeholder, so the key
            // can be changed again and again.
            string filePath = "", savePath = "", filePathbase = "";

            switch (mapProviders)
            {
                case GISCore.MapProviders.Baidu:
                    // Example: with BaseDirectory "C:\App\", savePath is
                    // "C:\App\Resources\webgis\baidu\index.html" and the template is the
                    // index_Base.html beside it.
                    filePath = @"Resources\webgis\baidu\index.html";
                    savePath = AppDomain.CurrentDomain.BaseDirectory + filePath;
                    filePathbase = (savePath).Replace("index.html", "index_Base.html").Replace("index_zh-CN.html", "index_zh-CN_Base.html");
                    LoadFileReplaceStr(filePathbase, savePath, value);
                    break;
                case GISCore.MapProviders.Google:
                    // Google has two pages, a default one and a zh-CN one, and both are
                    // regenerated from their own _Base templates with the same key.
                    filePath = @"Resources\webgis\google\index.html";
                    savePath = AppDomain.CurrentDomain.BaseDirectory + filePath;
                    filePathbase = (savePath).Replace("index.html", "index_Base.html");
                    LoadFileReplaceStr(filePathbase, savePath, value);
                    string filePath2 = @"Resources\webgis\google\index_zh-CN.html";
                    savePath = AppDomain.CurrentDomain.BaseDirectory + filePath2;
                    filePathbase = (savePath).Replace("index_zh-CN.html", "index_zh-CN_Base.html");
                    LoadFileReplaceStr(filePathbase, savePath, value);
                    break;
                // Any other provider, Yandex included, has no page to rewrite.
                default:
                    break;
            }
        }
        #endregion
        #region 方法
        /// <summary>
        /// Reads the template at path as UTF-8, replaces every occurrence of key with value, and
        /// writes the result to savePath. Example: a template line "key=_KEY_" with value "abc"
        /// becomes "key=abc".
        /// </summary>
        private void LoadFileReplaceStr(string path, string savePath, string value, string key = "_KEY_")
        {
            // Every exception is swallowed, so a missing template or an unwritable page leaves the
            // output file untouched and shows no message.
            try
            {
                using (Stream baseFile = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    Encoding encod = Encoding.GetEncoding("utf-8");
                    String html = new StreamReader(baseFile, encod).ReadToEnd().Replace(key, value);
                    baseFile.Close();
                    // Written through File.WriteAllText, which replaces the whole page, so edits
                    // made by hand to index.html are lost on each key change.
                    File.WriteAllText(savePath, html);
                }
            }
            catch
            {
            }
        }
        #endregion

        #region 命令

        /// <summary>
        /// 保存命令
        /// </summary>
        public ICommand SaveCommand { get; private set; }
        /// <summary>
        /// 快照位置浏览命令
        /// </summary>
        public ICommand SnapPathBrowseCommand { get; private set; }
        /// <summary>
        /// 下载位置浏览命令
        /// </summary>
        public ICommand DownloadPathBrowseCommand { get; private set; }
        public ICommand ConfigPathBrowseCommand { get; private set; }
        public ICommand RecordExportPathBrowseCommand { get; private set; }
        public ICommand VideoConvertedPathBrowseCommand { get; private set; }

        /// <summary>
        /// 导入皮肤命令
        /// </summary>
        public ICommand ImportThemeCommand { get; private set; }
        #endregion

        #region 属性成员

        /// <summary>
        /// 语言枚举列表
        /// </summary>
        public ObservableCollection<LanaguageInfo> Langs
        {
            get { return _langs; }
            set
            {
                _langs = value;
                OnPropertyChanged("Langs");
            }
        }

        /// <summary>
        /// 当前选择语言
        /// </summary>
        public LanaguageInfo LanguageSelected
        {
            get { return _langSelected; }
            set
            {
                _langSelected = value;
                OnPropertyChanged("LanguageSelected");
            }
        }

        /// <summary>
        /// 皮肤枚举列表
        /// </summary>
        public List<StreamModeItem> StyleItems
        {
            get { return _StyleItems; }
            set
            {
                _StyleItems = value;
                OnPropertyChanged("StyleItems");
            }
        }

        /// <summary>
        /// 当前选择皮肤
        /// </summary>
        public StreamModeItem StyleSelected
        {
            get { return _styleSelected; }
            set
            {
                _styleSelected = value;
                OnPropertyChanged("StyleSelected");
            }
        }

        /// <summary>
        /// 地图类型
        /// </summary>
        public ObservableCollection<MapTypeItem> MapTypes
        {
            get { return _mapTypes; }
            set
            {
                _mapTypes = value;
                OnPropertyChanged("MapTypes");
            }
        }

        /// <summary>
        /// 视频超时时间列表
        /// </summary>
        public ObservableCollection<TimeItem> CloseVideoIdleItems
        {
            get { return _closeVideoIdleItems; }
            set
            {
                _closeVideoIdleItems = value;
                OnPropertyChanged("CloseVideoIdleItems");
            }
        }

        /// <summary>
        /// 单位视频超时选择列表
        /// </summary>
        public TimeItem CloseVideoIdleSelected
        {
            get { return _closeVideoIdleSelected; }
            set
            {
                _closeVideoIdleSelected = value;
                OnPropertyChanged("CloseVideoIdleSelected");
            }
        }

        /// <summary>
        /// 视频播放类型列表
        /// </summary>
        public ObservableCollection<StreamModeItem> StreamModeItems
        {
            get { return _streamModeItems; }
            set { _streamModeItems = value; }
        }

        /// <summary>
        /// 视频播放类型选择列表
        /// </summary>
        public StreamModeItem StreamModeSelected
        {
            get { return _streamModeSelected; }
            set
            {
                _streamModeSelected = value;
                OnPropertyChanged("StreamModeSelected");
            }
        }

        /// <summary>
        /// GPS刷新间隔
        /// </summary>
        public ObservableCollection<TimeItem> GPSUpdateIntervalItems
        {
            get { return _gpsUpdateIntervalItems; }
            set
            {
                _gpsUpdateIntervalItems = value;
                OnPropertyChanged("GPSUpdateIntervalItems");
            }
        }

        /// <summary>
        /// 刷新间隔选择列表
        /// </summary>
        public TimeItem GPSUpdateIntervalSelected
        {
            get { return _gpsUpdateIntervalSelected; }
            set
            {
                _gpsUpdateIntervalSelected = value;
                OnPropertyChanged("GPSUpdateIntervalSelected");
            }
        }

        /// <summary>
        /// 默认站点地图标记类型
        /// </summary>
        public MapTypeItem MapTypeSelected
        {
            get { return _mapTypeSelected; }
            set
            {
                _mapTypeSelected = value;
                OnPropertyChanged("MapTypeSelected");
            }
        }

        /// <summary>
        /// 缩放比例
        /// </summary>
        public ObservableCollection<string> ZoomLevels
        {
            get { return _zoomLevals; }
            set
            {
                _zoomLevals = value;
            }
        }

        /// <summary>
        /// 地图缩放比例
        /// </summary>
        public string ZoomLevelSelected
        {
            get { return _zoomLevelSelected; }
            set
            {
                _zoomLevelSelected = value;
                OnPropertyChanged("ZoomLevelSelected");
            }
        }
        public ParamNormal ParamNormal
        {
            get { return _paramNormal; }
            set
            {
                _paramNormal = value;
                OnPropertyChanged("ParamNormal");
            }
        }
        public ParamsGIS ParamGIS
        {
            get { return _paramGIS; }
            set
            {
                _paramGIS = value;
                OnPropertyChanged("ParamGIS");
            }
        }

        /// <summary>
        /// 视频参数模型
        /// </summary>
        public ParamVideo ParamVideo
        {
            get { return _paramVideo; }
            set
            {
                _paramVideo = value;
                OnPropertyChanged("ParamVideo");
            }
        }

        /// <summary>
        /// 默认主码流
        /// </summary>
        public bool? DefaultStreamTypeMain
        {
            get { return _defaultStreamTypeMain; }
            set { _defaultStreamTypeMain = value; OnPropertyChanged("DefaultStreamTypeMain"); }
        }
        /// <summary>
        /// 默认子码流
        /// </summary>
        public bool? DefaultStreamTypeSub
        {
            get { return _defaultStreamTypeSub; }
            set { _defaultStreamTypeSub = value; OnPropertyChanged("DefaultStreamTypeSub"); }
        }

        public bool? KMH
        {
            get { return _kmh; }
            set { _kmh = value; OnPropertyChanged("KMH"); }
        }

        public bool? MileH
        {
            get { return mileH; }
            set { mileH = value; OnPropertyChanged("MileH"); }
        }

        public bool? NMileH
        {
            get { return _nmileh; }
            set { _nmileh = value; OnPropertyChanged("NMileH"); }
        }

        public bool? KNOT
        {
            get { return _KNOT; }
            set { _KNOT = value; OnPropertyChanged("KNOT"); }
        }

        /// <summary>
        /// Unlike the properties above, these use Prism's SetProperty, which raises PropertyChanged
        /// only when the new value differs from the old one.
        /// </summary>
        public ObservableCollection<TrackPointSpeedItem> TrackPointSpeedItems { get => _trackPointSpeedItems; set => SetProperty(ref _trackPointSpeedItems, value); }
        public ObservableCollection<TrackPointIntervalItem> TrackPointIntervalItems { get => _trackPointIntervalItems; set => SetProperty(ref _trackPointIntervalItems, value); }
        public TrackPointSpeedItem TrackPointSpeedSelected { get => _trackPointSpeedSelected; set => SetProperty(ref _trackPointSpeedSelected, value); }
        public TrackPointIntervalItem TrackPointIntervalSelected { get => _trackPointIntervalSelected; set => SetProperty(ref _trackPointIntervalSelected, value); }
        #endregion
        #region 方法成员
        /// <summary>
        /// Fills every option list and selection from LocalParamManager.Config. It must run before
        /// the view is used and before OnSave, which reads ParamGIS, ParamVideo and ParamNormal.
        /// The whole body is wrapped in one try, so an exception part way through is logged and
        /// leaves later sections unfilled.
        /// </summary>
        internal void Init()
        {
            try
            {
                // Snapshots taken before any edits; OnSave compares against these to decide
                // whether a restart is needed.
                _mapTypeOld = LocalParamManager.Config.GIS.MapProvider;
                _themeOld = LocalParamManager.Config.Normal.Theme;

                #region 语言
                Langs.Clear();
                Langs.AddRange(LocalParamManager.CulturesConfig.Langs);
                this.LanguageSelected = Langs.ToList().Find(L => L.Culture == LocalParamManager.Config.Normal.Culture);
                // Falls back to the first language when the stored culture has no match; if the
                // list is empty, Langs[0] throws and the outer catch ends Init here.
                if (LanguageSelected == null)
                {
                    this.LanguageSelected = Langs[0];
                }
                #endregion

                #region 地图
                MapTypes.Clear();
                // Each entry's value is a code for one provider: 1 Baidu, 2 Bing, 3 Google, 4 OSM,
                // 5 GoogleUnauthorized, 6 Yandex. Other codes add nothing, and a repeated code
                // adds a duplicate item.
                DataEntry.Instance.DataService.getSeletctMapKey().ForEach(d =>
                {
                    if (d.value == 1)
                    {
                        MapTypes.Add(
                        new MapTypeItem
                        {
                            Text = "Baidu",
                            MapType = GISCore.MapProviders.Baidu
                        });
                    }
                    if (d.value == 2)
                    {
                        MapTypes.Add(
                        new MapTypeItem
                        {
                            Text = "Bing",
                            MapType = GISCore.MapProviders.Bing
                        });
                    }
                    if (d.value == 3)
                    {
                        MapTypes.Add(
                        new MapTypeItem
                        {
                            Text = "Google",
                            MapType = GISCore.MapProviders.Google
                        });
                    }
                    if (d.value == 4)
                    {
                        MapTypes.Add(
                        new MapTypeItem
                        {
                            Text = "OpenStreetMap",
                            MapType = GISCore.MapProviders.OSM
                        });
                    }
                    if (d.value == 5)
                    {
                        MapTypes.Add(
                        new MapTypeItem
                        {
                            Text = "OpenStreetMap".GetLangText("strGoogleUnauthorized"),
                            MapType = GISCore.MapProviders.GoogleUnauthorized
                        });
                    }
                    if (d.value == 6)
                    {
                        MapTypes.Add(
                       new MapTypeItem
                       {
                           Text = "Yandex.Maps",
                           MapType = GISCore.MapProviders.Yandex
                       });
                    }
                });
                // Null when the stored provider is not among the offered types; OnSave then keeps
                // the stored provider.
                MapTypeSelected = MapTypes.ToList().Find(m => m.MapType == LocalParamManager.Config.GIS.MapProvider);

                #endregion
                #region 缩放比例
                ZoomLevels.Clear();
                ZoomLevels.Add("40%");
                ZoomLevels.Add("60%");
                ZoomLevels.Add("80%");
                ZoomLevels.Add("100%");
                // Built from the stored percent, e.g. 80 gives "80%". A value outside the four
                // choices, such as 70, still becomes "70%" and is parsed back to 70 by OnSave.
                ZoomLevelSelected = LocalParamManager.Config.GIS.AutoZoomPercentVehicleAdded + "%";
                #endregion

                #region GIS
                // Each of the three parameter blocks gets its own try so a failure is logged and
                // Init goes on; if ParamGIS or ParamVideo stays null, the first line that reads it
                // below throws into the outer catch.
                try
                {
                    ParamGIS = LocalParamManager.Config.GIS;
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
                #endregion

                #region video
                try
                {
                    ParamVideo = LocalParamManager.Config.Video;
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
                #endregion

                try
                {
                    ParamNormal = LocalParamManager.Config.Normal;
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }

                #region 地图位置刷新间隔
                GPSUpdateIntervalItems.Clear();
                GPSUpdateIntervalItems.Add(new TimeItem { Seconds = 1 });
                GPSUpdateIntervalItems.Add(new TimeItem { Seconds = 3 });
                GPSUpdateIntervalItems.Add(new TimeItem { Seconds = 5 });
                GPSUpdateIntervalItems.Add(new TimeItem { Seconds = 10 });
                GPSUpdateIntervalItems.Add(new TimeItem { Seconds = 30 });


                // Null when the stored interval is not one of 1, 3, 5, 10 or 30 seconds.
                GPSUpdateIntervalSelected = GPSUpdateIntervalItems.ToList().Find(g => g.Seconds == ParamGIS.GPSUpdateInterval);
                #endregion

                #region 视频超时时间
                CloseVideoIdleItems.Clear();
                CloseVideoIdleItems.Add(new TimeItem { Seconds = 30 });
                CloseVideoIdleItems.Add(new TimeItem { Seconds = 60 });
                CloseVideoIdleItems.Add(new TimeItem { Seconds = 300 });
                CloseVideoIdleItems.Add(new TimeItem { Seconds = 600 });
                CloseVideoIdleItems.Add(new TimeItem { Seconds = 1800 });

                // Null when the stored idle time is not one of 30, 60, 300, 600 or 1800 seconds;
                // OnSave then leaves the stored value as is.
                CloseVideoIdleSelected = CloseVideoIdleItems.ToList().Find(c => c.Seconds == ParamVideo.CloseVideoIdleSeconds);
                #endregion

                #region 视频类型
                StreamModeItems.Clear();
                StreamModeItems.Add(new StreamModeItem { StreamMode = VideoStreamMode.Smooth, Text = this.GetLangText("strStreamModeSmooth") });
                StreamModeItems.Add(new StreamModeItem { StreamMode = VideoStreamMode.Real, Text = this.GetLangText("strStreamModeReal") });
                // The labels come from language text keys; the selection is matched on the enum
                // value, so it does not depend on the display text.
                StreamModeSelected = StreamModeItems.ToList().Find(s => s.StreamMode == ParamVideo.DefaultStreamMode);
                #endregion

                // Both flags become false when the stored type is neither Main nor Sub, and OnSave
                // then writes Sub.
                DefaultStreamTypeMain = (ParamVideo.DefaultStreamType == BitStreamTypes.Main ? true : false);
                DefaultStreamTypeSub = (ParamVideo.DefaultStreamType == BitStreamTypes.Sub ? true : false);

                // Only the matching flag is set to true; the others keep their current value,
                // false on a first call, and a unit outside the four leaves all of them unchanged.
                switch (ParamGIS.SpeedUnit)
                {
                    case SpeedUnit.KM:
                        KMH = true;
                        break;
                    case SpeedUnit.Mile:
                        MileH = true;
                        break;
                    case SpeedUnit.NauticalMile:
                        NMileH = true;
                        break;
                    case SpeedUnit.KNOT:
                        KNOT = true;
                        break;
                    default:
                        break;
                }
                // Runs after ParamNormal is loaded; LoadThemes may reset the stored theme, and it
                // reads and writes LocalParamManager.Config.Normal.Theme directly.
                LoadThemes();

                // Track filter choices in this list are intervals, and in the next list speeds;
                // each selection starts at the first entry (30 and 200).
                TrackPointIntervalItems.Add(new TrackPointIntervalItem() { Interval = 30 });
                TrackPointIntervalItems.Add(new TrackPointIntervalItem() { Interval = 60 });
                TrackPointIntervalItems.Add(new TrackPointIntervalItem() { Interval = 120 });
                TrackPointIntervalItems.Add(new TrackPointIntervalItem() { Interval = 300 });
                TrackPointIntervalItems.Add(new TrackPointIntervalItem() { Interval = 600 });
                TrackPointIntervalSelected = TrackPointIntervalItems[0];

                TrackPointSpeedItems.Add(new TrackPointSpeedItem() { Speed = 200 });
                TrackPointSpeedItems.Add(new TrackPointSpeedItem() { Speed = 250 });
                TrackPointSpeedItems.Add(new TrackPointSpeedItem() { Speed = 300 });
                TrackPointSpeedItems.Add(new TrackPointSpeedItem() { Speed = 500 });
                TrackPointSpeedItems.Add(new TrackPointSpeedItem() { Speed = 800 });
                TrackPointSpeedSelected = TrackPointSpeedItems[0];
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Rebuilds the theme list: a "Default" entry first, then one entry per .xaml file in
        /// styles\skins under the app base directory. It then makes sure the stored theme names an
        /// entry that exists.
        /// </summary>
        private void LoadThemes()
        {
            StyleItems.Clear();
            // Text and Value are both the localized "strDefault" text, so the stored theme for the
            // default entry is that text.
            StyleItems.Add(new StreamModeItem() { Text = this.GetLangText("strDefault"), Value = this.GetLangText("strDefault") });
            // DirectoryInfo.GetFiles throws when the styles\skins folder is missing; the callers
            // catch it, and the list then holds only the default entry.
            DirectoryInfo directoryInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + "styles\\skins");
            foreach (FileInfo info in directoryInfo.GetFiles())
            {
                // The string comparison is case-sensitive, so a file ending in ".XAML" is skipped.
                if (info.Extension != ".xaml")
                {
                    continue;
                }
                // Value is the bare file name, e.g. "Dark.xaml" gives "Dark"; Text is looked up
                // with that name as the language key.
                StyleItems.Add(
                new StreamModeItem()
                {
                    Text = "".GetLangText(Path.GetFileNameWithoutExtension(info.Name)),
                    Value = Path.GetFileNameWithoutExtension(info.Name)
                });
            }
            // An unknown stored theme, e.g. a skin file that was deleted, is replaced in the live
            // config by the first entry's value, the default, so StyleSelected below is never
            // null.
            if (StyleItems.Where(d => d.Value == LocalParamManager.Config.Normal.Theme).Count() == 0)
            {
                LocalParamManager.Config.Normal.Theme = StyleItems[0].Value;
            }
            StyleSelected = StyleItems.Where(d => d.Value == LocalParamManager.Config.Normal.Theme).FirstOrDefault();
        }
        /// <summary>
        /// Writes the screen's selections into LocalParamManager.Config, saves it, copies the
        /// config folder's files to ParamVideo.ConfigPath when that differs, then either offers a
        /// restart or shows a saved tip. Any exception is logged, and the steps after it are
        /// skipped.
        /// </summary>
        private void OnSave()
        {
            try
            {
                // A null StyleSelected throws here, and the catch stops the whole save.
                this.ParamNormal.Theme = StyleSelected.Value;

                // Reset on every save, so a restart request from an earlier save is not carried
                // over.
                _needRestart = false;

                // When no provider matched in Init, MapTypeSelected is null and the stored
                // provider is kept, so no restart is asked for it.
                if (this.MapTypeSelected != null && this.MapTypeSelected.MapType != _mapTypeOld)
                    _needRestart = true;

                // The theme is compared against the value captured in Init, not the last saved
                // one, so changing it and saving twice still asks for a restart both times.
                if (StyleSelected.Value != _themeOld)
                {
                    _needRestart = true;
                }

                // Anything but an explicit true for Main, including null, saves as Sub.
                this.ParamVideo.DefaultStreamType = (DefaultStreamTypeMain == true ? BitStreamTypes.Main : BitStreamTypes.Sub);

                this.ParamVideo.DefaultStreamMode = this.StreamModeSelected.StreamMode;

                // Stored before the provider, zoom and speed-unit writes below, so those writes go
                // to the object held in the config.
                LocalParamManager.Config.GIS = this.ParamGIS;

                // Any non-null language selection sets the restart flag, even when the culture is
                // the same as before.
                if (this.LanguageSelected != null)
                {
                    LocalParamManager.Config.Normal.Culture = this.LanguageSelected.Culture;
                    _needRestart = true;
                }

                if (this.MapTypeSelected != null)
                {
                    LocalParamManager.Config.GIS.MapProvider = this.MapTypeSelected.MapType;
                }

                if (this.CloseVideoIdleSelected != null)
                {
                    LocalParamManager.Config.Video.CloseVideoIdleSeconds = this.CloseVideoIdleSelected.Seconds;
                }

                if (!string.IsNullOrWhiteSpace(ZoomLevelSelected))
                {
                    // "80%" trims to "80" and saves 80; text that does not parse as an integer
                    // leaves the stored zoom percent unchanged.
                    string x = ZoomLevelSelected.Trim('%');
                    int n = 60;
                    if (int.TryParse(x, out n))
                    {
                        LocalParamManager.Config.GIS.AutoZoomPercentVehicleAdded = n;
                    }
                }

                #region 速度单位
                // The first true flag wins, in the order KM, Mile, NauticalMile, KNOT; with no
                // flag true the stored unit is kept.
                if (KMH == true)
                {
                    LocalParamManager.Config.GIS.SpeedUnit = SpeedUnit.KM;
                }
                else if (MileH == true)
                {
                    LocalParamManager.Config.GIS.SpeedUnit = SpeedUnit.Mile;
                }
                else if (NMileH == true)
                {
                    LocalParamManager.Config.GIS.SpeedUnit = SpeedUnit.NauticalMile;
                }
                else if (KNOT == true)
                {
                    LocalParamManager.Config.GIS.SpeedUnit = SpeedUnit.KNOT;
                }
                #endregion
                // These track limits are written before Save below; a null track selection throws
                // and ends the save.
                ParamGIS.TrackConfig.SpeedLimit = TrackPointSpeedSelected.Speed;
                ParamGIS.TrackConfig.TimeIntervalLimit = TrackPointIntervalSelected.Interval;
                LocalParamManager.Save();
                // Plain string comparison of directory paths, so "C:\cfg" and "C:\cfg\" count as
                // different and trigger the copy.
                if (Path.GetDirectoryName(LocalParamManager.ConfigFile) != ParamVideo.ConfigPath)
                {
                    string[] files = Directory.GetFiles(Path.GetDirectoryName(LocalParamManager.ConfigFile));
                    foreach (string f in files)
                    {
                        // Copies only top-level files and overwrites any of the same name in the
                        // target folder.
                        File.Copy(f, ParamVideo.ConfigPath + "\\" + Path.GetFileName(f), true);
                    }
                }
                // Written relative to the process's current directory, holding the full path of
                // localConfig.xml inside ConfigPath.
                File.WriteAllText("cache", ParamVideo.ConfigPath + "\\localConfig.xml");
                // The restart itself is handled by whatever subscribes to RestartAppRequestEvent;
                // answering No keeps the new settings saved but not yet applied where they need a
                // restart.
                if (_needRestart)
                {
                    if (MessageTip.YesNo(this.GetLangText("msgSomeParamEffectRestart")) == VSBase.DialogResult.Yes)
                    {
                        EventAggregator.GetEvent<RestartAppRequestEvent>().Publish();
                    }
                }
                else
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgSaved"));
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Sets ParamVideo.DownloadPath from a folder picker; Cancel leaves it unchanged, and it is
        /// persisted only by OnSave.
        /// </summary>
        private void OnDownloadPathBrowse()
        {
            var fb = new System.Windows.Forms.FolderBrowserDialog();
            if (fb.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.ParamVideo.DownloadPath = fb.SelectedPath;
            }
        }

        /// <summary>
        /// Same as the download picker, but for ParamVideo.SnapPath.
        /// </summary>
        private void OnSnapPathBrowse()
        {
            var fb = new System.Windows.Forms.FolderBrowserDialog();
            if (fb.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.ParamVideo.SnapPath = fb.SelectedPath;
            }
        }

        /// <summary>
        /// Lets the user pick a .xaml theme, copies it into styles\skins, and reloads the list so
        /// it can be chosen. All errors are swallowed silently, and no success tip is shown then.
        /// </summary>
        private void OnImportTheme()
        {
            try
            {
                var fb = new System.Windows.Forms.OpenFileDialog();
                fb.Filter = "Theme File|*.xaml";
                if (fb.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // File.Copy without overwrite throws when a skin of the same file name already
                    // exists, so an existing theme is never replaced here.
                    System.IO.File.Copy(fb.FileName, AppDomain.CurrentDomain.BaseDirectory + "styles\\skins\\" + System.IO.Path.GetFileName(fb.FileName));
                    // LoadThemes sets StyleSelected back to the stored theme; it does not select
                    // the imported one.
                    LoadThemes();
                    MessageTip.ShowTipCenter(this.GetLangText("strImportSuccess"));
                }
            }
            catch (Exception)
            {

            }
        }

        #endregion
    }
}
