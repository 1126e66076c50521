/*
 * Deal request naming one exchange by exchange_id.
 */
using System;

namespace Brasatia.Protocol.Shop.ExchangeShopDeal
{
    [Serializable]
    public partial class RequestShopExchangeshopdeal
    {
		public int exchange_id;
    }
}
