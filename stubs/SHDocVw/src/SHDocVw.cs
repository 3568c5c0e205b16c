// Stands in for the SHDocVw COM interop (Interop.SHDocVw, "Microsoft Internet Controls"):
// the shell's list of open Explorer/Internet Explorer windows. Only the members that
// VSBase.Helper calls; plain interfaces that the COM object is cast to.
using System.Collections;

namespace SHDocVw
{
    /// <summary>The open shell windows; enumerates InternetExplorer items.</summary>
    public interface ShellWindows : IEnumerable
    {
    }

    /// <summary>One open shell window.</summary>
    public interface InternetExplorer
    {
        /// <summary>The location shown in the window, as a URL.</summary>
        string LocationURL { get; }

        /// <summary>The window handle.</summary>
        int HWND { get; }
    }
}
