/*
 * Confirms a purchase or exchange of one reward item. SubInitialize fills the base's balance
 * fields from the base getters and the first matching ExchangeTo master, shows the name, icon and
 * counts, and wires the buy button. A buy click stores the quantity and the pre-purchase item
 * count in the shared ShopBuyCompleteData. ShopBuyRequest then sends the request, and on status 1
 * or 5 opens the completion window, which reads that stored data.
 */
using UnityEngine;
using UnityEngine.UI;
using Brasatia.Protocol.Shop.Buy;

using CalbeTia;
using CalbeTia.Manager;
using System.Collections;
using System.Collections.Generic;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.Shop;
using CalbeTia.Object;
using System.Linq;

namespace Brasatia.Shop
{
	public class OneConfirmWindow : ConfirmWindowBase
	{
		// 交換する際のテキスト表示
		public Text beforeText;
		// スクロールビューのアイテム画像
		public CommonIconImage itemIcon;
		// 購入するアイテムの名前
		public Text itemName;
		// 持っているアイテムの個数
		public Text currentItemNum;

		// すでに購入ボタンを押したか
		private bool IsAlreadyOnClickBuy;

		public override void SubInitialize()
		{
			IsAlreadyOnClickBuy = false;

			// 編集用のパラメータ
			currentCurrencyNum = getCurrentCurrencyInfo();
			beforeText.text = currentCurrencyNum.ToString();

			// 交換Master取得
			ExchangeToMaster exchangeTo = MasterDataManager.Data.ExchangeTo.First(a => a.to_id == exchange_id);
			currentConsumableNum = ShopManager.getCurrentItemNum((GameEntityID)exchangeTo.object_type, exchangeTo.object_id);


			// 画像を読み込みを行う
			ShopManager.LoadItemIcon(itemIcon, (GameEntityID)exchangeTo.object_type, exchangeTo.object_id);
			itemName.text = ShopManager.getItemName((GameEntityID)exchangeTo.object_type, exchangeTo.object_id);
			currentItemNum.text = currentConsumableNum.ToString();
			masterPrice = getMasterPrice();

			// Shows the values for quantity 1, which matches the dropdown's first option.
			ChangeNumberPurchase();

			// ValueChange fires only on a change, so selectNum is synced from the dropdown here.
			selectNum = int.Parse(BuyNumDropDown.options[BuyNumDropDown.value].text);

			// 購入する
			buyButton.onClick.AddListener(() =>
			{
				// Ignores repeated clicks so only one request is sent; the flag is not reset, so
				// each window allows one buy.
				if (IsAlreadyOnClickBuy)
				{
					return;
				}
				IsAlreadyOnClickBuy = true;

				// The count is captured before the request, so the completion window can show the
				// pre-purchase number.
				BeforeItemInfo beforeItemInfo = new BeforeItemInfo(exchangeTo.object_type, exchangeTo.object_id, currentConsumableNum);
				SingletonObject<ShopBuyCompleteData>.Instance.buy_num = selectNum;
				SingletonObject<ShopBuyCompleteData>.Instance.beforeItemNum = new List<BeforeItemInfo>() { beforeItemInfo };
				StartCoroutine(ShopBuyRequest());
			});
		}

		/// <summary>
		/// 購入を送信する
		/// </summary>
		/// <returns>The buy request.</returns>
		public IEnumerator ShopBuyRequest()
		{
			if (currentWindowType == WindowType.SHOP_LIST)
			{  // 一般商品交換
				yield return StartCoroutine(this.model.SendShopCommonBuy(product_id, selectNum));
			}
			else
			{  // 交換商品交換
				yield return StartCoroutine(this.model.SendShopExchangeBuy(product_id, selectNum));
			}

			int status = SingletonObject<ShopBuyCompleteData>.Instance.status;
			// Status 1 or 5 counts as success. Any other status shows a failure dialog and
			// destroys this window once the dialog is confirmed.
			if (status == 1 || status == 5)
			{
				// 交換完了ウインドウの表示
				GameObject window = Instantiate(CompleteWindow);
				// The completion window is created and brought forward before this window is
				// destroyed.
				this.initializeCompleteWindow(window.GetComponent<OneCompleteWindow>());
        HeaderManager.SetFrontUI(window.gameObject);

				Destroy(this.gameObject);
			}
			else
			{
				CommonDialog.ShowConfirmDialog("購入に失敗しました。", () =>
				{
					Destroy(this.gameObject);
				});
			}
		}

	}
}
