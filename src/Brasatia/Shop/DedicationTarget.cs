/*
 * Picks what is sold; EQUIP has the same value as Equip.
 */
namespace Brasatia.Shop
{
    /// <summary>
    /// 売却対象（神通か神坐か）
    /// </summary>
    public enum DedicationTarget
    {
        Equip,
        Seat,
        EQUIP = Equip,
    }
}
