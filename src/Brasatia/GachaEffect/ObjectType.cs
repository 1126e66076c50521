/*
 * Numeric object_type codes for rewards, gacha results and payments; the values skip 7 and 9.
 */
namespace Brasatia
{
    /// <summary>
    /// 報酬・ガチャ結果・決済の object_type
    /// </summary>
    public enum ObjectType
    {
        // ジェム（currency）
        GEM = 1,
        // ポイント・チケット（bill）
        POINT = 2,
        ITEM = 3,
        CHARACTER = 4,
        EQUIPMENT = 5,
        SEAT = 6,
        FURNITURE = 8,
        TITLE = 10,
    }
}
