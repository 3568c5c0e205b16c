using WELTEVIA.DataCore;
using WELTEVIA.Properties;

namespace WELTEVIAClient.Views
{
    /// <summary>
    /// Log severities; the declared order puts Debug after Info.
    /// </summary>
    public enum LogLevel
    {
        Info,
        Debug,
        Warn,
        Error
    }
}
