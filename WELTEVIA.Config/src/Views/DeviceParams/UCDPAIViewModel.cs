/*
 * Holds the AI settings page state for one device: chip id, authorization state, and the DMS and
 * ADAS settings. The page fills this state in two ways. On navigation it makes three requests in
 * sequence. Whenever a DeviceConfigResultEvent carries a ConfigRoot, it refreshes from that too.
 * Both paths end in LoadConfig, which replaces the four bindable properties. SettingCommand sends
 * DMS or ADAS to the device from the last navigation, and LinkageSettingCommand opens a modal
 * action-settings window for one DMSInfo.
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
    [Export]
    class UCDPAIViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Device from the "device" navigation parameter; OnSetting sends to it, so OnNavigatedTo
        /// must run before SettingCommand is used.
        /// </summary>
        Device _dev = null;
        private ADAS _ADAS = null;
        private DMS _DMS;
        private string _chipid;
        /// <summary>
        /// Raw authorization code as received; the AuthState getter turns it into display text.
        /// </summary>
        private string _authState;
        public UCDPAIViewModel()
        {
            //订阅配置信息更新事件
            Runtime.EventAggregator.GetEvent<DeviceConfigResultEvent>().Subscribe(e =>
            {
                // The handler runs on the UI thread; exceptions are swallowed and results other
                // than ConfigRoot are ignored.
                try
                {
                    if (e.Config is ConfigRoot config)
                    {
                       LoadConfig(config);
                    }
                }
                catch { }
            }, ThreadOption.UIThread);
            LinkageSettingCommand = new DelegateCommand<DMSInfo>(LinkageSetting);
            SettingCommand = new DelegateCommand<object>(OnSetting);
        }

        /// <summary>
        /// Null groups are assigned as they are, so a config without DMS or ADAS clears them; a
        /// missing aiAuth gives a null chip id and an AuthState of the unknown text.
        /// </summary>
        public void LoadConfig(ConfigRoot cfg)
        {
            Chipid = cfg.aiAuth?.chipid;
            AuthState = cfg.aiAuth?.authState;
            DMS = cfg.DMS;
            ADAS = cfg.ADAS;
        }
        public ICommand LinkageSettingCommand { get; private set; }
        void LinkageSetting(DMSInfo dmsinfo)
        {
            var tabarams = new NavigationParameters();
            tabarams.Add("DMSInfo", dmsinfo);
            // The window is built and shown through the dispatcher; ShowDialog is modal, so the
            // posted work ends only when the 500x260 topmost window closes.
            AppDispatcher.BeginInvoke(() =>
            {
                WindowEx w = new WindowEx() { Content = new UCDPAIActionSeting(dmsinfo), Height = 260, Width = 500, SizeToContent = SizeToContent.Manual, Topmost = true,Title="".GetLangText("strEventActionSeting") };
                w.ShowDialog();
            });
        }
        public ICommand SettingCommand { get; private set; }
        internal int ConfigItemIndexFirstLoad { get; set; } = 0;//导航到此视图时，滚动到目标配置项位置

        /// <summary>
        /// The parameter names the group to send: "DMS.xml" sends DMS and "ADAS.xml" sends ADAS. A
        /// null or blank value does nothing, and any other name leaves isOk false and reports
        /// failure.
        /// </summary>
        private void OnSetting(object xmlFileName)
        {
            try
            {
                if (xmlFileName == null || string.IsNullOrWhiteSpace(xmlFileName.ToString())) return;
                // Nothing is sent while DMS and ADAS have the same chn value; only a tip is shown.
                // Both groups must already be loaded, since both are read here.
                if(DMS.chn==ADAS.chn)
                {
                    MessageTip.ShowTipCenter(this.GetLangText("strCHN")); return;
                }
                var dataServer = DataEntry.Instance.DataService;
                MessageTip.ShowWorkingTip(this.GetLangText("msgDeviceParamsApplying"));
                bool isOk = false;
                // Runs when the device answers; a non-null config counts as success.
                Action<Device, IConfig> callback = new Action<Device, IConfig>((s, e) =>
                {
                    MessageTip.CloseWorkingTip();
                    if (e != null)
                        MessageTip.ShowTipCenter(this.GetLangText("msgSetParamsSuccess"));
                    else
                        MessageTip.ShowTipCenter(this.GetLangText("msgSetParamsFailed"));
                });
                if (xmlFileName.ToString() == "DMS.xml") { isOk = dataServer.SetDeviceConfig(_dev, DMS, callback); }
                else if (xmlFileName.ToString() == "ADAS.xml") { isOk = dataServer.SetDeviceConfig(_dev, ADAS, callback); }
                // A request that was not accepted is reported at once, and the working tip opened
                // above is closed.
                if (!isOk)
                {
                    MessageTip.CloseWorkingTip();
                    MessageTip.ShowTipCenter(this.GetLangText("msgSetParamsFailed"));
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                MessageTip.ShowTip(this.GetLangText("msgSetParamsFailed"));
            }
        }
        internal void AccountApply(bool enable, string adminPwd, string userPwd)
        {
        }

        public ADAS ADAS
        {
            get { return _ADAS; }
            set { _ADAS = value; OnPropertyChanged("ADAS"); }
        }
        public DMS DMS
        {
            get { return _DMS; }
            set { _DMS = value; OnPropertyChanged("DMS"); }
        }
        public string Chipid
        {
            get { return _chipid; }
            set { _chipid = value; OnPropertyChanged("Chipid"); }
        }
        /// <summary>
        /// The getter returns display text, not the stored code: "0" gives the unauthorized text,
        /// "1" DMS, "2" DMS+ADAS, "3" ADAS, and anything else, null included, the unknown text.
        /// Writing the read value back would store that text.
        /// </summary>
        public string AuthState
        {
            get
            {
                switch (_authState)
                {
                    case "0": return "".GetLangText("strUnauthorized");
                    case "1": return "DMS";
                    case "2": return "DMS+ADAS";
                    case "3": return "ADAS";
                    default: return "".GetLangText("strUnknown");
                }
            }
            set { _authState = value; OnPropertyChanged("AuthState"); }
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            try
            {
                Clear();
                var dev = navigationContext.Parameters["device"] as Device;
                // When present, viewItemIndex must be a boxed int; when absent, 0 is used.
                this.ConfigItemIndexFirstLoad = navigationContext.Parameters["viewItemIndex"] == null ? 0 : (int)navigationContext.Parameters["viewItemIndex"];
                _dev = dev;
                Semaphore loadSema = new Semaphore(1, 1);
                // The working tip is shown only when no "IsWin" parameter is passed, but it is
                // closed at the end either way.
                if (navigationContext.Parameters["IsWin"] == null)
                {
                    MessageTip.ShowWorkingTip(this.GetLangText("msgDevConfigDataLoading"));
                }
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        var configlist = new List<ConfigCatalog>();
                        configlist.Add(ConfigCatalog.AiAuth);
                        configlist.Add(ConfigCatalog.ADAS);
                        configlist.Add(ConfigCatalog.DMS);
                        foreach (var config in configlist)
                        {
                            // One group per request, in list order, each merged into DevConfig before
                            // the next is asked for. A request that is not sent calls back nothing
                            // and gives the permit back here.
                            loadSema.WaitOne();
                            if (!DataEntry.Instance.DataService.GetDeviceConfigAsync(_dev, config, (d, cfg) =>
                            {
                                if (cfg is ConfigRoot rootCfg) LocalRuntime.DevConfig.MergeRoot(rootCfg);
                                loadSema.Release();
                            }))
                                loadSema.Release();
                        }
                        // Takes the permit that the last callback returns, so LoadConfig sees all
                        // three groups merged; this runs on the task's thread, not the UI thread.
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
        /// Returning true lets Prism reuse this instance for every navigation to the view.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }

        public void Clear()
        {
           
        }
    }
}
