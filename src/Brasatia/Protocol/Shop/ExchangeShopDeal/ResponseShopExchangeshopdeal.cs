/*
 * Deal reply holding a ShopExchangeResult, named exchange_result rather than exchange as in the
 * reset reply.
 */
using System;
using Brasatia.Protocol.DataFormat.Shop;

namespace Brasatia.Protocol.Shop.ExchangeShopDeal
{
    [Serializable]
    public partial class ResponseShopExchangeshopdeal
    {
		public ShopExchangeResult exchange_result;
    }
}
