/*
 * Shows the seat inventory as a list built on ElementList. UpdateElement compares the elements
 * already shown with the new sorted data. It destroys the elements whose data is gone, has the
 * base class create only the new ones, and then reorders the elements to follow the sort. Each
 * element is marked as equipped or not, and its event effect is switched on or off. A long press
 * opens a single detail popup; when that popup closes, the protection flags are reloaded from
 * GameData and the list is updated again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.Manager;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using UniRx;
using UnityEngine;

namespace Brasatia.Formation
{
    public class SeatList : ElementList<CommonSeatIconElement, SeatData>
    {
        public SeatDetailPopUp seatDetailPopupPref;

        public SeatDetailPopUp seatDetailPopup;

        protected override CommonSeatIconElement CreateElementInstance()
        {
            var element = base.CreateElementInstance();

            // The instance may already carry a UILongPress, so one is added only when missing. The
            // handler is always reassigned so that it points at this element.
            if (element.gameObject.GetComponent<UILongPress>() == null)
            {
                element.gameObject.AddComponent<UILongPress>();
            }

            element.gameObject.GetComponent<UILongPress>().OnLongPress = () =>
            {
                LongClickElement(element);
            };
            return element;
        }

        public override void UpdateElement(List<SeatData> list, bool refreshSelect = true)
        {
            DataList = list;
            List<SeatData> sort = GetSortList(list);

            // Removal is decided by SerialID. For example, if the buffer shows seats 1, 2 and 3
            // and the sorted list holds 2, 3 and 4, only seat 1's element is destroyed.
            List<int> deletedIDs = elementBuffer.Select(each => each.Data).Except(sort).Select(each => each.SerialID).ToList();
            foreach (var id in deletedIDs)
            {
                var deleted = elementBuffer.FirstOrDefault(each => each.Data.SerialID == id);
                elementBuffer.RemoveAll(each => each.Data.SerialID == id);
                Destroy(deleted.gameObject);
            }

            // Only data not already shown goes to the base class, so existing elements are kept
            // rather than rebuilt. In the example above only seat 4 is created.
            var insertData = sort.Except(elementBuffer.Select(each => each.Data)).ToList();
            base.UpdateElement(insertData, refreshSelect);
            
            // Each element is moved to its index in the sorted list, so the display order follows
            // GetSortList even for elements that were created earlier.
            for (int i = 0; i < sort.Count; i++)
            {
                if (elementBuffer.Any(each => each.Data.SerialID == sort[i].SerialID))
                {
                    CommonSeatIconElement inBuffer = elementBuffer.Find(each => each.Data.SerialID == sort[i].SerialID);
                    inBuffer.transform.SetSiblingIndex(i);
                }
            }
            
            

        }
        
        protected override void SettingElement(CommonSeatIconElement element, SeatData data)
        {
            base.SettingElement(element, data);
            // A seat counts as equipped if any user hotoke holds its SerialID in any of its three
            // seat slots.
            element.seatIconImage.IsEquipped(GameData.Instance.hotoke.Any(each => 
                each.seat_slot1 == data.SerialID || each.seat_slot2 == data.SerialID || each.seat_slot3 == data.SerialID));

            int eventId = EventMaster.GetCurrentEventId;
            if (EventLimitedEffect.GetSpecialEffectTarget(eventId, data.data.seat_id, EventLimitedEffectMaster.SourceType.SEAT))
            {
                element.ShowSpecialEffect(true);
            }
            else
            {
                element.ShowSpecialEffect(false);
            }
        }
        
        void LongClickElement(CommonSeatIconElement element)
        {
            // Only one popup can be open at a time. After the popup closes and is destroyed, the
            // Unity null check lets a new one open.
            if (seatDetailPopup == null && element.Data != null)
            {
                seatDetailPopup = Instantiate(seatDetailPopupPref);
                HeaderManager.SetFrontUI(seatDetailPopup.gameObject);

                seatDetailPopup.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                seatDetailPopup.GetComponent<RectTransform>().offsetMax = Vector2.zero;

                // The popup gets every seat currently shown and the index of the seat that was
                // long-pressed.
                seatDetailPopup.list = elementBuffer.Select(each => each.Data).ToList();
                seatDetailPopup.selectIndex = seatDetailPopup.list.IndexOf(element.Data);

                seatDetailPopup.onResultDestory = true;
                seatDetailPopup.Initialize();
                
                seatDetailPopup.OnResult
                    .Where(result => result == CommonPopup.Result.CLOSE)
                    .Subscribe(_ =>
                    {
                        List<SeatData> dataList = elementBuffer.Select(each => each.Data).ToList();
                        foreach (SeatData seat in dataList)
                        {
                            // Only is_protected is refreshed, taken from GameData by serial id.
                            // First throws if a shown seat is missing from GameData.
                            seat.data.is_protected =
                                GameData.Instance.seat.First(e => e.serial_id == seat.SerialID).is_protected;
                        }
                        
                        // Passing false for refreshSelect keeps the current selection when the
                        // list is redrawn.
                        UpdateElement(dataList, false);
                    })
                    .AddTo(seatDetailPopup.gameObject);
            }
        }
    }
}
