/*
 * Payment filter kinds, valued 0 to 5 in declaration order, from FIRST_SINGLE to LIMITED_TEN.
 */
namespace Brasatia.GachaTop
{
    /// <summary>
    /// 決済の絞り込み種別（初回・通常・限定 × 単発・10連）
    /// </summary>
    public enum GachaPlayType
    {
        FIRST_SINGLE,
        FIRST_TEN,
        NOMAL_SINGLE,
        NOMAL_TEN,
        LIMITED_SINGLE,
        LIMITED_TEN,
    }
}
