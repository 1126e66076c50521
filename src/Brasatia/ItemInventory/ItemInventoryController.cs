/*
 * Runs the item inventory scene. It declares COMMON as the asset bundle it needs, waits for the
 * view to initialize, then shows the header and wires the back button to return to HOME. Its
 * static GetItemIconName maps an item type to the sprite-name prefix that ItemDetailPopup puts in
 * front of an item id.
 */
using System.Collections;
using CalbeTia;
using CalbeTia.MVC;
using Brasatia.Protocol.DataFormat.UserData;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.ItemInventory
{
    public class ItemInventoryController : ControllerBase
    {
        /// <summary>
        /// Decides the icon prefix and, in ItemDetailPopup, sends every Consumable to the
        /// consumable button row.
        /// </summary>
        public enum ItemType
        {
            Currency,       // 購入済みの通貨アイテムタブ
            Bill,           // 購入済みの利用可能な証書アイテムタブ 表示はすべてなので、TypeでFilterして表示する
            Consumable      // 購入済みの消費アイテムタブ
        }

        [SerializeField]
        private ItemInventoryView itemInventoryView;

        [SerializeField]
        private Button BackButton;

        #region override
        protected override string[] GetRequiredAssetBundles()
        {
            // Viewの初期化に必要なAssetBundleを返す
            return new[] { AssetbundleID.COMMON };
        }

        protected override IEnumerator Initialize()
        {
            // The view finishes its setup before the header and back button become active.
            yield return itemInventoryView.DoInitialize();
            CalbeTia.Manager.HeaderManager.controller.headerVisible = true;

            BackButton.SetPlaySE(SeId.ID_00002_CANCEL);
            BackButton.onClick.AddListener(OnBackButtoClicked);
            yield return null;
        }

        protected override void Release()
        {
            // nop
        }
        #endregion

        private void OnBackButtoClicked()
        {
            CalbeTia.Manager.SceneSystemManager.ChangeScene(SceneID.HOME);
        }

        // アイテムタイプからアイコンIDを取得する
        public static string GetItemIconName(ItemType itemType)
        {

            switch (itemType)
            {
                case ItemType.Currency:
                    return "currency_";

                case ItemType.Bill:
                    return "bill_";

                case ItemType.Consumable:
                    return "consumable_";
            }

            // Reached only for a value outside the three members, such as a cast int.
            return string.Empty;
        }

    }
}
