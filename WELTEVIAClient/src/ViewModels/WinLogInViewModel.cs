/*
 * Drives the login window: it holds the bound server record, account, password, remember flag and
 * protocol list, and turns the login command into one of two paths. The local path checks locally
 * configured player accounts; the remote path logs in to a server on a background task. Progress
 * and failures go out through the LogIning event as LogInStep values, not as return values. After
 * a remote login succeeds, FinishLogIn saves the record and account in LocalParamManager.Config,
 * pulls alarm, sensor, map and driver data, and starts the heartbeat. Init must run first to load
 * the saved records, the last-used record and account, the languages and the logo.
 */
using GISCore;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using WELTEVIA.Controls.Base;
using WELTEVIA.Controls.Bussiness;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Alarm;
using WELTEVIA.DataCore.Entrys;
using WELTEVIA.DataCore.Services;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Model;
using WELTEVIAClient.Events;
using VSBase;
using VSBase.Localization;

namespace WELTEVIAClient.ViewModels
{
    /// <summary>
    /// Exported for MEF composition. BindableBase supplies OnPropertyChanged and SetProperty, which
    /// the property setters below use to notify bindings.
    /// </summary>
    [Export]
    public class WinLogInViewModel : BindableBase
    {
        #region 登录事件

        /// <summary>
        /// Carries every login step to subscribers: Step, plus ErrorCode and msg on failure. During
        /// remote login it is raised from the Task.Run thread, so handlers that touch UI must
        /// marshal to the dispatcher themselves.
        /// </summary>
        internal event EventHandler<LogInEventArgs> LogIning;
        #endregion

        #region 构造
        /// <summary>
        /// Builds the commands and collections, then fills Protocols with exactly three entries.
        /// The culture-change handlers rename these entries by index 0, 1 and 2, so this order must
        /// be kept.
        /// </summary>
        public WinLogInViewModel()
        {
            ExitCommand = new DelegateCommand(OnExit);
            LogInCommand = new DelegateCommand(OnLogIn);
            AddServerCommand = new DelegateCommand(OnAddServer);
            ClearServersCommand = new DelegateCommand(OnClearServers);
            DeleteServerCommand = new DelegateCommand<object>(OnDeleteServer);
            _logInRecords = new ObservableCollection<LogInRecord>();
            _accounts = new ObservableCollection<LogInAccount>();
            _langs = new ObservableCollection<LanaguageInfo>();
            _protocols = new ObservableCollection<PlateformProtocolItem>();
            Protocols.Clear();
            // Index 0 maps to PlateformType.Unknown and has its own label; entries 1 and 2 get a
            // fixed letter prefix before the localized word.
            Protocols.Add(new PlateformProtocolItem { Name = this.GetLangText("strIntelligent"), PlateformType = PlateformType.Unknown });
            Protocols.Add(new PlateformProtocolItem { Name = "H " + this.GetLangText("strProtocol"), PlateformType = PlateformType.Selvero });
            Protocols.Add(new PlateformProtocolItem { Name = "T " + this.GetLangText("strProtocol"), PlateformType = PlateformType.NORRIDOR });
            // The null-conditional skips the subscription when no EventAggregator exists. In that
            // case the labels stay in the culture active at construction.
            Runtime.EventAggregator?.GetEvent<CultureChangedEvent>()
                .Subscribe(e =>
                {
                    Protocols[0].Name = this.GetLangText("strIntelligent");
                    Protocols[1].Name = "H " + this.GetLangText("strProtocol");
                    Protocols[2].Name = "T " + this.GetLangText("strProtocol");
                });
        }

        /// <summary>
        /// Applies the same index-based relabeling as the subscription lambda above, so it also
        /// depends on Protocols holding three items in constructor order.
        /// </summary>
        void OnCultureChanged(CultureChangedEventArg e)
        {

            Protocols[0].Name = this.GetLangText("strIntelligent");
            Protocols[1].Name = "H " + this.GetLangText("strProtocol");
            Protocols[2].Name = "T " + this.GetLangText("strProtocol");
        }
        #endregion

        #region 命令       
        public ICommand ExitCommand { get; private set; }
        public ICommand LogInCommand { get; private set; }
        public ICommand AddServerCommand { get; private set; }
        public ICommand ClearServersCommand { get; private set; }
        public ICommand DeleteServerCommand { get; private set; }      

        /// <summary>
        /// Only announces the Exit step; closing or shutting down is left to whoever handles
        /// LogIning.
        /// </summary>
        private void OnExit()
        {
            try
            {
                LogIning?.Invoke(this, new LogInEventArgs { Step = LogInStep.Exit });
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// While true, the record and account setters neither clear nor fill Account, Password and
        /// SavePassword. Values being validated are therefore not overwritten by selection changes.
        /// </summary>
        internal bool IsValidating = false;

        /// <summary>
        /// Connecting is raised before validation. An empty account or password therefore produces
        /// Connecting followed immediately by LogInFaild with ErrorCodes.ParamError and a localized
        /// message.
        /// </summary>
        private void OnLogIn()
        {
            try
            {
                LogIning?.Invoke(this, new LogInEventArgs { Step = LogInStep.Connecting });
                var selected = LoginRecordSelected;
                if (string.IsNullOrWhiteSpace(Account))
                {
                    LogIning?.Invoke(this, new LogInEventArgs { Step = LogInStep.LogInFaild, ErrorCode = ErrorCodes.ParamError, msg = this.GetLangText("msgAccountEmpty") });
                    return;
                }
                if (string.IsNullOrWhiteSpace(Password))
                {
                    LogIning?.Invoke(this, new LogInEventArgs { Step = LogInStep.LogInFaild, ErrorCode = ErrorCodes.ParamError, msg = this.GetLangText("msgPasswordEmpty") });
                    return;
                }
                // The local path is taken only when a record is selected and its LogInMode is
                // Player. With no record selected, login always goes remote and reads the address
                // from ServerAddressEdit.
                if (LoginRecordSelected != null && LoginRecordSelected.LogInMode == LogInMode.Player)
                {
                    // OnLogInLocal contains no await, so although it returns a Task, its whole
                    // body runs synchronously on the calling thread before OnLogIn returns.
                    OnLogInLocal();
                    return;
                }//本地登录
                // The remote login runs off the UI thread. Exceptions thrown inside it, such as a
                // bad port number, are caught here and reported as LogInFaild with the exception
                // message. The outer catch only covers the synchronous part.
                Task.Run(() =>
                {
                    try
                    {
                        LogInRemote();
                    }
                    catch (Exception ex)
                    {
                        Log.Logger.Exp(ex);
                        LogIning?.Invoke(this, new LogInEventArgs { Step = LogInStep.LogInFaild, msg = ex.Message });
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Uses two lookups so an unknown user name (AccountNotExists) can be told apart from a
        /// wrong password (PasswordError). Passwords are compared as plain strings against the
        /// locally stored player accounts.
        /// </summary>
        private async Task OnLogInLocal()
        {
            try
            {
                var player = LocalParamManager.Config.Player.Accounts.Any(a => a.UserName == Account);
                if (!player)
                {
                    LogIning(this, new LogInEventArgs { Step = LogInStep.LogInFaild, ErrorCode = ErrorCodes.AccountNotExists });
                    return;
                }
                var local = LocalParamManager.Config.Player.Accounts.FirstOrDefault(a => a.UserName == Account && a.Password == Password);
                if (local == null)
                {
                    LogIning(this, new LogInEventArgs { Step = LogInStep.LogInFaild, ErrorCode = ErrorCodes.PasswordError });
                    return;
                }
                // Player mode calls Login with an empty address, port 0 and fixed brand and
                // culture values. Its result is not checked before LogInFinished is raised.
                DataEntry.Instance.Login("", 0, "", "", DeviceBrands.NORRIDOR, true, Cultures.zh_CN);
                Runtime.IsPlayerMode = true;
                Runtime.CurrentUser = new User { Account = local.UserName, Name = local.UserName, Password = Password, IsPlayerAccount = true };
                LogIning?.Invoke(this, new LogInEventArgs { Step = LogInStep.LogInFinished });

                // Saves the record on the UI thread. LoginRecordSelected is non-null here because
                // OnLogIn only routes to this method with a selected Player record. The steps
                // match SaveLoginInfo.
                AppDispatcher.Invoke(delegate
                {
                    try
                    {
                        var record = LoginRecordSelected;
                        record.Server.PlateformIndex = (int)DataEntry.Instance.DataService.PluginBrand;
                        var acc = record.Accounts.ToList().Find(a => a.Account == Account);
                        if (acc == null)
                        {
                            acc = new LogInAccount { Account = Account };
                            record.Accounts.Add(acc);
                        }
                        // With SavePassword null, the stored password and remember flag stay
                        // unchanged. True stores DESEncrypter.DesEncrypt(Password); false stores
                        // an empty string.
                        if (SavePassword != null)
                        {
                            if ((bool)SavePassword)
                            {
                                acc.Password = DESEncrypter.DesEncrypt(Password);
                            }
                            else
                            {
                                acc.Password = "";
                            }
                            acc.RememberPassword = (bool)SavePassword;
                        }
                        record.LastLogInAccount = acc;
                        LocalParamManager.Config.LoginParameters.LastLoginRecordId = record.GUID;
                    }
                    catch (Exception ex)
                    {
                        Log.Logger.Error("保存登录信息发生异常：" + ex.Message);
                        Log.Logger.Exp(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        private void LogInRemote()
        {
            Runtime.IsPlayerMode = false;
            string serverIP = "", pwd = Password;
            int port = 0;
            DeviceBrands brand = default(DeviceBrands);
            if (LoginRecordSelected != null)
            {
                serverIP = LoginRecordSelected.Server.Address;
                port = LoginRecordSelected.Server.Port;
                brand = LoginRecordSelected.Server.PlateformType;
            }
            else
            {
                string s = ServerAddressEdit;
                var arraya = s.Split(':');
                serverIP = arraya[0];
                // A non-numeric port makes int.Parse throw, and the Task.Run catch in OnLogIn
                // reports that as LogInFaild.
                port = arraya.Count() > 1 ? int.Parse(arraya[1]) : 9966;
            }
            // Login returns a pair: Item1 is the error code and Item2 the message, which is
            // forwarded unchanged on failure.
            var resu = DataEntry.Instance.Login(serverIP, port, Account, pwd, brand, false, LocalParamManager.Config.Normal.Culture);
            if (resu.Item1 == ErrorCodes.Success)
            {
                // If no user matches, a blank User is created. In both cases Account, Password and
                // Name are then overwritten with the typed values.
                Runtime.CurrentUser = UserEntry.Instance.GetByNameAndPwd(Account, pwd);
                if (Runtime.CurrentUser == null) Runtime.CurrentUser = new User();
                Runtime.CurrentUser.Account = Account;
                Runtime.CurrentUser.Password = pwd;
                Runtime.CurrentUser.Name = Account;
                Runtime.CurrentDeviceBrands = brand;
                Log.Logger.Verbose("DataService.SetEventsIgnore(LocalParamManager.Config.Alarm.DeviceEventFilterItems)");
                // The event filter is applied before LoadData, so loading already runs under the
                // configured ignore list.
                DataEntry.Instance.DataService.SetEventsIgnore(LocalParamManager.Config.Alarm.DeviceEventFilterItems);

                bool isSuccess;

                Log.Logger.Verbose("DataEntry.Instance.LoadData()----start");
                // .Result blocks this background thread until loading ends. A false result is not
                // acted on here. FinishLogIn still saves the login and fetches settings, and only
                // then raises LoadDataFailed.
                isSuccess = DataEntry.Instance.LoadData().Result;
                Log.Logger.Verbose("DataEntry.Instance.LoadData()----end");

                // When both helper checks pass, a modal prompt is shown on the UI thread and
                // FinishLogIn runs from there, on the UI thread. Otherwise FinishLogIn runs
                // directly on this background thread.
                if (VSBase.Helper.IsPassWordTip(Account, null) && VSBase.Helper.passwordTest(pwd))
                {
                    //登录账号风险提示
                    AppDispatcher.BeginInvoke(delegate
                    {
                        UCPasswordLowTip talk = new UCPasswordLowTip();
                        WindowEx wx = new WindowEx();
                        bool ok = false;
                        // OK finishes the login and calls the helper again with a non-null value
                        // derived from IsNextTip. It sets ok before Close, so the Closing handler
                        // does not call FinishLogIn a second time.
                        talk.OK += delegate
                        {
                            FinishLogIn(isSuccess, serverIP, port);
                            VSBase.Helper.IsPassWordTip(Account, new bool?(!talk.IsNextTip));
                            ok = true;
                            wx.Close();
                        };
                        wx.Width = 300;
                        wx.Height = 200;
                        wx.Content = talk;
                        wx.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                        // Closing the prompt without pressing OK still calls FinishLogIn, so
                        // dismissing the prompt does not cancel the login.
                        wx.Closing += (s, o) => {
                            if (!ok) { FinishLogIn(isSuccess, serverIP, port);//当为低强度密码 并且X后 保存登录账号密码
                                return; }
                        };
                        wx.ShowDialog();
                    });
                } else
                {
                    FinishLogIn(isSuccess, serverIP, port);
                }
            }
            else
            {
                LogIning?.Invoke(this, new LogInEventArgs { Step = LogInStep.LogInFaild, ErrorCode = resu.Item1, msg = resu.Item2 });
            }
        }

        /// <summary>
        /// Finishes the login in two phases. First it saves the record and account in the config;
        /// exceptions there are only logged. Then, regardless, it pulls server-side settings.
        /// isSuccess only decides which event is raised at the very end.
        /// </summary>
        private void FinishLogIn(bool isSuccess, string serverIP, int port)
        {
            Log.Logger.Verbose("save login info ---begin");
            try
            {
                var recordCur = LoginRecordSelected;
                if (recordCur == null)
                {
                    recordCur = LocalParamManager.Config.LoginParameters.LoginRecords.ToList().Find(s => s.Server != null && s.Server.Address == serverIP);
                }
                if (recordCur == null)
                {
                    recordCur = new LogInRecord();
                    recordCur.Server = new LogInServer { Address = serverIP, Name = serverIP, Port = port };
                    recordCur.Accounts = new ObservableCollection<LogInAccount>();
                    // The add to the bound collection is posted to the dispatcher. recordCur is
                    // the same object either way, so the fields set below appear on it whenever
                    // the add runs.
                    AppDispatcher.BeginInvoke(delegate
                    {
                        LocalParamManager.Config.LoginParameters.LoginRecords.Add(recordCur);
                    });
                }
                recordCur.Server.PlateformIndex = (int)DataEntry.Instance.DataService.PluginBrand;
                var accountHit = recordCur.Accounts.ToList().Find(a => a.Account == Account);
                if (accountHit == null)
                {
                    accountHit = new LogInAccount { Account = Account };
                    // A new account is added to the record's collection through the WPF dispatcher
                    // from a pool thread. The account object is filled and set as LastLogInAccount
                    // right away, before that add runs.
                    ThreadPool.QueueUserWorkItem(state =>
                    {
                        SynchronizationContext.SetSynchronizationContext(new System.Windows.Threading.DispatcherSynchronizationContext(System.Windows.Application.Current.Dispatcher));
                        SynchronizationContext.Current.Post(pl =>
                        {
                            recordCur.Accounts.Add(accountHit);
                        }, null);
                    });
                }
                // Follows the same SavePassword rule as the player path: null leaves the stored
                // values alone.
                if (SavePassword != null)
                {
                    if ((bool)SavePassword)
                    {
                        accountHit.Password = DESEncrypter.DesEncrypt(Password);
                    }
                    else
                    {
                        accountHit.Password = "";
                    }
                    accountHit.RememberPassword = (bool)SavePassword;
                }
                recordCur.LastLogInAccount = accountHit;
                // Init later looks up this GUID to preselect the record at the next start.
                LocalParamManager.Config.LoginParameters.LastLoginRecordId = recordCur.GUID;
            }
            catch (Exception ex)
            {
                Log.Logger.Error("保存登录信息发生异常：" + ex.Message);
                Log.Logger.Exp(ex);
            }
            Log.Logger.Verbose("save login info ---end");

            // Everything from here on runs even when saving the login info failed, because the
            // catch above only logs.
            DataEntry.Instance.DataService.DownLoadLogo(serverIP, port);

            // A null result keeps the CustomAlarm and CustomOilSensor values already on DataEntry.
            var custom = DataEntry.Instance.DataService.GetCustomAlarm();
            if (custom != null)
            {
                DataEntry.Instance.CustomAlarm = custom;
            }
            var customoil = DataEntry.Instance.DataService.GetOilSensor();
            if (customoil != null)
            {
                DataEntry.Instance.CustomOilSensor = customoil;
            }
            // The executable's configuration is opened before the map-key loop, so the AppSettings
            // writes below go to this Config object.
            DataEntry.Instance.DataService.Config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            var locations = DataEntry.Instance.DataService.GetMapDefaultLocaltion();
            // A first element of -1000 means no default location is given. Otherwise element 0 is
            // stored as longitude and element 1 as latitude.
            if (locations[0] != -1000)
            {
                LocalParamManager.Config.GIS.LatLng.Lat = locations[1];
                LocalParamManager.Config.GIS.LatLng.Lng = locations[0];
            }


            // Each entry whose value matches one of five provider ids writes its key into that
            // provider's AppSettings entry and passes it to SetKeyValue. A blank key sets the
            // setting to an empty string, yet SetKeyValue still receives the original key.
            var mapkeys = DataEntry.Instance.DataService.getSeletctMapKey();
            mapkeys.ForEach(map =>
            {
                //请求ak 写入配置文件
                if (map.value == (int)MapProviders.Google)
                {
                    var key = map.mapkey;
                    if (!string.IsNullOrWhiteSpace(key))
                    {
                        DataEntry.Instance.DataService.Config.AppSettings.Settings["googlekey"].Value = key;
                        DataEntry.Instance.DataService.SetKeyValue(key, (int)MapProviders.Google);
                    }
                    else
                    {
                        DataEntry.Instance.DataService.Config.AppSettings.Settings["googlekey"].Value = "";
                        DataEntry.Instance.DataService.SetKeyValue(key, (int)MapProviders.Google);
                    }
                }
                if (map.value == (int)MapProviders.GoogleUnauthorized)
                {
                    var key = map.mapkey;
                    if (!string.IsNullOrWhiteSpace(key))
                    {
                        DataEntry.Instance.DataService.Config.AppSettings.Settings["googleUnauthorizedkey"].Value = key;
                        DataEntry.Instance.DataService.SetKeyValue(key, (int)MapProviders.GoogleUnauthorized);
                    }
                    else
                    {
                        DataEntry.Instance.DataService.Config.AppSettings.Settings["googleUnauthorizedkey"].Value = "";
                        DataEntry.Instance.DataService.SetKeyValue(key, (int)MapProviders.GoogleUnauthorized);
                    }
                }

                if (map.value == (int)MapProviders.Baidu)
                {
                    var key = map.mapkey;
                    if (!string.IsNullOrWhiteSpace(key))
                    {
                        DataEntry.Instance.DataService.Config.AppSettings.Settings["baidukey"].Value = key;
                        DataEntry.Instance.DataService.SetKeyValue(key, (int)MapProviders.Baidu);
                    }
                    else
                    {
                        DataEntry.Instance.DataService.Config.AppSettings.Settings["baidukey"].Value = "";
                        DataEntry.Instance.DataService.SetKeyValue(key, (int)MapProviders.Baidu);
                    }
                }

                if (map.value == (int)MapProviders.Bing)
                {
                    var key = map.mapkey;
                    if (!string.IsNullOrWhiteSpace(key))
                    {
                        DataEntry.Instance.DataService.Config.AppSettings.Settings["bingkey"].Value = key;
                        DataEntry.Instance.DataService.SetKeyValue(key, (int)MapProviders.Bing);
                    }
                    else
                    {
                        DataEntry.Instance.DataService.Config.AppSettings.Settings["bingkey"].Value = "";
                        DataEntry.Instance.DataService.SetKeyValue(key, (int)MapProviders.Bing);
                    }
                }

                if (map.value == (int)MapProviders.Yandex)
                {
                    var key = map.mapkey;
                    if (!string.IsNullOrWhiteSpace(key))
                    {
                        DataEntry.Instance.DataService.Config.AppSettings.Settings["yandexkey"].Value = key;
                        DataEntry.Instance.DataService.SetKeyValue(key, (int)MapProviders.Yandex);
                    }
                    else
                    {
                        DataEntry.Instance.DataService.Config.AppSettings.Settings["yandexkey"].Value = "";
                        DataEntry.Instance.DataService.SetKeyValue(key, (int)MapProviders.Yandex);
                    }
                }
            });

            // A provider is chosen only if none is configured: the entry flagged isdefault, else
            // the first entry. An empty list leaves MapProviders.NULL.
            if (LocalParamManager.Config.GIS.MapProvider == MapProviders.NULL)
            {
                var map = mapkeys.FirstOrDefault(d => d.isdefault) ?? mapkeys.FirstOrDefault();
                if (map != null)
                    LocalParamManager.Config.GIS.MapProvider = (MapProviders)map.value;
            }
            DataEntry.Instance.DataService.GetAllDrivers();

            // LoadDataFailed is raised only after all the fetches above. The heartbeat starts only
            // on success, after LogInFinished.
            if (!isSuccess)
            {
                LogIning?.Invoke(this, new LogInEventArgs { Step = LogInStep.LogInFaild, ErrorCode = ErrorCodes.LoadDataFailed });
                return;
            }
            LogIning?.Invoke(this, new LogInEventArgs { Step = LogInStep.LogInFinished });
            DataEntry.Instance.DataService.StartHeartBeat();
        }

        /// <summary>
        /// Adds a placeholder record with a loopback address and port 9966 for the user to edit.
        /// </summary>
        private void OnAddServer()
        {
            try
            {
                LocalParamManager.Config.LoginParameters.LoginRecords.Add(new LogInRecord { Accounts = new ObservableCollection<LogInAccount>(), Server = new LogInServer { Address = "127.0.0.1", Port = 9966, Name = "new server" } });
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// Removes every saved record; LastLoginRecordId is left as it was.
        /// </summary>
        private void OnClearServers()
        {
            try
            {
                LocalParamManager.Config.LoginParameters.LoginRecords.Clear();
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// The command parameter is ignored unless it is a LogInRecord.
        /// </summary>
        private void OnDeleteServer(object server)
        {
            try
            {
                if (server is LogInRecord s)
                {
                    LocalParamManager.Config.LoginParameters.LoginRecords.Remove(s);
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }


        #endregion 命令

        #region 属性
        /// <summary>
        /// TopBegin and TopEnd are only stored and announced here; nothing else in this class reads
        /// them.
        /// </summary>
        private double _topBegin;
        public double TopBegin
        {
            get { return _topBegin; }
            set
            {
                _topBegin = value;
                OnPropertyChanged("TopBegin");
            }
        }
        private double _topEnd;
        public double TopEnd
        {
            get { return _topEnd; }
            set
            {
                _topEnd = value;
                OnPropertyChanged("TopEnd");
            }
        }
        private string _account;
        public string Account
        {
            get { return _account; }
            set
            {
                _account = value;
                OnPropertyChanged("Account");
            }
        }

        private string _pwd;
        public string Password
        {
            get { return _pwd; }
            set
            {
                _pwd = value;
                OnPropertyChanged("Password");
            }
        }

        private string _serverAddressEdit;
        public string ServerAddressEdit
        {
            get { return _serverAddressEdit; }
            set
            {
                _serverAddressEdit = value;
                OnPropertyChanged("ServerAddressEdit");
            }
        }

        private System.Windows.Media.ImageSource _logoImage;
        public System.Windows.Media.ImageSource LogoImage
        {
            get { return _logoImage; }
            set
            {
                _logoImage = value;
                OnPropertyChanged("LogoImage");
            }
        }

        public string VersionInfo
        {
            get
            {
                return "1.8.6.230814";
            }
        }

        private string _VersionDetail;
        /// <summary>
        /// Built on each read from Runtime.VersionInfo with a "v" prefix; the backing field below
        /// it is not used.
        /// </summary>
        public string VersionDetail
        {
            get
            {
                return "v" + Runtime.VersionInfo;
            }
        }

        private LogInRecord _logInRecordSelected;
        /// <summary>
        /// Points Accounts at the record's own collection, so accounts added to the record show up
        /// in the list; a null record gets a fresh empty collection. It then selects the last-used
        /// account by GUID, whose setter fills the credentials. Otherwise it clears them unless
        /// IsValidating is set.
        /// </summary>
        public LogInRecord LoginRecordSelected
        {
            get => _logInRecordSelected;
            set
            {
                _logInRecordSelected = value;
                OnPropertyChanged(nameof(LoginRecordSelected));
                try
                {
                    Accounts = value == null ? new ObservableCollection<LogInAccount>() : value.Accounts;
                    if (value == null)
                    {
                        if (!IsValidating)
                        {
                            Account = "";
                            Password = "";
                            SavePassword = false;
                        }
                        return;
                    }
                    else if (value.Accounts != null && value.Accounts.Count > 0 && value.LastLogInAccount != null)
                    {
                        // If no account with that GUID exists, Find returns null. The account
                        // setter then clears Password and SavePassword but keeps Account.
                        LogInAccountSelected = value.Accounts.ToList().Find(a => a.GUID == value.LastLogInAccount.GUID);
                    }
                    else
                    {
                        if (!IsValidating)
                        {
                            Account = "";
                            Password = "";
                            SavePassword = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Logger.Exp(ex);
                }
            }
        }

        private LogInAccount _logInAccountSelected;
        /// <summary>
        /// A null account clears only Password and SavePassword, so a typed account name survives.
        /// A non-null account fills all three, decrypting the password only when RememberPassword
        /// is set.
        /// </summary>
        public LogInAccount LogInAccountSelected
        {
            get => _logInAccountSelected;
            set
            {
                _logInAccountSelected = value;
                OnPropertyChanged(nameof(LogInAccountSelected));
                if (IsValidating)
                {
                    return;
                }
                if (value == null)
                {
                    Password = "";
                    SavePassword = false;
                    return;
                }
                Account = value?.Account;
                Password = value.RememberPassword ? DESEncrypter.DesDecrypt(value.Password) : "";
                SavePassword = value.RememberPassword;
            }
        }

        private bool? _savePwd = false;
        /// <summary>
        /// Nullable: null means neither login path touches the stored password or remember flag.
        /// </summary>
        public bool? SavePassword
        {
            get => _savePwd;
            set => SetProperty(ref _savePwd, value);
        }
        private ObservableCollection<LogInRecord> _logInRecords;
        public ObservableCollection<LogInRecord> LogInRecords
        {
            get => _logInRecords;
            set
            {
                _logInRecords = value;
                OnPropertyChanged(nameof(LogInRecords));
            }
        }

        private ObservableCollection<LogInAccount> _accounts;
        public ObservableCollection<LogInAccount> Accounts
        {
            get => _accounts;
            set
            {
                _accounts = value;
                OnPropertyChanged(nameof(Accounts));
            }
        }

        private ObservableCollection<LanaguageInfo> _langs;
        public ObservableCollection<LanaguageInfo> Langs
        {
            get => _langs;
            set
            {
                _langs = value;
                OnPropertyChanged(nameof(Langs));
            }
        }

        private ObservableCollection<PlateformProtocolItem> _protocols;
        public ObservableCollection<PlateformProtocolItem> Protocols
        {
            get => _protocols;
            set
            {
                _protocols = value;
                OnPropertyChanged(nameof(Protocols));
            }
        }

        private int _dataGridSelectIndex;
        /// <summary>
        /// Index 0 makes the grid column read-only and any other index editable. The flag is set
        /// before this property's own notification.
        /// </summary>
        public int DataGridSelectIndex
        {
            get { return _dataGridSelectIndex; }
            set
            {
                _dataGridSelectIndex = value;
                if (value == 0)
                {
                    DataGridColumnReadOnly = true;
                }
                else
                {
                    DataGridColumnReadOnly = false;
                }
                OnPropertyChanged("DataGridSelectIndex");
            }
        }

        private bool _dataGridColumnReadOnly;
        public bool DataGridColumnReadOnly
        {
            get { return _dataGridColumnReadOnly; }
            set
            {
                _dataGridColumnReadOnly = value;
                OnPropertyChanged("DataGridColumnReadOnly");
            }
        }
        #endregion 属性

        #region 方法

        /// <summary>
        /// Order matters here. The saved player record and one language are removed before the
        /// collections are bound. Selecting the last record runs the setter cascade, and the
        /// explicit fill from LastLogInAccount then runs on top of it. Failures are logged and
        /// rethrown to the caller.
        /// </summary>
        public void Init()
        {
            try
            {
                // FirstOrDefault means only the first Player-mode record is removed on each call.
                var localRecord = LocalParamManager.Config.LoginParameters.LoginRecords.FirstOrDefault(c => c.LogInMode == LogInMode.Player);
                if (localRecord != null)
                {
                    LocalParamManager.Config.LoginParameters.LoginRecords.Remove(localRecord);
                }

                // Removes the first language whose Culture value equals 147 before Langs is filled
                // from the same list.
                var enUS = LocalParamManager.CulturesConfig.Langs.FirstOrDefault(s => (int)s.Culture == 147);
                if (enUS != null)
                {
                    LocalParamManager.CulturesConfig.Langs.Remove(enUS);
                }
                LogInRecords = LocalParamManager.Config.LoginParameters.LoginRecords;
                LoginRecordSelected = LocalParamManager.Config.LoginParameters.LoginRecords.ToList().Find(s => s.GUID == LocalParamManager.Config.LoginParameters.LastLoginRecordId);
                LogInAccount acct = null;
                if (LoginRecordSelected != null)
                {
                    acct = LoginRecordSelected.LastLogInAccount;
                    if (acct != null)
                    {
                        Account = acct.Account;
                        // When the password is not remembered, Password keeps whatever the setter
                        // cascade left in it.
                        if (acct.RememberPassword)
                            Password = DESEncrypter.DesDecrypt(acct.Password);
                        SavePassword = acct.RememberPassword;
                    }
                }
                Langs.Clear();
                Langs.AddRange(LocalParamManager.CulturesConfig.Langs);
                LogoImage = Icons.GetLogoImage("logoLogin.dat");
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Match the same conditions as the lambdas in OnLogInLocal: user name alone, and user name
        /// with password.
        /// </summary>
        private bool PlayerAcount(PlayerAccountInfo a)
        {
            return a.UserName == Account;
        }

        private bool PlayerUserPsd(PlayerAccountInfo a)
        {
            return a.UserName == Account && a.Password == Password;
        }
        /// <summary>
        /// 保存登录信息
        /// </summary>
        private void SaveLoginInfo()
        {
            try
            {
                // Assumes a selected record. A null record throws NullReferenceException, which
                // the catch below only logs. The steps match the dispatcher block in OnLogInLocal.
                var record = LoginRecordSelected;

                // Stores the data service's PluginBrand as an integer on the record's server.
                record.Server.PlateformIndex = (int)DataEntry.Instance.DataService.PluginBrand;
                var acc = record.Accounts.ToList().Find(a => a.Account == Account);
                if (acc == null)
                {
                    acc = new LogInAccount { Account = Account };
                    record.Accounts.Add(acc);
                }
                if (SavePassword != null)
                {
                    if ((bool)SavePassword)
                    {
                        acc.Password = DESEncrypter.DesEncrypt(Password);
                    }
                    else
                    {
                        acc.Password = "";
                    }
                    acc.RememberPassword = (bool)SavePassword;
                }
                record.LastLogInAccount = acc;
                LocalParamManager.Config.LoginParameters.LastLoginRecordId = record.GUID;
            }
            catch (Exception ex)
            {
                Log.Logger.Error("保存登录信息发生异常：" + ex.Message);
                Log.Logger.Exp(ex);
            }
        }
        #endregion 方法
    }
}
