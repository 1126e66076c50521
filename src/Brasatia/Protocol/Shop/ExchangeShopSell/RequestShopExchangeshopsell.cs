/*
 * Sell request body: object type, object id and quantity, all ints.
 */
using System;

namespace Brasatia.Protocol.Shop.ExchangeShopSell
{
    [Serializable]
    public partial class RequestShopExchangeshopsell
    {
		public int object_type;
		public int object_id;
		public int quantity;
    }
}
