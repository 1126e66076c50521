/*
 * Holds the button and price label for buying a single item from inside a bulk set.
 * FurnitureListItemView fills and wires them; the lifecycle overrides do nothing.
 */
using System.Collections;
using CalbeTia.MVC;
using UnityEngine.UI;

namespace Brasatia.Garden.Furniture
{
    public class FurnitureListItemBulkSeparatelyBuyView : ViewBase
    {
        public Button bulkSeparatelyBuyButton;
        public Text bulkSeparatelyBuyPriceText;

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
