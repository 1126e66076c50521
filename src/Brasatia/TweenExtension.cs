/*
 * Wrappers that start LeanTween tweens from the object being animated and return the LTDescr, so
 * callers can chain further settings; the two Image color methods drive a 0 to 1 value tween and
 * lerp the color in its update callback.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia
{
    /// <summary>
    /// LeanTweenでの移動・拡縮・色変えを対象から呼ぶための拡張
    /// </summary>
    public static class TweenExtension
    {
        /// <summary>
        /// x座標だけを動かす。isLocalがfalseならワールド座標
        /// </summary>
        public static LTDescr MoveX(this GameObject obj, float x, float time, bool isLocal = true)
        {
            return isLocal ? LeanTween.moveLocalX(obj, x, time) : LeanTween.moveX(obj, x, time);
        }

        public static LTDescr ChangeScale(this GameObject obj, Vector3 scale, float time)
        {
            return LeanTween.scale(obj, scale, time);
        }

        /// <summary>
        /// 子のGraphicも含めてアルファを変える
        /// </summary>
        public static LTDescr ChangeAlpha(this RectTransform rectTransform, float alpha, float time)
        {
            return LeanTween.alpha(rectTransform, alpha, time);
        }

        /// <summary>
        /// 今の色からアルファも含めてcolorへ変える
        /// </summary>
        public static LTDescr RGBAChange(this Image image, Color color, float time)
        {
            var from = image.color;
            // The start color is captured once at call time, so the tween runs from that color
            // even if something else changes it meanwhile.
            return LeanTween.value(image.gameObject, 0f, 1f, time)
                .setOnUpdate(value => { image.color = Color.Lerp(from, color, value); });
        }

        /// <summary>
        /// 今のアルファのまま、RGBだけをcolorへ変える
        /// </summary>
        public static LTDescr ColorChange(this Image image, Color color, float time)
        {
            var from = image.color;
            return LeanTween.value(image.gameObject, 0f, 1f, time)
                .setOnUpdate(value =>
                {
                    var rgb = Color.Lerp(from, color, value);
                    // Alpha is read from the image every frame, so an alpha tween running at the
                    // same time keeps control of it.
                    image.color = new Color(rgb.r, rgb.g, rgb.b, image.color.a);
                });
        }

        /// <summary>
        /// どちらかが破棄されるまで、毎フレームtargetの位置をsourceに合わせる
        /// </summary>
        public static IEnumerator PlaySync(this RectTransform target, RectTransform source)
        {
            // Unity's null check is also true for destroyed objects, so the loop stops once either
            // transform is gone.
            while (target != null && source != null)
            {
                target.position = source.position;
                yield return null;
            }
        }
    }
}
