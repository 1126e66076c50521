/*
 * Animates a zoom of the board toward a point. PointScaling records the board's current position
 * and scale, then runs TweenScale. That coroutine moves the scale and position linearly each frame
 * over tweenSecond, clamping scale to RangeScale and keeping the position from overshooting the
 * target. At the end it snaps the board to the target point and the requested scale.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Upgrade
{
    public class MandalaScalingManager : MonoBehaviour
    {
        /// <summary>
        /// 拡大率の範囲
        /// </summary>
        [System.Serializable]
        private struct RangeClass
        {
            public float min;
            public float max;
        }

        /// <summary>拡大率の範囲</summary>
        [SerializeField] private RangeClass RangeScale;
        /// <summary>曼荼羅盤</summary>
        public GameObject board;
        /// <summary>拡大率</summary>
        [SerializeField] private float scale;

        /// <summary>オブジェクトの位置</summary>
        private Vector3 positon;

        /// <summary>タップ後の拡大率</summary>
        private float scaleSize;
        /// <summary>拡大にかかる時間</summary>
        [SerializeField] private float tweenSecond;

        /// <summary>現在の選択座標</summary>
        private Vector3 center;
        /// <summary>拡大前の座標</summary>
        private Vector3 defaultPosition;

        public IEnumerator PointScaling(Vector3 point, float scaleSize)
        {

            // All tween state is captured fresh here, so each call starts from wherever the board
            // currently is.
            center = point;
            defaultPosition = positon = board.transform.localPosition;
            scale = board.transform.localScale.x;
            this.scaleSize = scaleSize;

            // Yielding on the nested coroutine makes callers that yield on PointScaling wait until
            // the zoom has finished.
            yield return StartCoroutine(TweenScale(scaleSize));
        }

        /// <summary>
        /// 拡大処理
        /// </summary>
        /// <param name="limited_scale">拡大率</param>
        /// <returns></returns>
        private IEnumerator TweenScale(float limited_scale)
        {
            float timer = 0;
            // The total change is spread evenly over time. For example, with scale 1, a target of
            // 2 and tweenSecond 0.5, each frame adds 1 × deltaTime × 2, so the full change is
            // reached after about 0.5 s.
            float def_scale = limited_scale - scale;
            var def_pos = center - positon;
            while (timer <= tweenSecond)
            {
                timer += Time.deltaTime;
                scale += def_scale * Time.deltaTime * (1 / tweenSecond);
                positon += def_pos * Time.deltaTime * (1 / tweenSecond);

                SetNewScale(scale);
                SetNewPosition(positon);
                UpdateScaling();
                // Yielding 0 waits one frame, so deltaTime advances once between steps.
                yield return 0;
            }
            // The snap does not pass through SetNewScale, so the final scale is scaleSize even
            // when it lies outside RangeScale; the z scale is set to 0.
            board.transform.localPosition = center;
            board.transform.localScale = new Vector3(scaleSize, scaleSize, 0);
        }

        /// <summary>
        /// 拡大時の移動先を決める
        /// </summary>
        /// <param name="new_positon"></param>
        private void SetNewPosition(Vector3 new_positon)
        {
            // Each axis is clamped on the side it started from. For example, with start x 100 and
            // center x 40, Max keeps x at or above 40, so an oversized last step stops at the
            // target.
            float x = defaultPosition.x > center.x ? Mathf.Max(new_positon.x, center.x) : Mathf.Min(new_positon.x, center.x);
            float y = defaultPosition.y > center.y ? Mathf.Max(new_positon.y, center.y) : Mathf.Min(new_positon.y, center.y);
            // z is always reset to 0 here.
            positon = new Vector3(x, y, 0);
        }

        /// <summary>
        /// 拡大率を決める
        /// </summary>
        /// <param name="new_scale">指定拡大</param>
        private void SetNewScale(float new_scale)
        {
            new_scale = Mathf.Min(new_scale, RangeScale.max);
            new_scale = Mathf.Max(new_scale, RangeScale.min);
            scale = new_scale;
        }

        /// <summary>
        /// 拡大
        /// </summary>
        private void UpdateScaling()
        {
            board.transform.localPosition = positon;
            board.transform.localScale = new Vector3(scale, scale, 0);
        }
    }
}
