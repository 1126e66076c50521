/*
 * Furniture list sort orders, valued 0 to 2 in declaration order.
 */
namespace Brasatia.Garden.Furniture
{
    /// <summary>
    /// 家具リストの並び順（取得日、新着、名前）。ラジオボタンSort1～3の並び
    /// </summary>
    public enum FurnitureListSortType
    {
        RECIEVED_DATE,
        NEW_DATE,
        NAME,
    }
}
