/*
 * Exchange outcome: a status plus from and to entry lists, returned by both exchange reset and
 * deal.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.DataFormat.Shop
{
    [Serializable]
    public partial class ShopExchangeResult
    {
		public int status;
		public List<ShopExchangeResultFrom> from;
		public List<ShopExchangeResultTo> to;
    }
}
