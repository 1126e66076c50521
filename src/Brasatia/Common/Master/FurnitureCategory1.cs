namespace Brasatia.Common.Master
{
    /// <summary>
    /// 家具の大分類（FurnitureMaster.category1）
    /// 値はショップ・所持品のタブ番号と同じ（6:おすすめ、7:まとめ売り）
    /// </summary>
    public enum FurnitureCategory1
    {
        FLOOR_TILE = 0,
        WALL_TILE = 1,
        BACKGROUND = 2,
        FLOOR_FURNITURE = 3,
        WALL_FURNITURE = 4,
        LINDEN = 5,
        SUGGEST = 6,
        BULK = 7,
    }
}
