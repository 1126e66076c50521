/*
 * Fills the completion window for a single-item purchase; it runs as DoInitialize from
 * CompleteWindowBase.Initialize. Name and icon come from the first ExchangeTo master for the
 * exchange id. The before count and bought quantity come from the ShopBuyCompleteData stored by
 * the confirm window, and the after count is the item count now held.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Brasatia.Protocol.DataFormat.Shop;

using CalbeTia;
using CalbeTia.Object;

namespace Brasatia.Shop
{
	public class OneCompleteWindow : CompleteWindowBase
	{
		// 購入したアイテムの名前
		public Text buyItemName;
		// 購入したアイテム画像。
		public Image buyItemIcon;
		// 購入前アイテム数
		public Text beforeItemNum;
		// 購入後アイテム数
		public Text afterItemNum;

		/// <summary>
		/// 初期化処理を行う
		/// </summary>
		public override void DoInitialize()
		{
			// 交換IDからMasterを取得
			var toMasters = MasterData.GetExchangeTo(exchange_id);

			// 絞り込んだ条件に当てはまるマスターを使用
			this.buyItemName.text = ShopManager.getItemName((GameEntityID)toMasters[0].object_type, toMasters[0].object_id);

			// アイコン読み込み
			var prefix = Consts.GameEntityTypeToIconNamePrefix(toMasters[0].object_type);
			// The asset name joins the type prefix and object id with an underscore, so prefix P
			// and id 12 give "P_12".
			buyItemIcon.SetSpriteByAsset(AssetbundleID.COMMON, string.Format("{0}_{1}", prefix, toMasters[0].object_id), "Common", false, false);

			List<BeforeItemInfo> before = CalbeTia.Object.SingletonObject<ShopBuyCompleteData>.Instance.beforeItemNum;
			beforeItemNum.text = before[0].quantity.ToString();
			afterItemNum.text = ShopManager.getCurrentItemNum((GameEntityID)toMasters[0].object_type, toMasters[0].object_id).ToString();

			int transfer = CalbeTia.Object.SingletonObject<ShopBuyCompleteData>.Instance.to[0].status;
			// A status of 4 on the first transfer result turns back on the over-limit text that
			// the base hid.
			if (transfer == 4)
			{
				overLimitText.gameObject.SetActive(true);
			}
			exchangeNum.text = CalbeTia.Object.SingletonObject<ShopBuyCompleteData>.Instance.buy_num.ToString();
		}
	}
}
