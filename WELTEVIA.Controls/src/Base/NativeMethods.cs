using System;
using System.Linq;

namespace WELTEVIA.Controls.Base {
    /// <summary>
    ///     SetWindowPosition constants defined in Winuser.h
    /// </summary>
    public static class PosFlags
    {

        /// <summary>
        /// Retains the current position (ignores the X and Y parameters).
        /// </summary>
        public const uint SWP_NOMOVE = 0x0002;
    }
    /// <summary>
    ///     ClassLong constants defined in Winuser.h
    /// </summary>
    public enum ClassLongFlags : int {
        /// <summary>
        ///     Retrieves the pointer to the menu associated with the class.
        /// </summary>
        GCLP_MENUNAME = (-8),

        /// <summary>
        ///     Retrieves a handle to the background brush associated with the class.
        /// </summary>
        GCLP_HBRBACKGROUND = (-10),

        /// <summary>
        ///     Retrieves a handle to the cursor associated with the class.
        /// </summary>
        GCLP_HCURSOR = (-12),

        /// <summary>
        ///     Retrieves a handle to the icon associated with the class.
        /// </summary>
        GCLP_HICON = (-14),

        /// <summary>
        ///     Retrieves a handle to the module that registered the class.
        /// </summary>
        GCLP_HMODULE = (-16),

        /// <summary>
        ///     Retrieves the size, in bytes, of the extra window memory associated with
        ///     each window in the class.
        /// </summary>
        GCL_CBWNDEXTRA = (-18),

        /// <summary>
        ///     Retrieves the size, in bytes, of the extra memory associated with
        ///     the class.
        /// </summary>
        GCL_CBCLSEXTRA = (-20),

        /// <summary>
        ///     Retrieves the address of the window procedure, or a handle representing
        ///     the address of the window procedure. You must use the CallWindowProc
        ///     function to call the window procedure.
        /// </summary>
        GCLP_WNDPROC = (-24),

        /// <summary>
        ///     Retrieves the window-class style bits.
        /// </summary>
        GCL_STYLE = (-26),

        /// <summary>
        ///     Retrieves a handle to the small icon associated with the class.
        /// </summary>
        GCLP_HICONSM = (-34),

        /// <summary>
        ///     Retrieves the ATOM that identifies the class.
        /// </summary>
        GCW_ATOM = (-32),
    }

    /// <summary>
    /// Flags enum, so styles combine with bitwise OR. For example, HorizontalRedraw |
    /// VerticalRedraw equals 0x0003.
    /// </summary>
    [Flags]
    [Serializable]
    public enum ClassStyles : uint {
        /// <summary>
        ///     Redraws the entire window if a movement or size adjustment changes
        ///     the width of the client area.
        /// </summary>
        HorizontalRedraw = 0x0002,

        /// <summary>
        ///     Redraws the entire window if a movement or size adjustment changes
        ///     the height of the client area.
        /// </summary>
        VerticalRedraw = 0x0001,

        /// <summary>
        ///     Sends a double-click message to the window procedure when the user
        ///     double-clicks the mouse while the cursor is within a window of this class.
        /// </summary>
        DoubleClicks = 0x0008,

        /// <summary>
        ///     Use a separate device context for each window created with this class
        ///     rather than sharing a device context among all windows created with this class.
        /// </summary>
        OwnDC = 0x0020,

        /// <summary>
        ///     Disables Close on the window menu.
        /// </summary>
        NoClose = 0x0200,

        /// <summary>
        ///     Saves, as a bitmap, the portion of the screen image obscured by a window
        ///     of this class. When the window is removed, the system uses the saved bitmap
        ///     to restore the screen image, including other windows that were obscured.
        ///     Therefore, the system does not send WM_PAINT messages to windows that
        ///     were obscured if the memory used by the bitmap has not been discarded
        ///     and if other screen actions have not invalidated the stored image.
        ///     This style is useful for small windows (for example, menus or dialog
        ///     boxes) that are displayed briefly and then removed before other screen
        ///     activity takes place. This style increases the time required to display
        ///     the window, because the system must first allocate memory to store the
        ///     bitmap.
        /// </summary>
        SaveBits = 0x0800,

        /// <summary>
        ///     Allocates one device context that will be used exclusively by all windows
        ///     created with this class.
        /// </summary>
        ClassDC = 0x0040,

        /// <summary>
        ///     Sets the clipping rectangle of the child window to that of the parent
        ///     window so that the child can draw on the parent. A window with the
        ///     CS_PARENTDC style bit receives a regular device context from the system's
        ///     cache of device contexts. This style is useful for overlapped windows.
        /// </summary>
        ParentDC = 0x0080,

        /// <summary>
        ///     Aligns the window's client area on a byte boundary (in the x direction).
        ///     This style affects the width of the window and its horizontal placement
        ///     on the display.
        /// </summary>
        ByteAlignClient = 0x1000,

        /// <summary>
        ///     Aligns the window on a byte boundary (in the x direction). This style
        ///     affects the width of the window and its horizontal placement on the display.
        /// </summary>
        ByteAlignWindow = 0x2000,

        /// <summary>
        ///     Indicates that the window class is an application global class.
        /// </summary>
        GlobalClass = 0x4000,

        /// <summary>
        ///     Enables the drop shadow effect on a window. The effect is turned on
        ///     and off through SPI_SETDROPSHADOW.  Typically, this is enabled for small,
        ///     short-lived windows such as menus to emphasize their Z order relationship
        ///     to other windows.
        /// </summary>
        DropShadow = 0x00020000,
    }

    /// <summary>
    /// The CTLCOLOR_ and COLOR_ members share numbers. For example, CTLCOLOR_MSGBOX and
    /// COLOR_SCROLLBAR are both 0, so the enum's name lookup and ToString cannot tell them apart.
    /// </summary>
    public enum ColorTypes {
        /// <summary>
        /// MessageColor
        /// </summary>
        CTLCOLOR_MSGBOX = 0,

        /// <summary>
        /// EditControlColor
        /// </summary>
        CTLCOLOR_EDIT = 1,

        /// <summary>
        /// ListBoxColor
        /// </summary>
        CTLCOLOR_LISTBOX = 2,

        /// <summary>
        /// ButtonColor
        /// </summary>
        CTLCOLOR_BTN = 3,

        /// <summary>
        /// DialogColor
        /// </summary>
        CTLCOLOR_DLG = 4,

        /// <summary>
        /// ScrollBarColor
        /// </summary>
        CTLCOLOR_SCROLLBAR = 5,

        /// <summary>
        /// StaticColor
        /// </summary>
        CTLCOLOR_STATIC = 6,

        /// <summary>
        /// CTLMaxColor
        /// </summary>
        CTLCOLOR_MAX = 7,

        /// <summary>
        /// COLOR_ values are system colour indexes of the kind passed to GetSysColor, numbered 0 to
        /// 24.
        /// </summary>
        COLOR_SCROLLBAR = 0,
        COLOR_BACKGROUND = 1, //桌面颜色
        COLOR_ACTIVECAPTION = 2,//活动窗口标题栏
        COLOR_INACTIVECAPTION = 3,
        COLOR_MENU = 4,  //菜单背景颜色
        COLOR_WINDOW = 5,  //窗口的背景颜色
        COLOR_WINDOWFRAME = 6,
        COLOR_MENUTEXT = 7,   //菜单文本颜色
        COLOR_WINDOWTEXT = 8,   //窗口文本颜色
        COLOR_CAPTIONTEXT = 9,  //标题栏文本颜色
        COLOR_ACTIVEBORDER = 10, //活动窗口边框
        COLOR_INACTIVEBORDER = 11, //非活动窗口边框
        COLOR_APPWORKSPACE = 12,
        COLOR_HIGHLIGHT = 13,   //菜单或文本框选中
        COLOR_HIGHLIGHTTEXT = 14,  //菜单文本框选中
        COLOR_BTNFACE = 15, //按钮表面颜色
        COLOR_BTNSHADOW = 16, //按钮阴影颜色
        COLOR_GRAYTEXT = 17, //灰色文本颜色
        COLOR_BTNTEXT = 18, //按钮文本颜色
        COLOR_INACTIVECAPTIONTEXT = 19, //非活动窗口标题文本颜色
        COLOR_BTNHIGHLIGHT = 20,//按钮3d效果高亮边颜色
        COLOR_3DDKSHADOW = 21,
        COLOR_3DLIGHT = 22,//按钮3d效果亮边颜色
        COLOR_INFOTEXT = 23, //提示文本颜色
        COLOR_INFOBK = 24, //提示背景颜色

        /// <summary>
        /// These are aliases for the values above. They compare equal to their source members, and
        /// ToString may return either name.
        /// </summary>
        COLOR_DESKTOP = COLOR_BACKGROUND,
        COLOR_3DFACE = COLOR_BTNFACE,
        COLOR_3DSHADOW = COLOR_BTNSHADOW,
        COLOR_3DHIGHLIGHT = COLOR_BTNHIGHLIGHT,
        COLOR_3DHILIGHT = COLOR_BTNHIGHLIGHT,
        COLOR_BTNHILIGHT = COLOR_BTNHIGHLIGHT,
    }
    /// <summary>
    /// Standard set of Cursor resources.  See SetCursor, LoadCursor,
    /// and SetClassLong ( hcursor ) for further documentation.
    /// </summary>
    public enum IDC_STANDARD_CURSORS {
        /// <summary>Windows standard, normal select cursor.</summary>
        IDC_ARROW = 32512,
        /// <summary>Windows standard, Text editing (I-beam) cursor.</summary>
        IDC_IBEAM = 32513,

        /// <summary>The Hourglass (Wait) cursor.</summary>
        IDC_WAIT = 32514,

        /// <summary>The Crosshair cursor.</summary>
        IDC_CROSS = 32515,

        /// <summary>Windows standard, Up arrow is the alternate select cursor.</summary>
        IDC_UPARROW = 32516,

        /// <summary>Obsolete, use IDC_SIZEALL.</summary>
        IDC_SIZE = 32640,

        /// <summary>Obsolete, use IDC_ARROW.</summary>
        IDC_ICON = 32641,

        /// <summary>Windows standard, Double arrow pointing northwest and southeast.</summary>
        IDC_SIZENWSE = 32642,

        /// <summary>Windows standard, Double arrow pointing northeast and southwest.</summary>
        IDC_SIZENESW = 32643,

        /// <summary>Windows standard, Double arrow pointing west and east.</summary>
        IDC_SIZEWE = 32644,

        /// <summary>Windows standard, Double arrow pointing north and south.</summary>
        IDC_SIZENS = 32645,

        /// <summary>Windows standard, Four-pointed arrow pointing north, south, east, and west.</summary>
        IDC_SIZEALL = 32646,

        /// <summary>Windows standard, Slashed circle (no drop) cursor.</summary>
        IDC_NO = 32648,

        /// <summary>Windows standard, Hand (pointed finger for jumps) cursor.</summary>
        IDC_HAND = 32649,

        /// <summary>Arrow and hourglass.</summary>
        IDC_APPSTARTING = 32650,

        /// <summary>Arrow and question mark</summary>
        IDC_HELP = 32651
    }
}
