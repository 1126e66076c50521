/*
 * Sold object with type, id and quantity, plus selling_price and selling_exchange_point, all ints.
 */
using System;

namespace Brasatia.Protocol.DataFormat.Shop
{
    [Serializable]
    public partial class ShopExchangeSellFrom
    {
		public int object_type;
		public int object_id;
		public int object_quantity;
		public int selling_price;
		public int selling_exchange_point;
    }
}
