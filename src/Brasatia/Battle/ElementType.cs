namespace Brasatia.Battle
{
    /// <summary>
    /// Battle element, cast from the master's element value (1 = Earth, 2 = Water, 3 = Fire, 4 = Wind).
    /// </summary>
    public enum ElementType
    {
        Earth = 1,
        Water = 2,
        Fire = 3,
        Wind = 4,
    }
}
