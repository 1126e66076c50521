/*
 * Reports at most one swipe per press. A pointer down on this element starts tracking, and each
 * frame while the mouse button is held the cursor is compared with a trailing reference point.
 * When the gap passes the threshold, the direction is published on OnSwipe and tracking stops
 * until the next press; releasing the button also stops it.
 */
using UnityEngine;
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine.EventSystems;

namespace Namespace
{
    public class SwipeInput : MonoBehaviour, IPointerDownHandler
    {
        public enum SwipeDirection
        {
            UP,
            RIGHT,
            DOWN,
            LEFT
        }

        bool isHolding;

        Vector3 diffPosition;

        // スワイプ判断する座標の距離
        const float SWIPE_DETECT_THRESHOLD = 10.0f;
        const float SWIPE_DETECT_SENSITIVITY = 0.2f;

        private Subject<SwipeDirection> swipeSubject = new Subject<SwipeDirection>();
        public IObservable<SwipeDirection> OnSwipe { get { return swipeSubject; } }

        void Start()
        {
            this.UpdateAsObservable()
                .Where(_ => isHolding)
                .Subscribe(_ =>
                    {
                        if (Input.GetMouseButton(0))
                        {
                            Vector3 diff = Input.mousePosition - diffPosition;

                            SwipeDirection? swipe = DetectSwipeDirection(diff);
                            if (swipe.HasValue)
                            {
                                swipeSubject.OnNext(swipe.Value);
                                isHolding = false;
                            }

                            // The reference moves 80% of the way to the cursor each frame, so the
                            // gap settles near 1.25 times the per-frame speed. A steady 5 pixels
                            // per frame settles near 6.25 and never fires; a swipe needs more than
                            // 8 pixels per frame.
                            diffPosition = Vector3.Lerp(diffPosition, Input.mousePosition, 0.8f);;
                        }
                        else
                        {
                            isHolding = false;
                        }
                    });
        }

        /// <summary>
        /// The x axis is tested before y, so a diagonal gap of (15, 20) reports RIGHT.
        /// </summary>
        SwipeDirection? DetectSwipeDirection(Vector3 diff)
        {
            if (diff.x > SWIPE_DETECT_THRESHOLD)
            {
                return SwipeDirection.RIGHT;
            }
            else if (diff.x < -SWIPE_DETECT_THRESHOLD)
            {
                return SwipeDirection.LEFT;
            }
            else if (diff.y > SWIPE_DETECT_THRESHOLD)
            {
                return SwipeDirection.UP;
            }
            else if (diff.y < -SWIPE_DETECT_THRESHOLD)
            {
                return SwipeDirection.DOWN;        
            }
            else
            {
                return null;
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            isHolding = true;
            diffPosition = Input.mousePosition;
        }
    }
}
