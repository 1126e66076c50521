/*
 * Holds the scene references used by FormationHotokeListController: the prefab and holder for the
 * detail PartyMemberView, the display change button, the equip and seat list prefabs, and the
 * placeholder shown while no hotoke is selected.
 */
using Brasatia.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Formation {

	public class FormationHotokeListView : HotokeListViewBase {

		/// <summary>アイコンを押して表示するほとけステータス</summary>
		public PartyMemberView targetHotokeMemberView;
		/// <summary>
		/// Source prefab for targetHotokeMemberView, which the controller instantiates in its
		/// Initialize.
		/// </summary>
		public PartyMemberView partyMemberViewPref;
		/// <summary>ほとけステータスのホルダー</summary>
		[SerializeField]
		public GameObject targetHotokeMemberHolder;


		/// <summary>表示切り替え用</summary>
		public Button displayChangeButton;

		/// <summary>装備リスト</summary>
		public EquipListViewController equipListPrefab;
		/// <summary>席リスト</summary>
		public SeatListViewController seatListPrefab;

		public GameObject emptySpace;
	}
}
