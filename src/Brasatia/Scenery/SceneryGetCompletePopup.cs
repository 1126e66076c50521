/*
 * Popup shown after a scenery is obtained: it displays that scenery's icon and, when closed, runs
 * the caller's CloseAction and then destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Brasatia.Common;

namespace Brasatia.Scenery
{
    public class SceneryGetCompletePopup : CommonPopup
    {
        [SerializeField]
        private Transform IconAnchor;
        [SerializeField]
        private Button CloseButton;

        [SerializeField]
        private GameObject SceneryIcon;

        private Action closeAction;
        public Action CloseAction
        {
            set
            {
                closeAction = value;
            }

            get
            {
                return closeAction;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            // Uses the same fixed canvas order, 98, as the confirm popup.
            GetComponent<Canvas>().sortingOrder = 98;

            CloseButton.SetPlaySE(CalbeTia.SeId.ID_00002_CANCEL);
            CloseButton.onClick.AddListener(OnCloseButtonClicked);
        }

        /// <summary>
        /// Renders a copy holding only id, name and price, with no gray-out or price frame;
        /// SetParent keeps the world position, so local position and scale are reset to sit on
        /// IconAnchor.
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

        private void OnCloseButtonClicked()
        {
            // The callback runs before the popup is destroyed; with no callback set, the popup
            // just closes.
            if (closeAction != null) closeAction();

            DestroyImmediate(this.gameObject);
        }
    }
}
