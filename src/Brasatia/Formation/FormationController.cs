/*
 * Runs the party formation scene. After declaring the asset bundles to load, Initialize builds the
 * FormationModel, initializes the view, wires the tab, compatibility and help buttons, and opens
 * the party tab. Tab 0 shows the party view and tab 1 the full hotoke list, and ViewChange closes
 * any open hotoke change list first. Depending on tutorial progress, it either prepares a tutorial
 * overlay that starts once initialization is signalled, sends the return button straight home, or
 * leaves returning to the button's own ReturnButton. Party changes go to the server through the
 * model, and ReturnPartyViwe answers them by restoring the party tab and unblocking input.
 */
using System;
using System.Linq;
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using CalbeTia.Sound;
using Brasatia.Protocol.Party;
using Brasatia.Tutorial;
using UniRx;
using UnityEngine;

namespace Brasatia.Formation {

	public class FormationController : ControllerBase {

		public ResponseParty partyData = new ResponseParty();

		public FormationView formationView;
		public FormationModel model;
		public CompatibilityView compatibillityPrefab;
		public FormationHelpView helpPrefab;

		private IDisposable hotokeChangeDisposable;

		private PartyMemberView selectSlot;
		FormationTutorialController formationTutorialController;

		protected override string [ ] GetRequiredAssetBundles( ) {

			var assetBundles = new System.Collections.Generic.List <string> {
			AssetbundleID.FORMATION,
			AssetbundleID.COMMON,
			AssetbundleID.EQUIPICON,
			AssetbundleID.SEATICON,
			AssetbundleID.HOTOKEICON,
			AssetbundleID.COMMON_PREFAB,
			AssetbundleID.BGM_COMMON,
			AssetbundleID.FORMATION_EQUIPSLOT,
			AssetbundleID.TUTORIAL,
			};

			// One CHARACTER_COMMON bundle is appended for each entry in the shared hotoke data,
			// and duplicates are not removed. With 3 entries, the 9 fixed bundles become 12.
			assetBundles = assetBundles.Concat( CalbeTia.Object.SingletonObject<GameData>.Instance.hotoke.Select( each => AssetbundleID.CHARACTER_COMMON( each.hotoke_id ) ) ).ToList( );

			return assetBundles.ToArray( );
		}

		protected override System.Collections.IEnumerator Initialize( ) {
			//BGM再生
			SoundManager.ChangeBGM( SoundConfigure.GetCommonBgmId( BgmId.ID_00006_FORMATION ) );

			model = new FormationModel( );
			// The model's coroutine is awaited before any view is initialized, so the hotoke list
			// and the tutorial are later given a model that has finished initializing.
			yield return model.Initialize( ); // コルーチンの終了を 待つ

			formationView.formationHotokeListController.Initialize( );
			yield return formationView.DoInitialize( );

			// タブの切り替えを監視
			formationView.viewChangeTab.OnTabSelect.Subscribe( selectIdx =>
					  ViewChange( selectIdx )
			  ).AddTo( this );


			// 相性表示ボタンの処理を登録
			formationView.compatibilityButton.onClick.AddListener( ( ) =>
					  ShowCompatibility( )
			  );

			// ヘルプボタンの処理を登録
			formationView.helpButton.onClick.AddListener( ( ) =>
					  ShowHelp( )
			  );

			// ほとけリストにモデルをインジェクション
			formationView.formationHotokeListController.model = model;

			// ヘッダーの表示
			HeaderManager.controller.headerVisible = true;

			// 初期状態を設定
			ViewChange( 0 );

			// チュートリアル
			// フォーメーション
			// 装備
			// 席配置これらがクリアしていない場合は再起動したい人なのでチュートリアル再生

			if ( !GameData.CheckClearTutorialFlag( Consts.TutorialProgress.FORMATION ) || !GameData.CheckClearTutorialFlag( Consts.TutorialProgress.EQUIP ) || !GameData.CheckClearTutorialFlag( Consts.TutorialProgress.SEAT ) ) {


				//フォーメーションチュートリアルの生成
				formationTutorialController = Instantiate( AssetBundleManager.LoadAsset <GameObject>( CalbeTia.AssetbundleID.TUTORIAL, "FormationTutorialPref" ) ).GetComponent <FormationTutorialController>( );

				// The tutorial overlay is placed in the front UI layer, and its RectTransform
				// offsets are then zeroed so its edges sit on its anchors.
				HeaderManager.SetFrontUI( formationTutorialController.gameObject );

				var r = formationTutorialController.GetComponent <RectTransform>( );
				var offsetMin = formationTutorialController.GetComponent <RectTransform>( ).offsetMin = Vector2.zero;
				var offsetMax = r.offsetMax = Vector2.zero;

				formationTutorialController.model = model;
				yield return formationTutorialController.DoInitialize( );

				// The overlay stays hidden after its initialization. StartTutorial shows it when
				// OnInitialized first emits, and Take(1) limits that to a single run.
				formationTutorialController.gameObject.SetActive( false );

				OnInitialized.Take(1).Subscribe( _=> {
					StartTutorial();
				} ).AddTo(this);
			} else if ( !GameData.CheckClearTutorialFlag( Consts.TutorialProgress.PURIFY ) ) {
					// When the formation, equip and seat tutorials are cleared but the purify
					// tutorial is not, the return button always goes to the home scene.
					formationView.returnButton.onClick.AddListener( ( ) => {
						//ホームへ
						SceneSystemManager.ChangeScene( SceneID.HOME );
					} );
			} else {
				formationView.returnButton.onClick.AddListener( ( ) => {
					// Once all of these tutorials are cleared, returning is handled by the
					// ReturnButton component on the same button.
					formationView.returnButton.GetComponent <ReturnButton>( ).OnClick( );
				} );
			}
			yield return null;
		}
		private void StartTutorial( ) {
			formationTutorialController.gameObject.SetActive( true );
			formationTutorialController.controller = this;
			formationTutorialController.FormationTutorialStart( );
		}


		protected override void Release( ) { }


		/// <summary>
		/// ほとけリストを切り替え
		/// </summary>
		/// <param name="selectSlot">Select slot.</param>
		private void ChangeHotokeList( PartyMemberView selectSlot ) {}

		/// <summary>
		/// パーティメンバーを変更する
		/// </summary>
		/// <param name="selectHotoke">Select hotoke.</param>
		private void ChangePartyMember( HotokeData selectHotoke ) {
			//入力をブロック
			SceneSystemManager.SetInputBlocking( true );
			// The party change runs only after a 0.1 second fade-out emits. Input stays blocked
			// from before the fade until ReturnPartyViwe unblocks it.
			Observable.FromCoroutine( ( ) => SceneSystemManager.TransitionSceneFadeOut( 0.1f ) ).Subscribe( _ => {
				// hotokeChangeDisposable must have been assigned before this point, because it is
				// disposed here without a check and then set to null.
				hotokeChangeDisposable.Dispose( );
				hotokeChangeDisposable = null;
				// The party sent to the server is the one currently selected in the party view.
				// The slot comes from selectSlot and the hotoke ID from the chosen hotoke.
				PartyData currentParty = this.model.GetPartyData( formationView.partyViewController.partyView.GetCurrentSelectPartyNo( ) );
				//サーバのほうにパーティ情報の更新する
				this.model.SendProtocolPartyOrganize( currentParty.data.party_id, selectSlot.slotID, selectHotoke.data.hotoke_id, ReturnPartyViwe );
				StartCoroutine( SceneSystemManager.TransitionSceneFadeIn( 0.1f ) );
			} );
		}

		/// <summary>
		/// パーティ画面に戻す
		/// </summary>
		private void ReturnPartyViwe( ) {
			//画面を戻す
			ViewChange( 0 );
			// Switching to tab 0 already reactivates and refreshes the party view; the member
			// refresh then runs once more before input is released.
			formationView.partyViewController.UpdatePartyMember( );
			//入力を戻す
			SceneSystemManager.SetInputBlocking( false );
			StartCoroutine( SceneSystemManager.TransitionSceneFadeIn( 0.1f ) );
		}


		/// <summary>
		/// ヘルプを表示
		/// </summary>
		private void ShowHelp( ) {
			// The help popup prefab is loaded from the tutorial bundle and initialized, then moved
			// to the front UI and stretched onto its anchors.
			var helpView = Instantiate( AssetBundleManager.LoadAsset <GameObject>( CalbeTia.AssetbundleID.TUTORIAL, "FomationHelpPopup" ) ).GetComponent <TutorialPopup>( );
			helpView.Initialize( );
			//フロントUIにヘルプを表示
			HeaderManager.SetFrontUI( helpView.gameObject );

			var r = helpView.GetComponent <RectTransform>( );
			var offsetMin = helpView.GetComponent <RectTransform>( ).offsetMin = Vector2.zero;
			var offsetMax = r.offsetMax = Vector2.zero;
		}
		private void ClosePopup( ViewBase obj ) {
			Destroy( obj.gameObject );
		}

		/// <summary>
		/// 相性表を表示
		/// </summary>
		private void ShowCompatibility( ) {

			// A new compatibility table is created on each call. Its close button plays the cancel
			// sound and destroys that same instance through ClosePopup.
			var compatibillityView = Instantiate( compatibillityPrefab, transform );

			HeaderManager.SetFrontUI( compatibillityView.gameObject );
			compatibillityView.GetComponent <RectTransform>( ).offsetMax = Vector2.zero;
			compatibillityView.GetComponent <RectTransform>( ).offsetMin = Vector2.zero;

			compatibillityView.closeButton.SetPlaySE( SeId.ID_00002_CANCEL );

			compatibillityView.closeButton.onClick.AddListener( ( ) => ClosePopup( compatibillityView ) );
		}

		/// <summary>
		/// 表示するビューを切り替え
		/// </summary>
		/// <param name="selectIdx">Select idx.</param>
		private void ViewChange( int selectIdx ) {
			//ほとけ一覧表示を非表示
			if ( this.formationView.partyViewController.partyView.changePartyHotokeList != null ) {
				// Any open hotoke change list is closed before switching, whichever tab is chosen.
				formationView.partyViewController.CloseHotokeList( );
			}
			// Index 0 shows the party view and index 1 the list of all hotoke; any other index
			// only closes the change list.
			if ( selectIdx == 0 ) {
				formationView.partyViewController.gameObject.SetActive( true );
				formationView.partyViewController.UpdatePartyMember( );
				formationView.formationHotokeListController.gameObject.SetActive( false );
			} else if ( selectIdx == 1 ) {
				formationView.partyViewController.gameObject.SetActive( false );
				formationView.formationHotokeListController.gameObject.SetActive( true );
				// The full hotoke list is fetched from the model again each time this tab opens.
				formationView.formationHotokeListController.Show( model.GetAllHotokeList( ) );
			}
		}
	}
}
