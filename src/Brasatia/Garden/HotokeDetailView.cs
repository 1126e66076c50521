/*
 * Popup that holds one HotokeDetailSmall panel and has two close buttons. Initialize wires the
 * buttons and hides the view, and SetView creates the panel when it is absent and fills it.
 * Closing hides the view and destroys the panel, so the next SetView builds a new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalbeTia.MVC;
using UnityEngine.UI;
using UniRx;
using CalbeTia;
using UnityEngine;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Common;
using static Brasatia.Garden.GardenModel;
using UniRx.Triggers;

namespace Brasatia.Garden
{
    public class HotokeDetailView : ViewBase
    {
        public Button circleCloseButton;
        public Button roundedCornersCloseButton;
        public Transform hotokeDetailSmallHolder;
        public HotokeDetailSmall hotokeDetailSmallOriginal;
        private HotokeDetailSmall hotokeDetailSmall;

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {
        }

        public void SetView(HotokeViewData hotokeViewData)
        {
            // A destroyed Unity object compares equal to null, so this check is true again after
            // onClose.
            if (hotokeDetailSmall == null)
            {
                this.hotokeDetailSmall = Instantiate(hotokeDetailSmallOriginal, hotokeDetailSmallHolder);
            }
            hotokeDetailSmall.Initialze(hotokeViewData);
        }

        protected override IEnumerator Initialize()
        {

            circleCloseButton.onClick.AsObservable().Subscribe((_) =>
            {
                onClose();
            });
            roundedCornersCloseButton.onClick.AsObservable().Subscribe((_) =>
            {
                onClose();
            });

            this.gameObject.SetActive(false);
            yield return null;
        }

        void onClose()
        {
            this.gameObject.SetActive(false);
            // The panel must exist here, so the view should only be closable after SetView has
            // run.
            Destroy(hotokeDetailSmall.gameObject);
        }

    }

}
