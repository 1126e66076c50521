/*
 * One shared instance through SingletonObject holds the sale's status, its from and to lists, and
 * the currency and points held beforehand.
 */
using CalbeTia.Object;
using Brasatia.Protocol.DataFormat.Shop;
using System.Collections.Generic;

namespace Brasatia.Shop
{
    /// <summary>
    /// 売却の結果と売却前の通貨・ポイント数
    /// </summary>
    public class ShopSellData : SingletonObject<ShopSellData>
    {
        public int status;
        public List<ShopExchangeSellFrom> from;
        public List<ShopExchangeSellTo> to;
        public int beforeSaleCurrency;
        public int beforeSalePoint;
    }
}
