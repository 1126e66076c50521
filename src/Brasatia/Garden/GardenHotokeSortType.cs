/*
 * Sort keys for the hotoke list, valued 0 to 11 in declaration order, so NAME is 9.
 */
namespace Brasatia.Garden
{
    /// <summary>
    /// 本尊一覧の並び順。並び順トグルのインデックスをそのままキャストする
    /// </summary>
    public enum GardenHotokeSortType
    {
        LEVEL,
        RARITY,
        TOTAL_STATUS,
        BATTLE_HP,
        ATK_TOTAL,
        DEF_TOTAL,
        CRI_TOTAL,
        CURRNT_PPLLUTION,
        CREATED,
        NAME,
        ID,
        BORAD,
    }
}
