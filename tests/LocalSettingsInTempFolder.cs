using System;
using System.IO;
using WELTEVIA.Infrastructure.LocalParam;

namespace WELTEVIA.Tests
{
    /// <summary>
    /// Points LocalParamManager at settings files in a temporary folder of the test's own, as the
    /// client does at start-up, and lets the next load start from the files again. Tests that
    /// derive from it belong to the collection "LocalParamManager", since the manager is static.
    /// </summary>
    public abstract class LocalSettingsInTempFolder : IDisposable
    {
        protected readonly string _dir = Path.Combine(Path.GetTempPath(), "weltevia_settings_" + Guid.NewGuid().ToString("N"));

        protected LocalSettingsInTempFolder()
        {
            Directory.CreateDirectory(_dir);
            LocalParamManager.ConfigFile = Path.Combine(_dir, "LocalParams.xml");
            LocalParamManager.CulturesConfigFile = Path.Combine(_dir, "CulturesConfig.xml");
            LocalParamManager.Config = null;
        }

        public void Dispose()
        {
            LocalParamManager.Config = null;
            Directory.Delete(_dir, true);
        }
    }
}
