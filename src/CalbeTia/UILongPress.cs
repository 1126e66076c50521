/*
 * Tells a long press from a short one on a UI element. Pointer down starts a 0.5-second coroutine,
 * and whichever comes first, pointer up or the timer, clears the shared isPressDown flag and fires
 * its callback. Releasing at 0.3 s fires OnShortPress; holding past 0.5 s fires OnLongPress, and
 * the later release finds the flag cleared and fires nothing.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CalbeTia
{
    public class UILongPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        private float PressTime = 0.5f;// 長押し完了時間
        private Coroutine PressCoroutine;// 長押し判定に使用するCoroutine

        private bool isPressDown;

        /// <summary>
        /// Not serialised, so it must be assigned from code.
        /// </summary>
        [NonSerialized]
        public Action OnLongPress;

        [NonSerialized]
        public Action OnShortPress;

        public void OnPointerDown(PointerEventData eventData)
        {
            Debug.Log("Press Start");
            // Coroutineがnullでない場合、Stop
            if (PressCoroutine != null) StopCoroutine(PressCoroutine);

            PressCoroutine = StartCoroutine(TimeForPointerDown());// Coroutine開始
        }

        private IEnumerator TimeForPointerDown()
        {
            // WaitForSeconds counts scaled time, so with Time.timeScale at zero the long press
            // never completes.
            isPressDown = true;
            // 指定時間処理を止める
            yield return new WaitForSeconds(PressTime);

            if (isPressDown)
            {
                Debug.Log("Long Press Done");// 出力確認用
                if (OnLongPress != null)
                {
                    OnLongPress.Invoke();
                }
            }

            isPressDown = false;
        }

        /// <summary>
        /// The coroutine is not stopped here; it finishes its wait and skips the long press because
        /// the flag is already false.
        /// </summary>
        public void OnPointerUp(PointerEventData eventData)
        {
            if (isPressDown)
            {
                Debug.Log("Short Press Done");// 出力確認用
                isPressDown = false;
                if (OnShortPress != null)
                {
                    OnShortPress.Invoke();
                }
            }

            Debug.Log("Press End");
        }
    }
}
