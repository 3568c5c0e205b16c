using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Mono.Cecil;
using Prism.Modularity;
using WELTEVIAClient;
using Xunit;

namespace WELTEVIA.Tests
{
    /// <summary>
    /// The program's start: the MEF catalog that Bootstrater builds, the modules it registers, the
    /// services it resolves and the Shell views the title bar navigates to. Mono has no WPF: MEF's
    /// own part discovery loads every type of an assembly, views included, and fails there, so the
    /// exports are read from the metadata of the catalog's assemblies (Mono.Cecil); no view is made.
    /// </summary>
    public class StartTests
    {
        private const string ModuleContract = "Prism.Modularity.IModule";

        /// <summary>Bootstrater with the catalogs built by its own overrides, as Run builds them.</summary>
        private class StartCatalogs : Bootstrater
        {
            public AggregateCatalog Parts()
            {
                AggregateCatalog = CreateAggregateCatalog();
                ConfigureAggregateCatalog();
                return AggregateCatalog;
            }

            public IModuleCatalog Modules()
            {
                ModuleCatalog = CreateModuleCatalog();
                ConfigureModuleCatalog();
                return ModuleCatalog;
            }
        }

        /// <summary>One export: its contract name and the type that exports it (for a module, the module type).</summary>
        private class ExportInfo
        {
            public string Contract;
            public string Type;
        }

        private static readonly List<ExportInfo> Exports = ReadExports(new StartCatalogs().Parts());

        private static List<ExportInfo> ReadExports(AggregateCatalog catalog)
        {
            var exports = new List<ExportInfo>();
            foreach (var assembly in catalog.Catalogs.OfType<AssemblyCatalog>().Select(c => c.Assembly).Distinct())
            {
                using (var module = ModuleDefinition.ReadModule(assembly.Location))
                {
                    foreach (var type in module.GetTypes())
                    {
                        foreach (var attribute in type.CustomAttributes)
                        {
                            var args = attribute.ConstructorArguments;
                            switch (attribute.AttributeType.FullName)
                            {
                                case "Prism.Mef.Modularity.ModuleExportAttribute":
                                    exports.Add(new ExportInfo { Contract = ModuleContract, Type = ((TypeReference)args[0].Value).FullName });
                                    break;
                                case "System.ComponentModel.Composition.ExportAttribute":
                                    // [Export("Name")] exports under that name, [Export(typeof(IX))] under IX's name.
                                    if (args.Count > 0)
                                        exports.Add(new ExportInfo { Contract = args[0].Value as string ?? ((TypeReference)args[0].Value).FullName, Type = type.FullName });
                                    break;
                            }
                        }
                    }
                }
            }
            return exports;
        }

        [Fact]
        public void Every_module_the_bootstrapper_registers_is_exported_once_by_the_catalog_it_builds()
        {
            var modules = new StartCatalogs().Modules().Modules.ToList();

            Assert.Equal(7, modules.Count);
            foreach (var module in modules)
            {
                // ModuleType is assembly-qualified: "WELTEVIA.Live.LiveModule, WELTEVIA.Live, Version=...".
                string typeName = module.ModuleType.Split(',')[0];
                Assert.Single(Exports, e => e.Contract == ModuleContract && e.Type == typeName);
                Assert.Equal(InitializationMode.WhenAvailable, module.InitializationMode);
            }
        }

        /// <summary>
        /// CreateServices and the main window take these from the container one by one
        /// (GetExportedValue, [Import]): each must be exported exactly once.
        /// </summary>
        [Theory]
        [InlineData("IWindowService", "WELTEVIA.Controls.WindowService.WindowServiceImp")]
        [InlineData("IAlarmService", "WELTEVIAClient.Service.AlarmServiceImp")]
        [InlineData("IModuleManager", "WELTEVIAClient.ModuleManager")]
        [InlineData("IGlobalSearchService", "WELTEVIAClient.Service.GlobalSearchServiceImp")]
        [InlineData("IAudioService", "WELTEVIAClient.Service.AudioServiceImp")]
        [InlineData("IDownloadService", "WELTEVIAClient.Service.DownloadServiceImp")]
        [InlineData("IGPSService", "WELTEVIAClient.Service.GPSServiceImp")]
        [InlineData("IDeviceStateStatisticsService", "WELTEVIAClient.Service.DeviceStateStatisticesServiceImp")]
        public void Each_service_the_start_resolves_is_exported_once(string service, string implementation)
        {
            var export = Assert.Single(Exports, e => e.Contract == "WELTEVIA.Infrastructure.Services." + service);
            Assert.Equal(implementation, export.Type);
        }

        /// <summary>
        /// The names are those ModuleManager.GetModuleShellName gives the title bar's modules
        /// (DashBoard, Live, Playback, Fence, Evidence, Report, DataConfig, Download, Alarm, Config).
        /// ModuleManager itself cannot be loaded under Mono (a field's type is a WPF window), so the
        /// test names them; each is both the MainWindow region and the Shell's export name.
        /// </summary>
        [Theory]
        [InlineData("ModuleDashBoard")]
        [InlineData("ModuleLive")]
        [InlineData("ModulePlayback")]
        [InlineData("ModuleFence")]
        [InlineData("ModuleEvidence")]
        [InlineData("ModuleReport")]
        [InlineData("ModuleDataConfig")]
        [InlineData("ModuleDownload")]
        [InlineData("ModuleAlarm")]
        [InlineData("ModuleConfig")]
        public void Each_title_bar_module_has_one_shell_exported_under_its_shell_name(string shellName)
        {
            Assert.Single(Exports, e => e.Contract == shellName);
        }
    }
}
