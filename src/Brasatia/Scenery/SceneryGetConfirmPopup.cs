/*
 * Purchase confirmation popup. SetView shows the scenery icon, its price, the player's current
 * coins and the coins left after buying. Buy or Cancel runs the matching callback, if one is set,
 * and then destroys the popup at once, so each popup answers only once.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Brasatia.Common;

namespace Brasatia.Scenery
{
    public class SceneryGetConfirmPopup : CommonPopup
    {
        [SerializeField]
        private Text SceneryPrice;
        [SerializeField]
        private Text CointText;
        [SerializeField]
        private Text AfterCoinText;
        [SerializeField]
        private Button CancelButton;
        [SerializeField]
        private Button BuyButton;
        [SerializeField]
        private Transform IconAnchor;

        [SerializeField]
        private GameObject SceneryIcon;

        private Action buyAction;
        public Action BuyAction
        {
            set
            {
                buyAction = value;
            }

            get
            {
                return buyAction;
            }
        }

        private Action cancelAction;
        public Action CancelAction
        {
            set
            {
                cancelAction = value;
            }

            get
            {
                return cancelAction;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            GetComponent<Canvas>().sortingOrder = 98;

            CancelButton.SetPlaySE(CalbeTia.SeId.ID_00002_CANCEL);
            CancelButton.onClick.AddListener(OnCacelButtonClicked);

            BuyButton.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            BuyButton.onClick.AddListener(OnBuyButtonClicked);

        }

        /// <summary>
        /// Runs the cancel callback, if any, before the popup is destroyed.
        /// </summary>
        private void OnCacelButtonClicked()
        {
            if (cancelAction != null) cancelAction();

            DestroyImmediate(this.gameObject);
        }

        private void OnBuyButtonClicked()
        {
            if (buyAction != null) buyAction();

            DestroyImmediate(this.gameObject);
        }

        public void SetView(SceneryData data, int playerCoin)
        {
            SetIcon(data);

            SceneryPrice.text = string.Format("{0:#,0}", data.price);
            CointText.text = string.Format("{0:#,0}", playerCoin);
            // Amounts use "#,0" grouping, so 12345 shows as "12,345"; the remainder is not
            // clamped, so 100 coins against a price of 300 shows "-200".
            AfterCoinText.text = string.Format("{0:#,0}", playerCoin - data.price);
        }

        /// <summary>
        /// Copies only id, name and price into a new SceneryData and renders it with no gray-out or
        /// price frame. Local position and scale are then reset because SetParent keeps the world
        /// position.
        /// </summary>
        public void SetIcon(SceneryData sceneryData)
        {
            var icon = Instantiate(SceneryIcon).GetComponent<SceneryIcon>();

            var data = new SceneryData();

            data.id = sceneryData.id;
            data.name = sceneryData.name;
            data.price = sceneryData.price;

            icon.Render(data,false);

            icon.transform.SetParent(IconAnchor);
            icon.transform.localPosition = Vector3.zero;
            icon.transform.localScale = Vector3.one;
        }
    }
}
