/*
 * Chooses a message box's button set; the default value 0 is OK.
 */
namespace WELTEVIA.Controls.TipBox
{
    /// <summary>
    /// 消息框显示的按钮组合
    /// </summary>
    public enum MsgBoxType
    {
        OK,
        YesNo,
        YesNoCancel
    }

}
