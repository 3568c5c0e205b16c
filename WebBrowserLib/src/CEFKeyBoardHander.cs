/*
 * Handles key releases in a CefSharp browser: F12 opens the developer tools, F5 reloads the page,
 * and Ctrl+F5 reloads it while ignoring the cache. Both callbacks return false, so every key still
 * gets CEF's default handling.
 */
using CefSharp;
using System;
using System.Windows.Forms;

namespace WebBrowserLib
{
    public class CEFKeyBoardHander : IKeyboardHandler
    {
        public bool OnKeyEvent(CefSharp.IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey)
        {
            // Acts only on key release, and only for codes that are defined members of the Keys
            // enum.
            if (type == KeyType.KeyUp && Enum.IsDefined(typeof(Keys), windowsKeyCode))
            {
                var key = (Keys)windowsKeyCode;

                switch (key)
                {
                    case Keys.F12:
                        browser.ShowDevTools();
                        break;

                    case Keys.F5:
                        // An exact equality test, so Ctrl combined with another modifier such as
                        // Shift falls through to a plain reload.
                        if (modifiers == CefEventFlags.ControlDown)
                        {
                            browser.Reload(true);
                        }
                        else
                        {
                            browser.Reload();
                        }
                        break;
                }
            }

            return false;
        }

        public bool OnPreKeyEvent(CefSharp.IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut)
        {
            

            // Nothing is intercepted before the page sees the key.
            return false;
        }
    }
}
