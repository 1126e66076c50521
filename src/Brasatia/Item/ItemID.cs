/*
 * Ids of the purification items, each tied to a PurifyItemID constant so the two stay equal.
 */
namespace Brasatia.Item
{
    /// <summary>
    /// 浄化アイテム（灸）のID　値はPurifyItemIDの定数とサーバーのconsumable_idに合わせる
    /// </summary>
    public enum ItemID
    {
        ID_01_BYAKUDAN = PurifyItemID.BYAKUDAN,
        ID_02_HOO = PurifyItemID.HOO,
        ID_03_HINOKI = PurifyItemID.HINOKI,
        ID_04_SUGI = PurifyItemID.SUGI,
    }
}
