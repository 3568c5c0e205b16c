/*
 * Holds the server, local network, Wi-Fi, dial-up and upgrade parameter sections of one device for
 * binding, and writes a chosen section back to it. Navigating here clears the sections and records
 * the device and the item index to scroll to. A worker task then reads the five sections one after
 * another, merging each reply into the shared LocalRuntime.DevConfig before copying the merged
 * result into the properties. Config results published on the event aggregator are also copied in,
 * on the UI thread.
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
using WELTEVIA.Controls.TipBox;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Services;
using WELTEVIA.Infrastructure;
using static WELTEVIA.Infrastructure.Runtime;
using WELTEVIA.Model;
using WELTEVIA.Model.DevParam;
using VSBase;
using VSBase.Log;

namespace WELTEVIA.Config.Views.DeviceParams
{
    [Export]
    class UCDPNetworkViewModel : BindableBase, INavigationAware
    {
        private DPItemServer _server;
        public DPItemServer Server
        {
            get { return _server; }
            set { _server = value; OnPropertyChanged("Server"); }
        }

        private DPItemLocal _local;
        public DPItemLocal Local
        {
            get { return _local; }
            set { _local = value; OnPropertyChanged("Local"); }
        }

        private DPItemWifi _wifi;
        public DPItemWifi Wifi { get => _wifi; set { _wifi = value; OnPropertyChanged("Wifi"); } }

        DPItemDialup _dialup;
        public DPItemDialup Dialup { get => _dialup; set { _dialup = value; OnPropertyChanged("Dialup"); } }

        private DPItemUpgrade _Upgrade;
        public DPItemUpgrade Upgrade { get => _Upgrade; set { _Upgrade = value; OnPropertyChanged("Upgrade"); } }


        /// <summary>
        /// This is the device set by the latest navigation; OnSetting sends to it and the reads
        /// query it.
        /// </summary>
        Device _dev = null;
        public UCDPNetworkViewModel()
        {
            // A section missing from a published result keeps its current value, and any exception
            // while copying is swallowed.
            Runtime.EventAggregator.GetEvent<DeviceConfigResultEvent>().Subscribe(evtArg =>
            {
                try
                {
                    ConfigRoot cfg = evtArg.Config as ConfigRoot;
                    if (cfg != null)
                    {
                        this.Server = cfg.Server ?? this.Server;
                        this.Local = cfg.NetLocal ?? this.Local;
                        this.Wifi = cfg.Wifi ?? this.Wifi;
                        this.Dialup = cfg.Dialup ?? this.Dialup;
                        this.Upgrade = cfg.Upgrade ?? this.Upgrade;
                    }
                }
                catch (Exception)
                {
                }
            }, ThreadOption.UIThread);

            // The command parameter is the section's file name, such as "wifi.xml".
            this.SettingCommand = new DelegateCommand<object>(this.OnSetting);
        }

        public ICommand SettingCommand { get; private set; }

        /// <summary>
        /// 配置项的显示初始坐标Index
        /// </summary>
        internal int ConfigItemIndexFirstLoad { get; set; }

        /// <summary>
        /// The callback handed to SetDeviceConfig closes the working tip and counts a non-null
        /// returned config as success. A false return from SetDeviceConfig, or a file name matching
        /// none of the five branches, leaves hasValue false and shows the failure tip at once.
        /// </summary>
        void OnSetting(object xmlFileName)
        {
            try
            {
                // A null or blank parameter returns before any tip is shown.
                if (xmlFileName == null || string.IsNullOrWhiteSpace(xmlFileName.ToString()))
                    return;

                var dt = DataEntry.Instance.DataService;
                MessageTip.ShowWorkingTip(this.GetLangText("msgDeviceParamsApplying"));

                bool hasValue = false;
                Action<Device, IConfig> fun = (s, e) =>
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
                };

                if (xmlFileName.ToString() == "server.xml")
                {
                    hasValue = dt.SetDeviceConfig(_dev, this.Server, fun);
                }
                else if (xmlFileName.ToString() == "local.xml")
                {
                    hasValue = dt.SetDeviceConfig(_dev, this.Local, fun);
                }
                else if (xmlFileName.ToString() == "wifi.xml")
                {
                    hasValue = dt.SetDeviceConfig(_dev, this.Wifi, fun);
                }
                else if (xmlFileName.ToString() == "dialup.xml")
                {
                    hasValue = dt.SetDeviceConfig(_dev, this.Dialup, fun);
                }
                else if (xmlFileName.ToString() == "upgrade.xml")
                {
                    hasValue = dt.SetDeviceConfig(_dev, this.Upgrade, fun);
                }

                if (!hasValue)
                {
                    MessageTip.CloseWorkingTip();
                    MessageTip.ShowTipCenter(this.GetLangText("msgSetParamsFailed"));
                }
            }
            catch (Exception sex)
            {
                Logger.Exp(sex);
                MessageTip.ShowTipCenter(this.GetLangText("msgSetParamsFailed"));
            }
        }

        private Visibility _IsVisibility;
        public Visibility IsVisibility { get => _IsVisibility; set { _IsVisibility = value; OnPropertyChanged("IsVisibility"); } }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            try
            {
                // Clearing first means a section the new device does not return stays null rather
                // than showing the previous device's value, because LoadConfig keeps the current
                // value only when the new one is null.
                this.Clear();

                var device = navigationContext.Parameters["device"] as Device;
                // A missing viewItemIndex gives 0. A present value must be a boxed int, or the
                // cast throws into the outer catch.
                this.ConfigItemIndexFirstLoad = navigationContext.Parameters["viewItemIndex"] == null ? 0 : (int)navigationContext.Parameters["viewItemIndex"];

                this._dev = device;
                // A fresh gate per navigation, so a read left waiting from an earlier visit cannot
                // hold up this one.
                // Gate that lets only one config read be outstanding at a time; each read takes it and
                // its callback gives it back.
                var gate = new Semaphore(1, 1);
                MessageTip.ShowWorkingTip(this.GetLangText("msgDevConfigDataLoading"));
                // The reads run on a worker task so the UI thread is not blocked while waiting on
                // the gate. The working tip is closed there once every reply is in, or on error.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // Sections are read in this fixed order, one at a time.
                        List<ConfigCatalog> reads = new List<ConfigCatalog>() {
                            ConfigCatalog.Server,
                            ConfigCatalog.NetLocal,
                            ConfigCatalog.Wifi,
                            ConfigCatalog.DialUp,
                            ConfigCatalog.Upgrade
                        };

                        foreach (var item in reads)
                        {
                            // The first pass takes the gate at once; each later pass waits for the
                            // previous read's callback to give it back.
                            gate.WaitOne();
                            // A read that is not sent calls back nothing, so its gate is given
                            // back here.
                            if (!DataEntry.Instance.DataService.GetDeviceConfigAsync(_dev, item, (d, cfg) =>
                            {
                                ConfigRoot cr = cfg as ConfigRoot;
                                if (cr != null)
                                {
                                    // Replies merge into the shared LocalRuntime.DevConfig, not
                                    // into this view model, so the bound properties change only
                                    // after the loop.
                                    LocalRuntime.DevConfig.MergeRoot(cr);
                                }
                                gate.Release();
                            }))
                                gate.Release();
                        }

                        // This takes the gate a sixth time, which succeeds only after the fifth
                        // read has released it, so LoadConfig sees every merged reply. The gate is
                        // not given back afterwards.
                        gate.WaitOne();
                        // This runs on the worker thread, not the UI thread.
                        this.LoadConfig(LocalRuntime.DevConfig);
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
                MessageTip.ShowTipCenter(this.GetLangText("msgOperationFaild"));
                MessageTip.CloseWorkingTip();
            }
        }

        /// <summary>
        /// Each section is replaced only when cfg carries it; otherwise the current value stays.
        /// </summary>
        public void LoadConfig(ConfigRoot cfg)
        {
            this.Server = cfg.Server ?? this.Server;
            this.Local = cfg.NetLocal ?? this.Local;
            this.Wifi = cfg.Wifi ?? this.Wifi;
            this.Dialup = cfg.Dialup ?? this.Dialup;
            this.Upgrade = cfg.Upgrade ?? this.Upgrade;
        }

        /// <summary>
        /// Returning true lets Prism reuse this instance for every navigation request.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }


        /// <summary>
        /// Each null assignment raises its change notification, so the bound controls empty as
        /// well.
        /// </summary>
        public void Clear()
        {
            Server = null;
            Local = null;
            Wifi = null;
            Dialup = null;
            Upgrade = null;
        }
    }
}
