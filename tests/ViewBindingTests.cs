using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Mono.Cecil;
using Xunit;

namespace WELTEVIA.Tests
{
    /// <summary>
    /// The filled views: WPF can't show them under Mono, so each view's XAML is read and the first
    /// name of every {Binding …} in the view model's context is looked up among the properties of
    /// the view's view model (read from the built assembly with Mono.Cecil, its base types too).
    /// Bindings inside templates, columns, styles or under another DataContext, and those with an
    /// ElementName, RelativeSource or Source, take another context and are not checked. Every segment
    /// of a path must name a property where its owner's type is known, and a binding that goes both
    /// ways must find a public setter at the end of its path.
    /// </summary>
    public class ViewBindingTests
    {
        /// <summary>The view (from the repository's root) and the full name of its view model's type, with its assembly.</summary>
        public static IEnumerable<object[]> Views => new List<object[]>
        {
            // WELTEVIAClient and WELTEVIA.Live: the title bar, the login and main windows, the live tool bar
            new object[] { "WELTEVIAClient/src/Views/AppTitleArea.xaml", "WELTEVIAClient.ViewModels.AppTitleAreaViewModel", "WELTEVIAClient" },
            new object[] { "WELTEVIAClient/src/Views/UCMonitorMark.xaml", "WELTEVIAClient.ViewModels.MonitorItem", "WELTEVIAClient" },
            new object[] { "WELTEVIAClient/src/Views/WinLogIn.xaml", "WELTEVIAClient.ViewModels.WinLogInViewModel", "WELTEVIAClient" },
            new object[] { "WELTEVIAClient/src/Views/MainWindow.xaml", "WELTEVIAClient.ViewModels.MainWindowViewModel", "WELTEVIAClient" },
            new object[] { "WELTEVIA.Live/src/Views/UCToolBar.xaml", "WELTEVIA.Live.ViewModels.UCToolBarViewModel", "WELTEVIA.Live" },

            // WELTEVIA.Controls: the video, map and business controls
            new object[] { "WELTEVIA.Controls/src/Bussiness/WinBroadcast.xaml", "WELTEVIA.Controls.Bussiness.WinBroadcastViewModel", "WELTEVIA.Controls" },
            new object[] { "WELTEVIA.Controls/src/Video/UCCellGrid.xaml", "WELTEVIA.Controls.Video.UCCellGridViewModel", "WELTEVIA.Controls" },
            new object[] { "WELTEVIA.Controls/src/Video/ucvideocell.xaml", "WELTEVIA.Controls.Video.UCVideoCellViewModel", "WELTEVIA.Controls" },
            new object[] { "WELTEVIA.Controls/src/Video/UCVideoExport.xaml", "WELTEVIA.Controls.Video.UCVideoExportViewModel", "WELTEVIA.Controls" },
            new object[] { "WELTEVIA.Controls/src/Video/UCVideoSectionsDownload.xaml", "WELTEVIA.Controls.Video.UCVideoSectionsDownloadViewModel", "WELTEVIA.Controls" },
            new object[] { "WELTEVIA.Controls/src/Maps/UCVehicleInfoOnMap.xaml", "WELTEVIA.Controls.Maps.UCVehicleInfoOnMapViewModel", "WELTEVIA.Controls" },
            new object[] { "WELTEVIA.Controls/src/Bussiness/WinTalk.xaml", "WELTEVIA.Controls.Bussiness.WinTalkViewModel", "WELTEVIA.Controls" },
            new object[] { "WELTEVIA.Controls/src/Bussiness/WinListening.xaml", "WELTEVIA.Controls.Bussiness.WinListeningViewModel", "WELTEVIA.Controls" },
            new object[] { "WELTEVIA.Controls/src/Bussiness/WinDeviceUpdate.xaml", "WELTEVIA.Controls.Bussiness.WinDeviceUpdateViewModel", "WELTEVIA.Controls" },

            // WELTEVIA.Config: the configuration module's pages
            new object[] { "WELTEVIA.Config/src/Views/UCSystemSetting.xaml", "WELTEVIA.Config.ViewModels.UCSystemSettingViewModel", "WELTEVIA.Config" },
            new object[] { "WELTEVIA.Config/src/Views/UCAlarmConfig.xaml", "WELTEVIA.Config.ViewModels.UCAlarmConfigViewModel", "WELTEVIA.Config" },
            new object[] { "WELTEVIA.Config/src/Views/UCDeviceUpdate.xaml", "WELTEVIA.Config.ViewModels.UCDeviceUpdateViewModel", "WELTEVIA.Config" },
            new object[] { "WELTEVIA.Config/src/Views/UCElectronicFenceManagement.xaml", "WELTEVIA.Config.Views.UCElectronicFenceManagementViewModel", "WELTEVIA.Config" },
            new object[] { "WELTEVIA.Config/src/Views/UCElectronicFenceManagementDialog.xaml", "WELTEVIA.Config.Views.UCElectronicFenceManagementDialogViewModel", "WELTEVIA.Config" },
            new object[] { "WELTEVIA.Config/src/Views/DeviceParams/UCDPSystem.xaml", "WELTEVIA.Config.Views.DeviceParams.UCDPSystemViewModel", "WELTEVIA.Config" },
            new object[] { "WELTEVIA.Config/src/Views/DeviceParams/UCDPNetwork.xaml", "WELTEVIA.Config.Views.DeviceParams.UCDPNetworkViewModel", "WELTEVIA.Config" },
            new object[] { "WELTEVIA.Config/src/Views/DeviceParams/UCGpsAngle.xaml", "WELTEVIA.Config.Views.DeviceParams.UCGpsAngleViewModel", "WELTEVIA.Config" },
            new object[] { "WELTEVIA.Config/src/Views/DeviceParams/UCDPRecord.xaml", "WELTEVIA.Config.Views.DeviceParams.UCDPRecordViewModel", "WELTEVIA.Config" },
            new object[] { "WELTEVIA.Config/src/Views/DeviceParams/UCDPAlarmAndPeripherals.xaml", "WELTEVIA.Config.Views.DeviceParams.UCDPAlarmAndPeripheralsViewModel", "WELTEVIA.Config" },
            new object[] { "WELTEVIA.Config/src/Views/DeviceParams/UCDPAI.xaml", "WELTEVIA.Config.Views.DeviceParams.UCDPAIViewModel", "WELTEVIA.Config" },
            new object[] { "WELTEVIA.Config/src/Views/DeviceParams/UCDPAIActionSeting.xaml", "WELTEVIA.Model.DevParam.DMSInfo", "WELTEVIA.Model" },
            new object[] { "WELTEVIA.Config/src/Views/DeviceParams/UCDPAlarmActionSeting.xaml", "WELTEVIA.Model.DevParam.DPItemIOChannel", "WELTEVIA.Model" },

            // Playback, Download and Alarm
            new object[] { "WELTEVIA.Playback/src/Views/Shell.xaml", "WELTEVIA.Playback.ViewModels.ShellViewModel", "WELTEVIA.Playback" },
            new object[] { "WELTEVIA.Playback/src/Views/UCPBImage.xaml", "WELTEVIA.Playback.Views.UCPBImageViewModel", "WELTEVIA.Playback" },
            new object[] { "WELTEVIA.Playback/src/Views/UCTrackProfile.xaml", "WELTEVIA.Playback.ViewModels.UCTrackProfileViewModel", "WELTEVIA.Playback" },
            new object[] { "WELTEVIA.Download/src/Views/Shell.xaml", "WELTEVIA.Download.ViewModels.ShellViewModel", "WELTEVIA.Download" },
            new object[] { "WELTEVIA.Download/src/Views/Local/UCDownloading.xaml", "WELTEVIA.Download.ViewModels.UCDownloadingViewModel", "WELTEVIA.Download" },
            new object[] { "WELTEVIA.Download/src/Views/Local/UCCompleted.xaml", "WELTEVIA.Download.ViewModels.UCCompletedViewModel", "WELTEVIA.Download" },
            new object[] { "WELTEVIA.Download/src/Views/UCCombine.xaml", "WELTEVIA.Download.Views.UCCombineViewModel", "WELTEVIA.Download" },
            new object[] { "WELTEVIA.Download/src/Views/Server/UCAutoDownloadOptions.xaml", "WELTEVIA.Download.ViewModels.UCAutoDownloadOptionsViewModel", "WELTEVIA.Download" },
            new object[] { "WELTEVIA.Download/src/Views/Server/UCPlanManage.xaml", "WELTEVIA.Download.ViewModels.UCPlanManageViewModel", "WELTEVIA.Download" },
            new object[] { "WELTEVIA.Download/src/Views/Server/WinPlanEdit.xaml", "WELTEVIA.Download.ViewModels.WinPlanEditViewModel", "WELTEVIA.Download" },
            new object[] { "WELTEVIA.Alarm/src/Views/UCAlarmList.xaml", "WELTEVIA.Alarm.ViewModels.UCAlarmListViewModel", "WELTEVIA.Alarm" },
            new object[] { "WELTEVIA.Alarm/src/Views/UCHandleAlarm.xaml", "WELTEVIA.Alarm.Views.UCHandleAlarmViewModel", "WELTEVIA.Alarm" },
            new object[] { "WELTEVIA.Alarm/src/Views/UCWork.xaml", "WELTEVIA.Alarm.Views.UCWorkViewModel", "WELTEVIA.Alarm" },

        };

        private static readonly string[] OtherContexts =
        {
            "DataTemplate", "HierarchicalDataTemplate", "ControlTemplate", "ItemsPanelTemplate", "Style",
            "DataGrid.Columns", "GridView", "GridView.Columns", "ListView.View", "ContextMenu",
        };

        /// <summary>The control properties that WPF binds both ways unless the binding says otherwise.</summary>
        private static readonly string[] TwoWayByDefault = { "TextBox.Text", "IsChecked", "SelectedItem", "SelectedIndex", "SelectedValue", "Value", "SelectedDate", "IsSelected", "IsExpanded" };

        private static bool HasProperty(TypeDefinition type, string name) => Find(type, name, out _);

        /// <summary>The property of that name on the type or its base types; a dependency property's field counts (no setter is known then).</summary>
        private static bool Find(TypeDefinition type, string name, out PropertyDefinition property)
        {
            property = null;
            for (var t = type; t != null;)
            {
                property = t.Properties.FirstOrDefault(p => p.Name == name);
                if (property != null || t.Fields.Any(f => f.Name == name + "Property"))
                    return true;
                try { t = t.BaseType?.Resolve(); }
                catch (AssemblyResolutionException) { return false; }
            }
            return false;
        }

        /// <summary>
        /// Follows a binding's path through the properties' types as far as they resolve: false when a
        /// segment names no property of a type that is known. The last property comes out, null where
        /// the path ends at a dependency property or leaves the known types.
        /// </summary>
        private static bool FollowPath(TypeDefinition type, string path, out PropertyDefinition property)
        {
            property = null;
            var owner = type;
            foreach (string name in path.Split('.'))
            {
                if (owner == null || owner.FullName == "System.Object")
                {
                    property = null;
                    return true;
                }
                if (!Find(owner, name, out property))
                    return false;
                try { owner = property?.PropertyType.Resolve(); }
                catch (AssemblyResolutionException) { owner = null; }
            }
            return true;
        }

        [Theory]
        [MemberData(nameof(Views))]
        public void Every_binding_of_a_view_names_a_property_of_its_view_model(string xaml, string viewModel, string assembly)
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            var resolver = new DefaultAssemblyResolver();
            resolver.AddSearchDirectory(bin);
            // The client (WELTEVIAClient) is built as an .exe, the other parts as .dll.
            string file = Path.Combine(bin, assembly + ".dll");
            if (!File.Exists(file))
                file = Path.Combine(bin, assembly + ".exe");
            using (var module = ModuleDefinition.ReadModule(file, new ReaderParameters { AssemblyResolver = resolver }))
            {
                var type = module.GetType(viewModel);
                Assert.NotNull(type);
                var doc = XDocument.Load(Path.Combine(TestServices.RepoRoot(), xaml));
                var wrong = new List<string>();
                foreach (var element in doc.Descendants())
                {
                    if (element.Ancestors().Any(a => OtherContexts.Contains(a.Name.LocalName) || a.Attribute("DataContext") != null))
                        continue;
                    // An element's own DataContext binds in its parent's context, its other bindings in the new one.
                    bool ownContext = element.Attribute("DataContext") != null;
                    foreach (var attribute in element.Attributes().Where(a => a.Value.StartsWith("{Binding") && (!ownContext || a.Name.LocalName == "DataContext")))
                    {
                        string text = attribute.Value;
                        if (Regex.IsMatch(text, @"\b(ElementName|RelativeSource|Source)\s*="))
                            continue;
                        var match = Regex.Match(text, @"^\{Binding\s*(?:Path\s*=\s*)?([A-Za-z_][A-Za-z0-9_]*)");
                        if (match.Success && !HasProperty(type, match.Groups[1].Value))
                            wrong.Add(element.Name.LocalName + "." + attribute.Name.LocalName + " = " + text);
                        var path = Regex.Match(text, @"^\{Binding\s*(?:Path\s*=\s*)?([A-Za-z_][\w.]*)\s*[,}]");
                        string property = attribute.Name.LocalName;
                        if (!path.Success)
                            continue;
                        // A binding that goes both ways to a property without a public setter makes WPF throw when the view loads.
                        if (!FollowPath(type, path.Groups[1].Value, out var target))
                            wrong.Add(element.Name.LocalName + "." + property + " = " + text + " (a segment of the path names no property)");
                        else if (target != null && (TwoWayByDefault.Contains(property) || TwoWayByDefault.Contains(element.Name.LocalName + "." + property))
                            && !Regex.IsMatch(text, @"Mode\s*=\s*(OneWay|OneTime)\b") && (target.SetMethod == null || !target.SetMethod.IsPublic))
                            wrong.Add(element.Name.LocalName + "." + property + " = " + text + " (both ways to a property without a public setter)");
                    }
                }
                Assert.Empty(wrong);
            }
        }

    }
}
