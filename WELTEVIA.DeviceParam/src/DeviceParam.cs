/*
 * Registers a Prism module through MEF whose ShellExportName matches the Shell view's export name;
 * Initialize and SendCmd do nothing.
 */
using Prism.Modularity;
using Prism.Mef.Modularity;
using WELTEVIA.Infrastructure;
using WELTEVIA.DeviceParam.Views;

namespace WELTEVIA.DeviceParam {
    [ModuleExport(typeof(DeviceParam))]
    public class DeviceParam : IModuleEx, IModule {
        public string ShellExportName {
            get {
                return "ModuleDeviceParam";
            }
        }
        public void Initialize() {
        }

        public void SendCmd(object arg) {
        }
    }
}
