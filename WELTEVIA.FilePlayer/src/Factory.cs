namespace WELTEVIA.FilePlayer
{
    public static class Factory
    {
        /// <summary>
        /// Returns null for any provider other than NORRIDOR or Selvero, so callers must check the result
        /// before use.
        /// </summary>
        public static IPlayer GetPlayer(Provider provider)
        {
            if (provider == Provider.NORRIDOR)
            {
                return new NORRIDOR.Player();
            }
            else if (provider == Provider.Selvero)
            {
                return new Selvero.Player();
            }
            else
                return null;
        }
    }
}
