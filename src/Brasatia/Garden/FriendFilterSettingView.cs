/*
 * Shows a panel of sort toggles and turns the chosen toggle into an index that decides how a list
 * of OtherUser is reordered. The cancel and close buttons hide the panel and set the toggles back
 * from the saved index. The confirm button hides the panel and saves the index of the one toggle
 * that is on. Sort reads only the saved index, so changing a toggle has no effect until it is
 * confirmed. The index is compared with SortType values, so toggles must be listed in enum order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using CalbeTia.MVC;

using Brasatia.Protocol.DataFormat.Common;

using UniRx;

using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Garden
{
	/// <summary>
	/// おともだち一覧のフィルター
	/// </summary>
	public class FriendFilterSettingView : ViewBase
	{
		/// <summary>
		/// フィルターの種類
		/// </summary>
		public enum SortType
		{
			/// <summary>
			/// ログイン
			/// </summary>
			LAST_LOGIN,
			/// <summary>
			/// レベル順
			/// </summary>
			LEVEL,
			/// <summary>
			/// おともだち登録日
			/// </summary>
			FRIEND_DURATION,
		}
		public Button buttonCancel;

		public Button buttonClose;

		public Button buttonConfirm;

		/// <summary>
		/// Not serialized, so it starts at 0 (LAST_LOGIN) until the first confirm.
		/// </summary>
		[System.NonSerialized]
		public int savedSortIndex;

		public List<Toggle> sortToggles = new List<Toggle>();

		protected override IEnumerator Initialize()
		{
			this.sortToggles.ForEach(delegate (Toggle e)
			{
				e.SetPlaySE(CalbeTia.SeId.ID_00003_SELECT);
			});
			this.buttonCancel.SetPlaySE(CalbeTia.SeId.ID_00002_CANCEL);
			this.buttonCancel.onClick.AsObservable().Subscribe(delegate (Unit _)
			{
				this.CancelSetting();
			});
			this.buttonClose.SetPlaySE(CalbeTia.SeId.ID_00002_CANCEL);
			this.buttonClose.onClick.AsObservable().Subscribe(delegate (Unit _)
			{
				this.CancelSetting();
			});
			this.buttonConfirm.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
			this.buttonConfirm.onClick.AsObservable().Subscribe(delegate (Unit _)
			{
				this.ConfirmSetting();
			});

			yield return null;
		}

		/// <summary>
		/// 並び順設定をキャンセルをして戻す
		/// </summary>
		private void CancelSetting()
		{
			gameObject.SetActive(false);
			ResetSetting();
		}


		/// <summary>
		/// 並び順設定を確定する
		/// </summary>
		private void ConfirmSetting()
		{
			gameObject.SetActive(false);
			SaveSetting();
		}

		public void SaveSetting()
		{
			// Single throws unless exactly one toggle is on; for example, toggles [off, on, off]
			// save 1, which is LEVEL.
			this.savedSortIndex = this.sortToggles.IndexOf(
				this.sortToggles.Single(
					(Toggle a) => a.isOn
				));
		}

		public void ResetSetting()
		{
			// Only the toggle at the saved index ends up on; an index outside the list turns all
			// of them off.
			for (int i = 0; i < this.sortToggles.Count; i++)
			{
				this.sortToggles[i].isOn = (i == this.savedSortIndex);
			}
		}

		/// <summary>
		/// 現在のソート設定に応じて並び変える
		/// </summary>
		/// <param name="list">並び変えの対象リスト</param>
		public void Sort(List<OtherUser> list, bool isAscend)
		{
			System.Func<OtherUser, OtherUser, int> comparisonImplement = null;

			switch (savedSortIndex)
			{
				case (int)SortType.LEVEL:
					if (isAscend)
					{
						// The operands are swapped, so isAscend gives higher levels first: with
						// levels 3 and 7, comparing 3 with 7 returns 4, which places 7 before 3.
						comparisonImplement =
							(OtherUser current, OtherUser next) => next.level - current.level;
					}
					else
					{
						comparisonImplement =
							(OtherUser current, OtherUser next) => current.level - next.level;
					}
					break;
				case (int)SortType.LAST_LOGIN:
					if (isAscend)
					{
						// Each comparison parses both last_login_at strings again; with isAscend
						// the earliest login comes first.
						comparisonImplement =
							(OtherUser current, OtherUser next) => DateTime.Compare(DateTime.Parse(current.last_login_at), DateTime.Parse(next.last_login_at));
					}
					else
					{
						comparisonImplement =
							(OtherUser current, OtherUser next) => DateTime.Compare(DateTime.Parse(next.last_login_at), DateTime.Parse(current.last_login_at));
					}
					break;
				case (int)SortType.FRIEND_DURATION:
					// With no registration date to compare, the incoming order is used, copied
					// before list.Sort reorders the list in place; isAscend reverses it, otherwise
					// it stays unchanged. IndexOf scans the copy on every comparison and finds the
					// first match for a repeated entry.
					List<OtherUser> originalOrder = new List<OtherUser>(list);
					if (isAscend)
					{
						comparisonImplement =
							(OtherUser current, OtherUser next) => originalOrder.IndexOf(next) - originalOrder.IndexOf(current);
					}
					else
					{
						comparisonImplement =
							(OtherUser current, OtherUser next) => originalOrder.IndexOf(current) - originalOrder.IndexOf(next);
					}
					break;
			}

			// 渡されたリストを並び変え
			list.Sort(delegate (OtherUser current, OtherUser next)
			{
				return comparisonImplement(current, next);
			});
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
