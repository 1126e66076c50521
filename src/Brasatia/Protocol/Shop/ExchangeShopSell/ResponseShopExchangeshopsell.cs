/*
 * Sell reply holding a ShopExchangeSell, not a ShopExchangeResult, in exchange_result.
 */
using System;
using Brasatia.Protocol.DataFormat.Shop;

namespace Brasatia.Protocol.Shop.ExchangeShopSell
{
    [Serializable]
    public partial class ResponseShopExchangeshopsell
    {
		public ShopExchangeSell exchange_result;
    }
}
