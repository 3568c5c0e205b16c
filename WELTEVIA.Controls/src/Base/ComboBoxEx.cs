namespace WELTEVIA.Controls.Base
{
    using System.Windows.Controls;

    /// <summary>
    /// ComboBox改造：页面里的下拉框（ItemsSource、SelectedItem、SelectionChanged 来自 ComboBox）
    /// </summary>
    public class ComboBoxEx : ComboBox
    {
    }
}
