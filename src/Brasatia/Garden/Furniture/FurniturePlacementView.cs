/*
 * Holds the action buttons shown while furniture is being placed; SetView decides their visibility
 * from the trial, background and move flags.
 */
using System.Collections;
using CalbeTia.MVC;
using UnityEngine.UI;

namespace Brasatia.Garden.Furniture
{
    public class FurniturePlacementView : ViewBase
    {
        public Button backgroundCancelButton;
        public Button backgroundConfirmButton;
        public Button backgroundPurchaseButton;
        public Button cancelButton;
        public Button confirmButton;
        public Button purchaseButton;
        public Button removeButton;
        public Button rotationButton;

        protected override IEnumerator Initialize()
        {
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
        /// For a background, this shows background cancel plus either confirm or purchase. For
        /// anything else it shows cancel and rotation plus confirm or purchase, and remove appears
        /// only when confirming a move. For example, isTrial true with isBackground false shows
        /// cancel, rotation and purchase. isMove is ignored whenever isTrial or isBackground is
        /// true.
        /// </summary>
        public void SetView(bool isTrial, bool isBackground, bool isMove)
        {
            this.backgroundCancelButton.gameObject.SetActive(isBackground);
            this.backgroundConfirmButton.gameObject.SetActive(isBackground && !isTrial);
            this.backgroundPurchaseButton.gameObject.SetActive(isBackground && isTrial);
            this.cancelButton.gameObject.SetActive(!isBackground);
            this.rotationButton.gameObject.SetActive(!isBackground);
            this.confirmButton.gameObject.SetActive(!isBackground && !isTrial);
            this.purchaseButton.gameObject.SetActive(!isBackground && isTrial);
            this.removeButton.gameObject.SetActive(!isBackground && !isTrial && isMove);
        }
    }
}
