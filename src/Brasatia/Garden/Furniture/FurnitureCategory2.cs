/*
 * Furniture sub-categories from the master, numbered from 0 in declaration order, so DESK is 1 and
 * GARDEN is 11.
 */
namespace Brasatia.Garden.Furniture
{
    /// <summary>
    /// 家具の小分類（マスタのcategory2）。絞り込みのトグルcategory2_0～11の番号と同じ並び
    /// </summary>
    public enum FurnitureCategory2
    {
        OTHER_THAN_FLOOR_REST,
        DESK,
        CHAIR,
        STORAGE,
        ELECTRONICS,
        GOODS,
        PARTITION,
        SET,
        BED,
        LARGE_ITEM,
        BUTSUGU,
        GARDEN,
        LINDEN,
    }
}
