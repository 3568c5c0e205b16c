/*
 * Sets up and starts the client through Prism's MEF bootstrapper. It puts the client's own
 * assembly and the feature assemblies into the MEF catalog so their exports can be resolved, and
 * it registers seven feature modules on top of those read from configuration. Prism calls the
 * overrides in its own order: the module catalog first, then the aggregate catalog, then the
 * shell. Once the main window is resolved, InitializeShell copies shared services into static
 * Runtime fields, optionally shows a debug window, and blocks on a login dialog. The main window
 * is shown only when a user is logged in; otherwise the application shuts down.
 */
using Microsoft.Practices.ServiceLocation;
using Prism.Events;
using Prism.Mef;
using Prism.Modularity;
using Prism.Regions;
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Windows;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Infrastructure.Services;
using WELTEVIAClient.Views;


namespace WELTEVIAClient
{
   /// <summary>
   /// Prism's base Run method calls these overrides; none of them are called from the shown code.
   /// </summary>
   public class Bootstrater : MefBootstrapper
    {
       /// <summary>
       /// Each AssemblyCatalog exposes every MEF part in the assembly that holds the given type, so
       /// any import in the app can be satisfied from it. An assembly left out here makes its
       /// exports unresolvable, and the GetExportedValue calls in CreateServices would then throw.
       /// </summary>
       protected override void ConfigureAggregateCatalog()
       {
          
            //ModuleManager在本程序集
            base.ConfigureAggregateCatalog();
           //本程序集
        
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(Bootstrater).Assembly));

            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(WELTEVIA.DataConfig.DataConfigModule).Assembly));

            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(WELTEVIA.Live.LiveModule).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(WELTEVIA.Config.ConfigModule).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(WELTEVIA.Reports.ReportModule).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(WELTEVIA.Playback.PlaybackModule).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(WELTEVIA.Fence.ModuleFence).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(WELTEVIA.Download.ModuleDownload).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(WELTEVIA.Controls.WindowService.WindowServiceImp).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(WELTEVIA.Alarm.AlarmModule).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(WELTEVIA.Evidence.ModuleEvidence).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(WELTEVIA.DashBoard.ModuleDashBoard).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(WELTEVIA.Message.ModuleMessage).Assembly));


            // This assembly is added to the MEF catalog but is not registered in
            // ConfigureModuleCatalog, so parts it exports can still be resolved.
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(WELTEVIA.DeviceParam.DeviceParam).Assembly));

   }
        /// <summary>
        /// ConfigurationModuleCatalog reads module definitions from the application configuration
        /// file. ConfigureModuleCatalog then adds modules to this same catalog.
        /// </summary>
        protected override IModuleCatalog CreateModuleCatalog()
        {
            return new ConfigurationModuleCatalog();
        }
      
        
        /// <summary>
        /// The shell is resolved from the MEF container, so its imports are filled before Prism
        /// attaches regions to it.
        /// </summary>
        protected override DependencyObject CreateShell()
        {
            return Container.GetExportedValue<MainWindow>();
        }
        protected override void InitializeShell()
        {
            // This must run before base.InitializeShell and before the debug and login windows,
            // because those use the static Runtime services it fills, such as WindowService.
            CreateServices();
            base.InitializeShell();

            //避免程序由于关闭登陆而判定没有进入程序而退出
            Application.Current.MainWindow = (Window)Shell;

            //调试窗口
            if (LocalParamManager.Config.Debug.ShowDebugInfoOnClient)
            {
                // "UCDebugLog" is the key the window service resolves. The window is non-modal and
                // topmost, so it stays up while the modal login dialog below blocks.
                Runtime.WindowService.Show("UCDebugLog", new WELTEVIA.Infrastructure.Services.WindowArgs() { IsTopMost = true, IsModal = false, Title = "调试日志" });
            }
            //登陆
            new WinLogIn().ShowDialog();


            // CurrentUser is read only after ShowDialog returns, so it reflects whatever the login
            // window set before it closed.
            if (WELTEVIA.Infrastructure.Runtime.CurrentUser != null)
            {
                Application.Current.MainWindow.Show();
            }
            else
            {
                // Exit code 0 is used even when the login is abandoned.
                Application.Current.Shutdown(0);
            }
            return;
        }
        /// <summary>
        /// Each module is registered by its assembly-qualified type name, with the short type name
        /// as the module name. WhenAvailable means Prism initializes it during module
        /// initialization instead of waiting for an on-demand load. Modules the configuration file
        /// also lists end up in the same catalog.
        /// </summary>
        protected override void ConfigureModuleCatalog()
        {
            base.ConfigureModuleCatalog();

            //添加模块
         
            Type liveModuleType = typeof(WELTEVIA.Live.LiveModule);
            // The same moduleInfo variable is reassigned for each module. Each AddModule call
            // receives a new ModuleInfo instance, so earlier entries are not changed.
            var moduleInfo =  new ModuleInfo()
            {
                ModuleType = liveModuleType.AssemblyQualifiedName,
                ModuleName = liveModuleType.Name,
                InitializationMode = InitializationMode.WhenAvailable,
                
            };
            ModuleCatalog.AddModule(moduleInfo);

           Type playbackModuleType = typeof(WELTEVIA.Playback.PlaybackModule);
            moduleInfo = new ModuleInfo()
            {
                ModuleType = playbackModuleType.AssemblyQualifiedName,
                ModuleName = playbackModuleType.Name,
                InitializationMode = InitializationMode.WhenAvailable,
                
            };
            ModuleCatalog.AddModule(moduleInfo);

            Type reportModuleType = typeof(WELTEVIA.Reports.ReportModule);
            moduleInfo = new ModuleInfo()
            {
                ModuleType = reportModuleType.AssemblyQualifiedName,
                ModuleName = reportModuleType.Name,
                InitializationMode = InitializationMode.WhenAvailable
            };
            ModuleCatalog.AddModule(moduleInfo);

            Type configModuleType = typeof(WELTEVIA.Config.ConfigModule);
            moduleInfo = new ModuleInfo()
            {
                ModuleType = configModuleType.AssemblyQualifiedName,
                ModuleName = configModuleType.Name,
                InitializationMode = InitializationMode.WhenAvailable
            };
            ModuleCatalog.AddModule(moduleInfo);

            Type downloadModuleType = typeof(WELTEVIA.Download.ModuleDownload);
            moduleInfo = new ModuleInfo()
            {
                ModuleType = downloadModuleType.AssemblyQualifiedName,
                ModuleName = downloadModuleType.Name,
                InitializationMode = InitializationMode.WhenAvailable
            };
            ModuleCatalog.AddModule(moduleInfo);
            Type dataconfigModuleType = typeof(WELTEVIA.DataConfig.DataConfigModule);
            moduleInfo = new ModuleInfo()
            {
                ModuleType = dataconfigModuleType.AssemblyQualifiedName,
                ModuleName = dataconfigModuleType.Name,
                InitializationMode = InitializationMode.WhenAvailable
            };
            ModuleCatalog.AddModule(moduleInfo);
            Type alarmModuleType = typeof(WELTEVIA.Alarm.AlarmModule);
            moduleInfo = new ModuleInfo()
            {
                ModuleType = alarmModuleType.AssemblyQualifiedName,
                ModuleName = alarmModuleType.Name,
                InitializationMode = InitializationMode.WhenAvailable
            };
            ModuleCatalog.AddModule(moduleInfo);
        }
        /// <summary>
        /// Resolves the shared services once and stores them in static Runtime properties, which
        /// the rest of the client reads instead of the container.
        /// </summary>
        private void CreateServices()
        {
            try
            {
                //!首先创建事件总线
                Runtime.EventAggregator = Container.GetExportedValue<IEventAggregator>();
                // Unlike the other lines, GetExport returns a Lazy wrapper, so the region manager
                // itself is created only when Runtime.RegionManager.Value is first read.
                Runtime.RegionManager = Container.GetExport<IRegionManager>();
                Runtime.ServiceLocator = Container.GetExportedValue<IServiceLocator>();

                Runtime.WindowService = Container.GetExportedValue<IWindowService>();
                Runtime.AlarmService = Container.GetExportedValue<IAlarmService>();
                Runtime.ModuleManager = Container.GetExportedValue<IModuleManager>();
                Runtime.SearchService = Container.GetExportedValue<IGlobalSearchService>();
            }
            catch (Exception ex)
            {

                // If any resolution fails, the remaining Runtime properties after it stay unset,
                // and startup continues after the message box is closed.
                System.Windows.MessageBox.Show(ex.Message+Environment.NewLine+ex.StackTrace+Environment.NewLine+ex.InnerException?.ToString());
            }
        }
    }
}
