/*
 * Shows the player's seats as a selectable icon list for selling, built on ElementList.
 * UpdateElement reconciles the icon buffer with the sorted data: it destroys icons whose data has
 * left the list, creates icons only for new data, and reorders siblings to the sorted order.
 * Selecting an icon adds or subtracts that seat's master selling price and exchange points in the
 * ShopSaleSeatView found in the scene. A long press opens a SeatDetailPopUp over every buffered
 * seat. When the popup closes, protection flags are re-read from GameData, and protected seats are
 * dropped from the selection with their prices subtracted.
 */
using CalbeTia;
using CalbeTia.Manager;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.ItemInventory;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Brasatia.Shop
{
	public class SaleSeatList
		: ElementList<CommonSeatIconElement, SeatData>
	{
		/// <summary>
		/// Prefab cloned by LongClickElement on each long press.
		/// </summary>
		public SeatDetailPopUp seatDetailPopUp;


		public override void Initialize()
		{
			base.Initialize();
			// Destroys every icon the base left in elementBuffer and empties it, so the first
			// UpdateElement call creates all icons afresh.
			foreach (var element in elementBuffer)
			{
				Destroy(element.gameObject);
			}
			elementBuffer.Clear();
		}

		protected override CommonSeatIconElement CreateElementInstance()
		{
			var element = base.CreateElementInstance();
			// UILongPress is added only when missing, but the handler is reassigned every time and
			// captures this element.
			if (element.gameObject.GetComponent<UILongPress>() == null)
			{
				element.gameObject.AddComponent<UILongPress>();
			}
			element.gameObject.GetComponent<UILongPress>().OnLongPress = () => { LongClickElement(element); };
			return element;
		}

		public override void UpdateElement(List<SeatData> list, bool refreshSelect = true)
		{
			// DataList keeps the unsorted input list.
			DataList = list;
			var sort = this.GetSortList(list);

			// Data is matched by SeatData equality and removed by SerialID. ToList snapshots the
			// ids, so the buffer is not modified while the query enumerates it.
			var destroyTargets = elementBuffer.Select(each => each.Data).Except(sort).Select(each => each.SerialID).ToList();
			foreach (var id in destroyTargets)
			{
				var obj = elementBuffer.FirstOrDefault(each => each.Data.SerialID == id);
				elementBuffer.RemoveAll(each => each.Data.SerialID == id);
				Destroy(obj.gameObject);
			}

			// Example: if the buffer holds serials 1, 2 and 3 and sort yields 3, 4 and 1 as the
			// same objects, serial 2 is destroyed and only 4 is created. The loop below then sets
			// sibling indices 3→0, 4→1 and 1→2.
			var rebornTargets = sort.Except(elementBuffer.Select(each => each.Data)).ToList();
			// Only data with no icon yet is passed to the base update.
			base.UpdateElement(rebornTargets, refreshSelect);

			// Sets sibling index i to match sort[i], skipping entries that have no icon.
			for (int i = 0; i < sort.Count; i++)
			{
				if (elementBuffer.Any(each => each.Data.SerialID == sort[i].SerialID))
				{
					var obj = elementBuffer.Find(each => each.Data.SerialID == sort[i].SerialID);
					obj.transform.SetSiblingIndex(i);
				}
			}

		}


		protected override void SettingElement(CommonSeatIconElement element, SeatData data)
		{
			var sellable = false;
			base.SettingElement(element, data);
			// Equipped or protected seats are grayed out, as are seats whose master has neither a
			// selling price nor an exchange point.
			if (element.Data.IsEquip == 1 || element.Data.IsProtected == 1)
			{
				element.GrayOut(true);
				sellable = false;
			}

			// The equipped mark comes from any hotoke entry holding this SerialID in one of its
			// three slots, not from IsEquip.
			element.seatIconImage.equippedMark.SetActive(GameData.Instance.hotoke.Any(each => each.seat_slot1 == data.SerialID || each.seat_slot2 == data.SerialID || each.seat_slot3 == data.SerialID));

			// First throws if no Seat master row matches SeatID.
			var seatMaster = MasterDataManager.Data.Seat.First(a => a.seat_id == element.Data.SeatID);

			if (seatMaster.selling_exchange_point == 0 && seatMaster.selling_price == 0)
			{
				element.GrayOut(true);
				sellable = true;
			}

			element.seatIconImage.SetStatus(sellable);

			int eventId = EventMaster.GetCurrentEventId;
			// The special effect is on only when the current event lists this seat_id as a SEAT
			// effect target.
			if (EventLimitedEffect.GetSpecialEffectTarget(eventId, data.data.seat_id, EventLimitedEffectMaster.SourceType.SEAT))
			{
				element.ShowSpecialEffect(true);
			}
			else
			{
				element.ShowSpecialEffect(false);
			}
		}

		protected override void CreateActiveFrame(CommonSeatIconElement element)
		{
			var seatMaster = MasterDataManager.Data.Seat.First(a => a.seat_id == element.Data.SeatID);

			// No active frame is created for seats with neither price nor exchange point, or for
			// seats that are both equipped and protected.
			if (seatMaster.selling_exchange_point == 0 && seatMaster.selling_price == 0)
			{
				return;
			}
			if (element.Data.IsEquip == 1 && element.Data.IsProtected == 1)
			{
				return;
			}
			base.CreateActiveFrame(element);
		}

		protected override void SelectElement(CommonSeatIconElement element)
		{
			// A new element is refused once selectableNum are selected, while an already selected
			// element still reaches the base.
			if (!selectElementList.Contains(element) && selectElementList.Count >= selectableNum)
			{
				return;
			}
			base.SelectElement(element);
			// After the base call, membership in selectElementList decides whether this seat's
			// prices are added (true) or subtracted (false).
			UpdateSaleInfo(selectElementList.Contains(element), element.Data.SeatID);
		}

		public void UpdateSaleInfo(bool AddOrSub, int seat_id)
		{
			var seatMaster = MasterDataManager.Data.Seat.First(a => a.seat_id == seat_id);
			// The view is searched for in the scene on every call.
			var saleInfo = UnityEngine.Object.FindObjectOfType<ShopSaleSeatView>();
			saleInfo.ChangeSaleParameter(AddOrSub, seatMaster.selling_price, seatMaster.selling_exchange_point);
		}

		private void LongClickElement(CommonSeatIconElement element)
		{
			var detail = Instantiate(seatDetailPopUp);
			HeaderManager.SetFrontUI(detail.gameObject);
			var rectTransform = detail.GetComponent<RectTransform>();
			var offsetZero = Vector2.zero;
			// Zero offsets make the popup fill the rectangle of its anchors.
			detail.GetComponent<RectTransform>().offsetMin = offsetZero;
			rectTransform.offsetMax = offsetZero;

			// The popup receives seats in elementBuffer order, which can differ from display order
			// after sorting. selectIndex below uses that same order.
			elementBuffer.ForEach(a =>
			{
				detail.list.Add(a.Data);
			});

			detail.onResultDestory = true;

			detail.selectIndex = elementBuffer.FindIndex(a => a.Data.SerialID == element.Data.SerialID);
			detail.Initialize();
			// CloseAction runs only on the CLOSE result, and AddTo ties the subscription to the
			// popup's GameObject.
			detail.OnResult.Where(result => result == CommonPopup.Result.CLOSE).Subscribe(_ => { CloseAction(detail.list); }).AddTo(detail.gameObject);
		}

		private void CloseAction(List<SeatData> list)
		{
			foreach (var seat in list)
			{
				// Copies is_protected back from GameData for each seat the popup listed, so the
				// checks below see the current protection.
				seat.data.is_protected = GameData.Instance.seat.First(e => e.serial_id == seat.SerialID).is_protected;
			}

			// Protected seats subtract their prices, and the others have Select(true) reapplied.
			// Removal waits until after the loop, so the list is not changed while it is iterated.
			foreach (var e in selectElementList)
			{
				if (e.Data.IsProtected == 1)
				{
					UpdateSaleInfo(false, e.Data.SeatID);
				}
				else
				{
					e.Select(true);
				}
			}
			selectElementList.RemoveAll(s => s.Data.IsProtected == 1);

		}

		public List<int> getSelectedSerialIds()
		{
			// Serial ids are returned in selectElementList order.
			return selectElementList.Select(a => a.Data.SerialID).ToList();
		}
	}

}
