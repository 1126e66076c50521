/*
 * Renders one furniture row for the garden lists, either for a bulk set from BulkData or for a
 * single item in one of four modes. The FurnitureData overload records coin, ownership-limit and
 * placement flags from the current Brasatia.Furniture counts and fills in the thumbnail, base and
 * icons. It then hands off to a per-mode method that instantiates the matching detail prefab under
 * viewDetailHolder and sets isInvalid, which drives a grey tint and a filter overlay. Callers must
 * assign the Action fields, because button clicks invoke them directly.
 */
using System;
using System.Collections;
using CalbeTia.MVC;
using Brasatia.Common;
using Brasatia.Common.Master;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UniRx.Triggers;
using CalbeTia;
using UnityEngine.EventSystems;

namespace Brasatia.Garden.Furniture
{
    public class FurnitureListItemView : ViewBase
    {
        private const int SUGGEST_BG_ID = 6;
        /// <summary>
        /// Selects which detail prefab, labels and isInvalid rule a FurnitureData row gets.
        /// </summary>
        public enum ViewMode
        {
            INVENTORY,
            NORMAL_BUY,
            BULK_SINGLE_BUY,
            DETAIL
        }

        public FurnitureListItemBuyView furnitureListItemBuyViewPrefab;
        public FurnitureListItemInventoryView furnitureListItemInventoryViewPrefab;
        public FurnitureListItemBulkSeparatelyBuyView furnitureListItemBulkSeparatelyBuyViewPrefab;
        public Transform viewDetailHolder;

        /// <summary>
        /// These four actions have no default, so each one must be set before its button is
        /// clicked; invoking one that is still null throws a NullReferenceException.
        /// </summary>
        public Action OnClickBuyButton;
        public Action OnClickTrialButton;
        public Action OnClickSellButton;
        public Action OnClickPlacementButton;
        /// <summary>
        /// Starts as a no-op, so a thumbnail click before a caller assigns a handler does nothing.
        /// </summary>
        public Action OnClickThumbImage = () => { };

        public Image baseImage;
        public Image categoryIconImage;
        public Image spaceIconImage;
        public Image thumbnailImage;
        public Image invalidFilterImage;
        public Image motionIconImage;

        public Text quantityText;
        public Text footerText;
        

        private const                   float                       MAX_THUMBNAIL_WIDTH    = 128f;
        private const                   float                       MAX_THUMBNAIL_HEIGHT   = 100f;
        /// <summary>
        /// When true, greys the space, category and motion icons and shows invalidFilterImage; each
        /// mode method sets it at the end of initialization.
        /// </summary>
        private                         ReactiveProperty<bool>      isInvalid              = new ReactiveProperty<bool>();
        private                         bool                        hasEnoughCoin          = false;
        private                         bool                        hasMaxQuantity         = false;
        private                         bool                        isPlacedAll            = false;
        /// <summary>
        /// Set only by the FurnitureData overload; the bulk overload leaves it untouched.
        /// </summary>
        [NonSerialized] public          FurnitureData               furnitureData;
        [NonSerialized] public          GameObject                  detailView             = null;

        /// <summary>
        /// The bulk overload fills in only the visuals. It uses the bulk base sprite, blanks the
        /// quantity and hides every icon and the filter. It creates no detail view and wires no
        /// clicks.
        /// </summary>
        public void Initialize(FurnitureShopBulkListController.BulkData data, Sprite setIconSprite)
        {
            thumbnailImage.sprite = setIconSprite;
            // Applies the sprite's native size first and then passes the 128 by 100 bounds from
            // the constants to ClampSize.
            thumbnailImage.SetNativeSize();
            thumbnailImage.GetComponent<RectTransform>()
                          .ClampSize(new Vector2(MAX_THUMBNAIL_WIDTH, MAX_THUMBNAIL_HEIGHT));

            baseImage.sprite = Brasatia.Furniture.GetBaseSprite(Brasatia.Common.Master.FurnitureCategory1.BULK, true);
            baseImage.SetNativeSize();
            
            footerText.text = data.name;
            quantityText.text = string.Empty;
            motionIconImage.gameObject.SetActive(false);
            spaceIconImage.gameObject.SetActive(false);
            categoryIconImage.gameObject.SetActive(false);
            invalidFilterImage.gameObject.SetActive(false);
        }

        //Bulk SetData End
        
        public void Initialize(FurnitureData data, Sprite setIconSprite, ViewMode viewMode)
        {
            furnitureData = data;
            // These flags are computed once, from live counts, and do not follow later changes
            // unless Initialize runs again. For example, limitNum 3 with 3 owned sets
            // hasMaxQuantity, and settingCount 2 with 2 owned sets isPlacedAll; an item with 0
            // owned and 0 placed also sets isPlacedAll.
            hasEnoughCoin = data.buyPrice <= Brasatia.Furniture.GetCoinQuantity();
            hasMaxQuantity = data.limitNum <= Brasatia.Furniture.GetQuantity(data.furnitureId);
            isPlacedAll = data.settingCount >= Brasatia.Furniture.GetQuantity(data.furnitureId);

            thumbnailImage.sprite = setIconSprite;
            thumbnailImage.SetNativeSize();
            thumbnailImage.GetComponent<RectTransform>()
                          .ClampSize(new Vector2(MAX_THUMBNAIL_WIDTH, MAX_THUMBNAIL_HEIGHT));

            motionIconImage.gameObject.SetActive(data.hasMotion);

            var isDetail = viewMode == ViewMode.DETAIL;
            // Suggested items use the SUGGEST base whatever their type; isDetail picks the variant
            // passed to GetBaseSprite.
            if (data.isSuggest) {
                baseImage.sprite = Brasatia.Furniture.GetBaseSprite(Brasatia.Common.Master.FurnitureCategory1.SUGGEST, isDetail);
            } else {
                baseImage.sprite = Brasatia.Furniture.GetBaseSprite(data.furnitureType, isDetail);
            }
            baseImage.SetNativeSize();

            // Only floor furniture shows the space and category icons; every other type hides
            // them.
            if (data.furnitureType == FurnitureCategory1.FLOOR_FURNITURE) {
                // 家具床の場合は表示/非表示の部分をアイコンの下に表示する
                spaceIconImage.gameObject.SetActive(true);
                categoryIconImage.gameObject.SetActive(true);

                spaceIconImage.sprite = Brasatia.Furniture.GetSpaceIcon(data.putAreaType);
                categoryIconImage.sprite = Brasatia.Furniture.GetCategoryIcon(data.category, true);
                categoryIconImage.SetNativeSize();
            } else {
                spaceIconImage.gameObject.SetActive(false);
                categoryIconImage.gameObject.SetActive(false);
            }

            // A ReactiveProperty sends its current value on subscribe, so the tint is applied
            // immediately and again whenever a mode method changes Value.
            isInvalid.Subscribe(a => {
                                    var color = a ? Color.gray : Color.white;
                                    invalidFilterImage.gameObject.SetActive(a);
                                    spaceIconImage.color = color;
                                    categoryIconImage.color = color;
                                    motionIconImage.color = color; //追加
                                });

            // Invokes whatever OnClickThumbImage holds at click time, so reassigning it later
            // still takes effect.
            thumbnailImage.OnPointerClickAsObservable()
                          .Subscribe(_ => OnClickThumbImage());

            switch (viewMode) {
                case ViewMode.INVENTORY:
                    InitializeForInventory();
                    break;
                case ViewMode.NORMAL_BUY:
                    InitializeForBuy();
                    break;
                case ViewMode.BULK_SINGLE_BUY:
                    InitializeForBulk();
                    break;
                case ViewMode.DETAIL:
                    InitializeForDetail();
                    break;
            }
        }

        private void InitializeForBuy()
        {
            // Shows the not-enough-coins message when the price exceeds the coins held. The
            // quantity label uses furnitureData.quantity and limitNum with N0 grouping, so 1200 of
            // 5000 reads "1,200/5,000" in an English culture.
            footerText.text = hasEnoughCoin ? string.Empty : "家具銭が足りません";
            quantityText.text = furnitureData.quantity.ToString("N0") + "/" + furnitureData.limitNum.ToString("N0");

            // This local shadows the detailView field, which receives only its GameObject at the
            // end.
            var detailView = Instantiate(furnitureListItemBuyViewPrefab, viewDetailHolder);
            detailView.buyPriceText.text = furnitureData.buyPrice.ToString("N0");
            // When coins are short, both the buy and trial buttons are hidden.
            detailView.buyButton.gameObject.SetActive(hasEnoughCoin);
            detailView.trialButton.gameObject.SetActive(hasEnoughCoin);

            detailView.buyButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            detailView.buyButton.onClick
                     .AsObservable()
                     .Subscribe(_ => OnClickBuyButton());

            detailView.trialButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            detailView.trialButton.onClick
                     .AsObservable()
                     .Subscribe(_ => OnClickTrialButton());

            // A row already at its ownership limit is greyed out, but its buttons keep the
            // visibility set above.
            isInvalid.Value = hasMaxQuantity;
            this.detailView = detailView.gameObject;
        }

        private void InitializeForInventory()
        {
            // For example, settingCount 2 with 2 owned shows the all-placed label and hides both
            // the placement and sell buttons.
            footerText.text = isPlacedAll ? "すべて配置中" : string.Empty;
            quantityText.text = "x" + furnitureData.quantity.ToString("N0");

            var detailView = Instantiate(furnitureListItemInventoryViewPrefab, viewDetailHolder);

            // A sell price of 0 marks the item as unsellable.
            var canSell = furnitureData.sellPrice > 0;

            detailView.placedQuantityText.text = this.furnitureData.settingCount.ToString("N0");
            
            // The cannot-sell notice shows only when the item is unsellable and some copies are
            // still unplaced.
            detailView.cantSellText.gameObject.SetActive(!canSell && !isPlacedAll);

            detailView.sellPriceText.text = furnitureData.sellPrice.ToString("N0");
            detailView.placementButton.gameObject.SetActive(!isPlacedAll);
            detailView.sellButton.gameObject.SetActive(canSell && !isPlacedAll);
            // Locked items keep the sell button visible but not clickable.
            detailView.sellButton.interactable = !furnitureData.isLocked;

            detailView.placementButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            detailView.placementButton.OnClickAsObservable()
                     .Subscribe(_ => OnClickPlacementButton());

            detailView.sellButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            detailView.sellButton.OnClickAsObservable()
                     .Subscribe(_ => OnClickSellButton());

            // Inventory rows are never greyed out.
            isInvalid.Value = false;
            this.detailView = detailView.gameObject;
        }

        private void InitializeForBulk()
        {
            footerText.text = hasEnoughCoin ? string.Empty : "家具銭が足りません";
            quantityText.text = furnitureData.quantity.ToString("N0") + "/" + furnitureData.limitNum.ToString("N0");

            // Counts owned copies from Brasatia.Furniture rather than from furnitureData.quantity.
            var hasFurniture = Brasatia.Furniture.GetQuantity(furnitureData.furnitureId) >= 1;

            var detailView = Instantiate(furnitureListItemBulkSeparatelyBuyViewPrefab, viewDetailHolder);
            detailView.bulkSeparatelyBuyPriceText.text = furnitureData.buyPrice.ToString("N0");
            detailView.bulkSeparatelyBuyButton.gameObject.SetActive(hasEnoughCoin);

            detailView.bulkSeparatelyBuyButton.OnClickAsObservable()
                      .Subscribe(_ => OnClickBuyButton());

            // Items owned at least once are greyed out in the bulk list, while the buy button's
            // visibility still depends only on coins.
            isInvalid.Value = hasFurniture;
            this.detailView = detailView.gameObject;
        }

        /// <summary>
        /// Detail mode only sets labels; it creates no detail prefab and sets neither isInvalid nor
        /// the detailView field.
        /// </summary>
        private void InitializeForDetail()
        {
            footerText.text = furnitureData.name;
            quantityText.text = "x" + furnitureData.quantity.ToString("N0");
        }

        protected override IEnumerator Initialize()
        {
            yield return null;
        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {
        }
    }
}
