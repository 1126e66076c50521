/*
 * Sizes its own RectTransform to cover the screen, recomputing at Start and, in the editor,
 * whenever the Game view resolution string changes; ExecuteInEditMode makes both run while editing
 * too. Inside a SafeCanvasLayout, it derives its size and vertical anchors from that layout's
 * canvas and scaled holder. Otherwise it copies the screen or Game view size directly.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CalbeTia
{
    [ExecuteInEditMode]
    [DisallowMultipleComponent]
    public class FitToScreenSize : MonoBehaviour
    {
        private RectTransform rectTransform;
        private string oldResolution;

        void Start()
        {
            Refresh();
        }
        void Update()
        {
            // oldResolution starts null, so the first Update in the editor always refreshes.
            if (Application.isEditor == true && oldResolution != GameViewResolution)
            {
                oldResolution = GameViewResolution;
                Refresh();
            }
        }
        private void Refresh()
        {
            if (rectTransform == null)
            {
                rectTransform = GetComponent<RectTransform>();
            }

            var safeCanvasLayout = GetComponentInParent<SafeCanvasLayout>();
            if (safeCanvasLayout != null)
            {
                // Divides the canvas size by the holder's uniform scale; for example, 800 by 1500
                // at scale 1.5 gives about 533 by 1000, and the height then gets 2 more, making
                // 1002.
                var parentHorizontalRatio = safeCanvasLayout.GetComponent<RectTransform>().sizeDelta / safeCanvasLayout.canvasHolder.localScale.x;
                rectTransform.sizeDelta = new Vector2(parentHorizontalRatio.x, parentHorizontalRatio.y + 2f);
                // The vertical anchors are mirrored about the middle, so a holder anchor y of 0.49
                // becomes 0.51.
                rectTransform.anchorMin = new Vector2(rectTransform.anchorMin.x, 1f - safeCanvasLayout.canvasHolder.anchorMin.y);
                rectTransform.anchorMax = new Vector2(rectTransform.anchorMax.x, 1f - safeCanvasLayout.canvasHolder.anchorMax.y);
                rectTransform.anchoredPosition = new Vector2(0f, 0f);
            }
            else
            {
                if (Application.isEditor)
                {
                    // In the editor the size comes from the Game view resolution string, split on
                    // 'x' into width and height.
                    string[] resolutionValues = GameViewResolution.Split('x');
                    rectTransform.sizeDelta = new Vector2(int.Parse(resolutionValues[0]), int.Parse(resolutionValues[1]));
                }
                else
                {
                    rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
                }
            }
        }
        private string GameViewResolution
        {
            get
            {
                throw new System.NotSupportedException();
            }
        }
    }
}
