/*
 * Gacha categories from the master; the values count up from TARGET = 1, so HOJU is 8, which is
 * tab 7.
 */
namespace Brasatia.GachaTop
{
    /// <summary>
    /// ガチャカテゴリ（マスターの category）。タブ番号 + 1 が値になる
    /// </summary>
    public enum GachaCategory
    {
        TARGET = 1,
        LIMITED_CHARA,
        RARE_CONFIRM_CHARA,
        RARE_CONFIRM_EQUIP,
        NOMAL,
        TICKET,
        BEGINNER,
        HOJU,
    }
}
