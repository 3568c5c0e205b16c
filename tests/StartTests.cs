using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using System.Xml.Linq;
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

        // What the start reads beside the program and in the application's resources.

        /// <summary>The client's build output, of the same configuration as the tests' (bin/Debug/net48/).</summary>
        private static string ClientOutput()
        {
            string tests = Path.Combine(TestServices.RepoRoot(), "tests") + Path.DirectorySeparatorChar;
            return Path.Combine(TestServices.RepoRoot(), "WELTEVIAClient", AppDomain.CurrentDomain.BaseDirectory.Substring(tests.Length));
        }

        [Fact]
        public void The_client_output_holds_the_images_the_skins_folder_and_the_map_keys_the_code_reads()
        {
            string output = ClientOutput();
            foreach (var image in new[] { "logo1.png", "logo.png", "md-download.png" })
                Assert.True(File.Exists(Path.Combine(output, "Resources", "img", image)), image);
            Assert.True(Directory.Exists(Path.Combine(output, "styles", "skins")));

            var config = XDocument.Load(Path.Combine(output, "WELTEVIAClient.exe.config"));
            var keys = config.Root.Element("appSettings").Elements("add").Select(a => (string)a.Attribute("key")).ToList();
            var read = TestServices.Sources(".cs").SelectMany(f => Regex.Matches(File.ReadAllText(f), @"AppSettings\.Settings\[""(\w+)""\]").Cast<Match>())
                .Select(m => m.Groups[1].Value).Distinct().ToList();
            Assert.NotEmpty(read);
            Assert.All(read, key => Assert.Contains(key, keys));
        }

        [Fact]
        public void GISCore_carries_the_pack_images_the_map_loads()
        {
            using (var stream = typeof(GISCore.LatLng).Assembly.GetManifestResourceStream("GISCore.g.resources"))
            using (var reader = new ResourceReader(stream))
            {
                var names = reader.Cast<System.Collections.DictionaryEntry>().Select(e => (string)e.Key).ToList();
                var expected = new[] { "car", "truck", "bus", "schoolbus", "ship", "person" }
                    .SelectMany(type => new[] { "online", "offline", "alarm" }.Select(state => $"resources/images/{type}/{state}.png"))
                    .Concat(new[] { "resources/images/nodealarm.png" });
                Assert.All(expected, name => Assert.Contains(name, names));
            }
        }

        /// <summary>The element types of App.xaml that a caller's cast accepts.</summary>
        private static readonly Dictionary<string, string[]> Casts = new Dictionary<string, string[]>
        {
            { "VisualBrush", new[] { "VisualBrush" } },
            { "SolidColorBrush", new[] { "SolidColorBrush" } },
            { "Brush", new[] { "SolidColorBrush", "LinearGradientBrush", "VisualBrush" } },
            { "ImageSource", new[] { "DrawingImage", "BitmapImage" } },
            { "ControlTemplate", new[] { "ControlTemplate" } },
            { "Style", new[] { "Style" } },
        };

        /// <summary>
        /// Every key that the code (Application.Current.Resources["…"], the Icons helpers) and the XAML
        /// ({DynamicResource …}/{StaticResource …} of a key the file does not define itself) look up in the
        /// application's resources is defined in App.xaml, of the type the caller casts it to. Text keys
        /// (those of the language file) are not the skin's.
        /// </summary>
        [Fact]
        public void Every_key_the_code_looks_up_in_the_application_resources_is_in_App_xaml()
        {
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            var defined = XDocument.Load(Path.Combine(TestServices.RepoRoot(), "WELTEVIAClient", "src", "App.xaml")).Descendants()
                .Where(e => e.Attribute(x + "Key") != null).ToDictionary(e => e.Attribute(x + "Key").Value, e => e.Name.LocalName);
            var texts = new HashSet<string>(XDocument.Load(Path.Combine(TestServices.RepoRoot(), "WELTEVIAClient", "src", "Languages", "zh-CN.xaml")).Descendants()
                .Select(e => (string)e.Attribute(x + "Key")).Where(k => k != null));

            var lookups = new List<Tuple<string, string>>();   // key, the type it is cast to (or null)
            foreach (var file in TestServices.Sources(".cs"))
            {
                string code = File.ReadAllText(file);
                foreach (Match m in Regex.Matches(code, @"(?:\(([\w.]+)\)\s*)?Application\.Current\.Resources\[""([^""]+)""\](?:\s+as\s+([\w.]+))?|(?:Try)?FindResource\(""([^""]+)""\)|Icons\.Get(VectorIcon|ImageSource)\(""([^""]+)""\)"))
                {
                    string type = m.Groups[1].Success ? m.Groups[1].Value : m.Groups[3].Success ? m.Groups[3].Value
                        : m.Groups[5].Value == "VectorIcon" ? "VisualBrush" : m.Groups[5].Success ? "ImageSource" : null;
                    lookups.Add(Tuple.Create(m.Groups[2].Value + m.Groups[4].Value + m.Groups[6].Value, type?.Split('.').Last()));
                }
            }
            foreach (var file in TestServices.Sources(".xaml"))
            {
                string xaml = File.ReadAllText(file);
                var local = new HashSet<string>(Regex.Matches(xaml, @"x:Key=""([^""]+)""").Cast<Match>().Select(m => m.Groups[1].Value));
                foreach (Match m in Regex.Matches(xaml, @"\{(?:Dynamic|Static)Resource\s+(?:ResourceKey=)?([\w.]+)\}"))
                    if (!local.Contains(m.Groups[1].Value) && !texts.Contains(m.Groups[1].Value))
                        lookups.Add(Tuple.Create(m.Groups[1].Value, (string)null));
            }

            Assert.Contains(lookups, l => l.Item1 == "windowControlTemplateBase");
            foreach (var lookup in lookups)
            {
                Assert.True(defined.ContainsKey(lookup.Item1), "App.xaml lacks " + lookup.Item1);
                if (lookup.Item2 != null && Casts.ContainsKey(lookup.Item2))
                    Assert.True(Casts[lookup.Item2].Contains(defined[lookup.Item1]), lookup.Item1 + " is cast to " + lookup.Item2);
            }
        }
    }
}
