/*
 * Builds the confirm window for buying a pack. It shows the current currency, the pack name, and
 * one ItemInfo row per ExchangeTo entry whose to_id equals exchange_id, each with the count owned
 * now and after purchase. Changing the purchase count recomputes the remaining currency, enables
 * buying only while that stays non-negative, and scales each row's after count. Pressing buy
 * stores buy_num and the before counts in ShopBuyCompleteData and runs ShopBuyRequest.
 * ShopBuyRequest sends the common or exchange purchase, then opens SetCompleteWindow or shows a
 * failure dialog.
 */
using CalbeTia;
using CalbeTia.Manager;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.ItemInventory;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Shop
{
	/// <summary>
	/// 確認モーダル
	/// </summary>
	public class SetConfirmWindow
		: ConfirmWindowBase
	{
		public Text beforeCurrencyText;
		public Transform setItemTransform;
		public Text setName;
		public GameObject itemInfo;

		/// <summary>
		/// Rows keyed by object_id; Add throws if two entries of the pack share an object_id, even
		/// with different types.
		/// </summary>
		private Dictionary<int, ItemInfo> dic = new Dictionary<int, ItemInfo>();
		/// <summary>
		/// Before counts handed to the complete window through ShopBuyCompleteData.
		/// </summary>
		private List<BeforeItemInfo> items = new List<BeforeItemInfo>();

		public override void SubInitialize()
		{
			//所持数を取得
			currentCurrencyNum = getCurrentCurrencyInfo();
			beforeCurrencyText.text = currentCurrencyNum.ToString();

			//セット名
			setName.text = (currentWindowType == WindowType.SHOP_COMMON ? MasterDataManager.Data.ShopCommon.First(a => a.product_id == product_id).name : MasterDataManager.Data.ShopExchange.First(a => a.product_id == product_id).name);

			//排出設定
			var contains = MasterDataManager.Data.ExchangeTo.Where(a => a.to_id == exchange_id);
			foreach(var e in contains)
			{
				var info = Instantiate(itemInfo, setItemTransform).GetComponent<ItemInfo>();
				
				string itemName = string.Empty;
				int currentItemNum = 0;

				currentItemNum = ShopManager.getCurrentItemNum((GameEntityID)e.object_type, e.object_id);
				itemName = ShopManager.getItemName((GameEntityID)e.object_type, e.object_id);

				info.exchangeItemIcon.GetComponent<CommonIconImageAttacher>().Load(e.object_id, e.object_type, AssetBundleLoadImage.Size.medium);


				info.exchangeItemName.text = itemName;
				info.currentItemNum.text = currentItemNum.ToString();
				// Initial after count is for one unit.
				info.afterItemNum.text = (currentItemNum + e.object_quantity).ToString();

				dic.Add(e.object_id, info);
				BeforeItemInfo newInfo = new BeforeItemInfo(e.object_type, e.object_id, currentItemNum);
				items.Add(newInfo);
			}

			//mastercurrencyNum量を取得
			masterPrice = getMasterPrice();
			//変更数変更
			ChangeNumberPurchase();
			//選択した数量代入
			selectNum = int.Parse(BuyNumDropDown.options[BuyNumDropDown.value].text);
			//ダイアログ内購入ボタン
			buyButton.onClick.AddListener(() => {
				// Both values are captured when the button is clicked.
				CalbeTia.Object.SingletonObject<ShopBuyCompleteData>.Instance.buy_num = selectNum;
				CalbeTia.Object.SingletonObject<ShopBuyCompleteData>.Instance.beforeItemNum = items;
				StartCoroutine(ShopBuyRequest());
			});
		}

		protected override void ChangeNumberPurchase(int purchaseNum = 1)
		{
			// Example: currency 1000, price 300 and count 3 give 100 with the button enabled;
			// count 4 gives -200, disables the button and shows errorText.
			afterCurrencyText.text = (currentCurrencyNum - masterPrice * purchaseNum).ToString();
			buyButton.interactable = currentCurrencyNum - masterPrice * purchaseNum >= 0;
			errorText.gameObject.SetActive(currentCurrencyNum - masterPrice * purchaseNum < 0);

			var masters = MasterDataManager.Data.ExchangeTo.Where(a => a.to_id == exchange_id).ToList();

			foreach (var e in masters)
			{
				var info = dic[e.object_id];
				// The new value is computed from the displayed current count, so that text must
				// still hold the number written in SubInitialize. For example, current 2, quantity
				// 5 and count 3 give 17.
				info.afterItemNum.text = (int.Parse(info.currentItemNum.text) + e.object_quantity * purchaseNum).ToString();
			}
		}

		public IEnumerator ShopBuyRequest()
		{
			var type = currentWindowType;
			if (type == WindowType.SHOP_COMMON)
			{
				yield return StartCoroutine(model.SendShopCommonBuy(product_id, selectNum));
			}
			else
			{
				yield return StartCoroutine(model.SendShopExchangeBuy(product_id, selectNum));
			}

			int statusFlag = CalbeTia.Object.SingletonObject<ShopBuyCompleteData>.Instance.status;
			// Status 1 or 5 opens the complete window and any other status shows the failure
			// dialog. Both paths destroy this window.
			if (statusFlag == 1 || statusFlag == 5)
			{
				var w = Instantiate(CompleteWindow);
				initializeCompleteWindow(w.GetComponent<SetCompleteWindow>());
				HeaderManager.SetFrontUI(w.gameObject);
				Destroy(gameObject);
			}
			else
			{
				CommonDialog.ShowConfirmDialog("購入に失敗しました。", () => { Destroy(gameObject); });
			}
		}
	}
}
