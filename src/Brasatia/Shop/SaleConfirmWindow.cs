/*
 * Confirmation window for dedicating a set of equips or seats. SetTargetData reads the current
 * balances of bill ids 1 and 3 from GameData, shows before and after values, fills saleItemTrans
 * with one icon per serial id, and wires the three buttons. The sell button stores the pre-sale
 * balances in ShopSellData and starts ShopSellRequest. That coroutine waits for the model's send,
 * then destroys the window, refreshes the header and ShopSaleView, and opens the completion
 * window. SetTargetData must run before any button is used, because the model and all listeners
 * are created there.
 */
using UnityEngine;
using System.Linq;
using Brasatia.Common.Master;
using System.Collections;
using UniRx;
using UnityEngine.UI;
using CalbeTia.Manager;
using CalbeTia.Object;
using Brasatia.Common;
using System.Collections.Generic;
using Brasatia.Protocol.DataFormat.UserData;
namespace Brasatia.Shop
{
    public class SaleConfirmWindow : MonoBehaviour
    {
        public const int ID_BILL_CURRENCY = 1;
        public const int ID_BILL_POINT = 3;
        public Text currentCurrency;
        public Text afterCurrency;
        public Text currentPoint;
        public Text afterPoint;
        public Transform saleItemTrans;
        public Text confirmText;
        public Button sellButton;
        public GameObject equipPrefab;
        public GameObject seatPrefab;
        public GameObject saleCompleteWindow;
        public Button closeButton;
        public Button cancelButton;
        public ShopModel model;
        public const string CONFIRM_FORMAT = "選択した{0}を奉納します。本当によろしいですか？";
        /// <summary>
        /// Blocks repeated sell taps so only one request coroutine starts per SetTargetData call.
        /// </summary>
        private bool IsAlreadyOnClickSell;

        public void SetTargetData(DedicationData data)
        {
            IsAlreadyOnClickSell = false;
            // A fresh ShopModel is created each time, and ShopSellRequest sends through it.
            model = new ShopModel();
            List<UserBill> billList = SingletonObject<GameData>.Instance.bill;
            // A missing bill entry counts as 0, so the after value then equals the acquired amount
            // alone.
            int currency = billList.FirstOrDefault(a => a.bill_id == ID_BILL_CURRENCY) == null ? 0 : billList.First(a => a.bill_id == ID_BILL_CURRENCY).quantity;
            int point = billList.FirstOrDefault(a => a.bill_id == ID_BILL_POINT) == null ? 0 : billList.First(a => a.bill_id == ID_BILL_POINT).quantity;
            currentCurrency.text = currency.ToString();
            currentPoint.text = point.ToString();
            // The after values are projections: a currency of 500 plus acquiredCurrency 120 shows
            // 620.
            afterCurrency.text = (currency + data.acquiredCurrency).ToString();
            afterPoint.text = (point + data.acquiredPoint).ToString();
            confirmText.text = string.Format(CONFIRM_FORMAT, data.target == DedicationTarget.Equip ? "神通" : "神坐");
            cancelButton.onClick.AddListener(() =>
            {
                Destroy(gameObject);
            });
            closeButton.onClick.AddListener(() =>
            {
                Destroy(gameObject);
            });
            // The target decides both the prefab and the GameData list used for every serial id.
            foreach (int i in data.serial_ids)
            {
                if(data.target == DedicationTarget.Equip)
                {
                    SetEquipData(saleItemTrans, i);
                }
                else
                {
                    SetSeatData(saleItemTrans, i);
                }
            }
            sellButton.onClick.AddListener(() =>
            {
                if (IsAlreadyOnClickSell)
                {
                    return;
                }
                IsAlreadyOnClickSell = true;
                // These are the balances captured when SetTargetData ran, not values re-read at
                // tap time.
                SingletonObject<ShopSellData>.Instance.beforeSaleCurrency = currency;
                SingletonObject<ShopSellData>.Instance.beforeSalePoint = point;
                if (data.target == DedicationTarget.Equip)
                {
                    StartCoroutine(ShopSellRequest(data.serial_ids, DedicationTarget.Equip));
                }
                else
                {
                    StartCoroutine(ShopSellRequest(data.serial_ids, DedicationTarget.Seat));
                }
            });
        }

        private void SetEquipData(Transform transform, int serial_id)
        {
            CommonEquipIconElement equipInstance = Instantiate(equipPrefab,saleItemTrans).GetComponent<CommonEquipIconElement>();
            // First throws if the serial id is absent from GameData's equip list.
            Protocol.DataFormat.UserData.UserEquip user = SingletonObject<GameData>.Instance.equip.First(a => a.serial_id == serial_id);
            // Initialize is called before SetData on each new icon.
            equipInstance.Initialize();
            equipInstance.SetData(new EquipData(user));
        }
        private void SetSeatData(Transform transform, int serial_id)
        {
            CommonSeatIconElement seatInstance = Instantiate(seatPrefab, saleItemTrans).GetComponent<CommonSeatIconElement>();
            // First throws if the serial id is absent from GameData's seat list.
            Protocol.DataFormat.UserData.UserSeat user = SingletonObject<GameData>.Instance.seat.First(a => a.serial_id == serial_id);
            seatInstance.Initialize();
            seatInstance.SetData(new SeatData(user));
        }

        IEnumerator ShopSellRequest(int[] serial_ids, DedicationTarget sellTarget)
        {
            if (sellTarget == DedicationTarget.Equip)
            {
                // Waiting here keeps the teardown below from running until the send coroutine has
                // finished.
                yield return StartCoroutine(model.SendSellEquip(serial_ids));
            }
            else
            {
                yield return StartCoroutine(model.SendSellSeat(serial_ids));
            }
            // Destroy takes effect at the end of the frame, and no yield follows, so the remaining
            // steps still run.
            Destroy(gameObject);
            HeaderManager.controller.UpdateHeader();
            // A ShopSaleView must exist in the scene, or PointUpdate is called on null.
            ShopSaleView view = FindObjectOfType<ShopSaleView>();
            view.PointUpdate();
            var compWindow = Instantiate(saleCompleteWindow).GetComponent<SaleCompleteWindow>();
            compWindow.InitializeData(sellTarget);
            HeaderManager.SetFrontUI(compWindow.gameObject);
        }
    }
}
