/*
 * Controls the shop scene: it lists the asset bundles to load, then Initialize sets the BGM and
 * initializes a new ShopModel before ShopView before opening the starting tab. A pending Exchange
 * request in BrasatiaSceneArgument opens the exchange material tab once and is then reset to None.
 * Otherwise the dia tab opens. Each tab button gets a select sound and switches view mode.
 * ReloadView repeats the model and view initialization and switches tab, and InitView starts it as
 * a coroutine.
 */
using CalbeTia;
using CalbeTia.MVC;
using CalbeTia.Sound;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.ItemInventory;
using Brasatia.Protocol.DataFormat.Shop;
using Brasatia.Protocol.Shop;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Shop
{
	/// <summary>
	/// ショップ コントローラ
	/// </summary>
	public class ShopController
		: ControllerBase
	{
		/// <summary> 本体 </summary>
		public ShopView view;
		public ShopModel model;

		#region Abstract Method

		/// <summary>
		/// アセットバンドル配列を取得する
		/// </summary>
		/// <returns> アセットバンドル配列 </returns>
		protected override string[] GetRequiredAssetBundles()
		{
			return new string[]
			{
				AssetbundleID.SHOP,
				AssetbundleID.SHOP_ICON,
				AssetbundleID.EQUIPICON,
				AssetbundleID.SEATICON,AssetbundleID.BGM_COMMON
				,AssetbundleID.COMMON,AssetbundleID.COMMON_PREFAB
			};
		}

		/// <summary>
		/// 初期化する
		/// </summary>
		/// <remarks> 画面遷移など完了時に実行させる場合はアスペクト比を保つ処理の後に実行すること </remarks>
		protected override IEnumerator Initialize()
		{
			//セットの汎用BGM
			SoundManager.ChangeBGM(SoundConfigure.GetCommonBgmId(BgmId.ID_00006_FORMATION));

			// Creating the model here replaces any value assigned in the inspector.
			model = new ShopModel();
			yield return model.Initialize();
			
			// The view is initialized only after the model's coroutine has completed.
			yield return view.DoInitialize();
			if (BrasatiaSceneArgument.processingType == BrasatiaSceneArgument.ProcessingType.Exchange)
            {
				view.ChangeTab(true, VIEWMODE.EXCHANGE, SUB_VIEWMODE.MATERIAL);
				// The reset lets later entries to the scene fall back to the dia tab.
				BrasatiaSceneArgument.processingType = BrasatiaSceneArgument.ProcessingType.None;
			}
            else
            {
				view.ChangeTab(true, VIEWMODE.DIA, SUB_VIEWMODE.NONE);
			}

			//タブボタン

			view.diaTabButton.SetPlaySE(SeId.ID_00003_SELECT);
			view.itemTabButton.SetPlaySE(SeId.ID_00003_SELECT);
			view.exchangeTabButton.SetPlaySE(SeId.ID_00003_SELECT);
			view.saleTabButton.SetPlaySE(SeId.ID_00003_SELECT);

			view.diaTabButton.onClick.AddListener(() => {
				view.ChangeTab(true, VIEWMODE.DIA, SUB_VIEWMODE.NONE);
			});
			view.itemTabButton.onClick.AddListener(() =>
			{
				view.ChangeTab(false, VIEWMODE.ITEM, SUB_VIEWMODE.NONE);
			});
			view.exchangeTabButton.onClick.AddListener(() => {
				view.ChangeTab(true, VIEWMODE.EXCHANGE, SUB_VIEWMODE.MATERIAL);
			});
			view.saleTabButton.onClick.AddListener(() =>
			{
				view.ChangeTab(true, VIEWMODE.SALE, SUB_VIEWMODE.EQUIP);
			});
		}

		/// <summary>
		/// 後片付け
		/// </summary>
		protected override void Release()
		{
		}
		#endregion
		public IEnumerator ReloadView(VIEWMODE mode, SUB_VIEWMODE submode)
		{
			// Reinitializes the existing model rather than creating a new one, then the view, then
			// switches to the given tab.
			yield return model.Initialize();
			yield return view.DoInitialize();
			view.ChangeTab(false, mode, submode);
		}


        public void InitView(VIEWMODE mode, SUB_VIEWMODE submode)
        {
			// Returns before the reload finishes.
			StartCoroutine(ReloadView(mode, submode));

		}
    }
}
