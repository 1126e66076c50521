/*
 * Exposes the trial panel's cancel, purchase and rotation buttons and its image as public fields.
 * Its ViewBase setup coroutines only wait one frame and Release is empty, so the class adds no
 * behaviour of its own.
 */
using System.Collections.Generic;
using CalbeTia.MVC;
using Brasatia.Common;
using Brasatia.Common.Master;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Garden.Furniture
{
    public class FurnitureTrialView : ViewBase
    {
        public Button trialCancelButton;

        public Button trialPurchaseButton;

        public Image furniturTraialView;

        public Button trialRotationButton;

        protected override System.Collections.IEnumerator Initialize()
        {
            yield return null;
        }

        protected override System.Collections.IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {
        }
    }
}
