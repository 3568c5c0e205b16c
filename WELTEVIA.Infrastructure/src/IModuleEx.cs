/*
 * Extends Prism IModule with a shell export name and a SendCmd entry taking an untyped argument.
 */
using Prism.Modularity;

namespace WELTEVIA.Infrastructure
{
    public interface IModuleEx : IModule
    {
        string ShellExportName { get; }

        void SendCmd(object arg);
    }
}
