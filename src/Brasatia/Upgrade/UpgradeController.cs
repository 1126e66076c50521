/*
 * Runs the upgrade screen. It first picks the asset bundles to load: a fixed set, one character
 * bundle per owned hotoke, and the tutorial bundle while any of three tutorials is unfinished.
 * Initialize builds the model, then an optional tutorial overlay, then the view and its tab
 * events. It opens the equipment tab when the scene argument asks for it and then resets that
 * argument. A confirm on the hotoke list opens the Mandala board by fading out, requesting the
 * board from the server, storing the reply in the model, building the board and fading back in.
 * The board's return button runs the same steps in reverse. Input is blocked at the start of each
 * transition and is unblocked only in the fade-in callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using CalbeTia.CommunicationProtocol;
using CalbeTia;
using CalbeTia.Object;
using CalbeTia.MVC;
using Brasatia.ItemInventory;
using Brasatia.Protocol.Equip;
using Brasatia.Protocol.DataFormat;
using Brasatia.Protocol.Mandala;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Common.Master;
using Brasatia.Tutorial;
using UniRx;
using UniRx.Triggers;
using CalbeTia.Sound;



namespace Brasatia.Upgrade
{
	public class UpgradeController:ControllerBase
	{
		/// <summary>
		/// Tab indices compared against the index from view.viewSelectTab to decide which panel is
		/// shown.
		/// </summary>
		const int TAB_SELECT_HOTOKELIST = 0;
		const int TAB_SELECT_EQUIPLIST = 1;
		
		private bool _initialized = false;
		
		public UpgradeModel model;
		public UpgradeView  view ;
		private UpgradeTutorialController upgradeTutorialController;

		protected override string[] GetRequiredAssetBundles ()
		{
			// 読み込むアセットバンドルのリストを返す
			var assetBundles = new List<string>{AssetbundleID.UPGRADE_ANIMATION,AssetbundleID.HOTOKEICON,AssetbundleID.COMMON,AssetbundleID.COMMON_PREFAB,AssetbundleID.UPGRADE};
			
			// Adds one character bundle per entry in the user's hotoke data.
			assetBundles = assetBundles.Concat (GameData.Instance.hotoke.Select(each => AssetbundleID.CHARACTER_COMMON(each.hotoke_id))).ToList();
			
			// The tutorial bundle supplies both UpgradeTutorialPref and UpgradeTutorialPopup, so
			// it is loaded while any of these three tutorials is unfinished.
			if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.MANDALA) || !GameData.CheckClearTutorialFlag(Consts.TutorialProgress.EQUIP_FORGE) || !GameData.CheckClearTutorialFlag(Consts.TutorialProgress.SEAT)) {
				assetBundles.Add(AssetbundleID.TUTORIAL);
			}
			
			
			return assetBundles.ToArray ();
		}
		
		protected override IEnumerator Initialize()
		{			
			// Subscribed before any yield, so the first OnInitialized emission stops other voices
			// and plays the partner's line.
			OnInitialized.Take(1).Subscribe(_ => {
				SoundManager.Stop(SoundType.VOICE);
				SoundManager.Play(SoundConfigure.GetCommonVoiceId(GameData.Instance.responseHomeFirst.user.partner_id, VoiceId.ID_05901_MANDARA));
			}).AddTo(this);

			// The model is built and initialized first because both the tutorial overlay and the
			// equipment list are handed this same instance.
			model = new UpgradeModel();
			yield return model.Initialize();
			
			//MandalaチュートリアルのPopup作成
			if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.MANDALA)) {
				// The overlay is stretched to fill its parent by zeroing both offsets, then kept
				// inactive until OnInitialized triggers StartTutorial.
				upgradeTutorialController = (Instantiate(AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.TUTORIAL, "UpgradeTutorialPref"))).GetComponent<UpgradeTutorialController>();
				CalbeTia.Manager.HeaderManager.SetFrontUI(upgradeTutorialController.gameObject);
				RectTransform tutorialRect = upgradeTutorialController.GetComponent<RectTransform>();
				upgradeTutorialController.GetComponent<RectTransform>().offsetMin = Vector2.zero;
				tutorialRect.offsetMax = Vector2.zero;
				upgradeTutorialController.model = model;
				yield return upgradeTutorialController.DoInitialize();
				upgradeTutorialController.gameObject.SetActive(false);
				this.OnInitialized.Take(1).Subscribe(_ => StartTutorial()).AddTo(this);
			}

			//音楽変更
			SoundManager.ChangeBGM(SoundConfigure.GetCommonBgmId(BgmId.ID_00006_FORMATION));
		
			_initialized = false;
			view.equipListController.model = model;
			yield return view.DoInitialize();
			
			//タブ切り替えのイベントを設定する
			view.viewSelectTab.OnTabSelect.Subscribe(selectIdx => TabSelectChange(selectIdx)).AddTo(this);
			
			view.hotokeListController.onUpgradeConfrim.Subscribe(hotoke => DisplayMandalaBoard(hotoke));
			
			// Index 1 is the equipment tab. The panel is switched and the tab highlight is moved
			// to match, while the hotoke path only switches the panel.
			if(BrasatiaSceneArgument.processingType == BrasatiaSceneArgument.ProcessingType.Equip)
			{
				TabSelectChange(1);
				view.viewSelectTab.TabSelect(1);
			}else{
				TabSelectChange(TAB_SELECT_HOTOKELIST);
			}
			// Reset so a later entry without an explicit request opens on the hotoke tab.
			BrasatiaSceneArgument.processingType = BrasatiaSceneArgument.ProcessingType.None;
		}

		/// <summary>
		/// チュートリアルを始める
		/// </summary>
		private void StartTutorial() {
			this.upgradeTutorialController.gameObject.SetActive(true);
			this.upgradeTutorialController.controller = this;
			this.upgradeTutorialController.UpgradeTutorialStart();
		}
		
		///<summary>
		///タブ切り替え時の処理
		///</summary>
		/// <param name="selectIdx">Select index.</param>
		private void TabSelectChange(int selectIdx)
		{
			// Exactly one of the two list panels is active after this.
			view.hotokeListController.gameObject.SetActive(selectIdx == TAB_SELECT_HOTOKELIST);
			view.equipListController.gameObject.SetActive(selectIdx == TAB_SELECT_EQUIPLIST);
			//錬成画面が開いていたら閉じる
			if(view.equipListController.compositionView != null)
			{
				view.equipListController.listView.SetActive(true);
				Destroy(view.equipListController.compositionView.gameObject);
			}
			if (selectIdx == TAB_SELECT_HOTOKELIST) {
				view.hotokeListController.SetUp (model.GetAllHotokeList ());
			} else {
				// The popup is created each time the equipment tab opens until the EQUIP_FORGE
				// flag is cleared; the flag is handed to the popup.
				if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.EQUIP_FORGE)) {
					TutorialPopup tutorialPopup = Instantiate(AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.TUTORIAL, "UpgradeTutorialPopup")).GetComponent<TutorialPopup>();
					tutorialPopup.flag = Consts.TutorialProgress.EQUIP_FORGE;
					tutorialPopup.Initialize();
					CalbeTia.Manager.HeaderManager.SetFrontUI(tutorialPopup.gameObject);
					RectTransform rectTransform = tutorialPopup.GetComponent<RectTransform>();
					Vector2 zero = Vector2.zero;
					tutorialPopup.GetComponent<RectTransform>().offsetMin = zero;
					rectTransform.offsetMax = zero;
				}
				// Only equipment of rarity 5 or lower is listed.
				view.equipListController.SetUp (model.GetAllEquipList().Where(each => each.Rarity <= 5).ToList());
			}
		}
		
		protected override void Release ()
		{
		}
		
		///<summary>
		///曼荼羅画面を表示する
		///</summary>
		/// <param name="hotoke">Hotoke.</param>
		private void DisplayMandalaBoard(HotokeData hotoke)
		{
			// Input stays blocked until the board's fade-in completes in ReceiveMandalaRequest.
			CalbeTia.Manager.SceneSystemManager.SetInputBlocking(true);
			
			//曼荼羅画面を今のUIと重なるようインスタンス化
			Observable.FromCoroutine(() => CalbeTia.Manager.SceneSystemManager.TransitionSceneFadeOut(0.1f)).Subscribe(_ =>  {
				SendMandalaRequest(hotoke);
			});
		}

		/// <summary>
		/// Request Mandala board
		/// </summary>
		/// <param name="hotoke">Hotoke.</param>
		private void SendMandalaRequest(HotokeData hotoke)
		{ 
			// The reply's board status and materials go into the shared model before the board is
			// built, so the board created next reads them from there.
			Protocol_Mandala.Send(new RequestMandala{hotoke_id = hotoke.data.hotoke_id}, delegate(ResponseCommon<ResponseMandala> res){
				model.SaveResponseMandalaStatus(res.data.result.mandala);
				model.SaveResponseMaterials(res.data.result.materials);
				ReceiveMandalaRequest(hotoke.data.hotoke_id);
			});
		}

		/// <summary>
		/// Received Mandala board
		/// </summary>
		/// <param name="hotokeID">Hotoke identifier.</param>
		private void ReceiveMandalaRequest(int hotokeID)
		{
			// The board is created under its holder, and its return button is wired to
			// DestoryMandalaBoard.
			view.mandalaBoardController = Instantiate(view.mandalaBoardControllerPref,view.mandalaBoardHolder.transform);
			view.mandalaBoardController.model = model;
			view.mandalaBoardController.targetHotoke = model.GetHotokeData(hotokeID);
			view.mandalaBoardController.mandalaBoardView.returnButton.onClick.AddListener(DestoryMandalaBoard);
			// The fade-in starts only after the board's DoInitialize finishes, and input is
			// released at its end.
			Observable.FromCoroutine (() => view.mandalaBoardController.DoInitialize ()).Subscribe (_ => {
				Observable.FromCoroutine(() => CalbeTia.Manager.SceneSystemManager.TransitionSceneFadeIn(0.1f)).Subscribe(b => {
					CalbeTia.Manager.SceneSystemManager.SetInputBlocking(false);
				});
			});
		}

		private void DestoryMandalaBoard()
		{
			CalbeTia.Manager.SceneSystemManager.SetInputBlocking(true);
			Observable.FromCoroutine(() => CalbeTia.Manager.SceneSystemManager.TransitionSceneFadeOut(0.1f)).Subscribe(_ => {
				// Shows the header again before the list is rebuilt.
				CalbeTia.Manager.HeaderManager.controller.headerVisible = true;
				// The selection is read before TabSelectChange rebuilds the list, then reapplied
				// through ReflashIcon.
				var lastSelectHotoke = view.hotokeListController.currentSelectHotoke;
				TabSelectChange(TAB_SELECT_HOTOKELIST);
				view.hotokeListController.ReflashIcon(lastSelectHotoke);
				Destroy(view.mandalaBoardController.gameObject);
				Observable.FromCoroutine(() => CalbeTia.Manager.SceneSystemManager.TransitionSceneFadeIn(0.1f)).Subscribe(c => {
					CalbeTia.Manager.SceneSystemManager.SetInputBlocking(false);
				});
			});

		}
	}
}
