/*
 * Shared through SingletonObject; currentTime is kept as an int next to the shop/get response.
 */
using CalbeTia.Object;
using Brasatia.Protocol.Shop.Get;

namespace Brasatia.Shop
{
    /// <summary>
    /// /shop/get の結果（購入履歴）と受信時刻
    /// </summary>
    public class ShopSummaryData : SingletonObject<ShopSummaryData>
    {
        public ResponseShopGet shopGetData;
        public int currentTime;
    }
}
