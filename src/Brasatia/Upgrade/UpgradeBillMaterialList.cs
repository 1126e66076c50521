/*
 * Builds the selectable list of bill materials used to upgrade one piece of equipment.
 * SetTargetEquip keeps the user's bills whose ids appear in the target rarity's master list and
 * drops expired ones. It then turns each remaining bill into one int entry per unit of quantity
 * and hands that list to UpdateElement, which rebuilds the icons. The number of picks is capped at
 * the smaller of the remaining levels and 10. Each pick refreshes the counter text and emits the
 * selected data through OnSelect, which only exists once Initialize has run.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.EventSystems;
using Brasatia.Protocol.DataFormat.UserData;
using UnityEngine.UI.Extensions;
using Brasatia.Protocol.DataFormat;
using Brasatia.Common;
using Brasatia.Common.Master;
using CalbeTia;
using CalbeTia.Object;


namespace Brasatia.Upgrade
{
	public class UpgradeBillMaterialList : ElementList<CommonBillIconElement,int>
	{
		public Button maxButton;
		public Text equipNum;
		public Text selectNum;
		public UpgradeModel model;

		private List<UserBill> billList;
		private int SELECT_ELEMENT_MAX = 10;

		public Subject<List<int>> OnSelect {get; private set;}

		public EquipData Target { get; private set; }

		/// <summary>
		/// 選択したビル生成IDのリスト
		/// </summary>
		public List<int> SelectBillList
		{
			get
			{
				// One entry per selected icon, so a bill id picked three times appears three
				// times.
				return selectElementList.Select(each => each.billID).ToList();
			}
		}

		/// <summary>
		/// 選択した{ビルID,選択したビルの数}
		/// </summary>
		public Dictionary<int,int> GetSelectBill
		{
			get
			{
				var SelectBillDic = new Dictionary<int,int>();
				// Folds duplicates into counts: selected ids 7, 7, 9 give {7:2, 9:1}.
				selectElementList.ForEach(each =>{
					if(SelectBillDic.ContainsKey(each.billID))
					{
						SelectBillDic[each.billID]++;
					}
					else
					{
						SelectBillDic.Add(each.billID,1);
					}
				});
				return SelectBillDic;
			}
		}

		public override void Initialize()
		{
			base.Initialize ();

			maxButton.OnClickAsObservable ().Subscribe (_ => ClickMaxButton ()).AddTo (this);

			OnSelect = new Subject<List<int>> ();
		}

		void ClickMaxButton()
		{
			// Fills the free slots in buffer order. With 5 slots and 2 picked, up to 3 unselected
			// icons are tried; iterations with nothing left, or refused by SelectElement, change
			// nothing.
			var num = selectableNum - selectElementList.Count();
			for (int i = 0; i < num; i++) {
				var nonSelectElement = elementBuffer.FirstOrDefault (each => !each.Selected);
				if (nonSelectElement != null) {
					SelectElement(nonSelectElement);
				}
			}
		}
		
		public void SetTargetEquip(EquipData data)
		{
			RefleshSelectElement();
			Target = data;
			// A user bill is kept when its bill_id equals any entry of the comma-separated
			// object_ids for the target's rarity; int.Parse throws on a non-numeric entry.
			billList = GameData.Instance.bill.FindAll(each => MasterDataManager.Data.EquipRarity.Find(master => master.rarity == data.Rarity).object_ids.Split(',').Any(a => each.bill_id == int.Parse(a)));
			Debug.Log(MasterDataManager.Data.EquipRarity.Find(master => master.rarity == data.Rarity).object_ids.Split(',').Length+":"+billList.Count);
			var list = new List<int>();
			var maxStr = "/{0}";
			// Level 3 and MaxLevel 20 give min(17, 10) = 10 slots; at max level the result is 0.
			selectableNum = Mathf.Min(Target.MaxLevel - Target.Level, SELECT_ELEMENT_MAX);
			maxStr = string.Format(maxStr,selectableNum);
			
			foreach (var billData in billList)
			{
				var expiredAt =  MasterDataManager.Data.Bill.Find(master => master.bill_id == billData.bill_id).expire_at;
				Debug.Log("_expire-----"+expiredAt);
				// Materials past their expiry time are skipped entirely; a null or empty expiry means
				// the item never expires.
				if(!string.IsNullOrEmpty(expiredAt) && DateTime.Parse(expiredAt) < SingletonMonoBehaviour<TimeSystemManager>.Instance.Now)
				{
					continue;
				}

				selectType = SelectType.multiple;
				selectableNum = Mathf.Min(Target.MaxLevel - Target.Level, SELECT_ELEMENT_MAX);
				maxStr = string.Format("/{0}",selectableNum);

				// Expands stacks: a bill with quantity 3 adds its id three times, one icon per
				// unit.
				for (var i = 0; i < billData.quantity; i++)
				{
					list.Add(billData.bill_id);
				}
			}
			selectNum.text = string.Format("{0}{1}",selectElementList.Count.ToString(),maxStr);
			// Counts bill records with no expiry date, not units of quantity and not bills with a
			// future expiry.
			var billCount = billList.Where(_ => {
				var expire =  MasterDataManager.Data.Bill.Find(master => master.bill_id == _.bill_id).expire_at;
				return string.IsNullOrEmpty(expire);
			}).ToList().Count;
			equipNum.text = billCount.ToString();
			UpdateElement(list);
		}
		
		public override void UpdateElement(List<int> list, bool refreshSelect = true)
		{
			// Old icons are destroyed and the buffer emptied before the base class builds new ones
			// from the list.
			foreach (var elem in elementBuffer)
			{
				Destroy(elem.gameObject);
			}
			elementBuffer.Clear();
			base.UpdateElement(list, refreshSelect);
			
		}
		
		protected override void SelectElement(CommonBillIconElement element)
		{
			// Only new picks are level-checked; an element already selected goes straight to the
			// base call.
			if (selectElementList.Contains (element) == false) {
				// Level 18, MaxLevel 20 and 3 picked gives 21 > 20, so the pick is refused.
				if (Target.Level + selectElementList.Count() > Target.MaxLevel) {
					return;
				}
			}

			base.SelectElement(element);
			selectNum.text = selectElementList.Count() + "/" +  selectableNum;
			// Emits the full current selection on every change, so subscribers can replace their
			// state rather than apply a delta.
			OnSelect.OnNext(selectElementList.Select(each => each.Data).ToList());
		}

		private bool IsRequirementAwakeLevel()
		{
			return Target.Level == Target.MaxLevel;
		}

		private int GetCurrentResultLevel()
		{
			// Level 8 with 5 picked and MaxLevel 10 gives min(13, 10) = 10.
			return Mathf.Min(Target.Level + selectElementList.Count(), Target.MaxLevel);
		}

	}
}
