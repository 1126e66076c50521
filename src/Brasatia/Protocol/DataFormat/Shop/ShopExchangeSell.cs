/*
 * Sell outcome in the exchange shop sell reply: a status plus from and to lists.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.DataFormat.Shop
{
    [Serializable]
    public partial class ShopExchangeSell
    {
		public int status;
		public List<ShopExchangeSellFrom> from;
		public List<ShopExchangeSellTo> to;
    }
}
