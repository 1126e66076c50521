/*
 * Runs the sale screen with its equipment and seat tabs. Three reactive counters (selection count,
 * currency to gain, points to gain) drive the count text, the totals and the deselect and decide
 * buttons. Sub-views change those counters through ShopSaleViewBase. ChangeTab initializes the
 * chosen sub-view on first use, clears its selection and zeroes the counters. DoInitialize must
 * run before ChangeTab because it builds the tab and view dictionaries. DedicationData carries the
 * selected serial ids and totals to the confirm window.
 */
using CalbeTia.Object;
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Shop
{
    public class ShopSaleView : MonoBehaviour
    {
        public const string currentTextForamat = "{0}/{1}";
        public const int MAX_SELECT = 10;
        public const int ID_EXCHANGE_POINT = 3;

        public Button saleEquipTabButton;
        public Button saleSeatTabButton;

        public GameObject saleEquipView;
        public GameObject saleSeatView;

        public Text currentPointText;
        public Text currentHaveText;
        public Text currentSelectText;
        public Text getCurrencyText;
        public Text getPointText;
        public Button deselectButton;
        public Button decideButton;

        [NonSerialized]
        public ReactiveProperty<int> selectCount = new ReactiveProperty<int>();
        [NonSerialized]
        public ReactiveProperty<int> getCurrencyNum = new ReactiveProperty<int>();
        [NonSerialized]
        public ReactiveProperty<int> getPointNum = new ReactiveProperty<int>();
        [NonSerialized]
        public System.Collections.Generic.Dictionary<SUB_VIEWMODE, Button> tabButtons;
        [NonSerialized]
        public System.Collections.Generic.Dictionary<SUB_VIEWMODE, GameObject> views;

        public void DoInitialize()
        {
            tabButtons = new System.Collections.Generic.Dictionary<SUB_VIEWMODE, Button>()
            {
            { SUB_VIEWMODE.EQUIP, saleEquipTabButton },
            { SUB_VIEWMODE.SEAT, saleSeatTabButton },
            };

            views = new System.Collections.Generic.Dictionary<SUB_VIEWMODE, GameObject>()
            {
            { SUB_VIEWMODE.EQUIP, saleEquipView },
            { SUB_VIEWMODE.SEAT, saleSeatView },
            };

            // The selection text reads as count over maximum, so 3 selected shows 3/10. Both
            // action buttons are enabled only while at least one item is selected.
            selectCount.Subscribe(num =>
            {
                currentSelectText.text = string.Format(currentTextForamat, num, MAX_SELECT);
                deselectButton.interactable = num > 0;
                decideButton.interactable = num > 0;
            });

            getCurrencyNum.Subscribe(currency =>
            {
                getCurrencyText.text = string.Format("{0:#,0}", currency);
            });
            getPointNum.Subscribe(point =>
            {
                getPointText.text = string.Format("{0:#,0}", point);
            });

            deselectButton.interactable = false;
            decideButton.interactable = false;

            currentSelectText.text = string.Format(currentTextForamat, 0, MAX_SELECT);
            // Shows owned equipment against the equipment cap, because the screen opens on the
            // equipment tab.
            currentHaveText.text = string.Format(currentTextForamat, GameData.Instance.equip.Count, GameData.Instance.responseHomeFirst.user.max_equip);

            int idExchangePoint = 3;
            var bill = GameData.Instance.bill.FirstOrDefault(a => a.bill_id == idExchangePoint);
            // Unlike ShopExchangeView, this shows the balance without group separators.
            currentPointText.text = bill == null ? "0" : bill.quantity.ToString();
            getCurrencyText.text = string.Format("{0:#,0}", 0);
            getPointText.text = string.Format("{0:#,0}", 0);

            ChangeTab(SUB_VIEWMODE.EQUIP);

            decideButton.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            deselectButton.SetPlaySE(CalbeTia.SeId.ID_00002_CANCEL);
            saleEquipTabButton.SetPlaySE(CalbeTia.SeId.ID_00003_SELECT);
            saleSeatTabButton.SetPlaySE(CalbeTia.SeId.ID_00003_SELECT);

            saleEquipTabButton.onClick.AddListener(() =>
            {
                ChangeTab(SUB_VIEWMODE.EQUIP);
            });
            saleSeatTabButton.onClick.AddListener(() =>
            {
                ChangeTab(SUB_VIEWMODE.SEAT);
            });
        }

        /// <summary>
        /// ポイント情報を更新する
        /// </summary>
        public void PointUpdate()
        {
            var bill = GameData.Instance.bill.FirstOrDefault(a => a.bill_id == ID_EXCHANGE_POINT);
            currentPointText.text = bill == null ? "0" : bill.quantity.ToString();
        }

        /// <summary>
        /// NONE is ignored, and any mode other than EQUIP or SEAT throws.
        /// </summary>
        public void ChangeTab(SUB_VIEWMODE mode)
        {
            if (mode == SUB_VIEWMODE.NONE)
                return;

            if (mode != SUB_VIEWMODE.EQUIP && mode != SUB_VIEWMODE.SEAT)
                throw new UnityException("viewmode not found. mode:" + mode);

            foreach (var tab in tabButtons)
            {
                tab.Value.interactable = !(mode == tab.Key);
            }

            foreach (var view in views)
            {
                view.Value.SetActive(mode == view.Key);
                // Initialize on the newly shown sub-view runs its DoInitialize only the first
                // time, but it rebinds that view's buttons every time.
                if (mode == view.Key && mode == SUB_VIEWMODE.EQUIP)
                    view.Value.GetComponent<ShopSaleEquipView>().Initialize();
                else if (mode == view.Key && mode == SUB_VIEWMODE.SEAT)
                    view.Value.GetComponent<ShopSaleSeatView>().Initialize();

                // Clears the selection of the shown view, where mode != EQUIP means SEAT, so that
                // picks from an earlier visit do not carry over once the counters below are
                // zeroed.
                if (mode == view.Key && mode != SUB_VIEWMODE.EQUIP)
                    view.Value.GetComponent<ShopSaleSeatView>().ResetSaleList();
                else if (mode == view.Key && mode != SUB_VIEWMODE.SEAT)
                    view.Value.GetComponent<ShopSaleEquipView>().ResetSaleList();
            }

            // The owned count and cap follow the tab, so 45 seats with a cap of 100 shows 45/100.
            var currentHave = mode == SUB_VIEWMODE.EQUIP ? GameData.Instance.equip.Count : GameData.Instance.seat.Count;
            var maxCount = mode == SUB_VIEWMODE.EQUIP ? GameData.Instance.responseHomeFirst.user.max_equip : GameData.Instance.responseHomeFirst.user.max_seat;
            currentHaveText.text = string.Format(currentTextForamat, currentHave, maxCount);
            selectCount.Value = 0;
            getCurrencyNum.Value = 0;
            getPointNum.Value = 0;
        }


    }

    /// <summary>
    /// Sale payload built by a sub-view's getSellData and passed to
    /// SaleConfirmWindow.SetTargetData. It holds the selected serial ids, the target kind, and the
    /// expected currency and point gains.
    /// </summary>
    public class DedicationData
    {
        public int[] serial_ids;
        public DedicationTarget target;
        public int acquiredCurrency;
        public int acquiredPoint;
    }
}
