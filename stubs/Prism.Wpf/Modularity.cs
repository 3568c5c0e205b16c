// Stand-in for Prism 6 (Prism.Modularity), written from the program's callers.
using System.Collections.Generic;

namespace Prism.Modularity
{
    public interface IModule
    {
        void Initialize();
    }

    public enum InitializationMode
    {
        /// <summary>Initialised as soon as the application has started.</summary>
        WhenAvailable
    }

    public class ModuleInfo
    {
        public string ModuleName { get; set; }

        /// <summary>Assembly-qualified name of the module's type.</summary>
        public string ModuleType { get; set; }

        public InitializationMode InitializationMode { get; set; }
    }

    public interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }
        void AddModule(ModuleInfo moduleInfo);
    }

    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<ModuleInfo> _modules = new List<ModuleInfo>();

        public IEnumerable<ModuleInfo> Modules => _modules;

        public void AddModule(ModuleInfo moduleInfo) => _modules.Add(moduleInfo);
    }

    /// <summary>
    /// Catalog meant to be filled from a "modules" section of the application's configuration file;
    /// the program ships no such section, so its modules come from code (ConfigureModuleCatalog)
    /// and from the [ModuleExport] parts the bootstrapper finds.
    /// </summary>
    public class ConfigurationModuleCatalog : ModuleCatalog
    {
    }
}
