/*
 * Furniture placement areas, valued 1 to 5; value 3 stands for living room and garden both.
 */
namespace Brasatia.Garden.Furniture
{
    /// <summary>
    /// 家具の設置場所。絞り込みのトグルarrange1～5の番号と同じ値
    /// </summary>
    public enum FurnitureArrageType
    {
        ARRANGE_LIVING = 1,
        ARRANGE_GARDEN = 2,
        ARRANGE_COMMON_TO_LIVING_AND_GARDEN = 3,
        ARRANGE_BATH = 4,
        ARRANGE_BACKGROUND = 5,
    }
}
