namespace WELTEVIA.Controls.Base
{
    using System.Windows.Controls;

    /// <summary>
    /// CheckBox改造：页面里的勾选框（IsChecked、Checked/Unchecked 来自 CheckBox）
    /// </summary>
    public class CheckEx : CheckBox
    {
    }
}
