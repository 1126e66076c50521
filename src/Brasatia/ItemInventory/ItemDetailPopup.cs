/*
 * Shows a popup for one inventory item with its icon, name, description, count and expiry text,
 * and activates the button that leads to the scene where that item is used. Initialize must run
 * before SetView, because SetView's button lookup reads the table that Initialize builds. SetView
 * stores the item, starts an asynchronous atlas load for the icon, fills the texts and picks a
 * button from the table. A click on that button either writes the row's processing type to
 * BrasatiaSceneArgument and changes scene, or, once the item has expired, shows a dialog whose
 * confirmation runs ExpireAction and then CloseAction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Brasatia.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.ItemInventory
{
    public class ItemDetailPopup : CommonPopup
    {
        [SerializeField]
        private Image ItemImage;

        [SerializeField]
        private Text ItemName;

        [SerializeField]
        private Text ItemDescription;

        [SerializeField]
        private Text ItemNum;

        [SerializeField]
        private Text ItemExpireAt;

        [SerializeField]
        private Button GachaButton;

        [SerializeField]
        private Button PurifButton;

        [SerializeField]
        private Button FurnitureButton;

        [SerializeField]
        private Button ExchangeButton;

        [SerializeField]
        private Button GrowthHotokeButton;

        [SerializeField]
        private Button GrowthEquipButton;

        /// <summary>
        /// Run by EndAction, both when the popup's CLOSE result arrives and after the expired-item
        /// dialog is confirmed.
        /// </summary>
        public Action CloseAction;

        /// <summary>
        /// The tabs set this to their own RenderList, so the list is rebuilt after expiry and drops
        /// bills that are past their date.
        /// </summary>
        public Action ExpireAction;

        // ボタンの種類
        public enum ObjectType
        {
            /// <summary>
            /// These numbers are compared with data.objectType in SetDisPlayButton, so they must
            /// use the same numbering as the item data.
            /// </summary>
            None = 0,
            Ensen = 1,
            FriendPoint = 2,
            ExchangePoint = 3,
            FurniturePoint = 4,
            GrowthHotoke = 5,
            GrowthEquip = 6,
            GachaTicket = 7,
            Consumble = 8
        }

        /// <summary>
        /// ボタンに割り当てるデータ
        /// </summary>
        [Serializable]
        private class ButtonData
        {
            /// <summary>
            /// Kept as an int so it compares directly with the item's objectType, or with Consumble
            /// for any consumable.
            /// </summary>
            public int objectType;
            public Button button;
            /// <summary>
            /// An empty sceneId makes SetDisPlayButton skip the row, which is what happens for
            /// Ensen.
            /// </summary>
            public string sceneId;
            /// <summary>
            /// Written to BrasatiaSceneArgument.processingType just before the scene change.
            /// </summary>
            public BrasatiaSceneArgument.ProcessingType processType;

            public ButtonData(int objectType, Button button, string sceneId, BrasatiaSceneArgument.ProcessingType processType)
            {
                this.objectType = objectType;
                this.button = button;
                this.sceneId = sceneId;
                this.processType = processType;
            }
        }

        /// <summary>
        /// Built in Initialize; SetDisPlayButton takes the first row whose objectType matches, and
        /// FriendPoint and GachaTicket both lead to GachaButton and GACHATOP.
        /// </summary>
        private List<ButtonData> buttonList;

        private ItemDetailData data;

        private BrasatiaSceneArgument.ProcessingType processingType = BrasatiaSceneArgument.ProcessingType.None;

        /// <summary>
        /// Set before the atlas load starts and read by LoadComplete when the load finishes.
        /// </summary>
        private string iconName;

        public override void Initialize()
        {
            base.Initialize();

            // Sort order 98 draws this canvas above any canvas with a lower sorting order.
            GetComponent<Canvas>().sortingOrder = 98;

            // Each destination button plays the confirm sound; the table below pairs each button
            // with an item type, a scene and a processing type.
            GachaButton.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            ExchangeButton.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            FurnitureButton.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            GrowthEquipButton.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            GrowthHotokeButton.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            PurifButton.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);

            // ボタンリスト初期化
            buttonList = new List<ButtonData>
            {
                new ButtonData((int)ObjectType.Ensen, null, string.Empty, BrasatiaSceneArgument.ProcessingType.None),
                new ButtonData((int)ObjectType.FriendPoint, GachaButton, CalbeTia.SceneID.GACHATOP, BrasatiaSceneArgument.ProcessingType.None),
                new ButtonData((int)ObjectType.ExchangePoint, ExchangeButton, CalbeTia.SceneID.SHOP, BrasatiaSceneArgument.ProcessingType.Exchange),
                new ButtonData((int)ObjectType.FurniturePoint, FurnitureButton, CalbeTia.SceneID.GARDEN, BrasatiaSceneArgument.ProcessingType.FurnitureBuy),
                new ButtonData((int)ObjectType.GrowthHotoke, GrowthHotokeButton, CalbeTia.SceneID.UPGRADE, BrasatiaSceneArgument.ProcessingType.Hotoke),
                new ButtonData((int)ObjectType.GrowthEquip, GrowthEquipButton, CalbeTia.SceneID.UPGRADE, BrasatiaSceneArgument.ProcessingType.Equip),
                new ButtonData((int)ObjectType.GachaTicket, GachaButton, CalbeTia.SceneID.GACHATOP, BrasatiaSceneArgument.ProcessingType.None),
                new ButtonData((int)ObjectType.Consumble, PurifButton, CalbeTia.SceneID.FORMATION, BrasatiaSceneArgument.ProcessingType.Purif)
            };
        }

        // データをViewに描画する
        public void SetView(ItemDetailData data)
        {
            // A null item leaves the popup as it is, with no texts filled and no button activated.
            if (data == null)
            {
                return;
            }

            // 後で利用するのでデータ保存
            this.data = data;
            // This call must come after the assignment above, because SetIconImage reads
            // this.data.
            SetIconImage();

            ItemName.text = data.name;
            ItemDescription.text = data.description;
            ItemNum.text = data.num.ToString();
            // Only null shows the no-limit label; an empty string is shown as it is, so the text
            // is blank.
            if (data.expire_at == null)
            {
                ItemExpireAt.text = "期限なし";
            }
            else
            {
                ItemExpireAt.text = data.expire_at;
            }
            ItemExpireAt.color = Color.red;
            SetDisPlayButton(data.objectType);
        }

        public void EndAction()
        {
            CloseAction?.Invoke();
        }

        private void SetIconImage()
        {
            // For example, a Bill with id 12 yields "bill_12"; an item type outside the three
            // members gives only the digits of the id.
            iconName = ItemInventoryController.GetItemIconName(data.itemType) + data.id.ToString();
            // Loads the shared "Common" sprite atlas as a coroutine, so the image keeps its
            // current sprite until LoadComplete runs.
            IEnumerator command = CalbeTia.AssetBundleManager.LoadAssetAsync<UnityEngine.U2D.SpriteAtlas>(CalbeTia.AssetbundleID.COMMON, "Common", LoadComplete);
            StartCoroutine(command);
        }

        private void LoadComplete(UnityEngine.U2D.SpriteAtlas sprite)
        {
            // The name is read when the load finishes, so if SetView runs again before then, the
            // newer item's icon is used.
            ItemImage.sprite = sprite.GetSprite(iconName);
        }

        // データのタイプによってボタンの有効・無効化を設定する
        private void SetDisPlayButton(int type)
        {
            int setType = type;
            // Consumables ignore their own objectType: a consumable whose type is 3 still maps to
            // Consumble (8), and so to PurifButton, FORMATION and Purif.
            if (data.itemType == ItemInventoryController.ItemType.Consumable)
            {
                setType = (int)ObjectType.Consumble;       // ItemTypeがConsumableならIDを置き換える。
            }

            // Find returns null when no row matches, for example for None or any number not in the
            // table, and then no button is touched.
            ButtonData findData = buttonList.Find(b => (b.objectType == setType));
            // Ensen has a null button and an empty scene, so it stops here.
            if (findData == null || findData.button == null || findData.sceneId == string.Empty)
            {
                return;
            }
            findData.button.gameObject.SetActive(true);

            // 各ボタンタイプ共通の遷移処理を追加する
            findData.button.onClick.AddListener(() => 
            {
                // IsExpireAt returns true while the item is still usable, meaning it has no date
                // or a future date; this is checked at click time, not when the popup opened.
                if (ItemInventoryView.IsExpireAt(this.data.expire_at))
                {
                    // 有効期限内なら遷移する
                    BrasatiaSceneArgument.processingType = findData.processType;
                    CalbeTia.Manager.SceneSystemManager.ChangeScene(findData.sceneId, false);
                }
                else
                {
                    // 有効期限切れ
                    CalbeTia.CommonDialog.ShowConfirmDialog("使用期限が終了してしまいましたので、ご利用いただけません。", () =>
                    {
                        // ExpireAction rebuilds the owning tab's list before the popup closes.
                        ExpireAction?.Invoke();
                        EndAction();
                        DestroyImmediate(gameObject);
                    });
                }
                // ポップアップを破棄する
                DestroyImmediate(gameObject);
            });
        }
    }
}
