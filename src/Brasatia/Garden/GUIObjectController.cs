/*
 * Moves UI elements by their RectTransform anchored positions at a constant speed. MoveUIPosition
 * only stores a target and a speed, and Update then steps this object's own RectTransform toward
 * that target each frame, clearing isMove once it gets there. ScrollInOutEffect is a coroutine
 * that drives targetObject instead: it slides in to a wait point, pauses, slides out to a finish
 * point, then raises isEffectFinish and calls back. Both paths share moveSpeed, moveFinishPos and
 * isMove.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Object = System.Object;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using CalbeTia;

namespace Brasatia.Garden
{
    public class GUIObjectController : MonoBehaviour
    {
        public Vector3 moveStartPos;
        public Vector3 moveFinishPos;
        public float moveSpeed;
        public bool isMove;

        public GameObject targetObject;
        public GameObject targetBg;
        /// <summary>
        /// Read only in Update. While it is true, the per-frame move of this object is paused even
        /// if isMove is set.
        /// </summary>
        public bool isEffect;
        public bool isEffectFinish;

        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            if (isMove && !isEffect)
            {
                var currentRectTransform = gameObject.GetComponent<RectTransform>();
                // The move ends within 0.01 units of the target. MoveTowards lands exactly on the
                // target, so the frame after arrival always takes the else branch.
                if (Vector3.Distance(currentRectTransform.anchoredPosition3D, moveFinishPos) > 0.01f)
                {
                    // 移動処理
                    var step = this.moveSpeed * Time.deltaTime;
                    // The step is speed times frame time, so speed is in anchored units per
                    // second. A speed of 0 never arrives, and isMove then stays true.
                    currentRectTransform.anchoredPosition3D = Vector3.MoveTowards(currentRectTransform.anchoredPosition3D, moveFinishPos, step);
                }
                else
                {
                    this.isMove = false;
                }
            }
        }

        public void UpdateUIPosition(Vector3 setPos)
        {
            var currentRectTransform = this.gameObject.GetComponent<RectTransform>();

            float bgWidth = 512;
            float bgHeight = 288;

            // Shifts the given point by fixed offsets and drops z. For example, (600, 300, 5)
            // becomes (88, 12, 0).
            var uiPos = new Vector3(setPos.x - bgWidth, setPos.y - bgHeight, 0);

            currentRectTransform.anchoredPosition3D = uiPos;
        }

        public void MoveUIPosition(Vector3 finishPos, float speed)
        {
            // 移動パラメータ設定
            Debug.Log("is move ui position");
            this.moveFinishPos = finishPos;
            this.moveSpeed = speed;
            this.isMove = true;
        }

        public IEnumerator ScrollInOutEffect(Vector3 startPos, Vector3 waitPos, Vector3 finishPos, float speed, float waitTime, UnityAction callback)
        {
            // 移動パラメータ設定
            this.moveSpeed = speed;
            this.moveFinishPos = finishPos;
            this.moveStartPos = startPos;
            // Update reads this same flag. Unless isEffect is true, Update therefore also moves
            // this component's own object toward finishPos while the effect runs.
            this.isMove = true;

            var currentRectTransform = targetObject.GetComponent<RectTransform>();

            currentRectTransform.anchoredPosition3D = this.moveStartPos;


            //上から現れる
            while (Vector3.Distance(currentRectTransform.anchoredPosition3D, waitPos) > 0.01f)
            {
                // 移動処理
                var step = this.moveSpeed * Time.deltaTime;
                currentRectTransform.anchoredPosition3D = Vector3.MoveTowards(currentRectTransform.anchoredPosition3D, waitPos, step);
                yield return new WaitForEndOfFrame();
            }

            //指定時間待機する (エフェクトを見せるため)
            float waitCounter = 0;
            // Accumulates frame time, so the pause lasts at least waitTime seconds, rounded up to
            // whole frames. A waitTime of 0 or less skips the pause.
            while (waitCounter < waitTime)
            {
                waitCounter += 1.0f * Time.deltaTime;
                yield return null;
            }

            
            //そのまま下に消えていく
            while (Vector3.Distance(currentRectTransform.anchoredPosition3D, finishPos) > 0.01f)
            {
                // 移動処理
                var step = this.moveSpeed * Time.deltaTime;
                currentRectTransform.anchoredPosition3D = Vector3.MoveTowards(currentRectTransform.anchoredPosition3D, finishPos, step);

                yield return new WaitForEndOfFrame();
            }

            //移動終了
            this.isMove = false;
            isEffectFinish = true;

            //コールバック
            callback.Invoke();
            yield break;
        }
    }

}
