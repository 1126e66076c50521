/*
 * Exposes the placement and sell buttons and the sell-price, placed-count and cannot-sell labels
 * of an inventory row. FurnitureListItemView decides which of them show and what they say; the
 * lifecycle overrides do nothing.
 */
using System.Collections;
using CalbeTia.MVC;
using UnityEngine.UI;

namespace Brasatia.Garden.Furniture
{
    public class FurnitureListItemInventoryView : ViewBase
    {
        public Button placementButton;
        public Button sellButton;

        public Text cantSellText;
        public Text sellPriceText;
        public Text placedQuantityText;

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
    }
}
