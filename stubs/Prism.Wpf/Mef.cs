// Stand-in for Prism 6 with MEF (Prism.Mef, Prism.Mef.Modularity, Prism.Mef.Regions), written from the program's callers.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows;
using Microsoft.Practices.ServiceLocation;
using Prism.Events;
using Prism.Mef.Modularity;
using Prism.Modularity;
using Prism.Regions;

namespace Prism.Mef
{
    /// <summary>
    /// Starts a Prism application over MEF: module catalog, aggregate catalog, container with the
    /// shared services, service locator, shell with its regions, then the modules.
    /// </summary>
    public abstract class MefBootstrapper
    {
        protected DependencyObject Shell { get; set; }
        protected IModuleCatalog ModuleCatalog { get; set; }
        protected AggregateCatalog AggregateCatalog { get; set; }
        protected CompositionContainer Container { get; set; }

        public void Run()
        {
            ModuleCatalog = CreateModuleCatalog();
            ConfigureModuleCatalog();
            AggregateCatalog = CreateAggregateCatalog();
            ConfigureAggregateCatalog();
            Container = CreateContainer();
            ConfigureContainer();
            ConfigureServiceLocator();
            Shell = CreateShell();
            if (Shell != null)
            {
                RegionManager.SetRegionManager(Shell, Container.GetExportedValue<IRegionManager>());
                InitializeShell();
            }
            InitializeModules();
        }

        protected virtual IModuleCatalog CreateModuleCatalog() => new ModuleCatalog();
        protected virtual void ConfigureModuleCatalog() { }
        protected virtual AggregateCatalog CreateAggregateCatalog() => new AggregateCatalog();
        protected virtual void ConfigureAggregateCatalog() { }
        protected virtual CompositionContainer CreateContainer() => new CompositionContainer(AggregateCatalog);

        /// <summary>Puts the event aggregator, the region manager and the service locator into the container.</summary>
        protected virtual void ConfigureContainer()
        {
            var regionManager = new RegionManager();
            RegionManager.Main = regionManager;
            var batch = new CompositionBatch();
            batch.AddExportedValue<IEventAggregator>(new EventAggregator());
            batch.AddExportedValue<IRegionManager>(regionManager);
            batch.AddExportedValue<IServiceLocator>(new MefServiceLocatorAdapter(Container));
            Container.Compose(batch);
        }

        protected virtual void ConfigureServiceLocator()
        {
            var locator = Container.GetExportedValue<IServiceLocator>();
            ServiceLocator.SetLocatorProvider(() => locator);
        }

        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell() { }

        /// <summary>
        /// Adds every [ModuleExport] module missing from the catalog, then initialises each catalog
        /// module marked WhenAvailable whose type the container exports as IModule.
        /// </summary>
        protected virtual void InitializeModules()
        {
            var exports = Container.GetExports<IModule, IDictionary<string, object>>().ToList();
            foreach (var export in exports)
            {
                var type = (Type)export.Metadata["ModuleType"];
                var name = (string)export.Metadata["ModuleName"];
                if (!ModuleCatalog.Modules.Any(m => m.ModuleName == name || m.ModuleType == type.AssemblyQualifiedName))
                    ModuleCatalog.AddModule(new ModuleInfo
                    {
                        ModuleName = name,
                        ModuleType = type.AssemblyQualifiedName,
                        InitializationMode = (InitializationMode)export.Metadata["InitializationMode"]
                    });
            }
            foreach (var info in ModuleCatalog.Modules.Where(m => m.InitializationMode == InitializationMode.WhenAvailable).ToList())
            {
                var export = exports.FirstOrDefault(e => ((Type)e.Metadata["ModuleType"]).AssemblyQualifiedName == info.ModuleType)
                    ?? exports.FirstOrDefault(e => (string)e.Metadata["ModuleName"] == info.ModuleName);
                export?.Value.Initialize();
            }
        }
    }

    /// <summary>Service locator over the MEF container: a key is the export's contract name.</summary>
    public class MefServiceLocatorAdapter : ServiceLocatorImplBase
    {
        private readonly CompositionContainer _container;

        public MefServiceLocatorAdapter(CompositionContainer compositionContainer) { _container = compositionContainer; }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            var export = _container.GetExports(serviceType, null, key).FirstOrDefault();
            if (export == null)
                throw new ActivationException("No export for " + serviceType.FullName + (key == null ? "" : " named " + key));
            return export.Value;
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
            => _container.GetExports(serviceType, null, null).Select(e => e.Value).ToList();
    }
}

namespace Prism.Mef.Modularity
{
    /// <summary>Exports the class as an IModule, with its type, name and initialisation mode as metadata.</summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ModuleExportAttribute : ExportAttribute
    {
        public ModuleExportAttribute(Type moduleType) : base(typeof(IModule))
        {
            ModuleType = moduleType;
            ModuleName = moduleType.Name;
        }

        public string ModuleName { get; private set; }
        public Type ModuleType { get; private set; }
        public InitializationMode InitializationMode { get; set; }
    }
}

namespace Prism.Mef.Regions
{
    /// <summary>
    /// Navigation target lookup: the Uri's path (without slashes) is an export contract name. A view
    /// already in the region with that name (export contract, type name or full name) is reused
    /// when it (and its view model) agree through IsNavigationTarget; otherwise a new one comes
    /// from the container and is added to the region.
    /// </summary>
    public class MefRegionNavigationContentLoader : IRegionNavigationContentLoader
    {
        public object LoadContent(IRegion region, NavigationContext navigationContext)
        {
            var uri = navigationContext.Uri;
            var path = uri.IsAbsoluteUri ? uri.AbsolutePath : uri.OriginalString;
            var q = path.IndexOf('?');
            if (q >= 0) path = path.Substring(0, q);
            var contract = path.Trim('/');

            var view = region.Views
                .Where(v => HasContractName(v, contract))
                .FirstOrDefault(v => RegionNavigationService.ViewAndViewModel(v).OfType<INavigationAware>().All(n => n.IsNavigationTarget(navigationContext)));
            if (view != null) return view;

            view = ServiceLocator.Current.GetInstance<object>(contract);
            region.Add(view);
            return view;
        }

        private static bool HasContractName(object view, string contract)
        {
            var type = view.GetType();
            return type.Name == contract || type.FullName == contract
                || type.GetCustomAttributes(typeof(ExportAttribute), false).Cast<ExportAttribute>().Any(a => a.ContractName == contract);
        }
    }
}
