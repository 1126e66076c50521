/*
 * Root of the shop screen, which owns four panels and their tab buttons. Initialize maps each
 * VIEWMODE to its button and panel, then runs every panel's DoInitialize. ChangeTab uses those
 * maps, so Initialize must run before it. ChangeTab shows one panel, locks its tab, swaps the
 * header title, and forwards the sub mode to the exchange or sale panel.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using CalbeTia.Object;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.Shop;
using Brasatia.Protocol.Payment;
using Brasatia.Protocol.Shop.Get;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Shop
{
    public class ShopView : ViewBase
    {
        public GameObject diaView;
        public GameObject itemView;
        public GameObject exchangeView;
        public GameObject saleView;

        // タブボタン
        public Button diaTabButton;
        public Button itemTabButton;
        public Button exchangeTabButton;
        public Button saleTabButton;

        public Image diaTabLimit;
        public Image itemTabLimit;
        public Image exchangeTabLimit;

        public Image headerTitleImage;

        [NonSerialized]
        public Dictionary<VIEWMODE, Button> tabButtons;
        [NonSerialized]
        public Dictionary<VIEWMODE, GameObject> views;

        protected override IEnumerator Initialize()
        {
            tabButtons = new Dictionary<VIEWMODE, Button>() { { VIEWMODE.DIA, diaTabButton }, { VIEWMODE.ITEM, itemTabButton }, { VIEWMODE.EXCHANGE, exchangeTabButton }, { VIEWMODE.SALE, saleTabButton } };
            views = new Dictionary<VIEWMODE, GameObject>() { { VIEWMODE.DIA, diaView }, { VIEWMODE.ITEM, itemView }, { VIEWMODE.EXCHANGE, exchangeView }, { VIEWMODE.SALE, saleView } };

            // Active states are saved, every panel is switched on for DoInitialize, and the saved
            // states are then restored, so initialization does not change which panel is visible.
            // Activating a panel that was never active also lets its Awake run before
            // DoInitialize.
            var viewActive = new Dictionary<VIEWMODE, bool>();
            foreach (var view in views)
            {
                viewActive[view.Key] = view.Value.activeSelf;
            }
            foreach (var view in views)
            {
                view.Value.SetActive(true);
            }

            diaView.GetComponent<ShopDiaView>().DoInitialize();
            itemView.GetComponent<ShopItemView>().DoInitialize();
            exchangeView.GetComponent<ShopExchangeView>().DoInitialize();
            saleView.GetComponent<ShopSaleView>().DoInitialize();

            foreach(var view in views)
            {
                view.Value.SetActive(viewActive[view.Key]);
            }
            yield return null;
        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {
        }

        /// <summary>
        /// タブ変更
        /// </summary>
        public void ChangeTab(bool isViewInitialized, VIEWMODE mode, SUB_VIEWMODE submode = SUB_VIEWMODE.NONE)
        {
            foreach (var button in tabButtons)
            {
                // The current tab's button is disabled so it cannot be pressed again, and all
                // others are enabled. A mode missing from the map leaves every button enabled and
                // hides every panel.
                button.Value.interactable = (mode == button.Key) ? false : true;
            }
            foreach (var view in views)
            {
                view.Value.gameObject.SetActive(mode == view.Key);
            }

            // The sprite name comes from the mode's int value: a mode whose value is 2 loads
            // "header_title_2_txt".
            headerTitleImage.SetSpriteByAsset(AssetbundleID.SHOP, string.Format("header_title_{0}_txt", (int)mode), "Shop");
            headerTitleImage.SetNativeSize();

            // The item panel is refreshed only when it is the shown panel and isViewInitialized is
            // false.
            if(itemView.activeSelf && !isViewInitialized)
            {
                itemView.GetComponent<ShopItemView>().onActiveView();
            }

            if (mode == VIEWMODE.EXCHANGE)
            {
                // The exchange panel receives the inverted flag, while the sale panel receives
                // only the sub mode.
                exchangeView.GetComponent<ShopExchangeView>().ChangeTab(submode, !isViewInitialized);
            }
            else if (mode == VIEWMODE.SALE)
            {
                saleView.GetComponent<ShopSaleView>().ChangeTab(submode);
            }
        }

    }
}
