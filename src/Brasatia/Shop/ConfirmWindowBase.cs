/*
 * Base for windows that confirm a shop purchase or an exchange, sharing quantity selection and the
 * before and after balance display. Initialize stores the ids, sets button sounds, creates a new
 * ShopModel, fills the quantity dropdown and wires the dropdown and close handlers. It calls the
 * subclass's SubInitialize last. currentWindowType picks the data source throughout: SHOP_LIST
 * uses ShopCommon rows and the summed user currency, and anything else uses ShopExchange rows and
 * bill 3 points. ChangeNumberPurchase reads currentCurrencyNum, currentConsumableNum and
 * masterPrice, so these fields must be set before it runs.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.DataFormat.Shop;
using Brasatia.Protocol.Shop.Buy;
using Brasatia.Protocol.Shop.Get;

using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Object;
using Brasatia.Common;
using Brasatia.Common.Master;

namespace Brasatia.Shop
{
	public abstract class ConfirmWindowBase : MonoBehaviour
	{
		/// <summary>
		/// Composite format with thousands separators and no decimals, so 1234567 becomes
		/// "1,234,567".
		/// </summary>
		public const string CURRENCY_FORMAT = "{0:#,0}";

		[System.NonSerialized]
		public int product_id;
		[System.NonSerialized]
		public int exchange_id;

		public ShopModel model;
		// 個数指定ドロップダウン
		public Dropdown BuyNumDropDown;
		// ドロップダウン表示用ボタン
		public Button showDropDownButton;
		// 交換完了ウインドウ
		public GameObject CompleteWindow;
		// エラーメッセージ表示用ウインドウ。
		public Text errorText;
		// キャンセルボタン
		public Button cancelButton;
		// 画面を閉じるボタン
		public Button closeButton;
		// 交換するボタン
		public Button buyButton;
		// 交換後の通貨数テキスト
		public Text afterCurrencyText;
		// 交換後の交換アイテム数テキスト
		public Text afterItemNum;

		// 交換サブ画面
		[System.NonSerialized]
		public SUB_VIEWMODE submode;


		// ドロップダウンの最大値
		public const int MAX_LIMIT = 5;
		// 請求書兌換ID
		public const int ID_BILL_EXCHANGE_POINT = 3;


		/// <summary>
		/// 交換する数
		/// </summary>
		/// <value>The select number.</value>
		protected int selectNum;
		/// <summary>
		/// 所持通貨数
		/// </summary>
		/// <value>The current currency number.</value>
		protected int currentCurrencyNum;
		/// <summary>
		/// 所持商品数
		/// </summary>
		/// <value>The current consumable number.</value>
		protected int currentConsumableNum;
		/// <summary>
		/// 必要な交換アイテム数
		/// </summary>
		/// <value>The master price.</value>
		protected int masterPrice;
		/// <summary>
		/// InitializeDropDown reads this during Initialize, so it has to be set before Initialize
		/// is called.
		/// </summary>
		public WindowType currentWindowType;


		/// <summary>
		/// サブクラスで実装する処理
		/// </summary>
		public abstract void SubInitialize();

		/// <summary>
		/// 初期化処理。
		/// </summary>
		public void Initialize(int product_id, int exchange_id)
		{
			this.product_id = product_id;
			this.exchange_id = exchange_id;

			this.showDropDownButton.SetPlaySE(SeId.ID_00003_SELECT);
			this.buyButton.SetPlaySE(SeId.ID_00001_CONFIRM);
			this.cancelButton.SetPlaySE(SeId.ID_00002_CANCEL);
			this.closeButton.SetPlaySE(SeId.ID_00002_CANCEL);

			errorText.gameObject.SetActive(false);
			model = new ShopModel();


			// ドロップダウンの初期化
			this.InitializeDropDown();

			// 交換個数が変更されたら値段表示の変更を行う
			showDropDownButton.onClick.AddListener(() => { BuyNumDropDown.Show(); });

			// The index the listener receives is ignored, and the dropdown's current value is read
			// instead; both are the same index.
			BuyNumDropDown.onValueChanged.AddListener((int a) => { ValueChange(BuyNumDropDown.value); });

			// ウインドウを閉じる
			cancelButton.onClick.AddListener(() =>
			{
				// Unity defers Destroy to the end of the frame, so CloseWindowAction still runs on
				// this object afterwards.
				Destroy(this.gameObject);
				CloseWindowAction();
			});

			closeButton.onClick.AddListener(() =>
			{
				Destroy(this.gameObject);
				CloseWindowAction();
			});

			// Runs last so the subclass sees the filled dropdown and the new model.
			SubInitialize();
		}

		/// <summary>
		/// ドロップダウンメニュー初期化処理
		/// </summary>
		public void InitializeDropDown()
		{
			int max_limit = MAX_LIMIT;
			// total_count is the per-product purchase cap, and a value of zero or less means no
			// cap, which leaves the limit at five. First() throws if the master has no row for
			// product_id.
			int total = currentWindowType == WindowType.SHOP_LIST ? MasterDataManager.Data.ShopCommon.First(a => a.product_id == product_id).total_count : MasterDataManager.Data.ShopExchange.First(a => a.product_id == product_id).total_count;
			if (total > 0)
			{
				int summary = 0;
				if (currentWindowType == WindowType.SHOP_LIST)
				{
					ResponseShopGetSummary_shop bought = CalbeTia.Object.SingletonObject<ShopSummaryData>.Instance.shopGetData.summary_shop.FirstOrDefault(a => a.product_id == product_id);
					// A product with no summary row counts as never bought.
					summary = bought == null ? 0 : bought.total_count;
				}
				else
				{
					ResponseShopGetSummary_exchange bought = CalbeTia.Object.SingletonObject<ShopSummaryData>.Instance.shopGetData.summary_exchange.FirstOrDefault(a => a.product_id == product_id);
					summary = bought == null ? 0 : bought.total_count;
				}

				if (total - summary < 0)
				{
					// Thrown when past purchases already exceed the cap.
					throw new UnityException("It is a product that I can not purchase already. product_id:" + product_id);
				}
				max_limit = (total - summary);
			}
			// Examples: cap 3 with 1 bought gives options "1" and "2"; cap 10 with none bought
			// gives 10, clamped to 5.
			max_limit = max_limit > MAX_LIMIT ? MAX_LIMIT : max_limit;

			BuyNumDropDown.ClearOptions();
			List<Dropdown.OptionData> list = new List<Dropdown.OptionData>();
			for (int i = 0; i < max_limit; i++)
			{
				list.Add(new Dropdown.OptionData((i + 1).ToString()));
			}

			BuyNumDropDown.AddOptions(list);
			// The onValueChanged listener is added only after this method returns in Initialize,
			// so this reset does not call ValueChange there.
			BuyNumDropDown.value = 0;

		}

		/// <summary>
		/// ドロップダウンの値が変化した時の処理
		/// </summary>
		/// <param name="value">Value.</param>
		void ValueChange(int value)
		{
			// Options are labelled from 1 upward, so parsing the text turns index 2 into quantity
			// 3.
			selectNum = int.Parse(BuyNumDropDown.options[value].text);

			ChangeNumberPurchase(selectNum);
		}

		/// <summary>
		/// 購入個数変更したときの交換後通貨変更処理
		/// </summary>
		protected virtual void ChangeNumberPurchase(int purchaseNum = 1)
		{
			// Example: 1000 held at price 300. Quantity 3 shows 100, enables buy and hides the
			// error. Quantity 4 shows -200, disables buy and shows the error text.
			afterCurrencyText.text = (currentCurrencyNum - masterPrice * purchaseNum).ToString();

			buyButton.interactable = (currentCurrencyNum - (masterPrice * purchaseNum) >= 0);
			errorText.gameObject.SetActive((currentCurrencyNum - (masterPrice * purchaseNum) < 0));

			// First() throws when no ExchangeTo row matches exchange_id. The after count is
			// current + object_quantity × quantity, so 5 + 10 × 2 = 25.
			ExchangeToMaster toMaster = MasterDataManager.Data.ExchangeTo.First(a => a.to_id == exchange_id);

			var afterConsumableNum = currentConsumableNum + toMaster.object_quantity * purchaseNum;
			afterItemNum.text = afterConsumableNum.ToString();
		}

		/// <summary>
		/// 持っている通貨数を取得する
		/// </summary>
		/// <returns>The current currency info.</returns>
		protected int getCurrentCurrencyInfo()
		{
			// SHOP_LIST sums quantity over all currency entries. Other window types use only bill
			// 3's quantity, or 0 when the user has no such bill.
			int currentCurrencyNum = 0;
			if (currentWindowType == WindowType.SHOP_LIST)
			{
				List<UserCurrency> userCurrency = CalbeTia.Object.SingletonObject<GameData>.Instance.currency;
        currentCurrencyNum = userCurrency.Sum(a => a.quantity);
			}
			else
			{
				var pointBill = CalbeTia.Object.SingletonObject<GameData>.Instance.bill.FirstOrDefault(a => a.bill_id == ID_BILL_EXCHANGE_POINT);
				currentCurrencyNum = pointBill == null ? 0 : pointBill.quantity;
			}

			return currentCurrencyNum;
		}

		/// <summary>
		/// 交換に必要な通貨数を取得する
		/// </summary>
		/// <returns>The master price.</returns>
		protected int getMasterPrice()
		{
			// The price is the sum of object_quantity over the ExchangeFrom rows for this
			// exchange_id. SHOP_LIST counts only currency-type rows, and other types count only
			// bill-type rows for bill 3.
			int masterPrice = 0;
			if (currentWindowType == WindowType.SHOP_LIST)
			{
				var fromMasters = MasterDataManager.Data.ExchangeFrom.Where(a => a.from_id == exchange_id && a.object_type == (int)GameEntityID.CURRENCY);
				masterPrice = fromMasters.Sum(a => a.object_quantity);
			}
			else
			{
				var fromMasters = MasterDataManager.Data.ExchangeFrom.Where(a => a.from_id == exchange_id && a.object_type == (int)GameEntityID.BILL);
				masterPrice = fromMasters.Where(a => a.object_id == ID_BILL_EXCHANGE_POINT).Sum(a => a.object_quantity);
			}

			return masterPrice;
		}

		/// <summary>
		/// 交換完了ウインドウ初期化処理
		/// </summary>
		/// <param name="obj">Object.</param>
		protected void initializeCompleteWindow(CompleteWindowBase obj)
		{
			// Passes both ids on so the completion window can look up its own master rows.
			obj.Initialize(this.product_id, this.exchange_id);
		}

		/// <summary>
		/// 交換ウィンドウを閉じる時処理
		/// </summary>
		private void CloseWindowAction()
		{
			// Reactivates the list the window was opened from. For exchanges, submode must be set
			// by the opener because it is not serialized, and any value other than TICKET or
			// LIMITED goes to the material view.
			if (currentWindowType == WindowType.SHOP_LIST)
			{
				ShopItemView view = FindObjectOfType<ShopItemView>();
				view.onActiveView();
			}
			else
			{
				if (submode == SUB_VIEWMODE.TICKET)
				{
					ShopExchangeTicketView view = FindObjectOfType<ShopExchangeTicketView>();
					view.onActiveView();
				}
				else if (submode == SUB_VIEWMODE.LIMITED)
				{
					ShopExchangeLimitedView view = FindObjectOfType<ShopExchangeLimitedView>();
					view.onActiveView();
				}
				else
				{
					ShopExchangeMaterialView view = FindObjectOfType<ShopExchangeMaterialView>();
					view.onActiveView();
				}
			}
		}
	}
}
