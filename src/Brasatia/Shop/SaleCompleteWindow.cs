/*
 * Shows the result of selling items: the currency and exchange points from before the sale, taken
 * from ShopSellData, next to the current bill 1 and bill 3 balances in GameData. InitializeData
 * fills the texts and wires both close buttons to destroy the window and refresh the sale view for
 * the given target. It also scans the sale results for the over-limit status.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.DataFormat.Shop;
using CalbeTia.Object;

namespace Brasatia.Shop
{
	public class SaleCompleteWindow : MonoBehaviour
	{
		// 兌換種類：通貨
		public const int ID_BILL_CURRENCY = 1;
		// 兌換種類：請求書兌換POINT
		public const int ID_BILL_EXCHANGE_POINT = 3;
		// 変更前通貨数
		public Text beforeCurrency;
		// 変更後通貨数
		public Text currentCurrency;
		// 変更前兌換Point
		public Text beforePoint;
		// 変更後兌換Point
		public Text afterPoint;
		// 閉じるボタン
		public Button closeButton;
		// X閉じるボタン
		public Button closeXButton;

		private bool overLimit;

		/// <summary>
		/// データを初期化する
		/// </summary>
		public void InitializeData(DedicationTarget target)
		{
			// 通貨データを取得
			currentCurrency.text = CalbeTia.Object.SingletonObject<GameData>.Instance.bill.First(a => a.bill_id == ID_BILL_CURRENCY).quantity.ToString();
			// First() throws if the user holds no bill with this id; the same applies to bill 1 on
			// the line above.
			afterPoint.text = CalbeTia.Object.SingletonObject<GameData>.Instance.bill.First(a => a.bill_id == ID_BILL_EXCHANGE_POINT).quantity.ToString();
			beforeCurrency.text = CalbeTia.Object.SingletonObject<ShopSellData>.Instance.beforeSaleCurrency.ToString();
			beforePoint.text = CalbeTia.Object.SingletonObject<ShopSellData>.Instance.beforeSalePoint.ToString();

			// 売却完了ウインドウを閉じる
			closeButton.onClick.AddListener(() =>
			{
				Destroy(this.gameObject);
				this.ReloadViewInitialize(target);
			});

			closeXButton.onClick.AddListener(() =>
			{
				Destroy(this.gameObject);
				this.ReloadViewInitialize(target);
			});

			foreach (ShopExchangeSellTo sellTo in SingletonObject<ShopSellData>.Instance.to)
			{
				if (sellTo.status == 4)
				{
					// Set by the first result with status 4; later results are not checked.
					this.overLimit = true;
					break;
				}
			}
		}

		/// <summary>
		/// 再度初期化処理を行う
		/// </summary>
		/// <param name="target"></param>
		public void ReloadViewInitialize(DedicationTarget target)
		{
			// Equip goes to the equip tab and every other target to the seat tab. The chosen
			// view's _isInitialized is cleared before ChangeTab is called on the sale view.
			SUB_VIEWMODE viewmode;
			if (target == DedicationTarget.Equip)
			{
				viewmode = SUB_VIEWMODE.EQUIP;
				ShopSaleEquipView view = FindObjectOfType<ShopSaleEquipView>();
				view._isInitialized = false;
			}
			else
			{
				viewmode = SUB_VIEWMODE.SEAT;
				ShopSaleSeatView seatview = FindObjectOfType<ShopSaleSeatView>();
				seatview._isInitialized = false;
			}
			ShopSaleView saleview = FindObjectOfType<ShopSaleView>();
			saleview.ChangeTab(viewmode);
		}

	}
}
