/*
 * The play buttons of a gacha entry: LIMIT, one play and ten plays.
 */
namespace Brasatia.GachaTop
{
    /// <summary>
    /// ガチャ項目のプレイボタン
    /// </summary>
    public enum ButtonType
    {
        LIMIT,
        ONE_PLAY,
        TEN_PLAY,
    }
}
