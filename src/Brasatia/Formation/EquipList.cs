/*
 * Shows equipment icons, reusing existing icon objects across refreshes instead of rebuilding
 * them. UpdateElement destroys icons whose data left the sorted list. It passes only new data to
 * the base update, then reorders all icons by sibling index to match the sort. LongClickElement
 * opens one detail popup over the whole buffered list. When that popup closes, the protection and
 * awakened-image flags are copied back from GameData and the list is redrawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brasatia.Common;
using UniRx;
using UnityEngine;
using CalbeTia.Manager;
using Brasatia.Common.Master;

namespace Brasatia.Formation
{
	public class EquipList : ElementList<CommonEquipIconElement, EquipData>
	{
		public EquipDetailPopUp equipDetailPopUpPref;

		public EquipDetailPopUp equipDetailPopUp;

		/// <summary>
		/// Gives every created icon a long-press trigger, adding it only when the instance lacks
		/// one so no duplicate component is attached.
		/// </summary>
		protected override CommonEquipIconElement CreateElementInstance()
		{
			CommonEquipIconElement commonEquipIconElement = base.CreateElementInstance();
			if (commonEquipIconElement.gameObject.GetComponent<ObservableButtonLongDownTrigger>() == null)
			{
				commonEquipIconElement.gameObject.AddComponent<ObservableButtonLongDownTrigger>();
			}

			return commonEquipIconElement;
		}

		/// <summary>
		/// OrderBy is stable, so the base order is kept within each group; unequipped items (false)
		/// come before equipped ones (true).
		/// </summary>
		protected override List<EquipData> GetSortList(List<EquipData> list)
		{
			return base.GetSortList(list).OrderBy((EquipData each) => each.IsEquipped).ToList();
		}

		/// <summary>
		/// Existing icons are kept, so only the data that changed costs object creation or
		/// destruction.
		/// </summary>
		public override void UpdateElement(List<EquipData> list, bool refreshSelect = true)
		{
			DataList = list;
			List<EquipData> sort = GetSortList(list);
			// Collects the serial IDs of buffered icons whose data is no longer in the sorted
			// list.
			List<int> goneIds = (from each in (from each in elementBuffer
				select each.Data).Except(sort)
			select each.SerialID).ToList();
			foreach (int id in goneIds)
			{
				CommonEquipIconElement commonEquipIconElement = elementBuffer.FirstOrDefault((CommonEquipIconElement each) => each.Data.SerialID == id);
				elementBuffer.RemoveAll((CommonEquipIconElement each) => each.Data.SerialID == id);
				UnityEngine.Object.Destroy(commonEquipIconElement.gameObject);
			}

			// Only data with no icon yet goes to the base update.
			var listResult = sort.Except(elementBuffer.Select(each => each.Data)).ToList();
			base.UpdateElement(listResult, refreshSelect);
			// Example: sort is [A, B, C] and the buffer holds C, A, B; the loop moves A to sibling
			// 0, B to 1 and C to 2, so the display follows the sort.
			for (int i = 0; i < sort.Count; i++)
			{
				if (elementBuffer.Any((CommonEquipIconElement each) => each.Data.SerialID == sort[i].SerialID))
				{
					CommonEquipIconElement element = elementBuffer.Find((CommonEquipIconElement each) => each.Data.SerialID == sort[i].SerialID);
					element.transform.SetSiblingIndex(i);
				}
			}
		}
		protected override void SettingElement(CommonEquipIconElement element, EquipData data)
		{
			base.SettingElement(element, data);
			// Turns the event effect on or off per icon, depending on whether this equip_id is a
			// special-effect target in the current event.
			int currentEventId = EventMaster.GetCurrentEventId;
			if (EventLimitedEffect.GetSpecialEffectTarget(currentEventId, data.data.equip_id, EventLimitedEffectMaster.SourceType.EQUIP))
			{
				element.ShowSpecialEffect(true);
			}
			else
			{
				element.equipIconImage.ShowSpecialEffect(false);
			}
		}

		private void LongClickElement(CommonEquipIconElement element)
		{
			// Unity's null comparison also treats a destroyed popup as null, so a new popup opens
			// only when none is alive.
			if (!(null == equipDetailPopUp))
				return;
			equipDetailPopUp = UnityEngine.Object.Instantiate(equipDetailPopUpPref);
			HeaderManager.SetFrontUI(equipDetailPopUp.gameObject);
			RectTransform rectTransform = equipDetailPopUp.GetComponent<RectTransform>();
			// Zero offsets stretch the popup to fill its anchors.
			equipDetailPopUp.GetComponent<RectTransform>().offsetMin = Vector2.zero;
			rectTransform.offsetMax = Vector2.zero;
			List<EquipData> equipList = elementBuffer.Select((CommonEquipIconElement each) => each.Data).ToList();
			equipDetailPopUp.list = equipList;
			equipDetailPopUp.onResultDestory = true;
			// IndexOf returns -1 if the pressed element's data is not in the buffered list.
			equipDetailPopUp.selectIndex = equipList.IndexOf(element.Data);
			equipDetailPopUp.Initialize();
			equipDetailPopUp.OnResult.Where((string result) => result == CommonPopup.Result.CLOSE).Subscribe(delegate
			{
				foreach (EquipData equip in equipList)
				{
					// First throws InvalidOperationException if GameData has no equip with this
					// serial ID.
					Protocol.DataFormat.UserData.UserEquip userEquip = GameData.Instance.equip.First((Protocol.DataFormat.UserData.UserEquip e) => e.serial_id == equip.SerialID);
					equip.data.is_protected = userEquip.is_protected;
					equip.data.is_awakened_image = userEquip.is_awakened_image;
				}
				// The refresh is tied to the popup's GameObject, so the subscription is disposed
				// when the popup is destroyed.
				UpdateElement(equipList, false);
			}).AddTo(equipDetailPopUp.gameObject);
		}
	}
}
