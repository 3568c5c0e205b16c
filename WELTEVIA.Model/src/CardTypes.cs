namespace WELTEVIA.Model
{
    /// <summary>
    /// 卡类型（Card.CardType）
    /// </summary>
    public enum CardTypes
    {
    }
}
