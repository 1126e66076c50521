/*
 * Scrolls its ScrollRect so the item at a given index sits near the top of the parent area, and
 * does nothing if the content fits in the parent or has no children.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Scenery
{
    public class ScrollController : MonoBehaviour
    {
        [SerializeField]
        private ScrollRect scrollRect;

        public void SetTopItem(int index)
        {
            var parentTransform = this.transform.parent as RectTransform;
            var parentHeight = parentTransform.sizeDelta.y;

            var targetHeight = (this.transform as RectTransform).sizeDelta.y;

            if (targetHeight <= parentHeight)
            {
                return;
            }

            var itemCount = this.transform.childCount;
            if (itemCount == 0)
            {
                return;
            }


            // With parent height 400, own height 1000 and 10 items, index 5 gives 0.5, then 0.3,
            // then 0.5, so the position is 0.5; index 0 comes out above 1 and is clamped to the
            // top.
            var normalizedIndexf = (float)index / (float)itemCount;

            var shiftedPosition = normalizedIndexf - 0.5f * parentHeight / targetHeight;

            var rescaledPosition = shiftedPosition / (1f - parentHeight / targetHeight);
            var normalizedf = Mathf.Clamp(1f - rescaledPosition, 0f, 1f);

            scrollRect.verticalNormalizedPosition = normalizedf;
        }
    }
}
