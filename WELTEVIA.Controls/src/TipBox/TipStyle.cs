/*
 * Holds two enums for tip boxes, one for the look and one for the kind of content; their defaults
 * are Tip and Message.
 */
namespace WELTEVIA.Controls.TipBox
{
    /// <summary>
    /// 提示框样式：决定标题颜色、内容颜色和图标
    /// </summary>
    public enum TipStyle
    {
        Tip,
        Warning,
        Error,
        Question
    }

    /// <summary>
    /// 提示内容类型：普通文字消息，或抓拍结果（内容为图片文件路径）
    /// </summary>
    public enum TipType
    {
        Message,
        SnapResult
    }
}
