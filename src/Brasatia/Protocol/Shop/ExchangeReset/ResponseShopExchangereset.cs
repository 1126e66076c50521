/*
 * Reset reply holding one ShopExchangeResult in exchange.
 */
using System;
using Brasatia.Protocol.DataFormat.Shop;

namespace Brasatia.Protocol.Shop.ExchangeReset
{
    [Serializable]
    public partial class ResponseShopExchangereset
    {
		public ShopExchangeResult exchange;
    }
}
