/*
 * One from-side entry, keyed by from_id, with object type, id and quantity.
 */
using System;

namespace Brasatia.Protocol.DataFormat.Shop
{
    [Serializable]
    public partial class ShopExchangeResultFrom
    {
		public int from_id;
		public int object_type;
		public int object_id;
		public int object_quantity;
    }
}
