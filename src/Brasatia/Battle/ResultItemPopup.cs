/*
 * Popup showing a reward's icon, name, description, owned quantity and expiry. Initialize fixes
 * the canvas sort order at 98. SetView keeps the reward and loads a small icon for it. It looks up
 * the name and description from master data, the quantity from the player's bill list and the
 * expiry from the Bill master, matching by object_id.
 */
using System.Linq;
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Object;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.ItemInventory;
using Brasatia.Menu;
using Brasatia.Protocol.DataFormat.Common;
using Brasatia.Protocol.DataFormat.UserData;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Battle
{
    public class ResultItemPopup : CommonPopup
    {
        // アイテムの画像
        [SerializeField] CommonIconImageAttacher ItemImage;

        // アイテムの名前
        [SerializeField] Text ItemName;

        // アイテムの説明
        [SerializeField] Text ItemDescription;

        // アイテムの個数
        [SerializeField] Text ItemNum;

        // アイテムの有効期限
        [SerializeField] Text ItemExpireAt;


        RewardInfo data;

        public override void Initialize()
        {
            base.Initialize();
            GetComponent<Canvas>().sortingOrder = 98;
        }

        public void SetView(RewardInfo data)
        {
            // A null reward leaves the popup's current contents unchanged.
            if (data == null) return;
            this.data = data;
            SetIconImage();
            ItemName.text = MasterData.GetObjectName(data.object_id, data.object_type);
            ItemDescription.text = MasterData.GetObjectDescription(data.object_id, data.object_type);
            // Quantity is matched on object_id against the player's bills only; with no match the
            // text is empty.
            var userBill = SingletonObject<GameData>.Instance.bill.FirstOrDefault(a => a.bill_id == data.object_id);
            ItemNum.text = userBill != null ? userBill.quantity.ToString() : string.Empty;
            var expire_at =
                MasterDataManager.Data.Bill.FirstOrDefault(each => each.bill_id == data.object_id)?.expire_at;
            // Null both when no Bill master row matches and when the row has no expire_at; the
            // text then shows the no-limit label.
            if (expire_at == null)
            {
                ItemExpireAt.text = "期限なし";
            }
            else
            {
                ItemExpireAt.text = expire_at;
            }

            // The expiry text is red in both cases.
            ItemExpireAt.color = Color.red;
        }

        void SetIconImage()
        {
            ItemImage.Load(data.object_id, data.object_type, AssetBundleLoadImage.Size.small);
        }


        /// <summary>
        /// Returns the icon name prefix for an item type: "currency_", "bill_" or "consumable_",
        /// and an empty string for any other type.
        /// </summary>
        public string GetItemIconName(ItemInventoryController.ItemType itemType)
        {
            switch (itemType)
            {
                case ItemInventoryController.ItemType.Currency:
                    return "currency_";
                case ItemInventoryController.ItemType.Bill:
                    return "bill_";
                case ItemInventoryController.ItemType.Consumable:
                    return "consumable_";
                default:
                    return string.Empty;
            }
        }
    }
}
