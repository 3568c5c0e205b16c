// Stand-in for the Shell32 COM interop (Microsoft Shell Controls And Automation, Interop.Shell32):
// only the members WELTEVIA.FilePlayer calls, declared as the imported COM types with the Windows
// ids and called through IDispatch, so that on Windows the shell's own objects read Explorer's
// detail columns. Off Windows there is no such object and creating one throws.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Shell32
{
    /// <summary>IShellDispatch, the interface of Shell.Application.</summary>
    [ComImport, Guid("D8F015C0-C278-11CE-A49E-444553540000"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IShellDispatch
    {
        /// <summary>The folder at the given path, or null when there is none.</summary>
        [DispId(0x60020002)]
        Folder NameSpace([In, MarshalAs(UnmanagedType.Struct)] object vDir);
    }

    /// <summary>Shell.Application.</summary>
    [ComImport, Guid("13709620-C279-11CE-A49E-444553540000"), ClassInterface(ClassInterfaceType.None)]
    public class ShellClass : IShellDispatch
    {
        [DispId(0x60020002)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern Folder NameSpace([In, MarshalAs(UnmanagedType.Struct)] object vDir);
    }

    [ComImport, Guid("BBCBDE60-C3FF-11CE-8350-444553540000"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Folder
    {
        /// <summary>The item of that name in this folder, or null when there is none.</summary>
        [DispId(0x60020005)]
        FolderItem ParseName([In, MarshalAs(UnmanagedType.BStr)] string bName);

        /// <summary>The text of an item's detail column, as Explorer shows it.</summary>
        [DispId(0x60020009)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDetailsOf([In, MarshalAs(UnmanagedType.Struct)] object vItem, [In] int iColumn);
    }

    [ComImport, Guid("FAC32C80-CBE4-11CE-8350-444553540000"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface FolderItem
    {
    }
}
