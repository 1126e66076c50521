/*
 * Equipment tab of the sale screen. It fills the selectable list from the user's owned equipment,
 * with picks capped at ShopSaleView.MAX_SELECT. It then turns the current selection and the
 * parent's running totals into a DedicationData for the confirm window.
 */
using System.Collections.Generic;
using CalbeTia.Object;
using Brasatia.Protocol.DataFormat.UserData;
using UnityEngine;

namespace Brasatia.Shop
{
    public class ShopSaleEquipView : ShopSaleViewBase
    {

        public GameObject saleEquipContent;
        public SaleEquipList equipList;

        public override void DoInitialize()
        {
            var newEquipDataList = new List<EquipData>();

            foreach (UserEquip equip in GameData.Instance.equip)
            {
                EquipData equipData = new EquipData(null);
                equipData.SetData(equip);
                newEquipDataList.Add(equipData);
            }

            // The list is initialized and filled before selectableNum is set, so the cap applies
            // to the selection made afterwards.
            equipList.Initialize();
            equipList.UpdateElement(newEquipDataList, true);
            equipList.selectableNum = ShopSaleView.MAX_SELECT;

        }


        /// <summary>
        /// The currency and point totals are read from the parent's reactive counters, which
        /// ChangeSaleParameter keeps in step with the selection.
        /// </summary>
        public override DedicationData getSellData()
        {
            var view = parentView.GetComponent<ShopSaleView>();

            DedicationData data = new DedicationData();

            data.target = DedicationTarget.Equip;
            data.serial_ids = equipList.getSelectedSerialIds().ToArray();
            data.acquiredCurrency = view.getCurrencyNum.Value;
            data.acquiredPoint = view.getPointNum.Value;

            return data;
        }

        public override void ResetSaleList()
        {
            equipList.RefleshSelectElement();
        }
    }
}
