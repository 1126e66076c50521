/*
 * Hands the exchange view base only the ShopExchange master rows whose category is 2, filtered
 * anew on every call.
 */
using Brasatia.Common.Master;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Brasatia.Shop
{
    public class ShopExchangeLimitedView : ShopExchangeViewBase
    {
        public override List<ShopExchangeMaster> GetMasterData()
        {
            return MasterDataManager.Data.ShopExchange.Where((a) => a.category == 2).ToList();
        }
    }
}
