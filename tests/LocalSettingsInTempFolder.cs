using System;
using System.IO;
using WELTEVIA.Infrastructure.LocalParam;

namespace WELTEVIA.Tests
{
    /// <summary>
    /// Points LocalParamManager at settings files in the config folder of a temporary folder of the
    /// test's own (standing for "VSS Client"), as the client does at start-up, and lets the next
    /// load start from the files again. Tests that derive from it belong to the collection
    /// "LocalParamManager", since the manager is static, unless they need another (the collections
    /// never run alongside: xunit.runner.json).
    /// </summary>
    public abstract class LocalSettingsInTempFolder : IDisposable
    {
        protected readonly string _dir = Path.Combine(Path.GetTempPath(), "weltevia_settings_" + Guid.NewGuid().ToString("N"));

        protected LocalSettingsInTempFolder()
        {
            LocalParamManager.ClientDataPath = Path.Combine(_dir, "config");
            Directory.CreateDirectory(LocalParamManager.ClientDataPath);
            LocalParamManager.ConfigFile = Path.Combine(LocalParamManager.ClientDataPath, "LocalParams.xml");
            LocalParamManager.CulturesConfigFile = Path.Combine(LocalParamManager.ClientDataPath, "CulturesConfig.xml");
            LocalParamManager.Config = null;
        }

        public void Dispose()
        {
            LocalParamManager.Config = null;
            Directory.Delete(_dir, true);
        }
    }
}
