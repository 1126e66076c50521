/*
 * Equipped flag values: 0 means not equipped and 1 means equipped.
 */
namespace Brasatia.Garden
{
    /// <summary>
    /// 装備の有無（HotokeDataのIsZintuEquip、IsSeatEquipの値）
    /// </summary>
    public enum SetFlag
    {
        SET_OFF = 0,
        SET_ON = 1,
    }
}
