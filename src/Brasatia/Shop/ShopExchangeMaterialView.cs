/*
 * Supplies the exchange list with only the shop exchange master rows whose category is 3, which
 * the shared base view then builds into items.
 */
using System.Linq;
using Brasatia.Common.Master;

namespace Brasatia.Shop
{
    public class ShopExchangeMaterialView : ShopExchangeViewBase
    {
        public override System.Collections.Generic.List<ShopExchangeMaster> GetMasterData()
        {
            return MasterDataManager.Data.ShopExchange.Where(a => a.category == 3).ToList();
        }
    }
}
