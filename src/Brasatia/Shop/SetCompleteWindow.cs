/*
 * Fills the purchase-complete window for a pack bought from the common or exchange shop. The pack
 * name comes from the matching master table. One ItemInfo row is created under setItemTransform
 * for each entry in ShopBuyCompleteData.to, showing its icon, its name, the count stored before
 * purchase and the count now in GameData. The before counts are the ones SetConfirmWindow stores
 * in beforeItemNum when its buy button is pressed. The over-limit text appears when any received
 * entry has status 4, and exchangeNum shows buy_num.
 */
using Brasatia.Common.Master;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Shop
{
    /// <summary>
    /// 完了モーダル
    /// </summary>
    public class SetCompleteWindow : CompleteWindowBase
    {
        public Text buySetName;
        public Transform setItemTransform;
        public ItemInfo prefabInfo;
        public override void DoInitialize()
        {
            // The name stays empty for any other windowType.
            string packName = string.Empty;
            if(windowType == WindowType.SHOP_COMMON)
            {
                packName = MasterDataManager.Data.ShopCommon.First(a => a.product_id == product_id).name;
            }
            else if(windowType == WindowType.SHOP_EXCHANGE)
            {
                packName = MasterDataManager.Data.ShopExchange.First(a => a.product_id == product_id).name;
            }
            
            buySetName.text = packName;

            bool overLimitFlag = false;
            for (int i = 0, imax = CalbeTia.Object.SingletonObject<ShopBuyCompleteData>.Instance.to.Count; i < imax; i++)
            {
                var info = Instantiate(prefabInfo, setItemTransform);
                // Null when beforeItemNum has no matching entry, which is shown as 0.
                BeforeItemInfo beforeItem = getBeforeItem(i);
                info.exchangeItemIcon.Load(CalbeTia.Object.SingletonObject<ShopBuyCompleteData>.Instance.to[i].object_id, CalbeTia.Object.SingletonObject<ShopBuyCompleteData>.Instance.to[i].object_type, Common.AssetBundleLoadImage.Size.small);

                //交換前アイテム数
                info.currentItemNum.text = beforeItem == null ? "0" : beforeItem.quantity.ToString();

                int rewardType = CalbeTia.Object.SingletonObject<ShopBuyCompleteData>.Instance.to[i].object_type;
                int rewardId = CalbeTia.Object.SingletonObject<ShopBuyCompleteData>.Instance.to[i].object_id;
                info.exchangeItemName.text = ShopManager.getItemName((GameEntityID)rewardType, rewardId).ToString();

                //交換後アイテム数
                int afterItemNum;
                // Only BILL is read from bill; every other type reads the consumable with the same
                // id, or 0 when there is none.
                if (rewardType == (int)GameEntityID.BILL)
                {
                    var bill = CalbeTia.Object.SingletonObject<GameData>.Instance.bill.FirstOrDefault(a => a.bill_id == rewardId); ;
                    afterItemNum = bill == null ? 0 : bill.quantity;
                }
                else
                {
                    var consumable = CalbeTia.Object.SingletonObject<GameData>.Instance.consumable.FirstOrDefault(a => a.consumable_id == rewardId); ;
                    afterItemNum = consumable == null ? 0 : consumable.quantity;
                }

                info.afterItemNum.text = afterItemNum.ToString();

                int statusFlag = CalbeTia.Object.SingletonObject<ShopBuyCompleteData>.Instance.to[i].status;
                // Once set, the flag stays true for the remaining entries.
                if (!overLimitFlag && statusFlag == 4)
                {
                    overLimitFlag = true;
                }
            }

            overLimitText.gameObject.SetActive(overLimitFlag);
            exchangeNum.text = CalbeTia.Object.SingletonObject<ShopBuyCompleteData>.Instance.buy_num.ToString();
        }


        public BeforeItemInfo getBeforeItem(int index)
        {
            var toData = CalbeTia.Object.SingletonObject<ShopBuyCompleteData>.Instance.to[index];
            // Matches on both object_type and object_id, so the same id under different types is
            // kept apart. Returns null when there is no match.
            var returnValue = CalbeTia.Object.SingletonObject<ShopBuyCompleteData>.Instance.beforeItemNum.FirstOrDefault(a => a.object_type == toData.object_type && a.object_id == toData.object_id);
            return returnValue;
        }
    }
}
