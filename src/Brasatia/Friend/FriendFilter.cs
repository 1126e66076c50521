/*
 * Implements the friend search filter dialog, where serialized tables map each FilterType to its
 * toggle and to a set of button sprites. The decision button reports the selected filter, while
 * close and cancel report NOTHING. Every path then hides the dialog and clears all three
 * callbacks, so callers must subscribe again each time they open it. SetDefault restores the
 * toggles so that at most one given type is on when a dialog is dismissed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalbeTia;
using CalbeTia.MVC;
using UnityEngine;
using UnityEngine.UI;
using Serialize;


namespace Brasatia.Friend
{   
	//ToggleTable
	[Serializable]
	public class ToggleTable : TableBase<FilterType, Toggle, TogglePair>
	{
		public ToggleTable() {}
	}
	
	[Serializable]
	public class TogglePair : KeyAndValue<FilterType, Toggle>
	{
        public TogglePair (FilterType key, Toggle value) : base (key, value) {}
    }
    
    //ButtonTable
    [Serializable]
	public class FilterButtonSprite
    {
		public Sprite nomal;
		public Sprite highlighted;
		public Sprite pressed;
		public Sprite disabled;
    }
    
    [Serializable]
    public class FilterButtonTable : TableBase<FilterType, FilterButtonSprite, FilterButtonPair>
 	{
        public FilterButtonTable() { }
	}

	[Serializable]
    public class FilterButtonPair : KeyAndValue<FilterType, FilterButtonSprite>
    {
        public FilterButtonPair (FilterType key, FilterButtonSprite value) : base (key, value) {}
    }
    
	/// <summary>
	/// フレンド画面_検索フィルター
	/// </summary>
	public class FriendFilterView : ViewBase
	{
		#region Variable (Innspector)
		[SerializeField]
		private Button _closeButton;
		[SerializeField]
		private Button _cancelButton;
		[SerializeField]
		private Button _decisionButton;
		[SerializeField]
		private ToggleTable _toggleTable;
		[SerializeField]
		private FilterButtonTable _filterBtnTable;
		#endregion

		#region Event (Event)
		public System.Action<FilterType> onClickCancel = _ => {};
		
		public System.Action<FilterType> onClickClose = _ => {};
		
		public System.Action<FilterType> onClickDecision = _ => {};
		#endregion
		
		public bool visible { set { this.gameObject.SetActive(value); }  }

        /// <summary>
        /// Throws if no sprite set was serialized for the type.
        /// </summary>
        public FilterButtonSprite GetFilterBtnSprite(FilterType type)
        {
			return this._filterBtnTable.GetTable()[type];
        }

        private void OnClickCancel()
		{
            this.onClickCancel(FilterType.NOTHING);
            this.Close();
		}
		
		private void OnClickClose()
		{
			this.onClickClose(FilterType.NOTHING);
			this.Close();
		}
		
		private void OnClickDecision()
		{
			// Stays NOTHING when no toggle is on. If several are on, the last one met in
			// dictionary order wins.
			FilterType target = FilterType.NOTHING;
			
			Dictionary<FilterType, Toggle> table = this._toggleTable.GetTable();
			
			foreach(FilterType type in table.Keys)
			{
				Debug.Log("OnClickDecision type => " + type + ", isOn => " + table[type].isOn);
				
				if(table[type].isOn)
				{
					target = type;
				}
			}

			this.onClickDecision(target);
			this.Close();
		}

        /// <summary>
        /// キャンセルなどで閉じられた場合に戻す処理
        /// </summary>
		public void SetDefault(FilterType active = FilterType.NOTHING)
		{
			// Turns on only the toggle keyed by active. With the default NOTHING and no such key,
			// all toggles end up off.
			Dictionary<FilterType, Toggle> table = this._toggleTable.GetTable();
			
			foreach(FilterType type in table.Keys)
			{
				if(type != active)
				{
					table[type].isOn = false;
				}
				else
				{
					table[type].isOn = true;
				}
			}
		}

		private void Close()
		{
			this.visible = false;

            // Reset to no-ops so handlers from one opening never fire on the next.
            this.onClickCancel = _ => { };
            this.onClickClose = _ => { };
            this.onClickDecision = _ => { };
        }
		

		/// <summary>
		/// 初期化
		/// </summary>
		protected override IEnumerator Initialize()
		{
			this._closeButton.SetPlaySE(SeId.ID_00002_CANCEL);
			this._cancelButton.SetPlaySE(SeId.ID_00002_CANCEL);
			this._decisionButton.SetPlaySE(SeId.ID_00001_CONFIRM);
		
			// Close is wired to OnClickCancel and cancel to OnClickClose.
			this._closeButton.onClick.AddListener(this.OnClickCancel);
			this._cancelButton.onClick.AddListener(this.OnClickClose);
			this._decisionButton.onClick.AddListener(this.OnClickDecision);
			
			yield return null;
		}

		protected override IEnumerator InitializeLocalizingUI()
		{
			yield return null;
		}
		
		protected override void Release()
		{
			
		} 
	}
}
