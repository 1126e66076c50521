/*
 * Controls the hotoke list tab of the formation screen. Selecting an icon fills a detail
 * PartyMemberView created in Initialize, and that view's equip and seat slot buttons open
 * replacement lists. Each list is instantiated next to this controller, given the model and the
 * current data, and reports on closing whether a change was made. On a change, the model's hotoke
 * record is overwritten; in either case the icon list and the detail view are refreshed and the
 * list is destroyed. Show and SelectIcon both use the detail view that Initialize creates.
 */
using CalbeTia;
using Brasatia.Common;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Formation {
	public class FormationHotokeListController : HotokeListViewControllerBase <FormationHotokeListView> {

		public FormationModel model;
		public PartyView partyView;


		private PartyMemberView.DisplayMode memberDisplayMode;

		/// <summary>装備リスト</summary>
		public EquipListViewController equipListViewController;
		/// <summary>席リスト</summary>
		SeatListViewController seatListViewController;

		public override void Initialize( ) {
			base.Initialize( );

			// The detail view is created once from the prefab inside its holder and reused for
			// every selected hotoke.
			hotokeListView.targetHotokeMemberView = Instantiate( hotokeListView.partyMemberViewPref, hotokeListView.targetHotokeMemberHolder.transform );
			hotokeListView.targetHotokeMemberView.Initialize( );
			//画像ボタンを無効化する代表枠シンボル
			hotokeListView.targetHotokeMemberView.leaderSymbolButton.image.enabled = false;

			// 貼り付けスロットの登録
			EquipSlotSetting( hotokeListView.targetHotokeMemberView );
			// Both slot handlers read partyMemberView.hotokeData when clicked, so this one-time
			// wiring follows whichever hotoke is selected later.
			SeatSlotSetting( hotokeListView.targetHotokeMemberView );
		}

		/// <summary>
		/// ほとけ詳細画面の装備スロットと席スロットの表示切り替え
		/// </summary>
		private void SwitchPartyMemberDisplayMode( ) {

			// Toggles between status and socket mode: from status the call shows sockets, and the
			// next call shows status again.
			memberDisplayMode = memberDisplayMode == PartyMemberView.DisplayMode.status ? PartyMemberView.DisplayMode.socket : PartyMemberView.DisplayMode.status;

			if ( memberDisplayMode == PartyMemberView.DisplayMode.status ) {
				memberDisplayMode = PartyMemberView.DisplayMode.status;
				hotokeListView.targetHotokeMemberView.DisplayStatus( );

			} else {
				memberDisplayMode = PartyMemberView.DisplayMode.socket;
				hotokeListView.targetHotokeMemberView.DisplaySocket( );
			}
		}

		public void Show( System.Collections.Generic.List <HotokeData> hotokeListData ) {
			UpdateHotokeIcon( hotokeListData );
			// Until an icon is selected, the empty placeholder is shown instead of the detail
			// view.
			hotokeListView.emptySpace.gameObject.SetActive( true );
			hotokeListView.targetHotokeMemberView.gameObject.SetActive( false );
		}

		protected override void SelectIcon( HotokeData hotokeData ) {
			hotokeListView.emptySpace.gameObject.SetActive( false );
			hotokeListView.targetHotokeMemberView.gameObject.SetActive( true );

			// The detail view receives the selected hotoke with all equipment and seats from the
			// model, and is put into socket mode before the base selection handling runs.
			hotokeListView.targetHotokeMemberView.SetHotokeData( hotokeData, model.GetAllEquipList( ), model.GetAllSeatList( ) );

			// アイコン一覧をソケットモードで貼りなおし
			hotokeListView.targetHotokeMemberView.DisplaySocket( );

			base.SelectIcon( hotokeData );
		}

		/// <summary>
		/// 装備スロットの設定
		/// </summary>
		/// <param name="partyMemberView">Party member view.</param>
		void EquipSlotSetting( PartyMemberView partyMemberView ) {
			partyMemberView.equipSlotHolder.GetComponent <Button>( ).SetPlaySE( SeId.ID_00003_SELECT );
			// The equip subscription is tied to this component's lifetime, while the seat
			// subscription below is tied to its GameObject.
			partyMemberView.equipSlotHolder.GetComponent <Button>( ).OnClickAsObservable( ).Subscribe( _ => {
				ShowEquipReplaceMenu( partyMemberView.hotokeData );
			} ).AddTo( this );
		}
		/// <summary>
		/// 席スロットの設定
		/// </summary>
		/// <param name="partyMemberView">Party member view.</param>
		void SeatSlotSetting( PartyMemberView partyMemberView ) {
			partyMemberView.seatSlotHolderObj.GetComponent <Button>( ).SetPlaySE( SeId.ID_00003_SELECT );
			partyMemberView.seatSlotHolderObj.GetComponent <Button>( ).OnClickAsObservable( ).Subscribe( _ => {
				ShowSeatReplaceMenu( partyMemberView.hotokeData );
			} ).AddTo( this.gameObject );
		}

		/// <summary>
		/// 装備リストを表示
		/// </summary>
		void ShowEquipReplaceMenu( HotokeData hotokeData ) {
			//装備リスト画面生成
			equipListViewController = Instantiate( this.hotokeListView.equipListPrefab, transform.parent.transform );
			// Each click creates a new equip list under this controller's parent. The list gets
			// the model and party view before SetUp, and SetUp receives all equipment, all hotoke
			// and the selected hotoke's ID.
			equipListViewController.model = model;
			equipListViewController.partyView = partyView;
			//表示するデータをセット
			// パーティ編成画面用の処理
			equipListViewController.SetUp( model.GetAllEquipList( ), model.GetAllHotokeList( ), hotokeData.HotokeID );
			//閉じた時に帰ってくる実行内容
			equipListViewController.OnCloseView.Subscribe( result => {
				// The close subscription is bound to the list instance, so it ends when
				// CloseEquipListView destroys that list.
				CloseEquipListView( result );
			} ).AddTo( equipListViewController );
		}

		/// <summary>
		/// 席リストを表示
		/// </summary>
		void ShowSeatReplaceMenu( HotokeData hotokeData ) {

			//席リスト画面生成
			seatListViewController = Instantiate( this.hotokeListView.seatListPrefab, transform.parent.transform );
			// The seat list is given only the model, and its SetUp receives all seats, all hotoke
			// and the selected hotoke's ID.
			seatListViewController.model = model;
			//表示するデータをセット
			seatListViewController.SetUp( model.GetAllSeatList( ), model.GetAllHotokeList( ), hotokeData.HotokeID );
			//閉じた時に帰ってくる実行内容
			seatListViewController.OnCloseView.Subscribe( result => {
				CloseSeatListView( result );
			} ).AddTo( seatListViewController );
		}


		/// <summary>
		/// 席リスト合成画面を閉じる
		/// </summary>
		/// <param name="result">Result.</param>
		private void CloseSeatListView( bool result ) {

			//変更されたほとけのデータを反映させる
			if ( result ) {
				// Only a true result writes the list's targetHotoke back into the model; with a
				// false result, the views below are still refreshed from it.
				this.model.OverWriteHotokeData( this.seatListViewController.targetHotoke );
			}


			//ほとけリストを更新
			UpdateHotokeIcon( model.GetAllHotokeList( ) );
			// The detail view reads targetHotoke from the seat list instance, so this refresh has
			// to come before that list is destroyed.
			this.hotokeListView.targetHotokeMemberView.SetHotokeData( this.seatListViewController.targetHotoke, model.GetAllEquipList( ), model.GetAllSeatList( ) );

			Destroy( this.seatListViewController.gameObject );
		}

		/// <summary>
		/// 装備リスト合成画面を閉じる
		/// </summary>
		/// <param name="result">Result.</param>
		private void CloseEquipListView( bool result ) {

			//変更されたほとけのデータを反映させる
			if ( result ) {
				// As with seats, a true result overwrites the model's hotoke with the list's
				// hotokeData, and the refresh below reads that instance before it is destroyed.
				this.model.OverWriteHotokeData( this.equipListViewController.hotokeData );
			}

			//ほとけリストを更新
			UpdateHotokeIcon( model.GetAllHotokeList( ) );
			this.hotokeListView.targetHotokeMemberView.SetHotokeData( this.equipListViewController.hotokeData, model.GetAllEquipList( ), model.GetAllSeatList( ) );

			Destroy( this.equipListViewController.gameObject );
		}
	}
}
