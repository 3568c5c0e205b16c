/*
 * Backs the download shell's menu: seven commands, built in the constructor, each navigate the
 * shared DownloadWorkspace region to one view. They use the region manager that MEF injects into a
 * field. Navigation goes through relative URIs made of a slash plus a view name. An exception from
 * a navigation request is logged and swallowed, so a failed menu click does not reach the UI.
 * BussinessType is a separate bindable value with change notification.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using VSBase;
using VSBase.Log;

namespace WELTEVIA.Download.ViewModels
{
    /// <summary>
    /// Exported for MEF composition so it can be imported; field imports such as the region manager
    /// are filled only after the constructor has run.
    /// </summary>
    [Export]
    class ShellViewModel : BindableBase
    {
        /// <summary>
        /// Injected by MEF after construction, so the constructor must not use it; the handlers
        /// read it only when a command fires.
        /// </summary>
        [Import]
        IRegionManager _regionMng;

        int _BussinessType;

        /// <summary>
        /// Only wires commands to their handlers and touches no injected member, since none is set
        /// yet at this point.
        /// </summary>
        public ShellViewModel()
        {
            LocalMenuDownloadingCommand = new DelegateCommand(OnLocalMenuDownloading);
            LocalMenuDownloadFinishedCommand = new DelegateCommand(OnLocalMenuDownloadFinished);
            LocalMenuOptionsCommand = new DelegateCommand(OnLocalMenuOptions);
            this.AutoDownloadMenuWorkingCommand = new DelegateCommand(OnAutoDownloadMenuWorking);
            AutoDownloadMenuPlanMngCommand = new DelegateCommand(OnAutoDownloadMenuPlanMng);
            AutoDownloadMenuPlanLogCommand = new DelegateCommand(OnAutoDownloadMenuPlanLog);
            AutoDownloadMenuOptionsCommand = new DelegateCommand(OnAutoDownloadMenuOptions);
        }

        /// <summary>
        /// 本地下载菜单选项，下载中
        /// </summary>
        public ICommand LocalMenuDownloadingCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// 本地下载菜单选项，下载完成
        /// </summary>
        public ICommand LocalMenuDownloadFinishedCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// 本地下载菜单选项，下载选项
        /// </summary>
        public ICommand LocalMenuOptionsCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// 自动下载菜单选项，下载任务
        /// </summary>
        public ICommand AutoDownloadMenuWorkingCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// 自动下载菜单选项，计划管理
        /// </summary>
        public ICommand AutoDownloadMenuPlanMngCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// 自动下载菜单选项，计划日志
        /// </summary>
        public ICommand AutoDownloadMenuPlanLogCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// 自动下载菜单选项，选项
        /// </summary>
        public ICommand AutoDownloadMenuOptionsCommand
        {
            get;
            private set;
        }


        public int BussinessType
        {
            get { return this._BussinessType; }
            set
            {
                this._BussinessType = value;
                // Raises PropertyChanged with a literal name, which must stay in step with the
                // property name for bindings to update.
                this.OnPropertyChanged("BussinessType");
            }
        }

        /// <summary>
        /// Asks the region manager to show the local downloading view in DownloadWorkspace. The six
        /// handlers below follow the same pattern and differ only in the view name.
        /// </summary>
        void OnLocalMenuDownloading()
        {
            try
            {
                _regionMng.RequestNavigate(RegionNames.DownloadWorkspace, new Uri("/" + ViewNames.LocalDownloading, UriKind.Relative));
            }
            catch (Exception e)
            {
                // Logging here keeps a failed navigation, for example an unknown view name, from
                // escaping the command.
                Logger.Exp(e);
            }
        }
        void OnLocalMenuDownloadFinished()
        {
            try
            {
                _regionMng.RequestNavigate(RegionNames.DownloadWorkspace, new Uri("/" + ViewNames.LocalDownloadFinished, UriKind.Relative));
            }
            catch (Exception e)
            {
                Logger.Exp(e);
            }
        }
        void OnLocalMenuOptions()
        {
            try
            {
                _regionMng.RequestNavigate(RegionNames.DownloadWorkspace, new Uri("/" + ViewNames.LocalDownloadOptions, UriKind.Relative));
            }
            catch (Exception e)
            {
                Logger.Exp(e);
            }
        }

        /// <summary>
        /// Handlers for the automatic-download menu target the same DownloadWorkspace region as the
        /// local ones, so every menu choice navigates that one region away from its current view.
        /// </summary>
        void OnAutoDownloadMenuWorking()
        {
            try
            {
                _regionMng.RequestNavigate(RegionNames.DownloadWorkspace, new Uri("/" + ViewNames.AutoDownloadWorking, UriKind.Relative));
            }
            catch (Exception e)
            {
                Logger.Exp(e);
            }
        }
        void OnAutoDownloadMenuPlanMng()
        {
            try
            {
                _regionMng.RequestNavigate(RegionNames.DownloadWorkspace, new Uri("/" + ViewNames.AutoDownloadPlanMng, UriKind.Relative));
            }
            catch (Exception e)
            {
                Logger.Exp(e);
            }
        }
        void OnAutoDownloadMenuPlanLog()
        {
            try
            {
                _regionMng.RequestNavigate(RegionNames.DownloadWorkspace, new Uri("/" + ViewNames.AutoDownloadPlanLog, UriKind.Relative));
            }
            catch (Exception e)
            {
                Logger.Exp(e);
            }
        }
        void OnAutoDownloadMenuOptions()
        {
            try
            {
                _regionMng.RequestNavigate(RegionNames.DownloadWorkspace, new Uri("/" + ViewNames.AutoDownloadOptions, UriKind.Relative));
            }
            catch (Exception e)
            {
                Logger.Exp(e);
            }
        }
    }
}
