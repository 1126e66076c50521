/*
 * Selectable list of equipment icons for the sale screen, built on ElementList. UpdateElement
 * compares the current icons with the sorted new list, destroys icons whose data is gone, lets the
 * base create only the new ones, and then reorders siblings to match the sort. SettingElement
 * grays out equipped, protected, unsellable or favorite equips, and CreateActiveFrame skips the
 * frame for some of these. Each select or deselect pushes price and point deltas to
 * ShopSaleEquipView. A long press opens a detail popup over all listed equips; closing it reloads
 * protection flags and drops protected items from the selection.
 */
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Object;
using UnityEngine.UI;
using UniRx;
using Object = UnityEngine.Object;

namespace Brasatia.Shop
{
    public class SaleEquipList : ElementList<CommonEquipIconElement,EquipData>
    {
        public EquipDetailPopUp equipDetailPopUpPref;
        public override void Initialize()
        {
            // Any icons still buffered after base initialization are destroyed, so the list starts
            // empty.
            base.Initialize();
            foreach (var element in elementBuffer)
            {
                Destroy(element.gameObject);
            }
            elementBuffer.Clear();
        }
        protected override CommonEquipIconElement CreateElementInstance()
        {
            var element = base.CreateElementInstance();
            // UILongPress is added only when absent, and the handler is assigned with = rather
            // than +=, so each element keeps a single handler.
            if(element.gameObject.GetComponent<UILongPress>() == null)
            {
                element.gameObject.AddComponent<UILongPress>();
            }
            element.gameObject.GetComponent<UILongPress>().OnLongPress = () =>
            {
                LongClickElement(element);
            };
            return element;
        }

        public override void UpdateElement(List<EquipData> list, bool refreshSelect = true)
        {
            DataList = list;
            var sort = GetSortList(list);
            // Except uses EquipData's default equality. With buffered serials 1, 2, 3 and a sort
            // of 2, 3, 4, serial 1 is removed here and serial 4 is created below.
            List<int> removeIds = elementBuffer.Select(each => each.Data).Except(sort).Select(each => each.SerialID).ToList();
            foreach (var id in removeIds)
            {
                var removeView = elementBuffer.FirstOrDefault(each => each.Data.SerialID == id);
                elementBuffer.RemoveAll(each => each.Data.SerialID == id);
                Destroy(removeView.gameObject);
            }
            List<EquipData> results = sort.Except(elementBuffer.Select(each => each.Data)).ToList();
            // The base receives only items that have no icon yet.
            base.UpdateElement(results, refreshSelect);
            // The loop moves each buffered icon to its index in the sorted list.
            for(int i = 0;i < sort.Count; i ++)
            {
                if(elementBuffer.Any(each => each.Data.SerialID == sort[i].SerialID))
                {
                    var element = elementBuffer.Find(each => each.Data.SerialID == sort[i].SerialID);
                    element.transform.SetSiblingIndex(i);
                }
            }
        }

        protected override void SettingElement(CommonEquipIconElement element, EquipData data)
        {
            // The favorite check runs last, so only it can leave isFavorite true.
            bool isFavorite = false;
            base.SettingElement(element, data);
            // Either flag alone is enough to gray the element out.
            if(element.Data.IsEquipped == (int)FlagOnOff.ON ||
                element.Data.IsProtected == (int)FlagOnOff.ON )
            {
                element.GrayOut(true);
                isFavorite = false;
            }
            var equipMaster = MasterDataManager.Data.Equip.First(a => a.equip_id == element.Data.EquipID);
            // An equip with both a zero selling price and zero exchange points earns nothing when
            // sold.
            if (equipMaster.selling_exchange_point == 0 && equipMaster.selling_price == 0)
            {
                element.GrayOut(true);
                isFavorite = false;
            }
            int fav = SingletonObject<GameData>.Instance.responseHomeFirst.user.favorite_equip_serial_id;
            if (fav == element.Data.SerialID)
            {
                element.GrayOut(true);
                isFavorite = true;
            }
            element.equipIconImage.SetStatus(isFavorite,fav);
            int currentEventId = EventMaster.GetCurrentEventId;
            // Both branches are set explicitly, so an element's effect reflects the current data
            // each time it is set up.
            if (EventLimitedEffect.GetSpecialEffectTarget(currentEventId, data.data.equip_id, EventLimitedEffectMaster.SourceType.EQUIP))
            {
                element.ShowSpecialEffect(true);
            }
            else
            {
                element.ShowSpecialEffect(false);
            }
        }
        protected override void SelectElement(CommonEquipIconElement element)
        {
            if (!selectElementList.Contains(element))
            {
                // A new pick is refused once selectableNum is reached, but deselecting always
                // passes. With a limit of 10 and 10 selected, an eleventh tap is ignored.
                if (selectElementList.Count >= selectableNum) return;
            }
            base.SelectElement(element);
            // After the base toggle, Contains tells whether the element was added or removed, so
            // the sale totals add or subtract accordingly.
            UpdateSaleInfo(selectElementList.Contains(element), element.Data.EquipID);
        }
        protected override void CreateActiveFrame(CommonEquipIconElement element)
        {
            var equipMaster = MasterDataManager.Data.Equip.First(a => a.equip_id == element.Data.EquipID);
            if (equipMaster.selling_exchange_point == 0 && equipMaster.selling_price == 0)
            {
                return;
            }
            // The frame is skipped here only when both flags are ON.
            if (element.Data.IsEquipped == (int)FlagOnOff.ON && element.Data.IsProtected == (int)FlagOnOff.ON)
            {
                return;
            }
            base.CreateActiveFrame(element);
        }
        public void UpdateSaleInfo(bool AddOrSub, int equip_id)
        {
            EquipMaster master = MasterDataManager.Data.Equip.First(a => a.equip_id == equip_id);
            // A ShopSaleEquipView must exist in the scene, or ChangeSaleParameter is called on
            // null.
            ShopSaleEquipView saleView = FindObjectOfType<ShopSaleEquipView>();
            saleView.ChangeSaleParameter(AddOrSub, master.selling_price, master.selling_exchange_point);
        }
        public List<int> getSelectedSerialIds()
        {
            return selectElementList.Select(a => a.Data.SerialID).ToList();
        }
        private void LongClickElement(CommonEquipIconElement element)
        {
            EquipDetailPopUp detail = Instantiate(equipDetailPopUpPref);
            HeaderManager.SetFrontUI(detail.gameObject);
            RectTransform rect = detail.GetComponent<RectTransform>();
            Vector2 pos = Vector2.zero;
            detail.GetComponent<RectTransform>().offsetMin = pos;
            rect.offsetMax = pos;
            // The popup list follows buffer order, so selectIndex below points at the pressed
            // equip.
            elementBuffer.ForEach(a =>
            {
                detail.list.Add(a.Data);
            });
            detail.onResultDestory = true;
            detail.selectIndex = elementBuffer.FindIndex(a => a.Data.SerialID == element.Data.SerialID);
            detail.Initialize();
            detail.OnResult.Where(result => result == CommonPopup.Result.CLOSE).Subscribe(_ =>
            {
                CloseAction(detail.list);
            }).AddTo(detail.gameObject);
        }

        private void CloseAction(List<EquipData> list)
        {
            // Protection may have changed in the popup, so each listed data object takes
            // is_protected back from GameData.
            list.ForEach(equip =>
            {
                equip.data.is_protected = SingletonObject<GameData>.Instance.equip.First(e => e.serial_id == equip.SerialID).is_protected;
            });
            foreach (var element in selectElementList)
            {
                if(element.Data.IsProtected == 1)
                {
                    // A selected item that is now protected has its price and points subtracted
                    // from the sale totals.
                    UpdateSaleInfo(false, element.Data.EquipID);
                }
                else
                {
                    element.Select(true);
                }
            }
            // Removal happens after the loop, because changing the list during foreach would
            // throw.
            selectElementList.RemoveAll(s => s.Data.IsProtected == 1);
        }
    }
}
