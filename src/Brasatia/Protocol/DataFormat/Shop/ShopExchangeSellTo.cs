/*
 * Entry of ShopExchangeSell.to with object type, id and quantity and a status.
 */
using System;

namespace Brasatia.Protocol.DataFormat.Shop
{
    [Serializable]
    public partial class ShopExchangeSellTo
    {
		public int object_type;
		public int object_id;
		public int object_quantity;
		public int status;
    }
}
