/*
 * Holds one item's owned count before an exchange, as an object type and id with its quantity.
 */
namespace Brasatia.Shop
{
    /// <summary>
    /// 交換前のアイテム所持数
    /// </summary>
    public class BeforeItemInfo
    {
        public int object_type;
        public int object_id;
        public int quantity;

        public BeforeItemInfo(int object_type, int object_id, int quantity)
        {
            this.object_type = object_type;
            this.object_id = object_id;
            this.quantity = quantity;
        }
    }
}
