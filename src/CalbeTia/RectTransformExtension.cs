/*
 * Shrinks a RectTransform's size proportionally so it fits within a maximum size.
 */
using UnityEngine;

namespace CalbeTia
{
    public static class RectTransformExtension
    {
        public static void ClampSize(this RectTransform r, Vector2 maxSize)
        {
            float xScale = r.sizeDelta.x / maxSize.x;
            float yScale = r.sizeDelta.y / maxSize.y;
            float maxScale = Mathf.Max(xScale, yScale);
            // E.g. (200,100) into (100,100): the scales are 2 and 1, so dividing by 2 gives
            // (100,50).
            if (maxScale >= 1)
                r.sizeDelta = r.sizeDelta / maxScale;
        }
    }
}
