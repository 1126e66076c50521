/*
 * Fades a UI Image's alpha over a number of seconds using unscaled time, so fades still run while
 * Time.timeScale is zero. TransitionFadeOut goes from transparent to opaque, and TransitionFadeIn
 * goes from the current color to transparent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace CalbeTia
{
    public static class ImageExtension
    {
        public static IEnumerator TransitionFadeOut(this Image image, float seconds = 0.1f)
        {
            yield return image.StartCoroutine(image.TransitionFadeOut(seconds, new Color(image.color.r, image.color.g, image.color.b, 1)));
        }

        public static IEnumerator TransitionFadeOut(this Image image, float seconds, Color color)
        {
            float t = 0;
            Color endColor = color;
            Color startColor = new Color(endColor.r, endColor.g, endColor.b, 0);

            while (t < seconds)
            {
                // E.g. with 0.1 seconds, after 0.05 seconds the alpha is halfway between start and
                // end.
                image.color = Color.Lerp(startColor, endColor, Mathf.Clamp(t / seconds, 0, 1));
                t += Time.unscaledDeltaTime;
                yield return null;
            }

            // The loop stops before reaching the end, and a zero duration skips it entirely, so
            // the end color is set here.
            image.color = endColor;
        }

        public static IEnumerator TransitionFadeIn(this Image image, float seconds = 0.1f)
        {
            float t = 0;
            Color startColor = image.color;
            Color endColor = new Color(startColor.r, startColor.g, startColor.b, 0);

            while (t < seconds)
            {
                image.color = Color.Lerp(startColor, endColor, Mathf.Clamp(t / seconds, 0, 1));
                t += Time.unscaledDeltaTime;
                yield return null;
            }

            image.color = endColor;
        }
    }
}
