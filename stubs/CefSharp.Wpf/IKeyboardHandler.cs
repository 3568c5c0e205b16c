// Stand-in for CefSharp's CefSharp.IKeyboardHandler, KeyType and CefEventFlags (the embedded
// Chromium browser library): the key handler contract WebBrowserLib's CEFKeyBoardHander implements.
// The stand-in browser has no page and never calls it.
namespace CefSharp
{
    public interface IKeyboardHandler
    {
        bool OnKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey);

        bool OnPreKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut);
    }

    public enum KeyType
    {
        KeyUp
    }

    [System.Flags]
    public enum CefEventFlags
    {
        ControlDown = 1
    }
}
