namespace VSBase
{
    /// <summary>
    /// 消息框的返回结果；None 表示未点击任何按钮就关闭
    /// </summary>
    public enum DialogResult
    {
        None,
        OK,
        Cancel,
        Yes,
        No
    }
}
