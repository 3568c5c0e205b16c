/*
 * Log severities, numbered Info 0, Debug 1, Warn 2, Error 3.
 */
using WELTEVIA.DataCore;

namespace WELTEVIAClient.Views
{
    public enum LogLevel
    {
        Info,
        Debug,
        Warn,
        Error
    }
}
