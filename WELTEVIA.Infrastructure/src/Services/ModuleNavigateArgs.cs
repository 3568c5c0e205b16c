/*
 * Empty base type that navigation argument classes such as PlaybackModuleNavigateArgs derive from.
 */
namespace WELTEVIA.Infrastructure.Services
{
    public class ModuleNavigateArgs
    {
    }
}
