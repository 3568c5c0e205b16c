// Stands in for the SHDocVw COM interop (Interop.SHDocVw, "Microsoft Internet Controls"):
// the shell's list of open Explorer/Internet Explorer windows. Only the members that
// VSBase.Helper calls, declared as the imported COM types with the Windows ids and called
// through IDispatch, so that on Windows the shell's own objects answer.
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.CustomMarshalers;

namespace SHDocVw
{
    /// <summary>IShellWindows: the open shell windows; enumerates InternetExplorer items.</summary>
    [ComImport, Guid("85CB6900-4D95-11CF-960C-0080C7F4EE85"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IShellWindows : IEnumerable
    {
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(EnumeratorToEnumVariantMarshaler))]
        new IEnumerator GetEnumerator();
    }

    [ComImport, Guid("85CB6900-4D95-11CF-960C-0080C7F4EE85"), CoClass(typeof(ShellWindowsClass))]
    public interface ShellWindows : IShellWindows
    {
    }

    [ComImport, Guid("9BA05972-F6A8-11CF-A442-00A0C90A8F39"), ClassInterface(ClassInterfaceType.None)]
    public class ShellWindowsClass
    {
    }

    /// <summary>IWebBrowser2: one open shell window.</summary>
    [ComImport, Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWebBrowser2
    {
        /// <summary>The location shown in the window, as a URL.</summary>
        string LocationURL { [DispId(211)] get; }

        /// <summary>The window handle.</summary>
        int HWND { [DispId(-515)] get; }
    }

    [ComImport, Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E"), CoClass(typeof(InternetExplorerClass))]
    public interface InternetExplorer : IWebBrowser2
    {
    }

    [ComImport, Guid("0002DF01-0000-0000-C000-000000000046"), ClassInterface(ClassInterfaceType.None)]
    public class InternetExplorerClass
    {
    }
}
