/*
 * Shows the detail panel for one bulk furniture set: name, description, sample image, the player's
 * coins and a scrollable row of entries built from the set's furniture ids. The owner sets
 * currentBulkData, furnitureCoin and the three Action callbacks, then calls SetData, which
 * rebuilds the row through UpdateShopList (recomputing totalPrice) and decides whether purchasing
 * is offered. A click on a row entry stores that entry's data and sprite in selectedShopListData
 * and selectedShopListSprite before raising the matching callback, so the owner reads those fields
 * inside its handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.MVC;
using Brasatia.Common.Master;
using Brasatia.Protocol.Garden.Layoutstart;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Object = System.Object;

namespace Brasatia.Garden {
    
    public class BulkPurchaseDetailController : MonoBehaviour {
        
        /// <summary>
        /// These are invoked directly by the purchase button and row entries, so the owner assigns
        /// them before the panel can be clicked.
        /// </summary>
        public Action OnClickBulkPurchaseButton;
        public Action OnClickListThumbImage;
        public Action OnClickListBuyButton;

		public Button buttonClose;
		public Button buttonPurchase;
		public Button buttonSample;
		public Button buttonCloseSample;
		public Button buttonListPrev;
		public Button buttonListNext;
		public RectTransform listItemHolder;

		[NonSerialized] public Furniture.FurnitureShopBulkListController.BulkData currentBulkData;

		public int furnitureCoin;
		public Text furnitureCoinText;
		public Text noCoinText;
		public Text nameText;
		public Text descriptionText;
		public Text furnitureCompleteText;
		public int totalPrice;
		public Text totalPriceText;
		public Image thumbImage;
		public Image sampleImage;
		public GameObject separatelyPrefab;

		private List<GameObject> separatelyPrefabs = new List<GameObject>();
		public ResponseGardenLayoutstart layoutStartData = new ResponseGardenLayoutstart();
		public List<Furniture.FurnitureData> furnitureInventoryDataList = new List<Furniture.FurnitureData>();
		public Furniture.FurnitureData selectedShopListData;
		public Sprite selectedShopListSprite;
		private Vector2 listScrollSpeed = Vector2.zero;

		void Start() {
			buttonClose.SetPlaySE(CalbeTia.SeId.ID_00002_CANCEL);
			buttonClose.onClick.AsObservable().Subscribe(_ => {
				gameObject.SetActive(false);
			});
			
			buttonSample.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
			buttonSample.onClick.AsObservable().Subscribe(_ => {
				sampleImage.gameObject.SetActive(true);
				buttonCloseSample.gameObject.SetActive(true);
			});
			buttonCloseSample.SetPlaySE(CalbeTia.SeId.ID_00002_CANCEL);
			buttonCloseSample.onClick.AsObservable().Subscribe(_ => {
				sampleImage.gameObject.SetActive(false);
				buttonCloseSample.gameObject.SetActive(false);
			});
			
			// Holding an arrow sets a direction and releasing it clears it; the Update
			// subscription below moves the holder one unit per frame while it is set, so scroll
			// distance depends on how many frames the press lasts.
			buttonListNext.OnPointerDownAsObservable().Subscribe(_ => {
				CalbeTia.SoundConfigure.Play(CalbeTia.SeId.ID_00003_SELECT);
				listScrollSpeed = Vector2.left;
			});
			buttonListPrev.OnPointerDownAsObservable().Subscribe(_ => {
				CalbeTia.SoundConfigure.Play(CalbeTia.SeId.ID_00003_SELECT);
				listScrollSpeed = Vector2.right;
			});
			buttonListNext.OnPointerUpAsObservable().Subscribe(_ => {
				listScrollSpeed = Vector2.zero;
			});
			buttonListPrev.OnPointerUpAsObservable().Subscribe(_ => {
				listScrollSpeed = Vector2.zero;
			});
			this.UpdateAsObservable().Subscribe(_ => {
				if (listScrollSpeed != Vector2.zero)
					listItemHolder.Translate(listScrollSpeed);
			});

			buttonPurchase.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
			buttonPurchase.onClick.AsObservable().Subscribe(_ => {
				OnClickBulkPurchaseButton();
			});
		}
		
		/// <summary>
		/// Expects currentBulkData and furnitureCoin to be set first; a null sprite keeps the
		/// previous thumbnail.
		/// </summary>
		public void SetData(Sprite setSprite) {
			nameText.text = string.Empty;
			descriptionText.text = string.Empty;
			totalPriceText.text = string.Empty;
			furnitureCoinText.text = string.Empty;
			
			sampleImage.gameObject.SetActive(false);
			buttonCloseSample.gameObject.SetActive(false);
			sampleImage.sprite = Brasatia.Furniture.GetBulkSampleSprite(currentBulkData.bulkId);
			
			if (setSprite != null) {
				thumbImage.sprite = setSprite;
			}

			nameText.text = currentBulkData.name;
			descriptionText.text = currentBulkData.description;
			furnitureCoinText.text = furnitureCoin.ToString();
			// Must run before the price checks, since it is what sets totalPrice for the current
			// set.
			UpdateShopList();
			
			// Example: totalPrice 1200 with furnitureCoin 500 shows the shortage message and hides
			// the purchase button, while 1200 coins or more shows it. A total of 0 means every
			// item in the set is already owned, so the completion message shows instead.
			if (totalPrice >= 1) {
				totalPriceText.text = totalPrice.ToString("N0");
				furnitureCompleteText.text = string.Empty;
				
				if (furnitureCoin >= totalPrice) {
					noCoinText.text = string.Empty;
					buttonPurchase.gameObject.SetActive(true);
				}
				else {
					noCoinText.text = "家具銭が足りません";
					buttonPurchase.gameObject.SetActive(false);
				}
			}
			else {
				totalPriceText.text = string.Empty;
				noCoinText.text = string.Empty;
				furnitureCompleteText.text = "このシリーズの家具は全て持っています";
				buttonPurchase.gameObject.SetActive(false);
			}
		}
		
		/// <summary>
		/// Resets the scroll position, destroys the entries from the previous call and creates one
		/// entry per furniture id.
		/// </summary>
		private void UpdateShopList() {
			totalPrice = 0;
			int count = 0;
			listItemHolder.localPosition = Vector2.zero;

			foreach (var shopListObj in separatelyPrefabs) {
				if (shopListObj != null) Destroy(shopListObj);
			}
			
			separatelyPrefabs.Clear();

			List<Furniture.FurnitureData> shopListDatas = new List<Furniture.FurnitureData>();
			foreach (var id in currentBulkData.furnitureIdList) {
				shopListDatas.Add(new Furniture.FurnitureData(id));
			}
			
			if (shopListDatas.Count >= 1) {
				foreach (var ShopListData in shopListDatas) {
					GameObject newObj = Instantiate(separatelyPrefab, listItemHolder);
					var furnitureListItemView = newObj.GetComponent<Furniture.FurnitureListItemView>();

					if (furnitureListItemView != null) {
						var setSprite = Brasatia.Furniture.GetSprite(ShopListData.furnitureId);
						furnitureListItemView.Initialize(ShopListData, setSprite, Furniture.FurnitureListItemView.ViewMode.BULK_SINGLE_BUY);

						// C# gives each foreach iteration its own variable, so every entry's
						// callbacks capture that entry's data and sprite.
						furnitureListItemView.OnClickThumbImage = () => {
							ClickListThumbImage(ShopListData, setSprite);
						};
						furnitureListItemView.OnClickBuyButton = () => {
							ClickListBuyButton(ShopListData, setSprite);
						};

						// Only unowned items count: prices 100, 200 and 300 with the second owned
						// give totalPrice 400.
						if (ShopListData.quantity == 0) {
							totalPrice += ShopListData.buyPrice;
						}
						
						count++;

						// Only entries carrying a FurnitureListItemView are tracked, and tracked
						// entries are the ones destroyed on the next rebuild.
						separatelyPrefabs.Add(newObj);
					}
				}
				
				// Written back only when the set has at least one id; an empty set leaves the
				// stored total as it was.
				currentBulkData.totalPrice = totalPrice;
			}
		}
		
		/// <summary>
		/// A later match overwrites an earlier one, so duplicates yield the last; with no match a
		/// new empty instance is returned rather than null.
		/// </summary>
		public ResponseGardenLayoutstartFurniture GetLayoutStartDataById(int furnitureId) {
			var find = new ResponseGardenLayoutstartFurniture();
			
			foreach (var furnitureData in layoutStartData.furniture) {
				if (furnitureData != null && furnitureData.furniture_id == furnitureId) {
					find = furnitureData;
				}
			}

			return find;
		}
		
		/// <summary>
		/// SingleOrDefault returns the default value when nothing matches and throws when more than
		/// one item matches.
		/// </summary>
		public Furniture.FurnitureData GetInventoryDataById(int furnitureId) {
			return furnitureInventoryDataList.SingleOrDefault(x => x.furnitureId == furnitureId);
		}
		
		/// <summary>
		/// The selection fields are written before the callback so its handler sees the clicked
		/// item.
		/// </summary>
		public void ClickListThumbImage(Furniture.FurnitureData ShopListData, Sprite setSprite) {
			CalbeTia.SoundConfigure.Play(CalbeTia.SeId.ID_00001_CONFIRM);
			selectedShopListData = ShopListData;
			selectedShopListSprite = setSprite;
			OnClickListThumbImage();
		}
		
		public void ClickListBuyButton(Furniture.FurnitureData ShopListData, Sprite setSprite) {
			CalbeTia.SoundConfigure.Play(CalbeTia.SeId.ID_00001_CONFIRM);
			selectedShopListData = ShopListData;
			selectedShopListSprite = setSprite;
			OnClickListBuyButton();
		}
		
		
	}
}
