/*
 * Purchase age brackets; the members take the implicit values 0, 1 and 2.
 */
namespace Brasatia.Shop
{
    /// <summary>
    /// 課金の年齢区分
    /// </summary>
    public enum RestrictedAge
    {
        UNDER_19,
        OVER_20,
        MIN_AGE_16,
    }
}
