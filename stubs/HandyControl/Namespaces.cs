// Stand-in for the HandyControl.Themes and HandyControl.Tools namespaces of the HandyControl WPF
// control library. The callers import them (IWindow.cs, WinLogInViewModel.cs) but call no type in
// them; these internal markers only make the namespaces exist.
namespace HandyControl.Themes
{
    internal static class NamespaceMarker
    {
    }
}

namespace HandyControl.Tools
{
    internal static class NamespaceMarker
    {
    }
}
