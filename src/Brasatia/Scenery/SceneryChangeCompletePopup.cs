/*
 * A popup with a settable message and a close button. Initialize puts its canvas at sorting order
 * 98 and wires the button; closing runs the optional CloseAction, then destroys the popup at once.
 */
using CalbeTia;
using Brasatia.Common;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Scenery
{
    public class SceneryChangeCompletePopup : CommonPopup
    {
        [SerializeField]
        private Text MessageText;
        [SerializeField]
        private Button CloseButton;

        private Action closeAction;
        public Action CloseAction
        {
            set { closeAction = value; }
            get { return closeAction; }
        }

        public override void Initialize()
        {
            base.Initialize();
            this.GetComponent<Canvas>().sortingOrder = 98;
            this.CloseButton.SetPlaySE(SeId.ID_00002_CANCEL);
            this.CloseButton.onClick.AddListener(this.OnCloseButtonClicked);
        }

        public void SetMessageText(string messageText)
        {
            this.MessageText.text = messageText;
        }

        private void OnCloseButtonClicked()
        {
            if (this.closeAction != null)
            {
                // The action runs before destruction, so it can still reach this popup's objects.
                closeAction();
            }

            DestroyImmediate(gameObject);
        }
    }
}
