/*
 * Exposes the buy and trial buttons and a price label for shop rows. FurnitureListItemView sets
 * their text, visibility and click handlers; the lifecycle overrides do nothing.
 */
using System.Collections;
using CalbeTia.MVC;
using UnityEngine.UI;

namespace Brasatia.Garden.Furniture
{
    public class FurnitureListItemBuyView : ViewBase
    {
        public Button buyButton;
        public Button trialButton;
        public Text buyPriceText;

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
