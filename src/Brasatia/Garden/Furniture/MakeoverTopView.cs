/*
 * Exposes the makeover top screen's buy, edit-back, list, layout load and layout save buttons plus
 * its footer image as public fields. Its ViewBase setup coroutines only wait one frame and Release
 * is empty, so the class adds no behaviour itself.
 */
using System.Collections.Generic;
using CalbeTia.MVC;
using Brasatia.Common.Master;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Garden.Furniture
{
    public class MakeoverTopView : ViewBase
    {
        public Button furnitureBuyButton;

        public Button furnitureEditBackButton;

        public Button furnitureListButton;

        public Button layoutLoadButton;

        public Button layoutSaveButton;

        public Image footerImage;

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
