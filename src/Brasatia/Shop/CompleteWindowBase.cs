/*
 * Base for the windows shown after a shop purchase or exchange finishes. Initialize stores the
 * product and exchange ids, hooks both close buttons to the onCloseAction coroutine, hides the
 * over-limit text, and then calls the subclass's DoInitialize. Closing plays a cancel sound and
 * asks the scene's ShopController to reload the matching shop view. It waits for that reload to
 * finish, and only then destroys the window.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.DataFormat.Shop;
using Brasatia.Protocol.Shop.Buy;

using Brasatia.Protocol;

using CalbeTia;
using CalbeTia.Manager;

namespace Brasatia.Shop
{
	public abstract class CompleteWindowBase : MonoBehaviour
	{
		[System.NonSerialized]
		public int product_id;
		[System.NonSerialized]
		public int exchange_id;

		// 画面を閉じるボタン
		public Button closeButton;
		public Button closeBigButton;

		// 上限に達しましたテキスト
		public Text overLimitText;

		// 交換数テキスト
		public Text exchangeNum;

		// ウィンドウタイプ
		public WindowType windowType;


		public abstract void DoInitialize();

		/// <summary>
		/// ウインドウタイプ未定義バージョン
		/// </summary>
		/// <param name="product_id"></param>
		/// <param name="exchange_id"></param>
		public void Initialize(int product_id, int exchange_id)
		{
			this.product_id = product_id;
			this.exchange_id = exchange_id;

			// 交換Windowを閉じるを表示する
			this.closeButton.onClick.AddListener(() => { this.StartCoroutine(this.onCloseAction()); });
			this.closeBigButton.onClick.AddListener(() => { this.StartCoroutine(this.onCloseAction()); });

			// 上限に達しましたテキストの表示設定
			this.overLimitText.gameObject.SetActive(false);
			// DoInitialize runs after the over-limit text is hidden and the ids are stored, so a
			// subclass can read the ids and show that text again.
			this.DoInitialize();
		}

		/// <summary>
		/// 閉じるボタンが押下されたときの処理
		/// </summary>
		/// <returns>The close action.</returns>
		public IEnumerator onCloseAction()
		{
			SoundConfigure.Play(SeId.ID_00002_CANCEL, null);
			ShopController controller = FindObjectOfType<ShopController>();

			SUB_VIEWMODE sub = SUB_VIEWMODE.NONE;

			if (this.windowType == WindowType.SHOP_EXCHANGE)
			{
				// First() throws if no ShopExchange row has this product_id. Category 1 maps to
				// the ticket view, 2 to the limited view, and any other value to the material
				// view.
				int category = MasterDataManager.Data.ShopExchange.Where(a => a.product_id == this.product_id).First().category;

				if (category == 1)
				{  // TicketView
					sub = SUB_VIEWMODE.TICKET;
				}
				else if (category == 2)
				{  // LimitedView
					sub = SUB_VIEWMODE.LIMITED;
				}
				else
				{  // MaterialView
					sub = SUB_VIEWMODE.MATERIAL;
				}
			}

			// Only SHOP_LIST returns to the merchandise view. Every other window type reloads the
			// exchange view, with sub left at NONE unless the type was SHOP_EXCHANGE.
			yield return this.StartCoroutine(controller.ReloadView(this.windowType == WindowType.SHOP_LIST ? VIEWMODE.MERCHANDISE : VIEWMODE.EXCHANGE, sub));

			Destroy(this.gameObject);
		}

	}
}
