/*
 * Names login stages from before login through connecting and data loading to finish, failure or
 * exit.
 */
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.Events;
using WELTEVIAClient.Log;

namespace WELTEVIAClient.Events
{
    public enum LogInStep
    {
        BeforeLogIn,
        Connecting,
        Connected,
        LoadData,
        DataLoaded,
        LogInFinished,
        LogInFaild,
        Exit
    }
}
