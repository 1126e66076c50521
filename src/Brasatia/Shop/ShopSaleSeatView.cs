/*
 * Seat tab of the sale screen. It fills the selectable list from the user's owned seats, with
 * picks capped at ShopSaleView.MAX_SELECT. It then turns the current selection and the parent's
 * running totals into a DedicationData for the confirm window.
 */
using System.Collections.Generic;
using CalbeTia.Object;
using Brasatia.Protocol.DataFormat.UserData;
using UnityEngine;

namespace Brasatia.Shop
{
    public class ShopSaleSeatView : ShopSaleViewBase
    {
        public GameObject saleSeatContent;
        public GameObject seatIconPrefab;
        public SaleSeatList seatList;

        public override void DoInitialize()
        {
            var newSeatDataList = new List<SeatData>();

            foreach (UserSeat seat in GameData.Instance.seat)
            {
                SeatData seatData = new SeatData(null);
                seatData.SetData(seat);
                newSeatDataList.Add(seatData);
            }

            // The list is initialized and filled before selectableNum is set, so the cap applies
            // to the selection made afterwards.
            seatList.Initialize();
            seatList.UpdateElement(newSeatDataList, true);
            seatList.selectableNum = ShopSaleView.MAX_SELECT;
        }


        /// <summary>
        /// The currency and point totals are read from the parent's reactive counters, which
        /// ChangeSaleParameter keeps in step with the seat selection.
        /// </summary>
        public override DedicationData getSellData()
        {
            var view = parentView.GetComponent<ShopSaleView>();

            DedicationData data = new DedicationData();

            data.target = DedicationTarget.Seat;
            data.serial_ids = seatList.getSelectedSerialIds().ToArray();
            data.acquiredCurrency = view.getCurrencyNum.Value;
            data.acquiredPoint = view.getPointNum.Value;

            return data;
        }

        public override void ResetSaleList()
        {
            seatList.RefleshSelectElement();
        }
    }
}
