using System.Collections;
using UnityEngine;

namespace Brasatia.Upgrade
{
    /// <summary>
    /// Slides a panel out of the screen by slideOffset and back to where it was placed; each call
    /// is a coroutine that ends when the move is done.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class PanelSlider : MonoBehaviour
    {
        public Vector2 slideOffset;
        public float duration = 0.3f;

        private RectTransform rectTransform;
        private Vector2 inPosition;

        void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
            inPosition = rectTransform.anchoredPosition;
        }

        public IEnumerator SlideOut()
        {
            return Slide(inPosition + slideOffset);
        }

        public IEnumerator SlideIn()
        {
            return Slide(inPosition);
        }

        private IEnumerator Slide(Vector2 to)
        {
            var from = rectTransform.anchoredPosition;
            for (float t = 0f; t < duration; t += Time.deltaTime)
            {
                rectTransform.anchoredPosition = Vector2.Lerp(from, to, t / duration);
                yield return null;
            }
            rectTransform.anchoredPosition = to;
        }
    }
}
