/*
 * Friend list header that creates its filter panel from a prefab as a child, waits for it to
 * initialize, then wires the sort controls. The direction button flips isAscOrDesc, updates
 * sortButton and raises OnChangeSort; the filter button only shows the panel. Confirming in the
 * panel also raises OnChangeSort, so the caller re-sorts after either change.
 */
using System.Collections;

using CalbeTia.MVC;

using UniRx;

using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Garden
{
	/// <summary>
	/// おともだち一覧画面
	/// </summary>
	public class FriendListView : ViewBase
	{
		#region fields

		public Button closeButton;

		public Button descButton;
		public Button filterButton;

		public Button changeSortOrderButton;

		/// <summary>
		/// Not serialized, so it starts false.
		/// </summary>
		[System.NonSerialized]
		public bool isAscOrDesc;

		public switchAWithBButton sortButton;

		public FriendFilterSettingView friendFilterSettingViewPrefab;

		[System.NonSerialized]
		public FriendFilterSettingView friendFilterSettingView;

		/// <summary>
		/// Called with no null check, so it must be assigned before either button is clicked.
		/// </summary>
		public System.Action OnChangeSort;

		#endregion

		protected override IEnumerator Initialize()
		{
			this.friendFilterSettingView = GameObject.Instantiate(this.friendFilterSettingViewPrefab, this.transform);
			yield return this.friendFilterSettingView.DoInitialize();

			ButtonExtension.SetPlaySE(this.changeSortOrderButton, CalbeTia.SeId.ID_00003_SELECT);
			this.changeSortOrderButton.onClick.AsObservable().Subscribe(delegate (Unit _)
			{
				this.isAscOrDesc = !this.isAscOrDesc;
				sortButton.Set(isAscOrDesc);
				this.OnChangeSort();
			});

			ButtonExtension.SetPlaySE(this.filterButton, CalbeTia.SeId.ID_00003_SELECT);
			this.filterButton.onClick.AsObservable().Subscribe(delegate (Unit _)
			{
				this.friendFilterSettingView.gameObject.SetActive(true);
			});

			// This listener is added after the one the panel subscribed during DoInitialize above,
			// which saves the chosen index.
			this.friendFilterSettingView.buttonConfirm.OnClickAsObservable().Subscribe(delegate (Unit _)
			{
				this.OnChangeSort();
			});

			this.sortButton.Set(this.isAscOrDesc);

			yield return null;
		}

		/// <summary>
		/// UIのローカライズを行う
		/// </summary>
		/// <returns></returns>
		protected override IEnumerator InitializeLocalizingUI()
		{
			yield return null;
		}

		protected override void Release() { }
	}
}
