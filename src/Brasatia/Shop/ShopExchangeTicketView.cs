/*
 * Supplies the exchange list with only the shop exchange master rows whose category is 1, which
 * the shared base view then builds into items.
 */
using System.Linq;
using Brasatia.Common.Master;

namespace Brasatia.Shop
{
    public class ShopExchangeTicketView : ShopExchangeViewBase
    {
        public override System.Collections.Generic.List<ShopExchangeMaster> GetMasterData()
        {
            return MasterDataManager.Data.ShopExchange.Where(a => a.category == 1).ToList();
        }
    }
}
