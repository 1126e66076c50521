/*
 * Shows one mission reward as an icon, name and quantity, and for some reward types opens a detail
 * dialog on long press. Initialize stores the reward master row and takes the object type from it.
 * It then fills each part, skipping any part whose component is not assigned. The icon loads again
 * each time the object is enabled. The long-press handler looks the reward up in master data and
 * builds a detail popup with one entry that matches the reward's type.
 */
using System.Linq;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.ItemInventory;
using Brasatia.Protocol.DataFormat.UserData;
using UnityEngine;
using UnityEngine.UI;
using CalbeTia;

namespace Brasatia.Mission
{
    public class RewardElement : MonoBehaviour
    {
        public CommonIconImage rewardIcon;
        public Text rewardName;
        public Text numText;
        public ObjectType objectType;

        public ItemDetailPopup popup;
        public EquipDetailPopUp equipDetail;
        public SeatDetailPopUp seatDetail;

        private MissionRewardMaster rewardMaster;
        /// <summary>
        /// Every reward type uses this icon size except titles, which keep the image's own size.
        /// </summary>
        public readonly Vector2 DEFAULT_ICON_SIZE = new Vector2(50, 50);

        public void Initialize(MissionRewardMaster rewardMaster)
        {
            this.rewardMaster = rewardMaster;

            // The type is stored here because icon sizing and the long-press branches both switch
            // on it.
            objectType = (ObjectType)rewardMaster.object_type;

            SetRewardIcon();
            SetRewardName();
            SetNumText();

            SetLongClick();
        }

        private void SetRewardIcon()
        {
            if (rewardIcon == null) return;

            rewardIcon.assetBundleID = MissionData.GetAssetBundleID(rewardMaster.object_type);
            rewardIcon.atlasName = MissionData.GetAtlasName(rewardMaster.object_type);
            rewardIcon.fileName = MissionData.GetFileName(rewardMaster.object_id, rewardMaster.object_type);

            LoadIcon();
        }

        private void SetRewardName()
        {
            if (rewardName == null) return;

            rewardName.text = MissionData.GetItemName(rewardMaster.object_type, rewardMaster.object_id);
        }

        private void SetNumText()
        {
            if (numText == null) return;

            // A quantity of 5 is shown as ×5.
            numText.text = $"×{rewardMaster.object_quantity}";
        }

        private void LoadIcon()
        {
            // Nothing loads while the icon has no file name. The size is set after Load.
            if (!string.IsNullOrEmpty(rewardIcon.fileName))
            {
                rewardIcon.Load();
                switch (objectType)
                {
                    case ObjectType.TITLE:
                        rewardIcon.SetNativeSize();
                        break;
                    default:
                        rewardIcon.rectTransform.sizeDelta = DEFAULT_ICON_SIZE;
                        break;
                }
            }
        }

        /// <summary>
        /// Reloads the icon each time the element becomes active again.
        /// </summary>
        private void OnEnable()
        {
            LoadIcon();
        }

        private void SetLongClick()
        {
            // Gem, title and furniture rewards get no long-press handler, so holding them opens
            // nothing.
            if(objectType == ObjectType.GEM || objectType == ObjectType.TITLE || objectType == ObjectType.FURNITURE)
            {
                return;
            }

            // The handler is added only when all three popup prefabs are set, because the popup it
            // opens depends on the object type.
            if(popup != null && equipDetail != null && seatDetail != null)
            {
                var longClick = gameObject.AddComponent<UILongPress>();
                longClick.OnLongPress = OnLongClick;
            }
        }

        private void OnLongClick()
        {
            if(objectType == ObjectType.POINT || objectType == ObjectType.ITEM)
            {
                ItemDetailData itemDetailData;
                if(objectType == ObjectType.POINT)
                {
                    var bill = MasterDataManager.Data.Bill.Find(a => a.bill_id == rewardMaster.object_id);
                    var userBill = GameData.Instance.bill.FirstOrDefault(a => a.bill_id == bill.bill_id);
                    // The quantity falls back to 0 when the user holds none of this bill.
                    int userBillQuantity = (userBill != null) ? userBill.quantity : 0;
                    itemDetailData = new ItemDetailData(bill.bill_id, bill.name, bill.description, userBillQuantity, null, bill.type, ItemInventoryController.ItemType.Bill);
                }
                else
                {
                    var consumable = MasterDataManager.Data.Consumable.Find(a => a.consumable_id == rewardMaster.object_id);
                    var consumableID = GameData.Instance.consumable.FirstOrDefault(a => a.consumable_id == consumable.consumable_id);
                    int consumableQuantity = (consumableID != null) ? consumableID.quantity : 0;
                    itemDetailData = new ItemDetailData(consumable.consumable_id, consumable.name, consumable.description, consumableQuantity, null, consumable.type, ItemInventoryController.ItemType.Consumable);
                }

                // A new popup instance is created and filled before it is handed to the common
                // dialog.
                var itemDetail = Instantiate(popup);
                itemDetail.Initialize();
                itemDetail.SetView(itemDetailData);
                itemDetail.onResultDestory = true;
                CommonDialog.ShowAsDialog(itemDetail.gameObject);
            }
            else if (objectType == ObjectType.EQUIPMENT)
            {
                var checkEquit = MasterDataManager.Data.Equip.Find(a => a.equip_id == rewardMaster.object_id);
                // The preview equipment uses the master attack and defence at level 1, and its
                // equipped id is set to 0.
                var equit = new EquipData(new UserEquip{ 
                                                        equip_id = checkEquit.equip_id, atk = checkEquit.atk, def = checkEquit.def, level = 1
                });
                equit.EquippedHotokeId = 0;
                var equipDetailPopup = Instantiate(equipDetail);
                equipDetailPopup.list = new System.Collections.Generic.List<EquipData> { equit };
                equipDetailPopup.selectIndex = 0;
                equipDetailPopup.Initialize();
                // The protection toggles and the awake tab group are hidden for this preview
                // entry.
                equipDetailPopup.protectedOff.gameObject.SetActive(false);
                equipDetailPopup.protectedOn.gameObject.SetActive(false);
                equipDetailPopup.content.awakeTabGroup.gameObject.SetActive(false);
                CommonDialog.ShowAsDialog(equipDetailPopup.gameObject);
            }
            else if (objectType == ObjectType.SEAT)
            {
                var checkSeat = MasterDataManager.Data.Seat.Find(a => a.seat_id == rewardMaster.object_id);
                // The seat preview pairs serial id -1 with the reward's seat id.
                var seat = new SeatData(new UserSeat
                                        {
                                            serial_id = -1, seat_id = rewardMaster.object_id
                });
                var seatSetailPopup = Instantiate(seatDetail);
                seatSetailPopup.list = new System.Collections.Generic.List<SeatData> { seat };
                seatSetailPopup.selectIndex = 0;
                seatSetailPopup.Initialize();
                seatSetailPopup.protectedOff.SetActive(false);
                seatSetailPopup.protectedOn.SetActive(false);
                CommonDialog.ShowAsDialog(seatSetailPopup.gameObject);
            }
        }
    }
}
