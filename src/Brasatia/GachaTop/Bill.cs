/*
 * Bill ids a gacha can be paid with: YUUEN, friend points and three kinds of ticket.
 */
namespace Brasatia.GachaTop
{
    /// <summary>
    /// ガチャで使うビル（bill_id）
    /// </summary>
    public enum Bill
    {
        YUUEN = 1,
        // 友情ポイント
        FRIEND_POINT = 2,
        // 各ガチャチケット
        COMMON_TICKET = 23,
        RARER_TICKET = 24,
        CHARA_TICKET = 25,
    }
}
