/*
 * Reached through SingletonObject as one shared instance; carries the status, the from and to
 * lists, the buy count and the counts owned beforehand.
 */
using CalbeTia.Object;
using Brasatia.Protocol.DataFormat.Shop;
using System.Collections.Generic;

namespace Brasatia.Shop
{
    /// <summary>
    /// 購入・交換の結果と購入前の所持数。確認ウインドウから完了ウインドウへ渡す
    /// </summary>
    public class ShopBuyCompleteData : SingletonObject<ShopBuyCompleteData>
    {
        public int status;
        public List<ShopExchangeResultFrom> from;
        public List<ShopExchangeResultTo> to;
        public int buy_num;
        public List<BeforeItemInfo> beforeItemNum;
    }
}
