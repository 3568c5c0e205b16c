namespace WELTEVIA.Fenrolia
{
    /// <summary>
    /// 权限开关：平台返回的权限项（Permission）为 1 表示有此权限，0 表示没有
    /// </summary>
    public enum Activation
    {
        Y = 1
    }
}
