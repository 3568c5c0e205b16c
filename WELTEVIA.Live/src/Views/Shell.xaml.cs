using GISCore;
using Microsoft.Practices.ServiceLocation;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WELTEVIA.Controls;
using WELTEVIA.Controls.Base;
using WELTEVIA.Controls.Bussiness;
using WELTEVIA.Controls.DeviceTree;
using WELTEVIA.Controls.Maps;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.Controls.Video;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Events;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.DeviceParam.Views;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.Events;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Live.Events;
using WELTEVIA.Live.ViewModels;
using WELTEVIA.Model;
using VSBase;
using VSBase.Log;

namespace WELTEVIA.Live.Views
{
    /// <summary>
    /// Shell.xaml 的交互逻辑
    /// </summary>
    [Export("ModuleLive")]
    public partial class Shell : UserControl
    {
        #region Import/Export

        /// <summary>
        /// 事件聚合器。
        /// </summary>
        [Import]
        IEventAggregator _eventAggregator;

        /// <summary>
        /// 模块管理器。
        /// </summary>
        [Import]
        IModuleManager _moduleMng;

        /// <summary>
        /// 音视频服务。
        /// </summary>
        IAudioService _audioService;

        #endregion

        #region Fileds

        /// <summary>
        /// Set to false on the first Loaded, so the one-time setup never runs twice.
        /// </summary>
        bool _firstLoad = true;

        /// <summary>
        /// 地图是否已经加载完成。
        /// </summary>
        bool _mapLoaded = false;

        /// <summary>
        /// 当前视图模式。
        /// </summary>
        ViewModes _curViewMode = ViewModes.VideoMap;

        #endregion

        #region Ctrls

        UCDeviceTree _ucDeviceTree;

        UCMap _ucMap;

        UCCellGrid _ucVideo;

        UCPTZ _ucPTZ;

        UCDeviceInfo _ucDevInfo;

        UCPagePanel _leftButtonItems;

        ContextMenu _contextMenuVehicleTreeNode;

        ContextMenu _contextMenuChannelTreeNode;
        
        ContextMenu _contextMenuVehicleOnMap;

        MenuItem _menuiLockVehicle;

        #endregion

        #region Constructors
        [ImportingConstructor]
        public Shell(IAudioService audioService)
        {
            InitializeComponent();

            this.Loaded += Shell_Loaded;

            #region 视频工具栏命令监听。

            Infrastructure.Runtime.EventAggregator.GetEvent<VideoToolBarEvents>().Subscribe(e =>
            {
                try
                {
                    switch (e.Command)
                    {
                        case ToolBarCommandType.VideoSplit:
                            _ucVideo?.WindowSplit(e.VideoWindowCount);
                            break;
                        case ToolBarCommandType.ChangeStreamMode:
                            // This return leaves the whole event handler, not just the switch,
                            // when there is no video grid, which is the map-only permission case.
                            if (_ucVideo == null) return;
                            // Stream mode and stream type changes are applied only to cells that
                            // are playing live.
                            var cells1 = _ucVideo.Cells.FindAll(c => c.ViewModel.PlayMode == PlayMode.Live);
                            foreach (var c in cells1)
                                c.SetStreamMode(e.StreamMode);
                            break;
                        case ToolBarCommandType.ChangeStreamType:
                            if (_ucVideo == null) return;
                            var cells2 = _ucVideo.Cells.FindAll(c => c.ViewModel.PlayMode == PlayMode.Live);
                            foreach (var c in cells2)
                                c.SetStreamType(e.StreamType);
                            break;
                        case ToolBarCommandType.ChangeVideoAspectRatios:
                            _ucVideo?.SetAspectRatio(e.VideoWH);
                            break;
                        case ToolBarCommandType.FullScreen:
                            _ucVideo?.FullScr();
                            break;
                        case ToolBarCommandType.Listen:
                            _ucVideo?.CellSelected.ViewModel.ListenCommand.Execute();
                            break;
                        case ToolBarCommandType.LocalRecord:
                            _ucVideo?.CellSelected.ViewModel.RecordLocalCommand.Execute();
                            break;
                        case ToolBarCommandType.SnapLocal:
                            _ucVideo?.CellSelected.ViewModel.SnapLocalCommand.Execute();
                            break;
                        case ToolBarCommandType.Talk:
                            _ucVideo?.CellSelected.ViewModel.TalkCommand.Execute();
                            break;
                        case ToolBarCommandType.StopAll:
                            _ucVideo?.StopAll();
                            break;
                        case ToolBarCommandType.Volume:
                            ((DelegateCommand<object>)_ucVideo.CellSelected.ViewModel.VolumeControlCommand).Execute(e.Volume);
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            });
            #endregion

            #region 监听“视图模式切换命令”。

            Infrastructure.Runtime.EventAggregator.GetEvent<ViewModeChangingEvent>().Subscribe(e =>
            {
                try
                {
                    // With no map, which is the video-only permission case, view-mode changes are
                    // ignored entirely and _curViewMode keeps its old value.
                    if (_ucMap == null) return;
                    // IsMapScence is cleared for every mode and set back to true only in MapOnly.
                    _ucMap.IsMapScence = false;
                    switch (e.ViewMode)
                    {
                        case ViewModes.Video:
                            ccMainContainer.Child = _ucVideo;
                            //地图隐藏。
                            colSub.Width = new GridLength(0, GridUnitType.Pixel);
                            break;
                        case ViewModes.Map:
                            // A WPF element can have only one parent. The map is taken out of the
                            // side container, and the main container is emptied, before the map is
                            // placed in the main container.
                            ccSubContainer.Content = null;
                            ccMainContainer.Child = null;
                            ccMainContainer.Child = _ucMap;

                            //视频隐藏。
                            colSub.Width = new GridLength(0, GridUnitType.Pixel);
                            _ucMap.IsMapScence = true;
                            break;
                        case ViewModes.VideoMap:
                            if (ccMainContainer.Child != _ucVideo)
                                ccMainContainer.Child = _ucVideo;
                            // The content is set to null before the map is assigned, so the map is
                            // detached before it is attached again. The check avoids re-parenting
                            // when the map is already there.
                            if (ccSubContainer.Content != _ucMap)
                            {
                                ccSubContainer.Content = null;
                                ccSubContainer.Content = _ucMap;
                            }
                            // Restores the default 8:5 split between video and map that the XAML
                            // declares. MonitorOnly and MapOnly had set the map column to 0.
                            fristSub.Width = new GridLength(8, GridUnitType.Star);
                            colSub.Width = new GridLength(5, GridUnitType.Star);
                            break;
                        default:
                            break;
                    }
                    // The mode is recorded only after the layout change has finished without an
                    // exception.
                    _curViewMode = e.ViewMode;
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            });
            #endregion

            #region 监听“应用程序退出事件”。

            // Saves the live cells so they can be reopened on the next start. A second
            // AppExitingEvent subscriber further down stores the cell layout and saves again.
            Infrastructure.Runtime.EventAggregator.GetEvent<AppExitingEvent>().Subscribe(() =>
            {
                try
                {
                    if (_ucVideo != null)
                    {
                        // The list is cleared first so it holds only the channels that are live at
                        // exit, with no leftovers from earlier sessions.
                        LocalParamManager.Config.Video.VideoUnClose.Clear();
                        var cels = _ucVideo.Cells.FindAll(c => c.ViewModel.PlayMode == PlayMode.Live);
                        foreach (var c in cels)
                        {
                            LocalParamManager.Config.Video.VideoUnClose.Add(new VideoParamCH()
                            {
                                DeviceNo = c.ViewModel.VideoChannel.DVR.DeviceNo,
                                Number = c.ViewModel.VideoChannel.Number
                            });
                        }
                        LocalParamManager.Save();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            });
            #endregion

            #region 监听“定位车辆事件”。

            Infrastructure.Runtime.EventAggregator.GetEvent<FocusVehicleEventLivePage>().Subscribe(e =>
            {
                try
                {
                    if (e != null && e.Vehicle != null)
                    {
                        _ucDeviceTree.FocusVehicle(e.Vehicle);
                        _ucMap.CenterVehicle(e.Vehicle);
                        _ucMap.Map.MapSetZoom(80);
                        _ucDevInfo.MonitingVehicle(e.Vehicle);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            });
            #endregion

            #region 监听设备参数配置结果。
            Infrastructure.Runtime.EventAggregator.GetEvent<DeviceSetConfigProgressEvent>().Subscribe(e =>
            {
                try
                {
                    if (e == null)
                        return;
                    // State 0 closes the waiting tip and reports success. State 1 changes nothing,
                    // so the waiting tip stays open. Any other state closes it and reports failure
                    // together with ErrorInfo.
                    if (e.State == 0)
                    {
                        //隐藏等待框
                        MessageTip.CloseWorkingTip();
                        MessageTip.ShowTipCenter($"{e.Device.Name} {this.GetLangText("msgSetParamsSuccess")}");
                    }
                    else if (e.State != 1)
                    {
                        //隐藏等待框
                        MessageTip.CloseWorkingTip();
                        MessageTip.ShowTipCenter($"{e.Device.Name} {this.GetLangText("msgSetParamsFailed")}({e.ErrorInfo})");
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            });
            #endregion

            #region 监听“应用程序退出事件”。

            // Second exit subscriber: it saves the current cell layout, which Shell_Loaded later
            // hands back to WindowSplit.
            Infrastructure.Runtime.EventAggregator.GetEvent<AppExitingEvent>().Subscribe(() =>
            {
                try
                {
                    if (_ucVideo != null)
                    {
                        LocalParamManager.Config.Video.CellsLayoutOfLiveModuleLast = _ucVideo.CellsLayoutConfig;
                    }
                    LocalParamManager.Save();
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            });
            #endregion
            _audioService = audioService;
        }
        #endregion

        #region Properties
        [Import]
        ShellViewModel ViewModel
        {
            get { return DataContext as ShellViewModel; }
            set { DataContext = value; }
        }
        #endregion

        #region Methods

        void InitUI()
        {
            try
            {
                if (_ucDeviceTree != null)
                    return;
                Permission authorityCur = DataEntry.Instance.GetPermission();

                #region 车辆菜单。

                _contextMenuVehicleTreeNode = new ContextMenu() { };
                var menuItem = new MenuItem()
                {
                    Header = this.GetLangText("strStartTalk"),
                    Icon = new Image()
                    {
                        Width = 18,
                        Height = 18,
                        Source = Icons.GetImageSource("image_talk")
                    }
                };
                // The menu item is always created but is added only when the permission value is
                // exactly 1. A null DeviceManagement leaves the item out. Items appear in the
                // order they are added.
                if (authorityCur.DeviceManagement?.Intercom == 1)
                {
                    menuItem.Click += menuiTalk_Click;
                    _contextMenuVehicleTreeNode.Items.Add(menuItem);
                }
                menuItem = new MenuItem()
                {
                    Header = this.GetLangText("strStartListen"),
                    Icon = new Image()
                    {
                        Width = 18,
                        Height = 18,
                        Source = Icons.GetImageSource("image_listen")
                    }
                };
                if (authorityCur.DeviceManagement?.listence == 1)
                {
                    menuItem.Click += menuiListen_Click;
                    _contextMenuVehicleTreeNode.Items.Add(menuItem);
                }
                if (authorityCur?.playback?.track == 1)
                {
                    menuItem = new MenuItem()
                    {
                        Header = this.GetLangText("strTrackPlayback"),
                        Icon = new Image()
                        {
                            Width = 18,
                            Height = 18,
                            Source = Icons.GetImageSource("image_track")
                        }
                    };
                    menuItem.Click += menuiTrackQuery_Click;
                    _contextMenuVehicleTreeNode.Items.Add(menuItem);
                }
                if (authorityCur?.playback?.video == 1)
                {
                    menuItem = new MenuItem()
                    {
                        Header = this.GetLangText("strVideoPlayback"),
                        Icon = new Image()
                        {
                            Width = 20,
                            Height = 20,
                            Source = Icons.GetImageSource("image_playback")
                        }
                    };
                    menuItem.Click += menuiRecordPlayback_Click;
                    _contextMenuVehicleTreeNode.Items.Add(menuItem);
                }
                if (authorityCur.DeviceManagement?.CloudBroadcast == 1)
                {
                    menuItem = new MenuItem()
                    {
                        Header = this.GetLangText("strBroadcast"),//"云台广播",
                        Icon = new Image()
                        {
                            Width = 18,
                            Height = 18,
                            Source = Icons.GetImageSource("image_broadcast")
                        }
                    };
                    menuItem.Click += menuiBroadcast_Click;
                    _contextMenuVehicleTreeNode.Items.Add(menuItem);
                }

                if (authorityCur.DeviceManagement?.DeviceParameter == 1)
                {
                    menuItem = new MenuItem()
                    {
                        Header = this.GetLangText("strDeviceParam"),
                        Icon = new Image()
                        {
                            Width = 16,
                            Height = 16,
                            Source = Icons.GetImageSource("image_devParam")
                        }
                    };
                    menuItem.Click += menuiDeviceSetting_Click;
                    _contextMenuVehicleTreeNode.Items.Add(menuItem);
                }
                if (authorityCur.DeviceManagement?.DeviceParameter == 1)
                {
                    menuItem = new MenuItem()
                    {
                        Header = this.GetLangText("strDeviceParamAiBox"),
                        Icon = new Image()
                        {
                            Width = 16,
                            Height = 16,
                            Source = Icons.GetImageSource("image_devParam")
                        }
                    };
                    menuItem.Click += menuiAiBoxDeviceSetting_Click;
                    _contextMenuVehicleTreeNode.Items.Add(menuItem);
                }

                menuItem = new MenuItem()
                {
                    Header = this.GetLangText("strTXT_SEND"),
                    Icon = new Image()
                    {
                        Width = 16,
                        Height = 16,
                        Source = Icons.GetImageSource("image_devParam")
                    }
                };
                if (authorityCur.DeviceManagement?.Txt_send == 1)
                {
                    menuItem.Click += menuiSendTxtSetting_Click;
                    _contextMenuVehicleTreeNode.Items.Add(menuItem);
                }

                menuItem = new MenuItem()
                {
                    Header = this.GetLangText("strDeviceUpgrade"),//"终端升级"
                    Icon = new Image()
                    {
                        Width = 18,
                        Height = 18,
                        Source = Icons.GetImageSource("image_upgrade")
                    }
                };
                if (authorityCur.DeviceManagement?.DeviceUpdate == 1)
                {
                    menuItem.Click += menuiDeviceUpdate_Click;
                    _contextMenuVehicleTreeNode.Items.Add(menuItem);
                }

                //传输文件菜单项
                if (authorityCur.realtimeVideo.map == 1 || authorityCur.realtimeVideo.video == 1)
                {
                    menuItem = new MenuItem()
                    {
                        Header = this.GetLangText("strFileTransfer"),
                        Icon = new Image()
                        {
                            Width = 18,
                            Height = 18,
                            Source = Icons.GetImageSource("image_file_transfer")
                        }
                    };
                    menuItem.Click += MenuiFileTransfer;
                    _contextMenuVehicleTreeNode.Items.Add(menuItem);
                }

                // Brand-specific items are added without checking any permission.
                if (DataEntry.Instance.DataService.PluginBrand == DeviceBrands.NORRIDOR)
                {
                    menuItem = new MenuItem()
                    {
                        Header = this.GetLangText("strVehicleInfo"),
                    };

                    menuItem.Click += menuiVehicleInfo_Click;
                    _contextMenuVehicleTreeNode.Items.Add(menuItem);

                    menuItem = new MenuItem()
                    {
                        Header = this.GetLangText("strClearAlarm"),
                    };
                    menuItem.Click += menuiClearAlarm_Click;
                    _contextMenuVehicleTreeNode.Items.Add(menuItem);
                }

                menuItem = new MenuItem()
                {
                    Header = this.GetLangText("strDeviceRestart"),
                    Icon = new Image()
                    {
                        Width = 16,
                        Height = 16,
                        Source = Icons.GetImageSource("image_power")
                    }
                };
                if (authorityCur.DeviceManagement?.Reboot == 1)
                {
                    menuItem.Click += menuiDeviceRestart_Click;
                    _contextMenuVehicleTreeNode.Items.Add(menuItem);
                }

                menuItem = new MenuItem()
                {
                    Header = this.GetLangText("strDeviceReset"),
                    Icon = new Image()
                    {
                        Width = 16,
                        Height = 16,
                        Source = Icons.GetImageSource("image_devReset")
                    }
                };
                if (authorityCur.DeviceManagement?.Reset == 1)
                {
                    menuItem.Click += menuiDeviceReset_Click;
                    _contextMenuVehicleTreeNode.Items.Add(menuItem);
                }

                menuItem = new MenuItem()
                {
                    Header = this.GetLangText("strDeviceOilOff"),
                    Icon = new Image()
                    {
                        Width = 16,
                        Height = 16,
                        Source = Icons.GetImageSource("image_gasOff")
                    }
                };
                if (authorityCur.DeviceManagement?.Oiloff == 1)
                {
                    menuItem.Click += menuiVehicleOilCut_Click;
                    _contextMenuVehicleTreeNode.Items.Add(menuItem);
                }
                menuItem = new MenuItem()
                {
                    Header = this.GetLangText("strDeviceOilOn"),
                    Icon = new Image()
                    {
                        Width = 16,
                        Height = 16,
                        Source = Icons.GetImageSource("image_gasOn")
                    }
                };
                if (authorityCur.DeviceManagement?.Oilon == 1)
                {
                    menuItem.Click += menuiVehicleOilOn_Click;
                    _contextMenuVehicleTreeNode.Items.Add(menuItem);
                }

                menuItem = new MenuItem()
                {
                    Header = this.GetLangText("strDevicePowerOff"),
                    Icon = new Image()
                    {
                        Width = 16,
                        Height = 16,
                        Source = Icons.GetImageSource("image_powerOff")
                    }
                };
                if (authorityCur.DeviceManagement?.Poweroff == 1)
                {
                    menuItem.Click += menuiDevicePowerOff_Click;
                    _contextMenuVehicleTreeNode.Items.Add(menuItem);
                }

                menuItem = new MenuItem()
                {
                    Header = this.GetLangText("strDevicePowerOn"),
                    Icon = new Image()
                    {
                        Width = 16,
                        Height = 16,
                        Source = Icons.GetImageSource("image_powerOn")
                    }
                };
                if (authorityCur.DeviceManagement?.Poweron == 1)
                {
                    menuItem.Click += menuiDevicePowerOn_Click;
                    _contextMenuVehicleTreeNode.Items.Add(menuItem);
                }

                if (authorityCur.DeviceManagement?.Gsensor == 1)
                {
                    menuItem = new MenuItem()
                    {
                        Header = this.GetLangText("strGsensor"),
                        Icon = new Image()
                        {
                            Width = 16,
                            Height = 16,
                            Source = Icons.GetImageSource("image_calibration")
                        }
                    };
                    menuItem.Click += menuiDeviceGsenso_Click;
                    _contextMenuVehicleTreeNode.Items.Add(menuItem);
                }
                if (authorityCur.DeviceManagement?.Format == 1)
                {
                    menuItem = new MenuItem()
                    {
                        Header = this.GetLangText("strDiskFormat"),
                        Icon = new Image()
                        {
                            Width = 16,
                            Height = 16,
                            Source = Icons.GetImageSource("image_format")
                        }
                    };
                    menuItem.Click += menuiDeviceFormat_Click;
                    _contextMenuVehicleTreeNode.Items.Add(menuItem);
                }

                if (DataEntry.Instance.DataService.PluginBrand == DeviceBrands.NORRIDOR)
                {
                    menuItem = new MenuItem()
                    {
                        Header = this.GetLangText("strFlowConfig"),
                    };
                    menuItem.Click += menuiFlowConfig_Click;
                    _contextMenuVehicleTreeNode.Items.Add(menuItem);
                    menuItem = new MenuItem()
                    {
                        Header = this.GetLangText("strFlowReport"),
                    };
                    menuItem.Click += menuiFlowReport_Click;
                    _contextMenuVehicleTreeNode.Items.Add(menuItem);

                    menuItem = new MenuItem()
                    {
                        Header = this.GetLangText("strOilSetting"),
                    };
                    menuItem.Click += menuiOilConfig_Click;
                    _contextMenuVehicleTreeNode.Items.Add(menuItem);
                }

                #endregion

                #region 通道菜单。

                _contextMenuChannelTreeNode = new ContextMenu() { };
                menuItem = new MenuItem()
                {
                    Header = this.GetLangText("strOpenVideo"),
                    Icon = new Image()
                    {
                        Width = 20,
                        Height = 20,
                        Source = Icons.GetImageSource("image_video")
                    }
                };
                menuItem.Click += menuiCHLiveVideo_Click;
                _contextMenuChannelTreeNode.Items.Add(menuItem);

                menuItem = new MenuItem()
                {
                    Header = this.GetLangText("strOpenVideoRecording"),
                    Icon = new Image()
                    {
                        Width = 20,
                        Height = 20,
                        Source = Icons.GetImageSource("image_video")
                    }
                };
                menuItem.Click += menuiCHLiveVideo_Recording_Click;
                _contextMenuChannelTreeNode.Items.Add(menuItem);

                if (authorityCur?.playback?.video == 1 ||
                    authorityCur?.playback?.picture == 1 ||
                    authorityCur?.playback?.track == 1 ||
                    authorityCur?.playback?.voice == 1)
                {
                    menuItem = new MenuItem()
                    {
                        Header = this.GetLangText("strVideoPlayback"),
                        Icon = new Image()
                        {
                            Width = 20,
                            Height = 20,
                            Source = Icons.GetImageSource("image_playback")
                        }
                    };
                    menuItem.Click += menuiCHRecordPlayback_Click;
                    _contextMenuChannelTreeNode.Items.Add(menuItem);
                }
                menuItem = new MenuItem()
                {
                    Header = this.GetLangText("strDeviceSnap"),
                    Icon = new Image()
                    {
                        Width = 20,
                        Height = 20,
                        Source = Icons.GetImageSource("image_car")
                    }
                };
                menuItem.Click += menuiCHDeviceSnap_Click;
                _contextMenuChannelTreeNode.Items.Add(menuItem);

                menuItem = new MenuItem()
                {
                    Header = this.GetLangText("strStartTalk"),
                    Icon = new Image()
                    {
                        Width = 18,
                        Height = 18,
                        Source = Icons.GetImageSource("image_talk")
                    }
                };
                if (authorityCur.DeviceManagement?.Intercom == 1)
                {
                    menuItem.Click += menuiCHTalk_Click;
                    _contextMenuChannelTreeNode.Items.Add(menuItem);
                }
                menuItem = new MenuItem()
                {
                    Header = this.GetLangText("strStartListen"),
                    Icon = new Image()
                    {
                        Width = 18,
                        Height = 18,
                        Source = Icons.GetImageSource("image_listen")
                    }
                };
                if (authorityCur.DeviceManagement?.listence == 1)
                {
                    menuItem.Click += menuiCHListen_Click;
                    _contextMenuChannelTreeNode.Items.Add(menuItem);
                }
                if (DataEntry.Instance.DataService.PluginBrand == DeviceBrands.NORRIDOR)
                {
                    menuItem = new MenuItem()
                    {
                        Header = this.GetLangText("strStartDeviceRecording"),
                    };
                    menuItem.Click += menuiCHStartDeviceRecord_Click;
                    _contextMenuChannelTreeNode.Items.Add(menuItem);
                    menuItem = new MenuItem()
                    {
                        Header = this.GetLangText("strStopDeviceRecording"),
                    };
                    menuItem.Click += menuiCHStopDeviceRecord_Click;
                    _contextMenuChannelTreeNode.Items.Add(menuItem);
                }
                #endregion

                #region 设备地图菜单。

                _contextMenuVehicleOnMap = new ContextMenu() { };
                _menuiLockVehicle = new MenuItem()
                {
                    Header = this.GetLangText("strStartTalk")
                };
                _menuiLockVehicle.Click += menuiLockVehicle_Click;
                _contextMenuVehicleOnMap.Items.Add(_menuiLockVehicle);

                #endregion

                // The tree is created with the Online search status. Vehicle and channel nodes get
                // their context menus. Fleet nodes get none.
                _ucDeviceTree = new WELTEVIA.Controls.DeviceTree.UCDeviceTree(true, SearchUIDeviceStatus.Online);
                _ucDeviceTree.FleetContextMenu = null;
                _ucDeviceTree.VehicleContextMenu = _contextMenuVehicleTreeNode;
                _ucDeviceTree.ChannelContextMenu = _contextMenuChannelTreeNode;
                _ucDeviceTree.ShowCheckBoxChannel = false;
                _ucDeviceTree.ShowCheckBoxDevice = true;
                _ucDeviceTree.FleetNodeDragable = true;
                _ucDeviceTree.VehicleNodeDragable = true;
                _ucDeviceTree.ChannelNodeDragable = true;

                _ucDeviceTree.NodeClick += _ucDeviceTree_NodeClick;
                _ucDeviceTree.NodeDoubleClick += _ucDeviceTree_NodeDoubleClick;
                _ucDeviceTree.NodeCheckedChanged += _ucDeviceTree_NodeCheckedChanged;
                _ucDeviceTree.ShowCheckBoxDeviceGroup = true;

                ccDeviceTree.Content = _ucDeviceTree;

                //根据 实时监控列表中的 实时监控视频和实时监控地图权限来展示地图或者视频监控窗口
                if (authorityCur.realtimeVideo.map == 1 && authorityCur.realtimeVideo.video == 1)
                {
                    #region 同时显示视频和地图。

                    _ucMap = new UCMap(true);
                    _ucMap.AutoAddVehicleEnable = true;
                    _ucMap.CmdFromVehicleInfoBoardOnMap += _ucMap_CmdFromVehicleInfoBoardOnMap;
                    _ucMap.Map.MapLoaded += Map_MapLoaded;
                    _ucMap.Map.CommandFromMap += Map_CommandFromMap;
                    ccSubContainer.Content = _ucMap;

                    _ucVideo = new UCCellGrid();
                    _ucVideo.CellSelectedChanged += _ucVideo_CellSelectedChanged;
                    _ucVideo.CellEvent += _ucVideo_CellEvent;
                    ccMainContainer.Child = _ucVideo;
                    #endregion
                }
                else if (authorityCur.realtimeVideo.map == 1 && authorityCur.realtimeVideo.video == 0)
                {
                    #region 只显示地图。

                    _ucMap = new UCMap(true);
                    _ucMap.AutoAddVehicleEnable = true;
                    _ucMap.CmdFromVehicleInfoBoardOnMap += _ucMap_CmdFromVehicleInfoBoardOnMap;
                    _ucMap.Map.MapLoaded += Map_MapLoaded;
                    _ucMap.Map.CommandFromMap += Map_CommandFromMap;
                    ccMainContainer.Child = _ucMap;

                    // In map-only mode the map sits in the main container, and the right pane and
                    // splitter columns are collapsed to 0.
                    rightSide.Visibility = Visibility.Collapsed;

                    colSub.Width = new GridLength(0, GridUnitType.Pixel);
                    colSub1.Width = new GridLength(0, GridUnitType.Pixel);
                    #endregion
                }
                else if (authorityCur.realtimeVideo.map == 0 && authorityCur.realtimeVideo.video == 1)
                {
                    #region 只显示视频。

                    // Video-only mode collapses the right pane and the splitter in the same way,
                    // and the map column is not used.
                    rightSide.Visibility = Visibility.Collapsed;
                    _ucVideo = new UCCellGrid();
                    _ucVideo.CellSelectedChanged += _ucVideo_CellSelectedChanged;
                    _ucVideo.CellEvent += _ucVideo_CellEvent;
                    ccMainContainer.Child = _ucVideo;
                    colSub.Width = new GridLength(0, GridUnitType.Pixel);
                    colSub1.Width = new GridLength(0, GridUnitType.Pixel);
                    #endregion
                }
                // The device info panel and the PTZ panel are added in the same order as the two
                // tab items in the XAML. The tab index is passed straight to NavigateTo.
                _ucDevInfo = new UCDeviceInfo();
                _ucPTZ = new UCPTZ();
                _leftButtonItems = new UCPagePanel();
                _leftButtonItems.Items.Add(_ucDevInfo);
                _leftButtonItems.Items.Add(_ucPTZ);

                ccLeftBottomPanel.Content = _leftButtonItems;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }


        #region 菜单功能实现。

        #region 车辆菜单。

        private void menuiDeviceFormat_Click(object sender, RoutedEventArgs e)
        {
            var node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
            if (node == null)
                return;
            Device dev = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault();

            if (node.ModelTypes == ModelTypes.Vehicle)
            {
                new WinDeviceFormat(dev).Show();
            }
        }
        private void MenuiFileTransfer(object sender, RoutedEventArgs e)
        {
            try
            {
                WELTEVIA.Controls.DeviceTree.TreeNode node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                Device dev = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault();
                if (node.ModelTypes == ModelTypes.Vehicle)
                {
                    new WinFileTransfer(dev).Show();
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        #endregion
        private void _ucVideo_CellEvent(object sender, WELTEVIA.Controls.Video.CellEventArgs e)
        {
            try
            {
                if (e.EventType == CellEventType.PlayModeChanged)
                {
                    if (e.Cell != null)
                    {
                        // A cell going live while the screen is map-only asks for the Both mode,
                        // so the new video can be seen.
                        if (e.Cell.ViewModel.PlayMode != PlayMode.None && _curViewMode == ViewModes.Map)
                        {
                            EnsureVideoVisible();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void _ucMap_CmdFromVehicleInfoBoardOnMap(Vehicle arg1, WELTEVIA.Controls.Maps.CmdFromVehicleInfoBoard arg2)
        {
            try
            {
                if (arg1 == null)
                    return;
                switch (arg2)
                {
                    case WELTEVIA.Controls.Maps.CmdFromVehicleInfoBoard.OpenVideo:
                        _ucDeviceTree.FocusVehicle(arg1);
                        // Map "Live" focuses the vehicle in the tree and then starts every
                        // channel, including channels flagged VideoLost.
                        foreach (var ch in arg1.Device.Channels)
                        {
                            _ucVideo.StartLiveView(ch);
                        }
                        break;
                    case WELTEVIA.Controls.Maps.CmdFromVehicleInfoBoard.Talk:
                        // A null channel hands the whole device to the audio service.
                        _audioService?.Talk(arg1.Device, null, true);
                        break;
                    case WELTEVIA.Controls.Maps.CmdFromVehicleInfoBoard.Listen:
                        _audioService?.Listen(arg1.Device, null, true);
                        break;
                    case WELTEVIA.Controls.Maps.CmdFromVehicleInfoBoard.Snap:
                        // Map "Snap" captures every channel of the vehicle's device, one call per
                        // channel.
                        foreach (var ch in arg1.Device.Channels)
                        {
                            DataEntry.Instance.MediaService.SnapDevice(ch, null);
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void Map_CommandFromMap(GISCore.IMap sender, WebBrowserLib.ScriptEventArgs args)
        {
            try
            {
                switch ((ScriptCommands)args.Command)
                {
                    case ScriptCommands.OnMarkerDblClick:
                        {
                            // Params holds, in order: id, type, longitude, latitude. Only the id
                            // and type are used here.
                            string id = ((object[])args.Params)[0].ToString();
                            string type = ((object[])args.Params)[1].ToString();
                            string lng = ((object[])args.Params)[2].ToString();
                            string lat = ((object[])args.Params)[3].ToString();

                            if (type == "vehicle")
                            {
                                Vehicle vehicle = DataEntry.Instance.GetModel<Vehicle>(id);
                                if (vehicle != null)
                                {
                                    // Tree and panel updates are marshalled to the UI thread
                                    // before the controls are touched.
                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        _ucDeviceTree.FocusVehicle(vehicle);
                                        _ucDevInfo.MonitingVehicle(vehicle);
                                    });
                                }

                            }
                        }
                        break;
                    case ScriptCommands.OnMarkerRightClick:
                        {
                            string id = ((object[])args.Params)[0].ToString();
                            string type = ((object[])args.Params)[1].ToString();
                            string lng = ((object[])args.Params)[2].ToString();
                            string lat = ((object[])args.Params)[3].ToString();
                            if (type == "vehicle")
                            {
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    // The vehicle id is kept in Tag for menuiLockVehicle_Click to
                                    // read.
                                    _contextMenuVehicleOnMap.Tag = id;
                                    _contextMenuVehicleOnMap.IsOpen = true;
                                    // The menu header is chosen from whether this vehicle is the
                                    // one currently locked. It is set after IsOpen, while the menu
                                    // is showing.
                                    _menuiLockVehicle.Header = _ucMap.Map.VehicleIDLocked == id ? this.GetLangText("strRemoveLockVehicle") : this.GetLangText("strLockVehicle");
                                });
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void menuiTalk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                Device device = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault();
                VideoChannel ch = null;
                Device dev = null;
                if (node.ModelTypes == ModelTypes.Vehicle)
                {
                    dev = device;
                }
                else if (node.ModelTypes == ModelTypes.Camera)
                {
                    // ChannelIndex is used as a direct index into the device's Channels list.
                    ch = device.Channels[node.ChannelIndex];
                }
                if (dev == null && ch == null)
                {
                    MessageTip.ShowTipCenter("数据无效。");
                    return;
                }
                if (_audioService != null)
                {
                    UCFlow.OpenDialog(dev, new Action(() =>
                    {
                        _audioService.Talk(dev, ch, true);
                    }));
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        private void menuiListen_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                Device device = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault();
                VideoChannel ch = null;
                Device dev = null;
                if (node.ModelTypes == ModelTypes.Vehicle)
                {
                    dev = device;
                }
                else if (node.ModelTypes == ModelTypes.Camera)
                {
                    ch = device.Channels[node.ChannelIndex];
                }
                if (dev == null && ch == null)
                {
                    MessageTip.ShowTipCenter("数据无效。");
                    return;
                }
                if (_audioService != null)
                {
                    UCFlow.OpenDialog(dev, new Action(() =>
                    {
                        _audioService.Listen(dev, ch, true);
                    }));
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        private void menuiBroadcast_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WELTEVIA.Controls.DeviceTree.TreeNode node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                Device dev = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault();
                _audioService?.ShowBroadcastUI(dev);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void menuiTrackQuery_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                Device dev = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault();
                if (node.ModelTypes == ModelTypes.Vehicle)
                {
                    _moduleMng?.NavigateToModule(ModuleTypes.Playback, new PlaybackModuleNavigateArgs()
                    {
                        Device = dev,
                        QueryType = PlaybackQueryType.Track
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void menuiRecordPlayback_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WELTEVIA.Controls.DeviceTree.TreeNode node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                Device dev = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault();
                if (node.ModelTypes == ModelTypes.Vehicle)
                {
                    _moduleMng?.NavigateToModule(ModuleTypes.Playback, new PlaybackModuleNavigateArgs()
                    {
                        Device = dev,
                        QueryType = PlaybackQueryType.Record
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void menuiDeviceRestart_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WELTEVIA.Controls.DeviceTree.TreeNode node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                Device dev = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault();
                // Restart, reset, power and oil commands are sent only after the password check
                // succeeds. The header text of the clicked item goes into the prompt title.
                if (dev != null && PasswordCheck(dev.Name + "  " + (sender as MenuItem).Header.ToString()))
                {
                    if (DataEntry.Instance.DataService.DeviceControl(dev, DeviceControlCommand.Reboot, null))
                    {
                        MessageTip.ShowTipCenter(this.GetLangText("msgOperationSuccess"));
                    }
                    else
                    {
                        MessageTip.ShowTipCenter(this.GetLangText("msgOperationFaild"));
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void menuiSendTxtSetting_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                var dev = DataEntry.Instance.GetAll<Device>().FirstOrDefault(d => d.ID == node.ID);
                if (dev.State == DeviceStates.Offline || dev.State == DeviceStates.Unknown)
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgDeviceOffline"));
                    return;
                }
                var param = new NavigationParameters();
                param.Add("device", dev);

                Window winSetting = new WindowEx()
                {
                    Width = 950,
                    Height = 530,
                    Title = this.GetLangText("strTXT_SEND"),
                    Content = new DeviceParam.Views.Shell(dev.DeviceNo, "-send-txt", "all")
                };

                winSetting.ShowDialog();
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void menuiAiBoxDeviceSetting_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                var dev = DataEntry.Instance.GetAll<Device>().FirstOrDefault(d => d.ID == node.ID);
                if (dev.State == DeviceStates.Offline || dev.State == DeviceStates.Unknown)
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgDeviceOffline"));
                    return;
                }
                var param = new NavigationParameters();
                param.Add("device", dev);

                Window winSetting = new WindowEx()
                {
                    Width = 1250,
                    Height = 680,
                    Title = this.GetLangText("strDeviceParam"),
                    Content = new DeviceParam.Views.Shell(dev.DeviceNo, "-aibox", "all")
                };

                winSetting.ShowDialog();
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void menuiDeviceSetting_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WELTEVIA.Controls.DeviceTree.TreeNode node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                var dev = DataEntry.Instance.GetAll<Device>().FirstOrDefault(d => d.ID == node.ID);
                if (dev.State == DeviceStates.Offline || dev.State == DeviceStates.Unknown)
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgDeviceOffline"));
                    return;
                }
                var param = new NavigationParameters();
                param.Add("device", dev);

                Window winSetting = new WindowEx()
                {
                    Width = 1250,
                    Height = 680,
                    Title = this.GetLangText("strDeviceParam"),
                    Content = new DeviceParam.Views.Shell(dev.DeviceNo, "", dev?.FW ?? "all")
                };

                winSetting.ShowDialog();
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        private void menuiDeviceUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WELTEVIA.Controls.DeviceTree.TreeNode node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                Device dev = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault();
                if (node.ModelTypes == ModelTypes.Vehicle)
                {
                    new WinDeviceUpdate(dev).Show();
                }

            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void menuiClearAlarm_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WELTEVIA.Controls.DeviceTree.TreeNode node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                Device dev = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault();
                if (node.ModelTypes == ModelTypes.Vehicle)
                {
                    if (DataEntry.Instance.DataService.DeviceControl(dev, DeviceControlCommand.ClearAlarm, null))
                    {
                        MessageTip.ShowTipCenter(this.GetLangText("msgOperationSuccess"));
                    }
                    else
                    {
                        MessageTip.ShowTipCenter(this.GetLangText("msgOperationFaild"));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void menuiDeviceReset_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WELTEVIA.Controls.DeviceTree.TreeNode node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                Device dev = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault();
                if (node.ModelTypes == ModelTypes.Vehicle)
                {
                    if (PasswordCheck(dev.Name + "  " + (sender as MenuItem).Header.ToString()))
                        if (DataEntry.Instance.DataService.DeviceControl(dev, DeviceControlCommand.Reset, null))
                        {
                            MessageTip.ShowTipCenter(this.GetLangText("msgOperationSuccess"));
                        }
                        else
                        {
                            MessageTip.ShowTipCenter(this.GetLangText("msgOperationFaild"));
                        }
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void menuiDevicePowerOff_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WELTEVIA.Controls.DeviceTree.TreeNode node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                Device dev = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault();
                if (node.ModelTypes == ModelTypes.Vehicle)
                {
                    if (PasswordCheck(dev.Name + "  " + (sender as MenuItem).Header.ToString()))
                        if (DataEntry.Instance.DataService.DeviceControl(dev, DeviceControlCommand.ElecStop, null))
                        {
                            MessageTip.ShowTipCenter(this.GetLangText("msgOperationSuccess"));
                        }
                        else
                        {
                            MessageTip.ShowTipCenter(this.GetLangText("msgOperationFaild"));
                        }
                }


            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        private void menuiDeviceGsenso_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WELTEVIA.Controls.DeviceTree.TreeNode node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                Device dev = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault();
                if (node.ModelTypes == ModelTypes.Vehicle)
                {
                    if (DataEntry.Instance.DataService.DeviceControl(dev, DeviceControlCommand.Gsensor, null))
                    {
                        MessageTip.ShowTipCenter(this.GetLangText("msgOperationSuccess"));
                    }
                    else
                    {
                        MessageTip.ShowTipCenter(this.GetLangText("msgOperationFaild"));
                    }
                }


            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        private void menuiDevicePowerOn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WELTEVIA.Controls.DeviceTree.TreeNode node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                Device dev = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault();
                if (node.ModelTypes == ModelTypes.Vehicle)
                {
                    if (PasswordCheck(dev.Name + "  " + (sender as MenuItem).Header.ToString()))
                        if (DataEntry.Instance.DataService.DeviceControl(dev, DeviceControlCommand.ElecRestore, null))
                        {
                            MessageTip.ShowTipCenter(this.GetLangText("msgOperationSuccess"));
                        }
                        else
                        {
                            MessageTip.ShowTipCenter(this.GetLangText("msgOperationFaild"));
                        }
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        /// <summary>
        /// Shows a modal password prompt titled with the given text. It returns true only when the
        /// entered password equals the current user's password. A wrong password shows an error and
        /// leaves the dialog open for another try.
        /// </summary>
        private bool PasswordCheck(string title)
        {
            var uc = new UCParameterCheck(title);
            var wx = new WindowEx();
            bool ok = false;

            uc.OkClick += new Action(()=>
            {
                if (Infrastructure.Runtime.CurrentUser.Password != uc.Password)
                {
                    MessageTip.ShowTipCenter(this.GetLangText("ErrorCodePlatform_ERR_USR_PWD_ERROR"));
                    ok = false;                  
                }
                else
                {
                    ok = true;
                    wx.DialogResult = true;
                    wx.Close();
                }
            });
            wx.Width = 350;
            wx.Height = 250;
            wx.Content = uc;
            wx.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            uc.CancelClick += new Action(()=> 
            {
               if(!ok)
                {
                    wx.DialogResult = false;                 
                }
               
                
            });
            // Any close that happens without a successful check forces DialogResult to false. This
            // keeps ShowDialog from returning null, so the .Value read below does not throw.
            wx.Closing += (s, o) =>
            {
                if (!ok)
                {
                    wx.DialogResult = false;
                }                
            };
            // This is true only after the OK path has set DialogResult to true.
            return wx.ShowDialog().Value;
          
        }
        private void menuiVehicleOilCut_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WELTEVIA.Controls.DeviceTree.TreeNode node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                Device dev = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault();
                if (node.ModelTypes == ModelTypes.Vehicle)
                {
                    if(PasswordCheck(dev.Name + "  " + (sender as MenuItem).Header.ToString()))
                    if (DataEntry.Instance.DataService.DeviceControl(dev, DeviceControlCommand.OilStop, null))
                    {
                        MessageTip.ShowTipCenter(this.GetLangText("msgOperationSuccess"));
                    }
                    else
                    {
                        MessageTip.ShowTipCenter(this.GetLangText("msgOperationFaild"));
                    }
                }


            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        private void menuiVehicleOilOn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WELTEVIA.Controls.DeviceTree.TreeNode node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                Device dev = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault();
                if (node.ModelTypes == ModelTypes.Vehicle)
                {
                    if (PasswordCheck(dev.Name + "  " + (sender as MenuItem).Header.ToString()))
                        if (DataEntry.Instance.DataService.DeviceControl(dev, DeviceControlCommand.OilRestore, null))
                        {
                            MessageTip.ShowTipCenter(this.GetLangText("msgOperationSuccess"));
                        }
                        else
                        {
                            MessageTip.ShowTipCenter(this.GetLangText("msgOperationFaild"));
                        }
                }


            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void menuiVehicleInfo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WELTEVIA.Controls.DeviceTree.TreeNode node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                Device dev = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault();
                if (node.ModelTypes == ModelTypes.Vehicle)
                {
                    // Status is refreshed before the vehicle info dialog opens, so the dialog
                    // shows current values.
                    DataEntry.Instance.DataService.UpdateDeviceStatusInfo(dev);
                    new WinVehicleInfo(dev.Vehicle).ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void menuiFlowConfig_Click(object sender, RoutedEventArgs e)
        {
            var node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
            if (node == null)
                return;
            Device dev = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault();
            if (node.ModelTypes == ModelTypes.Vehicle)
            {
                var param = new NavigationParameters();
                param.Add("device", dev);
                Infrastructure.Runtime.WindowService.Show("UCSIMFlowLimit", new WindowArgs()
                {
                    IsModal = true,
                    Title = this.GetLangText("strNetworkTrafficSetting")
                }, param);
            }

        }
        private void menuiFlowReport_Click(object sender, RoutedEventArgs e)
        {
            var node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
            if (node == null)
                return;
            Device dev = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault();
            if (node.ModelTypes == ModelTypes.Vehicle)
            {
                var param = new NavigationParameters();
                param.Add("device", dev);
                Infrastructure.Runtime.WindowService.Show("UCSIMFlowReport", new WindowArgs()
                {
                    IsModal = true,
                    Title = this.GetLangText("strNetworkTrafficStatistics")
                }, param);
            }

        }
        private void menuiOilConfig_Click(object sender, RoutedEventArgs e)
        {
            var node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
            if (node == null)
                return;
            Device dev = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault();
            if (node.ModelTypes == ModelTypes.Vehicle)
            {
                var param = new NavigationParameters();
                param.Add("device", dev);
                Infrastructure.Runtime.WindowService.Show("UCOilConfig", new WindowArgs()
                {
                    IsModal = true,
                    Title = this.GetLangText("strOilSensorSetting")
                }, param);
            }

        }
        #endregion

        #region 通道菜单。
        private void menuiCHLiveVideo_Recording_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                Device dev = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault();
                // RecordWhileBroadcasting is set to true only around this one StartLiveView call
                // and reset right after it. Only this start sees recording enabled, and the global
                // setting goes back to off for every later start.
                LocalParamManager.Config.Video.RecordWhileBroadcasting = true;
                if (node.ModelTypes == ModelTypes.Camera)
                {
                    _ucVideo.StartLiveView(dev.Channels[node.ChannelIndex]);
                }
                LocalParamManager.Config.Video.RecordWhileBroadcasting = false;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        private void menuiCHLiveVideo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                Device dev = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault();
                if (node.ModelTypes == ModelTypes.Camera)
                {
                    _ucVideo.StartLiveView(dev.Channels[node.ChannelIndex]);
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void menuiCHRecordPlayback_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                Device dev = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault();
                if (node.ModelTypes == ModelTypes.Camera)
                {
                    _moduleMng?.NavigateToModule(ModuleTypes.Playback, new PlaybackModuleNavigateArgs()
                    {
                        Channel = dev.Channels[node.ChannelIndex],
                        QueryType = PlaybackQueryType.Record
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void menuiCHDeviceSnap_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                VideoChannel ch = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault().Channels[node.ChannelIndex];
                if (ch != null)
                {
                    // The channel is passed by its Number, not by its list index.
                    if (DataEntry.Instance.DataService.DeviceControl(ch.DVR, DeviceControlCommand.Snap, new DeviceControlArgs() { Channel = ch.Number }))
                    {
                        MessageTip.ShowTipCenter(this.GetLangText("msgOperationSuccess"));
                    }
                    else
                    {
                        MessageTip.ShowTipCenter(this.GetLangText("msgOperationFaild"));
                    }
                }
                else
                {
                    Logger.Error("设备抓拍失败：节点绑定的通道为null。");
                }

            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void menuiCHTalk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                Device device = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault();
                Device dev = null;
                VideoChannel ch = null;
                if (node.ModelTypes == ModelTypes.Vehicle)
                {
                    dev = device;
                }
                else if (node.ModelTypes == ModelTypes.Camera)
                {
                    ch = device.Channels[node.ChannelIndex];
                }
                if (dev == null && ch == null)
                {
                    MessageTip.ShowTipCenter("数据无效。");
                    return;
                }
                if (_audioService != null)
                {
                    // The flow dialog is always given a device. For a channel node it is the
                    // channel's DVR.
                    UCFlow.OpenDialog(dev ?? ch.DVR, new Action(() =>
                    {
                        _audioService.Talk(dev, ch, true);
                    }));
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        private void menuiCHListen_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                Device device = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault();
                Device dev = null;
                VideoChannel ch = null;
                if (node.ModelTypes == ModelTypes.Device)
                {
                    dev = device;
                }
                else if (node.ModelTypes == ModelTypes.Camera)
                {
                    ch = device.Channels[node.ChannelIndex];
                }
                if (dev == null && ch == null)
                {
                    MessageTip.ShowTipCenter("数据无效。");
                    return;
                }
                if (_audioService != null)
                {
                    UCFlow.OpenDialog(dev ?? ch.DVR, new Action(() =>
                    {
                        _audioService.Listen(dev, ch, true);
                    }));
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        private void menuiCHStartDeviceRecord_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                var ch = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault().Channels[node.ChannelIndex];
                DataEntry.Instance.DataService.DeviceControl(ch.DVR, DeviceControlCommand.StartRecord, new DeviceControlArgs() { Channel = ch.Number });
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        private void menuiCHStopDeviceRecord_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var node = (sender as MenuItem).DataContext as WELTEVIA.Controls.DeviceTree.TreeNode;
                if (node == null)
                    return;
                var ch = (from d in DataEntry.Instance.GetAll<Device>() where d.ID == node.ID select d).FirstOrDefault().Channels[node.ChannelIndex];
                DataEntry.Instance.DataService.DeviceControl(ch.DVR, DeviceControlCommand.StopRecord, new DeviceControlArgs() { Channel = ch.Number });
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        #endregion

        /// <summary>
        /// 点击设备地图右键菜单“锁定车辆”。
        /// </summary>
        private void menuiLockVehicle_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The Tag was set when the map menu opened and holds the vehicle id.
                var vid = _contextMenuVehicleOnMap.Tag.ToString();
                var veh = DataEntry.Instance.GetModel<Vehicle>(vid);
                // Clicking the locked vehicle again releases the follow by passing null. Any other
                // vehicle becomes the followed one.
                if (_ucMap.Map.VehicleIDLocked == vid)
                {
                    _ucMap.Map.VehicleFllow(null);
                }
                else
                    _ucMap.Map.VehicleFllow(vid);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 地图加载完了之后，添加车辆图标。
        /// </summary>
        private void Map_MapLoaded(object sender, EventArgs e)
        {
            try
            {
                _mapLoaded = true;
                if (LocalParamManager.Config.GIS.AutoLoadVehicleToMap)
                {
                    // Only vehicles with a GPS fix are loaded. A latitude or longitude of exactly
                    // 0 counts as "no position" and the vehicle is left off the map.
                    var vehs = DataEntry.Instance.GetAll<Vehicle>().FindAll(v => v.Device != null && v.Device.GPS != null && v.Device.GPS.LatLng.Lat != 0d && v.Device.GPS.LatLng.Lng != 0d);
                    // Vehicles are added from a background task after a 2 s pause, with 50 ms
                    // between each one, so the map is not flooded at once. The list is taken
                    // before the task starts, so later changes to the vehicle set are not seen
                    // here.
                    Task.Factory.StartNew(() =>
                    {
                        System.Threading.Thread.Sleep(2000);
                        foreach (var v in vehs)
                        {
                            _ucMap.AddVehicle(v);
                            System.Threading.Thread.Sleep(50);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 加载。
        /// </summary>
        private void Shell_Loaded(object sender, RoutedEventArgs e)
        {
            if (_firstLoad)
            {
                _firstLoad = false;
                // InitUI is queued with BeginInvoke rather than called here, so the tree, map and
                // video grid are built after the Loaded handler returns. WindowSplit has to run
                // after InitUI in the same callback, because _ucVideo stays null until InitUI
                // creates it.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    InitUI();
                    _ucVideo?.WindowSplit(LocalParamManager.Config.Video.CellsLayoutOfLiveModuleLast);
                }));
                // The "reopen last videos" prompt only appears when the option is on and the
                // previous exit saved at least one live channel.
                if (LocalParamManager.Config.Video.OpenLastVideoAfterStartUp && LocalParamManager.Config.Video.VideoUnClose.Count > 0)
                {
                    // The prompt waits 2 s on a worker thread and then returns to the UI thread.
                    // Without the delay, the question could appear before the InitUI call queued
                    // above has created _ucVideo.
                    Task.Run(() =>
                    {
                        System.Threading.Thread.Sleep(2000);
                        AppDispatcher.BeginInvoke(new Action(() =>
                        {
                            if (MessageTip.YesNo(this.GetLangText("msgIsOpenLastVideo")) == DialogResult.Yes)
                            {
                                foreach (var vcp in LocalParamManager.Config.Video.VideoUnClose)
                                {
                                    var dvr = DataEntry.Instance.GetModel<Device>(d => d.DeviceNo == vcp.DeviceNo);
                                    if (dvr != null)
                                    {
                                        // The saved value is the channel's Number, which is not its
                                        // place in the list when a channel is left out. A channel the
                                        // device no longer has is skipped.
                                        var ch = dvr.Channels.Find(c => c.Number == vcp.Number);
                                        if (ch != null)
                                        {
                                            _ucVideo.StartLiveView(ch);
                                        }
                                    }
                                }
                            }
                            // The saved list is cleared whatever the user answers. Answering No
                            // therefore discards the list, and the next exit rebuilds it.
                            LocalParamManager.Config.Video.VideoUnClose.Clear();
                        }));
                    });
                }
            }
            // The handler is also detached after the first run. Together with _firstLoad, this
            // makes the one-time setup happen once even if the control is unloaded and loaded
            // again.
            this.Loaded -= Shell_Loaded;
        }

        private void _ucVideo_CellSelectedChanged(object sender, WELTEVIA.Controls.Video.CellSelectedChangedEventArgs e)
        {
            try
            {
                // The PTZ panel is bound only to a selected cell that is playing live.
                if (e.CellSelected != null && e.CellSelected.ViewModel.PlayMode == PlayMode.Live)
                {
                    if (_ucPTZ != null)
                    {
                        _ucPTZ.LiveVideoHandle = e.CellSelected.PlayHandle;
                        _ucPTZ.VideoChannel = e.CellSelected.ViewModel.VideoChannel;
                    }
                }
                else
                {
                    if (_ucPTZ != null)
                    {
                        // -1 together with a null channel is how the PTZ panel is told that no
                        // live cell is selected.
                        _ucPTZ.LiveVideoHandle = -1;
                        _ucPTZ.VideoChannel = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 设备树节点的“checked”状态发生变化。
        /// </summary>
        private void _ucDeviceTree_NodeCheckedChanged(object sender, WELTEVIA.Controls.DeviceTree.TreeNode e)
        {
            try
            {
                var dev = DataEntry.Instance.GetAll<Device>().FirstOrDefault(d => d.ID == e.ID);
                if (e == null || dev == null || !e.IsChecked.HasValue)
                    return;
                bool checked_current = e.IsChecked.Value;

                Device dvr = null;
                Vehicle vehicle = null;
                VideoChannel channel = null;
                //将树节点对象添加到DeviceTreeNodesChecked列表里和从列表里删除列表。
                var nodeExisly = RuntimeLive.TreeNodesChecked.FirstOrDefault(d => d.ID == e.ID);

                //选中节点：（节点不在列表中）将节点添加到DeviceTreeNodesChecked列表里；（节点已在列表中）无动作。
                if (checked_current)
                {
                    // Only device and vehicle nodes are kept in the checked list, never channel
                    // nodes. Any existing entry with the same ID is removed before the node is
                    // added, so the list holds one entry per ID, and that entry is the latest node
                    // object.
                    if (e.ModelTypes != ModelTypes.Camera)//只存储设备节点
                    {
                        if (nodeExisly != null)
                            RuntimeLive.TreeNodesChecked.Remove(nodeExisly);
                        RuntimeLive.TreeNodesChecked.Add(e);
                    }
                }
                else
                {
                    //取消选中节点：（节点在列表中）从DeviceTreeNodesChecked列表里删除；（节点不在列表中）无动作。
                    if (nodeExisly != null)
                        RuntimeLive.TreeNodesChecked.Remove(nodeExisly);
                }


                //处理GIS地图加载车辆逻辑。
                switch (e.ModelTypes)
                {
                    case ModelTypes.Vehicle:
                        {
                            vehicle = dev.Vehicle;
                            dvr = vehicle.Device;

                            // Checking a vehicle refreshes its status and adds it to the map.
                            // Unchecking stops any vehicle follow, then removes the vehicle icon
                            // and closes its device's info window.
                            if (checked_current)
                            {
                                DataEntry.Instance.DataService.UpdateDeviceStatusInfo(vehicle.Device);
                                _ucMap?.AddVehicle(vehicle);
                            }
                            else
                            {
                                _ucMap?.Map.VehicleFllow(null);
                                _ucMap?.RemoveVehicle((vehicle as BaseModel).ID);
                                _ucMap?.Map.ClearInfoWindow((vehicle.Device as BaseModel).ID);
                            }
                        }
                        break;
                    case ModelTypes.Camera:
                        {
                            channel = dev.Channels[e.ChannelIndex];
                        }
                        break;
                    default:
                        break;
                }

                // This is published for every checked-state change, including for channels. Fields
                // that do not apply to the node type stay null.
                if (_eventAggregator != null)
                {
                    _eventAggregator.GetEvent<WELTEVIA.DataCore.Events.NodeCheckedEvent>().Publish(new WELTEVIA.DataCore.Events.NodeCheckedEventArgs()
                    {
                        Vehicle = vehicle,
                        DVR = dvr,
                        Channel = channel,
                        Node = e
                    });
                }

            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 设备树节点的“click”事件。
        /// </summary>
        private void _ucDeviceTree_NodeClick(UIElement sender, WELTEVIA.Controls.DeviceTree.TreeNode node, System.Windows.Input.MouseButton arg)
        {
            try
            {
                // On right-click the node is stored in the Tag of the matching context menu,
                // chosen by node type, before the menu opens.
                if (sender != null && arg == System.Windows.Input.MouseButton.Right)
                {
                    if (node == null)
                        return;

                    //区分“车辆菜单”和“通道菜单”。
                    if (node.ModelTypes == ModelTypes.Vehicle)
                    {
                        _contextMenuVehicleTreeNode.Tag = node;
                    }
                    else if (node.ModelTypes == ModelTypes.Camera)
                    {
                        _contextMenuChannelTreeNode.Tag = node;
                    }
                }
                var dev = DataEntry.Instance.GetAll<Device>().FirstOrDefault(d => d.ID == node.ID);
                if (node != null)
                {
                    // Vehicle nodes publish both a device-selected event and a vehicle-selected
                    // event, and they also make the map follow the vehicle. Channel nodes publish
                    // only the channel. Any other node type publishes empty args.
                    if (node.ModelTypes == ModelTypes.Vehicle)
                    {
                        if (dev != null)
                        {
                            Infrastructure.Runtime.EventAggregator.GetEvent<DeviceNodeSelectedEvent>().Publish(new WELTEVIA.Live.Events.DeviceNodeSelectedEventArgs()
                            {
                                DVR = dev//显示的车载设备
                            });
                        }

                        Infrastructure.Runtime.EventAggregator.GetEvent<VehicleNodeSelectedEvent>().Publish(new WELTEVIA.Live.Events.VehicleNodeSelectedEventArgs()
                        {
                            Vehicle = dev.Vehicle
                        });
                        _ucMap?.FollowVehicle(dev.Vehicle);
                    }
                    else if (node.ModelTypes == ModelTypes.Camera)
                    {
                        Infrastructure.Runtime.EventAggregator.GetEvent<DeviceNodeSelectedEvent>().Publish(new WELTEVIA.Live.Events.DeviceNodeSelectedEventArgs()
                        {
                            Channel = dev.Channels[node.ChannelIndex]
                        });
                    }
                    else
                    {
                        Infrastructure.Runtime.EventAggregator.GetEvent<DeviceNodeSelectedEvent>().Publish(new WELTEVIA.Live.Events.DeviceNodeSelectedEventArgs());
                    }
                }
                //显示设备信息
                if (_ucDevInfo != null)
                {
                    if (node.ModelTypes == ModelTypes.Vehicle)
                    {
                        var vehicle = dev.Vehicle;

                        _ucDevInfo.MonitingVehicle(vehicle);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 设备树节点的“MouseDBLClick”事件。
        /// </summary>
        private void _ucDeviceTree_NodeDoubleClick(object sender, WELTEVIA.Controls.DeviceTree.TreeNode e)
        {
            // A double-click acts only while the left button is still down, so other mouse buttons
            // are ignored.
            if (Mouse.LeftButton != MouseButtonState.Pressed)
                return;
            var dev = DataEntry.Instance.GetAll<Device>().FirstOrDefault(d => d.ID == e.ID);
            if (dev == null)
                return;
            try
            {
                if (e == null)
                    return;
                // Nodes whose NetTypes is None are skipped for both channels and vehicles.
                if (e.ModelTypes == ModelTypes.Camera && e.NetTypes == NetTypes.Unknown)
                    return;
                if (e.ModelTypes == ModelTypes.Vehicle && e.NetTypes == NetTypes.Unknown)
                    return;
                // Video starts only through the UCFlow dialog callback.
                UCFlow.OpenDialog(dev, new Action(() =>
                {
                    if (e.ModelTypes == ModelTypes.Camera)
                    {
                        _ucVideo?.StartLiveView(dev.Channels[e.ChannelIndex]);
                    }
                    else if (e.ModelTypes == ModelTypes.Vehicle)
                    {
                        // Opening a vehicle starts every channel except those flagged VideoLost.
                        foreach (var ch in dev.Channels.Where(d => !d.VideoLost))
                        {
                            _ucVideo?.StartLiveView(ch);
                        }
                    }
                }));
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 确保视频窗口可见。
        /// </summary>
        private void EnsureVideoVisible()
        {
            // This changes nothing itself. It publishes a request, and the view-mode change
            // arrives back through ViewModeChangingEvent.
            if (_curViewMode == ViewModes.Map)
                Infrastructure.Runtime.EventAggregator.GetEvent<RequestChangeViewModelEvent>().Publish(new RequestChangeViewModelEventArgs()
                {
                    ViewMode = ViewModes.VideoMap
                });
        }
        private void tabCtrlLeftBottom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The selected tab index is used as the page index in _leftButtonItems.
                _leftButtonItems?.NavigateTo(tabCtrlLeftBottom.SelectedIndex);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// Shrinks the bottom-left area to its 24 px header row and shows the "+" button in place
        /// of "−".
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            info.Height = new GridLength(24);
            btn1.Visibility = Visibility.Hidden;
            btn2.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Restores the 258 px height declared in the XAML.
        /// </summary>
        private void Button_Click1(object sender, RoutedEventArgs e)
        {
            info.Height = new GridLength(258);
            btn2.Visibility = Visibility.Hidden;
            btn1.Visibility = Visibility.Visible;
        }
        #endregion
    }
}
