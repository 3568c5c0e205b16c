/*
 * Holds the GPS angle parameter section of one device and writes it back on command. On navigation
 * a worker task reads the single GpsAngle section under the same one-at-a-time gate as the network
 * view, merges the reply into LocalRuntime.DevConfig and then loads it. Results published on the
 * event aggregator are loaded on the UI thread as well. The section is replaced only when a config
 * carries it.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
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
    class UCGpsAngleViewModel : BindableBase, INavigationAware
    {
        private DPItemGpsAngle _gpsAngle;
        public DPItemGpsAngle GpsAngle
        {
            get { return _gpsAngle; }
            set { _gpsAngle = value; OnPropertyChanged("GpsAngle"); }
        }

        Device _dev = null;
        public UCGpsAngleViewModel()
        {
            Runtime.EventAggregator.GetEvent<DeviceConfigResultEvent>().Subscribe(evtArg =>
            {
                // Errors while loading a published result are swallowed.
                try
                {
                    ConfigRoot cfg = evtArg.Config as ConfigRoot;
                    if (cfg != null)
                    {
                        this.LoadConfig(cfg);
                    }
                }
                catch (Exception)
                {
                }
            }, ThreadOption.UIThread);

            this.SettingCommand = new DelegateCommand<object>(this.OnSetting);
        }

        public void LoadConfig(ConfigRoot cfg)
        {
            if (cfg.GpsAngleConfig != null)
            {
                this.GpsAngle = cfg.GpsAngleConfig;
            }
        }


        public ICommand SettingCommand { get; private set; }

        void OnSetting(object xmlFileName)
        {
            try
            {
                if (xmlFileName == null || string.IsNullOrWhiteSpace(xmlFileName.ToString()))
                    return;

                // With no section loaded there is nothing to send, so the not-supported tip shows
                // before any working tip opens.
                if (GpsAngle == null)
                {
                    MessageTip.ShowTipCenter(this.GetLangText("strNotSupport"));
                    return;
                }

                var dt = DataEntry.Instance.DataService;
                MessageTip.ShowWorkingTip(this.GetLangText("msgDeviceParamsApplying"));

                bool hasValue = false;
                // A non-null config in the reply counts as success.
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

                if (xmlFileName.ToString() == "gpsangle.xml")
                {
                    // act is zeroed on the bound object itself before sending, so the value the UI
                    // shows changes too.
                    this.GpsAngle.act = 0;
                    hasValue = dt.SetDeviceConfig(_dev, this.GpsAngle, fun);
                }

                // A false return, or any file name other than "gpsangle.xml", ends here with the
                // failure tip.
                if (!hasValue)
                {
                    MessageTip.CloseWorkingTip();
                    MessageTip.ShowTipCenter(this.GetLangText("msgSetParamsFailed"));
                }
            }
            catch (Exception sex)
            {
                Logger.Exp(sex);
                MessageTip.ShowTip(this.GetLangText("msgSetParamsFailed"));
            }
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            try
            {
                this.Clear();

                var device = navigationContext.Parameters["device"] as Device;
                var sema = new Semaphore(1, 1);
                // When an IsWin parameter is present the loading tip is not shown, though
                // CloseWorkingTip is still called later.
                if (navigationContext.Parameters["IsWin"]==null)
                {
                    MessageTip.ShowWorkingTip(this.GetLangText("msgDevConfigDataLoading"));
                }
                this._dev = device;
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // With one catalog, the loop takes the gate once and the final WaitOne
                        // waits for that single reply.
                        var reads = new ConfigCatalog[]
                        {
                            ConfigCatalog.GpsAngle
                        };

                        foreach (var item in reads)
                        {
                            sema.WaitOne();
                            // The read goes through the data service cast to IDataServer and uses
                            // the local device, not _dev.
                            var ch = DataEntry.Instance.DataService as IDataServer;
                            // A read that is not sent calls back nothing, so the gate is given back here.
                            if (!ch.GetDeviceConfigAsync(device, item, (d, cfg) =>
                            {
                                ConfigRoot cr = cfg as ConfigRoot;
                                if (cr != null)
                                {
                                    LocalRuntime.DevConfig.MergeRoot(cr);
                                }
                                sema.Release();
                            }))
                                sema.Release();
                        }

                        // This succeeds once the GpsAngle read's callback, or the unsent branch,
                        // has released the gate; LoadConfig then runs on the worker thread.
                        sema.WaitOne();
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
                MessageTip.CloseWorkingTip();
                MessageTip.ShowTipCenter(this.GetLangText("msgOperationFaild"));
            }
        }

        /// <summary>
        /// Returning true lets Prism reuse this view model for every navigation.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        /// <summary>
        /// Nothing is reset here, so a GpsAngle from an earlier device stays until a read or
        /// published result replaces it.
        /// </summary>
        public void Clear()
        {
        }
    }
}
