/*
 * Runs one dialog that shows a furniture item's details and walks through buying, trying, selling
 * and bulk buying it. Callers set currentFurnitureData or currentBulkShopData, plus bulkTotalPrice
 * for bulk buys, and then call SetData with a ViewType. SetData rebuilds the item row and shows
 * either the detail view or the trade view in the matching mode. The trade-view buttons, wired in
 * Start, read currentViewType to decide whether to move to the next view themselves or hand off to
 * one of the Action callbacks. Outside code must assign those callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using CalbeTia.Object;
using Brasatia.Common.Master;
using Brasatia.Garden.Furniture;
using Brasatia.Protocol.DataFormat.UserData;
using UniRx;
using System;

namespace Brasatia.Garden
{
    public class FurnitureDialogController : MonoBehaviour
    {
        /// <summary>
        /// Each step of the flow; the current one lives in currentViewType and selects both what
        /// SetData shows and what each button does.
        /// </summary>
        public enum ViewType
        {
            INVENTORY_DETAIL, // 保有家具詳細
            SHOP_DETAIL, // 商品購入済み確認済み家具詳細
            SHOP_BUY, // 購入かお試し中のどちらか選択
            SHOP_BUY_CONFIRM, // 購入確認
            SHOP_BUY_TRIAL, // お試し確認
            SHOP_BUY_FINISH, // 購入完了
            SHOP_SELL, // 売却
            SHOP_SELL_CONFIRM, // 売却確認
            SHOP_SELL_FINISH, // 売却完了
            SHOP_BULK_PURCHASE, // 一括購入
            SHOP_BULK_FINISH,  // 一括購入完了
        }

        /// <summary>
        /// These callbacks are invoked without null checks, so each must be assigned before a view
        /// that calls it can be reached.
        /// </summary>
        public System.Action OnClickBuyButton;

        public System.Action OnClickTradeCancelButton;

        public System.Action OnClickBuyResultConfirmButton;

        public System.Action OnClickSellButton;

        public System.Action OnClickSellResultConifirmButton;

        /// <summary>
        /// Reset to false whenever the confirm button is pressed.
        /// </summary>
        [System.NonSerialized]
        public bool isTrial = false;

        /// <summary>
        /// Sum shown as the price in SHOP_BULK_PURCHASE; set it before calling SetData with that
        /// view.
        /// </summary>
        [System.NonSerialized]
        public int bulkTotalPrice = 0;

        public FurnitureData currentFurnitureData;

        public FurnitureShopBulkListController.BulkData currentBulkShopData;

        [System.NonSerialized]
        public ViewType currentViewType;

        public Transform furnitureListItemViewHolder;

        public FurnitureListItemView furnitureListItemViewPrefab;

        /// <summary>
        /// Created from the prefab under the holder on the first SetData and reused afterwards.
        /// </summary>
        public FurnitureListItemView furnitureListItemView;

        public FurnitureDialogDetailView furnitureDialogDetailView;

        public FurnitureDialogTradeView furnitureDialogTradeView;

        private void Start()
        {
            furnitureDialogDetailView.Bind();
            furnitureDialogTradeView.Bind();

			furnitureDialogTradeView.buyButton.SetPlaySE( CalbeTia.SeId.ID_00001_CONFIRM );
            // From SHOP_BUY a buy click first checks coins and moves to the confirm step. From the
            // confirm, trial and bulk steps it hands off to OnClickBuyButton. In other views the
            // click does nothing.
            furnitureDialogTradeView.buyButton.OnClickAsObservable().Subscribe(_ =>
            {
                switch (currentViewType)
                {
                    case ViewType.SHOP_BUY:
                        OnClickBuyButtonFromBuySetView();
                        break;
                    case ViewType.SHOP_BUY_CONFIRM:
                    case ViewType.SHOP_BUY_TRIAL:
                    case ViewType.SHOP_BULK_PURCHASE:
                        OnClickBuyButton();
                        break;
                }
            });

			furnitureDialogTradeView.cancelButton.SetPlaySE( CalbeTia.SeId.ID_00002_CANCEL );
            furnitureDialogTradeView.cancelButton.OnClickAsObservable().Subscribe(_ =>
            {
                Debug.Log("FurnitureDialog:Cancel:currentViewType=" + currentViewType.ToString());

                // The dialog is hidden for every view type, but only the three single-item buy
                // steps report the cancel through OnClickTradeCancelButton.
                gameObject.SetActive(false);
                switch(currentViewType)
                {
                    case ViewType.SHOP_BUY:
                    case ViewType.SHOP_BUY_TRIAL:
                    case ViewType.SHOP_BUY_CONFIRM:
                        OnClickTradeCancelButton();
                        break;
                }
            });

			furnitureDialogTradeView.sellButton.SetPlaySE( CalbeTia.SeId.ID_00001_CONFIRM );
            furnitureDialogTradeView.sellButton.OnClickAsObservable().Subscribe(_ =>
            {
                // Selling takes two clicks: the first moves SHOP_SELL to its confirm step, the
                // second hands off to OnClickSellButton.
                switch(currentViewType)
                {
                    case ViewType.SHOP_SELL:
                        SetData(ViewType.SHOP_SELL_CONFIRM);
                        break;
                    case ViewType.SHOP_SELL_CONFIRM:
                        OnClickSellButton();
                        break;
                }
            });

			furnitureDialogTradeView.confirmButton.SetPlaySE( CalbeTia.SeId.ID_00001_CONFIRM );
            furnitureDialogTradeView.confirmButton.OnClickAsObservable().Subscribe(_ =>
            {
                isTrial = false;
                
                switch (currentViewType)
                {
                    case ViewType.SHOP_BUY:
                    case ViewType.SHOP_BUY_CONFIRM:
                    case ViewType.SHOP_BUY_TRIAL:
                        OnClickBuyResultConfirmButton();
                        break;
                    // Every view type other than the three single-item buy steps, including the
                    // bulk ones, reports through the sell-result callback.
                    default:
                        OnClickSellResultConifirmButton();
                        break;
                }
            });
        }

        /// <summary>
        /// Switches the dialog to a view type; setSprite is only needed when the thumbnail changes.
        /// </summary>
        public void SetData(ViewType setViewType, Sprite setSprite = null)
        {
            this.currentViewType = setViewType;

            if (furnitureListItemView == null)
            {
                furnitureListItemView = Instantiate(furnitureListItemViewPrefab, furnitureListItemViewHolder);
            }

            // With no sprite given, the row keeps the thumbnail it already shows, so moving
            // between steps for one item needs no sprite.
            if (setSprite == null)
            {
                setSprite = furnitureListItemView.thumbnailImage.sprite;
            }

            // The two bulk steps show the bulk entry in the row; all others show the single item
            // in detail mode.
            if (setViewType == ViewType.SHOP_BULK_PURCHASE || setViewType == ViewType.SHOP_BULK_FINISH)
            {
                furnitureListItemView.Initialize(currentBulkShopData, setSprite);
            }
            else
            {
                furnitureListItemView.Initialize(currentFurnitureData, setSprite, FurnitureListItemView.ViewMode.DETAIL);
            }

            // Both sub-views are hidden first, so that only the one the switch below turns on
            // stays visible.
            furnitureDialogDetailView.gameObject.SetActive(false);
            furnitureDialogTradeView.gameObject.SetActive(false);

            // The coin balance is refreshed on every view change, so it reflects a trade made
            // since the last one.
            furnitureDialogTradeView.currencyQuantityText.text = (Brasatia.Furniture.GetCoinQuantity()).ToString();

            switch (currentViewType)
            {
                case ViewType.INVENTORY_DETAIL:
                    furnitureDialogDetailView.SetView(currentFurnitureData, true);
                    furnitureDialogDetailView.gameObject.SetActive(true);
                    break;
                case ViewType.SHOP_DETAIL:
                    furnitureDialogDetailView.SetView(currentFurnitureData, false);
                    furnitureDialogDetailView.gameObject.SetActive(true);
                    break;
                case ViewType.SHOP_BUY:
                    furnitureDialogTradeView.price.Value = currentFurnitureData.buyPrice;
                    furnitureDialogTradeView.quantity.Value = 1;
                    furnitureDialogTradeView.gameObject.SetActive(true);

                    // The buy limit is the smaller of the per-item room and the overall remaining
                    // room. Capacity 10 with 3 owned leaves 7, and with 5 remaining overall the
                    // player may buy at most 5.
                    int furnitureQuantityLimit = Brasatia.Furniture.GetMaster(currentFurnitureData.furnitureId).capacity - currentFurnitureData.quantity;
                    int remain = Brasatia.Furniture.GetRemainingTotalQuantity();
                    int maxBuyCount = Math.Min(furnitureQuantityLimit, remain);

                    Debug.Log("furnitureQuantityLimit=" + furnitureQuantityLimit + " remain=" + remain);

                    furnitureDialogTradeView.SetTradeViewMode(FurnitureDialogTradeView.ViewMode.BUY, maxBuyCount);
                    break;
                case ViewType.SHOP_BUY_TRIAL:
                    furnitureDialogTradeView.price.Value = currentFurnitureData.buyPrice;
                    furnitureDialogTradeView.quantity.Value = 1;
                    furnitureDialogTradeView.gameObject.SetActive(true);
                    furnitureDialogTradeView.SetConfirmViewMode(FurnitureDialogTradeView.ViewMode.BUY);
                    break;
                // Price and quantity are left as set in SHOP_BUY, so the confirm step shows what
                // the player chose.
                case ViewType.SHOP_BUY_CONFIRM:
                    furnitureDialogTradeView.gameObject.SetActive(true);
                    furnitureDialogTradeView.SetConfirmViewMode(FurnitureDialogTradeView.ViewMode.BUY);
                    break;
                case ViewType.SHOP_BUY_FINISH:
                    furnitureDialogTradeView.gameObject.SetActive(true);
                    furnitureDialogTradeView.SetResultViewMode(FurnitureDialogTradeView.ViewMode.BUY);
                    break;
                case ViewType.SHOP_SELL:
                    furnitureDialogTradeView.price.Value = currentFurnitureData.sellPrice;
                    furnitureDialogTradeView.quantity.Value = 1;
                    furnitureDialogTradeView.gameObject.SetActive(true);

                    // Only unplaced copies can be sold: owning 4 with 1 placed allows selling 3.
                    int quantity = currentFurnitureData.quantity - currentFurnitureData.settingCount;
                    furnitureDialogTradeView.SetTradeViewMode(FurnitureDialogTradeView.ViewMode.SELL, quantity);
                    break;
                case ViewType.SHOP_SELL_CONFIRM:
                    furnitureDialogTradeView.gameObject.SetActive(true);
                    furnitureDialogTradeView.SetConfirmViewMode(FurnitureDialogTradeView.ViewMode.SELL);
                    break;
                case ViewType.SHOP_SELL_FINISH:
                    furnitureDialogTradeView.gameObject.SetActive(true);
                    furnitureDialogTradeView.SetResultViewMode(FurnitureDialogTradeView.ViewMode.SELL);
                    break;
                case ViewType.SHOP_BULK_PURCHASE:
                    // A bulk buy is shown as one purchase of the whole total, so quantity is fixed
                    // at 1.
                    furnitureDialogTradeView.price.Value = bulkTotalPrice;
                    furnitureDialogTradeView.quantity.Value = 1;
                    furnitureDialogTradeView.gameObject.SetActive(true);
                    furnitureDialogTradeView.SetConfirmViewMode(FurnitureDialogTradeView.ViewMode.BUY);
                    break;
                case ViewType.SHOP_BULK_FINISH:
                    furnitureDialogTradeView.gameObject.SetActive(true);
                    furnitureDialogTradeView.SetResultViewMode(FurnitureDialogTradeView.ViewMode.BUY);
                    break;
            }
        }

        private void OnClickBuyButtonFromBuySetView()
        {
            // An unaffordable purchase stays on SHOP_BUY and only opens the not-enough-coin
            // dialog.
            if (furnitureDialogTradeView.IsEnoughCoinForBuy)
            {
                SetData(ViewType.SHOP_BUY_CONFIRM);
            }
            else
            {
                furnitureDialogTradeView.CreateNotEnoughCoinDialog();
            }
        }
    }
}
