/*
 * Element kinds as the master numbers them, from EARTH = 1 through SKY = 5.
 */
namespace Brasatia.Garden
{
    /// <summary>
    /// 属性（マスタのelement、1から）
    /// </summary>
    public enum ElementType
    {
        EARTH = 1,
        WATER = 2,
        FIRE = 3,
        WIND = 4,
        SKY = 5,
    }
}
