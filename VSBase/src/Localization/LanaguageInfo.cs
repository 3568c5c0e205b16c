namespace VSBase.Localization
{
    /// <summary>
    /// 语言列表中的一项：语言及其显示文字
    /// </summary>
    public class LanaguageInfo
    {
        public Cultures Culture { get; set; }

        /// <summary>
        /// 显示文字
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Returns Text so that list controls without a template show the display text.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
}
