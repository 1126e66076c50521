/*
 * Drives the three-tab exchange screen: it shows the exchange point balance, builds the ticket,
 * limited and material sub-views, hides any tab button whose sub-view produced no items, and
 * switches tabs. DoInitialize must run before ChangeTab, because ChangeTab iterates the tabButtons
 * and views dictionaries that DoInitialize fills. Each sub-view is switched on before its own
 * DoInitialize runs, and ChangeTab then hides every view except the chosen one.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using Brasatia.Common;
using Brasatia.Protocol.DataFormat.UserData;
using System.Collections.Generic;
using CalbeTia.Manager;
using CalbeTia.Object;

namespace Brasatia.Shop
{
    public class ShopExchangeView : MonoBehaviour
    {
        public const int ID_EXCHANGE_POINT = 3;

        public GameObject ticketView;
        public GameObject limitedView;
        public GameObject materialView;

        public Button ticketTabButton;
        public Button limitedTabButton;
        public Button materialTabButton;

        public Text currentPointText;

        [NonSerialized]
        public Dictionary<SUB_VIEWMODE, Button> tabButtons;
        [NonSerialized]
        public Dictionary<SUB_VIEWMODE, GameObject> views;

        public void DoInitialize()
        {
            // The balance comes from the bill entry with id 3. A missing entry shows 0; otherwise
            // the quantity is formatted with group separators, so 12345 becomes 12,345.
            var bill = GameData.Instance.bill.FirstOrDefault(a => a.bill_id == ID_EXCHANGE_POINT);
            currentPointText.text = bill == null ? "0" : string.Format("{0:#,0}", bill.quantity);

            tabButtons = new Dictionary<SUB_VIEWMODE, Button>()
            {
            { SUB_VIEWMODE.TICKET, ticketTabButton },
            { SUB_VIEWMODE.LIMITED, limitedTabButton },
            { SUB_VIEWMODE.MATERIAL, materialTabButton },
            };

            views = new Dictionary<SUB_VIEWMODE, GameObject>()
            {
            { SUB_VIEWMODE.TICKET, ticketView },
            { SUB_VIEWMODE.LIMITED, limitedView },
            { SUB_VIEWMODE.MATERIAL, materialView },
            };

            // Each view is activated before its DoInitialize is called, and the item count that
            // call returns decides whether the matching tab button stays visible.
            ticketView.SetActive(true);
            var ticketCount = ticketView.GetComponent<ShopExchangeTicketView>().DoInitialize();
            limitedView.SetActive(true);
            var limitedCount = limitedView.GetComponent<ShopExchangeLimitedView>().DoInitialize();
            materialView.SetActive(true);
            var materialCount = materialView.GetComponent<ShopExchangeMaterialView>().DoInitialize();

            // Hiding a tab button only removes the way to select that tab; the view itself is
            // hidden by ChangeTab.
            if (ticketCount == 0)
            {
                ticketTabButton.gameObject.SetActive(false);
            }

            if (limitedCount == 0)
            {
                limitedTabButton.gameObject.SetActive(false);
            }

            if (materialCount == 0)
            {
                materialTabButton.gameObject.SetActive(false);
            }

            // The screen opens on the material tab. Passing true skips onActiveView, so the item
            // text coroutines start only when a tab is later chosen by a click.
            ChangeTab(SUB_VIEWMODE.MATERIAL, true);

            ticketTabButton.SetPlaySE(CalbeTia.SeId.ID_00003_SELECT);
            limitedTabButton.SetPlaySE(CalbeTia.SeId.ID_00003_SELECT);
            materialTabButton.SetPlaySE(CalbeTia.SeId.ID_00003_SELECT);

            ticketTabButton.onClick.AddListener(() =>
            {
                ChangeTab(SUB_VIEWMODE.TICKET, false);
            });
            limitedTabButton.onClick.AddListener(() =>
            {
                ChangeTab(SUB_VIEWMODE.LIMITED, false);
            });
            materialTabButton.onClick.AddListener(() =>
            {
                ChangeTab(SUB_VIEWMODE.MATERIAL, false);
            });
        }

        /// <summary>
        /// Makes the selected tab button non-interactable and shows only its view. Unless
        /// isViewInitialized is true, it also starts that view's per-item text coroutines through
        /// onActiveView. NONE is ignored, and any other mode outside the three tabs throws.
        /// </summary>
        public void ChangeTab(SUB_VIEWMODE mode, bool isViewInitialized)
        {
            Debug.Log("mode=" + mode);

            if (mode == SUB_VIEWMODE.NONE)
                return;

            if (mode != SUB_VIEWMODE.TICKET && mode != SUB_VIEWMODE.LIMITED && mode != SUB_VIEWMODE.MATERIAL)
                throw new UnityException("viewmode not found. mode:" + mode);

            foreach (var tab in tabButtons)
            {
                tab.Value.interactable = !(mode == tab.Key);
            }

            foreach (var view in views)
            {
                view.Value.SetActive(mode == view.Key);
            }

            if (!isViewInitialized)
            {
                if (mode == SUB_VIEWMODE.LIMITED)
                    views[mode].GetComponent<ShopExchangeLimitedView>().onActiveView();
                else if (mode == SUB_VIEWMODE.TICKET)
                    views[mode].GetComponent<ShopExchangeTicketView>().onActiveView();
                else if (mode == SUB_VIEWMODE.MATERIAL)
                    views[mode].GetComponent<ShopExchangeMaterialView>().onActiveView();
            }
        }
    }
}
