/*
 * Names the category1 values read from furniture master rows.
 */
namespace Brasatia.Common.Master
{
    /// <summary>
    /// 家具の大分類（FurnitureMaster.category1）
    /// 値はショップ・所持品のタブ番号と同じ（1:床、2:壁、3:床家具、4:壁家具、5:背景、6:おすすめ、7:まとめ売り）。リンデンはどのタブにも出ない
    /// </summary>
    public enum FurnitureCategory1
    {
        /// <summary>
        /// FurnitureMaster.IsSingletonFurnitureCategory treats this, floor tile, wall tile and
        /// background as one-per-placement categories.
        /// </summary>
        LINDEN = 0,
        FLOOR_TILE = 1,
        WALL_TILE = 2,
        FLOOR_FURNITURE = 3,
        WALL_FURNITURE = 4,
        BACKGROUND = 5,
        SUGGEST = 6,
        BULK = 7,
    }
}
